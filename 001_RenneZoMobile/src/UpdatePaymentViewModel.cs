/*
 * Backs a screen for editing the user's stored payment method, either a credit card or a bank
 * (ACH) account, chosen once by the type string given to the constructor. The constructor fills
 * the pick lists and calls GetReloadData, which copies the stored card or account details into
 * bindable properties and then calls BindData to build a two-row options list. The update command
 * routes to SaveCreditCardAPI or SaveACHAPI, which check the properties in a fixed order, stop at
 * the first failure with an alert, write the values into the shared _paymentData object and send
 * it through the IDirectSales service. After a successful save the details are fetched again,
 * handed to the static UpdatePaymentObject callback, and the page is popped.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class UpdatePaymentViewModel : BaseViewModel
    {
        /// <summary>
        /// Bound to the update button; set once in the constructor to TapOnupdateBtn.
        /// </summary>
        public ICommand UpdatePaymentCommand { get; private set; }
        /// <summary>
        /// Resolved through the Xamarin.Forms DependencyService with GlobalInstance, so every view
        /// model uses one shared service object for loading and saving card and ACH details.
        /// </summary>
        private IDirectSales DirectSalesService = DependencyService.Get<IDirectSales>(DependencyFetchTarget.GlobalInstance);

        private string _firstName;
        private string _nameOnCard;
        private string _lastName;
        private string _billingAddress;
        private string _cardNumber;
        private string _cvv;
        private string _cvvLength;
        private string _city;
        private string _zipcode;
        private string _selectedState;
        private string _accountName;
        private string _accountNumber;
        private string _routingNumber;
        private string _selectedCardType;
        private string _selectedExpMonth;
        private int _selectedExpYear;
        private DateTime _expirationDate;
        private ObservableCollection<string> _stateList;
        private ObservableCollection<string> _cardType;
        private ObservableCollection<string> _cardExpMonth;
        private ObservableCollection<int> _cardExpYear;
        /// <summary>
        /// Matches when the text contains any one of the listed punctuation characters anywhere,
        /// and the saves use it to reject names, account name and billing address; "Oak Rd." fails
        /// because of the period while "Oak Rd" passes, since letters and spaces are not in the
        /// set.
        /// </summary>
        private Regex hasSymbols = new Regex(@"[!@#$%^&*()_+=\[{\]};:<>|./?,-]");
        /// <summary>
        /// Anchored at both ends, so it matches only a non-empty string made entirely of the digits
        /// 0-9; "12345678" matches, "1234-5678" does not.
        /// </summary>
        private Regex hasNumber = new Regex(@"^[0-9]+$");
        /// <summary>
        /// Holds the object given to the constructor until an API reload replaces it with a fresh
        /// server copy; the save methods write into this same instance when it is not null, so the
        /// caller's object carries the edits.
        /// </summary>
        public Payment_DTO _paymentData;
        private string _type;
        private bool _isVisibleCreditCardView;
        private bool _isVisibleACHView;
        /// <summary>
        /// Static, so it is shared by all instances: whatever is assigned here receives the
        /// reloaded payment data after any successful card or ACH save.
        /// </summary>
        public static Action<Payment_DTO> UpdatePaymentObject;
        private ObservableCollection<WrappedListItem<PaymentListModel>> _paymentListModel;

        /// <summary>
        /// type must equal LocalizationResources.creditCard to get the card view; any other string
        /// selects the ACH view. It must not be null, because every branch in this class calls
        /// _type.Equals on it.
        /// </summary>
        public UpdatePaymentViewModel(Payment_DTO paymentData, string type)
        {
            _type = type;
            _paymentData = paymentData;
            UpdatePaymentCommand = new Command(TapOnupdateBtn);
            PaymentListModel = new ObservableCollection<WrappedListItem<PaymentListModel>>();
            StateList = new ObservableCollection<string>();
            // Only the keys of the pairs from Utility.StateList() are kept as the state names;
            // loaded StateProvince values are assigned to SelectedState as they come.
            StateList = new ObservableCollection<string>(
                                 Utility.StateList().Select(x => x.Key));
            // Month names follow the current culture; the array also carries a 13th, empty entry,
            // and indexes 0 to 11 map to January through December, which the load and save code
            // both rely on.
            CardExpMonth = new ObservableCollection<string>(DateTimeFormatInfo.CurrentInfo.MonthNames.ToList());
            // Thirty consecutive years starting with the current one: if the current year is Y,
            // the list runs from Y to Y+29.
            CardExpYear = new ObservableCollection<int>(Enumerable.Range(DateTime.Now.Year, 30).ToList());
            // Order matters: the save stores a card type as this list's index plus one, so
            // American Express is 1, Discover 2, MasterCard 3 and Visa 4.
            CardTypeList = new ObservableCollection<string>();
            CardTypeList.Add("American Express");
            CardTypeList.Add("Discover");
            CardTypeList.Add("MasterCard");
            CardTypeList.Add("Visa");
            // Called without await and with isAPICall false, so no await inside is reached and the
            // fields are filled from paymentData before the constructor returns.
            GetReloadData();
        }
        
        /// <summary>
        /// Sets which view is visible, optionally refetches details from the service, copies them
        /// into the bindable properties, and always ends by rebuilding the list through BindData.
        /// With isAPICall true, a null result or one without the matching details leaves
        /// _paymentData as it was.
        /// </summary>
        public async Task GetReloadData(bool isAPICall = false)
        {
            if(_type.Equals(LocalizationResources.creditCard))
            {
                IsVisibleCreditCardView = true;
                IsVisibleACHView = false;

                if (isAPICall)
                {
                    var result = await DirectSalesService.GetCreditCardDetails(Settings.LoggedInUserId, Settings.ActivityByRoleModel.ActivityByRole.ToString());
                    // Only a result carrying card details replaces _paymentData; otherwise the
                    // earlier data stays in use.
                    if (result != null && result.CardDetails_DTO != null)
                        _paymentData = result;
                }

                // Without card details nothing is copied, so the form keeps whatever values it
                // already had.
                if (_paymentData != null && _paymentData.CardDetails_DTO != null)
                {
                    FirstName = _paymentData.CardDetails_DTO?.FirstName;
                    LastName = _paymentData.CardDetails_DTO?.LastName;
                    // A stored CVV of 0 is shown as an empty box rather than "0".
                    this.Cvv = _paymentData.CardDetails_DTO.CVV != 0 ? _paymentData.CardDetails_DTO.CVV.ToString() : string.Empty;
                    BillingAddress = _paymentData.CardDetails_DTO?.CardBillingAddress?.StreetAddress;
                    City = _paymentData.CardDetails_DTO?.CardBillingAddress?.City;
                    SelectedState = _paymentData.CardDetails_DTO?.CardBillingAddress?.StateProvince;
                    ZipCode = _paymentData.CardDetails_DTO?.CardBillingAddress?.ZipCode5;
                    
                    if (_paymentData.CardDetails_DTO.ExpDate != null)
                    {
                        // ExpDate is read as month first: the first two characters give the month
                        // number, so "08" selects CardExpMonth[7], the eighth name in the list.
                        int mnth = Convert.ToInt32(_paymentData.CardDetails_DTO.ExpDate.Substring(0, 2));
                        SelectedExpMonth = CardExpMonth[mnth - 1];
                        // Removing any slash and taking the number modulo 100 keeps the last two
                        // digits as the year: "0830" or "08/30" becomes 830, 830 % 100 is 30, and
                        // "20" + "30" gives 2030.
                        var year = "20" + (Convert.ToInt32(_paymentData.CardDetails_DTO.ExpDate.Replace("/", "")) % 100).ToString();
                        SelectedExpYear = Convert.ToInt32(year);
                    }
                }
            }
            else
            {
                // The ACH branch mirrors the card branch, but it fetches with GetACHDetails and
                // copies from BankAccountDetails_DTO and its ACHBillingAddress.
                IsVisibleACHView = true;
                IsVisibleCreditCardView = false;
                if (isAPICall)
                {
                    var result = await DirectSalesService.GetACHDetails(Settings.LoggedInUserId, Settings.ActivityByRoleModel.ActivityByRole.ToString());
                    if (result != null && result.BankAccountDetails_DTO != null)
                        _paymentData = result;
                }

                if (_paymentData != null && _paymentData.BankAccountDetails_DTO != null)
                {
                    FirstName = _paymentData.BankAccountDetails_DTO?.FirstName;
                    LastName = _paymentData.BankAccountDetails_DTO?.LastName;
                    BillingAddress = _paymentData.BankAccountDetails_DTO?.ACHBillingAddress?.StreetAddress;
                    City = _paymentData.BankAccountDetails_DTO?.ACHBillingAddress?.City;
                    SelectedState = _paymentData.BankAccountDetails_DTO?.ACHBillingAddress?.StateProvince;
                    ZipCode = _paymentData.BankAccountDetails_DTO?.ACHBillingAddress?.ZipCode5;
                    // AccountName is filled from BeneficiaryName, the same field SaveACHAPI writes
                    // AccountName into for a new account.
                    AccountName = _paymentData.BankAccountDetails_DTO.BeneficiaryName;
                    RoutingNumber = _paymentData.BankAccountDetails_DTO.BankRoutingNumber;
                    BillingAddress = _paymentData.BankAccountDetails_DTO?.ACHBillingAddress?.StreetAddress;
                    City = _paymentData.BankAccountDetails_DTO?.ACHBillingAddress?.City;
                    SelectedState = _paymentData.BankAccountDetails_DTO?.ACHBillingAddress?.StateProvince;
                    ZipCode = _paymentData.BankAccountDetails_DTO?.ACHBillingAddress?.ZipCode5;
                }
            }
            // Runs for both kinds even when no details were found, so the list is rebuilt on every
            // load.
            BindData(_paymentData);
        }

        /// <summary>
        /// Clears and refills PaymentListModel with two rows: the first describes the current card
        /// or account with IsNew false, the second offers replacement with IsNew true. Null parts
        /// of paymentData pass through ?. and string.Format prints a null argument as empty text.
        /// </summary>
        public void BindData(Payment_DTO paymentData)
        {
            PaymentListModel.Clear();

            if (_type.Equals(LocalizationResources.creditCard))
            {
                // The title puts the stored CardNumber value after the fixed masked prefix; the
                // subtitle splits ExpDate into its two halves, so "0830" shows as "08/30".
                PaymentListModel.Add(new WrappedListItem<PaymentListModel>()
                {
                    IsSingleChecked = false,
                    Item = new PaymentListModel
                    {
                        Title = string.Format("Modify Card: XXXX-XXXX-XXXX-{0}", paymentData?.CardDetails_DTO?.CardNumber),
                        SubTitle = string.Format("Expiry Date : {0}/{1}", paymentData?.CardDetails_DTO?.ExpDate?.Substring(0, 2), paymentData?.CardDetails_DTO?.ExpDate?.Substring(2, 2)),
                        IsNew = false,
                    }
                }); ;
                // IsNew true marks the row that stands for replacing the stored card instead of
                // editing it.
                PaymentListModel.Add(new WrappedListItem<PaymentListModel>()
                {
                    IsSingleChecked = false,
                    Item = new PaymentListModel { Title = "Delete and Add a New Card", SubTitle = string.Empty, IsNew = true, }
                });
            }
            else
            {
                // Only the stored BankAccountNumber value follows the fixed XXXXXX mask; the
                // routing number is not shown in the list.
                PaymentListModel.Add(new WrappedListItem<PaymentListModel>()
                {
                    IsSingleChecked = false,
                    Item = new PaymentListModel { Title = string.Format("Modify Account : XXXXXX{0}", paymentData?.BankAccountDetails_DTO?.BankAccountNumber), SubTitle = string.Empty, IsNew = false, }
                });
                // IsNew true marks the row that stands for replacing the stored bank account.
                PaymentListModel.Add(new WrappedListItem<PaymentListModel>()
                {
                    IsSingleChecked = false,
                    Item = new PaymentListModel { Title = "Delete and Add a New Bank Account", SubTitle = string.Empty, IsNew = true, }
                });
            }
        }

        /// <summary>
        /// async void because a command handler returns nothing; both save methods wrap their whole
        /// body in try/catch, so their exceptions are logged there and do not reach this handler.
        /// </summary>
        async void TapOnupdateBtn(object obj)
        {
            if (_type.Equals(LocalizationResources.creditCard))
                await SaveCreditCardAPI();
            else
                await SaveACHAPI();
        }

        /// <summary>
        /// Saves the card in three stages: checks for a new card run only when no card is stored
        /// yet, checks on CVV and the billing address always run, then the DTO is built and sent.
        /// Each failed check shows one alert and returns, so the user sees only the first problem.
        /// Without internet the method does nothing and shows nothing.
        /// </summary>
        private async Task SaveCreditCardAPI()
        {
            try
            {
                if (Utility.IsInternetAvailable())
                {
                    // When a card already exists, name, number, type and expiry are neither
                    // checked nor written again; only CVV and the billing address are taken from
                    // the form.
                    if (_paymentData?.CardDetails_DTO == null)
                    {
                        if (string.IsNullOrEmpty(SelectedCardType))
                        {
                            DisplayAlert(string.Format("Please {0}", LocalizationResources.selectCardType));
                            return;
                        }

                        if (string.IsNullOrEmpty(FirstName))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.firstname.ToLower()));
                            return;
                        }

                        if (hasSymbols.IsMatch(FirstName))
                        {
                            DisplayAlert(string.Format(LocalizationResources.speacialCharAlertMsg, LocalizationResources.firstname.ToLower()));
                            return;
                        }

                        if (string.IsNullOrEmpty(LastName))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.lastname.ToLower()));
                            return;
                        }

                        if (hasSymbols.IsMatch(LastName))
                        {
                            DisplayAlert(string.Format(LocalizationResources.speacialCharAlertMsg, LocalizationResources.lastname.ToLower()));
                            return;
                        }

                        if (string.IsNullOrEmpty(CardNumber))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.cardNumber.ToLower()));
                            return;
                        }

                        // Any card number of 15 characters or more passes this check.
                        if (CardNumber.Length < 15)
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, "valid Card Number"));
                            return;
                        }

                        if (string.IsNullOrEmpty(this.Cvv))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.cvv.ToLower()));
                            return;
                        }

                        if (string.IsNullOrEmpty(SelectedExpMonth))
                        {
                            DisplayAlert(string.Format("Please {0}", LocalizationResources.selectMonth));
                            return;
                        }

                        if (SelectedExpYear == 0)
                        {
                            DisplayAlert(string.Format("Please {0}", LocalizationResources.selectYear));
                            return;
                        }

                        // American Express accepts a CVV of 3 or 4 characters; any other type
                        // needs at least 3.
                        if (SelectedCardType.ToLower() == "american express")
                        {
                            if (Cvv.Length < 3 || Cvv.Length > 4)
                            {
                                DisplayAlert("CVV should have 3 / 4 digits");
                                return;
                            }
                        }
                        else if (Cvv.Length < 3)
                        {
                            DisplayAlert("CVV should have 3 digits");
                            return;
                        }
                    }

                    // Repeats the CVV check for stored cards, where the block above is skipped, so
                    // a CVV is required on every save.
                    if (string.IsNullOrEmpty(this.Cvv))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.cvv.ToLower()));
                        return;
                    }

                    if (string.IsNullOrEmpty(BillingAddress))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.billingAddress.ToLower()));
                        return;
                    }

                    // Addresses holding punctuation such as a period or comma are rejected here.
                    if (hasSymbols.IsMatch(BillingAddress))
                    {
                        DisplayAlert(string.Format(LocalizationResources.speacialCharAlertMsg, LocalizationResources.billingAddress.ToLower()));
                        return;
                    }

                    if (string.IsNullOrEmpty(ZipCode))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.zipCode.ToLower()));
                        return;
                    }

                    // ZipCode is accepted only when Utility.GetDigits(ZipCode) returns exactly
                    // five characters.
                    if (!string.IsNullOrEmpty(ZipCode) && Utility.GetDigits(ZipCode).Length != 5)
                    {
                        DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.zipCode.ToLower()));
                        return;
                    }

                    if (string.IsNullOrEmpty(City))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.city.ToLower()));
                        return;
                    }

                    if (string.IsNullOrEmpty(SelectedState))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.validzipcode.ToLower()));
                        return;
                    }

                    // Reuses _paymentData when present, so a stored card is updated in place;
                    // UserId is always set to the logged-in user.
                    var paymentDTO = _paymentData ?? new Payment_DTO();
                    paymentDTO.UserId = Settings.LoggedInUserId;
                    // Keeps the stored card object if there is one, or starts a new one for a
                    // first card.
                    var cardDetails_DTO = paymentDTO.CardDetails_DTO ?? new CardDetails_DTO();

                    if (_paymentData?.CardDetails_DTO == null)
                    {
                        cardDetails_DTO.FirstName = FirstName;
                        cardDetails_DTO.LastName = LastName;
                        cardDetails_DTO.NameOnCard = FirstName + " " + LastName;
                        cardDetails_DTO.CardNumber = CardNumber;
                        // FindIndex plus one turns the selected name into a 1-based code: "Visa"
                        // sits at index 3 and becomes 4.
                        cardDetails_DTO.CardType = CardTypeList.ToList().FindIndex(x => x.Equals(SelectedCardType)) + 1;
                        // Same 1-based mapping for months: with English names, "March" is index 2,
                        // so expMonth is 3.
                        var expMonth = CardExpMonth.ToList().FindIndex(x => x.Equals(SelectedExpMonth)) + 1;
                        // Builds the MMYY string that GetReloadData parses back: month 3 pads to
                        // "03", year 2030 % 100 is 30, giving "0330".
                        cardDetails_DTO.ExpDate = string.Format("{0}{1}", expMonth.ToString().Length == 1 ? "0" + expMonth.ToString() : expMonth.ToString(), (SelectedExpYear % 100));
                    }

                    // Convert.ToInt32 throws on non-numeric text; the catch below only logs it, so
                    // the save stops with no alert.
                    cardDetails_DTO.CVV = Convert.ToInt32(this.Cvv);
                    // Keeps an existing Address object and overwrites its four fields, or creates
                    // one for a new card.
                    var cardBillingAddress = cardDetails_DTO.CardBillingAddress ?? new Address();
                    cardBillingAddress.StreetAddress = BillingAddress;
                    cardBillingAddress.City = City;
                    cardBillingAddress.StateProvince = SelectedState;
                    cardBillingAddress.ZipCode5 = ZipCode;
                    cardDetails_DTO.CardBillingAddress = cardBillingAddress;
                    paymentDTO.CardDetails_DTO = cardDetails_DTO;
                    // Role and Email come from the global Settings on every save; a missing role
                    // model or contact leaves them null.
                    cardDetails_DTO.Role = Settings.ActivityByRoleModel?.ActivityByRole.ToString();
                    cardDetails_DTO.Email = Settings.LoggedInUserDetails?.Contact?.Email;

                    // paymentDTO here is the same object as _paymentData whenever that was not
                    // null.
                    var result = await DirectSalesService.SaveCreditCardDetails(paymentDTO);
                    // Success needs both a Success status and a non-null Result; anything else
                    // shows the service's message.
                    if (result?.Status == ServiceStatus.Success && result?.Result != null)
                    {
                        // Refetches from the service before notifying, so the UpdatePaymentObject
                        // callback receives server data and this page's list is rebuilt.
                        await GetReloadData(true);
                        if (UpdatePaymentObject != null)
                            UpdatePaymentObject?.Invoke(_paymentData);

                        await DisplayAlertWithoutTitle(LocalizationResources.saveSuccessMsg);
                        // Pops the current top page of the main navigation stack once the awaited
                        // alert completes.
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                    {
                        await DisplayAlertWithoutTitle(result.Message);
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks, the conversion, the service call or navigation
                // ends here and is only logged; the user gets no message.
                ex.LogException();
            }
        }

        /// <summary>
        /// Same three-stage flow as SaveCreditCardAPI for bank accounts: account name, number and
        /// routing number are checked and written only when no account is stored, while the billing
        /// address fields are checked on every save. Without internet nothing happens.
        /// </summary>
        private async Task SaveACHAPI()
        {
            try
            {
                if (Utility.IsInternetAvailable())
                {
                    // With a stored account these checks are skipped and the account identity is
                    // not written again.
                    if (_paymentData?.BankAccountDetails_DTO == null)
                    {
                        if (string.IsNullOrEmpty(AccountName))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.accountName.ToLower()));
                            return;
                        }

                        if (hasSymbols.IsMatch(AccountName))
                        {
                            DisplayAlert(string.Format(LocalizationResources.speacialCharAlertMsg, LocalizationResources.accountName.ToLower()));
                            return;
                        }

                        if (string.IsNullOrEmpty(AccountNumber))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.accountNumber.ToLower()));
                            return;
                        }

                        // Length is checked before the digits-only test, so "12ab" gets the length
                        // alert and "1234ab" the invalid-field alert.
                        if (AccountNumber.Length < 6)
                        {
                            DisplayAlert("Account Number cannot be less than 6 digits");
                            return;
                        }

                        // The whole account number must be digits, so spaces or dashes fail here.
                        if (!hasNumber.IsMatch(AccountNumber))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.accountNumber.ToLower()));
                            return;
                        }

                        if (string.IsNullOrEmpty(RoutingNumber))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.routingNumber.ToLower()));
                            return;
                        }

                        // The routing number must be digits only; this is its only format check.
                        if (!hasNumber.IsMatch(RoutingNumber))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.routingNumber.ToLower()));
                            return;
                        }
                    }

                    if (string.IsNullOrEmpty(BillingAddress))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.billingAddress.ToLower()));
                        return;
                    }

                    if (hasSymbols.IsMatch(BillingAddress))
                    {
                        DisplayAlert(string.Format(LocalizationResources.speacialCharAlertMsg, LocalizationResources.billingAddress.ToLower()));
                        return;
                    }

                    if (string.IsNullOrEmpty(ZipCode))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.zipCode.ToLower()));
                        return;
                    }

                    if (!string.IsNullOrEmpty(ZipCode) && Utility.GetDigits(ZipCode).Length != 5)
                    {
                        DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.zipCode.ToLower()));
                        return;
                    }

                    if (string.IsNullOrEmpty(City))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.city.ToLower()));
                        return;
                    }

                    if (string.IsNullOrEmpty(SelectedState))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.validzipcode.ToLower()));
                        return;
                    }

                    // A stored account object is updated in place, as in the card save.
                    var paymentDTO = _paymentData ?? new Payment_DTO();
                    paymentDTO.UserId = Settings.LoggedInUserId;
                    var bankAccountDetails_DTO = paymentDTO.BankAccountDetails_DTO ?? new BankAccountDetails_DTO();

                    // Only a new account gets its identity fields; for a stored one only address,
                    // role and email are refreshed.
                    if (_paymentData?.BankAccountDetails_DTO == null)
                    {
                        // For a new account, AccountName goes into both FirstName and
                        // BeneficiaryName, and LastName comes from the LastName property.
                        bankAccountDetails_DTO.FirstName = AccountName;
                        bankAccountDetails_DTO.LastName = LastName;
                        bankAccountDetails_DTO.BeneficiaryName = AccountName;
                        bankAccountDetails_DTO.BankAccountNumber = AccountNumber;
                        bankAccountDetails_DTO.BankRoutingNumber = RoutingNumber;
                    }

                    // Keeps an existing ACH address object and overwrites its four fields, or
                    // creates one.
                    var byACHBillingAddress = bankAccountDetails_DTO.ACHBillingAddress ?? new Address();
                    byACHBillingAddress.StreetAddress = BillingAddress;
                    byACHBillingAddress.City = City;
                    byACHBillingAddress.StateProvince = SelectedState;
                    byACHBillingAddress.ZipCode5 = ZipCode;
                    bankAccountDetails_DTO.ACHBillingAddress = byACHBillingAddress;
                    bankAccountDetails_DTO.Role = Settings.ActivityByRoleModel?.ActivityByRole.ToString();
                    bankAccountDetails_DTO.Email = Settings.LoggedInUserDetails?.Contact?.Email;
                    paymentDTO.BankAccountDetails_DTO = bankAccountDetails_DTO;

                    var result = await DirectSalesService.SaveACHDetails(paymentDTO);
                    // Same success rule as the card save: a Success status and a non-null Result.
                    if (result?.Status == ServiceStatus.Success && result?.Result != null)
                    {
                        // Reload from the service first, so the callback and the list see the
                        // saved account as the server returns it.
                        await GetReloadData(true);
                        if (UpdatePaymentObject != null)
                            UpdatePaymentObject?.Invoke(_paymentData);

                        await DisplayAlertWithoutTitle(LocalizationResources.saveSuccessMsg);
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                    {
                        await DisplayAlertWithoutTitle(result.Message);
                    }


                }
            }
            catch (Exception ex)
            {
                // Logged only, as in the card save; the user sees no message.
                ex.LogException();
            }
        }

        /// <summary>
        /// Rows built by BindData; the constructor creates the collection once and BindData only
        /// clears and refills it, so the bound view keeps the same instance.
        /// </summary>
        public ObservableCollection<WrappedListItem<PaymentListModel>> PaymentListModel
        {
            get => _paymentListModel; set => SetProperty<ObservableCollection<WrappedListItem<PaymentListModel>>>(ref _paymentListModel, value);
        }

        /// <summary>
        /// Shared by both views; the card save requires it and sends it, and it is filled for ACH
        /// from the bank account details.
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                _firstName = value;
                OnPropertyChanged(nameof(FirstName));
            }
        }
        public string LastName
        {
            get { return _lastName; }
            set
            {
                _lastName = value;
                OnPropertyChanged(nameof(LastName));
            }
        }

        public bool IsVisibleCreditCardView
        {
            get { return _isVisibleCreditCardView; }
            set
            {
                _isVisibleCreditCardView = value;
                OnPropertyChanged(nameof(IsVisibleCreditCardView));
            }
        }

        public bool IsVisibleACHView
        {
            get { return _isVisibleACHView; }
            set
            {
                _isVisibleACHView = value;
                OnPropertyChanged(nameof(IsVisibleACHView));
            }
        }
        public string AccountName
        {
            get { return _accountName; }
            set
            {
                _accountName = value;
                OnPropertyChanged(nameof(AccountName));
            }
        }
        public string AccountNumber
        {
            get { return _accountNumber; }
            set
            {
                _accountNumber = value;
                OnPropertyChanged(nameof(AccountNumber));
            }
        }

        public string RoutingNumber
        {
            get { return _routingNumber; }
            set
            {
                _routingNumber = value;
                OnPropertyChanged(nameof(RoutingNumber));
            }
        }

        public string CardNumber
        {
            get { return _cardNumber; }
            set
            {
                _cardNumber = value;
                OnPropertyChanged(nameof(CardNumber));
            }
        }

        /// <summary>
        /// Held as text so an empty box stays empty; it becomes an int only when saving.
        /// </summary>
        public string Cvv
        {
            get { return _cvv; }
            set
            {
                _cvv = value;
                OnPropertyChanged(nameof(Cvv));
            }
        }

        public string CvvLength
        {
            get { return _cvvLength; }
            set
            {
                _cvvLength = value;
                OnPropertyChanged(nameof(CvvLength));
            }
        }

        public string BillingAddress
        {
            get { return _billingAddress; }
            set
            {
                _billingAddress = value;
                OnPropertyChanged(nameof(BillingAddress));
            }
        }

        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                OnPropertyChanged(nameof(City));
            }
        }

        public string ZipCode
        {
            get { return _zipcode; }
            set
            {
                _zipcode = value;
                OnPropertyChanged(nameof(ZipCode));
            }
        }

        public string SelectedState
        {
            get { return _selectedState; }
            set
            {
                _selectedState = value;
                OnPropertyChanged(nameof(SelectedState));
            }
        }

        public string SelectedCardType
        {
            get { return _selectedCardType; }
            set
            {
                _selectedCardType = value;
                OnPropertyChanged(nameof(SelectedCardType));
            }
        }

        public string SelectedExpMonth
        {
            get { return _selectedExpMonth; }
            set
            {
                _selectedExpMonth = value;
                OnPropertyChanged(nameof(SelectedExpMonth));
            }
        }

        /// <summary>
        /// Zero means no year was chosen and fails the card checks; loaded and picked values are
        /// four-digit years such as those in CardExpYear.
        /// </summary>
        public int SelectedExpYear
        {
            get { return _selectedExpYear; }
            set
            {
                _selectedExpYear = value;
                OnPropertyChanged(nameof(SelectedExpYear));
            }
        }

        /// <summary>
        /// Setting any of these list properties replaces the whole instance and raises a change
        /// notification.
        /// </summary>
        public ObservableCollection<string> StateList
        {
            get { return _stateList; }
            set
            {
                _stateList = value;
                OnPropertyChanged(nameof(StateList));
            }
        }

        public ObservableCollection<string> CardTypeList
        {
            get { return _cardType; }
            set
            {
                _cardType = value;
                OnPropertyChanged(nameof(CardTypeList));
            }
        }

        /// <summary>
        /// Index i holds month i+1; GetReloadData and SaveCreditCardAPI both depend on that
        /// mapping.
        /// </summary>
        public ObservableCollection<string> CardExpMonth
        {
            get { return _cardExpMonth; }
            set
            {
                _cardExpMonth = value;
                OnPropertyChanged(nameof(CardExpMonth));
            }
        }

        public ObservableCollection<int> CardExpYear
        {
            get { return _cardExpYear; }
            set
            {
                _cardExpYear = value;
                OnPropertyChanged(nameof(CardExpYear));
            }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set
            {
                _expirationDate = value;
                OnPropertyChanged(nameof(ExpirationDate));
            }
        }
    }
}
