/*
 * Shows a pull-to-refresh list of road sections for either a town or a route, with each row drawn
 * by ConditionCard at a fixed height. Pulling down reloads conditions through App, then rebuilds
 * the items. Tapping a row pushes a SectionDetails page onto App's navigation page.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using WyoRoad.Models;
using System.Threading.Tasks;

namespace WyoRoad.Views
{
    public class ConditionsLV : ListView
    {
        /// <summary>
        /// When set, this is awaited on each refresh to get the town whose sections are listed.
        /// </summary>
        public Func<Task<Town>> OnRefreshingTown { get; set; }
        public StackLayout Stack { get; private set; }

        public ConditionsLV(Town twn)
        {
            RowHeight = 150;

            IsPullToRefreshEnabled = true;
            Refreshing += async (s, e) =>
            {
                // This assigns to the captured constructor parameter, so later refreshes also use
                // the new town.
                if (OnRefreshingTown != null)
                    twn = await OnRefreshingTown();

                // Fresh conditions are awaited before the sections are rebuilt from them.
                await App.GetConditions();
                ItemsSource = App.GetTownSections(twn);
                // Clearing this stops the pull-to-refresh indicator, which would otherwise keep
                // spinning.
                IsRefreshing = false;
            };

            this.ItemsSource = App.GetTownSections(twn);
            this.ItemTemplate = new DataTemplate(typeof(ConditionCard));

            this.ItemTapped += async (s,e) => 
            {
                if (e.Item != null) 
                {
                    var sec = e.Item as Section;
                    await App.NavPage.PushAsync(new SectionDetails(sec));

                }

                // Clearing the selection removes the row highlight after the tap.
                SelectedItem = null;
            };
        }

    	public ConditionsLV(Route rt)
    	{	
            RowHeight = 150;

            IsPullToRefreshEnabled = true;
            Refreshing += async (s, e) =>
            {
                await App.GetConditions();
                ItemsSource = App.GetRouteSections(rt);
                IsRefreshing = false;
            };

    		this.ItemsSource = App.GetRouteSections(rt);
    		this.ItemTemplate = new DataTemplate(typeof(ConditionCard));

            this.ItemTapped += async (s, e) =>
            {
                if (e.Item != null)
                {
                    var sec = e.Item as Section;
                    await App.NavPage.PushAsync(new SectionDetails(sec));

                }

                SelectedItem = null;
            };
    	}
    }
}
