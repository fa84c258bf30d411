/*
 * Shows listings for sale as pins on a custom map, with a search suggestion grid and a summary
 * panel for the tapped pin. The view model raises UpdateMap and UpdateAzureList events, and the
 * page answers by re-centring the map or showing and hiding the suggestion grid. In draw mode the
 * user traces a shape on the map. When the touch ends, the points become a closed "lng lat" string
 * that is passed to the view model's drawn-area search. The traced points are kept in
 * Settings.SelectedDrawData, so OnAppearing can restore the Cancel state, while OnDisappearing and
 * ClearDrawData reset the overlay. The favorite and detail taps both act on the view model's
 * CurrentHomeListItem.
 */
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Plugin.Geolocator;
using SlideOverKit;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace RenneZo.Mobile
{
    public partial class ForSaleMapPage :CustomPage , ITapLock
    {
        /// <summary>
        /// The shared view model is the page's BindingContext and carries all listing, search and
        /// role state that the handlers read.
        /// </summary>
        private ForSaleViewModel _forSaleViewModel;
        private IFavoritesService FavoritesService = DependencyService.Get<IFavoritesService>();
        /// <summary>
        /// The last centre chosen by MoveMap; nothing else in the page writes these values.
        /// </summary>
        double latitude;
        double longitude;
        /// <summary>
        /// State for the ITapLock interface; Handle_ItemTapped acquires and releases the lock
        /// around navigation so that repeated taps don't push several pages.
        /// </summary>
        public TapLockVars TapLockVars { get; set; }
        /// <summary>
        /// A null view model is replaced by a new one built for this page and parentTab.
        /// SelectedRole always overwrites the view model's role, and it defaults to an empty
        /// string.
        /// </summary>
        public ForSaleMapPage(ForSaleViewModel forSaleViewModel, string SelectedRole = "" , ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            _forSaleViewModel = forSaleViewModel == null ? new ForSaleViewModel(this, parentTab) : forSaleViewModel;
            BindingContext = _forSaleViewModel;
            _forSaleViewModel.SelectedRole = SelectedRole;
            _forSaleViewModel.IsVisibleMapPage = true;

            SlideMenu = new SellerSlidingPanel();
            azureGrid.IsVisible = false;

            // MoveMap returns a Task that is not awaited here, so the map update runs on its own
            // after the handler returns.
            _forSaleViewModel.UpdateMap += () =>
            {
                MoveMap();
            };

            // Removing the handler before adding it keeps this page's handler attached exactly
            // once.
            _forSaleViewModel.UpdateAzureList -= _forSaleViewModel_UpdateAzureList;
            _forSaleViewModel.UpdateAzureList += _forSaleViewModel_UpdateAzureList;

            // Setting ClickedOnFilter stops OnDisappearing from clearing the stored filter while
            // the filter screen is open.
            _forSaleViewModel.FilterIconClicked += () =>
            {
                _forSaleViewModel.ClickedOnFilter = true;
                layout.IsVisible = false;
            };
            searchNavigationView.SearchFocusChanged += SearchNavigationView_SearchFocusChanged;

            // Agent selects tab 1 and buyer selects tab 0. With neither role, a Buy parent tab
            // also selects 0, and any other case leaves the tab set in the XAML.
            if (Settings.SelectedRole == RenneZo.Models.Roles.AGENT)
            {
                bottomView.SelectedPosition = 1;
            }
            else if (Settings.SelectedRole == RenneZo.Models.Roles.BUYER)
            {
                bottomView.SelectedPosition = 0;
            }
            else if(parentTab == ParentTab.Buy){
                bottomView.SelectedPosition = 0;
            }
            // DrawFinished must start true, because Handle_Tapped_Draw only enters draw mode when
            // it is set.
            mapOverlay.IsVisible = false;
            mapOverlay.DrawFinished = true;
            customMap.TouchEnded += CustomMap_TouchEnded;
        }

        /// <summary>
        /// Null or empty traced points are ignored. Otherwise the points are stored and written
        /// longitude first, and the first point is repeated to close the ring. For example, (lat 1,
        /// lng 2) and (lat 3, lng 4) give "2 1,4 3,2 1". Invariant formatting keeps '.' as the
        /// decimal separator in every culture.
        /// </summary>
        private void CustomMap_TouchEnded(Point obj)
        {
            var latlongs = customMap.DrawlatLongs;
            if(latlongs == null || latlongs.Count == 0)
                return;
            Settings.SelectedDrawData = latlongs;

            var latlongStr = string.Join(",", (latlongs.ToList().Select(x => FormattableString.Invariant($"{x.lng} {x.lat}"))));
            latlongStr = latlongStr + "," + string.Join(",", new[] { FormattableString.Invariant($"{latlongs.ToList()[0].lng} {latlongs.ToList()[0].lat}") });


            _forSaleViewModel.AzurePropertySearchforDraw(latlongStr);

        }
        /// <summary>
        /// An item already chosen from the suggestions, or the "FilterClick" signal, hides the
        /// grid. Otherwise the grid is visible only while AzureListings has entries.
        /// </summary>
        void _forSaleViewModel_UpdateAzureList(string obj)
        {
            if (!string.IsNullOrEmpty(_forSaleViewModel.AzureItemSeletectedText))
            {
                azureGrid.IsVisible = false;
                return;
            }
            else if (!string.IsNullOrEmpty(obj) && obj.Equals("FilterClick"))
            {
                azureGrid.IsVisible = false;
                return;
            }
            else if (_forSaleViewModel.AzureListings.Count > 0)
            {
                azureGrid.IsVisible = true;
            }
            else
            {
                azureGrid.IsVisible = false;
            }       
        }
		protected override void OnAppearing()
		{

            base.OnAppearing();
            Settings.FindProfAddress = null;
            // This overwrites the role on every appearance (an agent keeps the agent role), after
            // the constructor has already picked the bottom tab from the previous role. The
            // constructor check therefore sees the value left over from before this page was shown.
            if (Settings.SelectedRole != Roles.AGENT)
                Settings.SelectedRole = Roles.BUYER;


            // The map is rebuilt from HomeListItems each time the page appears.
            App.SetAppThemeResourse();
            MoveMap();
            // The save option is shown only when a property filter is stored.
            _forSaleViewModel.IsVisbleSave = Settings.SeletedPropertyFilter != null;
            // The flag is reset so that leaving the page by any route other than the filter icon
            // or a listing tap clears the filter.
            _forSaleViewModel.ClickedOnFilter = false;

            // A drawn area that survived an earlier visit puts the button into its Cancel state.
            // Zoom and scroll stay enabled because that drawing is already finished.
            var latlongLst = Settings.SelectedDrawData;
            if (latlongLst != null && latlongLst.Count > 0)
            {
                imgDraw.Source = "ic_draw_cancel.png";
                lblDraw.Text = "Cancel";
                customMap.HasZoomEnabled = true;
                customMap.HasScrollEnabled = true;
            }
                
        }

        /// <summary>
        /// The filter is kept only when the page is left through the filter icon or a listing tap,
        /// since both set ClickedOnFilter. The draw UI is reset but Settings.SelectedDrawData is
        /// left as it is, unlike in ClearDrawData, so OnAppearing can bring back the Cancel state.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if(!_forSaleViewModel.ClickedOnFilter)
                Settings.SeletedPropertyFilter = null;
            mapOverlay.IsVisible = false;
            customMap.ClearOverlayViews();
            mapOverlay.DrawFinished = true;
            customMap.HasZoomEnabled = true;
            customMap.HasScrollEnabled = true;
            lblDraw.Text = "Draw";
            imgDraw.Source = "ic_draw.png";
        }

        /// <summary>
        /// The pin is matched to a listing by Id; when no listing matches, the summary panel is
        /// left as it was.
        /// </summary>
        void Handle_Clicked(object sender, MapTapEventArgs e)
        {
            var currentHomeItem = _forSaleViewModel.HomeListItems.FirstOrDefault(x => x.Id == e.Id);
            if (currentHomeItem != null)
            {
                _forSaleViewModel.CurrentHomeListItem = currentHomeItem;

                layout.IsVisible = true;
            }
        }

        /// <summary>
        /// The label text holds the mode, compared trimmed and case-insensitively. In the Cancel
        /// branch the drawn area is cleared, the local AzureListing store is replaced with the
        /// current AzureListings, and the data is bound again.
        /// </summary>
        void Handle_Tapped_Draw(object sender, EventArgs e)
        {

            if (lblDraw.Text.Trim().ToLower() == "cancel")
            {
                lblDraw.Text = "Draw";
                imgDraw.Source = "ic_draw.png";
                mapOverlay.IsVisible = false;

                Settings.SelectedDrawData = null;
                customMap.ClearOverlayViews();
                mapOverlay.DrawFinished = true;
                customMap.HasZoomEnabled = true;
                customMap.HasScrollEnabled = true;

                SQLClient<AzureListing>.Instance.DeleteAll();
                SQLClient<AzureListing>.Instance.InsertAll(_forSaleViewModel.AzureListings.ToList());
                _forSaleViewModel.BindAzureData();
            }
            else
            {
                // Zoom and scroll are turned off while drawing so that finger strokes trace the
                // shape instead of panning the map.
                if (mapOverlay.DrawFinished)
                {
                    imgDraw.Source = "ic_draw_cancel.png";
                    lblDraw.Text = "Cancel";
                    mapOverlay.IsVisible = true;

                    customMap.HasZoomEnabled = false;
                    customMap.HasScrollEnabled = false;
                }
            }

			
        }



        /// <summary>
        /// With no internet connection the tap is ignored and no message is shown.
        /// </summary>
        async void Handle_Tapped_AddFavorite(object sender, EventArgs e)
        {
            if (!Utility.IsInternetAvailable())
            {
                return;
            }

            if (Settings.IsLoggedIn)
            {
                var homeListItem = _forSaleViewModel.CurrentHomeListItem;

                var favoritesRequest = new Favorites();
                // The request toggles the favorite. An existing favorite sends its FavoriteId with
                // IsDeleted true, which removes it. A new favorite sends an empty Id with
                // IsDeleted false, which adds it.
                favoritesRequest.Id = homeListItem.IsFavorite ? homeListItem.FavoriteId : string.Empty;
                favoritesRequest.ListingId = homeListItem.ListingId;
                favoritesRequest.PropertyId = homeListItem.PropertyId;
                favoritesRequest.ExternalListingId = homeListItem.ExternalListingId;
                favoritesRequest.IsDeleted = homeListItem.IsFavorite;
                favoritesRequest.UserId = Settings.ActivityByRoleModel.OwnerId;
                favoritesRequest.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                favoritesRequest.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                favoritesRequest.ActivityDate = DateTime.UtcNow;

                // A null response counts as failure and shows an alert, and the local state is
                // left unchanged.
                var favouriteItemResponse = await FavoritesService.SaveFavourite(favoritesRequest);

                if (favouriteItemResponse != null)
                {
                    if (homeListItem != null)
                    {
                        homeListItem.IsFavorite = !homeListItem.IsFavorite;
                        homeListItem.FavoriteId = favouriteItemResponse.Id;
                    }
                    // The cached AzureListing with the same PropertyId is kept in step with the
                    // server, and its IsFavorite is taken from the response's IsDeleted.
                    var azurePropertyItem = SQLClient<AzureListing>.Instance.GetAll().FirstOrDefault(x => x.PropertyId == favouriteItemResponse.PropertyId);
                    if (azurePropertyItem != null)
                    {
                        azurePropertyItem.FavoriteId = favouriteItemResponse.Id;
                        azurePropertyItem.IsFavorite = !favouriteItemResponse.IsDeleted;
                        SQLClient<AzureListing>.Instance.Update(azurePropertyItem);
                    }
                }
                else
                {

                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.FavFailureMessage, "", LocalizationResources.ok);

                }

            }
            else
            {
                Utility.NonRenneZoUserMsg();
            }
        }
        /// <summary>
        /// The tap lock is released only after PushAsync completes, so taps made during navigation
        /// are dropped.
        /// </summary>
        async void Handle_ItemTapped(object sender, EventArgs e)
        {
            if (this.AcquireTapLock())
            {
                var item = _forSaleViewModel.CurrentHomeListItem;
                if (item != null)
                {
                    // Setting ClickedOnFilter keeps the stored filter while the detail page is
                    // open.
                    _forSaleViewModel.ClickedOnFilter = true;

                    bool obtainValues = false;
                   
                    // obtainValues is true only when the role is exactly "Agent".
                    if (_forSaleViewModel.SelectedRole == "Agent")
                    {
                        obtainValues = true;
                    }
                    // The main picture is placed first in PhotoUrls unless the list already
                    // contains it; a null list is created first.
                    if (!string.IsNullOrEmpty(item.MainPicUrl))
                    {
                        if (item.PhotoUrls == null)
                        {
                            item.PhotoUrls = new List<string>();
                        }
                        if (item.PhotoUrls.FirstOrDefault(x => x.Equals(item.MainPicUrl)) == null)
                        {
                            item.PhotoUrls.Insert(0, item.MainPicUrl);
                        }
                    }
                    await Application.Current.MainPage.Navigation.PushAsync(new ForSaleViewListingPage(item, obtainValues));
                }
                Console.WriteLine("Tap");
                this.ReleaseTapLock();
            }
        }
        /// <summary>
        /// The pins are replaced with those of the current HomeListItems. With no pins, the map
        /// centres on the device position at a one-mile radius and shows the user dot if
        /// geolocation is available or enabled. If no position is found, the map stays where it is.
        /// </summary>
        async System.Threading.Tasks.Task MoveMap()
        {
            customMap.Pins.Clear();
            var pins = _forSaleViewModel.HomeListItems.ToList().Select(x => x.MapPin).ToList();
            customMap.CustomPins = pins;
            for (int i = 0; i < pins.Count; i++)
            {
                customMap.Pins.Add(pins[i]);
            }
            if (customMap.CustomPins.Count() == 0)
            {
                latitude = Settings.Latitude;
                longitude = Settings.Longitude;
                var locator = CrossGeolocator.Current;
                if (locator.IsGeolocationAvailable || locator.IsGeolocationEnabled)
                {
                    customMap.IsShowingUser = true;
                }
                var position = await GetCurrentPosition();
                if (position != null)
                {
                    customMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(position.Latitude, position.Longitude), Distance.FromMiles(1)));
                }
            }
            else
            {
                // Coordinates of exactly 0 count as unset. For example, a pin at latitude 0 and
                // longitude 45 is skipped, and when no pin qualifies the stored Settings
                // coordinates are used.
                var pin = customMap.CustomPins.FirstOrDefault(x => (x.Position != null && x.Position.Latitude != 0 && x.Position.Longitude != 0));
                if (pin != null && pin.Position != null && pin.Position.Latitude != 0 && pin.Position.Longitude != 0)
                {
                    latitude = pin.Position.Latitude;
                    longitude = pin.Position.Longitude;
                }
                else
                {
                    latitude = Settings.Latitude;
                    longitude = Settings.Longitude;
                }
                customMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(latitude, longitude), Distance.FromMiles(1)));
            }
        }
        /// <summary>
        /// Setting SelectedItem to null at the end fires this handler again with null, and that
        /// call returns at the first check. The reset lets the same row be tapped again.
        /// </summary>
        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            if (e.SelectedItem == null)
                return;

            ClearDrawData();
            azureGrid.IsVisible = false;
            var item = e.SelectedItem as AzureListing;
            if (item != null && !string.IsNullOrEmpty(item.Id))
            {
                _forSaleViewModel.AzureItemClick(item);

                // The search text is filled only when exactly one home listing matches the chosen
                // item's Id.
                if (_forSaleViewModel.HomeListItems.Count == 1)
                {
                    var home = _forSaleViewModel.HomeListItems.FirstOrDefault(x => x.Id == item.Id);
                    if (home != null)
                    {
                        _forSaleViewModel.AzureItemSeletectedText = home.SearchResult;
                        _forSaleViewModel.SearchText = home.SearchResult;
                        azureGrid.IsVisible = false;
                    }
                }
            }
            ((ListView)sender).SelectedItem = null;
        }
        async void SearchNavigationView_SearchFocusChanged(FocusEventArgs e)
        {
            // Focusing an empty search box runs a search with that empty text. Every other focus
            // change, including losing focus, shows the grid only if there are suggestions.
            if (e.IsFocused && string.IsNullOrEmpty(_forSaleViewModel.SearchText))
            {
                await _forSaleViewModel.AzurePropertySearch(_forSaleViewModel.SearchText);
            }
            else if (_forSaleViewModel.AzureListings.Count > 0)
            {
                azureGrid.IsVisible = true;
            }
            else
            {
                azureGrid.IsVisible = false;
            }
        }
        void Handle_Tapped_Close(object sender, EventArgs e)
        {
            layout.IsVisible = false;
        }
        /// <summary>
        /// The map switches between Street and Hybrid, and the label names the type that the next
        /// tap will switch to.
        /// </summary>
        void Handle_MapType_Tapped(object sender, EventArgs e)
        {
            if (customMap.MapType == MapType.Street)
            {
                customMap.MapType = MapType.Hybrid;
                lblMapType.Text = "Map";
                imgMap.IsVisible = true;
                imgSatellite.IsVisible = false;
                drawlayout.IsVisible = true;
            }
            else
            {
                customMap.MapType = MapType.Street;
                lblMapType.Text = "Satellite";
                imgMap.IsVisible = false;
                imgSatellite.IsVisible = true;
                drawlayout.IsVisible = true;
            }
        }
        /// <summary>
        /// The search is centred on the stored Settings coordinates with a radius from
        /// Utility.mileRadiusKM(5). The map then moves to the device position, which may differ
        /// from the search centre.
        /// </summary>
        async void Handle_NearBy_Tapped(object sender, EventArgs e)
        {
            await _forSaleViewModel.AzurePropertySearchLatLong(Settings.Latitude, Settings.Longitude, Utility.mileRadiusKM(5));
            var position = await GetCurrentPosition();
            if (position != null)
            {
                customMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(position.Latitude, position.Longitude), Distance.FromMiles(1)));
            }
            ClearDrawData();
        }
        /// <summary>
        /// The last known location is tried first. If there is none and geolocation is unavailable
        /// or disabled, null is returned. Otherwise a fresh fix is requested with a 20-second
        /// timeout. Any exception is logged, and whatever position was obtained, possibly null, is
        /// returned.
        /// </summary>
        public async System.Threading.Tasks.Task<Plugin.Geolocator.Abstractions.Position> GetCurrentPosition()
        {
            Plugin.Geolocator.Abstractions.Position position = null;
            try
            {
                var locator = CrossGeolocator.Current;
                // In the Geolocator plugin, DesiredAccuracy is given in metres.
                locator.DesiredAccuracy = 100;

                position = await locator.GetLastKnownLocationAsync();

                if (position != null)
                {
                    return position;
                }

                if (!locator.IsGeolocationAvailable || !locator.IsGeolocationEnabled)
                {
                    return null;
                }

                position = await locator.GetPositionAsync(TimeSpan.FromSeconds(20));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return position;
        }
        /// <summary>
        /// Resets the same draw UI as OnDisappearing and also discards the stored drawn area, so
        /// OnAppearing will not restore it. Exceptions are logged and not thrown.
        /// </summary>
        public void ClearDrawData()
        {
            try
            {
                mapOverlay.IsVisible = false;
                customMap.ClearOverlayViews();
                mapOverlay.DrawFinished = true;
                customMap.HasZoomEnabled = true;
                customMap.HasScrollEnabled = true;
                lblDraw.Text = "Draw";
                imgDraw.Source = "ic_draw.png";
                Settings.SelectedDrawData = null;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
	}
}
