// Stand-in for Mono.Android's Android.App and Android.Content parts: the members the Droid head calls, on a headless device where a permission is denied until the app requests it and the user allows every request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
    }

    public class TypedArray : Java.Lang.Object
    {
        public void Recycle()
        {
        }
    }

    /// <summary>
    /// Looks resources up by name in the app's Resource class; image files are read from the
    /// Resources folder copied beside the app.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        readonly Assembly app;

        internal Resources(Assembly app)
        {
            this.app = app;
        }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var field = Fields(defType).FirstOrDefault(f => f.Name == name);
            // defPackage is ignored, and only the app's own Resource class is searched; Android
            // looks the name up in the package it is given.
            return field == null ? 0 : (int)field.GetValue(null);
        }

        internal string FindImageFile(int id)
        {
            foreach (var kind in new[] { "drawable", "mipmap" })
            {
                var field = Fields(kind).FirstOrDefault(f => (int)f.GetValue(null) == id);
                if (field != null)
                {
                    return System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", kind, field.Name + ".png");
                }
            }
            return null;
        }

        IEnumerable<FieldInfo> Fields(string defType)
        {
            var resource = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null);
            var kind = resource?.GetNestedType(char.ToUpperInvariant(defType[0]) + defType.Substring(1));
            return kind == null ? Enumerable.Empty<FieldInfo>() : kind.GetFields().Where(f => f.FieldType == typeof(int));
        }

        public class Theme : Java.Lang.Object
        {
            /// <summary>
            /// The array holds no values in this stub, while Android fills it with the theme's
            /// values for the attributes asked for.
            /// </summary>
            public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray();
        }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string DownloadService = "download";
        public const string PrintService = "print";
        public const string LayoutInflaterService = "layout_inflater";

        readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        Resources resources;

        public AssetManager Assets { get; } = new AssetManager();

        public Resources Resources => resources ??= new Resources(GetType().Assembly);

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>
        /// Taken from the assembly name in lower case, unlike Android, where the package name comes
        /// from the app's manifest.
        /// </summary>
        public string PackageName => GetType().Assembly.GetName().Name.ToLowerInvariant();

        /// <summary>
        /// The app's private files: the Personal folder, as on Xamarin.Android; it always exists.
        /// </summary>
        public Java.IO.File FilesDir => new Java.IO.File(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create));

        public Resources.Theme Theme { get; } = new Resources.Theme();

        public Java.Lang.Object GetSystemService(string name)
        {
            if (!services.TryGetValue(name, out var service))
            {
                // Only these four names give a service here, and any other name gives null, while
                // Android serves many more; one instance per name is kept for each context.
                service = name switch
                {
                    LocationService => new Android.Locations.LocationManager(),
                    DownloadService => new Android.App.DownloadManager(),
                    PrintService => new Android.Print.PrintManager(),
                    LayoutInflaterService => new Android.Views.LayoutInflater(),
                    _ => null
                };
                services[name] = service;
            }
            return service;
        }

        /// <summary>
        /// An intent naming an activity class starts that activity, as the system would; other
        /// intents (settings, pickers) open screens that are not there.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            if (intent.Component != null && typeof(Android.App.Activity).IsAssignableFrom(intent.Component))
            {
                var activity = (Android.App.Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                new Handler().Post(() => new Android.App.Instrumentation().CallActivityOnCreate(activity, null));
            }
        }

        public Permission CheckSelfPermission(string permission) => AndroidDevice.Permissions.Contains(permission) ? Permission.Granted : Permission.Denied;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; private set; }

        public string Type { get; private set; }

        public Type Component { get; }

        public Bundle Extras { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public string DataString => Data?.ToString();

        public ClipData ClipData { get; set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            (Extras ??= new Bundle()).Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            (Extras ??= new Bundle()).Put(name, value);
            return this;
        }

        public int GetIntExtra(string name, int defaultValue) => Extras?.Get(name) as int? ?? defaultValue;

        public static Intent CreateChooser(Intent target, string title)
        {
            // The title is dropped in this stub; Android also stores it in the chooser intent as
            // its title extra.
            var chooser = new Intent(ActionChooser);
            (chooser.Extras = new Bundle()).Put(ExtraIntent, target);
            return chooser;
        }
    }

    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> items = new List<Item>();

        ClipData()
        {
        }

        public int ItemCount => items.Count;

        public Item GetItemAt(int index) => items[index];

        public void AddItem(Item item) => items.Add(item);

        public static ClipData NewRawUri(string label, Android.Net.Uri uri)
        {
            var clip = new ClipData();
            clip.AddItem(new Item(uri));
            return clip;
        }

        public class Item : Java.Lang.Object
        {
            public Item(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public Android.Net.Uri Uri { get; }
        }
    }

    /// <summary>
    /// The contacts provider serves the device's contacts (AndroidDevice). A file URI (or a plain
    /// path) resolves to one row with its path, id 0 and duration 0; the device's media store has
    /// nothing in it, so other URIs give an empty cursor.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var served = AndroidDevice.Query(uri, projection);
            if (served != null)
            {
                return served;
            }
            var columns = projection ?? new[] { "_data", "_id", "duration" };
            var cursor = new Android.Database.MatrixCursor(columns);
            var text = uri.ToString();
            if (text.StartsWith("file://") || text.StartsWith("/"))
            {
                var path = text.StartsWith("file://") ? System.Uri.UnescapeDataString(text.Substring(7)) : text;
                cursor.AddRow(columns.Select(c => c == "_data" ? path : (object)0L).ToArray());
            }
            return cursor;
        }
    }
}

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string[] DataSchemes { get; set; }
        public string DataHost { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        public Activity()
        {
            // The first activity created becomes Application.Context here, whereas on Android that
            // context is the application object, not an activity.
            Application.Context ??= this;
        }

        public Intent Intent { get; set; } = new Intent();

        public ScreenOrientation RequestedOrientation { get; set; }

        public Android.Views.Window Window { get; } = new Android.Views.Window();

        public bool IsFinishing { get; private set; }

        Result resultCode = Result.Canceled;
        Intent resultData;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed() => Finish();

        protected virtual void OnPause()
        {
        }

        protected virtual void OnResume()
        {
        }

        /// <summary>
        /// Always false in this stub; Android returns true after the user has denied the permission
        /// once.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        /// <summary>
        /// The user allows every request: the permissions are granted and the answer arrives
        /// through the main looper.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => Permission.Granted).ToArray();
            new Handler().Post(() =>
            {
                AndroidDevice.Permissions.UnionWith(permissions);
                OnRequestPermissionsResult(requestCode, permissions, results);
            });
        }

        /// <summary>
        /// The system's picker answers a pick from the device's gallery (AndroidDevice.Pick), through
        /// the main looper; nothing picked comes back cancelled. An intent naming an activity class
        /// starts that activity on the main looper, and what it set as its result comes back.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            var data = AndroidDevice.Pick(intent);
            new Handler().Post(() =>
            {
                var result = data == null ? Result.Canceled : Result.Ok;
                if (intent.Component != null)
                {
                    var activity = (Activity)Activator.CreateInstance(intent.Component);
                    activity.Intent = intent;
                    activity.PerformCreate(null);
                    (result, data) = (activity.resultCode, activity.resultData);
                }
                OnActivityResult(requestCode, result, data);
            });
        }

        public void SetResult(Result resultCode, Intent data) => (this.resultCode, resultData) = (resultCode, data);

        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        /// <summary>
        /// Only marks the activity as finishing: no pause or destroy callbacks run and no earlier
        /// screen comes back, unlike Android.
        /// </summary>
        public void Finish() => IsFinishing = true;

        public void FinishAffinity() => Finish();

        internal void PerformCreate(Bundle bundle) => OnCreate(bundle);

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        internal void PerformPause() => OnPause();

        internal void PerformResume() => OnResume();
    }

    /// <summary>
    /// What the system uses to drive an activity's lifecycle; the host calls it.
    /// </summary>
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);

        public void CallActivityOnNewIntent(Activity activity, Intent intent) => activity.PerformNewIntent(intent);

        public void CallActivityOnPause(Activity activity) => activity.PerformPause();

        public void CallActivityOnResume(Activity activity) => activity.PerformResume();
    }

    public enum DownloadVisibility
    {
        Visible = 0,
        VisibleNotifyCompleted = 1,
        Hidden = 2
    }

    /// <summary>
    /// Downloads each request in the background into its destination under external storage.
    /// </summary>
    public class DownloadManager : Java.Lang.Object
    {
        long lastId;

        public long Enqueue(Request request)
        {
            var target = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, request.Directory ?? Android.OS.Environment.DirectoryDownloads, request.FileName ?? "download");
            System.Threading.Tasks.Task.Run(async () =>
            {
                using var client = new HttpClient();
                var bytes = await client.GetByteArrayAsync(request.Uri.ToString());
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                await System.IO.File.WriteAllBytesAsync(target, bytes);
            });
            // Ids count up from 1 for each manager instance, while Android hands out ids from its
            // system-wide download list; a failed download leaves no record here, whereas Android
            // keeps its status.
            return ++lastId;
        }

        public class Request : Java.Lang.Object
        {
            public Request(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            internal Android.Net.Uri Uri { get; }
            internal string Directory { get; private set; }
            internal string FileName { get; private set; }
            internal string Title { get; private set; }
            internal DownloadVisibility Visibility { get; private set; }

            public Request SetNotificationVisibility(DownloadVisibility visibility)
            {
                Visibility = visibility;
                return this;
            }

            public Request SetTitle(string title)
            {
                Title = title;
                return this;
            }

            /// <summary>
            /// Does nothing in this stub; on Android it lets the media scanner index the finished
            /// file.
            /// </summary>
            public void AllowScanningByMediaScanner()
            {
            }

            public Request SetDestinationInExternalPublicDir(string dirType, string subPath)
            {
                Directory = dirType;
                FileName = subPath;
                return this;
            }
        }
    }
}
