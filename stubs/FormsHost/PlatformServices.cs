// Stand-in for the phone platform of Xamarin.Forms (what Forms.Init of the Android head sets up):
// platform services, system resources and timers, so that pages and cells run without a device.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public class PlatformServices : IPlatformServices
    {
        /// <summary>
        /// Sets up the stand-in platform once; later calls do nothing.
        /// </summary>
        public static void Init()
        {
            if (initialized)
                return;
            initialized = true;
            // An Android app has all its assemblies at hand, so Forms finds their registrations.
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                try
                {
                    Assembly.LoadFrom(file);
                }
                catch (Exception)
                {
                }
            Device.PlatformServices = new PlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        static bool initialized;

        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new TimerTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input))).Replace("-", "");
        }

        /// <summary>
        /// Android's named text sizes in device-independent units.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            Task.FromResult<Stream>(new MemoryStream());

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) { }

        /// <summary>
        /// Calls back on a thread-pool timer, at least 1 ms apart, until the callback returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var milliseconds = Math.Max(1L, (long)interval.TotalMilliseconds);
            System.Threading.Timer timer = null;
            timer = new System.Threading.Timer(_ =>
            {
                if (callback())
                    timer.Change(milliseconds, Timeout.Infinite);
                else
                    lock (timers)
                        timers.Remove(timer);
            });
            // Held here so that a running timer is not collected.
            lock (timers)
                timers.Add(timer);
            timer.Change(milliseconds, Timeout.Infinite);
        }

        static readonly System.Collections.Generic.HashSet<System.Threading.Timer> timers = new System.Collections.Generic.HashSet<System.Threading.Timer>();

        public void QuitApplication() { }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(0, 0));
    }

    /// <summary>
    /// The platform's system styles; none are needed here.
    /// </summary>
    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Animation ticks every 16 ms on a thread-pool timer.
    /// </summary>
    public class TimerTicker : Ticker
    {
        System.Threading.Timer timer;

        protected override void EnableTimer() =>
            timer = new System.Threading.Timer(_ => SendSignals(), null, 16, 16);

        protected override void DisableTimer() => timer?.Dispose();
    }
}
