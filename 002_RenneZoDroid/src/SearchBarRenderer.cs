/*
 * Android renderer for the custom SearchBar that builds a rounded border drawable from
 * CornerRadius, BorderWidth and BorderColor. The drawable becomes the renderer view's own
 * background, and it is set once, when an element is first attached.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Runtime;
using RenneZo.Droid;
using RenneZo.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(RenneZo.Mobile.SearchBar), typeof(RenneZo.Droid.SearchBarRenderer))]

namespace RenneZo.Droid
{
    public class SearchBarRenderer : Xamarin.Forms.Platform.Android.SearchBarRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.SearchBar> e)
        {
            try
            {
                base.OnElementChanged(e);

                // Skips styling when an old element is being replaced or the element is being
                // removed, so only the first attach is styled.
                if (e.OldElement != null || e.NewElement == null)
                {
                    return;
                }

                var element = (RenneZo.Mobile.SearchBar)Element;

                GradientDrawable gd = new GradientDrawable();
                gd.SetCornerRadius((float)element.CornerRadius);
                gd.SetStroke((int)element.BorderWidth, element.BorderColor.ToAndroid());
                // The white SrcAtop filter paints white over every pixel the drawable draws.
                gd.SetColorFilter(global::Android.Graphics.Color.White, PorterDuff.Mode.SrcAtop);
                // Sets the renderer view's own background, not the native Control's.
                Background = gd;
            }
            catch (Exception exception)
            {
                // Errors are only written to the console, so the search bar keeps its default
                // look.
                System.Console.WriteLine("Error :" + exception.Message);
            }
        }
    }
}
