/*
 * Builds the display state for a property details screen from values held in Settings. The
 * constructor fills the listing fields through BindData, sets a default page title, picks the
 * bottom tab set by the selected role, and for agents also shows and fills an agent panel whose
 * title replaces the default. Three methods choose the listing the same way: the agent copy when
 * the role is AGENT, and the general copy otherwise. The image list is then rebuilt with a single
 * entry. The back command clears the stored agent selection before popping the page.
 */
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Every bindable property below raises OnPropertyChanged with a literal name, and that name
    /// must match the property name for bindings to refresh.
    /// </summary>
    public class SellerDetailsViewModel : BaseViewModel
    {
        #region Private Member Variables

        private string _money;
        private string _address;
        private string _items;
        private string _imageCount;
        private string _stateCityZip;
        private string _pageTitle;
        private ObservableCollection<string> _imageList;
        /// <summary>
        /// Agent data sets the agent, seller and buyer flags, and the empty-view flag depends on
        /// whether the chosen listing exists.
        /// </summary>
        private bool _isVisibleAgentView, _isVisibleSeller, _isVisibleBuyer,_isVisibleEmptyView;

        private string _name, _companyName, _agentAddress, _city, _licenceNo, _phone, _email, _image;
        private ObservableCollection<BottomTabModel> _tabData;
        #endregion

        #region public ICommands

        public ICommand BackToClientCommand { get; private set; }

        #endregion

        #region Private Services Objects

        private IHomeValueService HomeValueService { get { return DependencyService.Get<IHomeValueService>(); } }

        #endregion

        #region Constructor

        /// <summary>
        /// parentTab defaults to Sell, so callers that pass nothing get a sub-tab set for LOCKSMITH
        /// and for the fallback roles. Passing ParentTab.None keeps the role's main tabs, or no
        /// tabs at all.
        /// </summary>
        public SellerDetailsViewModel(ParentTab parentTab = ParentTab.Sell)
        {

            BindData();
            BackToClientCommand = new Command(TapOnBackToClientBtn);

            // Set before the role branch so that SetAgentData can overwrite it with an
            // agent-specific title.
            PageTitle = LocalizationResources.sellerDetails;

            if (Settings.SelectedRole == Roles.AGENT)
            {
                IsVisibleAgentView = true;
                SetAgentData();

                // Agents get GetTabData(true), while every non-agent branch that uses main tabs
                // passes false.
                TabData = BottomTabNavigation.GetTabData(true);
            }
            else if (Settings.SelectedRole == Roles.LOCKSMITH)
            {
                // Locksmiths start with the main tabs, and the sub-tab set replaces them whenever
                // a parent tab other than None is given.
                TabData = BottomTabNavigation.GetTabData(false);

                if (parentTab != ParentTab.None)
                {
                    TabData = BottomTabNavigation.GetSubTabData(parentTab);
                }

            }
            else if (Settings.SelectedRole == Roles.HOMEOWNER)
            {
                // Homeowners always get the main tabs, and parentTab is ignored in this branch.
                TabData = BottomTabNavigation.GetTabData(false);
            }
            else
            {
                // For any other role, tab data is assigned only when parentTab is not None;
                // otherwise TabData stays null.
                if (parentTab != ParentTab.None)
                {
                    TabData = BottomTabNavigation.GetSubTabData(parentTab);
                }
            }


            PropertyListingDetail propertyDetail = Settings.PropertyDetail;
            if (Settings.SelectedRole == Roles.AGENT)
                propertyDetail = Settings.PropertyDetail_Agent;

            // Uses the same agent/general choice as BindData, so the empty view shows exactly when
            // the listing the screen reads from is null. In that case the other fields hold null
            // or "0" values.
            IsVisibleEmptyView = propertyDetail == null;

            GetPropertyImagesUrlByAddress();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies listing fields into display strings. Every access is null-conditional, so a
        /// missing listing, address or house leaves the related fields null or "0" instead of
        /// throwing. Any other exception is logged and swallowed.
        /// </summary>
        public void BindData()
        {
            try
            {
                PropertyListingDetail propertyDetail = Settings.PropertyDetail;
                if (Settings.SelectedRole == Roles.AGENT)
                    propertyDetail = Settings.PropertyDetail_Agent;

                Address = propertyDetail?.Address?.StreetAddress;

                // Money is assigned only for a positive price; a missing or zero price leaves its
                // previous value, which is null on first construction. For example, a price of
                // 250000 becomes moneyUnit followed by Utility.FormatPrice("250000", false).
                if (propertyDetail != null && propertyDetail?.House?.Price > 0)
                    Money = LocalizationResources.moneyUnit + Utility.FormatPrice(propertyDetail?.House?.Price?.ToString(), false);

                // Bedrooms, baths and finished square feet each fall back to "0" when the chain
                // yields null, and square feet also goes through FormatPrice. For 3 beds, 2 baths
                // and 1500 sq ft, the format receives "3", "2" and FormatPrice("1500", false).
                Items = string.Format(LocalizationResources.carouselItemValue, string.IsNullOrEmpty(propertyDetail?.House?.BedRooms.ToString()) ? "0" : propertyDetail?.House?.BedRooms.ToString(), string.IsNullOrEmpty(propertyDetail?.House?.Baths.ToString()) ? "0" : propertyDetail?.House?.Baths.ToString(),
                    !string.IsNullOrEmpty(propertyDetail?.House?.FinishedSqFt.ToString()) ? Utility.FormatPrice(propertyDetail?.House?.FinishedSqFt.ToString(), false) : "0");

                // Null parts become empty text. A city "Springfield", state "IL" and zip "62701"
                // give "Springfield IL 62701", while a missing address gives just two spaces.
                StateCityZip = string.Format("{0} {1} {2}", propertyDetail?.Address?.City, propertyDetail?.Address?.StateProvince, propertyDetail?.Address?.ZipCode5);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }


        }

        /// <summary>
        /// Reads the selected agent record, not the listing. Empty company, city and phone values
        /// are normalised to string.Empty, while image, name, address, licence and email are copied
        /// as they are.
        /// </summary>
        private void SetAgentData()
        {
            var propertyDetail = Settings.SeletedAgentDetails;

            if (propertyDetail != null)
            {
                Image = propertyDetail.Image;
                Name = propertyDetail.Name;
                CompanyName = !string.IsNullOrEmpty(propertyDetail.CompanyName) ? propertyDetail.CompanyName : string.Empty;
                AgentAddress = propertyDetail.Address;
                City = !string.IsNullOrEmpty(propertyDetail.City) ? propertyDetail.City : string.Empty;
                LicenseNumber = propertyDetail.LicenseNumber;
                Phone = !string.IsNullOrEmpty(propertyDetail.Phone) ? propertyDetail.Phone : string.Empty;
                Email = propertyDetail.Email;

                IsVisibleBuyer = propertyDetail.IsVisibleBuyer;
                IsVisibleSeller = propertyDetail.IsVisibleSeller;
                // When both flags are true, the seller title is written last and wins.
                if (IsVisibleBuyer)
                    PageTitle = "Agent-" + LocalizationResources.buyerDetails;
                if (IsVisibleSeller)
                    PageTitle = "Agent-" + LocalizationResources.sellerDetails;
            }
        }

        /// <summary>
        /// Clears the stored agent selection and role activity model first, so neither refers to
        /// this client once the page pops.
        /// </summary>
        public void TapOnBackToClientBtn(object obj)
        {
            Settings.SeletedAgentDetails = null;
            Settings.ActivityByRoleModel = null;
            Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// Replaces ImageList with a new collection holding one entry: the listing's first photo
        /// URL when photos exist, otherwise its main picture, otherwise the bundled
        /// "HomePlaceholder.png". Assigning a new collection, rather than clearing the old one,
        /// makes the setter raise a change for the whole list.
        /// </summary>
        public async void GetPropertyImagesUrlByAddress()
        {
            PropertyListingDetail propertyDetail = Settings.PropertyDetail;
            if (Settings.SelectedRole == Roles.AGENT)
                propertyDetail = Settings.PropertyDetail_Agent;

            ImageList = new ObservableCollection<string>();
            if (propertyDetail?.PhotosUrls == null || (propertyDetail?.PhotosUrls != null && propertyDetail?.PhotosUrls.Count == 0))
            {
                string image = null;
                image = string.IsNullOrEmpty(propertyDetail?.MainPicUrl) ? "HomePlaceholder.png" : propertyDetail?.MainPicUrl;
                string prop = image;

                ImageList.Add(prop);
            }
            else if (propertyDetail?.PhotosUrls != null)
            {
                // Only the first URL is added, even when the listing has several photos.
                ImageList.Add(propertyDetail?.PhotosUrls[0]);
            }

        }

        #endregion

        #region Bindable Properties

        public ObservableCollection<string> ImageList
        {
            get { return _imageList; }
            set
            {
                _imageList = value;
                OnPropertyChanged("ImageList");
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

        public string Money
        {
            get { return _money; }
            set
            {
                _money = value;
                OnPropertyChanged("Money");
            }
        }

        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }

        public string Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        public string ImageCount
        {
            get { return _imageCount; }
            set
            {
                _imageCount = value;
                OnPropertyChanged("ImageCount");
            }
        }

        public string StateCityZip
        {
            get { return _stateCityZip; }
            set
            {
                _stateCityZip = value;
                OnPropertyChanged("StateCityZip");
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string CompanyName
        {
            get { return _companyName; }
            set
            {
                _companyName = value;
                OnPropertyChanged("CompanyName");
            }
        }

        public string AgentAddress
        {
            get { return _agentAddress; }
            set
            {
                _agentAddress = value;
                OnPropertyChanged("AgentAddress");
            }
        }

        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                OnPropertyChanged("City");
            }
        }

        public string LicenseNumber
        {
            get { return _licenceNo; }
            set
            {
                _licenceNo = value;
                OnPropertyChanged("LicenseNumber");
            }
        }

        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                OnPropertyChanged("Phone");
            }
        }

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        public bool IsVisibleAgentView
        {
            get { return _isVisibleAgentView; }
            set
            {
                _isVisibleAgentView = value;
                OnPropertyChanged("IsVisibleAgentView");
            }
        }

        /// <summary>
        /// Written once with the default title during construction, then possibly twice more by
        /// SetAgentData; the last write wins.
        /// </summary>
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }

        public bool IsVisibleSeller
        {
            get { return _isVisibleSeller; }
            set
            {
                _isVisibleSeller = value;
                OnPropertyChanged("IsVisibleSeller");
            }
        }

        public bool IsVisibleBuyer
        {
            get { return _isVisibleBuyer; }
            set
            {
                _isVisibleBuyer = value;
                OnPropertyChanged("IsVisibleBuyer");
            }
        }

        public bool IsVisibleEmptyView
        {
            get { return _isVisibleEmptyView; }
            set
            {
                _isVisibleEmptyView = value;
                OnPropertyChanged("IsVisibleEmptyView");
            }
        }
        /// <summary>
        /// Holds the agent's picture from SetAgentData, not a listing photo; listing photos go into
        /// ImageList.
        /// </summary>
        public string Image
        {
            get { return _image; }
            set
            {
                _image = value;
                OnPropertyChanged("Image");
            }
        }
        #endregion
    }
}
