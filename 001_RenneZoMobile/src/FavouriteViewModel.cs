/*
 * Holds the user's favourite listings for a grid page, the bottom tab set for that page, and a
 * text filter over the listings. GetFavouriteData fetches favourites, maps each one to a
 * ForSaleListItem and stores the same collection in both FavouriteListItem and FilterList, so
 * FilterList keeps the unfiltered set. Setting SearchText rebuilds FavouriteListItem from
 * FilterList, or restores FilterList when the text is empty. Button sizes come from the device
 * idiom and the screen width.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using RenneZo.Mobile.AppResources;
using static RenneZo.Mobile.AppResources.LocalizationResources;
using RenneZo.Models;
using System;

namespace RenneZo.Mobile
{
    public class FavouriteViewModel : BaseViewModel
    {
        #region Private Properties
        string _pageTitle;
        /// <summary>
        /// Full, unfiltered favourites. SearchData reads from it but never changes it; only the
        /// constructor and GetFavouriteData replace it.
        /// </summary>
        private ObservableCollection<ForSaleListItem> FilterList { get; set; }
        private IFavoritesService FavoritesService = DependencyService.Get<IFavoritesService>();
        string _searchText, _addressCityZip;
        bool _isEditVisible = false;
        ObservableCollection<ForSaleListItem> _favouriteListItem;
        ObservableCollection<BottomTabModel> _tabData;
        #endregion

        #region Constructor
        public FavouriteViewModel(ParentTab parentTab = ParentTab.None)
        {
            PageTitle = LocalizationResources.favourite;
            FavouriteListItem = new ObservableCollection<ForSaleListItem>();
            FilterList = FavouriteListItem;
            // With no parent tab the main tab set is used, with the flag true only for an agent
            // whose sub-agent activity role is buyer; with a parent tab, the sub-tab set for that
            // parent is used.
            if (parentTab == ParentTab.None)
            {
                if (Settings.SelectedRole == Roles.AGENT)
                {
                    if (Settings.ActivityByRoleModel?.SubAgentActivityByRole == Roles.BUYER)
                    {
                        TabData = BottomTabNavigation.GetTabData(true);
                    }
                    else
                    {
                        TabData = BottomTabNavigation.GetTabData(false);
                    }
                }
                else
                {
                    TabData = BottomTabNavigation.GetTabData(false);
                }
            }
            else
            {
                TabData = BottomTabNavigation.GetSubTabData(parentTab);
            }
        }
        #endregion

        #region Public Methods
        public async void GetFavouriteData()
        {
            string favoriteUserId = Settings.LoggedInUserId;
            // When acting in the agent role, favourites are loaded for the owner being acted for
            // instead of for the logged-in user.
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                favoriteUserId = Settings.ActivityByRoleModel.OwnerId;
            var favlist = await FavoritesService.GetFavourites(favoriteUserId);

            // A null reply leaves the current list and the filter source untouched.
            if (favlist != null)
            {
                List<ForSaleListItem> forSaleListItems = new List<ForSaleListItem>();
                for (int i = 0; i < favlist.Count; i++)
                {
                    // Missing photos fall back to Home.png, and missing bedroom, bath or
                    // square-foot values fall back to 0. The price gets the money unit as a
                    // prefix. The address puts the street on its own line: street S, city C, state
                    // T and zip Z give S, a line break, then C,T,Z.
                    forSaleListItems.Add(new ForSaleListItem
                    {
                        Id = favlist[i].Id,
                        Image = favlist[i].PhotosUrls != null && favlist[i].PhotosUrls.Count > 0 ? favlist[i].PhotosUrls[0] : "Home.png",
                        Items = string.Format(carouselItemValue, !string.IsNullOrEmpty(favlist[i].BedRooms) ? favlist[i].BedRooms : "0", !string.IsNullOrEmpty(favlist[i].Baths) ? favlist[i].Baths : "0", !string.IsNullOrEmpty(favlist[i].FinishedSqFt) ? Utility.FormatOthers(favlist[i].FinishedSqFt) : "0"),
                        IsFavorite = favlist[i].IsFavorite,
                        Address = string.Format("{0}{4}{1},{2},{3}", favlist[i].Address?.StreetAddress, favlist[i].Address?.City, favlist[i].Address?.StateProvince, favlist[i].Address?.ZipCode5, Environment.NewLine),
                        Description = favlist[i].AdditionalInfo != null ? favlist[i].AdditionalInfo : string.Empty,
                        Money = $"{moneyUnit}{Utility.FormatPrice(favlist[i].Price.ToString(), false)}",
                        UserName = favlist[i].AgentDetails != null && favlist[i].AgentDetails.Count != 0 ? favlist[i].AgentDetails[0].Name : string.Empty,
                        ListingId = favlist[i].ListingId,
                        ExternalListingId = favlist[i].ExternalListingId,
                        PropertyId = favlist[i].PropertyId,
                    });
                }
                // Both properties point at one new collection. An existing SearchText is not
                // reapplied here, so the grid shows the full new set until the text changes again.
                FavouriteListItem = new ObservableCollection<ForSaleListItem>(forSaleListItems);
                FilterList = FavouriteListItem;
            }
        }
        #endregion

        #region Public Properties
        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get => _tabData;
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
        }

        public ObservableCollection<ForSaleListItem> FavouriteListItem
        {
            get => _favouriteListItem;
            set
            {
                _favouriteListItem = value;
                OnPropertyChanged("FavouriteListItem");
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
                SearchData();
            }
        }

        /// <summary>
        /// Matches the text as a case-insensitive substring of Address, City or Zip, skipping null
        /// fields. Results go into a new collection so FilterList stays whole. If there is search
        /// text but FilterList is null or empty, the displayed list is left as it is.
        /// </summary>
        private void SearchData()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (FilterList != null && FilterList.Count > 0)
                {
                    var listItem = FilterList.Where(x => (x.Address != null && x.Address.ToLower().Contains(SearchText.ToLower())) || (x.City != null && x.City.ToLower().Contains(SearchText.ToLower())) || (x.Zip != null && x.Zip.ToLower().Contains(SearchText.ToLower()))).ToList();
                    FavouriteListItem = new ObservableCollection<ForSaleListItem>(listItem);
                }
            }
            else
            {
                FavouriteListItem = FilterList;
            }
        }

        public double LayoutSize
        {
            get
            {
                return ButtonSize + 70;
            }
        }

        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                else
                {
                    // Phones use a third of the screen width less 60: a 360-wide screen gives 360
                    // / 3 - 60 = 60, which makes LayoutSize 130 and the corner radius 30.
                    return (ScreenSize.ScreenWidth / 3) - 60.0;
                }
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                // Half the size, so a square button of ButtonSize renders as a circle.
                return ButtonSize / 2.0;
            }
        }
        #endregion
    }
}
