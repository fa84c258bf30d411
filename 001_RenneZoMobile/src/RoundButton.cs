/*
 * Builds a round image button in code: an Image inside a clipping Frame, a badge Frame laid over
 * it in a Grid, and a title Label under the Grid in a StackLayout. Every bindable property is
 * created through the private Create helper, whose change callback runs Refresh, so a change to
 * any one property reapplies all of them to the child views. The constructor calls Refresh once,
 * so the defaults (a 50-unit box, corner radius 25, transparent stroke and background) show before
 * anything is set.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A round picture button: ButtonImage in a ButtonSize circle with a ButtonStroke border, an
    /// optional count badge and an optional title below. A tap runs ButtonCommand; with
    /// IsTapEnabled false the button lets taps through to the views under it.
    /// </summary>
    public class RoundButton : ContentView
    {
        /// <summary>
        /// Size and corner radius are separate, so the frame is a circle only while
        /// ButtonCornerRadius is half of ButtonSize, as with the defaults 50 and 25.
        /// </summary>
        public static readonly BindableProperty ButtonSizeProperty = Create(nameof(ButtonSize), typeof(double), 50d);

        public static readonly BindableProperty ButtonCornerRadiusProperty = Create(nameof(ButtonCornerRadius), typeof(double), 25d);

        public static readonly BindableProperty ButtonImageProperty = Create(nameof(ButtonImage), typeof(string), null);

        /// <summary>
        /// Shown while ButtonImage loads, when it fails, and when there is none.
        /// </summary>
        public static readonly BindableProperty ButtonImagePlaceholderProperty = Create(nameof(ButtonImagePlaceholder), typeof(string), null);

        public static readonly BindableProperty ButtonStrokeProperty = Create(nameof(ButtonStroke), typeof(Color), Color.Transparent);

        public static readonly BindableProperty ButtonBackgroundProperty = Create(nameof(ButtonBackground), typeof(Color), Color.Transparent);

        public static readonly BindableProperty ButtonTitleProperty = Create(nameof(ButtonTitle), typeof(string), null);

        public static readonly BindableProperty ButtonTitleTextColorProperty = Create(nameof(ButtonTitleTextColor), typeof(Color), Color.Default);

        public static readonly BindableProperty ButtonCommandProperty = Create(nameof(ButtonCommand), typeof(ICommand), null);

        /// <summary>
        /// The badge shows while BadgeVisible is true and BadgeCount is above 0.
        /// </summary>
        public static readonly BindableProperty BadgeCountProperty = Create(nameof(BadgeCount), typeof(int), 0);

        public static readonly BindableProperty BadgeVisibleProperty = Create(nameof(BadgeVisible), typeof(bool), true);

        public static readonly BindableProperty IsTapEnabledProperty = Create(nameof(IsTapEnabled), typeof(bool), true);

        /// <summary>
        /// IsClippedToBounds keeps the AspectFill image inside the frame.
        /// </summary>
        readonly Frame circle = new Frame { Padding = 0, HasShadow = false, IsClippedToBounds = true };
        readonly Image image = new Image { Aspect = Aspect.AspectFill };
        /// <summary>
        /// The badge shares the Grid cell with the circle and is aligned End and Start, so it sits
        /// over the circle's top end corner instead of taking space of its own.
        /// </summary>
        readonly Frame badge = new Frame { Padding = new Thickness(5, 1), HasShadow = false, CornerRadius = 9, BackgroundColor = Color.Red, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };
        readonly Label badgeLabel = new Label { FontSize = 11, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };
        readonly Label title = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.Center };
        /// <summary>
        /// The Grid takes the size requests; the circle fills it.
        /// </summary>
        readonly Grid holder = new Grid();

        public double ButtonSize
        {
            get { return (double)GetValue(ButtonSizeProperty); }
            set { SetValue(ButtonSizeProperty, value); }
        }

        public double ButtonCornerRadius
        {
            get { return (double)GetValue(ButtonCornerRadiusProperty); }
            set { SetValue(ButtonCornerRadiusProperty, value); }
        }

        public string ButtonImage
        {
            get { return (string)GetValue(ButtonImageProperty); }
            set { SetValue(ButtonImageProperty, value); }
        }

        public string ButtonImagePlaceholder
        {
            get { return (string)GetValue(ButtonImagePlaceholderProperty); }
            set { SetValue(ButtonImagePlaceholderProperty, value); }
        }

        public Color ButtonStroke
        {
            get { return (Color)GetValue(ButtonStrokeProperty); }
            set { SetValue(ButtonStrokeProperty, value); }
        }

        public Color ButtonBackground
        {
            get { return (Color)GetValue(ButtonBackgroundProperty); }
            set { SetValue(ButtonBackgroundProperty, value); }
        }

        public string ButtonTitle
        {
            get { return (string)GetValue(ButtonTitleProperty); }
            set { SetValue(ButtonTitleProperty, value); }
        }

        public Color ButtonTitleTextColor
        {
            get { return (Color)GetValue(ButtonTitleTextColorProperty); }
            set { SetValue(ButtonTitleTextColorProperty, value); }
        }

        public ICommand ButtonCommand
        {
            get { return (ICommand)GetValue(ButtonCommandProperty); }
            set { SetValue(ButtonCommandProperty, value); }
        }

        public int BadgeCount
        {
            get { return (int)GetValue(BadgeCountProperty); }
            set { SetValue(BadgeCountProperty, value); }
        }

        public bool BadgeVisible
        {
            get { return (bool)GetValue(BadgeVisibleProperty); }
            set { SetValue(BadgeVisibleProperty, value); }
        }

        public bool IsTapEnabled
        {
            get { return (bool)GetValue(IsTapEnabledProperty); }
            set { SetValue(IsTapEnabledProperty, value); }
        }

        public RoundButton()
        {
            circle.Content = image;
            badge.Content = badgeLabel;
            holder.Children.Add(circle);
            // Added after the circle, so the badge is drawn on top of it.
            holder.Children.Add(badge);
            Content = new StackLayout { Spacing = 5, Children = { holder, title } };

            // The gesture sits on the whole view, so taps on the title and the badge also run the
            // command.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // The command runs only when taps are enabled, a command is set and
                // CanExecute(null) is true; null is the only parameter ever passed.
                if (IsTapEnabled && ButtonCommand != null && ButtonCommand.CanExecute(null))
                    ButtonCommand.Execute(null);
            };
            GestureRecognizers.Add(tap);
            Refresh();
        }

        /// <summary>
        /// Registers a property owned by RoundButton whose change callback refreshes that instance;
        /// each default must match the declared type, e.g. 50d rather than 50 for a double, or
        /// BindableProperty.Create throws.
        /// </summary>
        static BindableProperty Create(string name, System.Type type, object defaultValue)
        {
            return BindableProperty.Create(name, type, typeof(RoundButton), defaultValue, propertyChanged: (b, o, n) => ((RoundButton)b).Refresh());
        }

        /// <summary>
        /// Uses ImageSource's implicit conversion from string; null or empty gives no source at
        /// all, so nothing tries to load an empty file name.
        /// </summary>
        static ImageSource SourceOf(string file)
        {
            return string.IsNullOrEmpty(file) ? null : (ImageSource)file;
        }

        void Refresh()
        {
            holder.WidthRequest = ButtonSize;
            holder.HeightRequest = ButtonSize;
            circle.CornerRadius = (float)ButtonCornerRadius;
            circle.BorderColor = ButtonStroke;
            circle.BackgroundColor = ButtonBackground;
            // With no ButtonImage the placeholder becomes the source; with neither, Source is null
            // and only the background and stroke show.
            image.Source = SourceOf(string.IsNullOrEmpty(ButtonImage) ? ButtonImagePlaceholder : ButtonImage);
            image.LoadingPlaceholder = SourceOf(ButtonImagePlaceholder);
            image.ErrorPlaceholder = SourceOf(ButtonImagePlaceholder);
            // The label text is updated even while the badge is hidden, so it is already correct
            // when the badge appears.
            badgeLabel.Text = BadgeCount.ToString();
            badge.IsVisible = BadgeVisible && BadgeCount > 0;
            title.Text = ButtonTitle;
            title.TextColor = ButtonTitleTextColor;
            // A null or empty title hides the label, so the StackLayout gives it no space.
            title.IsVisible = !string.IsNullOrEmpty(ButtonTitle);
            // InputTransparent also keeps the view's own tap gesture from firing, so the
            // IsTapEnabled check in the handler is a second guard.
            InputTransparent = !IsTapEnabled;
        }
    }
}
