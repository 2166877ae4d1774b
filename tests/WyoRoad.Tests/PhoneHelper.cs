using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;

using Newtonsoft.Json.Linq;
using Plugin.Geolocator;

using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WyoRoad.Tests
{
    static class Storage
    {
        /// <summary>
        /// Points the app's local application data folder at a new temporary folder before anything
        /// is saved.
        /// </summary>
        [ModuleInitializer]
        internal static void Init() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
    }

    /// <summary>
    /// The app on the phone platform stand-in, fed by the feed host stand-in on a free port of
    /// 127.0.0.1 serving a copy of the sample feeds, with its storage in a temporary folder.
    /// </summary>
    static class Phone
    {
        public static readonly string Data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        public static readonly string Feeds = Directory.CreateTempSubdirectory().FullName;
        public static readonly string Proxy;
        public static readonly global::Phone.Screen Screen = new global::Phone.Screen();
        static string last;

        static Phone()
        {
            ResetFeeds();
            var host = FeedServer.FeedHost.Build(new[] { "--port", "0", "--feeds", Feeds, "--Logging:LogLevel:Default=Warning" });
            host.StartAsync().GetAwaiter().GetResult();
            Proxy = host.Urls.First();
            Start();
        }

        public static void Start()
        {
            global::Phone.Platform.Start(Proxy);
            Until(() => !string.IsNullOrEmpty(Cache("lastCond.txt")));
            Do("");
        }

        /// <summary>
        /// Serves the sample feeds again and downloads them into the caches.
        /// </summary>
        public static void Restore()
        {
            ResetFeeds();
            App.DownloadSections().Wait();
            App.GetConditions().Wait();
        }

        static void ResetFeeds()
        {
            foreach (var file in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(Here()), "../../stubs/FeedServer/feeds")))
                File.Copy(file, Path.Combine(Feeds, Path.GetFileName(file)), true);
        }

        static string Here([CallerFilePath] string path = "") => path;

        /// <summary>
        /// Changes one feed file of the feed host stand-in.
        /// </summary>
        public static void EditFeed(string name, Action<JObject> edit)
        {
            var feed = JObject.Parse(File.ReadAllText(Path.Combine(Feeds, name)));
            edit(feed);
            File.WriteAllText(Path.Combine(Feeds, name), feed.ToString());
        }

        public static string Cache(string name)
        {
            var path = Path.Combine(Data, name);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        /// <summary>
        /// Carries out the commands in turn and gives the last screen.
        /// </summary>
        public static string Do(params string[] commands)
        {
            foreach (var command in commands)
                last = Screen.Do(command);
            return last;
        }

        /// <summary>
        /// Taps the first item on the last screen whose line holds the text.
        /// </summary>
        public static string Tap(string text)
        {
            var item = last.Split('\n').First(line => line.StartsWith("[") && line.Contains(text));
            return Do(Regex.Match(item, @"^\[(\d+)\]").Groups[1].Value);
        }

        /// <summary>
        /// Puts the stored position at Cheyenne, with no fix on the GPS stand-in.
        /// </summary>
        public static void AtCheyenne()
        {
            CrossGeolocator.Current.Fix = null;
            App.LocationChanged(41.1399814, -104.8202462);
        }

        public static string Until(Func<string, bool> shown)
        {
            Until(() => shown(Do("")));
            return last;
        }

        public static void Until(Func<bool> done)
        {
            for (var i = 0; i < 100 && !done(); i++)
                Thread.Sleep(100);
        }

        /// <summary>
        /// The notifications that the phone shows while the action runs.
        /// </summary>
        public static string[] Notifications(Action action)
        {
            var output = Console.Out;
            var captured = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(captured));
            try { action(); }
            finally { Console.SetOut(output); }
            return captured.ToString().Split('\n').Select(line => line.Trim()).Where(line => line.StartsWith("notification: ")).ToArray();
        }
    }
}
