/*
 * Landing page shown both before and after login. The constructor sets platform-specific layout
 * resources, binds a fresh view model and slide menu, then starts the location-permission and
 * property-data work without waiting for either. Each time the page appears, OnAppearing clears
 * the role selection, switches the header and login button between logged-in and logged-out
 * states, and recolours the role tiles. The login button also acts as logout, choosing by its
 * current text. Location flows from the permission check through ilocation's event into
 * Settings.Latitude and Settings.Longitude.
 */
using System;
using System.Threading.Tasks;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreRegistrationPage : CustomPage
    {
        /// <summary>
        /// Bound as BindingContext; DataRefresh and SetLayoutChanges change its title and tile
        /// colours in place.
        /// </summary>
        PreRegistrationViewModel preViewModel;
        /// <summary>
        /// Resolved again on every access, falling back to a mock when DependencyService returns
        /// nothing.
        /// </summary>
        IDataService DataService
        {
            get => DependencyService.Get<IDataService>() ?? new MockDataService();
        }
        IUserService UserService
        {
            get => DependencyService.Get<IUserService>() ?? new MockUserService();
        }
        /// <summary>
        /// Resolved once when the page is built, and unlike the two properties above it has no mock
        /// fallback.
        /// </summary>
        IPropertyService PropertyService = DependencyService.Get<IPropertyService>();


        /// <summary>
        /// Can be null; FetchLocations checks for that before subscribing.
        /// </summary>
        ILocation ilocation = DependencyService.Get<ILocation>();
        public PreRegistrationPage()
        {
            // Android gets 0; on iOS a positive IPhoneXTop is used (for example 44 gives 44),
            // otherwise 20.
            Application.Current.Resources["StatusBarHeight"] = Device.RuntimePlatform == Device.Android ? new GridLength(0) : new GridLength(ScreenSize.IPhoneXTop > 0 ? ScreenSize.IPhoneXTop : 20);

            Application.Current.Resources["NavigationBarHeight"] = Device.RuntimePlatform == Device.Android ? new GridLength(50) : new GridLength(44);

            // Stored as a plain number, not a GridLength: Android 70; iOS with IPhoneXTop 44 gives
            // 114, and without a notch 90.
            Application.Current.Resources["LoggedinNavigationStatusBarHeight"] = Device.RuntimePlatform == Device.Android ? 70 : ScreenSize.IPhoneXTop > 0 ? ScreenSize.IPhoneXTop + 70 : 90;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            preViewModel = new PreRegistrationViewModel();
            BindingContext = preViewModel;
            SlideMenu = new SellerSlidingPanel();
            // Neither call is awaited, so the constructor returns before location or property work
            // finishes.
            GetLocationPermisssion();
            GetPropertyData();
        }

        void Handle_Tapped(object sender, EventArgs e)
        {
            // Collapses the top spacing row, the same height DataRefresh uses for the logged-out
            // state.
            gridlayout.RowDefinitions[0].Height = new GridLength(0); // set top spacing to 0

        }

        /// <summary>
        /// All tiles start white. When logged in, the three professional tiles turn gray and each
        /// role the user holds whitens its own tile. For example, a user with only AGENT gets a
        /// white Agent tile and gray Professional and KeeXper tiles. Home owner and buyer stay
        /// white in every case.
        /// </summary>
        void SetLayoutChanges()
        {
            preViewModel.HomeOwnerColor = Color.FromHex(ColorResources.white);
            preViewModel.BuyerColor = Color.FromHex(ColorResources.white);
            preViewModel.ProfessionalColor = Color.FromHex(ColorResources.white);
            preViewModel.AgentColor = Color.FromHex(ColorResources.white);
            preViewModel.KeeXperColor = Color.FromHex(ColorResources.white);
            if (Settings.IsLoggedIn)
            {
                preViewModel.ProfessionalColor = Color.FromHex(ColorResources.gray300);
                preViewModel.AgentColor = Color.FromHex(ColorResources.gray300);
                preViewModel.KeeXperColor = Color.FromHex(ColorResources.gray300);
                var sessionRole = Settings.LoggedInUserDetails.Roles;
                foreach (string role in sessionRole)
                {
                    // An exact string match against the enum name, so a role spelled differently
                    // matches no tile.
                    if (role.Equals(Models.Roles.VENDOR.ToString()))
                    {
                        preViewModel.ProfessionalColor = Color.FromHex(ColorResources.white);
                    }
                    else if (role.Equals(Models.Roles.AGENT.ToString()))
                    {
                        preViewModel.AgentColor = Color.FromHex(ColorResources.white);
                    }
                    else if (role.Equals(Models.Roles.MLM.ToString()))
                    {
                        preViewModel.KeeXperColor = Color.FromHex(ColorResources.white);
                    }
                }
            }

        }

        void Handle_Menu_Clicked(object sender, System.EventArgs e) => ShowMenu();
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Cleared on every appearance so a role or address picked on an earlier visit does not
            // carry over.
            Settings.FindProfAddress = null;
            Settings.SelectedRole = Models.Roles.None;
            App.SetAppThemeResourse();

            // Runs before SetLayoutChanges; both read Settings.IsLoggedIn, so they agree on the
            // state.
            DataRefresh();

            Utility.ReloadCDNData();

            SetLayoutChanges();
        }
        void DataRefresh()
        {
            if (Settings.IsLoggedIn)
            {
                preViewModel.UpdateUserData();
                navigationView.IsVisible = false;
                // A logged-in user sees a 40-unit top row instead of the 0 used when logged out.
                gridlayout.RowDefinitions[0].Height = new GridLength(40); // set top spacing
                userNavigationView.IsVisible = true;
                preViewModel.PageTitle = AppResources.LocalizationResources.welcometobeekee;
                btnLogin.Text = AppResources.LocalizationResources.logout;

            }
            else
            {
                navigationView.IsVisible = true;
                userNavigationView.IsVisible = false;
                gridlayout.RowDefinitions[0].Height = new GridLength(0); // set top spacing 
                preViewModel.PageTitle = AppResources.LocalizationResources.welcometobeekee;
                btnLogin.Text = AppResources.LocalizationResources.clickHereLogin;
            }
            (SlideMenu as SellerSlidingPanel)?.ReloadMenu();
            (SlideMenu as SellerSlidingPanel)?.HideWithoutAnimations();
        }


        /// <summary>
        /// The branch depends on the button text that DataRefresh set. Logout runs only after the
        /// user confirms the alert.
        /// </summary>
        async void Handle_Clicked(object sender, System.EventArgs e)
        {
            if (btnLogin.Text == AppResources.LocalizationResources.clickHereLogin)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new LoginPage(false));
            }
            else if (await Application.Current.MainPage.DisplayAlert("Are you sure you want to logout?", "", AppResources.LocalizationResources.yes, AppResources.LocalizationResources.no))
            {
                Utility.ClearAllData();
                App.SetAppThemeResourse();
                // Replaces MainPage instead of pushing, so the old navigation stack is dropped,
                // and the new page's constructor runs all its startup work again against the
                // cleared data.
                Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
            }

        }

        void Handle_Tapped_NewUser(object sender, System.EventArgs e)
        {
            Application.Current.MainPage.Navigation.PushAsync(new NewUserPage("newuser"));
        }

        void Handle_Tapped_CopyRight(object sender, System.EventArgs e)
        {
            Application.Current.MainPage.Navigation.PushAsync(new AgreementsPrivacyPage(this, Configuration.CopyrightContentUrl, "CopyRight"));
        }

        void Handle_Agreements_Tapped(object sender, System.EventArgs e)
        {
            Application.Current.MainPage.Navigation.PushAsync(new AgreementsPrivacyPage(this, Configuration.AgreementsContentUrl, "Agreement"));
        }

        /// <summary>
        /// A cached PropertyDetail wins: its ids are copied into Configuration. Without it, nothing
        /// happens unless a user id is set. If Configuration.PropertyId is empty, the profile is
        /// fetched first and the id is checked again before the property request. A null result
        /// leaves PropertyDetail unset, so the next call tries again.
        /// </summary>
        async Task GetPropertyData()
        {
            if (Settings.PropertyDetail == null)
            {
                if (string.IsNullOrEmpty(Configuration.PropertyId) && !string.IsNullOrEmpty(Settings.LoggedInUserId))
                {
                    await UserService.GetUserProfile(Settings.LoggedInUserId);
                    if (!string.IsNullOrEmpty(Configuration.PropertyId))
                    {
                        var data = await PropertyService.GetPropertyByUserId(Settings.LoggedInUserId, Configuration.PropertyId, false);
                        if (data != null)
                        {
                            Settings.PropertyDetail = data;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(Settings.LoggedInUserId))
                {
                    var data = await PropertyService.GetPropertyByUserId(Settings.LoggedInUserId, Configuration.PropertyId, false);
                    if (data != null)
                    {
                        Settings.PropertyDetail = data;
                    }
                }
            }
            else
            {
                Configuration.PropertyId = Settings.PropertyDetail.PropertyId;
                Configuration.ListingId = Settings.PropertyDetail.ListingId;
                Configuration.ExternalPropertyId = Settings.PropertyDetail.ExternalPropertyId;
            }
        }

        async void GetLocationPermisssion()
        {
            try
            {
                await Task.Delay(500);
                // Passing false is the same argument used for every check on this page.
                var permissionStatus = await Utility.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Location, false);
                if (permissionStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var locator = Plugin.Geolocator.CrossGeolocator.Current;
                    var position = await locator.GetLastKnownLocationAsync();
                    // A cached position skips the GPS check and goes straight to FetchLocations.
                    // The position itself is used only for this test.
                    if (position == null)
                    {
                        if (!locator.IsGeolocationAvailable || !locator.IsGeolocationEnabled)
                        {
                            if (await preViewModel.DisplayAlertWithStatus(AppResources.LocalizationResources.locationAlert))
                            {
                                DependencyService.Get<ICommonUtils>().EnableGPS();
                            }
                            // Returns whether or not the user agreed to enable GPS, so no location
                            // request is made on this pass.
                            return;
                        }
                    }
                    FetchLocations();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private void FetchLocations()
        {
            try
            {
                if (ilocation != null)
                {
                    // Removing the handler before adding it keeps exactly one subscription even if
                    // this runs more than once.
                    ilocation.locationObtained -= LocationObtained_Updated;
                    ilocation.locationObtained += LocationObtained_Updated;
                    ilocation.ObtainMyLocation();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void LocationObtained_Updated(object obj, ILocationEventArgs eor)
        {
            try
            {
                // Null event data is ignored, and the previous coordinates in Settings stay as
                // they were.
                if (eor != null)
                {
                    Settings.Latitude = eor.lat;
                    Settings.Longitude = eor.lng;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
