/*
 * Backs a payment-entry form: each bindable property stores its value and raises a change
 * notification, the constructor fills the payment-type and state picker lists once, and
 * SavePaymentCommand runs the save handler. The save handler checks the fields in a fixed order
 * and stops at the first failure, showing a localized alert through DisplayAlert. When every check
 * passes, it copies the fields into a PaymentDetailsRequest with a nested BillingAddress and then
 * pushes PreRegistrationPage.
 */
using RenneZo.Mobile.AppResources;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class PaymentViewModel : BaseViewModel
    {
        #region -------------- Properties -------------

        private string _firstName;
        /// <summary>
        /// Like every setter in this class, this one raises OnPropertyChanged even when the value
        /// is unchanged, and the literal it passes must match the property name for bindings keyed
        /// on that name to update.
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                _firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set
            {
                _lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        private string _cardNumber;
        public string CardNumber
        {
            get { return _cardNumber; }
            set
            {
                _cardNumber = value;
                OnPropertyChanged("CardNumber");
            }
        }

        private string _cvv;
        public string Cvv
        {
            get { return _cvv; }
            set
            {
                _cvv = value;
                OnPropertyChanged("Cvv");
            }
        }

        private string _addressLine1;
        public string AddressLine1
        {
            get { return _addressLine1; }
            set
            {
                _addressLine1 = value;
                OnPropertyChanged("AddressLine1");
            }
        }

        private string _addressLine2;
        public string AddressLine2
        {
            get { return _addressLine2; }
            set
            {
                _addressLine2 = value;
                OnPropertyChanged("AddressLine2");
            }
        }

        private string _city;
        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                OnPropertyChanged("City");
            }
        }

        private string _state;

        private string _zipcode;
        public string ZipCode
        {
            get { return _zipcode; }
            set
            {
                _zipcode = value;
                OnPropertyChanged("ZipCode");
            }
        }

        private string _country;
        public string Country
        {
            get { return _country; }
            set
            {
                _country = value;
                OnPropertyChanged("Country");
            }
        }



        private string _selectedPaymentType;
        public string SelectedPaymentType
        {
            get { return _selectedPaymentType; }
            set
            {
                _selectedPaymentType = value;
                OnPropertyChanged("SelectedPaymentType");
            }
        }

        private string _selectedState;
        /// <summary>
        /// Holds one of the keys placed in StateList, and the save handler later looks it up again
        /// in Utility.StateList().
        /// </summary>
        public string SelectedState
        {
            get { return _selectedState; }
            set
            {
                _selectedState = value;
                OnPropertyChanged("SelectedState");
            }
        }



        private ObservableCollection<string> _stateList;
        public ObservableCollection<string> StateList
        {
            get { return _stateList; }
            set
            {
                _stateList = value;
                OnPropertyChanged("StateList");
            }
        }

        private ObservableCollection<string> _paymentTypeList;
        public ObservableCollection<string> PaymentTypeList
        {
            get { return _paymentTypeList; }
            set
            {
                _paymentTypeList = value;
                OnPropertyChanged("PaymentTypeList");
            }
        }

        /// <summary>
        /// Stays at DateTime's default (MinValue) until the view sets it, and the save handler
        /// turns it into text with a culture-dependent ToString().
        /// </summary>
        private DateTime _expirationDate;
        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set
            {
                _expirationDate = value;
                OnPropertyChanged("ExpirationDate");
            }
        }

        /// <summary>
        /// Resolved from DependencyService on every read rather than cached in a field.
        /// </summary>
        private IUserSettingsService UserSettingsService => DependencyService.Get<IUserSettingsService>();
        public ICommand SavePaymentCommand { get; private set; }
        #endregion

        #region ------------ Public's Command Methods ------------

        /// <summary>
        /// StateList receives only the keys of Utility.StateList(), so the state picker shows those
        /// keys and SelectedState stores one of them.
        /// </summary>
        public PaymentViewModel()
        {
            SavePaymentCommand = new Command(TapOnSavePaymentBtn);
            PaymentTypeList = new ObservableCollection<string>();
            PaymentTypeList = FillPaymentTypes();
            StateList = new ObservableCollection<string>();
            StateList = new ObservableCollection<string>(Utility.StateList().Select(x => x.Key));
        }

        /// <summary>
        /// Splits the localized list on commas without trimming, so "A, B" yields "A" and " B" with
        /// a leading space, and a trailing comma adds an empty last item.
        /// </summary>
        public ObservableCollection<string> FillPaymentTypes()
        {
            ObservableCollection<string> _paymentTypes = new ObservableCollection<string>();
            foreach (var paymentItem in LocalizationResources.PaymentTypesArray.Split(','))
            {
                _paymentTypes.Add(paymentItem);
            }

            return _paymentTypes;
        }

        /// <summary>
        /// Invoked by SavePaymentCommand; because each failed check returns at once, the order of
        /// the checks below decides which single message the user sees.
        /// </summary>
        async void TapOnSavePaymentBtn(object obj)
        {
            #region ------------ All Fields Validation ------------

            // The parts are joined with AND, so this fires only when all ten fields are empty; one
            // filled field skips it and lets the per-field checks name the first missing one.
            // AddressLine2 is absent from every check, so it is optional.
            if (string.IsNullOrEmpty(SelectedPaymentType) && string.IsNullOrEmpty(FirstName) &&
                string.IsNullOrEmpty(LastName) && string.IsNullOrEmpty(CardNumber) &&
                string.IsNullOrEmpty(Cvv) && string.IsNullOrEmpty(AddressLine1) &&
                string.IsNullOrEmpty(City) && string.IsNullOrEmpty(SelectedState) &&
                string.IsNullOrEmpty(ZipCode) && string.IsNullOrEmpty(Country))
            {
                DisplayAlert(LocalizationResources.allfieldValidation);
                return;
            }
            if (string.IsNullOrEmpty(SelectedPaymentType))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.paymentType));
                return;
            }

            if (string.IsNullOrEmpty(FirstName))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.firstname));
                return;
            }

            if (string.IsNullOrEmpty(LastName))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.lastname));
                return;
            }

            if (string.IsNullOrEmpty(CardNumber))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.cardNumber));
                return;
            }
            if (string.IsNullOrEmpty(Cvv))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.cvv));
                return;
            }
            if (string.IsNullOrEmpty(AddressLine1))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.addressLine1));
                return;
            }
            if (string.IsNullOrEmpty(City))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.city));
                return;
            }
            if (string.IsNullOrEmpty(SelectedState))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.state));
                return;
            }

            if (string.IsNullOrEmpty(ZipCode))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.zipCode));
                return;
            }

            if (string.IsNullOrEmpty(Country))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.country));
                return;
            }

            // Runs only after the presence checks, so CardNumber is known to be non-empty here.
            // Only the character count is tested: "1234 5678 9012 3456" has 19 characters and is
            // rejected, while any 16 characters pass.
            if (CardNumber.Length != 16)
            {
                DisplayAlert(LocalizationResources.validateCardNumber);
                return;
            }

            // Requires exactly three characters, so a four-character code is rejected by this
            // check.
            if (Cvv.Length != 3)
            {
                DisplayAlert(LocalizationResources.validateCvvNumber);
                return;
            }            

            #endregion

            PaymentDetailsRequest paymentrequest = new PaymentDetailsRequest();
            paymentrequest.FirstName = FirstName;
            paymentrequest.LastName = LastName;
            // Name joins the two parts with one space, e.g. "Ann" and "Lee" give "Ann Lee".
            paymentrequest.Name = FirstName + " " + LastName;
            paymentrequest.CardNumber = CardNumber;
            // The result depends on the device culture and includes the time of day as well as the
            // date.
            paymentrequest.ExpirationDate = ExpirationDate.ToString();
            // TypeId receives the picked display string itself, taken from the comma-split
            // localized list.
            paymentrequest.TypeId = SelectedPaymentType;

            // StreetAddress always inserts a space, so an empty AddressLine2 leaves a trailing
            // space, e.g. "12 Main St ". The State lookup matches on Key and returns that same
            // Key, so a found entry yields a value equal to SelectedState.
            var billingAddress = new BillingAddress
            {
                StreetAddress = AddressLine1 + " " + AddressLine2,
                City = City,
                State = (Utility.StateList().FirstOrDefault(x => x.Key == SelectedState)).Key,
                ZipCode = ZipCode
            };
            paymentrequest.BillingAddress = billingAddress;

            // PushAsync is not awaited, so navigation begins and the handler returns at once.
            Application.Current.MainPage.Navigation.PushAsync(new PreRegistrationPage());

        }

        /// <summary>
        /// Uses the localized error title and OK button, and does not await the returned Task, so
        /// each validation branch returns while the alert is still open.
        /// </summary>
        void DisplayAlert(string alert)
        {
            Application.Current.MainPage.DisplayAlert(LocalizationResources.error, alert, LocalizationResources.ok);
        }

        #endregion
    }
}
