/*
 * Android renderer for the custom Label that applies line limits, all-caps, an Arial font from the
 * app assets, required-field stars and a rounded border. OnElementChanged applies all five
 * settings once. OnElementPropertyChanged reapplies only the setting whose property changed. Most
 * setters only turn a feature on, so clearing a flag later does not undo its earlier effect.
 */
using System;
using Xamarin.Forms;
using Android.Graphics;
using RenneZo.Mobile;
using Xamarin.Forms.Platform.Android;
using RenneZo.Droid;
using Android.Text.Method;
using Android.Text.Style;
using Android.Text;
using Android.Widget;

[assembly: ExportRenderer(typeof(RenneZo.Mobile.Label), typeof(RenneZo.Droid.LabelRenderer))]
namespace RenneZo.Droid
{
    public class LabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        public LabelRenderer(Android.Content.Context context)
            : base(context)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            // The hard cast throws if Element is a different Label type; it is null only when
            // there is no element.
            var label = (RenneZo.Mobile.Label)Element;

            if (label != null)
            {
                SetMaxLines(label);
                SetTextCap(label);
                SetFontFamily(label);
                SetMandatoryField(label);
                SetRoundedCorner(label);
            }
        }

        /// <summary>
        /// Picks ArialBold.ttf only when FontAttributes is exactly Bold, so Bold combined with
        /// Italic gets the regular Arial.ttf. Both files are loaded from the Android assets.
        /// </summary>
        void SetFontFamily(RenneZo.Mobile.Label element)
        {
            if (element.FontAttributes == FontAttributes.Bold)
            {
                Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "ArialBold.ttf");
            }
            else
            {
                Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "Arial.ttf");
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Taken from sender; if sender is not a RenneZo.Mobile.Label, element is null.
            var element = sender as RenneZo.Mobile.Label;

            // Exactly one setter runs for each property change, chosen by the property name.
            if (e.PropertyName == RenneZo.Mobile.Label.MaxLinesProperty.PropertyName)
            {
                SetMaxLines(element);
            }
            else if (e.PropertyName == RenneZo.Mobile.Label.IsCapitalProperty.PropertyName)
            {
                SetTextCap(element);
            }
            else if (e.PropertyName == RenneZo.Mobile.Label.IsMandatoryProperty.PropertyName || e.PropertyName == RenneZo.Mobile.Label.IsSingleStarProperty.PropertyName || e.PropertyName == RenneZo.Mobile.Label.IsMultipleStarProperty.PropertyName)
            {
                SetMandatoryField(element);
            }
            else if (e.PropertyName == RenneZo.Mobile.Label.IsRoundedProperty.PropertyName)
            {
                SetRoundedCorner(element);
            }
            else if (e.PropertyName == RenneZo.Mobile.Label.FontAttributesProperty.PropertyName)
            {
                SetFontFamily(element);
            }
        }

        /// <summary>
        /// For a HeightRequest of 40, the radius is 20 and the corner radius becomes 60 px, with a
        /// 1 px blue stroke. When IsRounded is false nothing changes, so any border drawn earlier
        /// stays.
        /// </summary>
        void SetRoundedCorner(RenneZo.Mobile.Label element)
        {
            if (element.IsRounded)
            {
                double radius = element.HeightRequest / 2;
                // Creating border and corner radius
                var border = new Android.Graphics.Drawables.GradientDrawable();
                border.SetStroke(1, Xamarin.Forms.Color.FromRgb(37, 135, 192).ToAndroid());
                border.SetCornerRadius((float)radius * 3.0f);
                Control.Background = border;
            }
        }

        /// <summary>
        /// A MaxLines of zero or less leaves the control alone. A value of 1 sets one line but
        /// leaves the single-line mode unchanged. Larger values turn single-line mode off first.
        /// </summary>
        void SetMaxLines(RenneZo.Mobile.Label element)
        {
            if (element.MaxLines > 0)
            {
                if (element.MaxLines > 1)
                {
                    Control.SetSingleLine(false);
                }
                Control.SetLines(element.MaxLines);
            }
        }

        /// <summary>
        /// Only turns caps on; setting IsCapital to false later never calls SetAllCaps(false).
        /// </summary>
        void SetTextCap(RenneZo.Mobile.Label element)
        {
            if (element.IsCapital)
            {
                Control.SetAllCaps(true);
            }
        }

        /// <summary>
        /// Each enabled flag rebuilds the text from the current Control.Text, so several flags
        /// combine. Calling this again adds more stars.
        /// </summary>
        void SetMandatoryField(RenneZo.Mobile.Label element)
        {
            if (element.IsMandatory)
            {
                // For "Name", this gives "Name*" with a red star at index 4.
                var text = Control.Text + "*";
                SpannableString str = new SpannableString(text);
                // IndexOf finds the first star, so if the text already contains one, the spans
                // style that earlier star.
                var start = text.IndexOf("*", StringComparison.Ordinal);
                // A relative size of 1.0 keeps the star at the text's own size.
                str.SetSpan(new RelativeSizeSpan(1.0f), start, start + 1, 0);
                str.SetSpan(new ForegroundColorSpan(Xamarin.Forms.Color.FromRgb(244, 67, 54).ToAndroid()), start, start + 1, 0);
                Control.SetText(str, TextView.BufferType.Spannable);
            }

            if (element.IsSingleStar)
            {
                // The prefixed star sits at index 0 and is colored black.
                var text = "*" + Control.Text;
                SpannableString str = new SpannableString(text);
                var start = text.IndexOf("*", StringComparison.Ordinal);
                str.SetSpan(new RelativeSizeSpan(1.0f), start, start + 1, 0);
                str.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Black), start, start + 1, 0);
                Control.SetText(str, TextView.BufferType.Spannable);
            }

            if (element.IsMultipleStar)
            {
                // Adds two stars in front, but the spans cover only the first.
                var text = "**" + Control.Text;
                SpannableString str = new SpannableString(text);
                var start = text.IndexOf("*", StringComparison.Ordinal);
                str.SetSpan(new RelativeSizeSpan(1.0f), start, start + 1, 0);
                str.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Black), start, start + 1, 0);
                Control.SetText(str, TextView.BufferType.Spannable);
            }
        }
    }
}
