/*
 * Code-behind for a for-sale listing page whose handlers all read and change a shared
 * ForSaleViewModel. It shows or hides azureGrid, the suggestion list, when the view model raises
 * UpdateAzureList, when search focus changes and when a suggestion is picked. Tapping a listing
 * opens ForSaleViewListingPage. The heart and remove images call FavoritesService or
 * PropertyFilterService. ClickedOnFilter is reset in OnAppearing and set by the filter icon, and
 * OnDisappearing checks it to decide whether Settings.SeletedPropertyFilter is cleared.
 */
using RenneZo.Mobile.AppResources;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class ForSaleListPage : CustomPage
    {

        ForSaleViewModel _forSaleViewModel;

        /// <summary>
        /// These are resolved from DependencyService when the fields initialize, before the
        /// constructor body runs.
        /// </summary>
        IFavoritesService FavoritesService = DependencyService.Get<IFavoritesService>();
        IHomeDetailsService HomeDetailService = DependencyService.Get<IHomeDetailsService>();
        IPropertyFilterService PropertyFilterService = DependencyService.Get<IPropertyFilterService>();

        public ForSaleListPage(ForSaleViewModel forSaleViewModel, string selectedRole = "")
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            _forSaleViewModel = forSaleViewModel;
            BindingContext = _forSaleViewModel;

            // The default is an empty string. Handle_ItemTapped later compares this value with
            // "Agent".
            _forSaleViewModel.SelectedRole = selectedRole;

            _forSaleViewModel.IsVisibleMapPage = false;

            SlideMenu = new SellerSlidingPanel();

            // The grid stays hidden until UpdateAzureList, a focus change or a selection shows it
            // again.
            this.azureGrid.IsVisible = false;

            // Removing the handler before adding it keeps this page instance subscribed no more
            // than once.
            _forSaleViewModel.UpdateAzureList -= _forSaleViewModel_UpdateAzureList;
            _forSaleViewModel.UpdateAzureList += _forSaleViewModel_UpdateAzureList;

            // This flag stops OnDisappearing from clearing the selected filter when the page is
            // left through the filter icon.
            _forSaleViewModel.FilterIconClicked += () => { _forSaleViewModel.ClickedOnFilter  =true; };

            searchNavigationView.SearchFocusChanged += SearchNavigationView_SearchFocusChanged;

            if (Settings.SelectedRole == Models.Roles.AGENT)
            {
                this.bottomView.SelectedPosition = 0;
            }
            else if (Settings.SelectedRole == Models.Roles.BUYER)
            {
                this.bottomView.SelectedPosition = 0;
            }
        }

        /// <summary>
        /// Checks run in order. Selected suggestion text hides the grid, then the argument
        /// "FilterClick" hides it, and otherwise the grid shows only if AzureListings is non-empty.
        /// For example, with a null argument, empty selected text and three listings, the grid is
        /// shown.
        /// </summary>
        void _forSaleViewModel_UpdateAzureList(string obj)
        {

            if (!string.IsNullOrEmpty(_forSaleViewModel.AzureItemSeletectedText))
            {
                this.azureGrid.IsVisible = false;
            }
            else if (!string.IsNullOrEmpty(obj) && obj.Equals("FilterClick"))
            {
                this.azureGrid.IsVisible = false;
            }
            else
            {
                if (_forSaleViewModel.AzureListings.Count > 0)
                {
                    this.azureGrid.IsVisible = true;
                }
                else
                {
                    this.azureGrid.IsVisible = false;
                }
            }
        }

        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var isAgent = false;

            // A null SelectedItem, such as after the reset below, skips the whole handler.
            if (listHome.SelectedItem != null)
            {
                var selectedItem = e.Item as ForSaleListItem;

                if (!string.IsNullOrEmpty(selectedItem.MainPicUrl))
                {
                    if (selectedItem.PhotoUrls == null)
                        selectedItem.PhotoUrls = new List<string>();

                    // This puts the main picture first only when it is missing. With MainPicUrl
                    // "a" and PhotoUrls ["b"], the result is ["a","b"]. If "a" is already at index
                    // 2, nothing moves.
                    if (selectedItem.PhotoUrls.FirstOrDefault(x => x.Equals(selectedItem.MainPicUrl)) == null)
                        selectedItem.PhotoUrls.Insert(0, selectedItem.MainPicUrl);
                }

                
               // The comparison is exact and case-sensitive, so only "Agent" opens the page in
               // agent mode.
               if (_forSaleViewModel.SelectedRole == "Agent")
                {
                    isAgent = true;
                }

                Application.Current.MainPage.Navigation.PushAsync(new ForSaleViewListingPage(selectedItem, isAgent));
                // Clearing the selection lets the same row be tapped again.
                listHome.SelectedItem = null;
            }
        }


        /// <summary>
        /// This toggles the favorite state, and it needs both an internet connection and a login.
        /// </summary>
        async void Handle_Tapped_AddFavorite(object sender, EventArgs e)
        {
            if (!Utility.IsInternetAvailable())
                return;

            if (Settings.IsLoggedIn)
            {
                var imgHeart = sender as Image;
                // The heart image's ClassId carries the Id of the list item.
                var listItem = _forSaleViewModel.HomeListItems.FirstOrDefault(x => x.Id.Equals(imgHeart.ClassId));

                Favorites favouriteItem = new Favorites();
                // For an item that is already a favorite, its FavoriteId is sent with IsDeleted
                // true. Otherwise an empty Id is sent with IsDeleted false.
                favouriteItem.Id = listItem.IsFavorite ? listItem.FavoriteId : string.Empty;
                favouriteItem.ListingId = listItem.ListingId;
                favouriteItem.PropertyId = listItem.PropertyId;
                favouriteItem.ExternalListingId = listItem.ExternalListingId;
                favouriteItem.IsDeleted = listItem.IsFavorite;

                favouriteItem.UserId = Settings.ActivityByRoleModel.OwnerId;
                favouriteItem.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                favouriteItem.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();

                favouriteItem.ActivityDate = DateTime.UtcNow;

                var response = await FavoritesService.SaveFavourite(favouriteItem);
                // A null response counts as failure and shows an alert. Local state changes only
                // on success.
                if (response != null)
                {
                    if (listItem != null)
                    {
                        listItem.IsFavorite = !listItem.IsFavorite;
                        listItem.FavoriteId = response.Id;
                    }

                    // The whole AzureListing table is read, and the first row with the same
                    // PropertyId is updated so the cached flag matches the server's IsDeleted.
                    AzureListing azureListing = SQLClient<AzureListing>.Instance.GetAll().FirstOrDefault(x => x.PropertyId == response.PropertyId);
                    if (azureListing != null)
                    {
                        azureListing.FavoriteId = response.Id;
                        azureListing.IsFavorite = !response.IsDeleted;
                        SQLClient<AzureListing>.Instance.Update(azureListing);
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

        async void Handle_Tapped_Remove(object sender, EventArgs e)
        {
            var imgRemove = sender as Image;
            // The matched item is removed from HomeListItems once the service call completes, and
            // the connectivity check comes only after a match is found.
            var listItem = _forSaleViewModel.HomeListItems.FirstOrDefault(x => x.Id.Equals(imgRemove.ClassId));

            if (listItem != null)
            {
                if (!Utility.IsInternetAvailable())
                    return;

                await PropertyFilterService.RemovePropertyFromFilter(Settings.LoggedInUserId, listItem.PropertyId, listItem.ExternalPropertyId);
                _forSaleViewModel.HomeListItems.Remove(listItem);
            }
        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null at the end raises this handler again, and this early
            // return ends that second call.
            if (e.SelectedItem == null)
                return;

            azureGrid.IsVisible = false;

            var selectedItem = e.SelectedItem as AzureListing;

            if (selectedItem != null && !string.IsNullOrEmpty(selectedItem.Id))
            {
                _forSaleViewModel.AzureItemClick(selectedItem);

                // The suggestion text is copied only when exactly one result remains and its Id
                // matches. The non-empty AzureItemSeletectedText then keeps later UpdateAzureList
                // calls from showing the grid.
                if (_forSaleViewModel.HomeListItems.Count == 1)
                {
                    var homeItem = _forSaleViewModel.HomeListItems.FirstOrDefault(x => x.Id == selectedItem.Id);
                    if (homeItem != null)
                    {
                        _forSaleViewModel.AzureItemSeletectedText = homeItem.SearchResult;
                        _forSaleViewModel.SearchText = homeItem.SearchResult;
                        azureGrid.IsVisible = false;
                    }
                }
            }

            ((ListView)sender).SelectedItem = null;
        }

        async void SearchNavigationView_SearchFocusChanged(FocusEventArgs e)
        {
            // When focus arrives with empty text, a search runs with that empty text. In every
            // other case, gaining or losing focus, the grid follows AzureListings.Count.
            if (e.IsFocused && string.IsNullOrEmpty(_forSaleViewModel.SearchText))
            {
                await _forSaleViewModel.AzurePropertySearch(_forSaleViewModel.SearchText);
            }
            else
            {
                if (_forSaleViewModel.AzureListings.Count > 0)
                    this.azureGrid.IsVisible = true;
                else
                    this.azureGrid.IsVisible = false;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The flag is reset on each appearance, so only a filter click made during this visit
            // keeps the filter.
            _forSaleViewModel.ClickedOnFilter = false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Leaving the page any other way clears the stored filter.
            if(!_forSaleViewModel.ClickedOnFilter)
            {
                Settings.SeletedPropertyFilter = null;
            }
           
        }
    }

}
