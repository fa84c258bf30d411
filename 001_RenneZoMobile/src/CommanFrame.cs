using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Frame with a border width; IsNavigationView marks a frame inside a title bar. Both are only
    /// stored for the platform.
    /// </summary>
    public class CommanFrame : Frame
    {
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(float), typeof(CommanFrame), 0f);

        public static readonly BindableProperty IsNavigationViewProperty = BindableProperty.Create(nameof(IsNavigationView), typeof(bool), typeof(CommanFrame), false);

        public float BorderWidth
        {
            get { return (float)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public bool IsNavigationView
        {
            get { return (bool)GetValue(IsNavigationViewProperty); }
            set { SetValue(IsNavigationViewProperty, value); }
        }
    }
}
