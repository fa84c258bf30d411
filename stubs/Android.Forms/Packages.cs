// Stand-in for the Android parts of the packages the Droid head calls: FFImageLoading's platform, Plugin.Permissions, Plugin.CurrentActivity, the image cropper binding (its crop screen takes the default frame), SlideOverKit.Droid, CarouselView.FormsPlugin.Android, Syncfusion's Android namespaces and Android.Support.V4.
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
    /// Init registers the cropper that RenneZo.Mobile.ImageCropper.Show opens: the crop screen
    /// (CropImageActivity) is started for a result, and that result hands the cropped file's path
    /// to the cropper's Success. A cancelled crop calls nothing.
    /// </summary>
    public static class ImageCropperDependency
    {
        public const int CropImageActivityRequestCode = 203;

        public static void Init() => Xamarin.Forms.DependencyService.Register<RenneZo.Mobile.IImageCropperWrapper, ImageCropperImplementation>();

        public static void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            if (requestCode == CropImageActivityRequestCode && resultCode == Android.App.Result.Ok)
            {
                RenneZo.Mobile.ImageCropper.Current?.Success?.Invoke(new System.Uri(data.DataString).LocalPath);
            }
        }

        class ImageCropperImplementation : RenneZo.Mobile.IImageCropperWrapper
        {
            public void ShowFromFile(RenneZo.Mobile.ImageCropper imageCropper, string imageFile)
            {
                var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
                var intent = new Intent(activity, typeof(CropImageActivity)).SetData(Android.Net.Uri.Parse("file://" + imageFile));
                intent.PutExtra(CropImageActivity.ExtraAspectRatioX, imageCropper.AspectRatioX).PutExtra(CropImageActivity.ExtraAspectRatioY, imageCropper.AspectRatioY);
                activity.StartActivityForResult(intent, CropImageActivityRequestCode);
            }
        }
    }

    /// <summary>
    /// The crop screen. The user accepts its default frame, the largest centred rectangle of the
    /// aspect ratio; the cropped picture is written to a new JPEG file, the result's data. A source
    /// that is no picture comes back cancelled.
    /// </summary>
    public class CropImageActivity : Activity
    {
        internal const string ExtraAspectRatioX = "ASPECT_RATIO_X";
        internal const string ExtraAspectRatioY = "ASPECT_RATIO_Y";

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var source = BitmapFactory.DecodeFile(new System.Uri(Intent.DataString).LocalPath);
            if (source != null)
            {
                int x = Intent.GetIntExtra(ExtraAspectRatioX, 1), y = Intent.GetIntExtra(ExtraAspectRatioY, 1);
                int width = System.Math.Min(source.Width, source.Height * x / y), height = width * y / x;
                var cropped = Bitmap.CreateBitmap(source, (source.Width - width) / 2, (source.Height - height) / 2, width, height);
                var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cropped" + System.Guid.NewGuid().ToString("N") + ".jpg");
                using (var stream = System.IO.File.Create(file))
                {
                    cropped.Compress(Bitmap.CompressFormat.Jpeg, 90, stream);
                }
                SetResult(Android.App.Result.Ok, new Intent().SetData(Android.Net.Uri.Parse("file://" + file)));
            }
            Finish();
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
