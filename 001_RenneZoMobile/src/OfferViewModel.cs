/*
 * Backs the offers screen. GetOfferDetail works out which listing, property, user and role to ask
 * about, fetches the offers through IOffersService and flattens them into OfferDataList, one
 * display row per offer with its icon, formatted price and letter flags. Rows come out chain by
 * chain, grouped on OriginalOfferId. Search goes through a callback: setting SearchText calls
 * filterTextChanged, which the page supplies, and FilterRecords is the per-item test that filter
 * can apply. SetBottomTab fills TabData from the selected role, and every opacity property starts
 * at zero for the view to bind to.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class OfferViewModel : BaseViewModel
    {
        #region Declaration

        private ObservableCollection<BottomTabModel> _tabData;
        private string _pageTitle;
        private string _searchText;
        private string _profile;
        private float _agentOpacity;
        private float _dateOpacity;
        private float _purchasePriceOpacity;
        private float _closingOpacity;
        private float _downOpacity;
        private float _preApprovedOpacity;
        private float _buyerOpacity;
        private float _isVisibleInitialDepositeOpacity;
        private bool _isVisibleInitialDeposite;
        private ObservableCollection<OfferDetailsModel> _offerDataList;
        /// <summary>
        /// Expression-bodied, so DependencyService.Get runs on every access rather than once per
        /// view model.
        /// </summary>
        private IOffersService OfferService => DependencyService.Get<IOffersService>();
        /// <summary>
        /// Set by the page to refresh its filtered view. The SearchText setter invokes it directly,
        /// so it has to be assigned before SearchText is first set.
        /// </summary>
        internal FilterChanged filterTextChanged;

        public delegate void FilterChanged();
        #endregion
        #region Constructor and Command

        public ICommand BackCommand { get; private set; }
        public OfferViewModel()
        {
            BackCommand = new Command(TapOnBackBtn);
            PageTitle = LocalizationResources.manageoffers;
            // Every column opacity starts at 0, so any view bound to these starts with those
            // fields invisible until something raises them.
            DateOpacity = 0;
            DownOpacity = 0;
            AgentOpacity = 0;
            PurchasePriceOpacity = 0;
            BuyerOpacity = 0;
            ClosingOpacity = 0;
            PreApprovedOpacity = 0;
            InitialDepositeOpacity = 0;
            // The same collection instance is kept for the life of the view model, because
            // GetOfferDetail clears and refills it instead of replacing it.
            OfferDataList = new ObservableCollection<OfferDetailsModel>();
        }
        #endregion

        #region Properties

        public ObservableCollection<OfferDetailsModel> OfferDataList
        {
            get { return _offerDataList; }
            set
            {
                _offerDataList = value;
                OnPropertyChanged(nameof(OfferDataList));
            }
        }

        public bool IsVisibleInitialDeposite
        {
            get { return _isVisibleInitialDeposite; }
            set
            {
                _isVisibleInitialDeposite = value;
                OnPropertyChanged(nameof(IsVisibleInitialDeposite));
            }
        }

        public string Profile
        {
            get { return _profile; }
            set
            {
                _profile = value;
                OnPropertyChanged(nameof(Profile));
            }
        }
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
                // The field is stored before the callback runs, so a filter that calls
                // FilterRecords already sees the new text; the PropertyChanged notice follows
                // afterwards.
                OnFilterTextChanged();
                OnPropertyChanged("SearchText");
            }
        }
        private void OnFilterTextChanged()
        {
            filterTextChanged();
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                SetProperty(ref _pageTitle, value);
            }
        }
        public double ButtonSize
        {
            get
            {
                // Tablets get a fixed 160. Phones get a third of the screen width minus 45, e.g.
                // width 375 gives 125 - 45 = 80.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                else
                {
                    return ScreenSize.ScreenWidth / 3 - 45;
                }
            }
        }
        public double ButtonCornerRadius
        {
            get
            {
                // Half of ButtonSize, e.g. 80 gives 40, which makes a square button of that size
                // round.
                return ButtonSize / 2;
            }
        }
        public float AgentOpacity
        {
            get { return _agentOpacity; }
            set
            {
                _agentOpacity = value;
                OnPropertyChanged(nameof(AgentOpacity));
            }
        }
        public float BuyerOpacity
        {
            get { return _buyerOpacity; }
            set
            {
                _buyerOpacity = value;
                OnPropertyChanged(nameof(BuyerOpacity));
            }
        }
        public float DateOpacity
        {
            get { return _dateOpacity; }
            set
            {
                _dateOpacity = value;
                OnPropertyChanged(nameof(DateOpacity));
            }
        }
        public float ClosingOpacity
        {
            get { return _closingOpacity; }
            set
            {
                _closingOpacity = value;
                OnPropertyChanged(nameof(ClosingOpacity));
            }
        }
        public float PurchasePriceOpacity
        {
            get { return _purchasePriceOpacity; }
            set
            {
                _purchasePriceOpacity = value;
                OnPropertyChanged(nameof(PurchasePriceOpacity));
            }
        }
        public float DownOpacity
        {
            get { return _downOpacity; }
            set
            {
                _downOpacity = value;
                OnPropertyChanged(nameof(DownOpacity));
            }
        }
        public float PreApprovedOpacity
        {
            get { return _preApprovedOpacity; }
            set
            {
                _preApprovedOpacity = value;
                OnPropertyChanged(nameof(PreApprovedOpacity));
            }
        }
        public float InitialDepositeOpacity
        {
            get { return _isVisibleInitialDepositeOpacity; }
            set
            {
                _isVisibleInitialDepositeOpacity = value;
                OnPropertyChanged(nameof(InitialDepositeOpacity));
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
        #endregion

        #region Method

        /// <summary>
        /// Predicate for the offer list filter. An OfferDetailsModel passes when SearchText is
        /// exactly empty, or when its Title contains SearchText ignoring case through ToLower, e.g.
        /// search "view" matches Title "Lakeview Realty". Anything that is not an
        /// OfferDetailsModel, has a null Title or does not match fails. A null SearchText makes the
        /// Equals call throw, and the catch turns that into false as well.
        /// </summary>
        public bool FilterRecords(object o)
        {
            try
            {
                double.TryParse(SearchText, out double d);
                if (o is OfferDetailsModel contactlist && SearchText.Equals(""))
                {
                    return true;
                }
                if (o is OfferDetailsModel contactlist1 && contactlist1.Title != null &&
                    contactlist1.Title.ToLower().Contains(SearchText.ToLower()))
                {
                    return true;
                }
            }
            catch (Exception e)
            {

            }
            return false;
        }
        /// <summary>
        /// With no parent tab, agents get GetTabData(true), homeowners get GetTabData(false), and
        /// any other role leaves TabData as it was. With a parent tab, agents still get the
        /// top-level GetTabData(true) and every other role gets the sub-tabs of that parent.
        /// Exceptions are swallowed, leaving TabData unchanged.
        /// </summary>
        public void SetBottomTab(ParentTab parentTab = ParentTab.None)
        {
            try
            {
                if (parentTab == ParentTab.None)
                {
                    if (Settings.SelectedRole == Roles.AGENT)
                    {
                        TabData = BottomTabNavigation.GetTabData(true);
                    }
                    else if (Settings.SelectedRole == Roles.HOMEOWNER)
                    {
                        TabData = BottomTabNavigation.GetTabData(false);
                    }
                }
                else
                {
                    if (Settings.SelectedRole == Roles.AGENT)
                    {
                        TabData = BottomTabNavigation.GetTabData(true);
                    }
                    else
                    {
                        TabData = BottomTabNavigation.GetSubTabData(parentTab);
                    }
                }
            }

            catch (Exception e)
            {
            }
        }

        public async Task GetOfferDetail()
        {
            try
            {
                // The defaults are the configured ids, the logged-in user and the active role. A
                // null ActivityByRoleModel throws when the role is read and ends in the catch
                // below.
                var listingId = Configuration.ListingId;
                var propertyId = Configuration.PropertyId;
                var userId = Settings.LoggedInUserId;
                var activityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                // A deeplink model, when present, overrides all four values. Otherwise only an
                // agent swaps in the active model's listing, property and owner id, keeping the
                // role string read above.
                if (Settings.DeeplinkActivityByRoleModel == null)
                {
                    if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                    {
                        listingId = Settings.ActivityByRoleModel.ListingId;
                        propertyId = Settings.ActivityByRoleModel.PropertyId;
                        userId = Settings.ActivityByRoleModel.OwnerId;
                    }
                }
                else
                {
                    listingId = Settings.DeeplinkActivityByRoleModel.ListingId;
                    propertyId = Settings.DeeplinkActivityByRoleModel.PropertyId;
                    userId = Settings.DeeplinkActivityByRoleModel.OwnerId;
                    activityByRole = Settings.DeeplinkActivityByRoleModel.ActivityByRole.ToString();
                }

                var OfferDetails = await OfferService.GetOffers(listingId, propertyId, userId, activityByRole, true);
                // Cleared only after the request returns. A request that throws leaves the
                // previous rows on screen, while a null response leaves the list empty.
                OfferDataList.Clear();
                if (OfferDetails != null)
                {
                    // Groups by OriginalOfferId, then re-selects the matching offers for each key,
                    // so each chain comes out contiguous. Keys follow their first appearance and
                    // offers keep source order within a key. E.g. source A1, B1, A2, with A1 and
                    // A2 sharing an original, yields A1, A2, B1.
                    var original = OfferDetails.GroupBy(c => c.OriginalOfferId);
                    for (int i = 0; i < original.Count(); i++)
                    {
                        var original1 = original.ToList()[i].Key;
                        var list = OfferDetails.Where(c => c.OriginalOfferId == original1).ToList();
                        for (int j = 0; j < list.Count; j++)
                        {
                            // Picks the icon by offer type, compared lower-cased against the
                            // localized labels. An original offer shows the offerer's picture or
                            // the gray placeholder, while counter, acceptance and rejection get
                            // fixed icons. Any other type leaves pic as the empty string it
                            // started with.
                            String pic = "";
                            var finalList = list[j];
                            if (finalList.OfferType.ToLower().Equals(LocalizationResources.originalOffer.ToLower()))
                            {
                                pic = finalList.ProfilePicUrl != null ? finalList.ProfilePicUrl : "no_profile_gray.png";
                            }
                            else if (finalList.OfferType.ToLower().Equals(LocalizationResources.counterOffer.ToLower()))
                            {
                                pic = "ic_counter_offer.png";
                            }
                            else if (finalList.OfferType.ToLower().Equals(LocalizationResources.acceptance.ToLower()))
                            {
                                pic = "ic_acceptOffer.png";
                            }
                            else if (finalList.OfferType.ToLower().Equals(LocalizationResources.rejection.ToLower()))
                            {
                                pic = "ic_cancel_offer.png";
                            }
                            // IsOriginalOffer is true only for the root of a chain that has
                            // replies: Id equals OriginalOfferId and the chain has more than one
                            // entry, so a lone original offer reads false. The letter fields
                            // become "Yes" when a URL is present, and Title falls back from agent
                            // name to buyer name.
                            var dt = new OfferDetailsModel()
                            {
                                IsOriginalOffer = (finalList.Id == finalList.OriginalOfferId && list.Count > 1),
                                PurchasePrice = LocalizationResources.moneyUnit + Utility.FormatPrice(Convert.ToString(finalList.OfferPrice)),
                                Down = finalList.DownPayment,
                                EscrowPeriod = finalList.EscrowPeriodDays.ToString(),
                                BuyerLetter = string.IsNullOrEmpty(finalList.BuyerLetterUrl) ? "No" : "Yes",
                                PreApproveLetter = string.IsNullOrEmpty(finalList.PreApprovedUrl) ? "No" : "Yes",
                                Title = string.IsNullOrEmpty(finalList.AgentName) ? finalList.BuyerName : finalList.AgentName,
                                SubTitle = finalList.Address,
                                Date = finalList.OfferDateTime,
                                InitialDepositToEscrow = Utility.FormatPrice(finalList.InitialDepositToEscrow, true),
                                Id = finalList.Id,
                                Profile = pic,
                                OfferStatus = finalList.OfferCategory,
                                PropertyId = finalList.PropertyId
                            };
                            // Exact, case-sensitive match on "OriginalOffer", the OfferType
                            // SubmitOfferViewModel sends. Every other type gets an empty title and
                            // shows its category where the address would be.
                            if (!finalList.OfferType.Equals("OriginalOffer"))
                            {
                                dt.Title = string.Empty;
                                dt.SubTitle = finalList.OfferCategory;
                            }
                            OfferDataList.Add(dt);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Failures are logged and reported with a generic alert. The task still completes
                // normally, so awaiting callers cannot tell a failure from success.
                ex.LogException();
                await DisplayAlertWithoutTitle(LocalizationResources.FailureMessageDesc);
            }
        }
        private void TapOnBackBtn(object obj)
        {
            // Orientation is locked to portrait before the page is popped.
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            Application.Current.MainPage.Navigation.PopAsync();
        }
        #endregion
    }
}
