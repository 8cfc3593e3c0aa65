// Stand-in for Xamarin.Forms.Platform.Android's platform services (what Forms.Init installs on a
// phone): IPlatformServices, the animation ticker, the device info, the system resources and the
// application's isolated storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    internal sealed class PhonePlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly UiLoop loop;
        private readonly HashSet<Timer> timers = new HashSet<Timer>();
        private readonly MemoryStorage storage = new MemoryStorage();

        public PhonePlatformServices(UiLoop loop) { this.loop = loop; }

        public bool IsInvokeRequired => !loop.IsOnLoop;

        /// <summary>
        /// Always Light here; on Android the requested theme follows the system's night mode
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);

        public Ticker CreateTicker() => new PhoneTicker(loop);

        public Assembly[] GetAssemblies()
        {
            // As on Android: every assembly of the program (Xamarin.Forms.Xaml's value converter makes
            // DataTriggers compare typed values), the app's and the Droid one first.
            lock (Platform.Assemblies)
                return Platform.Assemblies.Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)).Distinct().ToArray();
        }

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        /// <summary>
        /// In this stub every name gives Color.Default, unlike the Android platform, which looks
        /// the name up among the system's named colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => storage;

        /// <summary>
        /// Only prints the address; on Android the uri is opened in another app through an intent.
        /// </summary>
        public void OpenUriAction(Uri uri) => StandIn.Device.Print($"[open] {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.PostAmbient(__ =>
            {
                bool again;
                try { again = callback(); }
                catch { lock (timers) timers.Remove(timer); timer.Dispose(); throw; }
                if (again)
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                {
                    lock (timers) timers.Remove(timer);
                    timer.Dispose();
                }
            }, null));
            lock (timers) timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => Platform.CloseApp();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Nothing is drawn: every native view measures as one line of a phone's width.
            double width = double.IsInfinity(widthConstraint) ? 360 : Math.Min(360, widthConstraint);
            double height = double.IsInfinity(heightConstraint) ? 40 : Math.Min(40, heightConstraint);
            return new SizeRequest(new Size(width, height));
        }
    }

    /// <summary>The animation ticker: a 16 ms timer whose signals run on the UI thread.</summary>
    internal sealed class PhoneTicker : Ticker
    {
        private readonly UiLoop loop;
        private Timer timer;
        private int signalQueued;

        public PhoneTicker(UiLoop loop) { this.loop = loop; }

        protected override void EnableTimer()
        {
            timer?.Dispose();
            timer = new Timer(_ =>
            {
                if (Interlocked.Exchange(ref signalQueued, 1) == 1)
                    return;
                loop.PostAmbient(__ =>
                {
                    Volatile.Write(ref signalQueued, 0);
                    SendSignals();
                }, null);
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>A phone's screen: 1080 x 1920 pixels at 420 dpi, held upright.</summary>
    internal sealed class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 1920 / ScalingFactor);
        public override double ScalingFactor => 2.625;
        public PhoneDeviceInfo() { CurrentOrientation = DeviceOrientation.Portrait; }
    }

    /// <summary>The system resources (Device.Styles): none are defined by this phone.</summary>
    public sealed class PhoneSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty here, so lookups of Device.Styles keys such as BodyStyle find nothing, while the
        /// Android provider defines those styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>The application's isolated storage (Application.Properties), kept in memory.</summary>
    internal sealed class MemoryStorage : IIsolatedStorageFile
    {
        private readonly Dictionary<string, (byte[] Data, DateTimeOffset Written)> files =
            new Dictionary<string, (byte[], DateTimeOffset)>();
        private readonly HashSet<string> directories = new HashSet<string> { "" };

        public Task CreateDirectoryAsync(string path)
        {
            lock (files) directories.Add(path);
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            lock (files) return Task.FromResult(directories.Contains(path));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            lock (files) return Task.FromResult(files.ContainsKey(path));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            lock (files)
            {
                if (!files.TryGetValue(path, out var file))
                    throw new FileNotFoundException(path);
                return Task.FromResult(file.Written);
            }
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            => OpenFileAsync(path, mode, access, FileShare.None);

        /// <summary>
        /// The share argument is ignored and access is not enforced: every stream can read and
        /// write, and a file opened twice gives two separate copies, of which the one disposed last
        /// is kept.
        /// </summary>
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            lock (files)
            {
                bool exists = files.TryGetValue(path, out var file);
                if (!exists && (mode == FileMode.Open || mode == FileMode.Truncate))
                    throw new FileNotFoundException(path);
                if (exists && mode == FileMode.CreateNew)
                    throw new IOException(path + " exists");
                var stream = new StoredStream(this, path);
                if (exists && mode != FileMode.Create && mode != FileMode.Truncate)
                {
                    stream.Write(file.Data, 0, file.Data.Length);
                    if (mode != FileMode.Append)
                        stream.Position = 0;
                }
                return Task.FromResult<Stream>(stream);
            }
        }

        private sealed class StoredStream : MemoryStream
        {
            private readonly MemoryStorage owner;
            private readonly string path;
            public StoredStream(MemoryStorage owner, string path) { this.owner = owner; this.path = path; }

            protected override void Dispose(bool disposing)
            {
                // Contents reach the store only on dispose, unlike a file that is written as it
                // goes; the store lives in memory, so Application.Properties is lost when the
                // process ends.
                if (disposing)
                    lock (owner.files) owner.files[path] = (ToArray(), DateTimeOffset.Now);
                base.Dispose(disposing);
            }
        }
    }
}
