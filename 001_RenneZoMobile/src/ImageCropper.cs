using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Lets the user crop a picked photo to AspectRatioX:AspectRatioY in the CropShape and hands
    /// the cropped file's path to Success. Cropping is the platform's part; where no crop screen
    /// is available, the photo is handed on whole.
    /// </summary>
    public class ImageCropper
    {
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
            Success?.Invoke(imageFile);
        }
    }
}
