/*
 * Loads the signed-in agent's clients once, fills a bindable list for the client screen, and
 * filters that list as search text changes. ClientsList is what the view shows. FilterList keeps
 * the full set: each search replaces ClientsList with a filtered copy, and clearing the text puts
 * the full collection back. It also supplies tab data and button sizes, and offers a way to fetch
 * a client's property.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class AgentClientsViewModel : BaseViewModel
    {
        private ObservableCollection<HomeValueListItem> _clientsList;
        /// <summary>
        /// Keeps a reference to the unfiltered collection so that searches always start from the
        /// full client set.
        /// </summary>
        private ObservableCollection<HomeValueListItem> FilterList { get; set; }
        string _searchText;
        string _pageTitle;
        ObservableCollection<BottomTabModel> _tabData;
        IProspectClient ProspectClient = DependencyService.Get<IProspectClient>();
        IPropertyService PropertyService = DependencyService.Get<IPropertyService>();
        public AgentClientsViewModel()
        {
            PageTitle = AppResources.LocalizationResources.clientlist;
            ClientsList = new ObservableCollection<HomeValueListItem>();
            // GetAgentData is async void and returns at its first await. FilterList is assigned
            // the same collection object, so clients added later appear in both.
            GetAgentData();
            FilterList = ClientsList;
            TabData = BottomTabNavigation.GetTabData(false);
        }
        public async Task GetPropertyByAgentId(string agentId)
        {
            // Passes the property Id from Settings.ActivityByRoleModel, or null when that model is
            // absent, and discards the result.
            await PropertyService.GetPropertyByUserId(agentId, Settings.ActivityByRoleModel?.PropertyId, true);
        }
        async void GetAgentData()
        {
            var result = await ProspectClient.GetAgentClients(Settings.LoggedInUserId);
            if (result.Status == ServiceStatus.Success)
            {
                if (result?.Result != null)
                {
                    for (int i = 0; i < result.Result.Count; i++)
                    {

                        var userdata = result.Result[i];
                        ClientsList.Add(new HomeValueListItem
                        {
                            Address = userdata.Address?.StreetAddress,
                            City = userdata.Address?.City,
                            Name = $"{userdata.FirstName} {userdata.LastName}",
                            Email = userdata.Contact?.Email,
                            Phone = Utility.FormatPhoneNumber(userdata.Contact?.Phone, "###-###-####"),
                            Id = userdata.UserId,
                            ListingId = userdata.ListingId,
                            PropertyId = userdata.PropertyId,
                            Image= userdata.PhotoUrl !=null ? userdata.PhotoUrl: "no_profile_gray.png",
                            IsVisibleBuyer = (string.IsNullOrEmpty(userdata.UserRole) || !userdata.UserRole.Contains("BUYER")) ? false : true,
                            IsVisibleSeller = (string.IsNullOrEmpty(userdata.UserRole) || !userdata.UserRole.Contains("SELLER")) ? false : true,
                            UserRole = userdata.UserRole
                        });
                    }
                }
            }
        }
        public ObservableCollection<HomeValueListItem> ClientsList
        {
            get { return _clientsList; }
            set { _clientsList = value; OnPropertyChanged("ClientsList"); }
        }
        public string SearchText
        {
            get { return _searchText; }
            set { _searchText = value; OnPropertyChanged("SearchText"); SearchData(); }
        }

        /// <summary>
        /// Matching is case-insensitive and checks address, city or name. With an empty FilterList,
        /// a non-empty search leaves the current list unchanged.
        /// </summary>
        private void SearchData()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (FilterList != null && FilterList.Count > 0)
                {
                    var results = FilterList.Where(x => (x.Address != null && x.Address.ToLower().Contains(SearchText.ToLower()))
                    || (x.City != null && x.City.ToLower().Contains(SearchText.ToLower()))
                    || (x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower()))).ToList();
                    ClientsList = new ObservableCollection<HomeValueListItem>(results);
                }
            }
            else
            {
                ClientsList = FilterList;
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; OnPropertyChanged("PageTitle"); }
        }

        /// <summary>
        /// On phones this is a third of the screen width less 45. For example, a width of 375 gives
        /// 125 - 45 = 80.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                return ScreenSize.ScreenWidth/3 - 45;
            }
        }
        public double ButtonCornerRadius
        {
            get
            {
                // Half the size, so each button is drawn as a circle; an 80 size gets a 40 radius.
                return ButtonSize / 2;
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set { _tabData = value; OnPropertyChanged("TabData"); }
        }
    }

}
