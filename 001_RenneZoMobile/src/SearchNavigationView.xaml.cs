/*
 * Builds a custom navigation header with a gradient background, back, left and right buttons, and
 * a search bar with a search button, all set from bindable properties on this view. The
 * constructor copies each property's current value onto the child controls named in the XAML, and
 * OnPropertyChanged copies later changes of the same properties onto the same controls. Values
 * flow one way, from this view's properties to the children. Focus gained by the search bar is
 * passed to the page through SearchFocusChanged, and the header's first two grid rows are sized
 * from application-wide resources.
 */
using System;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchNavigationView : ContentView
    {
        /// <summary>
        /// Every Show*Button flag defaults to false, so the back, left and right buttons all start
        /// hidden until a page sets or binds the flag.
        /// </summary>
        public static readonly BindableProperty ShowBackButtonProperty = BindableProperty.Create(propertyName: nameof(ShowBackButton),
                                                                                                 returnType: typeof(bool),
                                                                                                 declaringType: typeof(SearchNavigationView),
                                                                                                 defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ShowLeftButtonProperty = BindableProperty.Create(propertyName: nameof(ShowLeftButton),
                                                                                                 returnType: typeof(bool),
                                                                                                 declaringType: typeof(SearchNavigationView),
                                                                                                 defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ShowRightButtonProperty = BindableProperty.Create(propertyName: nameof(ShowRightButton),
                                                                                                  returnType: typeof(bool),
                                                                                                  declaringType: typeof(SearchNavigationView),
                                                                                                  defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Image file name for the back button, turned into a FileImageSource when it reaches
        /// btnBack.
        /// </summary>
        public static readonly BindableProperty BackImageProperty = BindableProperty.Create(propertyName: nameof(BackImage),
                                                                                            returnType: typeof(string),
                                                                                            declaringType: typeof(SearchNavigationView),
                                                                                            defaultValue: "ic_back.png", defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The gradient defaults are parsed from ColorResources hex strings by Color.FromHex once,
        /// when the static fields initialise, and then shared by every instance.
        /// </summary>
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(propertyName: nameof(StartColor),
                                                                                             returnType: typeof(Color),
                                                                                             declaringType: typeof(SearchNavigationView),
                                                                                             defaultValue: Color.FromHex(ColorResources.blueGradientLight), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(propertyName: nameof(EndColor),
                                                                                           returnType: typeof(Color),
                                                                                           declaringType: typeof(SearchNavigationView),
                                                                                           defaultValue: Color.FromHex(ColorResources.blueGradientDark), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Default back action, created once as part of this static field, so every view that does
        /// not bind its own command shares this one Command instance.
        /// </summary>
        public static readonly BindableProperty BackButtonCommandProperty = BindableProperty.Create(propertyName: nameof(BackButtonCommand),
                                                                                                    returnType: typeof(ICommand),
                                                                                                    declaringType: typeof(SearchNavigationView),
                                                                                                    defaultValue: new Command(() => {
                                                                                                        // Pops the top page of the navigation stack of the
                                                                                                        // application's main page, animated; the returned
                                                                                                        // task is not awaited, so the command returns before
                                                                                                        // the pop finishes.
                                                                                                        Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync(true);
                                                                                                    }), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The left and right commands have no default, so their buttons carry a null command until
        /// one is set.
        /// </summary>
        public static readonly BindableProperty LeftButtonCommandProperty = BindableProperty.Create(propertyName: nameof(LeftButtonCommand),
                                                                                                    returnType: typeof(ICommand),
                                                                                                    declaringType: typeof(SearchNavigationView), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty RightButtonCommandProperty = BindableProperty.Create(propertyName: nameof(RightButtonCommand),
                                                                                                     returnType: typeof(ICommand),
                                                                                                     declaringType: typeof(SearchNavigationView), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Both title colours default to white from ColorResources, read once when the type is
        /// first used.
        /// </summary>
        public static readonly BindableProperty LeftTitleTextColorProperty = BindableProperty.Create(propertyName: nameof(LeftTitleTextColor),
                                                                                                     returnType: typeof(Color),
                                                                                                     declaringType: typeof(SearchNavigationView),
                                                                                                     defaultValue: Color.FromHex(ColorResources.white), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty RightTitleTextColorProperty = BindableProperty.Create(propertyName: nameof(RightTitleTextColor),
                                                                                                      returnType: typeof(Color),
                                                                                                      declaringType: typeof(SearchNavigationView),
                                                                                                      defaultValue: Color.FromHex(ColorResources.white), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Button titles default to an empty string, so a shown button without a title displays no
        /// text.
        /// </summary>
        public static readonly BindableProperty LeftButtonTitleProperty = BindableProperty.Create(propertyName: nameof(LeftButtonTitle),
                                                                                                  returnType: typeof(string),
                                                                                                  declaringType: typeof(SearchNavigationView),
                                                                                                  defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty RightButtonTitleProperty = BindableProperty.Create(propertyName: nameof(RightButtonTitle),
                                                                                                  returnType: typeof(string),
                                                                                                  declaringType: typeof(SearchNavigationView),
                                                                                                  defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Initial text for searchBar; the constructor and OnPropertyChanged copy it into the bar,
        /// but nothing here copies text typed into the bar back into this property.
        /// </summary>
        public static readonly BindableProperty SearchTextProperty = BindableProperty.Create(propertyName: nameof(SearchText),
                                                                                             returnType: typeof(string),
                                                                                             declaringType: typeof(SearchNavigationView),
                                                                                             defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(propertyName: nameof(PlaceholderText),
                                                                                                   returnType: typeof(string),
                                                                                                   declaringType: typeof(SearchNavigationView),
                                                                                                   defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Converted to a FileImageSource by the same cast used for BackImage before it reaches
        /// btnRight.
        /// </summary>
        public static readonly BindableProperty RightButtonImageProperty = BindableProperty.Create(propertyName: nameof(RightButtonImage),
                                                                                                   returnType: typeof(string),
                                                                                                   declaringType: typeof(SearchNavigationView),
                                                                                                   defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Attached to btnSearch rather than to searchBar, so the search runs when that button is
        /// pressed.
        /// </summary>
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(propertyName: nameof(SearchCommand),
                                                                                                returnType: typeof(ICommand),
                                                                                                declaringType: typeof(SearchNavigationView), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Each wrapper goes through GetValue and SetValue, so assigning it in code or through a
        /// binding raises OnPropertyChanged with the property's name, and that method mirrors the
        /// new value onto the matching child control.
        /// </summary>
        public string LeftButtonTitle
        {
            get { return (string)GetValue(LeftButtonTitleProperty); }
            set { SetValue(LeftButtonTitleProperty, value); }
        }

        public string RightButtonTitle
        {
            get { return (string)GetValue(RightButtonTitleProperty); }
            set { SetValue(RightButtonTitleProperty, value); }
        }

        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        public string PlaceholderText
        {
            get { return (string)GetValue(PlaceholderTextProperty); }
            set { SetValue(PlaceholderTextProperty, value); }
        }

        public Color RightTitleTextColor
        {
            get { return (Color)GetValue(RightTitleTextColorProperty); }
            set { SetValue(RightTitleTextColorProperty, value); }
        }

        public Color LeftTitleTextColor
        {
            get { return (Color)GetValue(LeftTitleTextColorProperty); }
            set { SetValue(LeftTitleTextColorProperty, value); }
        }

        public bool ShowBackButton
        {
            get { return (bool)GetValue(ShowBackButtonProperty); }
            set { SetValue(ShowBackButtonProperty, value); }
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

        public ICommand LeftButtonCommand
        {
            get { return (ICommand)GetValue(LeftButtonCommandProperty); }
            set { SetValue(LeftButtonCommandProperty, value); }
        }

        public ICommand BackButtonCommand
        {
            get { return (ICommand)GetValue(BackButtonCommandProperty); }
            set { SetValue(BackButtonCommandProperty, value); }
        }

        public ICommand RightButtonCommand
        {
            get { return (ICommand)GetValue(RightButtonCommandProperty); }
            set { SetValue(RightButtonCommandProperty, value); }
        }

        public string BackImage
        {
            get { return (string)GetValue(BackImageProperty); }
            set { SetValue(BackImageProperty, value); }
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

        public string RightButtonImage
        {
            get { return (string)GetValue(RightButtonImageProperty); }
            set { SetValue(RightButtonImageProperty, value); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(SearchCommandProperty); }
            set { SetValue(SearchCommandProperty, value); }
        }
        /// <summary>
        /// Raised from the search bar's Focused event only, so handlers receive focus gains, with
        /// e.IsFocused true, and are never called on focus loss.
        /// </summary>
        public event Action<FocusEventArgs> SearchFocusChanged;

        /// <summary>
        /// Reads every bindable property once to set up the children; at this point the properties
        /// still hold their defaults, and values supplied later by XAML or bindings arrive through
        /// OnPropertyChanged.
        /// </summary>
        public SearchNavigationView()
        {

            // Must run first: it creates gradientView, the buttons, searchBar and gridLayout, and
            // every following line dereferences those fields.
            InitializeComponent();
            gradientView.StartColor = StartColor;
            gradientView.EndColor = EndColor;

            btnBack.IsVisible = ShowBackButton;
            // The string is converted with FileImageSource's implicit conversion from a file name,
            // so BackImage names an image file.
            btnBack.Image = (FileImageSource)BackImage;
            btnBack.Command = BackButtonCommand;

            btnLeft.IsVisible = ShowLeftButton;
            btnLeft.Text = LeftButtonTitle;
            btnLeft.TextColor = LeftTitleTextColor;
            btnLeft.Command = LeftButtonCommand;

            btnRight.IsVisible = ShowRightButton;
            btnRight.Text = RightButtonTitle;
            btnRight.TextColor = RightTitleTextColor;
            // The right button can show an image, a title or both, since both Image and Text are
            // set from separate properties.
            btnRight.Image = (FileImageSource)RightButtonImage;
            btnRight.Command = RightButtonCommand;


            searchBar.Text = SearchText;
            searchBar.Placeholder = PlaceholderText;
            // The search command goes on the button; searchBar gets no command here.
            btnSearch.Command = SearchCommand;

            // Subscribed once for the view's lifetime and not removed in the code shown.
            searchBar.Focused += SearchBar_Focused;

            // On Android, a visible back button shifts the left button's title to start alignment;
            // the same rule is repeated in OnPropertyChanged for later changes of ShowBackButton.
            if (ShowBackButton && Device.RuntimePlatform == Device.Android)
            {
                btnLeft.ButtonTextAlignment = TextAlignment.Start;
            }

            // Row 0 takes the status bar height and row 1 the navigation bar height; both keys
            // must exist in App.Current.Resources with GridLength values before any instance is
            // built, or the lookup or the cast fails.
            gridLayout.RowDefinitions[0].Height = (GridLength)App.Current.Resources["StatusBarHeight"];
            gridLayout.RowDefinitions[1].Height = (GridLength)App.Current.Resources["NavigationBarHeight"];
        }

        /// <summary>
        /// Receives every property change on this view, inherited ones included, and applies only
        /// the ones declared above; names such as IsVisible match no branch and leave the children
        /// untouched.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            // The base call comes first so binding updates and PropertyChanged subscribers are
            // notified before the child controls are adjusted.
            base.OnPropertyChanged(propertyName);
            // PropertyName equals the nameof value passed to BindableProperty.Create, so each
            // branch matches exactly one property, and the checks are independent: one name runs
            // at most one branch.
            if (propertyName.Equals(StartColorProperty.PropertyName))
            {
                gradientView.StartColor = StartColor;
            }
            if (propertyName.Equals(EndColorProperty.PropertyName))
            {
                gradientView.EndColor = EndColor;
            }
            // For example, setting ShowBackButton to true on Android shows btnBack and sets
            // btnLeft to start alignment; setting it back to false hides btnBack but leaves the
            // alignment at Start, because no branch changes it in the other direction.
            if (propertyName.Equals(ShowBackButtonProperty.PropertyName))
            {
                btnBack.IsVisible = ShowBackButton;
                if (ShowBackButton && Device.RuntimePlatform == Device.Android)
                {
                    btnLeft.ButtonTextAlignment = TextAlignment.Start;
                }
            }
            // Only a non-null BackImage replaces the button image; setting it to null keeps the
            // previous image.
            if (propertyName.Equals(BackImageProperty.PropertyName))
            {
                if (BackImage != null)
                    btnBack.Image = (FileImageSource)BackImage;
            }
            // Binding a new back command replaces the shared default on this instance only.
            if (propertyName.Equals(BackButtonCommandProperty.PropertyName))
            {
                btnBack.Command = BackButtonCommand;
            }
            if (propertyName.Equals(ShowLeftButtonProperty.PropertyName))
            {
                btnLeft.IsVisible = ShowLeftButton;
            }
            if (propertyName.Equals(LeftButtonTitleProperty.PropertyName))
            {
                btnLeft.Text = LeftButtonTitle;
            }
            if (propertyName.Equals(LeftTitleTextColorProperty.PropertyName))
            {
                btnLeft.TextColor = LeftTitleTextColor;
            }
            if (propertyName.Equals(LeftButtonCommandProperty.PropertyName))
            {
                btnLeft.Command = LeftButtonCommand;
            }
            // Visibility, title, colour, command and image of the right button each have their own
            // branch, so changing one property leaves the others as they were.
            if (propertyName.Equals(ShowRightButtonProperty.PropertyName))
            {
                btnRight.IsVisible = ShowRightButton;
            }
            if (propertyName.Equals(RightButtonTitleProperty.PropertyName))
            {
                btnRight.Text = RightButtonTitle;
            }
            if (propertyName.Equals(RightTitleTextColorProperty.PropertyName))
            {
                btnRight.TextColor = RightTitleTextColor;
            }
            if (propertyName.Equals(RightButtonCommandProperty.PropertyName))
            {
                btnRight.Command = RightButtonCommand;
            }
            // Unlike BackImage, this branch has no null check; the value goes straight through the
            // string-to-FileImageSource conversion.
            if (propertyName.Equals(RightButtonImageProperty.PropertyName))
            {
                btnRight.Image = (FileImageSource)RightButtonImage;
            }
            // Copies the property into the bar in one direction only; it does not read the bar's
            // current text.
            if (propertyName.Equals(SearchTextProperty.PropertyName))
            {
                searchBar.Text = SearchText;
            }
            if (propertyName.Equals(PlaceholderTextProperty.PropertyName))
            {
                searchBar.Placeholder = PlaceholderText;
            }
            // Replacing SearchCommand rebinds btnSearch immediately, so a page can change the
            // search action at any time.
            if (propertyName.Equals(SearchCommandProperty.PropertyName))
            {
                btnSearch.Command = SearchCommand;
            }
        }

        private void SearchBar_Focused(object sender, FocusEventArgs e)
        {
            // Forwards only the event arguments, not the sender; the null-conditional call skips
            // the call when no handler is attached.
            SearchFocusChanged?.Invoke(e);
        }
    }
}
