/*
 * Android renderer that applies a custom Xamarin.Forms button's extra properties to the native
 * button. OnElementChanged runs when the element is attached: it applies padding when FillText is
 * set, then corner radius, enabled text color, caps, font and text alignment.
 * OnElementPropertyChanged later re-runs only the helper that matches the changed property. Every
 * helper writes straight to Control, so they all expect the native button to exist.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(RenneZo.Mobile.Button), typeof(RenneZo.Droid.ButtonRenderer))]
namespace RenneZo.Droid
{
    public class ButtonRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            // The base call must come first, because it creates Control, which every step below
            // writes to.
            base.OnElementChanged(e);
            var element = (Mobile.Button)Element;
            if (element.FillText)
            {
                // Forms padding is a double, so each side is cut to whole pixels by the cast; for
                // example, 10.7 becomes 10.
                Control.SetPadding((int)element.Padding.Left, (int)element.Padding.Top, (int)element.Padding.Right, (int)element.Padding.Bottom);
            }
            if (element is Mobile.Button)
            {
                this.SetCornerRadius(element);
                this.EnableDisableButton(element);
                this.SetAllCaps(element);
                this.SetFontFamily(element);
                this.SetTextAlignment(element);
            }
        }

        private void SetFontFamily(Mobile.Button element)
        {
            // Only Bold picks the bold asset; any other FontAttributes value, including Italic,
            // falls back to the regular face.
            if (element.FontAttributes == FontAttributes.Bold)
            {
                Control.Typeface = Typeface.CreateFromAsset(Forms.Context.Assets, "ArialBold.ttf");
            }
            else
            {
                Control.Typeface = Typeface.CreateFromAsset(Forms.Context.Assets, "Arial.ttf");
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var element = (Mobile.Button)Element;
            // The else-if chain means a single notification runs at most one helper.
            if (e.PropertyName == Mobile.Button.CornerRadiusProperty.PropertyName)
            {
                this.SetCornerRadius(element);
            }
            else if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                this.EnableDisableButton(element);
            }
            else if (e.PropertyName == Mobile.Button.IsAllCapsProperty.PropertyName)
            {
                this.SetAllCaps(element);
            }
            else if (e.PropertyName == Mobile.Button.ButtonTextAlignmentProperty.PropertyName)
            {
                this.SetTextAlignment(element);
            }
            else if (e.PropertyName == Mobile.Button.StrokeColorProperty.PropertyName)
            {
                this.SetCornerRadius(element);
            }
            else if (e.PropertyName == Button.FontAttributesProperty.PropertyName)
            {
                this.SetFontFamily(element);
            }
        }
        private void SetAllCaps(Mobile.Button element)
        {
            if (element.IsAllCaps)
            {
                Control.SetAllCaps(true);
            }
            else
            {
                Control.SetAllCaps(false);
            }
        }

        /// <summary>
        /// Builds a two-state background, but only when CornerRadius is above zero; otherwise the
        /// default Android background stays.
        /// </summary>
        private void SetCornerRadius(Mobile.Button element)
        {
            if (element != null)
            {
                if (element.CornerRadius > 0)
                {
                    var normalShape = new GradientDrawable();
                    normalShape.SetColor(element.BackgroundColor.ToAndroid());
                    // The radius is scaled by 3, so a CornerRadius of 5 gives 15 pixels.
                    normalShape.SetCornerRadius(element.CornerRadius * 3);
                    // StrokeRadius is cut to an int before doubling, so 1.5 becomes 1 and then a
                    // 2-pixel stroke.
                    normalShape.SetStroke((int)element.StrokeRadius * 2, element.StrokeColor.ToAndroid());

                    var pressedShape = new GradientDrawable();
                    // The pressed fill is the background color with its luminosity lowered by 0.1,
                    // so the button darkens while held.
                    pressedShape.SetColor(element.BackgroundColor.AddLuminosity(-0.1).ToAndroid());
                    pressedShape.SetCornerRadius(element.CornerRadius * 3);
                    pressedShape.SetStroke((int)element.StrokeRadius * 2, element.StrokeColor.ToAndroid());
                    var states = new StateListDrawable();
                    // StateListDrawable uses the first state set that matches, so the pressed
                    // state must be added before the empty set, which matches every state.
                    states.AddState(new[] { Android.Resource.Attribute.StatePressed }, pressedShape);
                    states.AddState(new int[] { }, normalShape);
                    Control.SetBackground(states);
                }
            }
        }

        private void EnableDisableButton(Mobile.Button element)
        {
            // Disabled buttons show DisableTextColor instead of TextColor; the platform's own
            // disabled tint is not relied on.
            if (element.IsEnabled)
            {
                Control.SetTextColor(element.TextColor.ToAndroid());
            }
            else
            {
                Control.SetTextColor(element.DisableTextColor.ToAndroid());
            }
        }

        private void SetTextAlignment(Mobile.Button element)
        {
            try
            {
                // Start and End also centre the text vertically; any other alignment centres it on
                // both axes.
                if (element.ButtonTextAlignment == TextAlignment.Start)
                    Control.Gravity = (Android.Views.GravityFlags.Start | Android.Views.GravityFlags.CenterVertical);
                else if (element.ButtonTextAlignment == TextAlignment.End)
                    Control.Gravity = (Android.Views.GravityFlags.End | Android.Views.GravityFlags.CenterVertical);
                else
                    Control.Gravity = Android.Views.GravityFlags.Center;
            }
            catch (Exception)
            {
            }
        }
    }
}
