/*
 * Lists the logged-in agent's prospects and filters them by search text. The constructor creates
 * ProspectList, starts the asynchronous load that appends to it, and keeps the same instance in
 * FilterList as the unfiltered source. Setting SearchText replaces ProspectList with either a
 * filtered copy or that source.
 */
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class AgentProspectsViewModel : BaseViewModel
    {
        private ObservableCollection<HomeValueListItem> _prospectList;
        private string _searchText;
        private string _pageTitle;
        private ObservableCollection<HomeValueListItem> FilterList { get; set; }
        private ObservableCollection<BottomTabModel> _tabData;

        #region Constants
        // Service clients
        IProspectClient ProspectClient = DependencyService.Get<IProspectClient>();
        #endregion
        public AgentProspectsViewModel()
        {
            PageTitle = LocalizationResources.prospectlist;
            ProspectList = new ObservableCollection<HomeValueListItem>();
            GetAgentData();
            // FilterList refers to the same collection that GetAgentData fills, so prospects
            // loaded after the constructor returns also appear in the unfiltered source.
            FilterList = ProspectList;
            TabData = BottomTabNavigation.GetTabData(false);
        }
        /// <summary>
        /// Async void: appends one HomeValueListItem per prospect to whatever ProspectList holds
        /// when each item is added, and a null result adds nothing. Name joins first and last name
        /// with a space. The phone is formatted with the ###-###-#### pattern, and a missing photo
        /// URL uses the gray placeholder.
        /// </summary>
        private async void GetAgentData()
        {
            var prospects = await ProspectClient.GetAgentProspects(Settings.LoggedInUserId);
            if (prospects!=null)
            {
                for (int i = 0; i < prospects.Count; i++)
                {
                    var prospect = prospects[i];
                    ProspectList.Add(new HomeValueListItem
                    {
                        Address = prospect.Address?.StreetAddress,
                        City = prospect.Address?.City,
                        Name = prospect.FirstName + " " + prospect.LastName,
                        ListingId = prospect.ListingId,
                        PropertyId = prospect.PropertyId,
                        Email = prospect.Contact?.Email,
                        Phone = Utility.FormatPhoneNumber(prospect.Contact?.Phone, "###-###-####"),
                        Id = prospect.UserId,
                        Image = prospect.PhotoUrl != null ? prospect.PhotoUrl : "no_profile_gray.png",
                        UserRole = prospect.UserRole
                    });

                }
            }
        }
        public ObservableCollection<HomeValueListItem> ProspectList
        {
            get { return _prospectList; }
            set
            {
                _prospectList = value;
                OnPropertyChanged("ProspectList");
            }
        }
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                SearchData();

            }
        }
        /// <summary>
        /// Non-empty text keeps the items whose Address, City or Name contains it
        /// case-insensitively, so "oak" matches "12 Oak St", and publishes them as a new
        /// collection. If FilterList is null or empty, ProspectList is left as it is. Empty or null
        /// text restores the unfiltered FilterList instance.
        /// </summary>
        private void SearchData()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (FilterList != null && FilterList.Count > 0)
                {
                    var listItems = FilterList.Where(x =>
                        (x.Address != null && x.Address.ToLower().Contains(SearchText.ToLower())) ||
                        (x.City != null && x.City.ToLower().Contains(SearchText.ToLower())) ||
                        (x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower()))).ToList();

                    ProspectList = new ObservableCollection<HomeValueListItem>(listItems);
                }
            }
            else
            {
                ProspectList = FilterList;
            }
        }
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }
        /// <summary>
        /// 160 on tablets; otherwise a third of the screen width minus 45, which gives 80 for a
        /// width of 375.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                return (ScreenSize.ScreenWidth / 3) - 45;
            }
        }
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
        }

    }
}
