/*
 * Shows the user's favourite listings on a page bound to a FavouriteViewModel, and reloads them
 * each time the page appears. Tapping a row opens that listing's detail page. Tapping a favourite
 * toggle flips the item's flag and sends a matching Favorites record through the IFavoritesService
 * that DependencyService supplies. The constructor creates the view model and the service once,
 * and both handlers share them.
 */
using System;
using System.Linq;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SlideOverKit;
using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Page to show list of favourites.
    /// </summary>
	public partial class FavouritePage : CustomPage, ITapLock
    {
        /// <summary>
        /// This is the page's BindingContext, and both tap handlers read and edit its
        /// FavouriteListItem collection.
        /// </summary>
        private FavouriteViewModel favouriteViewModel;
        private IFavoritesService FavoritesService;
        public TapLockVars TapLockVars { get; set; }
        /// <summary>
        /// Parameterized ParentTab enum.
        /// </summary>
        public FavouritePage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
           
            favouriteViewModel = new FavouriteViewModel(parentTab);
            BindingContext = favouriteViewModel;
            SlideMenu = new SellerSlidingPanel();
            FavoritesService = DependencyService.Get<IFavoritesService>();
            // Highlights the bottom bar entry for the role: agents get position 2 and buyers get
            // 1. Any other role keeps the control's default.
            if (Settings.SelectedRole == Roles.AGENT)
            {
                bottomView.SelectedPosition = 2;
            }
            else if(Settings.SelectedRole == Roles.BUYER)
            {
                bottomView.SelectedPosition = 1;
            }
        }

        /// <summary>
        /// Method called when page is about to show
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Every appearance sets the role to BUYER (an agent keeps the agent role) before the
            // theme is applied, so the theme and later calls see the buyer role.
            if (Settings.SelectedRole != Roles.AGENT)
                Settings.SelectedRole = Roles.BUYER;
            App.SetAppThemeResourse();
            // Favourites are reloaded on every appearance, after the theme has been applied for
            // the role set above.
            favouriteViewModel.GetFavouriteData();
        }

        /// <summary>
        /// Method called when User tap on listItem.
        /// </summary>
		async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The body runs only when the tap lock is acquired. It is released at the end so that
            // later taps can go through.
            if (this.AcquireTapLock())
            {
                if (listfavourite.SelectedItem != null)
                {
                    ForSaleListItem thisListView = e.Item as ForSaleListItem;
                    await Application.Current.MainPage.Navigation.PushAsync(new ForSaleViewListingPage(thisListView, false));
                    // Clearing the selection lets the same row be tapped again to reopen it.
                    listfavourite.SelectedItem = null;
                }
                Console.WriteLine("Tap");
                this.ReleaseTapLock();
            }

        }

        /// <summary>
        /// Handles the tapped favorite.
        /// </summary>
        async void Handle_Tapped_Favorite(object sender, EventArgs e)
        {
            // Without a connection the tap is ignored before anything is toggled, so the list and
            // the server stay unchanged.
            if(!Utility.IsInternetAvailable())
            {
                return;
            }
            if (Settings.IsLoggedIn)
            {
                StackLayout stackLayout = sender as StackLayout;
                // The tapped layout's ClassId carries the favourite's Id, which is used to find
                // its entry in the view model's list.
                string Id = stackLayout.ClassId;
                var list = favouriteViewModel.FavouriteListItem.FirstOrDefault(x => x.Id == Id);
                list.IsFavorite = !list.IsFavorite;
               
                Favorites favorites = new Favorites();
                favorites.Id = list.Id;
                favorites.ListingId = list.ListingId;
                favorites.PropertyId = list.PropertyId;
                favorites.ExternalListingId = list.ExternalListingId;
                // IsDeleted is the inverse of the new flag. For example, an item that was a
                // favourite turns false here and is sent with IsDeleted set to true.
                favorites.IsDeleted = !list.IsFavorite;
                favorites.UserId = Settings.ActivityByRoleModel.OwnerId;
                favorites.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                favorites.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                favorites.ActivityDate = System.DateTime.UtcNow;

                var favouriteResponse = await FavoritesService.SaveFavourite(favorites);
                if (favouriteResponse == null && list.IsFavorite)
                {
                    await DisplayAlert(String.Empty, LocalizationResources.favouriteNotDone, LocalizationResources.ok);
                }
                if (favouriteResponse == null && !list.IsFavorite)
                {
                    await DisplayAlert(String.Empty, LocalizationResources.unfavouriteNotDone, LocalizationResources.ok);
                }
                else
                {
                    var index = favouriteViewModel.FavouriteListItem.IndexOf(list);
                    favouriteViewModel.FavouriteListItem.RemoveAt(index);
                }
            }
            else
            {
                // Users who are not logged in get a message, and nothing is toggled or sent.
                Utility.NonRenneZoUserMsg();
            }
        }

    }
}
