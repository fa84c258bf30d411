/*
 * Builds the property value screen. The constructor creates the shared tab models and the three
 * carousel pages, chooses the bottom tabs, and then resolves which property to show.
 * GetPropertyDetails sets the subtitle and also writes Configuration.ExternalPropertyId as a side
 * effect. Setting SearchText filters VerificationTab.FilterList into VerificationList by address
 * or name.
 */
using System.Collections.ObjectModel;
using System.Linq;

using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Property value screen. The first two carousel pages share one ValueTabModel, and the second
    /// is flagged as the comparables page; the third is the agents' verification page.
    /// </summary>
    public class HomeValueViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _pageSubTitle;
        private string _searchText;
        public ValueTabModel ValueTab;
        public VerificationTabModel VerificationTab;
        public ObservableCollection<HomeValueCarouselModel> listData;

        private ObservableCollection<BottomTabModel> _tabData;

        public HomeValueViewModel(ParentTab parentTab = ParentTab.None)
        {
            PageTitle = Mobile.AppResources.LocalizationResources.propertyValue;

            ValueTab = new ValueTabModel();
            VerificationTab = new VerificationTabModel();

            listData = new ObservableCollection<HomeValueCarouselModel>
            {
                new HomeValueCarouselModel
                {
                    IsComparableTab = false,
                    ValueTab = ValueTab
                },
                new HomeValueCarouselModel
                {
                    IsComparableTab = true,
                    ValueTab = ValueTab
                },
                new HomeValueCarouselModel
                {
                    VerificationTab = VerificationTab
                }
            };

            // The seller's My home value page shows the SELLER top set (Details, Value, Home
            // services, Listing, Manage offers), with Value at the same position as in My home.
            if (parentTab == ParentTab.None || parentTab == ParentTab.MyHome)
            {
                if (Settings.SelectedRole == Models.Roles.AGENT)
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
                // Any other parent tab gets that tab's sub tabs.
                TabData = BottomTabNavigation.GetSubTabData(parentTab);
            }

            // Runs last, after the tab models exist, so the subtitle is set during construction.
            GetPropertyDetails();
        }

        /// <summary>
        /// Source precedence starts with PropertyDetail. A non-null PropertyDetailSearch replaces
        /// it, and an AGENT role model replaces both with PropertyDetail_Agent. When that agent
        /// value is null, nothing is updated, even if the other two were set.
        /// </summary>
        public void GetPropertyDetails()
        {
            try
            {
                var addressDetails = Settings.PropertyDetail;
                if (Settings.PropertyDetailSearch != null)
                {
                    addressDetails = Settings.PropertyDetailSearch;
                }

                if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
                {
                    addressDetails = Settings.PropertyDetail_Agent;
                }

                if (addressDetails != null)
                {
                    // Writes the shared Configuration value, so building this view model changes
                    // it for other code.
                    Configuration.ExternalPropertyId = addressDetails.ExternalPropertyId;

                    // Formats street, a newline, then city, state and zip joined by bare commas.
                    // Null parts become empty, leaving stray commas.
                    PageSubTitle = $"{addressDetails.Address?.StreetAddress}" +
                        $"{System.Environment.NewLine}" +
                        $"{addressDetails.Address?.City},{addressDetails.Address?.StateProvince},{addressDetails.Address?.ZipCode5}";
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        public string PageTitle
        {
            set
            {
                SetProperty(ref _pageTitle, value, "PageTitle");
            }
            get
            {
                return _pageTitle;
            }
        }

        public string PageSubTitle
        {
            set
            {
                SetProperty(ref _pageSubTitle, value, "PageSubTitle");
            }
            get
            {
                return _pageSubTitle;
            }
        }

        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160.0;
                }
                else
                {
                    return (ScreenSize.ScreenWidth / 3) - 45;
                }
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2.0;
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
            get
            {
                return _tabData;
            }
        }

        public string SearchText
        {
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
                // Every change re-runs the filter immediately.
                SearchData();
            }
            get
            {
                return _searchText;
            }
        }

        /// <summary>
        /// The match is case-insensitive through ToLower and Contains on address or name; "ab"
        /// keeps an item named "Cab". Non-empty text with a null or empty FilterList leaves
        /// VerificationList unchanged. Empty text assigns the FilterList object itself back, not a
        /// copy.
        /// </summary>
        void SearchData()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (VerificationTab.FilterList != null && VerificationTab.FilterList.Count > 0)
                {
                    var list = VerificationTab.FilterList.Where(x => 
                        (x.Address != null && x.Address.ToLower().Contains(SearchText.ToLower())) 
                        || (x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower()))).ToList();
                    VerificationTab.VerificationList = new ObservableCollection<HomeValueListItem>(list);
                }

            }
            else
            {
                VerificationTab.VerificationList = VerificationTab.FilterList;
            }
        }
    }
}
