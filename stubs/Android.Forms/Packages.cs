// Stand-in for the Android parts of the packages the Droid head calls: FFImageLoading's platform, Plugin.Permissions, Plugin.CurrentActivity, the image cropper binding, SlideOverKit.Droid, CarouselView.FormsPlugin.Android, Syncfusion's Android namespaces and Android.Support.V4.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using Activity = Android.App.Activity;

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public bool VerboseLogging { get; set; }
        public bool VerbosePerformanceLogging { get; set; }
        public bool VerboseMemoryCacheLogging { get; set; }
        public bool VerboseLoadingCancelledLogging { get; set; }
    }
}

namespace FFImageLoading
{
    public interface IImageService
    {
        Config.Configuration Config { get; }

        void Initialize(Config.Configuration configuration);
    }

    public class ImageService : IImageService
    {
        public static IImageService Instance { get; } = new ImageService();

        public Config.Configuration Config { get; private set; } = new Config.Configuration();

        public void Initialize(Config.Configuration configuration) => Config = configuration;
    }
}

namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    /// <summary>
    /// Forms.Init sets the activity.
    /// </summary>
    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; set; }
        }
    }
}

namespace Plugin.Permissions
{
    /// <summary>
    /// The plug-in's requests are answered as they are made, so an activity's permission result
    /// has nothing left to complete.
    /// </summary>
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

namespace Binding.AndroidImageCropper.Activities
{
    /// <summary>
    /// The crop screen never opens here, so no activity result is the cropper's.
    /// </summary>
    public static class ImageCropperDependency
    {
        public static void Init()
        {
        }

        public static void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
        }
    }
}

namespace SlideOverKit.Droid
{
    public class MenuContainerPageDroidRenderer : PageRenderer
    {
        public MenuContainerPageDroidRenderer(Context context) : base(context)
        {
        }
    }
}

namespace CarouselView.FormsPlugin.Android
{
    public class CarouselViewRenderer
    {
        public static void Init()
        {
        }
    }
}

namespace Syncfusion.XForms.Android.SfBusyIndicator
{
    public class SfBusyIndicatorRenderer
    {
    }
}

namespace Syncfusion.XForms.Android.Core
{
    public static class Core
    {
    }
}

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => activity.ShouldShowRequestPermissionRationale(permission);

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id)
        {
            var bitmap = BitmapFactory.DecodeResource(context.Resources, id) ?? throw new Java.Lang.Exception("Resource ID #0x" + id.ToString("x") + " not found");
            return new BitmapDrawable(context.Resources, bitmap);
        }
    }
}
