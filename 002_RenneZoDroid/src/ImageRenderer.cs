/*
 * Registers this renderer for every Xamarin.Forms Image; it currently only runs the standard
 * Android image renderer's element-change handling.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Net;
using Android.Util;

[assembly: ExportRenderer(typeof(Image), typeof(RenneZo.Droid.ImageRenderer))]
namespace RenneZo.Droid
{
    public class ImageRenderer : Xamarin.Forms.Platform.Android.ImageRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {

            base.OnElementChanged(e);

            var formsImage = (Image)Element;
        }
    }
}
