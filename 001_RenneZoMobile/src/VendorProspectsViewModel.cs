/*
 * Builds the vendor's prospect list for display and narrows it by a search string. The constructor
 * sets the title and creates an empty list. It then starts an asynchronous fetch for the logged-in
 * user and points FilterList at that same collection, so rows the fetch adds later land in both.
 * Setting SearchText rebuilds ProspectsList from FilterList, while FilterList keeps the full set
 * to restore when the search is cleared. The bottom tab bar is chosen from the parent tab passed
 * in.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using RenneZo.Mobile.AppResources;
using System.Net.Http;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Vendor prospects view model.
    /// </summary>
    public class VendorProspectsViewModel : BaseViewModel
    {
        #region Private Variables
        string pageTitle;
        ObservableCollection<HomeValueListItem> _prospectsList;
        string searchText;
        ObservableCollection<BottomTabModel> tabData;
        /// <summary>
        /// Resolved once, when the instance is created, and reused by the fetch.
        /// </summary>
        IProspectClient ProspectClient = DependencyService.Get<IProspectClient>();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="VendorProspectsViewModel"/> class.
        /// </summary>
        public VendorProspectsViewModel(ParentTab parentTab = ParentTab.None)
        {
            PageTitle = LocalizationResources.vendorprospectheader;
            ProspectsList = new ObservableCollection<HomeValueListItem>();
            // Not awaited: the constructor returns before any prospect arrives, and rows are
            // appended to the collection as the call completes.
            GetAgentData();
            // Shares the instance rather than copying it, which is why FilterList still sees the
            // rows GetAgentData adds after this line runs.
            FilterList = ProspectsList;
            if (parentTab != ParentTab.None)
            {
                TabData = BottomTabNavigation.GetSubTabData(parentTab);
            }
            else
            {
                TabData = BottomTabNavigation.GetTabData();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Maps each prospect returned for the logged-in user to a list row; a null result leaves
        /// the list empty. Name joins first and last name with a space, and the phone is formatted
        /// to a three-three-four digit pattern. A missing photo falls back to a bundled grey
        /// placeholder.
        /// </summary>
        async void GetAgentData()
        {

            var result = await this.ProspectClient.GetVendorProspects(Settings.LoggedInUserId);
            if (result != null)
            {
                for (var i = 0; i < result.Count; i++)
                {
                    var userData = result[i];
                    ProspectsList.Add(new HomeValueListItem()
                    {
                        Address = userData.Address?.StreetAddress,
                        City = userData.Address?.City,
                        Name = userData.FirstName + " " + userData.LastName,
                        ListingId = userData.ListingId,
                        PropertyId = userData.PropertyId,
                        Email = userData.Contact?.Email,
                        Phone = Utility.FormatPhoneNumber(userData.Contact?.Phone, "###-###-####"),
                        Id = userData.UserId,
                        Image = (userData.PhotoUrl != null ? userData.PhotoUrl : "no_profile_gray.png"),
                        UserRole = userData.UserRole
                    });
                }
            }
        }
        #endregion

        #region Public Variable
        public ObservableCollection<HomeValueListItem> ProspectsList
        {
            get
            {
                return _prospectsList;
            }
            set
            {
                _prospectsList = value;
                OnPropertyChanged("ProspectsList");
            }
        }
        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                searchText = value;
                OnPropertyChanged("SearchText");
                SearchData();
            }
        }
        ObservableCollection<HomeValueListItem> FilterList { get; set; }
        #endregion
        #region Private/Public Methods
        /// <summary>
        /// Filters by case-insensitive substring match on address, city or name, and assigns a new
        /// collection to ProspectsList so the binding is notified. With search text set but
        /// FilterList null or empty, ProspectsList is left as it was. Clearing the text restores
        /// the full FilterList instance.
        /// </summary>
        void SearchData()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (FilterList != null && FilterList.Count > 0)
                {
                    var data = FilterList.Where(x => (x.Address != null && x.Address.ToLower().Contains(SearchText.ToLower())) ||
                    (x.City != null && x.City.ToLower().Contains(SearchText.ToLower())) ||
                     (x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower()))).ToList();
                    ProspectsList = new ObservableCollection<HomeValueListItem>(data);
                }
            }
            else
            {
                ProspectsList = FilterList;
            }

        }


        #endregion
        public string PageTitle
        {
            get
            {
                return pageTitle;
            }
            set
            {
                pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get
            {
                return tabData;
            }
            set
            {
                tabData = value;
                OnPropertyChanged("TabData");
            }
        }

        public double ButtonSize
        {
            get
            {
                // Tablets use a fixed 160; elsewhere it is a third of the screen width minus 45,
                // so a 375-wide screen gives 125 - 45 = 80.
                return Device.Idiom == TargetIdiom.Tablet ? 160 : ScreenSize.ScreenWidth / 3 - 45;
            }
        }
        public double ButtonCornerRadius
        {
            get
            {
                // Half the size, so a square button of 80 gets radius 40 and renders as a circle.
                return ButtonSize / 2;
            }
        }
    }
}
