/*
 * A navigation page that adds nothing beyond passing its root page on.
 */
using Xamarin.Forms;

namespace WyoRoad.Views
{
    public class AppNavigationPage : NavigationPage
    {
        public AppNavigationPage(Page root) : base(root)
        {
        }
    }
}
