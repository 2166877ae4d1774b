using WyoRoad.Models;
using Xamarin.Forms;

namespace WyoRoad.Views
{
    public partial class ConditionCard : ViewCell
    {
        public Section Section { get; private set; }


        public ConditionCard(Section sec)
        {
            InitializeComponent();

            // XAML bindings such as highwayCode and HasSpeed resolve against this section.
            BindingContext = sec;
        }

        public ConditionCard()
        {
            InitializeComponent();
            // Read once here; later BindingContext changes do not update Section.
            Section = BindingContext as Section;
        }
    }
}
