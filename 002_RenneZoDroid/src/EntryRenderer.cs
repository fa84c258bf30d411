/*
 * Android renderer for a custom Xamarin.Forms entry that adds a length limit, border styles, an
 * optional side image, fonts, disabled text color and price formatting. OnElementChanged applies
 * these in a fixed order, and several steps replace Control.Background, so whichever of them runs
 * last decides the border. OnElementPropertyChanged re-runs the matching helper. Price masking
 * hooks AfterTextChanged and rewrites the text as it is typed, with the isMasked flag guarding
 * against the rewrite re-entering the handler.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Text;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Graphics.Drawables.GradientDrawable;

[assembly: ExportRenderer(typeof(RenneZo.Mobile.Entry), typeof(RenneZo.Droid.EntryRenderer))]
namespace RenneZo.Droid
{
    public class EntryRenderer : Xamarin.Forms.Platform.Android.EntryRenderer
    {
        /// <summary>
        /// Set only while the handler writes Control.Text; that write raises AfterTextChanged
        /// again, and the flag makes the nested call do nothing.
        /// </summary>
        bool isMasked = false;
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            var element = (Mobile.Entry)Element;
            if (element.BorderColor != Xamarin.Forms.Color.Default)
            {
                var gradientDrawable = new GradientDrawable();
                gradientDrawable.SetStroke(5, element.BorderColor.ToAndroid());
                // Unless LoginBottomBorder is set, SetFocusedBorderColor below replaces this
                // background.
                Control.Background = gradientDrawable;
            }
            if (element is Mobile.Entry && Control != null)
            {
                InputFilterLengthFilter[] FilterArray = new InputFilterLengthFilter[1];
                FilterArray[0] = new InputFilterLengthFilter(element.MaxLength);
                // SetFilters replaces the control's whole filter array, so the length limit is the
                // only input filter left.
                Control.SetFilters(FilterArray);

                if (!element.IsPadding)
                {
                    // Unless IsPadding is set, the native padding becomes 7 pixels left and right
                    // and none above or below.
                    Control.SetPadding(7, 0, 7, 0);
                }
                this.EnableDisableEntry(element);
                this.SetFocusedBorderColor(element);
                this.SetFontFamily(element);
                this.SetImageAlignment(element);
                this.SetBottomBorder(element);
                if (element.DisableCursor)
                {
                    Control.SetCursorVisible(false);
                }
                Control.AfterTextChanged += Control_AfterTextChanged;
                if (!string.IsNullOrEmpty(Control.Text))
                {
                    if (element.IsPriceMasking || element.IsPhoneMasking)
                    {
                        // Formats text that is already present. The handler itself acts only when
                        // IsPriceMasking is set, so phone masking alone changes nothing here.
                        Control_AfterTextChanged(null, null);
                    }
                }
            }
        }

        private void SetFontFamily(Mobile.Entry element)
        {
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
            var element = this.Element as Mobile.Entry;
            if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                this.SetFocusedBorderColor(element);
            }
            else if (e.PropertyName == Mobile.Entry.BorderColorProperty.PropertyName)
            {
                this.SetFocusedBorderColor(element);
            }
            else if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                this.EnableDisableEntry(element);
            }
            else if (e.PropertyName == Mobile.Entry.DisableTextColorProperty.PropertyName)
            {
                this.EnableDisableEntry(element);
            }
            else if (e.PropertyName == Entry.FontAttributesProperty.PropertyName)
            {
                this.SetFontFamily(element);
            }
            else if (e.PropertyName == Mobile.Entry.ImageProperty.PropertyName)
            {
                this.SetImageAlignment(element);
            }
            else if (e.PropertyName == Mobile.Entry.BottomBorderProperty.PropertyName)
            {
                this.SetBottomBorder(element);
            }
        }

        /// <summary>
        /// With LoginBottomBorder, SetBottomBorder owns the background and this leaves it
        /// untouched.
        /// </summary>
        private void SetFocusedBorderColor(Mobile.Entry element)
        {
            if (element.LoginBottomBorder)
            {
                return;
            }
            var gradientDrawable = new GradientDrawable();
            if (element.IsFocused)
            {
                gradientDrawable.SetStroke(2, element.BorderColor.ToAndroid());
            }
            else
            {
                // A zero-width transparent stroke still replaces the native background, so an
                // unfocused entry shows no border line.
                gradientDrawable.SetStroke(0, Android.Graphics.Color.Transparent);
            }
            Control.Background = gradientDrawable;
        }
        void Control_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            var element = (Mobile.Entry)Element;
            if (element is Mobile.Entry && element.IsPriceMasking && isMasked == false)
            {
                // The cursor offset is saved before the text is rewritten, so it can be moved by
                // the change in length.
                int cursorPosition = Control.SelectionStart;

                var input = Control.Text;
                long result = GetDigits(input);
                // Digits are regrouped in thousands with the culture's separator. For example,
                // "1234567" becomes "1,234,567": the length grows from 7 to 9, changeInLength is
                // -2, and a cursor at 7 moves to 9. A value of 0 formats to an empty string.
                var changedValue = string.Format("{0:#,###}", result);
                isMasked = true;
                Control.Text = changedValue;
                int changeInLength = input.Length - changedValue.Length;
                // The cursor is moved only when the new position is above zero; otherwise it stays
                // wherever setting the text put it.
                if (cursorPosition - changeInLength > 0)
                {
                    Control.SetSelection(cursorPosition - changeInLength);
                }
                isMasked = false;
            }
        }

        /// <summary>
        /// Builds a number from the digits alone, scanning right to left and multiplying each digit
        /// by 1, 10, 100 and so on. Other characters are skipped, so "1,234" gives 1234.
        /// </summary>
        private long GetDigits(string input)
        {
            long totalDigit = 0;
            long placementMultiplier = 1;

            for (int x = input.Length - 1; x >= 0; x--)
            {
                if (char.IsDigit(input[x]))
                {
                    totalDigit += Convert.ToInt16(input[x].ToString()) * placementMultiplier;
                    placementMultiplier *= 10;
                }
            }
            return totalDigit;
        }

        private void EnableDisableEntry(Mobile.Entry element)
        {
            if (element == null || Control == null)
            {
                return;
            }
            if (element.IsEnabled == true)
            {
                Control.SetTextColor(element.TextColor.ToAndroid());
            }
            else
            {
                Control.SetTextColor(element.DisableTextColor.ToAndroid());
            }
        }
        private BitmapDrawable GetDrawable(Mobile.Entry element)
        {
            // Removes the extension, so "user.png" looks up the drawable named "user". The name
            // must contain a dot; without one, LastIndexOf returns -1 and Substring throws.
            string fileName = element.Image.Substring(0, element.Image.LastIndexOf('.'));
            int id = Resources.GetIdentifier(fileName, "drawable", Context.PackageName);
            var drawable = ContextCompat.GetDrawable(Context, id);
            // The cast assumes the resource is a bitmap drawable. The result is rescaled with
            // filtering to twice ImageWidth by twice ImageHeight.
            Bitmap bitMap = ((BitmapDrawable)drawable).Bitmap;
            return new BitmapDrawable(Resources, Bitmap.CreateScaledBitmap(bitMap, element.ImageWidth * 2, element.ImageHeight * 2, true));
        }
        private void SetImageAlignment(Mobile.Entry element)
        {
            if (!string.IsNullOrEmpty(element.Image))
            {
                // Only Left and Right set an image; any other alignment leaves the compound
                // drawables as they are but still sets the padding.
                switch (element.ImageAlignment)
                {
                    case Mobile.ImageAlignment.Left:
                        Control.SetCompoundDrawablesWithIntrinsicBounds(this.GetDrawable(element), null, null, null);
                        break;
                    case Mobile.ImageAlignment.Right:
                        Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, this.GetDrawable(element), null);
                        break;
                }
                // This is the gap in pixels between the image and the text.
                Control.CompoundDrawablePadding = 25;
            }
        }

        private void SetBottomBorder(Mobile.Entry element)
        {
            // A 2-pixel stroke in LineColor. A GradientDrawable stroke outlines every side of the
            // shape, not only the bottom.
            if (element.LoginBottomBorder)
            {
                var gradientDrawable = new GradientDrawable();
                gradientDrawable.SetStroke(2, element.LineColor.ToAndroid());
                Control.Background = gradientDrawable;
            }
        }
    }
}
