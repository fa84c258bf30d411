/*
 * Fills a role-specific "how it works" screen and handles its buttons. BindData finds the entry in
 * StaticData.HowItWorks.Categories whose RoleType equals Settings.SelectedRole by checking
 * positions 0 to 4 in turn. It then copies the entry's subtitle, description and CDN-prefixed
 * video and image paths, plus an icon and page title, into bindable properties. The join button
 * sends buyers through a location flow that checks permission, stores the current coordinates in
 * Settings and opens the map page. Other roles go to MyPropertyPage, reusing one already on the
 * navigation stack, and the login and trial buttons push LoginPage and NewUserPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Models;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class HowitWorksRoleViewModel : BaseViewModel
    {
        private string _image;
        private string _title;
        private string _description;
        private string _registerUser;
        private string _joinNow;
        private string _pageTitle;
        private string _videoUrl;
        private string _videoImage;
        private bool _isVisibleVideo;
        private bool _isVisibleImage;

        public ICommand JoinNowCommand { private set; get; }
        public ICommand StartTrailCommand { private set; get; }
        public ICommand RegisterUserCommand { private set; get; }

        public HowitWorksRoleViewModel()
        {
            RegisterUserCommand = new Command(TapOnRegisterBtn);
            JoinNowCommand = new Command(TapOnJoinBtn);
            // These defaults stay in place when no category matches the selected role or when
            // there are no categories.
            VideoImage = AppResources.LocalizationResources.appoveriewVideoImage;
            VideoUrl = AppResources.LocalizationResources.appoveriewVideoUrl;
            StartTrailCommand = new Command(TapOnStartTrial);
            JoinNowText = AppResources.LocalizationResources.joinNow;
            RegisterUserText = AppResources.LocalizationResources.logIn;
            IsVisibleImage = false;
            IsVisibleVideo = true;
            BindData();
        }

        private void TapOnStartTrial(object obj)
        {
            Application.Current.MainPage.Navigation.PushAsync(new NewUserPage("starttrial"));
        }

        public void BindData()
        {
            try
            {
                // A null HowItWorks or a null Categories list leaves every default untouched.
                List<Models.Category> categories = StaticData.HowItWorks?.Categories;
                if (categories != null)
                {
                    string baseurl = Configuration.CdnBaseUrl;
                    // Each position is paired with a fixed icon and page-title resource, so a
                    // category's appearance depends on its index and not only on its RoleType. If
                    // the list is shorter than the index reached before a match, the out-of-range
                    // exception is caught below and logged, and whatever was already set is kept.
                    if (categories[0].RoleType == Settings.SelectedRole)
                    {
                        Models.Category category = categories[0];
                        this.Image = "ic_homeOwner.png";
                        Title = category.SubTitle;
                        // "&#10;" is the character reference for a line feed. It is turned into
                        // <br/> so the line break shows when the description is rendered as HTML.
                        Description = category.Description.Replace("&#10;", "<br/>");
                        // The relative paths are appended to Configuration.CdnBaseUrl. An empty
                        // VideoUrl still yields the bare base URL, so the check below tests
                        // category.VideoUrl itself rather than the combined value.
                        VideoImage = baseurl + category.VideoImage;
                        VideoUrl = baseurl + category.VideoUrl;
                        // Only the first two positions change the join caption to the continue
                        // text; the other three keep the join-now text set in the constructor.
                        JoinNowText = AppResources.LocalizationResources.btnContinue;
                        PageTitle = string.Format(AppResources.LocalizationResources.howItWorksPageTitle,
                                                  AppResources.LocalizationResources.homeOwner);
                        // With no video URL, the still image is shown in place of the video. The
                        // flags are only ever switched in this direction, so the video stays
                        // visible whenever a URL is present.
                        if (string.IsNullOrEmpty(category.VideoUrl))
                        {
                            IsVisibleImage = true;
                            IsVisibleVideo = false;
                        }
                    }
                    else if (categories[1].RoleType == Settings.SelectedRole)
                    {
                        Models.Category category = categories[1];
                        this.Image = "ic_buy.png";
                        Title = category.SubTitle;
                        Description = category.Description.Replace("&#10;", "<br/>");
                        VideoImage = baseurl + category.VideoImage;
                        VideoUrl = baseurl + category.VideoUrl;
                        JoinNowText = AppResources.LocalizationResources.btnContinue;
                        PageTitle = string.Format(AppResources.LocalizationResources.howItWorksPageTitle,
                                                  AppResources.LocalizationResources.buyer);
                        if (string.IsNullOrEmpty(category.VideoUrl))
                        {
                            IsVisibleImage = true;
                            IsVisibleVideo = false;
                        }
                    }
                    else if (categories[2].RoleType == Settings.SelectedRole)
                    {
                        Models.Category category = categories[2];
                        this.Image = "ic_keexpert.png";
                        Title = category.SubTitle;
                        Description = category.Description.Replace("&#10;", "<br/>");
                        VideoImage = baseurl + category.VideoImage;
                        VideoUrl = baseurl + category.VideoUrl;
                        PageTitle = string.Format(AppResources.LocalizationResources.howItWorksPageTitle,
                                                  AppResources.LocalizationResources.mlm);
                        if (string.IsNullOrEmpty(category.VideoUrl))
                        {
                            IsVisibleImage = true;
                            IsVisibleVideo = false;
                        }
                    }
                    else if (categories[3].RoleType == Settings.SelectedRole)
                    {
                        Models.Category category = categories[3];
                        this.Image = "ic_pro.png";
                        Title = category.SubTitle;
                        Description = category.Description.Replace("&#10;", "<br/>");
                        VideoImage = baseurl + category.VideoImage;
                        VideoUrl = baseurl + category.VideoUrl;

                        PageTitle = string.Format(AppResources.LocalizationResources.howItWorksPageTitle,
                                                  AppResources.LocalizationResources.professional);
                        if (string.IsNullOrEmpty(category.VideoUrl))
                        {
                            IsVisibleImage = true;
                            IsVisibleVideo = false;
                        }
                    }
                    else if (categories[4].RoleType == Settings.SelectedRole)
                    {
                        Models.Category category = categories[4];
                        this.Image = "Tabs/ic_tab_engageagent_inactive.png";
                        Title = category.SubTitle;
                        Description = category.Description.Replace("&#10;", "<br/>");
                        VideoImage = baseurl + category.VideoImage;
                        VideoUrl = baseurl + category.VideoUrl;
                        PageTitle = string.Format(AppResources.LocalizationResources.howItWorksPageTitle,
                                                  AppResources.LocalizationResources.agent);
                        if (string.IsNullOrEmpty(category.VideoUrl))
                        {
                            IsVisibleImage = true;
                            IsVisibleVideo = false;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async void GetLocationPermisssion()
        {
            try
            {
                // Returns without doing anything when location permission is not granted.
                var status = await Utility.CheckPermissions(Permission.Location, true);
                if (status != PermissionStatus.Granted)
                {
                    return;
                }
                var locator = CrossGeolocator.Current;
                var position = await locator.GetLastKnownLocationAsync();
                // The prompt appears only when there is no last-known position and geolocation is
                // unavailable or turned off. Accepting asks the platform ICommonUtils to enable
                // GPS, and the method returns either way without opening the map.
                if (position == null && (!locator.IsGeolocationAvailable || !locator.IsGeolocationEnabled))
                {
                    var value = await DisplayAlertWithStatus(AppResources.LocalizationResources.locationAlert);
                    if (value)
                    {
                        DependencyService.Get<ICommonUtils>().EnableGPS();
                    }

                    return;
                }

                // If no position comes back, Settings keeps its previous coordinates and the map
                // page still opens with them.
                var Position = await GetCurrentPosition();
                if (Position != null)
                {
                    Settings.Latitude = Position.Latitude;
                    Settings.Longitude = Position.Longitude;
                }
                await Application.Current.MainPage.Navigation.PushAsync(new ForSaleMapPage(null, "",ParentTab.None));

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Returns the last known location at once when there is one, and null when geolocation is
        /// unavailable or disabled. Otherwise it waits up to 30 seconds for a fresh fix that
        /// includes heading; any exception is logged and the method returns null.
        /// </summary>
        public async Task<Position> GetCurrentPosition()
        {
            Position position = null;
            try
            {
                var locator = CrossGeolocator.Current;
                // Sets the locator's desired accuracy to 100 metres before either lookup.
                locator.DesiredAccuracy = 100;
                position = await locator.GetLastKnownLocationAsync();

                if (position != null)
                {
                    return position;
                }
                if (!locator.IsGeolocationAvailable || !locator.IsGeolocationEnabled)
                {
                    //not available or enabled
                    return null;
                }


                position = await locator.GetPositionAsync(TimeSpan.FromSeconds(30), null, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return position;
        }

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }
        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                OnPropertyChanged(nameof(Image));
            }
        }
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        public string JoinNowText
        {
            get
            {
                return _joinNow;
            }
            set
            {
                _joinNow = value;
                OnPropertyChanged(nameof(JoinNowText));
            }
        }

        public string RegisterUserText
        {
            get
            {
                return _registerUser;
            }
            set
            {
                _registerUser = value;
                OnPropertyChanged(nameof(RegisterUserText));
            }
        }
        public string VideoUrl
        {
            get
            {
                return _videoUrl;
            }
            set
            {
                _videoUrl = value;
                OnPropertyChanged(nameof(VideoUrl));
            }
        }
        public string VideoImage
        {
            get
            {
                return _videoImage;
            }
            set
            {
                _videoImage = value;
                OnPropertyChanged(nameof(VideoImage));
            }
        }

        public bool IsVisibleVideo
        {
            get
            {
                return _isVisibleVideo;
            }
            set
            {
                _isVisibleVideo = value;
                OnPropertyChanged(nameof(IsVisibleVideo));
            }
        }
        public bool IsVisibleImage
        {
            get
            {
                return _isVisibleImage;
            }
            set
            {
                _isVisibleImage = value;
                OnPropertyChanged(nameof(IsVisibleImage));
            }
        }

        private void TapOnRegisterBtn()
        {
            Application.Current.MainPage.Navigation.PushAsync(new LoginPage(false));

        }

        private async void TapOnJoinBtn()
        {
            // Without a connection the tap does nothing.
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            if (Settings.SelectedRole == Roles.BUYER)
            {
                // Not awaited, so this method returns before the permission check, location lookup
                // and map navigation finish.
                GetLocationPermisssion();
            }
            else
            {
                // Searches the navigation stack for an existing MyPropertyPage. If none is found,
                // a new one for the HomeOwner tab is passed to Utility.InsertPageBefore; otherwise
                // Utility.GoToPage is called with its type instead of a second copy being created.
                var myPropertyPage = Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().ToList().FirstOrDefault(x => x.GetType() == typeof(MyPropertyPage));
                if (myPropertyPage == null)
                {
                    await Utility.InsertPageBefore(new MyPropertyPage(false, ParentTab.HomeOwner), true);
                }
                else
                {

                    await Utility.GoToPage(typeof(MyPropertyPage));
                }
            }
        }
    }
}
