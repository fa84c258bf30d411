/*
 * A custom title bar built entirely in code. Three bindable flags show or hide the left, map and
 * right buttons by binding each button's IsVisible to them. Optional commands replace the default
 * click actions: left pops the navigation stack, right opens the holding CustomPage's menu, and
 * map does nothing. Image properties push new file images straight into the buttons through
 * property-changed callbacks. The bar is a two-row grid: the top row reserves the status bar
 * height and the second row holds the buttons and the title. Both heights come from application
 * resources, which are read once, in the constructor.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The app's own title bar: a back button on the left, the title, an optional map (or view)
    /// button and a right button that opens the page's slide menu, on a gradient.
    /// </summary>
    public class NavigationView : GradientContentView
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(NavigationView), string.Empty);

        /// <summary>
        /// All three Show flags default to false, so a new bar shows only its title until the page
        /// turns buttons on.
        /// </summary>
        public static readonly BindableProperty ShowLeftButtonProperty = BindableProperty.Create(nameof(ShowLeftButton), typeof(bool), typeof(NavigationView), false);

        public static readonly BindableProperty ShowRightButtonProperty = BindableProperty.Create(nameof(ShowRightButton), typeof(bool), typeof(NavigationView), false);

        public static readonly BindableProperty ShowMapButtonProperty = BindableProperty.Create(nameof(ShowMapButton), typeof(bool), typeof(NavigationView), false);

        /// <summary>
        /// Without a command the left button pops the top page of the main page's navigation.
        /// </summary>
        public static readonly BindableProperty LeftButtonCommandProperty = BindableProperty.Create(nameof(LeftButtonCommand), typeof(ICommand), typeof(NavigationView));

        /// <summary>
        /// Without a command the right button opens the slide menu of the page that holds this bar.
        /// </summary>
        public static readonly BindableProperty RightButtonCommandProperty = BindableProperty.Create(nameof(RightButtonCommand), typeof(ICommand), typeof(NavigationView));

        public static readonly BindableProperty MapButtonCommandProperty = BindableProperty.Create(nameof(MapButtonCommand), typeof(ICommand), typeof(NavigationView));

        /// <summary>
        /// The callback runs only when the value changes. That is why the constructor passes the
        /// default "ic_menu.png" to the button itself. Setting null or an empty string clears the
        /// image through ImageOf.
        /// </summary>
        public static readonly BindableProperty RightImageProperty = BindableProperty.Create(nameof(RightImage), typeof(string), typeof(NavigationView), "ic_menu.png",
                                                                                             propertyChanged: (b, o, n) => ((NavigationView)b).rightButton.Image = ImageOf((string)n));

        /// <summary>
        /// The default is null, so the map button has no image until MapImage is set.
        /// </summary>
        public static readonly BindableProperty MapImageProperty = BindableProperty.Create(nameof(MapImage), typeof(string), typeof(NavigationView), null,
                                                                                           propertyChanged: (b, o, n) => ((NavigationView)b).mapButton.Image = ImageOf((string)n));

        readonly Button leftButton;
        readonly Button rightButton;
        readonly Button mapButton;

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public bool ShowLeftButton
        {
            get { return (bool)GetValue(ShowLeftButtonProperty); }
            set { SetValue(ShowLeftButtonProperty, value); }
        }

        public bool ShowRightButton
        {
            get { return (bool)GetValue(ShowRightButtonProperty); }
            set { SetValue(ShowRightButtonProperty, value); }
        }

        public bool ShowMapButton
        {
            get { return (bool)GetValue(ShowMapButtonProperty); }
            set { SetValue(ShowMapButtonProperty, value); }
        }

        public ICommand LeftButtonCommand
        {
            get { return (ICommand)GetValue(LeftButtonCommandProperty); }
            set { SetValue(LeftButtonCommandProperty, value); }
        }

        public ICommand RightButtonCommand
        {
            get { return (ICommand)GetValue(RightButtonCommandProperty); }
            set { SetValue(RightButtonCommandProperty, value); }
        }

        public ICommand MapButtonCommand
        {
            get { return (ICommand)GetValue(MapButtonCommandProperty); }
            set { SetValue(MapButtonCommandProperty, value); }
        }

        public string RightImage
        {
            get { return (string)GetValue(RightImageProperty); }
            set { SetValue(RightImageProperty, value); }
        }

        public string MapImage
        {
            get { return (string)GetValue(MapImageProperty); }
            set { SetValue(MapImageProperty, value); }
        }

        public NavigationView()
        {
            // The back image is fixed; unlike the right and map buttons, no bindable property can
            // change it.
            leftButton = CreateButton(nameof(ShowLeftButton), "ic_back.png");
            mapButton = CreateButton(nameof(ShowMapButton), null);
            // Nothing has been set yet at this point, so RightImage returns its default
            // "ic_menu.png".
            rightButton = CreateButton(nameof(ShowRightButton), RightImage);

            // Each handler reads its command when it is clicked, so a command bound after
            // construction still takes effect.
            leftButton.Clicked += (s, e) =>
            {
                if (LeftButtonCommand != null)
                    LeftButtonCommand.Execute(null);
                else
                    Application.Current.MainPage.Navigation.PopAsync(true);
            };
            // The map button has no fallback; without a command, a tap does nothing.
            mapButton.Clicked += (s, e) => MapButtonCommand?.Execute(null);
            rightButton.Clicked += (s, e) =>
            {
                if (RightButtonCommand != null)
                {
                    RightButtonCommand.Execute(null);
                    return;
                }
                // This walks up the Parent chain to the nearest CustomPage. If the bar is not yet
                // inside one, or sits in some other page type, the tap does nothing.
                Element page = Parent;
                while (page != null && !(page is CustomPage))
                    page = page.Parent;
                (page as CustomPage)?.ShowMenu();
            };

            var title = new Label
            {
                TextColor = Color.White,
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The binding source is this view rather than the BindingContext, so the title follows
            // TitleText whatever context the page sets.
            title.SetBinding(Label.TextProperty, new Binding(nameof(TitleText), source: this));

            // The bar heights are the ones the login page puts into the application resources:
            // a status bar row, then the bar itself.
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = ResourceHeight("StatusBarHeight", 0) },
                    new RowDefinition { Height = ResourceHeight("NavigationBarHeight", 50) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = 50 }
                }
            };
            // Every child goes in row 1 and row 0 stays empty, leaving the status bar space clear.
            // The three side columns are fixed at 50 wide even when their buttons are hidden, so
            // the title column's width does not change as buttons show or hide.
            grid.Children.Add(leftButton, 0, 1);
            grid.Children.Add(title, 1, 1);
            grid.Children.Add(mapButton, 2, 1);
            grid.Children.Add(rightButton, 3, 1);
            Content = grid;
        }

        /// <summary>
        /// Builds a 40 by 40 transparent button whose IsVisible is bound to the property of this
        /// view named by visibleProperty. That name must be one of the bool Show properties for the
        /// binding to resolve.
        /// </summary>
        Button CreateButton(string visibleProperty, string image)
        {
            var button = new Button
            {
                BackgroundColor = Color.Transparent,
                Image = ImageOf(image),
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            button.SetBinding(IsVisibleProperty, new Binding(visibleProperty, source: this));
            return button;
        }

        static FileImageSource ImageOf(string file)
        {
            // Null or empty gives no image. Any other name becomes a FileImageSource through the
            // implicit string conversion.
            return string.IsNullOrEmpty(file) ? null : (FileImageSource)file;
        }

        /// <summary>
        /// The resource is used only when the application exists, the key is present and the stored
        /// value is a GridLength. A value stored as a plain double falls back as well. For example,
        /// with no "StatusBarHeight" resource row 0 is 0 high, and with no "NavigationBarHeight"
        /// the bar row is 50.
        /// </summary>
        static GridLength ResourceHeight(string key, double fallback)
        {
            object value = null;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value) && value is GridLength)
                return (GridLength)value;
            return new GridLength(fallback);
        }
    }
}
