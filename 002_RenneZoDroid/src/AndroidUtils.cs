/*
 * Provides Android implementations of a shared utility interface, registered with the
 * Xamarin.Forms dependency service so shared code gets it at run time. It renders Forms views to
 * PNG bytes through their native renderers, downloads files with the system download manager or
 * WebClient, saves streams and bitmaps to external storage, and prints a downloaded file through
 * the print service. Permission requests forward to the main activity. A per-install identifier is
 * generated once, stored in app-private storage and cached in a static field. Most platform calls
 * go through whichever activity is current at call time.
 */
using System.Diagnostics;
using System;
using System.Threading.Tasks;
using Android.Util;
using System.Net;
using String = System.String;
using RenneZo.Mobile;
using Android.Views;
using Android.Graphics;
using System.IO;
using Xamarin.Forms;
using RenneZo.Droid;
using Xamarin.Forms.Internals;
using Plugin.Permissions.Abstractions;
using Android.Locations;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using Android.Net;
using Android.Provider;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Java.Net;
using Xamarin.Forms.PlatformConfiguration;
using static Android.Print.PrintAttributes;
using static Android.Icu.Text.ListFormatter;
using static Java.Net.Proxy;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Java.Nio.FileNio;
using Android.App;
using Acr.UserDialogs;
using Plugin.CurrentActivity;

[assembly: Dependency(typeof(RenneZo.Droid.AndroidUtils))]
namespace RenneZo.Droid
{
    public class AndroidUtils : ICommonUtils
    {
        #region Drawing
        public AndroidUtils()
        {

        }

        /// <summary>
        /// Sets the opacity of the child named btnPrint to 0 during the capture so it is left out
        /// of the image, then restores it. The view is laid out at width by height from its own Y,
        /// drawn to a bitmap and returned PNG-encoded. When isSaved is true, a copy is also written
        /// to external storage first. The view must already have a native renderer for
        /// ConvertFormsToNative to use.
        /// </summary>
        public byte[] ConvertToImage(Xamarin.Forms.View pView, double width, double height, bool isSaved = false)
        {
            var button = pView.FindByName<Mobile.Button>("btnPrint");
            if (button != null)
            {
                button.Opacity = 0;
            }
            ViewGroup pNative = this.ConvertFormsToNative(pView,
                                                   new Xamarin.Forms.Rectangle(0, pView.Y, width, height));

            var returnedBitmap = this.ConvertViewToBitMap(pNative, width, height);

            if (isSaved)
            {
                SaveImage(returnedBitmap);
            }

            if (button != null)
            {
                button.Opacity = 1;
            }


            using (MemoryStream stream = new MemoryStream())
            {
                // PNG is lossless, so the quality argument 0 has no effect on the output.
                returnedBitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);
                return stream.ToArray();
            }


        }


        /// <summary>
        /// Updates layout through the renderer's tracker, then gives the native view layout params
        /// and bounds of the requested size so it has an area to draw into. The Forms view is laid
        /// out to the full rectangle, including its Y offset, while the native bounds always start
        /// at 0,0.
        /// </summary>
        public ViewGroup ConvertFormsToNative(Xamarin.Forms.View view,
                                      Xamarin.Forms.Rectangle size)
        {
            var renderer = Platform.GetRenderer(view);
            var nativeView = renderer.ViewGroup;

            renderer.Tracker.UpdateLayout();

            var layoutParams = new ViewGroup.LayoutParams((int)size.Width,
                                                                   (int)size.Height);
            nativeView.LayoutParameters = layoutParams;


            view.Layout(size);
            // The native bounds come from the given width and height.
            nativeView.Layout(0, 0, (int)size.Width, (int)size.Height);

            return nativeView;
        }

        private Bitmap ConvertViewToBitMap(ViewGroup view, double width,
                                          double height)
        {
            // The bitmap is three times the requested size in each direction. Width is cast before
            // multiplying, so a width of 100.7 gives 100 * 3 = 300 pixels.
            Bitmap bitmap = Bitmap.CreateBitmap((int)width * 3, (int)height * 3,
                                        Bitmap.Config.Argb8888);
            //Create a Canvas with the specific bitmap to draw into
            Canvas c = new Canvas(bitmap);

            // Render this content

            var viewDraw = view.Background;

            // The view's background is painted first. Without one, the canvas is filled white so
            // the PNG has no transparent areas behind the content.
            if (viewDraw != null)
            {
                viewDraw.Draw(c);
            }
            else
            {

                c.DrawColor(global::Android.Graphics.Color.White);
            }
            view.Draw(c);

            return bitmap;
        }

        private void SaveImage(Bitmap bitmap)
        {
            // The Android specific code for saving
            // a file to the device
            var path = Android.OS.Environment.ExternalStorageDirectory
                                             .AbsolutePath;
            // The name is the local time as a Windows file time (100-nanosecond ticks), so each
            // save normally gets a new name; CreateNew throws if that file already exists.
            var filename = System.IO.Path.Combine(path,
                                       DateTime.Now.ToFileTime() + ".png");
            using (var os = new FileStream(filename, FileMode.CreateNew))
            {
                bitmap.Compress(Bitmap.CompressFormat.Png, 95, os);
            }
        }
        #endregion

        #region Download
        /// <summary>
        /// Queues the URL with the system DownloadManager into the public Downloads folder, named
        /// after the last path segment, e.g. a/b/report.pdf is saved as report.pdf. Nothing is
        /// awaited, so the method returns once the request is queued, not when the download ends.
        /// Any exception from building or queuing the request is caught and ignored.
        /// </summary>
        public async Task DownloadFile(string url)
        {
            Android.App.DownloadManager.Request request;
            Android.App.DownloadManager downloader;

            try
            {

                // With no slash in the URL, LastIndexOf gives -1, so Substring(0) makes the whole
                // URL the file name.
                string filename = url.Substring(url.LastIndexOf("/") + 1);

                // Create Request.
                request = new Android.App.DownloadManager
                            .Request(Android.Net.Uri.Parse(url));

                // Set Request Tilte
                request.SetNotificationVisibility(global::Android.
                              App.DownloadVisibility.Hidden);
                // Notification visibility is set twice. The later VisibleNotifyCompleted call
                // replaces Hidden, so a notification shows during the download and stays after it
                // completes.
                request.SetTitle(filename);

                // Set Media scanner true on the device gallery.
                request.AllowScanningByMediaScanner();

                // Set Request Description
                request.SetNotificationVisibility(global::Android.App.
                                      DownloadVisibility.VisibleNotifyCompleted);

                // Set Download Path on the device 
                request.SetDestinationInExternalPublicDir(Android
                        .OS.Environment.DirectoryDownloads, filename);


                // The DownloadManager is taken from the current activity, so this needs a live
                // activity.
                downloader = (Android.
                              App.DownloadManager)
                            CrossCurrentActivity.Current.Activity.
                            GetSystemService(global::Android.Content.Context.
                                      DownloadService);

                downloader.Enqueue(request);


            }
            catch (Exception e)
            {

            }
        }
        #endregion

        #region
        /// <summary>
        /// Downloads the whole response body into memory as a byte array.
        /// </summary>
        public async Task<byte[]> UrlToByteArray(string url)
        {
            WebClient client = new WebClient();
            return await client.DownloadDataTaskAsync(url);
        }
        /// <summary>
        /// Buffers the full response and disposes the client. It returns a new MemoryStream over
        /// the bytes, positioned at the start, which the caller owns.
        /// </summary>
        public async Task<Stream> UrlToStream(string url)
        {
            byte[] data = null;
            using (var wc = new WebClient())
            {
                data = await wc.DownloadDataTaskAsync(url);
            }
            return new MemoryStream(data);
        }
        #endregion

        #region Security
        /// <summary>
        /// Each permission method forwards to the main activity's singleton instance and returns
        /// its result, so that activity must exist.
        /// </summary>
        public async Task<bool> GetLocationPermissionPopUpAsync()
        {
            return await MainActivity.GetInstance().GetLocationPermissionAsync();
        }
        public async Task<bool> GetWriteExternalStoragePermissionAsync()
        {
            return await MainActivity.GetInstance().GetWriteExternalStoragePermissionAsync();
        }
        public async Task<bool> GetCameraPermissionAsync()
        {
            return await MainActivity.GetInstance().GetCameraPermissionAsync();
        }

        public async Task<bool> GetContactPermissionAsync()
        {
            return await MainActivity.GetInstance().GetContactPermissionAsync();
        }

        public void OpenImageSettings()
        {
             
        }

        /// <summary>
        /// Opens the system location-source settings screen. Failures, such as having no current
        /// activity, are logged rather than thrown.
        /// </summary>
        public void OpenSettings()
        {
            try
            {
                Android.Content.Intent intent = new Android.Content.Intent(global::Android.Provider.Settings.ActionLocationSourceSettings);
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception Ex)
            {
                RenneZo.Mobile.Extensions.LogException(Ex);
            }
        }
        #endregion

        #region File Save
        /// <summary>
        /// Save file.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="fileName">File name.</param>
        /// <summary>
        /// Save the specified stream and fileName.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="fileName">File name.</param>
        public string Save(MemoryStream stream, string fileName = "SavedDocument.pdf")
        {
            try
            {
                string extStorageDirectory = null;

                // If external storage is not emulated, the directory stays null and the path
                // becomes "null/MeltaVan".
                if (global::Android.OS.Environment.IsExternalStorageEmulated)
                {
                    extStorageDirectory = Android.OS.Environment.ExternalStorageDirectory.ToString();
                }

                // The result of Mkdir is ignored. It returns false when the folder already exists,
                // which is the normal case after the first save.
                Java.IO.File externalRoot = new Java.IO.File(extStorageDirectory + "/MeltaVan");
                externalRoot.Mkdir();

                Java.IO.File file = new Java.IO.File(externalRoot, fileName);

                string filepath = file.Path;

                // An existing file with the same name is deleted first, so a save replaces earlier
                // content.
                if (file.Exists())
                    file.Delete();

                Java.IO.FileOutputStream outputStream = new Java.IO.FileOutputStream(file);
                // ToArray copies the whole buffer regardless of the stream's current position.
                outputStream.Write(stream.ToArray());

                outputStream.Flush();
                outputStream.Close();

                // Returns the full path on success. Any failure is logged and reported as an empty
                // string, so callers need to check for it.
                return filepath;
            }
            catch (Exception Ex)
            {
                RenneZo.Mobile.Extensions.LogException(Ex);
                return string.Empty;
            }
        }
        #endregion

        #region Print 

        /// <summary>
        /// Builds a local name by prefixing the last URL segment with Id, e.g. Id 42 and
        /// .../invoice.pdf give 42invoice.pdf in the documents folder. When IsDownload is false the
        /// file is always fetched again; when true, an existing copy is reused and only a missing
        /// one is downloaded. Errors are logged, and printing is skipped if the download throws.
        /// </summary>
        public async Task OpenPrint(string url, string Id, bool IsDownload = false)
        {
            try
            {
                if (string.IsNullOrEmpty(Id))
                {
                    // A missing Id is replaced by the current UTC time to the millisecond, which
                    // keeps names distinct. That text contains spaces and colons, which end up in
                    // the file name.
                    Id = DateTime.UtcNow.ToString("yyyy.MM.dd HH:mm:ss.fff");
                }

                var localFilename = Id + url.Substring(url.LastIndexOf("/") + 1);
                string localPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                string pdfLocalPath = System.IO.Path.Combine(localPath, localFilename);


                if (!IsDownload || !File.Exists(pdfLocalPath))
                {
                    UserDialogs.Instance.ShowLoading();

                    try
                    {
                        WebClient webClient = new WebClient();
                        await webClient.DownloadFileTaskAsync(url, pdfLocalPath);
                    }
                    finally
                    {
                        // The loading dialog is hidden even if the download throws.
                        UserDialogs.Instance.HideLoading();
                    }

                }

                PrintFile(localFilename, pdfLocalPath);

            }
            catch (Exception Ex)
            {
                RenneZo.Mobile.Extensions.LogException(Ex);
            }
        }

        /// <summary>
        /// Looks up the print service through the current activity and starts a job named jobName
        /// with an adapter over the file. It returns quietly when no print manager is available.
        /// </summary>
        public void PrintFile(string jobName, string filePath)
        {

            Android.Content.Context context = CrossCurrentActivity.Current.Activity;
            var printManager = context.GetSystemService(Android.Content.Context.PrintService) as Android.Print.PrintManager;
            if (printManager == null) return; var printAdapter = new FilePrintDocumentAdapter(jobName, filePath); printManager.Print(jobName, printAdapter, null);

        }
        #endregion

        #region tools
        /// <summary>
        /// Formats with en-US rules whatever the device locale, e.g. {0:N2} with 1234.5 gives
        /// 1,234.50. If that throws, the exception is logged and the same format is tried under the
        /// device culture.
        /// </summary>
        public string CultureBaseFormat(string format, double number)
        {
            try
            {
                return string.Format(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), format, number);
            }
            catch (Exception Ex)
            {
                RenneZo.Mobile.Extensions.LogException(Ex);
                return string.Format(format, number);
            }
        }

        /// <summary>
        /// Returns the local zone's standard-time name, even while daylight saving is in effect.
        /// </summary>
        public string CurrentTimeZone()
        {
            var zone = TimeZoneInfo.Local.StandardName;
            return zone.ToString();
        }

        public string DeviceID()
        {
            return DeviceId(CrossCurrentActivity.Current.Activity);
        }
        #endregion

        #region Get tablet ID

        // in global static variable will cache the device id
        static string sID = null;

        // file name that the device id will be stored to.
        private static String INSTALLATION = "INSTALLATION";

        /// <summary>
        /// Returns a per-install ID. On first use it creates the INSTALLATION file in the app's
        /// private files folder with a random UUID, reads it back and caches it in the static sID,
        /// so later calls on any instance return the cache. If creating or reading fails, the
        /// message goes to the console, null is returned and the next call tries again.
        /// </summary>
        public string DeviceId(Android.Content.Context context)
        {
            if (sID == null)
            {

                Java.IO.File installation = new Java.IO.File(context.FilesDir, INSTALLATION);
                try
                {
                    if (!installation.Exists())
                    {
                        writeInstallationFile(installation);
                    }
                    sID = readInstallationFile(installation);
                }
                catch (Exception e)
                {
                    System.Console.Error.WriteLine(e.Message);
                }


            }
            return sID;
        }

        private static String readInstallationFile(Java.IO.File installation)
        {
            Java.IO.RandomAccessFile f = new Java.IO.RandomAccessFile(installation, "r");
            // The whole file is read into one buffer sized by its length; a UUID file is 36 bytes.
            byte[] bytes = new byte[(int)(f.Length())];
            f.ReadFully(bytes);
            f.Close();
            // The ID is written as ASCII and read as UTF-8. UUID text is only hex digits and
            // dashes, so both encodings give the same characters.
            return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }


        private static void writeInstallationFile(Java.IO.File installation)
        {
            Java.IO.FileOutputStream output = new Java.IO.FileOutputStream(installation);
            string id;

            id = Java.Util.UUID.RandomUUID().ToString();
            output.Write(System.Text.Encoding.ASCII.GetBytes(id));


            output.Close();
        }
        #endregion

        /// <summary>
        /// Opens location settings through Forms.Context when geolocation is unavailable or turned
        /// off, and does nothing otherwise. It does not wait for the user to switch it on.
        /// </summary>
        public void EnableGPS()
        {
            var locator = Plugin.Geolocator.CrossGeolocator.Current;
            if (!locator.IsGeolocationAvailable || !locator.IsGeolocationEnabled)
            {
                //Prompt the user to turn on in settings
                Android.Content.Intent intent = new Android.Content.Intent(global::Android.Provider.Settings.ActionLocationSourceSettings);
                Xamarin.Forms.Forms.Context.StartActivity(intent);
            }
        }

        /// <summary>
        /// Returns milliseconds since boot, counting deep sleep, so unlike wall-clock time it does
        /// not jump when the user changes the clock.
        /// </summary>
        public long SystemClockERealtime()
        {
            return SystemClock.ElapsedRealtime();
        }
    }
}
