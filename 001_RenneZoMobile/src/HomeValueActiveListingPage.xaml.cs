using System;
using System.Collections.Generic;
using System.Linq;
using RenneZo.Mobile.AppResources;
using RenneZo.Mobile.ViewModels;
using RenneZo.Models;
using Syncfusion.SfCarousel.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeValueActiveListingPage : CustomPage
    {
        ValueTabModel valueTabModel;
        double latitude;
        double longitude;
        HomeValueListItem homeValueListItem;
        object _classType;
        ForSaleListingViewModel forSaleListingViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:RenneZo.Mobile.HomeValueActiveListingPage"/> class.
        /// </summary>
        /// <param name="classType">Class type.</param>
        public HomeValueActiveListingPage(object classType)
        {
            InitializeComponent();

            // An empty back-button title means the page pushed on top of this one shows no text
            // beside its back arrow.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            _classType = classType;
            // Runs before the carousel and list handlers are attached below, so the first
            // selection it makes fires neither of them; it applies the highlight itself.
            SetComparableData();

            SlideMenu = new SellerSlidingPanel();
            carousel.SelectionChanged += Carousel_SelectionChanged;

            listActiveListing.ItemSelected += ListActiveListing_ItemSelected;
            navigationView.MapButtonCommand = new Command(TapOnMapBtn);
        }

        /// <summary>
        /// Taps the on map button.
        /// </summary>
        /// <param name="obj">Object.</param>
        void TapOnMapBtn(object obj)
        {
            // Any open pin popup is closed before switching views. The icon shows the view the
            // next tap will switch to: with the map showing it becomes the list icon.
            layout.IsVisible = false;
            customMap.IsVisible = !customMap.IsVisible;
            if (customMap.IsVisible)
            {
                navigationView.MapImage = "ic_list.png";
                // Pins are rebuilt and the map recentred each time the map is shown, so it follows
                // the current ItemsSource.
                MoveMap();
            }
            else
                navigationView.MapImage = "ic_map.png";
        }

        /// <summary>
        /// Handle_s the tapped_ close.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Handle_Tapped_Close(object sender, EventArgs e)
        {
            layout.IsVisible = false;
        }

        /// <summary>
        /// Handle_s the tapped_ item.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Handle_Tapped_Item(object sender, EventArgs e)
        {
            // CurrentHomeItem is the item that Handle_Clicked put in the popup, so this opens the
            // listing whose pin was last tapped.
            homeValueListItem = valueTabModel.CurrentHomeItem;
            OpenDetailPage();
        }

        /// <summary>
        /// Handle_s the tapped_ add favorite.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Handle_Tapped_AddFavorite(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Carousels the selection changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Carousel_SelectionChanged(object sender, Syncfusion.SfCarousel.XForms.SelectionChangedEventArgs e)
        {
            // Routes the carousel's choice through the list, so a swipe and a row tap both reach
            // the same highlight logic.
            listActiveListing.SelectedItem = e.SelectedItem;
            // If the list's ItemSelected handler has already run and cleared SelectedItem, this
            // call finds null and does nothing.
            SelectedBackgroundChange();
        }

        /// <summary>
        /// Handles the clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Handle_Clicked(object sender, MapTapEventArgs e)
        {
            // Matches the tapped pin to a listing by Id. A pin with no matching listing leaves the
            // popup closed and CurrentHomeItem unchanged.
            HomeValueListItem homeValueListItem = valueTabModel.ActiveListingItems.ToList().FirstOrDefault(x => x.Id == e.Id);
            if (homeValueListItem != null)
            {
                valueTabModel.CurrentHomeItem = homeValueListItem;
                layout.IsVisible = true;
            }
        }

        /// <summary>
        /// Moves the map.
        /// </summary>
        void MoveMap()
        {
            // Each listing contributes its MapPin, so pin order follows list order and pin 0
            // belongs to the first row.
            var propertyItems = listActiveListing.ItemsSource.Cast<HomeValueListItem>().Select(x => x.MapPin).ToList();
            customMap.CustomPins = propertyItems;
            for (int i = 0; i < propertyItems.Count; i++)
            {
                customMap.Pins.Add(propertyItems[i]);
            }

            if (customMap.CustomPins.Count != 0)
            {
                // The first pin's position centres the map. If that entry is null, the fixed
                // fallback coordinates are used.
                latitude = customMap.CustomPins[0] != null ? customMap.CustomPins[0].Position.Latitude : 37.79752;
                longitude = customMap.CustomPins[0] != null ? customMap.CustomPins[0].Position.Longitude : -122.40183;
            }
            else
            {
                // With no pins, the signed-in user's address is used, and each missing coordinate
                // falls back on its own. The cast is reached only after the null check.
                latitude = Settings.LoggedInUserDetails?.Address?.Latitude == null ? 37.79752 : (double)Settings.LoggedInUserDetails?.Address?.Latitude;
                longitude = Settings.LoggedInUserDetails?.Address?.Longitude == null ? -122.40183 : (double)Settings.LoggedInUserDetails?.Address?.Longitude;
            }
            // Whichever centre was chosen, the view spans a one-mile radius around it.
            customMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(latitude, longitude), Distance.FromMiles(1)));
        }

        /// <summary>
        /// Lists the active listing item selected.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void ListActiveListing_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as HomeValueListItem;
            // A null or non-listing selection is ignored. This covers the event raised when
            // SelectedBackgroundChange clears the selection.
            if (item != null)
            {

                // The row's position in ItemsSource becomes the carousel index. For example,
                // tapping the third row sets SelectedIndex to 2.
                int index = (listActiveListing.ItemsSource as System.Collections.IList).IndexOf(item);
                carousel.SelectedIndex = index;
                SelectedBackgroundChange();
            }
        }

        /// <summary>
        /// Selecteds the background change.
        /// </summary>
        void SelectedBackgroundChange()
        {
            // The selection is read into homeValueListItem, which OpenDetailPage uses later, and
            // then cleared. Clearing drops the list's own highlight and lets the same row raise
            // ItemSelected again. Silver marks the chosen item, and SetBackgroundChangeByClass
            // resets the rest.
            if (listActiveListing.SelectedItem != null)
            {
                homeValueListItem = listActiveListing.SelectedItem as HomeValueListItem;
                listActiveListing.SelectedItem = null;
                homeValueListItem.SelectedBackground = Color.Silver;
                SetBackgroundChangeByClass();
            }
        }

        /// <summary>
        /// Handle_s the item tapped.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Handle_ItemTapped(object sender, EventArgs e)
        {
            OpenDetailPage();
        }

        /// <summary>
        /// Opens the detail page.
        /// </summary>
        void OpenDetailPage()
        {
            // Nothing opens until some item has been selected or tapped on the map.
            if (homeValueListItem != null)
            {
                // The listing is copied field by field into a ForSaleListItem, the type the detail
                // page is built from. Fields not listed here keep their defaults.
                var item = new ForSaleListItem
                {
                    Id = homeValueListItem.Id,
                    PropertyId = homeValueListItem.PropertyId,
                    ListingId = homeValueListItem.ListingId,
                    ExternalListingId = homeValueListItem.ExternalListingId,
                    Address = homeValueListItem.Address,
                    City = homeValueListItem.City,
                    State = homeValueListItem.State,
                    CompanyName = homeValueListItem.CompanyName,
                    Date = homeValueListItem.Date,
                    Email = homeValueListItem.Email,
                    Image = homeValueListItem.Image,
                    Items = homeValueListItem.Items,
                    Money = homeValueListItem.Money,
                    Zip = homeValueListItem.Zip,
                    PhotoUrls = homeValueListItem.PhotoUrls
                };

                // Pushed on the app's main navigation stack without awaiting. The method returns
                // while the push is still in progress.
                Application.Current.MainPage.Navigation.PushAsync(new ForSaleViewListingPage(item, true));
            }
        }

        /// <summary>
        /// Sets the comparable data.
        /// </summary>
        void SetComparableData()
        {
            // The constructor argument decides which model backs the page. Any other type leaves
            // BindingContext, the label and the selection unset.
            if (_classType is ValueTabModel)
            {
                valueTabModel = _classType as ValueTabModel;
                BindingContext = valueTabModel;
                lblProperty.Text = string.Format(LocalizationResources.totalProperties, valueTabModel.ActiveListingNumber);
                // Each carousel card is 40 units narrower than the screen, so a 375-wide screen
                // gives 335-wide cards.
                carousel.ItemWidth = (int)ScreenSize.ScreenWidth - 40;
                // Preselects the item at the carousel's current index, which needs at least
                // SelectedIndex + 1 listings.
                listActiveListing.SelectedItem = valueTabModel.ActiveListingItems[carousel.SelectedIndex];
                SelectedBackgroundChange();
            }
            else if (_classType is ForSaleListingViewModel)
            {
                forSaleListingViewModel = _classType as ForSaleListingViewModel;
                BindingContext = forSaleListingViewModel;
                lblProperty.Text = string.Format(LocalizationResources.totalProperties, forSaleListingViewModel.ActiveListingNumber);
                carousel.ItemWidth = (int)ScreenSize.ScreenWidth - 40;
                listActiveListing.SelectedItem = forSaleListingViewModel.ActiveListingItems[carousel.SelectedIndex];
                SelectedBackgroundChange();
            }
        }

        /// <summary>
        /// Sets the background change by class.
        /// </summary>
        void SetBackgroundChangeByClass()
        {
            // Together with the Silver set in SelectedBackgroundChange, this leaves exactly the
            // selected listing highlighted and every other one Transparent.
            if (_classType is ValueTabModel)
            {
                for (int i = 0; i < valueTabModel.ActiveListingItems.Count; i++)
                {
                    if (!homeValueListItem.Equals(valueTabModel.ActiveListingItems[i]))
                    {
                        valueTabModel.ActiveListingItems[i].SelectedBackground = Color.Transparent;
                    }
                }
            }
            else if (_classType is ForSaleListingViewModel)
            {
                for (int i = 0; i < forSaleListingViewModel.ActiveListingItems.Count; i++)
                {
                    if (!homeValueListItem.Equals(forSaleListingViewModel.ActiveListingItems[i]))
                    {
                        forSaleListingViewModel.ActiveListingItems[i].SelectedBackground = Color.Transparent;
                    }
                }
            }
        }

        /// <summary>
        /// On every appearance the role is set to seller and the theme resources are reapplied. Any
        /// exception is logged rather than thrown out of the lifecycle call.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                Settings.SelectedRole = Roles.SELLER;
                App.SetAppThemeResourse();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
