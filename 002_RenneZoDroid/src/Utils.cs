using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Provider;

namespace RenneZo.Droid
{
    /// <summary>
    /// Works out a picked video's file, thumbnail and length from its URI, for the videos that
    /// MediaService.VideoData could not resolve.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The file path behind the URI, or null when it has none.
        /// </summary>
        public static string GetPath(Context context, Android.Net.Uri uri)
        {
            var cursor = context.ContentResolver.Query(uri, new[] { MediaStore.MediaColumns.Data }, null, null, null);
            try
            {
                if (cursor != null && cursor.MoveToFirst())
                {
                    return cursor.GetString(cursor.GetColumnIndexOrThrow(MediaStore.MediaColumns.Data));
                }
            }
            finally
            {
                cursor?.Close();
            }
            return null;
        }

        /// <summary>
        /// Saves a thumbnail of the video as a PNG in the app's temp folder and returns its path;
        /// empty when no thumbnail could be made.
        /// </summary>
        public static string ExportBitmapAsPNG(string videoPath)
        {
            using (Bitmap thumbnail = ThumbnailUtils.CreateVideoThumbnail(videoPath, ThumbnailKind.MiniKind))
            {
                if (thumbnail == null)
                {
                    return string.Empty;
                }
                string folder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "RenneZoTemp");
                Directory.CreateDirectory(folder);
                string path = System.IO.Path.Combine(folder, "thumb_" + DateTime.Now.Ticks + ".png");
                using (var stream = new FileStream(path, FileMode.Create))
                {
                    thumbnail.Compress(Bitmap.CompressFormat.Png, 100, stream);
                }
                return path;
            }
        }

        /// <summary>
        /// The video's length in seconds, from the media store's duration in milliseconds; 0 when
        /// it is not known.
        /// </summary>
        public static double GetDuration(Context context, Android.Net.Uri uri)
        {
            var cursor = context.ContentResolver.Query(uri, new[] { MediaStore.Video.Media.InterfaceConsts.Duration }, null, null, null);
            try
            {
                if (cursor != null && cursor.MoveToFirst())
                {
                    return cursor.GetLong(0) / 1000.0;
                }
            }
            finally
            {
                cursor?.Close();
            }
            return 0;
        }
    }
}
