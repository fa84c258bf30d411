using SlideOverKit;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Base of the app's pages: a page that can hold the slide menu and whose background the
    /// platform paints as a gradient from StartColor to EndColor.
    /// </summary>
    public class CustomPage : MenuContainerPage
    {
        public static readonly BindableProperty ShowGradientProperty =
            BindableProperty.Create(nameof(ShowGradient), typeof(bool), typeof(CustomPage), false);

        public static readonly BindableProperty StartColorProperty =
            BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(CustomPage), Color.Default);

        public static readonly BindableProperty EndColorProperty =
            BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(CustomPage), Color.Default);

        public bool ShowGradient
        {
            get { return (bool)GetValue(ShowGradientProperty); }
            set { SetValue(ShowGradientProperty, value); }
        }

        public Color StartColor
        {
            get { return (Color)GetValue(StartColorProperty); }
            set { SetValue(StartColorProperty, value); }
        }

        public Color EndColor
        {
            get { return (Color)GetValue(EndColorProperty); }
            set { SetValue(EndColorProperty, value); }
        }

        /// <summary>
        /// Set from XAML; nothing in the app or the Android head reads these two.
        /// </summary>
        public bool CanOverlap { get; set; }

        public bool ProvidePadding { get; set; } = true;
    }
}
