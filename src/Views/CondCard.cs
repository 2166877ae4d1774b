/*
 * Builds a card that shows a road section's highway code, set in an absolute layout inside a white
 * frame with a light grey outline and 15 units of padding on each side.
 */
using Xamarin.Forms;

using WyoRoad.Models;
using Image = Xamarin.Forms.Image;

namespace WyoRoad.Views
{
	public class CondCard : ContentView
	{
		Frame frame = new Frame { OutlineColor = Color.FromHex("cccccc"), BackgroundColor = Color.FromHex("ffffff"), Padding = new Thickness(15,15,15,15) };
		Image highwayImage = new Image(); // not populating yet
		AbsoluteLayout layout = new AbsoluteLayout();

		public CondCard(Section sec)
		{
			// start with some basic ui
			this.Content = frame;
			frame.Content = layout;
				
            // With all flags proportional, a zero width and height make the image take up no space
            // on the card.
            AbsoluteLayout.SetLayoutBounds(highwayImage, new Rectangle(0, 0, 0, 0));
            AbsoluteLayout.SetLayoutFlags(highwayImage, AbsoluteLayoutFlags.All);
            layout.Children.Add(highwayImage);

            var hwLabel = new Label { Text = sec.highwayCode };
            // Proportional bounds (0,0,1,1) stretch the label over the whole layout.
            AbsoluteLayout.SetLayoutBounds(hwLabel, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(hwLabel, AbsoluteLayoutFlags.All);
            layout.Children.Add(hwLabel);

		}


	}
}
