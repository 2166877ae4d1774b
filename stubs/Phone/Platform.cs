// Stands in for the phone platform that hosts Xamarin.Forms: its main thread, timers, the assemblies
// that DependencyService reads, the system resources, the notification service and the app's start.
// There is no native renderer; the screen is printed as text by Screen.cs.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

using WyoRoad;
using WyoRoad.Interfaces;

[assembly: Dependency(typeof(Phone.LocalNotifications))]
[assembly: Dependency(typeof(Phone.SystemResources))]

namespace Phone
{
    public class Platform : IPlatformServices
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static Thread mainThread;
        static int busy;

        public static App App { get; private set; }

        /// <summary>
        /// Routes the app's feed requests through this proxy, starts the main thread, then creates
        /// the app and sends its start, as the phone does when the app is launched.
        /// </summary>
        public static App Start(string proxy)
        {
            if (proxy != null)
                HttpClient.DefaultProxy = new WebProxy(proxy);
            if (mainThread == null)
            {
                mainThread = new Thread(() =>
                {
                    SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
                    foreach (var action in queue.GetConsumingEnumerable())
                    {
                        try { action(); }
                        catch (Exception ex) { Console.Error.WriteLine($"main thread: {ex}"); }
                        finally { Interlocked.Decrement(ref busy); }
                    }
                }) { IsBackground = true, Name = "main" };
                mainThread.Start();
                Device.PlatformServices = new Platform();
            }
            return App = Run(() => { var app = new App(); app.SendStart(); return app; });
        }

        public static void Post(Action action)
        {
            Interlocked.Increment(ref busy);
            queue.Add(action);
        }

        /// <summary>
        /// Runs the function on the main thread and waits for its result.
        /// </summary>
        public static T Run<T>(Func<T> func)
        {
            if (Thread.CurrentThread == mainThread)
                return func();
            var done = new TaskCompletionSource<T>();
            Post(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception ex) { done.SetException(ex); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public static void Run(Action action) => Run(() => { action(); return 0; });

        /// <summary>
        /// Waits until the main thread and the thread pool's queue have had nothing to do for a moment,
        /// or at most the timeout.
        /// </summary>
        public static void WaitIdle(int milliseconds = 15000)
        {
            var quiet = 0;
            for (var waited = 0; quiet < 3 && waited < milliseconds; waited += 100)
            {
                Thread.Sleep(100);
                quiet = Volatile.Read(ref busy) == 0 && ThreadPool.PendingWorkItemCount == 0 ? quiet + 1 : 0;
            }
        }

        class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Platform.Post(() => d(state));
        }

        class PhoneTicker : Ticker
        {
            Timer timer;
            protected override void EnableTimer() => timer = new Timer(_ => Post(() => SendSignals()), null, 0, 16);
            protected override void DisableTimer() => timer?.Dispose();
        }

        public bool IsInvokeRequired => Thread.CurrentThread != mainThread;

        public string RuntimePlatform => "Phone";

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Post(action);

        public Ticker CreateTicker() => new PhoneTicker();

        public Assembly[] GetAssemblies() => new[] { typeof(App).Assembly, typeof(Platform).Assembly };

        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new Storage();

        public void OpenUriAction(Uri uri) => Console.WriteLine($"open: {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
        }

        public void QuitApplication() => Environment.Exit(0);

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>
    /// The app's private storage, where Xamarin.Forms caches downloaded images: a folder under the
    /// temporary folder.
    /// </summary>
    class Storage : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "phone-storage");

        static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>
    /// The phone's notification service: it shows a notification by printing it at once.
    /// </summary>
    public class LocalNotifications : ILocalNotifications
    {
        public void SendTransientNotification(string title, string notification)
        {
            Console.WriteLine($"notification: {title}: {notification}");
        }
    }

    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
