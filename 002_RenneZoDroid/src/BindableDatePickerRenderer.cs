/*
 * Android renderer for BindableDatePicker that, on first attachment to an element, gives the
 * native date field a 2-pixel stroke border in the element's BorderColor and applies its FontSize
 * in scaled pixels, then applies the size again whenever FontSize changes.
 */
using Android.Content;
using Android.Graphics.Drawables;
using RenneZo.Droid;
using RenneZo.Mobile;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ColorExtensions = Xamarin.Forms.Platform.Android.ColorExtensions;

[assembly: ExportRenderer(typeof(BindableDatePicker), typeof(BindableDatePickerRenderer))]
namespace RenneZo.Droid
{
	public class BindableDatePickerRenderer : Xamarin.Forms.Platform.Android.DatePickerRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
		{
			base.OnElementChanged(e);

			var element = (BindableDatePicker)Element;
			// Only the first attachment of a new element is styled; when an old element is present
			// or no new element is given, the border setup is skipped.
			if (e.OldElement != null || e.NewElement == null)
				return;

			if (element != null)
			{
				var gd = new GradientDrawable();
				gd.SetStroke(2, element.BorderColor.ToAndroid());  
				Control.Background = gd;
				SetFontSize(element);
			}
		}


		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			var element = Element as BindableDatePicker;
			if (e.PropertyName == BindableDatePicker.FontSizeProperty.PropertyName)
				SetFontSize(element);
		}

		private void SetFontSize(BindableDatePicker element)
		{
			// A FontSize of zero or below leaves the native text size unchanged, so the platform
			// default stays in effect.
			if (element.FontSize > 0)
				Control.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)(element.FontSize));
		}

	}
}
