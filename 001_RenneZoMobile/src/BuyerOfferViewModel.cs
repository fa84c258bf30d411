/*
 * Drives the buyer offers screen: the bottom tab bar, the offer list and search filtering.
 * GetOfferDetail chooses listing, property and owner ids, fetches buyer offers, groups them by
 * OriginalOfferId and maps each one into an OfferDetailsModel with an icon and formatted price.
 * FilterRecords is a per-item predicate based on SearchText. Setting SearchText invokes the
 * filterTextChanged delegate so the owner can apply the filter again. The opacity properties all
 * start at 0 and the button size adapts to the device.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;
using System.Linq;
using System.Threading.Tasks;
using System;
using CarouselView.FormsPlugin.Abstractions;

namespace RenneZo.Mobile
{
    public class BuyerOfferViewModel : BaseViewModel
    {
        #region - Private variables
        private ObservableCollection<BottomTabModel> _tabData;
        private string _name;
        private string _address;
        private string _date;
        private string _offer;
        private string _pageTitle;
        private string _profile;
        private string _searchText;
        /// <summary>
        /// The six opacity fields are all set to 0 by the constructor and exposed through the
        /// matching *Opacity properties.
        /// </summary>
        private float _dateOpacity;
        private float _offerOpacity;
        private float _propertyOpacity;
        private float _closingOpacity;
        private float _downOpacity;
        private float _isVisibleInitialDepositeOpacity;
        private ObservableCollection<OfferDetailsModel> _buyerOfferDataList;
        #endregion

        #region - Constructor    

        /// <summary>
        /// Resolved once per instance from DependencyService and used only by GetOfferDetail.
        /// </summary>
        private IOffersService OfferService = DependencyService.Get<IOffersService>();

        /// <summary>
        /// Constructor
        /// </summary>
        public BuyerOfferViewModel()
        {
            PageTitle = LocalizationResources.manageoffers;
            DateOpacity = 0f;
            OfferOpacity = 0f;
            PropertyOpacity = 0f;
            DownOpacity = 0f;
            ClosingOpacity = 0f;
            InitialDepositeOpacity = 0f;
            BuyerOfferDataList = new ObservableCollection<OfferDetailsModel>();
            SetBottomTab();
        }
        /// <summary>
        /// With ParentTab.None, an agent whose sub-activity role is BUYER gets GetTabData(true),
        /// and every other case gets GetTabData(false). Any other parent tab loads that tab's
        /// sub-tabs. An exception leaves TabData unchanged.
        /// </summary>
        public void SetBottomTab(ParentTab parentTab = ParentTab.None)
        {
            try
            {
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
            catch (Exception)
            {

            }
        }
        #endregion

        #region - Properites

        public async Task GetOfferDetail()
        {
            try
            {
                // Defaults come from Configuration and the logged-in user. They are replaced by
                // the activity model's ids when the current activity role is AGENT.
                var listingID = Configuration.ListingId;
                var propertyId = Configuration.PropertyId;
                var ownerId = Settings.LoggedInUserId;

                if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                {
                    listingID = Settings.ActivityByRoleModel.ListingId;
                    propertyId = Settings.ActivityByRoleModel.PropertyId;
                    ownerId = Settings.ActivityByRoleModel.OwnerId;
                }

                // Requests offers with the role string "BUYER" and true as the final argument.
                List<OfferDetailsRequest> offerDetailsRequest = await OfferService.GetOffers(listingID, propertyId, ownerId, "Buyer".ToUpper(), true);
                // Cleared before the null check, so a null result leaves the list empty.
                BuyerOfferDataList.Clear();
                if (offerDetailsRequest != null)
                {
                    string[] dateformats = { "dd-MM-yyyy h:m:s tt", "M/d/yyyy h:m:s tt" };
                    // Offers are grouped by OriginalOfferId; LINQ grouping keeps the order in
                    // which each key first appears.
                    var group = from offer in offerDetailsRequest
                                group offer by offer.OriginalOfferId into origingalOfferGroup
                                select origingalOfferGroup;
                    for (int key = 0; key < group.Count(); key++)
                    {
                        string offerKey = group.ToList()[key].Key;

                        // Each group's members are re-selected from the full result in their
                        // original order. The list therefore shows each original offer followed by
                        // its counters, acceptance or rejection.
                        List<OfferDetailsRequest> offerList = offerDetailsRequest.Where(c => c.OriginalOfferId == offerKey).ToList();

                        for (int i = 0; i < offerList?.Count; i++)
                        {
                            OfferDetailsRequest offerDetails = offerList[i];
                            string status = string.Empty;
                            // OfferType is compared case-insensitively with localized names. An
                            // original offer shows the offerer's picture or a gray placeholder,
                            // other known types get a fixed icon, and an unmatched type leaves
                            // Profile empty.
                            if (offerDetails.OfferType.ToLower().Equals(LocalizationResources.originalOffer.ToLower()))
                            {
                                status = offerDetails.ProfilePicUrl != null ? offerDetails.ProfilePicUrl : "no_profile_gray.png";
                            }
                            else if (offerDetails.OfferType.ToLower().Equals(LocalizationResources.counterOffer.ToLower()))
                            {
                                status = "ic_counter_offer.png";
                            }
                            else if (offerDetails.OfferType.ToLower().Equals(LocalizationResources.acceptance.ToLower()))
                            {
                                status = "ic_acceptOffer.png";
                            }
                            else if (offerDetails.OfferType.ToLower().Equals(LocalizationResources.rejection.ToLower()))
                            {
                                status = "ic_cancel_offer.png";
                            }

                            // IsOriginalOffer is true only for the record whose Id equals its
                            // OriginalOfferId, and only when its group has more than one entry.
                            // For example, an original offer with one counter gives true for the
                            // original, while a lone original gives false.
                            var buyer = new OfferDetailsModel
                            {
                                IsOriginalOffer = offerDetails.Id == offerDetails.OriginalOfferId && offerList.Count > 1,
                                PurchasePrice = LocalizationResources.moneyUnit + Utility.FormatPrice(Convert.ToString(offerDetails.OfferPrice), false),
                                Date = offerDetails.OfferDateTime,
                                OfferStatus = offerDetails.OfferCategory,
                                Profile = status,
                                Down = offerDetails.DownPayment,
                                EscrowPeriod = offerDetails.EscrowPeriodDays.ToString(),
                                BuyerLetter = String.IsNullOrEmpty(offerDetails.BuyerLetterUrl) ? "No" : "Yes",
                                PreApproveLetter = String.IsNullOrEmpty(offerDetails.PreApprovedUrl) ? "No" : "Yes",
                                Address = offerDetails.Address,
                                Title = offerDetails.PropertyAddress?.StreetAddress,
                                SubTitle = offerDetails.PropertyAddress?.ZipCode5,
                                InitialDepositToEscrow = Utility.FormatPrice(offerDetails.InitialDepositToEscrow, true),
                                Id = offerDetails.Id,
                                PropertyId = offerDetails.PropertyId,

                            };
                            // This check is a case-sensitive comparison with the literal
                            // "OriginalOffer". Rows that do not match lose their street title and
                            // show the offer category as the subtitle.
                            if (!offerDetails.OfferType.Equals("OriginalOffer"))
                            {
                                buyer.Title = string.Empty;
                                buyer.SubTitle = offerDetails.OfferCategory;
                            }
                            BuyerOfferDataList.Add(buyer);
                        }
                    }
                }


            }
            catch (Exception)
            {


            }

        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get
            {
                return _tabData;
            }

            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
        }

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }

            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }

        public ObservableCollection<OfferDetailsModel> BuyerOfferDataList
        {
            get
            {
                return _buyerOfferDataList;
            }

            set
            {
                _buyerOfferDataList = value;
                OnPropertyChanged("BuyerOfferDataList");
            }
        }
        /// <summary>
        /// The filter callback fires before the property change notification.
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
                OnFilterTextChanged();
                OnPropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Assigned by the owning view, and invoked unconditionally whenever SearchText is set, so
        /// it must be in place before the first assignment.
        /// </summary>
        internal FilterChanged filterTextChanged;
        public delegate void FilterChanged();
        private void OnFilterTextChanged()
        {
            filterTextChanged.Invoke();
        }
        public string Profile
        {
            get
            {
                return _profile;
            }
            set
            {
                _profile = value;
                OnPropertyChanged("Profile");
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }

        public string Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }

        public string Offer
        {
            get
            {
                return _offer;
            }
            set
            {
                _offer = value;
                OnPropertyChanged("Offer");
            }
        }

        public float DateOpacity
        {
            get
            {
                return _dateOpacity;
            }

            set
            {
                _dateOpacity = value;
                OnPropertyChanged("DateOpacity");
            }
        }

        public float OfferOpacity
        {
            get
            {
                return _offerOpacity;
            }

            set
            {
                _offerOpacity = value;
                OnPropertyChanged("OfferOpacity");
            }
        }

        public float ClosingOpacity
        {
            get
            {
                return _closingOpacity;
            }

            set
            {
                _closingOpacity = value;
                OnPropertyChanged("ClosingOpacity");
            }
        }

        public float DownOpacity
        {
            get
            {
                return _downOpacity;
            }

            set
            {
                _downOpacity = value;
                OnPropertyChanged("DownOpacity");
            }
        }

        public float InitialDepositeOpacity
        {
            get
            {
                return _isVisibleInitialDepositeOpacity;
            }

            set
            {
                _isVisibleInitialDepositeOpacity = value;
                OnPropertyChanged("InitialDepositeOpacity");
            }
        }

        public float PropertyOpacity
        {
            get
            {
                return _propertyOpacity;
            }

            set
            {
                _propertyOpacity = value;
                OnPropertyChanged("PropertyOpacity");
            }
        }

        /// <summary>
        /// Tablets get a fixed 160. Otherwise the size is a third of the screen width minus 60; for
        /// example, a width of 360 gives 60.
        /// </summary>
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
                    return ((ScreenSize.ScreenWidth / 3) - 60);
                }
            }
        }
        /// <summary>
        /// Half the button size, which makes the buttons circular; for example, 60 gives 30.
        /// </summary>
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
        #endregion

        /// <summary>
        /// An empty SearchText accepts every OfferDetailsModel. Otherwise the search is a
        /// case-insensitive substring match on Title, so rows with an empty Title, such as
        /// non-original offers, drop out. Non-model items and any exception give false.
        /// </summary>
        public bool FilterRecords(object o)
        {
            try
            {
                double resultDouble;
                double.TryParse(SearchText, out resultDouble);
                OfferDetailsModel offerDetailsModel = o as OfferDetailsModel;

                if (offerDetailsModel != null && SearchText.Equals(""))
                    return true;
                else if (offerDetailsModel != null && !string.IsNullOrEmpty(offerDetailsModel.Title) && offerDetailsModel.Title.ToLower().Contains(SearchText.ToLower()))
                    return true;
            }
            catch (Exception)
            {


            }
            return false;
        }
    }
}
