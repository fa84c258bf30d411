/*
 * Platform service behind IMediaService: it opens the system chooser for images or videos after
 * making sure storage permission is granted, deletes files by path, and turns a picked video URI
 * into its file path, a generated thumbnail image and its duration. The chooser methods only start
 * an activity with a request code from MainActivity, and the picked items come back through that
 * activity, not from these methods. VideoData calls ThumnailPath, which writes a PNG into a folder
 * under the app's personal directory; ClearFiles can later delete such files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Android.Database;
using Android.Graphics;
using Android.Media;
using Android.Provider;
using Android.Widget;
using RenneZo.Droid;
using RenneZo.Mobile;
using Java.Lang;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Uri = Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(RenneZo.Droid.MediaService))]
namespace RenneZo.Droid
{
    public class MediaService : Java.Lang.Object, IMediaService
    {
        /// <summary>
        /// Folder for generated thumbnails; ThumnailPath creates it the first time it is needed.
        /// </summary>
        string tempThumbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "RenneZoTemp");
        /// <summary>
        /// When permission is missing, it shows a rationale toast if Android asks for one and then
        /// requests permission. Once granted, it opens a chooser that allows several images. On
        /// denial it shows a toast, on an Unknown status it shows nothing, and any exception is
        /// written to the console and shown as an error toast.
        /// </summary>
        public async System.Threading.Tasks.Task OpenGallery()
        {
            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (status != PermissionStatus.Granted)
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                    {
                        Toast.MakeText(Xamarin.Forms.Forms.Context, "Need Storage permission to access to your photos.", ToastLength.Long).Show();
                    }

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                    // The requested result replaces the earlier status, so the branch below acts
                    // on the user's answer.
                    status = results[Permission.Storage];
                }

                if (status == PermissionStatus.Granted)
                {

                    var imageIntent = new Android.Content.Intent(Android.Content.Intent.ActionPick);
                    imageIntent.SetType("image/*");
                    imageIntent.PutExtra(Android.Content.Intent.ExtraAllowMultiple,true);
                    imageIntent.SetAction(Android.Content.Intent.ActionGetContent);
                    ((Android.App.Activity)Xamarin.Forms.Forms.Context).StartActivityForResult(Android.Content.Intent.CreateChooser(imageIntent, "Select photo"), MainActivity.OPENGALLERYCODE);
                }
                else if (status != PermissionStatus.Unknown)
                {
                    Toast.MakeText(Xamarin.Forms.Forms.Context, "Permission Denied. Can not continue, try again.", ToastLength.Long).Show();
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
                Toast.MakeText(Xamarin.Forms.Forms.Context, "Error. Can not continue, try again.", ToastLength.Long).Show();
            }
        }

        public async System.Threading.Tasks.Task OpenVideoGallery()
        {
            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (status != PermissionStatus.Granted)
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                    {
                        Toast.MakeText(Xamarin.Forms.Forms.Context, "Need Storage permission to access to your photos.", ToastLength.Long).Show();
                    }

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                    status = results[Permission.Storage];
                }

                if (status == PermissionStatus.Granted)
                {

                    var imageIntent = new Android.Content.Intent(Android.Content.Intent.ActionPick);
                    imageIntent.SetType("video/*");
                    imageIntent.PutExtra(Android.Content.Intent.ExtraAllowMultiple, true);
                    imageIntent.SetAction(Android.Content.Intent.ActionGetContent);
                    
                    ((Android.App.Activity)Xamarin.Forms.Forms.Context).StartActivityForResult(Android.Content.Intent.CreateChooser(imageIntent, "Select Video"), MainActivity.OpenVideoGallery);
                }
                else if (status != PermissionStatus.Unknown)
                {
                    Toast.MakeText(Xamarin.Forms.Forms.Context, "Permission Denied. Can not continue, try again.", ToastLength.Long).Show();
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
                Toast.MakeText(Xamarin.Forms.Forms.Context, "Error. Can not continue, try again.", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Paths that no longer exist are skipped, so passing the same list twice deletes nothing
        /// on the second call.
        /// </summary>
        void IMediaService.ClearFiles(List<string> filePaths)
        {
            foreach (var f in filePaths)
            {
                if (File.Exists(f))
                    File.Delete(f);
            }
        }

        /// <summary>
        /// Returns three strings in this order: file path, thumbnail path and duration in seconds.
        /// </summary>
        public string[] VideoData(string url)
        {
            Uri uri = Uri.Parse(url);
            string[] proj = {
                MediaStore.MediaColumns.Data,
                MediaStore.Video.Media.InterfaceConsts.Duration
            };
            Android.Database.ICursor cursor = null;
            try
            {
                cursor = global::Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.ContentResolver.Query(uri, proj, null, null, null);
                // With a cursor, the first row supplies the Data path and the Duration in
                // milliseconds. Without one, the URL itself is treated as the path and the
                // duration is "0".
                if (cursor != null)
                {
                    cursor.MoveToFirst();
                    int index = cursor.GetColumnIndex(proj[0]);
                    long duration = cursor.GetLong(cursor.GetColumnIndex(proj[1]));

                    string path = cursor.GetString(index);
                    
                    cursor.Close();

                    // The duration is converted from milliseconds to seconds: 90500 ms gives 90.5,
                    // which is formatted with the current culture's decimal separator.
                    return new string[] { path, ThumnailPath(path), TimeSpan.FromMilliseconds(duration).TotalSeconds.ToString() };
                }
                else
                {
                    return new string[] { url, ThumnailPath(url), "0" };
                }
            }
            catch (System.Exception ex)
            {
                RenneZo.Mobile.Extensions.LogException(ex);
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }


            // Reached only after an exception; all three elements are null.
            return new string[3];
        }

        /// <summary>
        /// Creates a mini thumbnail of the video, saves it as a PNG and returns the PNG's path. If
        /// the thumbnail cannot be made, the null bitmap throws when its Width is read; the
        /// exception is logged and an empty string is returned.
        /// </summary>
        private string ThumnailPath(string videoPath)
        {
            string imgPath = string.Empty;
            try
            {
                float w = 0f;
                float h = 0f;
                using (Bitmap bmThumbnail = ThumbnailUtils.CreateVideoThumbnail(videoPath, ThumbnailKind.MiniKind))
                {
                    w = bmThumbnail.Width * (2);
                    h = bmThumbnail.Height * (2);
                    Java.IO.File folder = new Java.IO.File(tempThumbPath);
                    if (!folder.Exists())
                        folder.Mkdir();

                    // Putting the current tick count in the name keeps successive thumbnails from
                    // overwriting one another.
                    imgPath = tempThumbPath + "/imagesrec_" + DateTime.Now.Ticks + ".png";
                    using (var os = new FileStream(imgPath, FileMode.Create))
                    {
                        // PNG is lossless, so the quality value of 100 has no effect on the
                        // output.
                        bmThumbnail.Compress(Bitmap.CompressFormat.Png, 100, os);
                        os.Close();
                    }
                }
            }
            catch(System.Exception ex)
            {
                Extensions.LogException(ex);
            }
            return imgPath;
        }
    }
}
