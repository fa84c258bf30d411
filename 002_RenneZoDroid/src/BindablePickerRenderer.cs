/*
 * Android renderer for BindablePicker that keeps the standard picker rendering and then replaces
 * the native control's background with a transparent color.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;
using RenneZo.Mobile;
using RenneZo.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BindablePicker), typeof(BindablePickerRenderer))]

namespace RenneZo.Droid
{
    public class BindablePickerRenderer : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // Runs after the base call, so the native control exists by then.
            Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);
        }
    }
}
