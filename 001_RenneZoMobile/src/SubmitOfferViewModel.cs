/*
 * Drives the buyer's submit-offer form. The constructor takes the listing address from
 * ForSaleListingViewModel and fills both pickers from comma-separated localized strings.
 * TapOnSignSubmitBtn checks each field in a fixed order, then builds an OfferDetailsRequest marked
 * as an original offer by the buyer, with listing and seller ids from the listing view model and
 * buyer ids from the active role. When OfferServicesViewModel already holds an offer with an Id,
 * that Id, its status and its letter URLs are copied in. SaveOffer sends the request and, on a
 * non-empty reply, confirms and navigates to the listing page.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class SubmitOfferViewModel : BaseViewModel
    {
        #region Declaration
        #region Private variables
        /// <summary>
        /// Back bound properties only. TapOnSignSubmitBtn takes the seller ids from the listing
        /// item, not from these.
        /// </summary>
        private string _sellerAgentId;
        private string _sellerId;
        private string _pageTitle;
        private string _address;
        private string _description;
        private string _purchasePrice;
        private string _downPaymenent;
        private string _escrowPeriod;
        private string _initialDepositToEscrow;
        private string _firstLoanAmount;
        private string _balanceDueAtClosing;
        private string _additionalFinancingTerms;
        private string _otherTerms;
        private string _selectedInitalDeposit;
        private string _selectedFinancing;
        private ObservableCollection<string> _financingList;
        private ObservableCollection<string> _initialDepositList;
        /// <summary>
        /// A field initializer, so the service is resolved once when the view model is built,
        /// unlike OfferViewModel, which resolves it on every access.
        /// </summary>
        private IOffersService OfferService = DependencyService.Get<IOffersService>();
        /// <summary>
        /// Parent view models. This one supplies Address now and _listItem at submit time, and
        /// _offerServicesViewModel supplies any offer already in progress. Both are dereferenced
        /// directly, so neither may be null.
        /// </summary>
        ForSaleListingViewModel _forSaleViewModel;
        OfferServicesViewModel _offerServicesViewModel;
        #endregion
        public string SellerId
        {
            get
            {
                return _sellerId;
            }
            set
            {
                _sellerId = value;
                OnPropertyChanged(nameof(SellerId));
            }
        }

        public string SellerAgentId
        {
            get
            {
                return _sellerAgentId;
            }
            set
            {
                _sellerAgentId = value;
                OnPropertyChanged(nameof(SellerAgentId));
            }
        }

        public ICommand SignSubmitOfferCommand { get; private set; }

        #endregion
        #region Constructor and Commands
        /// <summary>
        /// Address is copied once here, so later changes to the listing's address do not reach this
        /// form.
        /// </summary>
        public SubmitOfferViewModel(OfferServicesViewModel offerServicesViewModel, ForSaleListingViewModel forSaleViewModel)
        {
            //Assigning view model
            _forSaleViewModel = forSaleViewModel;
            _offerServicesViewModel = offerServicesViewModel;
            SignSubmitOfferCommand = new Command(TapOnSignSubmitBtn);
            PageTitle = LocalizationResources.submitOffer;
            Address = _forSaleViewModel.Address;
            Description = LocalizationResources.submitOfferDescription;
            FinancingList = FillFinancingList();
            InitialDepositList = FillInitalDepositList();
        }

        /// <summary>
        /// Each comma-separated piece becomes one option exactly as written, with no trimming, so
        /// "a, b" yields "a" and " b".
        /// </summary>
        private ObservableCollection<string> FillInitalDepositList()
        {
            var signingLetters = new ObservableCollection<string>();
            var signletter = LocalizationResources.initialDepositArray.Split(',');
            foreach (var item in signletter)
            {
                signingLetters.Add(item);
            }
            return signingLetters;
        }

        /// <summary>
        /// Same splitting rule as FillInitalDepositList, applied to the financing choices.
        /// </summary>
        private ObservableCollection<string> FillFinancingList()
        {
            var signingLetters = new ObservableCollection<string>();
            var signletter = LocalizationResources.financingArray.Split(',');
            foreach (var item in signletter)
            {
                signingLetters.Add(item);
            }
            return signingLetters;
        }

        /// <summary>
        /// With no connection it returns without sending. Each field is then checked in order and
        /// only the first empty one is reported, so the user fixes one at a time. The two pickers
        /// have their own messages.
        /// </summary>
        private void TapOnSignSubmitBtn(object obj)
        {
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            if (string.IsNullOrEmpty(PurchasePrice))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.purchasePrice));
                return;
            }
            if (string.IsNullOrEmpty(DownPayment))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.downPayment));
                return;
            }
            if (string.IsNullOrEmpty(EscrowPeriod))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.escrowPeriod));
                return;
            }
            if (string.IsNullOrEmpty(SelectedInitialDeposit))
            {
                DisplayAlert(LocalizationResources.initialDepositeValidate);
                return;
            }
            if (string.IsNullOrEmpty(InitialDepositToEscrow))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.intialDeposite));
                return;
            }
            if (string.IsNullOrEmpty(FirstLoanAmount))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.firstLoanAmount));
                return;
            }
            if (string.IsNullOrEmpty(BalanceDueAtClosing))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.balanceDueClosing));
                return;
            }
            if (string.IsNullOrEmpty(SelectedFinancing))
            {
                DisplayAlert(LocalizationResources.selectFinancing);
                return;
            }
            if (string.IsNullOrEmpty(AdditionalFinancingTerms))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.additionalFinancingTerms));
                return;
            }
            if (string.IsNullOrEmpty(OtherTerms))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.otherTerms));
                return;
            }
            OfferDetailsRequest request = new OfferDetailsRequest();
            // Listing ids come from the listing view model's item; a null _listItem leaves them
            // null.
            request.PropertyId = _forSaleViewModel?._listItem?.PropertyId;
            request.ListingId = _forSaleViewModel?._listItem?.ListingId;
            request.OfferBy = "Buyer";
            // Fixed literals. OfferViewModel compares OfferType exactly against "OriginalOffer"
            // when deciding how to title rows.
            request.OfferType = "OriginalOffer";
            request.OfferPrice = Convert.ToDouble(PurchasePrice);
            // Timestamped in UTC at the moment of submission.
            request.OfferDateTime = DateTime.UtcNow;
            request.EscrowPeriodDays = Convert.ToInt32(EscrowPeriod);
            // The picker's text goes directly in front of the typed amount with no separator, and
            // the request carries that one string.
            request.InitialDepositToEscrow = SelectedInitialDeposit + InitialDepositToEscrow;
            request.FirstLoanAmount = Convert.ToDouble(FirstLoanAmount);
            request.DownPayment = Convert.ToDouble(DownPayment);
            request.BalanceDueAtClosing = Convert.ToDouble(BalanceDueAtClosing);
            request.Financing = SelectedFinancing;
            request.AdditionalFinancingTerms = AdditionalFinancingTerms;
            request.OtherTerms = OtherTerms;
            request.SellerId = _forSaleViewModel?._listItem?.SellerId;
            request.SellerAgentId = _forSaleViewModel?._listItem?.SellerAgentId;
            // An agent submits for a buyer: the agent's ActivityById becomes BuyerAgentId and the
            // owner becomes BuyerId. Anyone else is the buyer, and BuyerAgentId stays unset.
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                request.BuyerAgentId = Settings.ActivityByRoleModel?.ActivityById;
                request.BuyerId = Settings.ActivityByRoleModel?.OwnerId;
            }
            else
            {
                request.BuyerId = Settings.LoggedInUserId;
            }
            // An existing offer with an Id turns this into a save of that offer. Its Id, status
            // and three letter URLs are carried over so they are kept. Without one, these stay
            // unset.
            if (_offerServicesViewModel.OffersRequest != null && !string.IsNullOrEmpty(_offerServicesViewModel.OffersRequest.Id))
            {
                request.OfferStatus = _offerServicesViewModel.OffersRequest.OfferStatus;
                request.Id = _offerServicesViewModel.OffersRequest.Id;
                request.PreApprovedUrl = _offerServicesViewModel.OffersRequest.PreApprovedUrl;
                request.BuyerLetterUrl = _offerServicesViewModel.OffersRequest.BuyerLetterUrl;
                request.DetailedOfferLetterUrl = _offerServicesViewModel.OffersRequest.DetailedOfferLetterUrl;
            }
            // SaveOffer is async void, so this method returns before the save finishes.
            SaveOffer(request);
        }

        /// <summary>
        /// A non-empty reply counts as success, and the confirmation is awaited before navigating
        /// to ForSaleViewListingPage. An empty or null reply shows the generic failure, and an
        /// exception is swallowed with no alert.
        /// </summary>
        private async void SaveOffer(OfferDetailsRequest offerDetailRequest)
        {
            try
            {
                var result = await OfferService.SaveOffer(offerDetailRequest);
                if (!string.IsNullOrEmpty(result))
                {
                    await DisplayAlertWithoutTitle(LocalizationResources.offerSubmittedSuccessfully);
                    Utility.GoToPage(typeof(ForSaleViewListingPage));
                }
                else
                {
                    DisplayAlert(LocalizationResources.FailureMessageDesc);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Properties

        public ObservableCollection<string> FinancingList
        {
            get => _financingList;
            set
            {
                _financingList = value;
                OnPropertyChanged(nameof(FinancingList));
            }
        }
        /// <summary>
        /// Text of the chosen initial-deposit option. Empty or null blocks submission, and it
        /// prefixes InitialDepositToEscrow in the request.
        /// </summary>
        public string SelectedInitialDeposit
        {
            get => _selectedInitalDeposit;
            set
            {
                _selectedInitalDeposit = value;
                OnPropertyChanged(nameof(SelectedInitialDeposit));
            }
        }
        /// <summary>
        /// Sent unchanged as the request's Financing; empty or null blocks submission.
        /// </summary>
        public string SelectedFinancing
        {
            get => _selectedFinancing;
            set
            {
                _selectedFinancing = value;
                OnPropertyChanged(nameof(SelectedFinancing));
            }
        }
        public ObservableCollection<string> InitialDepositList
        {
            get => _initialDepositList;
            set
            {
                _initialDepositList = value;
                OnPropertyChanged(nameof(InitialDepositList));
            }
        }
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }
        /// <summary>
        /// Address
        /// </summary>
        public string Address
        {
            get => _address;
            set
            {
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }
        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        /// <summary>
        /// Purchase price
        /// </summary>
        public string PurchasePrice
        {
            get => _purchasePrice;
            set
            {
                _purchasePrice = value;
                OnPropertyChanged(nameof(PurchasePrice));
            }
        }
        /// <summary>
        /// Down payment
        /// </summary>
        public string DownPayment
        {
            get => _downPaymenent;
            set
            {
                _downPaymenent = value;
                OnPropertyChanged(nameof(DownPayment));
            }
        }
        /// <summary>
        /// Escrow Period
        /// </summary>
        public string EscrowPeriod
        {
            get => _escrowPeriod;
            set
            {
                _escrowPeriod = value;
                OnPropertyChanged(nameof(EscrowPeriod));
            }
        }

        /// <summary>
        /// Initial deposit
        /// </summary>
        public string InitialDepositToEscrow
        {
            get => _initialDepositToEscrow;
            set
            {
                _initialDepositToEscrow = value;
                OnPropertyChanged(nameof(InitialDepositToEscrow));
            }
        }

        /// <summary>
        /// First loan amount
        /// </summary>
        public string FirstLoanAmount
        {
            get => _firstLoanAmount;
            set
            {
                _firstLoanAmount = value;
                OnPropertyChanged(nameof(FirstLoanAmount));
            }
        }

        /// <summary>
        /// Balance due at closing
        /// </summary>
        public string BalanceDueAtClosing
        {
            get => _balanceDueAtClosing;
            set
            {
                _balanceDueAtClosing = value;
                OnPropertyChanged(nameof(BalanceDueAtClosing));
            }
        }

        /// <summary>
        /// Additional financing terms
        /// </summary>
        public string AdditionalFinancingTerms
        {
            get => _additionalFinancingTerms;
            set
            {
                _additionalFinancingTerms = value;
                OnPropertyChanged(nameof(AdditionalFinancingTerms));
            }
        }

        /// <summary>
        /// Other terms
        /// </summary>
        public string OtherTerms
        {
            get => _otherTerms;
            set
            {
                _otherTerms = value;
                OnPropertyChanged(nameof(OtherTerms));
            }
        }
        #endregion
    }
}
