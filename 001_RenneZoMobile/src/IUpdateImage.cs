using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A view that shows a picked or cropped picture.
    /// </summary>
    public interface IUpdateImage
    {
        void UpdateImage(ImageSource imageSource);
    }
}
