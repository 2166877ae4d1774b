// Stands in for the phone's renderer and touch screen: it prints the screen as text and turns the
// user's commands into taps, gestures and the system's events.
using System;
using System.Collections.Generic;
using System.Linq;

using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;

using WyoRoad;

namespace Phone
{
    public class Screen
    {
        readonly List<Action> taps = new List<Action>();

        static MasterDetailPage Root => (MasterDetailPage)Platform.App.MainPage;

        static NavigationPage Navigation => (NavigationPage)Root.Detail;

        /// <summary>
        /// Carries out one command, waits for the work that it started, then gives the screen.
        /// </summary>
        public string Do(string command)
        {
            var words = command.Trim().Split(' ', 2);
            switch (words[0])
            {
                case "":
                    break;
                case "refresh":
                    var list = Platform.Run(() => Find<ListView>(Navigation.CurrentPage));
                    Platform.Run(() => list?.BeginRefresh());
                    for (var waited = 0; list != null && Platform.Run(() => list.IsRefreshing) && waited < 30000; waited += 100)
                        System.Threading.Thread.Sleep(100);
                    break;
                case "back":
                    Platform.Run(() => Navigation.PopAsync());
                    break;
                case "sleep":
                    Platform.Run(Platform.App.SendSleep);
                    break;
                case "resume":
                    Platform.Run(Platform.App.SendResume);
                    break;
                case "fetch":
                    App.TimerFire();
                    break;
                case "gps":
                    var fix = words[1].Split(',').Select(double.Parse).ToArray();
                    CrossGeolocator.Current.Fix = new Position { Latitude = fix[0], Longitude = fix[1] };
                    App.UpdateLocation().Wait();
                    break;
                default:
                    if (!int.TryParse(words[0], out var n) || n < 1 || n > taps.Count)
                        return $"no such item or command: {command}";
                    Platform.Run(taps[n - 1]);
                    break;
            }
            Platform.WaitIdle();
            return Platform.Run(Print);
        }

        /// <summary>
        /// The menu's entries, then the title and the visible content of the page on top.
        /// </summary>
        string Print()
        {
            taps.Clear();
            var lines = new List<string>();
            Walk(Root.Master, lines);
            lines.Add($"== {Navigation.CurrentPage.Title} ==");
            Walk(Navigation.CurrentPage, lines);
            return string.Join(Environment.NewLine, lines);
        }

        void Walk(Element element, List<string> lines)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    if (!string.IsNullOrEmpty(label.Text))
                        lines.Add(label.Text);
                    return;
                case Button button:
                    lines.Add(Tap(button.Text, button.SendClicked));
                    return;
                case Image image:
                    if (image.Source != null)
                        lines.Add($"(image {(image.Source as FileImageSource)?.File ?? (image.Source as UriImageSource)?.Uri.ToString()})");
                    return;
                case ListView list:
                    for (var i = 0; i < list.TemplatedItems.Count; i++)
                    {
                        var index = i;
                        var cell = list.TemplatedItems[i];
                        var texts = new List<string>();
                        if (cell is TextCell textCell)
                            texts.Add(textCell.Text);
                        else if (cell is ViewCell viewCell)
                            Walk(viewCell.View, texts);
                        lines.Add(Tap(string.Join(" | ", texts), () => list.NotifyRowTapped(index, cell)));
                    }
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, lines);
        }

        string Tap(string text, Action action)
        {
            taps.Add(action);
            return $"[{taps.Count}] {text}";
        }

        static T Find<T>(Element element) where T : Element
        {
            return element as T ?? ((IElementController)element).LogicalChildren.Select(Find<T>).FirstOrDefault(found => found != null);
        }
    }
}
