/*
 * Builds the app's shell: a side menu of four entries whose taps replace the detail with a new
 * navigation page for the chosen screen. Home shows conditions for the nearest town, Towns and
 * Routes list app data and push a conditions page for the tapped item, and any other entry shows
 * the main page. Each navigation stores the new navigation page in App.NavPage, which the list
 * taps later push onto.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using WyoRoad.Models;

namespace WyoRoad.Views
{
    public class RootPage : MasterDetailPage
    {
        /// <summary>
        /// The menu lists Home, Towns, Routes and About, and the app starts on Home.
        /// </summary>
        public RootPage()
        {
            var menu = new ListView
            {
                ItemsSource = new[]
                {
                    new HomeMenuItem { Title = "Home", MenuType = MenuType.Home },
                    new HomeMenuItem { Title = "Towns", MenuType = MenuType.Towns },
                    new HomeMenuItem { Title = "Routes", MenuType = MenuType.Routes },
                    new HomeMenuItem { Title = "About", MenuType = MenuType.About },
                },
                ItemTemplate = new DataTemplate(typeof(TextCell))
            };
            menu.ItemTemplate.SetBinding(TextCell.TextProperty, "Title");
            // The tapped row's item is cast back to a menu item to pick the screen.
            menu.ItemTapped += (s, e) => NavigateTo(((HomeMenuItem)e.Item).MenuType);

            Master = new ContentPage { Title = "Menu", Content = menu };
            // Navigating here fills the detail before the page is first shown.
            NavigateTo(MenuType.Home);
        }

        void NavigateTo(MenuType menuType)
        {
            Page page;
            switch (menuType)
            {
                case MenuType.Home:
                    var town = App.GetNearestTownSync();
                    var home = new ContentPage { Title = town.name };
                    // A refresh asks for the nearest town again and titles Home with it.
                    home.Content = new ConditionsLV(town)
                    {
                        OnRefreshingTown = async () =>
                        {
                            var nearest = await App.GetNearestTown();
                            home.Title = nearest.name;
                            return nearest;
                        }
                    };
                    page = home;
                    break;
                case MenuType.Towns:
                    page = ListPage("Towns", App.Towns, t => t.name, t => new ConditionsLV(t));
                    break;
                case MenuType.Routes:
                    page = ListPage("Routes", App.Routes, r => r.name, r => new ConditionsLV(r));
                    break;
                // About lands here, as does any menu type without its own case.
                default:
                    page = new MainPage();
                    break;
            }

            // Replacing the detail discards whatever was pushed before; App.NavPage must follow it
            // so list taps push onto the page that is shown.
            Detail = App.NavPage = new AppNavigationPage(page);
            IsPresented = false;
        }

        /// <summary>
        /// Lists the items by name; tapping one pushes a page titled with it that holds its
        /// conditions.
        /// </summary>
        static Page ListPage<T>(string title, IEnumerable<T> items, Func<T, string> name, Func<T, View> conditions)
        {
            var list = new ListView { ItemsSource = items, ItemTemplate = new DataTemplate(typeof(TextCell)) };
            // Binds to a lowercase name property, so the items must expose one; the name function
            // only titles the pushed page.
            list.ItemTemplate.SetBinding(TextCell.TextProperty, "name");
            list.ItemTapped += async (s, e) =>
            {
                await App.NavPage.PushAsync(new ContentPage { Title = name((T)e.Item), Content = conditions((T)e.Item) });
                // Clears the highlight left on the tapped row once its page has been pushed.
                list.SelectedItem = null;
            };
            return new ContentPage { Title = title, Content = list };
        }
    }
}
