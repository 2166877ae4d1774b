/*
 * Checks the rules the app's jobs rest on by driving the one shared app through Phone and matching
 * the screen text it renders. Covered are when the sections cache is downloaded again, which
 * sections a route or a town lists, how conditions, speed limits and webcams attach to sections,
 * the distance units, and the order of FastCell's hooks. Because every test shares one app, one
 * storage folder and one feed folder, the test that edits a feed puts the sample feeds back before
 * it ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;
using Xunit;

using WyoRoad.Controls;

namespace WyoRoad.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public async Task SectionsCacheIsDownloadedAgainOnlyWhenOlderThanADay()
        {
            var sections = Path.Combine(Phone.Data, "sections.txt");
            // At 23 hours old the cache counts as fresh, so DownloadSections must leave its text
            // unchanged.
            var fresh = new JObject { ["ts"] = DateTime.Now.AddHours(-23), ["sections"] = new JArray() }.ToString();
            File.WriteAllText(sections, fresh);
            await App.DownloadSections();
            Assert.Equal(fresh, Phone.Cache("sections.txt"));

            // At 25 hours old the cache is stale, and afterwards it must hold exactly the served
            // sections.json text.
            File.WriteAllText(sections, new JObject { ["ts"] = DateTime.Now.AddHours(-25), ["sections"] = new JArray() }.ToString());
            await App.DownloadSections();
            Assert.Equal(File.ReadAllText(Path.Combine(Phone.Feeds, "sections.json")), Phone.Cache("sections.txt"));
        }

        [Fact]
        public void RouteListsItsInterstateSectionsByMilepostWithoutTheDecreasingOnes()
        {
            // Picks numbered item 3 on the current screen; Tap then opens the I 25 line of the
            // list it shows.
            Phone.Do("3");
            var route = Phone.Tap("I 25");

            // The [5] and [6] lines must follow each other in milepost order. Carriage returns are
            // stripped first so that the \n in the pattern matches on either line ending.
            Assert.Matches(@"\[5\][^\n]*From Cheyenne to Colorado Line[^\n]*\n\[6\][^\n]*From Cheyenne to Chugwater", route.Replace("\r", ""));
            // No seventh item means the decreasing-direction sections are left out.
            Assert.DoesNotContain("[7]", route);
        }

        [Fact]
        public void TownListsTheSectionsWithinTenMilesAndTheirConditions()
        {
            Phone.Do("2");
            var town = Phone.Tap("Laramie");

            Assert.Contains("(image us.png) | 287 | From Laramie to Tie Siding | Drifting Snow, Blowing Snow", town);
            Assert.Contains("From Cheyenne to Laramie | (image speedlimit.png) | 55 | Dry Road, Strong Winds", town);
            Assert.DoesNotContain("Pine Bluffs", town);
            Assert.DoesNotContain("From Laramie to Cheyenne", town);
        }

        [Fact]
        public void SectionConditionsTakeInTheDecreasingTwinOrShowNoData()
        {
            // Clears the GPS fix so that the home screen works from the stored Cheyenne position.
            Phone.AtCheyenne();
            var home = Phone.Do("1");

            Assert.Contains("From Cheyenne to Laramie | (image speedlimit.png) | 55 | Dry Road, Strong Winds", home);
            Assert.Contains("From Cheyenne to Pine Bluffs | Wet Road, Raining", home);
            // Chugwater has no conditions of its own and none from a decreasing twin, so it shows
            // No Data.
            Assert.Contains("From Cheyenne to Chugwater | No Data", home);
        }

        [Fact]
        public void SpeedLimitIsTheLowestVslSignWithinAMileAndWebcamsAreThoseWithinAMile()
        {
            try
            {
                // The 25 sign is DMS rather than VSL, and the 35 VSL sign sits 0.1 degrees of
                // latitude, about 6.9 miles, south of the 45 sign. The expected 45 therefore shows
                // that only one of the three counts.
                Phone.EditFeed("signs.json", feed =>
                {
                    var signs = (JArray)feed["signs"];
                    signs.Add(new JObject { ["type"] = "VSL", ["message"] = "45", ["geometry"] = new JObject { ["coordinates"] = new JArray(-105.2, 41.19) } });
                    signs.Add(new JObject { ["type"] = "VSL", ["message"] = "35", ["geometry"] = new JObject { ["coordinates"] = new JArray(-105.2, 41.1) } });
                    signs.Add(new JObject { ["type"] = "DMS", ["message"] = "25", ["geometry"] = new JObject { ["coordinates"] = new JArray(-105.2, 41.2) } });
                });
                Phone.AtCheyenne();
                Phone.Do("1");
                var home = Phone.Do("refresh");

                Assert.Contains("From Cheyenne to Laramie | (image speedlimit.png) | 45 | Dry Road", home);
                Assert.Contains("From Cheyenne to Pine Bluffs | Wet Road", home);
                Assert.Contains("From Cheyenne to Colorado Line | (image camera.png) | Slick Road", home);
                // Splitting on camera.png gives two pieces only when exactly one camera image is
                // shown.
                Assert.Equal(2, home.Split("camera.png").Length);
            }
            finally
            {
                // Copies the sample feeds back and downloads them into the caches again, so later
                // tests see the original data.
                Phone.Restore();
            }
        }

        [Fact]
        public void DistanceIsInMilesKilometresOrNauticalMiles()
        {
            var miles = App.distance(41.3113669, -105.5911007, 41.1399814, -104.8202462);

            Assert.InRange(miles, 41, 43);
            Assert.Equal(miles * 1.609344, App.distance(41.3113669, -105.5911007, 41.1399814, -104.8202462, 'K'), 9);
            Assert.Equal(miles * 0.8684, App.distance(41.3113669, -105.5911007, 41.1399814, -104.8202462, 'N'), 9);
            // A unit letter other than K or N gives the plain miles value.
            Assert.Equal(miles, App.distance(41.3113669, -105.5911007, 41.1399814, -104.8202462, 'X'));
        }

        class Cell : FastCell
        {
            public readonly List<string> Calls = new List<string>();

            protected override void InitializeCell() => Calls.Add("initialize");

            protected override void SetupCell(bool isRecycled) => Calls.Add($"setup recycled {isRecycled}");
        }

        [Fact]
        public void FastCellIgnoresContextsUntilPreparedThenSetsUpEachAsRecycled()
        {
            // The context set before PrepareCell runs no hook. Preparing then initializes the cell
            // and sets it up as not recycled, and the next context sets it up as recycled.
            var cell = new Cell { BindingContext = "first" };
            cell.PrepareCell();
            cell.BindingContext = "second";
            Assert.Equal(new[] { "initialize", "setup recycled False", "setup recycled True" }, cell.Calls);

            var empty = new Cell();
            // With no binding context, PrepareCell only initializes the cell.
            empty.PrepareCell();
            Assert.Equal(new[] { "initialize" }, empty.Calls);
        }
    }
}
