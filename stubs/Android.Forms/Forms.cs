// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: sets Xamarin.Forms up headless as a device would, on the Android stand-in's main looper.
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
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static global::Android.Content.Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(global::Android.Content.Context activity, Bundle bundle)
        {
            Context = activity;
            // The app's files folder (Personal) exists on a device before the app runs.
            System.IO.Directory.CreateDirectory(activity.FilesDir.Path);
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo(activity.Resources.DisplayMetrics);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            if (activity is global::Android.App.Activity current)
            {
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = current;
            }
            DevicePlugins.Init();
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Main-thread work goes to the main looper (Looper.RunPending runs it); timers tick through it.
    /// </summary>
    public class AndroidPlatformServices : IPlatformServices
    {
        static readonly Handler MainHandler = new Handler(Looper.MainLooper);

        /// <summary>
        /// The URIs Device.OpenUri was asked to open, in order (a device would hand them to
        /// another app).
        /// </summary>
        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>
        /// Fixed to false in this stub, so callers never marshal to the main thread; Xamarin.Forms
        /// on Android compares the current looper with the main one.
        /// </summary>
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light in this stub; on a device Xamarin.Forms follows the system's night mode
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainHandler.Post(action);

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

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
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Text is measured at about half its font size per character, one line high.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? "";
            var fontSize = (view as Label)?.FontSize ?? 14;
            var width = Math.Min(text.Length * fontSize / 2, double.IsInfinity(widthConstraint) ? double.MaxValue : widthConstraint);
            return new SizeRequest(new Size(width, fontSize * 1.5));
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using var client = new HttpClient();
            return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage();

        /// <summary>
        /// Unlike Xamarin.Forms on Android, which starts an activity to view the URI, this stub
        /// opens nothing.
        /// </summary>
        public void OpenUriAction(Uri uri) => OpenedUris.Add(uri);

        public void QuitApplication() => (Forms.Context as global::Android.App.Activity)?.Finish();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            void Tick()
            {
                if (callback())
                {
                    MainHandler.PostDelayed(Tick, (long)interval.TotalMilliseconds);
                }
            }
            MainHandler.PostDelayed(Tick, (long)interval.TotalMilliseconds);
        }

        class AndroidTicker : Ticker
        {
            bool enabled;

            protected override void EnableTimer()
            {
                enabled = true;
                void Frame()
                {
                    if (enabled)
                    {
                        SendSignals(16);
                        MainHandler.PostDelayed(Frame, 16);
                    }
                }
                MainHandler.PostDelayed(Frame, 16);
            }

            protected override void DisableTimer() => enabled = false;
        }

        /// <summary>
        /// The application's isolated store: a folder in local application data.
        /// </summary>
        class FolderStorage : IIsolatedStorageFile
        {
            readonly string root = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "isolated");

            string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }

    public class AndroidDeviceInfo : DeviceInfo
    {
        readonly global::Android.Util.DisplayMetrics metrics;

        public AndroidDeviceInfo(global::Android.Util.DisplayMetrics metrics)
        {
            this.metrics = metrics;
        }

        public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);

        public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);

        public override double ScalingFactor => metrics.Density;
    }

    /// <summary>
    /// The platform's system resources: the app uses none of Device.Styles, so it is empty.
    /// </summary>
    public class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
