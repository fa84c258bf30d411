/*
 * Builds the offer list for one listing and property. On construction it asks the injected offers
 * service for the logged-in user's offers as a buyer. It maps each returned request into an
 * OfferDetailsModel with an icon chosen by offer type, a formatted price and a role, and appends
 * it to AgentOfferDataList. The page filters that list through FilterRecords, and setting
 * SearchText invokes the filterTextChanged delegate so the page can run the filter again.
 * ButtonSize and ButtonCornerRadius size round buttons from the screen width.
 */
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class AgentOfferViewModel : BaseViewModel
    {
        #region Private fields
        private string _name;
        private string _address;
        private string _date;
        private string _offer;
        private string _pageTitle;
        private string _profile;
        private string _searchText;
        private float _dateOpacity;
        private float _offerOpacity;
        private float _propertyOpacity;
        private float _clientOpacity;
        private float _initialDepositToEscrowOpacity;
        private float _downPaymentOpacity;
        private float _escrowPeriodOpacity;
        /// <summary>
        /// Collection bound to the offer list. GetOfferDetail adds to this same instance after the
        /// constructor returns, so rows appear as each one is added.
        /// </summary>
        private ObservableCollection<OfferDetailsModel> _agentOfferDataList;
        #endregion

        #region Public fields
        /// <summary>
        /// SearchText's setter invokes this directly, so the page must assign it before SearchText
        /// is first set.
        /// </summary>
        internal FilterChanged filterTextChanged;
        /// <summary>
        /// FilterChanged is a delegate used to notify filter text has changed.
        /// </summary>
        public delegate void FilterChanged();

        #endregion

        #region Private Constants
        // Service clients
        private IOffersService OfferService = DependencyService.Get<IOffersService>();
        private ObservableCollection<BottomTabModel> _tabData;
        #endregion
        #region constructor
        /// <summary>
        /// Initializes a new AgentOfferViewModel.
        /// </summary>
        public AgentOfferViewModel()
        {
            PageTitle = LocalizationResources.offers;
            DateOpacity = 0;
            OfferOpacity = 0;
            PropertyOpacity = 0;
            ClientOpacity = 0;
            // The collection is created before GetOfferDetail starts because that method adds to
            // it rather than replacing it.
            AgentOfferDataList = new ObservableCollection<OfferDetailsModel>();
            // Async void: this runs until its first await and then returns, so loading finishes
            // after construction and its exceptions are not passed back to the constructor.
            GetOfferDetail();
            this.TabData = BottomTabNavigation.GetTabData(false);
        }
        #endregion
        #region private methods
        private async void GetOfferDetail()
        {
            // The role argument is the upper-cased literal, so the service receives "BUYER". A
            // null result leaves the list empty.
            List<OfferDetailsRequest> offers = await OfferService.GetOffers(Configuration.ListingId, Configuration.PropertyId, Settings.LoggedInUserId, "Buyer".ToUpper(), true);
            if (offers != null)
            {
                for (int i = 0; i < offers.Count; i++)
                {
                    var offer = offers[i];

                    string Profile = string.Empty;
                    // OfferType is matched case-insensitively against localized resource strings.
                    // An OfferType that matches none of the four leaves Profile as the empty
                    // string.
                    if (offer.OfferType.ToLower().Equals(LocalizationResources.originalOffer.ToLower()))
                    {
                        // Original offers show the submitter's picture, or a gray placeholder when
                        // no URL is given. The other matched types show a fixed icon.
                        Profile = offer.ProfilePicUrl != null ? offer.ProfilePicUrl : "no_profile_gray.png";
                    }
                    else if (offer.OfferType.ToLower().Equals(LocalizationResources.counterOffer.ToLower()))
                    {
                        Profile = "ic_counter_offer.png";
                    }
                    else if (offer.OfferType.ToLower().Equals(LocalizationResources.acceptance.ToLower()))
                    {
                        Profile = "ic_acceptOffer.png";
                    }
                    else if (offer.OfferType.ToLower().Equals(LocalizationResources.rejection.ToLower()))
                    {
                        Profile = "ic_cancel_offer.png";
                    }

                    // BuyerLetter and PreApproveLetter become "Yes" or "No" depending on whether
                    // their URLs are non-empty. SubTitle starts as ZipCode5 of the property
                    // address. When PropertyAddress is null, both Title and SubTitle stay null.
                    OfferDetailsModel offerDetailsModel = new OfferDetailsModel
                    {
                        PurchasePrice = LocalizationResources.moneyUnit + Utility.FormatPrice(offer.OfferPrice.ToString(), false),
                        Date = offer.OfferDateTime,
                        OfferStatus = offer.OfferCategory,
                        Profile = Profile,
                        Down = offer.DownPayment,
                        EscrowPeriod = offer.EscrowPeriodDays.ToString(),
                        BuyerLetter = string.IsNullOrEmpty(offer.BuyerLetterUrl) ? "No" : "Yes",
                        PreApproveLetter = string.IsNullOrEmpty(offer.PreApprovedUrl) ? "No" : "Yes",
                        Address = offer.Address,
                        Title = offer.PropertyAddress?.StreetAddress,
                        SubTitle = offer.PropertyAddress?.ZipCode5,
                        InitialDepositToEscrow = Utility.FormatPrice(offer.InitialDepositToEscrow,true),
                        Id = offer.Id,
                        PropertyId=offer.PropertyId
                    };
                    // This is a case-sensitive comparison with the literal "OriginalOffer". Any
                    // other OfferType value replaces the zip subtitle with OfferCategory.
                    if (!offer.OfferType.Equals("OriginalOffer"))
                    {
                        offerDetailsModel.SubTitle = offer.OfferCategory;
                    }

                    // Role is chosen by first match: agent name, then buyer name, then a non-empty
                    // SellerId. If none is set, Role and Username keep their defaults. For
                    // example, an offer with both AgentName and BuyerName is shown under the
                    // agent.
                    if (!string.IsNullOrEmpty(offer.AgentName))
                    {
                        offerDetailsModel.Role = Roles.AGENT.ToString();
                        offerDetailsModel.Username = offer.AgentName;
                    }
                    else if (!string.IsNullOrEmpty(offer.BuyerName))
                    {
                        offerDetailsModel.Role = Roles.BUYER.ToString();
                        offerDetailsModel.Username = offer.BuyerName;
                    }
                    else if (!string.IsNullOrEmpty(offer.SellerId ))
                    {
                        offerDetailsModel.Role = Roles.SELLER.ToString();
                        offerDetailsModel.Username = "Static Seller";
                    }
                    AgentOfferDataList.Add(offerDetailsModel);
                }
            }
        }
        #endregion
        #region Public Properties
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }
        public ObservableCollection<OfferDetailsModel> AgentOfferDataList
        {
            get { return _agentOfferDataList; }
            set
            {
                _agentOfferDataList = value;
                OnPropertyChanged("AgentOfferDataList");
            }
        }
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnFilterTextChanged();
                OnPropertyChanged(nameof(SearchText));
            }
        }
        /// <summary>
        /// Invokes the delegate with no null check; see filterTextChanged.
        /// </summary>
        private void OnFilterTextChanged()
        {
            filterTextChanged();
        }

        public string Profile
        {
            get => _profile;
            set
            {
                _profile = value;
                OnPropertyChanged("Profile");
            }
        }
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        public string Address
        {
            get => _address;
            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }
        public string Date
        {
            get => _date;
            set
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }
        public string Offer
        {
            get => _offer;
            set
            {
                _offer = value;
                OnPropertyChanged("Offer");
            }
        }
        public float DateOpacity
        {
            get => _dateOpacity;
            set
            {
                _dateOpacity = value;
                OnPropertyChanged("DateOpacity");
            }
        }
        public float OfferOpacity
        {
            get => _offerOpacity;
            set
            {
                _offerOpacity = value;
                OnPropertyChanged("OfferOpacity");
            }
        }
        public float PropertyOpacity
        {
            get => _propertyOpacity;
            set
            {
                _propertyOpacity = value;
                OnPropertyChanged("PropertyOpacity");
            }
        }
        public float ClientOpacity
        {
            get => _clientOpacity;
            set
            {
                _clientOpacity = value;
                OnPropertyChanged("ClientOpacity");
            }
        }

        public float EscrowPeriodOpacity
        {
            get => _escrowPeriodOpacity;
            set
            {
                _escrowPeriodOpacity = value;
                OnPropertyChanged("EscrowPeriodOpacity");
            }
        }
        public float DownPaymentOpacity
        {
            get => _downPaymentOpacity;
            set
            {
                _downPaymentOpacity = value;
                OnPropertyChanged("DownPaymentOpacity");
            }
        }
        public float InitialDepositToEscrowOpacity
        {
            get => _initialDepositToEscrowOpacity;
            set
            {
                _initialDepositToEscrowOpacity = value;
                OnPropertyChanged("InitialDepositToEscrowOpacity");
            }
        }

        /// <summary>
        /// Tablets get a fixed 160. Other devices get a third of the screen width minus 45, so a
        /// width of 375 gives 125 - 45 = 80.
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
        /// <summary>
        /// Half of ButtonSize, so a square button of that size renders as a circle; a size of 80
        /// gives a radius of 40.
        /// </summary>
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
        #endregion
        #region Filter Method
        /// <summary>
        /// Predicate the page uses to filter the list. An OfferDetailsModel passes when SearchText
        /// is empty or when its Title contains SearchText case-insensitively. Other objects and
        /// untitled items fail. If SearchText is null, the Equals call throws and the catch leads
        /// to false, so every model is hidden until text is set.
        /// </summary>
        public bool FilterRecords(object o)
        {
            try
            {
                double number;
                double.TryParse(SearchText, out number);

                var listItem = o as OfferDetailsModel;

                if (listItem != null && SearchText.Equals(""))
                {
                    return true;
                }
                if (listItem != null && listItem.Title != null && listItem.Title.ToLower().Contains(SearchText.ToLower()))
                {
                    return true;
                }
            }
            catch (Exception)
            {

            }
            return false;
        }
        #endregion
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
