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
            Section = BindingContext as Section;
        }

        /// <summary>
        /// Keeps Section in step with the item that the list binds after construction.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Section = BindingContext as Section;
        }
    }
}
