using System;
using System.Threading.Tasks;

using Plugin.Geolocator.Abstractions;

using WyoRoad.Models;

using Xamarin.Forms;

namespace WyoRoad
{
	public partial class MainPage : ContentPage
	{
		/// <summary>
		/// Builds the start page, wires both buttons and fills the location label once without
		/// blocking construction.
		/// </summary>
		public MainPage()
		{
			InitializeComponent();

			this.Title = "About WyoRoads";

			// connect up some events
			ClickButton.Clicked += ClickButton_Clicked;
			// The service is looked up on every tap, so the button only works where a platform
			// registers ILocalNotifications.
			NotifyClickButton.Clicked += (s, e) => DependencyService.Get<Interfaces.ILocalNotifications>().SendTransientNotification("testing", "testing");

			// start a task in the background to update the interface
			Task.Run(async () =>
			{
				// grab some location data
				var loc = await App.GetLastLocation();
				// The nearest town is fetched after the last location, and the label shows both
				// only once both have finished.
				var town = await App.GetNearestTown();

				// back on the UI thread, we can update the UI
				Device.BeginInvokeOnMainThread(() =>
					LocationText.Text = string.Format(
						"{0},{1} @ {2} > Nearest Town: {3}",
						loc.lat, loc.lng, loc.time.ToString("o"), town.name
					)
				);
			});

		}

		/// <summary>
		/// Repeats the constructor's refresh, so each tap starts its own background lookup and the
		/// last to finish wins the label.
		/// </summary>
		void ClickButton_Clicked(object sender, EventArgs e)
		{
			// start a task in the background to update the interface
			Task.Run(async () =>
			{
				// grab some location data
				var loc = await App.GetLastLocation();
				var town = await App.GetNearestTown();

				// back on the UI thread, we can update the UI
				Device.BeginInvokeOnMainThread(() =>
					LocationText.Text = string.Format(
						"{0},{1} @ {2} > Nearest Town: {3}",
						loc.lat, loc.lng, loc.time.ToString("o"), town.name
					)
				);
			});

		}
	}
}
