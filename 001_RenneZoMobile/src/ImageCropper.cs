using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Lets the user crop a picked photo to AspectRatioX:AspectRatioY in the CropShape and hands
    /// the cropped file's path to Success. Cropping is the platform's part: Show opens its crop
    /// screen (the IImageCropperWrapper it registers), and its result calls Success on Current.
    /// </summary>
    public class ImageCropper
    {
        public static ImageCropper Current { get; private set; }

        public enum CropShapeType
        {
            Rectangle,
            Oval
        }

        public int AspectRatioX { get; set; }

        public int AspectRatioY { get; set; }

        public CropShapeType CropShape { get; set; } = CropShapeType.Rectangle;

        public Action<string> Success { get; set; }

        public void Show(string imageFile)
        {
            Current = this;
            DependencyService.Get<IImageCropperWrapper>().ShowFromFile(this, imageFile);
        }
    }

    public interface IImageCropperWrapper
    {
        void ShowFromFile(ImageCropper imageCropper, string imageFile);
    }
}
