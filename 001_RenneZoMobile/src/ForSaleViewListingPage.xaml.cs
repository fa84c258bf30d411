/*
 * Shows the detail page for one for-sale listing: a ForSaleListingViewModel is built from the
 * passed item and bound to the page, and the page switches between a portrait and a landscape
 * image carousel as the device turns. The carousels and OnAppearing all report the current image
 * through SetImageListCount, which writes a "position/total" counter into the view model. Tapping
 * a photo opens a modal viewer, and the contact button may email the agent and records a tracking
 * event. The favorite tap saves the toggle on the server and copies the result into the locally
 * stored AzureListing row.
 */
using RenneZo.Models;
using Newtonsoft.Json;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using SlideOverKit;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForSaleViewListingPage : CustomPage
    {
        #region [Global Variables]
        /// <summary>
        /// This is an expression-bodied property, so the service is looked up on every access; the
        /// two fields below are looked up once, when the page is constructed.
        /// </summary>
        IUtilityService UserProfileService => DependencyService.Get<IUtilityService>(DependencyFetchTarget.GlobalInstance);
        IFavoritesService FavoritesService = DependencyService.Get<IFavoritesService>(DependencyFetchTarget.GlobalInstance);
        IListingServices ListingService = DependencyService.Get<IListingServices>(DependencyFetchTarget.GlobalInstance);
        private ForSaleListingViewModel forSaleViewModel;
        #endregion


        #region [Constructors]
        /// <summary>
        /// isBottomVisible only drives the view model's IsEditVisible flag.
        /// </summary>
        public ForSaleViewListingPage(ForSaleListItem listItem, bool isBottomVisible = false)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            // The view model must exist before the carousel handlers run, because
            // SetImageListCount writes into it.
            forSaleViewModel = new ForSaleListingViewModel(listItem);
            this.BindingContext = forSaleViewModel;
            forSaleViewModel.IsEditVisible = isBottomVisible;
            this.SlideMenu = new SellerSlidingPanel();
			this.imageCarousel.PositionSelected += ImageCarousel_PositionSelected;
			this.imageCarouselLandscape.PositionSelected += ImageCarouselLandscape_PositionSelected;
			// A detail-view tracking event is recorded only for listings that carry an external
			// listing id.
			if (!string.IsNullOrEmpty(listItem.ExternalListingId))
			{
				ListingService.ListHubTracking(listItem.ExternalListingId, ListingTrackingType.DETAIL_PAGE_VIEWED.ToString(), ListingTrackingType.DETAIL_PAGE_VIEWED, "");
			}
        }
        #endregion

        #region [Events]
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The page always reappears in the portrait layout, so the counter is taken from the
            // portrait carousel; Position is zero-based, so position 0 shows as image 1.
            landscapeLayout.IsVisible = false;
            int imagePosition = this.imageCarousel.Position + 1;
            SetImageListCount(imagePosition);
            // The handler is added on every appearance and removed when the page disappears.
            CrossDeviceOrientation.Current.OrientationChanged += OnOrientationChanged;
        }

        private void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            int imagePosition;
            {
                // The orientation is matched by its enum name: Landscape and LandscapeFlipped show
                // the landscape layout and refresh the counter from the landscape carousel, and
                // any other value shows the portrait layout.
                switch (e.Orientation.ToString())
                {
                    case "Landscape":
                    case "LandscapeFlipped":
                        layout.IsVisible = false;
                        landscapeLayout.IsVisible = true;
                         imagePosition = this.imageCarouselLandscape.Position + 1;
                        SetImageListCount(imagePosition);
                        break;
                    default:
                        landscapeLayout.IsVisible = false;
                        layout.IsVisible = true;
                        imagePosition = this.imageCarousel.Position + 1;
                        SetImageListCount(imagePosition);
                        break;
                }
            }
        }

        private void Handle_Tapped(object sender, EventArgs e)
        {
            var item = sender as ContentView;
            // Expects the sender to be a ContentView whose ClassId carries the photo reference
            // passed to the viewer.
            Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(FileType.Photo, item.ClassId));
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= OnOrientationChanged;
            // Leaving the page locks the device back to portrait.
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
        }

        void ImageCarousel_PositionSelected(object sender, SelectedPositionChangedEventArgs e)
        {
            // SelectedPosition is zero-based; adding one gives the number shown to the user.
            int imagePosition = (int)e.SelectedPosition + 1;
            SetImageListCount(imagePosition);
        }

        void ImageCarouselLandscape_PositionSelected(object sender, SelectedPositionChangedEventArgs e)
        {
            int imagePosition = (int)e.SelectedPosition + 1;
            SetImageListCount(imagePosition);
        }

        void SetImageListCount(int imagePosition)
        {
            // Both parts are padded to two digits, e.g. position 3 of 12 images gives "03/12". If
            // ImageList is null, the count part is null and the text ends after the slash, as in
            // "03/".
            forSaleViewModel.ImageCount = imagePosition.ToString("00") + "/" + forSaleViewModel.ImageList?.Count.ToString("00");
        }

        #endregion

        #region [Methods]

        public async void Handle_Contact_Agent_Clicked(object sender, EventArgs e)
        {
            // Without a connection the method returns silently, with no alert and no tracking.
            if (!Utility.IsInternetAvailable())
                return;
            // The email is only offered when EnvironmentType is "p". The tracking call below runs
            // regardless of environment, and also when the user cancels the alert.
            if (Configuration.EnvironmentType == "p")
            {
                if (await Application.Current.MainPage.DisplayAlert("Are you sure you want to contact Agent", "An Email will be sent to the Agent", AppResources.LocalizationResources.ok, AppResources.LocalizationResources.cancel))
                {
                    // The template and agent details come from local SQLite. The agent name is
                    // taken from the first stored request matching both listing and property ids,
                    // and is null if none matches.
                    var emailTemplate = SQLClient<EmailTemplate>.Instance.Get();
                    var propertyDetailsRequest = SQLClient<PropertyDetailsRequest>.Instance.GetAll().FirstOrDefault(x => x.ListingId == this.forSaleViewModel.ListingId && x.PropertyId == this.forSaleViewModel.PropertyId);

                    EmailRequest emailRequest = new EmailRequest();
                    // The listing address fills the subject template's first placeholder; the body
                    // receives the agent name followed by three fixed strings.
                    emailRequest.Subject = string.Format(emailTemplate.subject, forSaleViewModel.Address);
                    emailRequest.MailBody = string.Format(emailTemplate.description, new string[] { propertyDetailsRequest?.AgentDetails[0].Name, "rennezo site", "app link", "play store" });
                    emailRequest.ToEmailAddresses = new List<string>() { forSaleViewModel.Email };
                    emailRequest.FromEmailAddress = "noreply@mailer.example";
                    var response = await UserProfileService.SendEmail(emailRequest);
                    // A non-empty response from the email service is shown as the alert title.
                    if (!string.IsNullOrEmpty(response))
                    {
                        await Application.Current.MainPage.DisplayAlert(response, "", AppResources.LocalizationResources.ok);
                    }
                }
            }
            if (!string.IsNullOrEmpty(forSaleViewModel.ExternalListingId))
            {
                ListingService.ListHubTracking(forSaleViewModel.ExternalListingId, ListingTrackingType.AGENT_EMAIL_SENT.ToString(), ListingTrackingType.AGENT_EMAIL_SENT, "");
            }
        }

        private async void Handle_Tapped_AddFavorite(object sender, EventArgs e)
        {
            if (!Utility.IsInternetAvailable())
                return;
            // Users who are not logged in get only the generic non-member message.
            if (Settings.IsLoggedIn)
            {
                Favorites favouriteModel = new Favorites();
                // An existing favorite is sent with its id and IsDeleted true, which removes it; a
                // new one is sent with an empty id and IsDeleted false.
                if (forSaleViewModel.IsFavorite)
                    favouriteModel.Id = forSaleViewModel.FavoriteId;
                else
                    favouriteModel.Id = string.Empty;
                favouriteModel.ListingId = forSaleViewModel.ListingId;
                favouriteModel.PropertyId = forSaleViewModel.PropertyId;
                favouriteModel.ExternalListingId = forSaleViewModel.ExternalListingId;
                favouriteModel.IsDeleted = forSaleViewModel.IsFavorite;
                favouriteModel.UserId = Settings.ActivityByRoleModel.OwnerId;
                favouriteModel.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                favouriteModel.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                favouriteModel.ActivityDate = DateTime.UtcNow;
                var favouriteItemResponse = await FavoritesService.SaveFavourite(favouriteModel);
                // A null response means the save failed; the local state then stays unchanged and
                // a failure alert is shown.
                if (favouriteItemResponse != null)
                {
                    if (forSaleViewModel != null)
                    {
                        // The local flag is flipped only after the server accepted the change, and
                        // the id returned by the server replaces the stored one.
                        forSaleViewModel.IsFavorite = !(forSaleViewModel.IsFavorite);
                        forSaleViewModel.FavoriteId = favouriteItemResponse.Id;
                    }
                    // The cached listing is matched by PropertyId, and its IsFavorite is derived
                    // from the response's IsDeleted, so the cache follows the server's answer
                    // rather than the page's flag.
                    var sqliteItem = SQLClient<AzureListing>.Instance.GetAll().FirstOrDefault(x => x.PropertyId == favouriteItemResponse.PropertyId);
                    if (sqliteItem != null)
                    {
                        sqliteItem.FavoriteId = favouriteItemResponse.Id;
                        sqliteItem.IsFavorite = !(favouriteItemResponse.IsDeleted);
                        SQLClient<AzureListing>.Instance.Update(sqliteItem);
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.FavFailureMessage, "", AppResources.LocalizationResources.ok);
                }
            }
            else
            {
                Utility.NonRenneZoUserMsg();
            }
        }
        #endregion [Methods]
    }
}
