/*
 * Adds CornerRadius, BorderColor and BorderWidth as bindable properties on the Xamarin.Forms
 * search bar, so they can be set in XAML or bound. Their defaults are 0, Transparent and 0; the
 * properties only hold values and draw nothing in shared code.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Inside this namespace, this type hides Xamarin.Forms.SearchBar. The platform draws it with
    /// rounded corners and a border.
    /// </summary>
    public class SearchBar : Xamarin.Forms.SearchBar
    {
        /// <summary>
        /// typeof(SearchBar) here names this subclass, which is registered as the owner of the
        /// property.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(SearchBar), 0);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SearchBar), Color.Transparent);

        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SearchBar), 0d);

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }
    }
}
