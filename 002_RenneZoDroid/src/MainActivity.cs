/*
 * Hosts the shared Xamarin.Forms app as the Android entry activity and bridges platform events
 * into it. OnCreate sets up the UI libraries, records a static reference to itself and loads App;
 * later link intents, gallery picks, permission answers and back presses come back through the
 * overrides below. Picked images and videos are turned into file paths or PhotoVideoModel lists
 * and sent through MessagingCenter. Permission checks start a request and return false at once,
 * and the answer is later broadcast by request code. The App instance created in OnCreate is the
 * state that OnNewIntent and OnBackPressed depend on.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Util;
using Binding.AndroidImageCropper.Activities;
using FFImageLoading.Config;
using FFImageLoading.Forms.Platform;
using Java.IO;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Syncfusion.XForms.Android.SfBusyIndicator;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using FFImageLoading;
using Acr.UserDialogs;
using RenneZo.Mobile;
using RenneZo.Models;
using Android.Database;
using Syncfusion.XForms.Android.Core;

namespace RenneZo.Droid
{
    /// <summary>
    /// SingleInstance means a link opened while the activity is running arrives in OnNewIntent
    /// instead of a fresh OnCreate. Listing orientation and screen size as handled changes keeps
    /// rotation from recreating the activity and the Forms app. The intent filter makes browsable
    /// http and https links for the given host open this activity.
    /// </summary>
    [Activity(Label = "MeltaVan", Icon = "@mipmap/ic_launcher", Theme = "@style/MyTheme", LaunchMode = LaunchMode.SingleInstance, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new string[] { Intent.ActionView },
    Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
    DataSchemes = new[] {"https","http" },
    DataHost = "public.meltavan.example")]
    public class MainActivity : FormsAppCompatActivity
    {
        // When set, this listener takes over the back key completely. Passing null to
        // SetBackPressedListener restores the stack-based handling in OnBackPressed.
        IOnBackPressed backPressedListener;

        // Request codes that OnActivityResult compares against to decide whether a result is an
        // image pick or a video pick.
        public const int OPENGALLERYCODE = 100;
        public const int OpenVideoGallery = 101;
        public const string TAG = "MainActivity";

        // Assigned only in OnCreate. OnNewIntent and OnBackPressed dereference it, so they rely on
        // OnCreate having run first.
        App app;
        string tempThumbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "RenneZoTemp");

        #region Permissions
        // These codes, 0 to 3, let OnRequestPermissionsResult tell which Get*PermissionAsync call
        // a result answers, so they must stay distinct.
        const int RequestLocationId = 0;
        readonly string[] PermissionsLocation =
        {
            Android.Manifest.Permission.AccessCoarseLocation,
            Android.Manifest.Permission.AccessFineLocation,
        };

        const int RequestWriteExternalStorageId = 1;
        readonly string[] PermissionsWriteExternalStorage =
        {
            Android.Manifest.Permission.WriteExternalStorage
        };

        const int RequestCameraId = 2;
        readonly string[] PermissionsCamera =
        {
            Android.Manifest.Permission.Camera
        };

        const int RequestContactId = 3;
        readonly string[] PermissionsContact =
        {
            Android.Manifest.Permission.ReadContacts
        };
        #endregion

        // Null until the first OnCreate. After that it holds the most recently created activity.
        static MainActivity thisRef;
        public static MainActivity GetInstance()
        {
            return thisRef;
        }

        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            if (Intent.Extras != null)
            {
                // Logs each launch extra read as a string. Bundle.GetString yields null for values
                // that are not strings, so those are logged with an empty value.
                foreach (var key in Intent.Extras.KeySet())
                {
                    if (key != null)
                    {
                        var value = Intent.Extras.GetString(key);
                        Log.Debug(TAG, "Key: {0} Value: {1}", key, value);
                    }
                }
            }

            // Set before Forms.Init and LoadApplication, so code started by them can already reach
            // the activity through GetInstance.
            thisRef = this;
            // Forms must be initialised before the renderer and plugin Init calls below and before
            // LoadApplication.
            Forms.Init(this, bundle);
            CachedImageRenderer.Init(false);
            ImageCropperDependency.Init();
            var config = new FFImageLoading.Config.Configuration()
            {
                VerboseLogging = false,
                VerbosePerformanceLogging = false,
                VerboseMemoryCacheLogging = false,
                VerboseLoadingCancelledLogging = false
            };
            ImageService.Instance.Initialize(config);
            Xamarin.FormsMaps.Init(this, bundle);
            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();
            VideoPlayerRenderer.Init(this);
            UserDialogs.Init(this);

            // Stores the size in density-independent units. For example, 1080 px wide at density
            // 3.0 gives 360, and the cast drops any fraction.
            RenneZo.Mobile.ScreenSize.ScreenWidth = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
            RenneZo.Mobile.ScreenSize.ScreenHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);

            app = new App();
            LoadApplication(app);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // DataString is the full link URI. The App decides how to route it.
            app.HandleDeepLink(intent.DataString);
        }

        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                // The base call and the cropper see every result first, so crop results are
                // handled whatever the request code is.
                base.OnActivityResult(requestCode, resultCode, data);
                ImageCropperDependency.OnActivityResult(requestCode, resultCode, data);

                if (requestCode == OPENGALLERYCODE && resultCode == Result.Ok)
                {
                    UserDialogs.Instance.ShowLoading();
                    var imagesPath = new List<string>();
                    if (data != null)
                    {
                        // ClipData is present when several items were picked. A single pick
                        // arrives only in data.Data.
                        var clipData = data.ClipData;
                        if (clipData != null)
                        {
                            for (int i = 0; i < clipData.ItemCount; i++)
                            {
                                var item = clipData.GetItemAt(i);
                                var uri = item.Uri;
                                // The path can be null if GetRealPathFromURI fails, and it is
                                // added as is.
                                string path = GetRealPathFromURI(uri);

                                imagesPath.Add(path);
                            }
                        }
                        else
                        {
                            var uri = data.Data;
                            string path = GetRealPathFromURI(uri);
                            imagesPath.Add(path);
                        }
                        // Subscribers registered for "ImagesSelected" with an App sender receive
                        // this List<string>.
                        MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "ImagesSelected", imagesPath);
                    }
                }
                else if(requestCode == OpenVideoGallery && resultCode == Result.Ok)
                {
                    UserDialogs.Instance.ShowLoading();
                    var mediaFiles = new List<PhotoVideoModel>();
                    if (data != null)
                    {
                        var clipData = data.ClipData;
                        List<Android.Net.Uri> uriList = new List<Android.Net.Uri>();
                        if (clipData != null)
                        {
                            for (int i = 0; i < clipData.ItemCount; i++)
                            {
                                var item = clipData.GetItemAt(i);
                                uriList.Add(item.Uri);
                            }
                        }
                        else
                        {
                            uriList.Add(data.Data);
                        }
                        foreach (var uri in uriList)
                        {
                            var data1 = new MediaService().VideoData(uri.ToString());
                            if (data1.Length > 0 && !string.IsNullOrEmpty(data1[0]))
                            {
                                mediaFiles.Add(new PhotoVideoModel()
                                {
                                    FileType = FileType.Video,
                                    VideoUrl = data1[0],
                                    ThumbnailUrl = data1[1],
                                    Duration = Convert.ToDouble(data1[2])
                                });
                            }
                            else
                            {
                                // Fallback: the path comes from the URI, a PNG thumbnail is
                                // exported from that file, and the duration is read from the URI.
                                var videoPath = Utils.GetPath(this, uri);
                                var thumbnailPath = Utils.ExportBitmapAsPNG(videoPath);
                                double duration = Utils.GetDuration(this, uri);
                                mediaFiles.Add(new PhotoVideoModel()
                                {
                                    FileType = FileType.Video,
                                    VideoUrl = videoPath,
                                    ThumbnailUrl = thumbnailPath,
                                    Duration = duration
                                });
                            }
                        }
                        // Subscribers to "VideoSelected" with an App sender receive the list, one
                        // PhotoVideoModel per picked URI.
                        MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "VideoSelected", mediaFiles);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure above is logged and the loading indicator is hidden. No message is
                // sent, so subscribers hear nothing for that pick.
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // The result goes to the permissions plugin first, so requests made through that
            // plugin still complete. The codes below cover only this activity's own requests.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            switch (requestCode)
            {
                case RequestLocationId:
                    {
                        // Only the first result is checked. For the location request that is
                        // AccessCoarseLocation, the first entry in PermissionsLocation.
                        if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                        {
                            // The sender is the string "1", so subscribers must subscribe with a
                            // string sender type. On denial no message is sent.
                            MessagingCenter.Send("1", "LocationPermissions");
                        }
                    }
                    break;
                case RequestWriteExternalStorageId:
                    {
                        if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                        {
                            MessagingCenter.Send("1", "WriteExternalStoragePermission");
                        }
                    }
                    break;
                case RequestCameraId:
                    {
                        if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                        {
                            MessagingCenter.Send("1", "CameraPermission");
                        }
                    }
                    break;
                case RequestContactId:
                    {
                        if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                        {
                            MessagingCenter.Send("1", "ContactPermission");
                        }
                    }
                    break;
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

        }

        // Replaces any listener already set.
        public void SetBackPressedListener(IOnBackPressed listener)
        {
            this.backPressedListener = listener;
        }

        // async void lets the exit popup be awaited. When only the root page is on the navigation
        // stack, the activity closes only if ShowAppExitPopup returns true.
        public override async void OnBackPressed()
        {
            if (backPressedListener != null)
            {
                backPressedListener.OnBackPressed();
            }
            else if (Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count == 1)
            {
                if(await app.ShowAppExitPopup()){
                    base.OnBackPressed();
                }
            }
            else
            {
                base.OnBackPressed();
            }
        }

        // Resolves a content URI to a file path in two ways. It first reads the MediaStore data
        // column from the URI's own row. If that column is absent, it treats the URI as a document
        // whose id has the form "type:number", for example "image:42" giving "42". It then looks
        // the id up in the internal image store and, if that finds no row, in the external one.
        // Any exception, such as no row or an id without a colon, makes it return null.
        public string GetRealPathFromURI(global::Android.Net.Uri contentURI)
        {
            try
            {
                global::Android.Database.ICursor cursor = null;
                string path = "";
                cursor = ContentResolver.Query(contentURI, null, null, null, null);
                cursor.MoveToFirst();
                int columnindex = cursor.GetColumnIndex(MediaStore.Images.ImageColumns.Data);
                if (columnindex != -1)
                {
                    path = cursor.GetString(columnindex);
                }
                else
                {
                    global::Android.Database.ICursor cursor1 = null;
                    string wholeID = global::Android.Provider.DocumentsContract.GetDocumentId(contentURI);

                    string id = wholeID.Split(':')[1];

                    string sel = MediaStore.Images.Media.InterfaceConsts.Id + "=?";

                    string[] column = { MediaStore.Images.Media.InterfaceConsts.Data };
                    cursor1 = ContentResolver.Query(global::Android.Provider.MediaStore.Images.Media.InternalContentUri, column, sel, new[] { id }, null);
                    if (cursor1.Count == 0)
                    {
                        cursor1 = ContentResolver.Query(global::Android.Provider.MediaStore.Images.Media.ExternalContentUri, column, sel, new[] { id }, null);
                    }
                    int columnindex1 = cursor1.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
                    cursor1.MoveToFirst();
                    path = cursor1.GetString(columnindex1);
                }
                return path;
            }
            catch (Exception)
            {
            }
            return null;
        }

        #region Check Permissions
        // Below API 23 permissions are granted at install, so the method returns true. Otherwise
        // it returns true if fine location is already held. If not, it starts a request for both
        // location permissions and returns false straight away. The user's answer arrives later as
        // the "LocationPermissions" message.
        public async System.Threading.Tasks.Task<bool> GetLocationPermissionAsync()
        {
            if ((int)global::Android.OS.Build.VERSION.SdkInt < 23)
            {
                return true;
            }

            if (CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Permission.Granted)
            {
                return true;
            }

            ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessFineLocation);
            RequestPermissions(PermissionsLocation, RequestLocationId);
            return false;
        }

        // Same flow as the location check. A grant is reported later through
        // "WriteExternalStoragePermission".
        public async System.Threading.Tasks.Task<bool> GetWriteExternalStoragePermissionAsync()
        {
            if ((int)global::Android.OS.Build.VERSION.SdkInt < 23)
            {
                return true;
            }

            if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
            {
                return true;
            }

            ShouldShowRequestPermissionRationale(Android.Manifest.Permission.WriteExternalStorage);
            RequestPermissions(PermissionsWriteExternalStorage, RequestWriteExternalStorageId);

            return false;
        }

        // Same flow, but it uses the ActivityCompat helpers. A grant is reported through
        // "CameraPermission".
        public async System.Threading.Tasks.Task<bool> GetCameraPermissionAsync()
        {
            if ((int)global::Android.OS.Build.VERSION.SdkInt < 23)
            {
                return true;
            }
            var permission = Android.Manifest.Permission.Camera;

            if (CheckSelfPermission(permission) == Permission.Granted)
            {
                return true;
            }

            var needRequestPermission = ActivityCompat.ShouldShowRequestPermissionRationale(this, permission);
            ActivityCompat.RequestPermissions(this, PermissionsCamera, RequestCameraId);

            return false;
        }

        // Same flow for reading contacts. A grant is reported through "ContactPermission".
        public async System.Threading.Tasks.Task<bool> GetContactPermissionAsync()
        {
            if ((int)global::Android.OS.Build.VERSION.SdkInt < 23)
            {
                return true;
            }

            if (CheckSelfPermission(Android.Manifest.Permission.ReadContacts) == Permission.Granted)
            {
                return true;
            }

            ShouldShowRequestPermissionRationale(Android.Manifest.Permission.ReadContacts);
            RequestPermissions(PermissionsContact, RequestContactId);
            return false;
        }
        #endregion
    }
}
