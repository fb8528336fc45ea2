// The stand-in Android head, the app's start on this machine: it does what MainActivity does on a
// phone (the platform services, the phone's features, the Android platform services of
// iRecycle.Droid, then new App()) and gives pages the appearing and disappearing that the
// phone's renderers give. It writes to standard output each page that appears, alerts, the HUD
// and what the phone would open. Settings: IRECYCLE_API_URL (the stand-in server, e.g.
// http://127.0.0.1:5080/), IRECYCLE_POSITION and IRECYCLE_PREFERENCES (see Xamarin.Essentials).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using iRecycle.Resources;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace iRecycle.DroidHead
{
    public static class Head
    {
        public static MainThread MainThread { get; } = new MainThread();

        static void Main()
        {
            var app = Launch();
            Console.WriteLine("Running: show | tap TEXT | type TEXT | back; end with Ctrl+D.");
            string line;
            while ((line = Console.ReadLine()) != null)
                MainThread.Invoke(() => Screen.Do(app, line)).Wait();
        }

        /// <summary>
        /// Starts a new App on the main thread and shows its MainPage, as MainActivity's OnCreate
        /// does.
        /// </summary>
        public static App Launch()
        {
            return MainThread.Invoke(() =>
            {
                Device.PlatformServices = new PlatformServices(MainThread);
                Device.Info = new HeadDeviceInfo();
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                CrossCurrentActivity.Current.Activity = new Android.App.Activity();

                var url = Environment.GetEnvironmentVariable("IRECYCLE_API_URL");
                if (!string.IsNullOrEmpty(url))
                {
                    GlobalSetting.LocationsApiBaseUrl = url;
                    GlobalSetting.AddressApiBaseUrl = url;
                }

                var app = new App();
                app.PageAppearing += (sender, page) => Console.WriteLine($"PAGE {page.GetType().Name}");
                Show(app.MainPage);
                return app;
            }).Result;
        }

        static void Show(Page page)
        {
            page.SendAppearing();
            if (page is MasterDetailPage flyout)
            {
                flyout.Master.SendAppearing();
                // The drawer's renderer closes an open menu on the back key.
                flyout.BackButtonPressed += (sender, e) =>
                {
                    if (flyout.IsPresented)
                    {
                        flyout.IsPresented = false;
                        e.Handled = true;
                    }
                };
                if (flyout.Detail is NavigationPage navigation)
                {
                    navigation.Pushed += (sender, e) =>
                    {
                        var stack = navigation.Navigation.NavigationStack;
                        stack[stack.Count - 2].SendDisappearing();
                        e.Page.SendAppearing();
                    };
                    navigation.Popped += (sender, e) =>
                    {
                        e.Page.SendDisappearing();
                        navigation.CurrentPage.SendAppearing();
                    };
                }
                Show(flyout.Detail);
            }
            else if (page is NavigationPage navigation)
            {
                navigation.CurrentPage.SendAppearing();
            }
        }
    }

    /// <summary>
    /// The UI thread: runs posted work in order, with itself as the SynchronizationContext.
    /// </summary>
    public sealed class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;

        public MainThread()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.WriteLine($"CRASH {e}");
                }
            }
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            queue.Add(() => callback(state));
        }

        public override void Send(SendOrPostCallback callback, object state)
        {
            if (IsCurrent)
                callback(state);
            else
                Invoke(() => callback(state)).Wait();
        }

        public override SynchronizationContext CreateCopy() => this;

        public Task Invoke(Action action) => Invoke(() =>
        {
            action();
            return true;
        });

        public Task<T> Invoke<T>(Func<T> func)
        {
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(_ =>
            {
                try
                {
                    result.SetResult(func());
                }
                catch (Exception e)
                {
                    result.SetException(e);
                }
            }, null);
            return result.Task;
        }
    }

    class PlatformServices : IPlatformServices
    {
        static readonly HttpClient client = new HttpClient();
        readonly MainThread mainThread;

        public PlatformServices(MainThread mainThread)
        {
            this.mainThread = mainThread;
        }

        public bool IsInvokeRequired => !mainThread.IsCurrent;

        /// <summary>
        /// Always Light here, whatever the setting, where Android's services report the phone's own
        /// theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => mainThread.Post(_ => action(), null);

        public Ticker CreateTicker() => new HeadTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)));

        /// <summary>
        /// Every named size gives 14 here. Android's platform services return a different size for
        /// each NamedSize, so Micro and Large text measure alike only in this head.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => client.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new UserStore();

        public void OpenUriAction(Uri uri) => Console.WriteLine($"OPEN {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => mainThread.Post(__ =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }, null));
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Every native view measures 0 by 0 here, where Android measures the renderer's native
        /// view, so any layout that depends on native sizes differs from a phone.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(0, 0));
    }

    /// <summary>
    /// The app's own storage (Forms keeps its image cache there), in a temporary folder.
    /// </summary>
    class UserStore : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "irecycle-store");

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(root, path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(root, path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(root, path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
            Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Path.Combine(root, path)));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Path.Combine(root, path), mode, access, share));
    }

    class HeadTicker : Ticker
    {
        /// <summary>
        /// The timer is never started, so unlike Android's ticker this one never ticks and Forms
        /// animations don't advance.
        /// </summary>
        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    class HeadDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// A fixed 1080 by 1920 screen at scale 3, where Android reports the phone's own display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Android's provider fills this with the device styles behind Device.Styles, such as the
        /// title and body styles. Here the dictionary is empty, so those styles stay unset.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
