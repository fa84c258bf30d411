/*
 * Shows one offer and lets the user accept, reject, counter it, or contact the agent. The
 * constructor wires the commands, seeds the financing choices and starts an async load of the
 * offer details. That load fills formatted display strings and keeps the returned
 * OfferDetailsRequest in _offerDetailsRequest. The four button handlers first send sellers who
 * have not paid to the payment page, then push a response, counter-offer or contact page. Those
 * pages receive this same instance and bind to its Send commands. Each Send command stamps type,
 * sender and time onto the stored request, saves it through the offers service and treats a
 * non-empty result as success. The Send commands therefore need the detail load to have finished
 * first.
 */
using RenneZo.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class OfferOverViewViewModel : BaseViewModel
    {
        #region Service Dependency
        /// <summary>
        /// Both service properties resolve the same IOffersService on each access, one used for
        /// loading and one for saving; no fallback is applied to the result.
        /// </summary>
        private IOffersService OfferService
        {
            get { return Xamarin.Forms.DependencyService.Get<IOffersService>(); }
        }
        private IOffersService OfferDetailService
        {
            get { return Xamarin.Forms.DependencyService.Get<IOffersService>(); }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// fromRole is kept as _offerFrom, is marked on saved responses and is compared in
        /// CanNotOffer; an upper-cased copy goes to the detail request. isOriginalOffer only feeds
        /// CanNotOffer.
        /// </summary>
        public OfferOverViewViewModel(string offerId, string fromRole, string propertyId, bool isOriginalOffer)
        {
            _offerId = offerId;
            _isOriginalOffer = isOriginalOffer;
            ContactCommand = new Command(TapOnContactBtn);
            AcceptOfferCommand = new Command(TapOnAcceptOfferBtn);
            CounterOfferCommand = new Command(TapOnCounterOfferBtn);
            RejectOfferCommand = new Command(TapOnRejectOfferBtn);
            SendAcceptanceCommand = new Command(TapOnSendAcceptance);
            SendRejectionCommand = new Command(TapOnSendRejection);
            SendCounterOfferCommand = new Command(TapOnCounterOfferAcceptance);
            FinancingList = new ObservableCollection<string>();
            FinancingList.Add("Cash");
            FinancingList.Add("Cheque");
            _offerFrom = fromRole;
            //Get the Offer Details
            GetOfferDetail(fromRole, propertyId);
        }
        #endregion
        #region Private Functions
        /// <summary>
        /// Being async void, this runs without the constructor waiting on it; a null result leaves
        /// every property unset, and any exception is swallowed, leaving the properties set before
        /// the failing line and none after it.
        /// </summary>
        private async void GetOfferDetail(string fromRole, string propertyId)
        {
            try
            {
                _offerDetailsRequest = await OfferDetailService.GetOfferDetails(_offerId, fromRole.ToUpper(), propertyId);
                if (_offerDetailsRequest != null)
                {
                    // The "#,###" pattern groups thousands, e.g. 1250000 becomes "1,250,000", but
                    // a price of 0 formats to an empty string, leaving only the money unit; the
                    // "#,##0" pattern used for balance and loan keeps "0".
                    PurchasePrice = AppResources.LocalizationResources.moneyUnit + String.Format("{0:#,###}", _offerDetailsRequest.OfferPrice);
                    // Quoted slashes force "/" whatever the culture's date separator, and month
                    // and day are not zero-padded.
                    OfferDate = _offerDetailsRequest.OfferDateTime.ToString("M'/'d'/'yyyy");
                    EscrowPeriod = Utility.FormatPrice(_offerDetailsRequest.EscrowPeriodDays.ToString(), false);
                    DownPayment = Convert.ToString(_offerDetailsRequest.DownPayment);
                    // The notAvailable text stands in for a missing link; the CanShow properties
                    // test for exactly that string.
                    PreApprovalLetter = String.IsNullOrEmpty(_offerDetailsRequest.PreApprovedUrl) ? AppResources.LocalizationResources.notAvailable : _offerDetailsRequest.PreApprovedUrl;
                    BuyersLetter = String.IsNullOrEmpty(_offerDetailsRequest.BuyerLetterUrl) ? AppResources.LocalizationResources.notAvailable : _offerDetailsRequest.BuyerLetterUrl;
                    Name = String.IsNullOrEmpty(_offerDetailsRequest.AgentName) ? String.Empty : _offerDetailsRequest.AgentName;
                    this.Email = String.IsNullOrEmpty(_offerDetailsRequest.AgentEmail) ? string.Empty : _offerDetailsRequest.AgentEmail;
                    this.Phone = String.IsNullOrEmpty(_offerDetailsRequest.AgentPhone) ? string.Empty : _offerDetailsRequest.AgentPhone;
                    CompanyName = String.IsNullOrEmpty(_offerDetailsRequest?.AgentCompanyName) ? String.Empty : _offerDetailsRequest?.AgentCompanyName;
                    Licence = String.IsNullOrEmpty(_offerDetailsRequest?.AgentLicenseNbr) ? String.Empty : _offerDetailsRequest?.AgentLicenseNbr;
                    State = String.IsNullOrEmpty(_offerDetailsRequest?.AgentState) ? String.Empty : _offerDetailsRequest?.AgentState;
                    BalanceDueAtClosing = AppResources.LocalizationResources.moneyUnit + String.Format("{0:#,##0}", _offerDetailsRequest.BalanceDueAtClosing);
                    AdditionalFinancingTerms = _offerDetailsRequest.AdditionalFinancingTerms;
                    // A null picture URL falls back to the bundled gray placeholder image; an
                    // empty string is kept as is.
                    Profile = _offerDetailsRequest.ProfilePicUrl != null ? _offerDetailsRequest.ProfilePicUrl : "no_profile_gray.png";
                    // A deposit already starting with "$" or "%" is shown unchanged; otherwise it
                    // is parsed as a number and grouped, e.g. "25000" becomes money unit plus
                    // "25,000". A non-numeric value throws here, and the catch then leaves
                    // Financing and the fields after it unset.
                    EscrowDeposit = _offerDetailsRequest.InitialDepositToEscrow.StartsWith("$") || _offerDetailsRequest.InitialDepositToEscrow.StartsWith("%") ? _offerDetailsRequest.InitialDepositToEscrow : AppResources.LocalizationResources.moneyUnit + String.Format("{0:#,###}", Convert.ToDouble(_offerDetailsRequest.InitialDepositToEscrow));
                    Financing = _offerDetailsRequest.Financing;
                    FirstLoanAmount = AppResources.LocalizationResources.moneyUnit + String.Format("{0:#,##0}", _offerDetailsRequest.FirstLoanAmount);
                    OfferLetter = String.IsNullOrEmpty(_offerDetailsRequest.DetailedOfferLetterUrl) ? AppResources.LocalizationResources.notAvailable : _offerDetailsRequest.DetailedOfferLetterUrl;
                    OtherTerms = _offerDetailsRequest.OtherTerms;
                    // Gives street on one line, then city, state and zip joined by bare commas; a
                    // null PropertyAddress yields just the newline and two commas.
                    Address = string.Format("{0}{1}{2},{3},{4}", _offerDetailsRequest.PropertyAddress?.StreetAddress, Environment.NewLine, _offerDetailsRequest.PropertyAddress?.City, _offerDetailsRequest.PropertyAddress?.StateProvince, _offerDetailsRequest.PropertyAddress?.ZipCode5);
                    // CanNotOffer reads the private request rather than a bound property, so
                    // bindings are told to re-read it once the request has loaded.
                    OnPropertyChanged(nameof(CanNotOffer));
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Sellers must have paid before any of the four button actions; other roles skip the
        /// check. The same gate repeats in the counter, accept and contact handlers.
        /// </summary>
        private async void TapOnRejectOfferBtn(object obj)
        {
            //check if payment is done by seller
            if (Settings.SelectedRole == Roles.SELLER && !await Utility.IsSellerPaymentDone())
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById,
               Settings.ActivityByRoleModel.PropertyId, Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }

            // The response page gets this instance, so its send buttons run SendAcceptanceCommand
            // or SendRejectionCommand on the same loaded request.
            Application.Current.MainPage.Navigation.PushAsync(new OfferResponsePage(this, OfferType.Reject));
        }
        private async void TapOnCounterOfferBtn(object obj)
        {
            //check if payment is done by seller
            if (Settings.SelectedRole == Roles.SELLER && !await Utility.IsSellerPaymentDone())
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById,
               Settings.ActivityByRoleModel.PropertyId, Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }
            // The counter-offer page edits this instance's display strings, which
            // TapOnCounterOfferAcceptance later parses back into the request.
            Application.Current.MainPage.Navigation.PushAsync(new CounterOfferPage(this));
        }
        private async void TapOnAcceptOfferBtn(object obj)
        {
            //check if payment is done by seller
            if (Settings.SelectedRole == Roles.SELLER && !await Utility.IsSellerPaymentDone())
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById,
               Settings.ActivityByRoleModel.PropertyId, Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }
            Application.Current.MainPage.Navigation.PushAsync(new OfferResponsePage(this, OfferType.Accept));
        }
        private async void TapOnContactBtn(object obj)
        {
            //check if payment is done by seller
            if (Settings.SelectedRole == Roles.SELLER && !await Utility.IsSellerPaymentDone())
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById,
               Settings.ActivityByRoleModel.PropertyId, Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }
            // Contact details come from the loaded agent fields, which are empty strings if the
            // agent values were empty, or null if loading never filled them.
            Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage(string.Format(AppResources.LocalizationResources.offerTitle, AppResources.LocalizationResources.contactAgent),
                Name, CompanyName, "seller.png", Phone, Email));
        }
        /// <summary>
        /// Relies on _offerDetailsRequest from the load; if it is still null the exception is
        /// caught and logged. The shared request is changed in place, so a failed save still leaves
        /// it marked as Acceptance.
        /// </summary>
        private async void TapOnSendAcceptance(object obj)
        {
            try
            {
                if (!Utility.IsInternetAvailable())
                    return;
                _offerDetailsRequest.OfferType = "Acceptance";
                _offerDetailsRequest.OfferBy = _offerFrom;
                _offerDetailsRequest.OfferDateTime = DateTime.UtcNow;
                _offerDetailsRequest.OtherTerms = OtherTerms;
                var res = await OfferService.SaveOffer(_offerDetailsRequest);
                // SaveOffer reports success through any non-empty string; on success the alert is
                // awaited before popping back off the response page.
                if (!string.IsNullOrEmpty(res))
                {
                    await Application.Current.MainPage.DisplayAlert("", AppResources.LocalizationResources.offerSaveMsg, AppResources.LocalizationResources.ok);
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                    await Application.Current.MainPage.DisplayAlert("", AppResources.LocalizationResources.FailureMessageDesc, AppResources.LocalizationResources.ok);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private async void TapOnSendRejection(object obj)
        {
            try
            {
                if (!Utility.IsInternetAvailable())
                    return;
                // Nothing is changed or sent unless the user confirms the dialog; cancel leaves
                // the request untouched.
                if (await Application.Current.MainPage.DisplayAlert("Are you sure", AppResources.LocalizationResources.rejectOfferMsg, AppResources.LocalizationResources.ok, AppResources.LocalizationResources.cancel))
                {
                    _offerDetailsRequest.OfferType = "Rejection";
                    _offerDetailsRequest.OfferBy = _offerFrom;
                    _offerDetailsRequest.OfferDateTime = DateTime.UtcNow;
                    _offerDetailsRequest.OtherTerms = OtherTerms;
                    var res = await OfferService.SaveOffer(_offerDetailsRequest);
                    if (!string.IsNullOrEmpty(res))
                    {
                        await Application.Current.MainPage.DisplayAlert("", AppResources.LocalizationResources.rejectedOfferMsg, AppResources.LocalizationResources.ok);
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                        await Application.Current.MainPage.DisplayAlert("", AppResources.LocalizationResources.FailureMessageDesc, AppResources.LocalizationResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Sends a counter offer by reading back the strings the user edited on the counter-offer
        /// page.
        /// </summary>
        private async void TapOnCounterOfferAcceptance(object obj)
        {
            try
            {
                if (!Utility.IsInternetAvailable())
                    return;
                _offerDetailsRequest.OfferType = "CounterOffer";
                _offerDetailsRequest.OfferBy = _offerFrom;
                // This timestamp is replaced below by the date parsed from OfferDate, so a counter
                // offer carries the edited date, not the current time.
                _offerDetailsRequest.OfferDateTime = DateTime.UtcNow;
                _offerDetailsRequest.OtherTerms = OtherTerms;



                // Each formatted display string is run through Utility.GetDigits and converted to
                // a number, with an empty string sent as 0.
                _offerDetailsRequest.OfferPrice = String.IsNullOrEmpty(PurchasePrice) ? 0 : Convert.ToDouble(Utility.GetDigits(PurchasePrice));
                _offerDetailsRequest.OfferDateTime = Utility.FormatDate(OfferDate);
                _offerDetailsRequest.EscrowPeriodDays = String.IsNullOrEmpty(EscrowPeriod) ? 0 : Convert.ToInt32(Utility.GetDigits(EscrowPeriod));
                _offerDetailsRequest.DownPayment = String.IsNullOrEmpty(DownPayment) ? 0: Convert.ToDouble(Utility.GetDigits(DownPayment)); 
                _offerDetailsRequest.BalanceDueAtClosing = String.IsNullOrEmpty(Utility.GetDigits(BalanceDueAtClosing)) ? 0 : Convert.ToDouble(Utility.GetDigits(BalanceDueAtClosing));
                _offerDetailsRequest.AdditionalFinancingTerms = AdditionalFinancingTerms;
                // The deposit stays a string in the request: "0" when empty, otherwise the
                // GetDigits result.
                _offerDetailsRequest.InitialDepositToEscrow = String.IsNullOrEmpty(EscrowDeposit) ? "0": Utility.GetDigits(EscrowDeposit);
                _offerDetailsRequest.Financing = Financing;
                _offerDetailsRequest.FirstLoanAmount = String.IsNullOrEmpty(Utility.GetDigits(FirstLoanAmount)) ? 0 : Convert.ToDouble(Utility.GetDigits(FirstLoanAmount));
                _offerDetailsRequest.OtherTerms = OtherTerms;



                var res = await OfferService.SaveOffer(_offerDetailsRequest);
                if (!string.IsNullOrEmpty(res))
                {
                    await Application.Current.MainPage.DisplayAlert("", AppResources.LocalizationResources.offerSaveMsg, AppResources.LocalizationResources.ok);
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                    await Application.Current.MainPage.DisplayAlert("", AppResources.LocalizationResources.FailureMessageDesc, AppResources.LocalizationResources.ok);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
        #region Public Binding Property
        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; OnPropertyChanged(); }
        }
        private string _header;
        public string Header
        {
            get { return _header; }
            set { _header = value; OnPropertyChanged(); }
        }
        private string _description;
        public string CityStateZip
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged(); }
        }
        private string _profile;
        public string Profile
        {
            get { return _profile; }
            set { _profile = value; OnPropertyChanged(); }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged(); }
        }
        private string _email;
        public string Email
        {
            get { return _email; }
            set { _email = value; OnPropertyChanged(); }
        }
        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; OnPropertyChanged(); }
        }
        private string _address;
        public string Address
        {
            get { return _address; }
            set { _address = value; OnPropertyChanged(); }
        }
        private string _companyName;
        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; OnPropertyChanged(); }
        }
        private string _licence;
        public string Licence
        {
            get { return _licence; }
            set { _licence = value; OnPropertyChanged(); }
        }
        private string _state;
        public string State
        {
            get { return _state; }
            set { _state = value; OnPropertyChanged(); }
        }
        private string _offerDate;
        public string OfferDate
        {
            get { return _offerDate; }
            set { _offerDate = value; OnPropertyChanged(); }
        }
        private string _purchasePrice;
        public string PurchasePrice
        {
            get { return _purchasePrice; }
            set { _purchasePrice = value; OnPropertyChanged(); }
        }
        private string _escrowPeriod;
        public string EscrowPeriod
        {
            get { return _escrowPeriod; }
            set { _escrowPeriod = value; OnPropertyChanged(); }
        }
        private string _downPayment;
        public string DownPayment
        {
            get { return _downPayment; }
            set { _downPayment = value; OnPropertyChanged(); }
        }
        private string _balanceDueAtClosing;
        public string BalanceDueAtClosing
        {
            get { return _balanceDueAtClosing; }
            set { _balanceDueAtClosing = value; OnPropertyChanged(); }
        }
        private string _financing;
        public string Financing
        {
            get { return _financing; }
            set { _financing = value; OnPropertyChanged(); }
        }
        private string _additionalFinancingTerms;
        public string AdditionalFinancingTerms
        {
            get { return _additionalFinancingTerms; }
            set { _additionalFinancingTerms = value; OnPropertyChanged(); }
        }
        private string _preApprovalLetter;
        public string PreApprovalLetter
        {
            get { return _preApprovalLetter; }
            set { _preApprovalLetter = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanShowPreApprovalLetter)); }
        }
        private string _buyersLetter;
        public string BuyersLetter
        {
            get { return _buyersLetter; }
            set { _buyersLetter = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanShowBuyersLetter)); }
        }
        private string _offerLetter;
        public string OfferLetter
        {
            get { return _offerLetter; }
            set { _offerLetter = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanShowOfferLetter)); }
        }
        /// <summary>
        /// These return the localized yes or no text, not a bool: no when the link is empty or
        /// equals the notAvailable text, yes otherwise. Each letter setter raises the matching
        /// CanShow change.
        /// </summary>
        public string CanShowPreApprovalLetter { get { return string.IsNullOrEmpty(PreApprovalLetter) || PreApprovalLetter.Equals(AppResources.LocalizationResources.notAvailable) ? AppResources.LocalizationResources.no : AppResources.LocalizationResources.yes; } }
        public string CanShowBuyersLetter { get { return string.IsNullOrEmpty(BuyersLetter) || BuyersLetter.Equals(AppResources.LocalizationResources.notAvailable) ? AppResources.LocalizationResources.no : AppResources.LocalizationResources.yes; } }
        public string CanShowOfferLetter { get { return string.IsNullOrEmpty(OfferLetter) || OfferLetter.Equals(AppResources.LocalizationResources.notAvailable) ? AppResources.LocalizationResources.no : AppResources.LocalizationResources.yes; } }
        private string _escrowDeposit;

        public string EscrowDeposit
        {
            get { return _escrowDeposit; }
            set { _escrowDeposit = value; OnPropertyChanged(); }
        }
        private string _otherTerms;

        public string OtherTerms
        {
            get { return _otherTerms; }
            set { _otherTerms = value; OnPropertyChanged(); }
        }
        private string _firstLoanAmount;
        public string FirstLoanAmount
        {
            get { return _firstLoanAmount; }
            set { _firstLoanAmount = value; OnPropertyChanged(); }
        }
        private ObservableCollection<string> _financingList;
        public ObservableCollection<string> FinancingList
        {
            get { return _financingList; }
            set { _financingList = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// _offerFrom is the viewer's role as given to the constructor; it is written as OfferBy on
        /// every response and compared against the loaded OfferBy.
        /// </summary>
        private string _offerFrom;
        private string _offerId;
        private bool _isOriginalOffer;
        /// <summary>
        /// Filled by GetOfferDetail and then reused and changed in place by all three Send
        /// commands; stays null if the load fails.
        /// </summary>
        private OfferDetailsRequest _offerDetailsRequest;
        #endregion
        #region Commands
        //Contact
        public ICommand ContactCommand { private set; get; }
        //AcceptOffer
        public ICommand AcceptOfferCommand { private set; get; }
        //CounterOffer
        public ICommand CounterOfferCommand { private set; get; }
        //RejectOffer
        public ICommand RejectOfferCommand { private set; get; }
        //Send Acceptance
        public ICommand SendAcceptanceCommand { private set; get; }
        //Send Rejection
        public ICommand SendRejectionCommand { private set; get; }
        //Send Counter Offer
        public ICommand SendCounterOfferCommand { private set; get; }
        #endregion
        #region Public Properties
        /// <summary>
        /// Tablets get a fixed 160; on other devices the size is a third of the screen width minus
        /// 30, e.g. width 390 gives 100.
        /// </summary>
        public double ButtonSize
        {
            get { return Device.Idiom == TargetIdiom.Tablet ? 160 : ScreenSize.ScreenWidth / 3 - 30; }
        }
        /// <summary>
        /// Half the button size, e.g. 50 for a 100-unit button, so the corners meet in a round
        /// shape when width and height are equal.
        /// </summary>
        public double ButtonCornerRadius
        {
            get { return ButtonSize / 2; }
        }
        /// <summary>
        /// Stays false until the details load and CanNotOffer is re-raised. Then it is true for an
        /// original offer, or when the last offer came from this same role. It is also true once
        /// the offer type is Rejection or Acceptance. For example, a counter offer by "BUYER"
        /// viewed with role "SELLER" gives false. The role check uses case-sensitive Equals, while
        /// the load sent an upper-cased role.
        /// </summary>
        public bool CanNotOffer
        {
            get
            {
                bool isDisabled = false;
                if (_offerDetailsRequest != null)
                {
                    if (_isOriginalOffer)
                        return true;
                    isDisabled = _offerDetailsRequest.OfferBy.Equals(_offerFrom);
                    if (isDisabled)
                        return isDisabled;
                    if (_offerDetailsRequest.OfferType.Equals("Rejection") || _offerDetailsRequest.OfferType.Equals("Acceptance"))
                        isDisabled = true;
                }
                return isDisabled;
            }
        }
        #endregion
    }
}
