/*
 * Declares the styling options as bindable properties so that XAML, styles and bindings can set
 * them. Each CLR property stores its value with GetValue and SetValue on its static field, so
 * Xamarin.Forms holds the value and raises the change notices a renderer can react to. The
 * defaults given to Create apply whenever a page leaves an option unset. No drawing or text
 * handling happens in this class.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Inside this namespace, this type hides Xamarin.Forms.Entry. The options are drawn by the
    /// platform: border and bottom line, an icon beside the text, padding, cursor, disabled text
    /// colour, and thousands separators for prices (IsPriceMasking).
    /// </summary>
    public class Entry : Xamarin.Forms.Entry
    {
        /// <summary>
        /// Defaults to Color.Default.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Entry), Color.Default);

        /// <summary>
        /// Off by default.
        /// </summary>
        public static readonly BindableProperty BottomBorderProperty = BindableProperty.Create(nameof(BottomBorder), typeof(bool), typeof(Entry), false);

        /// <summary>
        /// A separate bottom-line flag, also off by default.
        /// </summary>
        public static readonly BindableProperty LoginBottomBorderProperty = BindableProperty.Create(nameof(LoginBottomBorder), typeof(bool), typeof(Entry), false);

        /// <summary>
        /// Defaults to white, where the other colours default to Color.Default.
        /// </summary>
        public static readonly BindableProperty LineColorProperty = BindableProperty.Create(nameof(LineColor), typeof(Color), typeof(Entry), Color.White);

        /// <summary>
        /// Off by default, so the cursor is left alone unless this is set.
        /// </summary>
        public static readonly BindableProperty DisableCursorProperty = BindableProperty.Create(nameof(DisableCursor), typeof(bool), typeof(Entry), false);

        /// <summary>
        /// The text colour for when the entry is disabled; defaults to Color.Default.
        /// </summary>
        public static readonly BindableProperty DisableTextColorProperty = BindableProperty.Create(nameof(DisableTextColor), typeof(Color), typeof(Entry), Color.Default);

        /// <summary>
        /// The icon's image name; empty by default.
        /// </summary>
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(Entry), string.Empty);

        /// <summary>
        /// The icon sits on the left unless this is set otherwise.
        /// </summary>
        public static readonly BindableProperty ImageAlignmentProperty = BindableProperty.Create(nameof(ImageAlignment), typeof(ImageAlignment), typeof(Entry), ImageAlignment.Left);

        /// <summary>
        /// The icon is 20 by 20 unless these are changed.
        /// </summary>
        public static readonly BindableProperty ImageWidthProperty = BindableProperty.Create(nameof(ImageWidth), typeof(int), typeof(Entry), 20);

        public static readonly BindableProperty ImageHeightProperty = BindableProperty.Create(nameof(ImageHeight), typeof(int), typeof(Entry), 20);

        /// <summary>
        /// True keeps the platform's own padding; false sets a narrow one.
        /// </summary>
        public static readonly BindableProperty IsPaddingProperty = BindableProperty.Create(nameof(IsPadding), typeof(bool), typeof(Entry), true);

        /// <summary>
        /// Off by default, so text is not reformatted unless this is set.
        /// </summary>
        public static readonly BindableProperty IsPriceMaskingProperty = BindableProperty.Create(nameof(IsPriceMasking), typeof(bool), typeof(Entry), false);

        /// <summary>
        /// A phone counterpart to IsPriceMasking, also off by default.
        /// </summary>
        public static readonly BindableProperty IsPhoneMaskingProperty = BindableProperty.Create(nameof(IsPhoneMasking), typeof(bool), typeof(Entry), false);

        /// <summary>
        /// Each getter casts the stored value to the type declared in its Create call; setting a
        /// value of another type through SetValue would make that cast fail.
        /// </summary>
        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        /// <summary>
        /// Read alongside LineColor for the bottom line.
        /// </summary>
        public bool BottomBorder
        {
            get { return (bool)GetValue(BottomBorderProperty); }
            set { SetValue(BottomBorderProperty, value); }
        }

        public bool LoginBottomBorder
        {
            get { return (bool)GetValue(LoginBottomBorderProperty); }
            set { SetValue(LoginBottomBorderProperty, value); }
        }

        public Color LineColor
        {
            get { return (Color)GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }

        public bool DisableCursor
        {
            get { return (bool)GetValue(DisableCursorProperty); }
            set { SetValue(DisableCursorProperty, value); }
        }

        public Color DisableTextColor
        {
            get { return (Color)GetValue(DisableTextColorProperty); }
            set { SetValue(DisableTextColorProperty, value); }
        }

        /// <summary>
        /// Holds an image name, not an ImageSource.
        /// </summary>
        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// The property's type has the same name as the property, so inside this class
        /// ImageAlignment.Left refers to the enum member.
        /// </summary>
        public ImageAlignment ImageAlignment
        {
            get { return (ImageAlignment)GetValue(ImageAlignmentProperty); }
            set { SetValue(ImageAlignmentProperty, value); }
        }

        public int ImageWidth
        {
            get { return (int)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        public int ImageHeight
        {
            get { return (int)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        public bool IsPadding
        {
            get { return (bool)GetValue(IsPaddingProperty); }
            set { SetValue(IsPaddingProperty, value); }
        }

        public bool IsPriceMasking
        {
            get { return (bool)GetValue(IsPriceMaskingProperty); }
            set { SetValue(IsPriceMaskingProperty, value); }
        }

        public bool IsPhoneMasking
        {
            get { return (bool)GetValue(IsPhoneMaskingProperty); }
            set { SetValue(IsPhoneMaskingProperty, value); }
        }
    }
}
