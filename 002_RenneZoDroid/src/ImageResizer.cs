/*
 * Shrinks image bytes to a maximum width and keeps the aspect ratio, then re-encodes the result as
 * JPEG at quality 100. Only the width limits the size; the height follows from the ratio. Both
 * bitmaps are recycled before the bytes are returned.
 */
using System.IO;
using Android.Graphics;
using System.Threading.Tasks;
using Android.Media;

[assembly: Xamarin.Forms.Dependency(typeof(RenneZo.Droid.ImageResizer))]
namespace RenneZo.Droid
{
    public class ImageResizer : RenneZo.Mobile.IImageResizer
    {
        /// <summary>
        /// Contains no await, so the work runs synchronously and the caller gets a task that has
        /// already completed.
        /// </summary>
        public async Task<byte[]> ResizeImage(byte[] imageData, float width, float height)
        {
            return ResizeImageAndroid(imageData, width, height);
        }

        public static byte[] ResizeImageAndroid(byte[] imageData, float width, float height)
        {
            // Load the bitmap
            Bitmap originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);

            var originalHeight = originalImage.Height;
            var originalWidth = originalImage.Width;
            // For a 4000x3000 image with a width of 1000, the ratio is 1.333, so the new height is
            // 1000 / 1.333 = 750.
            float aspectRatio = (float)originalWidth / originalHeight;

            float new_width = originalWidth;
            // Images already narrower than the requested width keep their size and are never
            // enlarged.
            if (originalWidth > width)
            {
                new_width = width;
            }
            float new_height_ratio = new_width / aspectRatio;
            // Sizes are truncated to whole pixels, and filtering is off, so scaling uses no
            // smoothing.
            Bitmap resizedImage = Bitmap.CreateScaledBitmap(originalImage, (int)new_width, (int)new_height_ratio, false);

            using (var ms = new MemoryStream())
            {
                resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                // CreateScaledBitmap returns the source itself when the size is unchanged.
                if (!ReferenceEquals(resizedImage, originalImage))
                {
                    resizedImage.Recycle();
                    resizedImage.Dispose();
                }
                originalImage.Recycle();
                originalImage.Dispose();
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads the whole file into memory in a single call.
        /// </summary>
        public byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }
    }
}
