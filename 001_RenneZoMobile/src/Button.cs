/*
 * Each setting is a BindableProperty with a typed wrapper, so it can be bound or styled like a
 * built-in button property. The class itself adds no behaviour; each value does nothing until code
 * that draws the button reads it.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Inside this namespace, this type hides Xamarin.Forms.Button. It adds display options that
    /// the platform applies (caps, fill, text alignment, disabled text colour, stroke) and a
    /// second class id for the code.
    /// </summary>
    public class Button : Xamarin.Forms.Button
    {
        /// <summary>
        /// Inside this namespace typeof(Button) means this subclass, so every property here is
        /// registered on it. Caps are off by default.
        /// </summary>
        public static readonly BindableProperty IsAllCapsProperty = BindableProperty.Create(nameof(IsAllCaps), typeof(bool), typeof(Button), false);

        public static readonly BindableProperty FillTextProperty = BindableProperty.Create(nameof(FillText), typeof(bool), typeof(Button), false);

        /// <summary>
        /// Text is centred unless set.
        /// </summary>
        public static readonly BindableProperty ButtonTextAlignmentProperty = BindableProperty.Create(nameof(ButtonTextAlignment), typeof(TextAlignment), typeof(Button), TextAlignment.Center);

        /// <summary>
        /// Color.Default means no separate colour was chosen for disabled text.
        /// </summary>
        public static readonly BindableProperty DisableTextColorProperty = BindableProperty.Create(nameof(DisableTextColor), typeof(Color), typeof(Button), Color.Default);

        /// <summary>
        /// Transparent by default, so no outline shows until a colour is set.
        /// </summary>
        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(Button), Color.Transparent);

        public static readonly BindableProperty StrokeRadiusProperty = BindableProperty.Create(nameof(StrokeRadius), typeof(double), typeof(Button), 0d);

        /// <summary>
        /// A string kept apart from the inherited ClassId, null until set.
        /// </summary>
        public static readonly BindableProperty ButtonClassIdProperty = BindableProperty.Create(nameof(ButtonClassId), typeof(string), typeof(Button), null);

        public bool IsAllCaps
        {
            get { return (bool)GetValue(IsAllCapsProperty); }
            set { SetValue(IsAllCapsProperty, value); }
        }

        public bool FillText
        {
            get { return (bool)GetValue(FillTextProperty); }
            set { SetValue(FillTextProperty, value); }
        }

        public TextAlignment ButtonTextAlignment
        {
            get { return (TextAlignment)GetValue(ButtonTextAlignmentProperty); }
            set { SetValue(ButtonTextAlignmentProperty, value); }
        }

        public Color DisableTextColor
        {
            get { return (Color)GetValue(DisableTextColorProperty); }
            set { SetValue(DisableTextColorProperty, value); }
        }

        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        public double StrokeRadius
        {
            get { return (double)GetValue(StrokeRadiusProperty); }
            set { SetValue(StrokeRadiusProperty, value); }
        }

        public string ButtonClassId
        {
            get { return (string)GetValue(ButtonClassIdProperty); }
            set { SetValue(ButtonClassIdProperty, value); }
        }
    }
}
