/*
 * Lists the clients of the signed-in vendor and filters them by a search box. The constructor
 * starts an asynchronous load that fills ClientsList from IProspectClient and keeps FilterList
 * pointing at that same collection as the unfiltered source. Each change to SearchText rebuilds
 * ClientsList from FilterList, or restores FilterList when the text is empty. ButtonSize and
 * ButtonCornerRadius size round buttons from the screen width.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class VendorClientsViewModel : BaseViewModel
    {
        ObservableCollection<HomeValueListItem> _clientsList;
        string _searchText;
        private string _pageTitle;
        /// <summary>
        /// Holds the full client list. Searches always filter this list, not the previous result,
        /// so deleting characters widens the results again.
        /// </summary>
        ObservableCollection<HomeValueListItem> FilterList { get; set; }
        ObservableCollection<BottomTabModel> _tabData;
        IProspectClient ProspectClient = DependencyService.Get<IProspectClient>();

        public VendorClientsViewModel()
        {
            PageTitle = LocalizationResources.myclients;
            ClientsList = new ObservableCollection<HomeValueListItem>();
            // GetAgentData returns at its first await, so the next line runs before any clients
            // arrive. Because FilterList gets the same collection instance, items added later
            // appear in both.
            GetAgentData();
            FilterList = ClientsList;
            TabData = BottomTabNavigation.GetTabData();
        }

        /// <summary>
        /// Each service record becomes one HomeValueListItem, and a null result leaves the list
        /// empty. Name joins first and last names with a space, so a missing first name gives "
        /// Smith".
        /// </summary>
        async void GetAgentData()
        {
            var serviceData = await ProspectClient.GetVendorClients(Settings.LoggedInUserId);
            if (serviceData != null)
            {
                for (int i = 0; i < serviceData.Count; i++)
                {
                    var item = serviceData[i];
                    // A missing photo falls back to a bundled placeholder image. The phone number
                    // is reformatted to the ###-###-#### pattern by Utility.FormatPhoneNumber.
                    ClientsList.Add(new HomeValueListItem
                    {
                        Address = item.Address?.StreetAddress,
                        City = item.Address?.City,
                        Name = item.FirstName + " " + item.LastName,
                        ListingId =  item.ListingId,
                        PropertyId = item.PropertyId,
                        Email = item.Contact?.Email,
                        Phone =Utility.FormatPhoneNumber(item.Contact?.Phone,"###-###-####"),
                        Id = item.UserId,
                        Image = item.PhotoUrl !=null? item.PhotoUrl:"no_profile_gray.png",
                        UserRole = item.UserRole
                    });
                }
            }
        }
        public ObservableCollection<HomeValueListItem> ClientsList
        {
            get { return _clientsList; }
            set
            {
                _clientsList = value;
                OnPropertyChanged(nameof(ClientsList));
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                SearchData();
            }
        }

        /// <summary>
        /// Matching is a case-insensitive substring test on address, city or name, skipping null
        /// fields; for example "spr" matches the city "Springfield". When FilterList is empty, a
        /// non-empty search leaves ClientsList unchanged.
        /// </summary>
        private void SearchData()
        {
                if (!string.IsNullOrEmpty(SearchText))
            {
                if (FilterList != null && FilterList.Count > 0)
                {
                    var list = FilterList.Where(x => (x.Address != null && x.Address.ToLower().Contains(SearchText.ToLower())) || (x.City != null && x.City.ToLower().Contains(SearchText.ToLower())) || (x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower()))).ToList();
                    ClientsList = new ObservableCollection<HomeValueListItem>(list);
                }
            }
            else
            {
                ClientsList = FilterList;
            }
        }

        #region Public Properties

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set
            {
                _tabData = value;
                OnPropertyChanged(nameof(TabData));
            }
        }

        /// <summary>
        /// On phones the size is a third of the screen width less 45, so a width of 375 gives 80.
        /// Tablets use a fixed 160.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                return ScreenSize.ScreenWidth / 3 - 45;
            }
        }

        /// <summary>
        /// Half the size, so a square button with this radius is drawn as a circle: a size of 80
        /// gives 40.
        /// </summary>
        public double ButtonCornerRadius
        {
            get { return ButtonSize / 2; }
        }
        #endregion
    };
}
