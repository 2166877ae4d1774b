/*
 * Tests the app end to end by issuing phone-screen commands and taps, then checking the printed
 * screen text, the cached feed files and the notifications shown. Most tests begin by calling
 * AtCheyenne. Each test that edits a served feed calls Restore in a finally block. Expected
 * strings come from the sample feed files, so they change with that data.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xunit;

using WyoRoad.Parsers;

namespace WyoRoad.Tests
{
    /// <summary>
    /// The app's jobs, used through the phone stand-in's commands as a user uses them.
    /// </summary>
    public class AppTests
    {
        /// <summary>
        /// Name of the conditions feed file in the served feeds folder, used both to read expected
        /// text and to edit the feed.
        /// </summary>
        const string Conditions = "conditions+incidents+construction.json";
        /// <summary>
        /// A fix near Laramie, used to move the nearest town away from Cheyenne.
        /// </summary>
        static readonly Position Laramie = new Position { Latitude = 41.31, Longitude = -105.59 };

        [Fact]
        public void StartShowsTheMenuAndHomeAndDownloadsTheFeeds()
        {
            // Deleting the stored files first means the caches checked below can only have been
            // written during this start.
            foreach (var file in Directory.GetFiles(Phone.Data))
                File.Delete(file);

            Phone.Start();

            var screen = Phone.Do("");
            // Removing carriage returns lets the newline-joined expectation match whatever line
            // ending the screen printed.
            Assert.Contains("[1] Home\n[2] Towns\n[3] Routes\n[4] About\n== Cheyenne ==", screen.Replace("\r", ""));
            // Each cache must equal its served feed character for character, so the app stores the
            // downloaded text unchanged.
            Assert.Equal(File.ReadAllText(Path.Combine(Phone.Feeds, "sections.json")), Phone.Cache("sections.txt"));
            Assert.Equal(File.ReadAllText(Path.Combine(Phone.Feeds, "signs.json")), Phone.Cache("lastsigns.txt"));
            Assert.Equal(File.ReadAllText(Path.Combine(Phone.Feeds, "webcams.json")), Phone.Cache("lastCams.txt"));
            Assert.Equal(File.ReadAllText(Path.Combine(Phone.Feeds, Conditions)), Phone.Cache("lastCond.txt"));
        }

        [Fact]
        public void MenuReachesEachPageAndTappedTownsAndRoutesListTheirSections()
        {
            Phone.AtCheyenne();

            Assert.Contains("== Cheyenne ==", Phone.Do("1"));
            // The numbers are tap indexes from the printed screen: the four menu entries come
            // first, so page rows start at 5.
            Assert.Contains("[12] Cheyenne", Phone.Do("2"));
            Assert.Contains("| 287 | From Laramie to Tie Siding | Drifting Snow, Blowing Snow", Phone.Tap("Laramie"));
            Assert.Contains("[6] I 80", Phone.Do("3"));
            Assert.Contains("| 80 | From Cheyenne to Pine Bluffs | Wet Road, Raining", Phone.Tap("I 80"));
            Assert.Contains("[5] Refresh Cond\n[6] Test Notification", Phone.Do("4").Replace("\r", ""));
        }

        [Fact]
        public void RefreshDownloadsAndListsAgainAndHomeAsksForTheNearestTown()
        {
            try
            {
                Phone.AtCheyenne();
                Phone.Do("2");
                Assert.Contains("From Cheyenne to Colorado Line | (image camera.png) | Slick Road, Snowing", Phone.Tap("Cheyenne"));
                // The edit to the fourth condition must show up after a refresh, which proves the
                // list downloads again rather than reusing its cache.
                Phone.EditFeed(Conditions, feed => feed["conditions"][3]["codes"][0]["code"] = "86");
                Assert.Contains("From Cheyenne to Colorado Line | (image camera.png) | Closed Road, Snowing", Phone.Do("refresh"));

                Phone.Do("1");
                // Home's refresh asks for the nearest town again, so moving the fix renames the
                // page to Laramie and lists its sections.
                CrossGeolocator.Current.Fix = Laramie;
                var home = Phone.Do("refresh");
                Assert.Contains("== Laramie ==", home);
                Assert.Contains("From Laramie to Tie Siding", home);
            }
            finally
            {
                Phone.Restore();
            }
        }

        [Fact]
        public void TappedCardOpensItsSectionDetailsAndBackReturns()
        {
            Phone.AtCheyenne();
            Phone.Do("1");

            var details = Phone.Tap("From Cheyenne to Laramie");
            // The page title is the section's highway, followed by its description, its conditions
            // and the speed line.
            Assert.Contains("== I 80 ==\nFrom Cheyenne to Laramie\nDry Road, Strong Winds\nSpeed Limit: 55", details.Replace("\r", ""));
            Assert.Contains("== Cheyenne ==", Phone.Do("back"));

            details = Phone.Tap("From Cheyenne to Colorado Line").Replace("\r", "");
            Assert.Contains("Looking North\n(image http://cams.example/i25-poe/north.jpg)\nLooking South\n(image http://cams.example/i25-poe/south.jpg)", details);
            // This section has webcams but no speed limit, so the speed line must be absent.
            Assert.DoesNotContain("Speed Limit", details);
        }

        [Fact]
        public void AboutShowsThePositionAndLooksItUpAgainAndSendsATestNotification()
        {
            Phone.AtCheyenne();
            Phone.Do("4");
            var about = Phone.Until(screen => screen.Contains("Nearest Town"));
            // About prints latitude,longitude, an ISO-style timestamp and the nearest town; the
            // date check below rules out an unset time.
            Assert.Matches(@"41\.1399814,-104\.8202462 @ \d{4}-\d\d-\d\dT[\d:.]+\S* > Nearest Town: Cheyenne", about);
            Assert.DoesNotContain("0001-01-01", about);

            CrossGeolocator.Current.Fix = Laramie;
            // Refresh Cond looks the position up again, so the new fix must appear on screen.
            Phone.Tap("Refresh Cond");
            Assert.Contains("41.31,-105.59 @", Phone.Until(screen => screen.Contains("Laramie")));

            Assert.Equal(new[] { "notification: testing: testing" }, Phone.Notifications(() => Phone.Tap("Test Notification")));
        }

        [Fact]
        public void GpsMovesThePositionThatAboutAndHomeFollow()
        {
            Phone.AtCheyenne();

            // Each gps command sets the device fix and pushes it to the app before Home is
            // reopened, so Home's title follows the nearest town.
            Phone.Do("gps 43.84,-105.52");
            Assert.Contains("== Reno Junction ==", Phone.Do("1"));
            Phone.Do("gps 42.47,-108.80");
            Assert.Contains("== South Pass ==", Phone.Do("1"));

            Phone.Do("gps 41.31,-105.59");

            Assert.Contains("== Laramie ==", Phone.Do("1"));
            Assert.Contains("From Laramie to Tie Siding", Phone.Do(""));
            Phone.Do("4");
            // About fills in its position after showing, hence the wait for the town to appear.
            Assert.Contains("41.31,-105.59 @", Phone.Until(screen => screen.Contains("Nearest Town: Laramie")));
        }

        [Fact]
        public void FetchDownloadsRecordsThePositionAndNotifiesAChangedConditionNearby()
        {
            try
            {
                Phone.AtCheyenne();
                // The first fetch records the current feed, so the edited hash below is the only
                // new condition on the next fetch.
                Phone.Do("fetch");
                // This fix is checked below as the position the fetch records.
                CrossGeolocator.Current.Fix = new Position { Latitude = 41.13, Longitude = -104.81 };
                // Changing only the hash makes the condition look new without altering its text.
                Phone.EditFeed(Conditions, feed => feed["conditions"][3]["hash"] = "c25s-changed");

                var shown = Phone.Notifications(() => Phone.Do("fetch"));

                Assert.Equal(new[] { "notification: I 25: From Cheyenne to Colorado Line: Slick Road, Snowing" }, shown);
                Assert.Contains("c25s-changed", Phone.Cache("lastCond.txt"));
                // The position is stored in the background, so the test waits for the latitude
                // before checking the longitude.
                Phone.Until(() => App.GetLastLocationSync().lat == 41.13);
                Assert.Equal(-104.81, App.GetLastLocationSync().lng);
            }
            finally
            {
                Phone.Restore();
            }
        }

        [Fact]
        public void ResumeDownloadsTheSectionsAndFeedsAgain()
        {
            try
            {
                // Both feeds are edited before the sleep and resume, so the caches can only hold
                // these values if resuming downloads again.
                Phone.EditFeed("sections.json", feed => feed["sections"][0]["toText"] = "Buford");
                Phone.EditFeed(Conditions, feed => feed["conditions"][0]["hash"] = "c80w-resumed");

                Phone.Do("sleep", "resume");

                // Waits on the conditions cache, since the downloads started by the resume finish
                // in the background.
                Phone.Until(() => Phone.Cache("lastCond.txt").Contains("c80w-resumed"));
                Assert.Contains("c80w-resumed", Phone.Cache("lastCond.txt"));
                Assert.Contains("Buford", Phone.Cache("sections.txt"));
            }
            finally
            {
                Phone.Restore();
            }
        }

        [Fact]
        public async Task MissingFeedOrAFeedHostThatIsDownKeepsTheCachedFeedsAndTheList()
        {
            // The default proxy is process-wide, so it is saved here and put back in finally for
            // the other tests.
            var proxy = HttpClient.DefaultProxy;
            var caches = new[] { "sections.txt", "lastsigns.txt", "lastCams.txt", "lastCond.txt" };
            try
            {
                Phone.AtCheyenne();
                var cached = caches.Select(Phone.Cache).ToArray();
                // With the conditions file gone the host answers not found, and the refresh must
                // keep the cached conditions and still list the section.
                File.Delete(Path.Combine(Phone.Feeds, Conditions));
                Phone.Do("2");
                Phone.Tap("Cheyenne");
                Assert.Contains("From Cheyenne to Laramie | (image speedlimit.png) | 55 | Dry Road, Strong Winds", Phone.Do("refresh"));
                Assert.Equal(cached[3], Phone.Cache("lastCond.txt"));

                // Binding port 0 and then stopping the listener yields a loopback port with
                // nothing listening, so every request through this proxy fails to connect.
                var unused = new TcpListener(IPAddress.Loopback, 0);
                unused.Start();
                HttpClient.DefaultProxy = new WebProxy($"http://127.0.0.1:{((IPEndPoint)unused.LocalEndpoint).Port}");
                unused.Stop();
                // Downloading against the dead proxy must neither throw nor overwrite the sections
                // cache.
                await App.DownloadSections();
                var screen = Phone.Do("refresh");

                Assert.Contains("From Cheyenne to Laramie | (image speedlimit.png) | 55 | Dry Road, Strong Winds", screen);
                Assert.Contains("From Cheyenne to Colorado Line | (image camera.png) | Slick Road, Snowing", screen);
                // All four caches must still hold what they held before either failure.
                Assert.Equal(cached, caches.Select(Phone.Cache));
            }
            finally
            {
                HttpClient.DefaultProxy = proxy;
                Phone.Restore();
            }
        }

        [Fact]
        public void CondParserNotifiesOnlyNewConditionsNearTheNearestTown()
        {
            Phone.AtCheyenne();
            var old = File.ReadAllText(Path.Combine(Phone.Feeds, Conditions));
            // Two hashes change, yet one notification is expected: the other new condition must
            // fail the ten-mile check.
            var changed = old.Replace("\"c25s-1\"", "\"c25s-2\"").Replace("\"c80e-1\"", "\"c80e-2\"");

            var shown = Phone.Notifications(() => new CondParser().Process(changed, old));

            Assert.Equal(new[] { "notification: I 25: From Cheyenne to Colorado Line: Slick Road, Snowing" }, shown);
            // Identical feeds have no new hashes, so nothing is notified.
            Assert.Empty(Phone.Notifications(() => new CondParser().Process(old, old)));
            Assert.ThrowsAny<JsonException>(() => new CondParser().Process("not json", old));
        }

        [Fact]
        public void StoredPositionKeepsItsTimeAndIsNotRewrittenWhenUnchanged()
        {
            // The second call with the same coordinates must leave both the stored time and the
            // file untouched.
            App.LocationChanged(42.5, -106.25);
            var stored = App.GetLastLocationSync();
            var file = Phone.Cache("lastLoc.txt");
            // The pause means a rewrite would store a later time than the first call did.
            Thread.Sleep(20);
            App.LocationChanged(42.5, -106.25);

            Assert.Equal((42.5, -106.25), (stored.lat, stored.lng));
            Assert.InRange(stored.time, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal(file, Phone.Cache("lastLoc.txt"));
        }

        [Fact]
        public async Task GetLastLocationTakesTheGpsFixOrFallsBackToCheyenne()
        {
            // A present fix is returned and also stored as the last location.
            CrossGeolocator.Current.Fix = new Position { Latitude = 44.8, Longitude = -106.95 };
            var fix = await App.GetLastLocation();
            Assert.Equal((44.8, -106.95), (fix.lat, fix.lng));
            Assert.Equal(44.8, App.GetLastLocationSync().lat);

            CrossGeolocator.Current.Fix = null;
            var fallback = await App.GetLastLocation();
            Assert.Equal((41.1399814, -104.8202462), (fallback.lat, fallback.lng));
            Assert.InRange(fallback.time, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal(41.1399814, App.GetLastLocationSync().lat);
        }
    }
}
