/*
 * Adds two bindable properties, BorderColor and BorderWidth, to Editor; the class only stores
 * them, and drawing the stroke is left to platform code that reads them.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Editor with a border; the platform draws a BorderWidth stroke in BorderColor.
    /// </summary>
    public class CommanEditor : Editor
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CommanEditor), Color.Default);

        /// <summary>
        /// Defaults to 0f, so an editor with no BorderWidth set has a zero-width border; the
        /// default must stay a float literal to match the declared float type.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(float), typeof(CommanEditor), 0f);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public float BorderWidth
        {
            get { return (float)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }
    }
}
