/*
 * Builds a scrolling detail page for one road section: its texts, an optional speed limit, then
 * each webcam's name above its image.
 */
using System;

using Xamarin.Forms;

using WyoRoad.Models;

namespace WyoRoad.Views
{
    public class SectionDetails : ContentPage
    {
        /// <summary>
        /// Shows one section's description, conditions, speed limit and webcam images.
        /// </summary>
        public SectionDetails(Section sec)
        {
            Title = sec.commonName;

            var stack = new StackLayout { Padding = new Thickness(15, 15, 15, 15) };
            stack.Children.Add(new Label { Text = sec.descText, FontSize = 16 });
            stack.Children.Add(new Label { Text = sec.sectionConditions, FontSize = 18 });
            // The speed line appears only when the section reports a limit.
            if (sec.HasSpeed)
                stack.Children.Add(new Label { Text = $"Speed Limit: {sec.SpeedLimit}" });

            foreach (var cam in sec.Webcams)
            {
                stack.Children.Add(new Label { Text = cam.name });
                // Each camera URL must be absolute, since new Uri throws on a malformed or
                // relative string and the page is then not built.
                stack.Children.Add(new Xamarin.Forms.Image { Source = ImageSource.FromUri(new Uri(cam.url)) });
            }

            Content = new ScrollView { Content = stack };
        }
    }
}
