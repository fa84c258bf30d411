/*
 * Backs an agent sign-up form. The constructor fills the picker lists (license states, years in
 * business, marketing radius) and pre-fills the name and address fields from the user profile
 * stored in SQLClient. SaveCommand runs TapOnSaveButton, which takes a tap lock, checks
 * connectivity and checks the required fields in a fixed order, alerting on the first empty one.
 * It then builds an AgentDetail and an Address, geocodes the address, attaches both to the stored
 * profile, adds the AGENT role and sends the profile through the user service. The next page
 * depends on whether a response came back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Implements ITapLock so that TapOnSaveButton can use AcquireTapLock and ReleaseTapLock
    /// against the state held in TapLockVars.
    /// </summary>
    public class AgentRegistrationViewModel : BaseViewModel, ITapLock
    {

        #region - Private Variables

        private string _pageTitle;
        private string _firstName;
        private string _lastName;

        private string _licenseNumber;
        private string _selectedLicenseState;
        private string _brokerageFirm;
        private string _brokerageLicenseNumber;

        private string _companyAddress;
        private string _city;
        private string _zipCode;

        /// <summary>
        /// Holds the chosen display string from YearsInBusiness, as produced by
        /// FillYearsInBusiness, not a bare number.
        /// </summary>
        private string _seletedYearsInBusiness;
        /// <summary>
        /// Holds the chosen display string from MarketingArea, as produced by FillMarketingArea.
        /// </summary>
        private string _selectedMarketingArea;
        private string _uniqueSellingProposition;
        private string _businessWithYou;

        /// <summary>
        /// These three collections are the item sources for the pickers; the Selected* strings
        /// above hold the chosen entries.
        /// </summary>
        private ObservableCollection<string> _yearsInBusiness;
        private ObservableCollection<string> _marketingArea;
        private ObservableCollection<string> _licenseState;

        #endregion


        #region - Commands    

        public ICommand SaveCommand { get; private set; }
        /// <summary>
        /// Backing state that ITapLock requires; it is read and updated through AcquireTapLock and
        /// ReleaseTapLock.
        /// </summary>
        public TapLockVars TapLockVars { get; set; }

        #endregion

        /// <summary>
        /// Resolved once, when the view model is constructed, from the Xamarin.Forms
        /// DependencyService; TapOnSaveButton uses it for the final save.
        /// </summary>
        private IUserService UserService = DependencyService.Get<IUserService>();
        #region - Constructor    

        /// <summary>
        /// Constructor
        /// </summary>
        public AgentRegistrationViewModel()
        {
            PageTitle = LocalizationResources.agentRegistration;
            // Picker entries are the keys of Utility.StateList(), and the save path looks the
            // selected key up again in that same list.
            LicenseState = new ObservableCollection<string>(Utility.StateList().Select(x => x.Key));

            YearsInBusiness = FillYearsInBusiness();
            MarketingArea = FillMarketingArea();
            SaveCommand = new Command(TapOnSaveButton);

            // Pre-fill is skipped when no profile is stored. A profile without an Address leaves
            // the four address fields null through the null-conditional reads.
            UserProfileRequest userProfileRequest = SQLClient<UserProfileRequest>.Instance.Get();

            if (userProfileRequest != null)
            {
                this.FirstName = userProfileRequest.FirstName;
                this.LastName = userProfileRequest.LastName;
                CompanyAddress = userProfileRequest.Address?.StreetAddress;
                City = userProfileRequest.Address?.City;
                ZipCode = userProfileRequest.Address?.ZipCode5;
                // The stored StateProvince becomes the selected state; the picker shows it as
                // chosen only if it equals one of the LicenseState keys.
                SelectedLicenseState = userProfileRequest.Address?.StateProvince;
            }
        }

        /// <summary>
        /// Declared async void because it is the Command callback, so no caller awaits it or sees
        /// its exceptions.
        /// </summary>
        private async void TapOnSaveButton(object obj)
        {
            // Everything below runs only when the lock is acquired, so repeated taps are ignored
            // while a save is in progress.
            if (this.AcquireTapLock())
            {
                // Returns with no message of its own when there is no connection.
                if (!Utility.IsInternetAvailable())//Check internet connection
                    return;
                // Fields are checked top to bottom and only the first empty one is reported. For
                // example, if both LicenseNumber and City are empty, only the license alert
                // appears.
                if (string.IsNullOrEmpty(LicenseNumber))
                {
                    DisplayAlert(LocalizationResources.license);
                    return;
                }
                if (string.IsNullOrEmpty(SelectedLicenseState))
                {
                    DisplayAlert(LocalizationResources.licenseState);
                    return;
                }
                if (string.IsNullOrEmpty(BrokerageFirm))
                {
                    DisplayAlert(LocalizationResources.brokerageFirm);
                    return;
                }
                if (string.IsNullOrEmpty(BrokerageLicenseNumber))
                {
                    DisplayAlert(LocalizationResources.brokerageLicenseNumber);
                    return;
                }
                if (string.IsNullOrEmpty(CompanyAddress))
                {
                    DisplayAlert(LocalizationResources.companyAddress);
                    return;
                }
                if (string.IsNullOrEmpty(City))
                {
                    DisplayAlert(LocalizationResources.city);
                    return;
                }
                if (string.IsNullOrEmpty(ZipCode))
                {
                    DisplayAlert(LocalizationResources.zipCode);
                    return;
                }
                if (string.IsNullOrEmpty(SeletedYearsInBusiness))
                {
                    DisplayAlert(LocalizationResources.yearsInBusiness);
                    return;
                }
                if (string.IsNullOrEmpty(SelectedMarketingArea))
                {
                    DisplayAlert(LocalizationResources.marketingAreaZip);
                    return;
                }
                if (string.IsNullOrEmpty(UniqueSellingProposition))
                {
                    DisplayAlert(LocalizationResources.uniqueSellingProposition);
                    return;
                }
                if (string.IsNullOrEmpty(BusinessWithYou))
                {
                    DisplayAlert(LocalizationResources.businessWithYou);
                    return;
                }

                AgentDetail agentDetail = new AgentDetail();
                agentDetail.LicenseNumber = LicenseNumber;
                // SelectedLicenseState is non-empty by this point, so this yields that same key
                // when it exists in StateList.
                agentDetail.State = Utility.StateList().FirstOrDefault(x => x.Key == SelectedLicenseState).Key;
                agentDetail.BrokerageFirm = BrokerageFirm;
                agentDetail.YearsInBusiness = SeletedYearsInBusiness;
                // The formatted display string from FillMarketingArea is stored unchanged as
                // MarketingAreaRadiusMiles; YearsInBusiness above is handled the same way.
                agentDetail.MarketingAreaRadiusMiles = SelectedMarketingArea;
                agentDetail.WhatMakesYouUnique = UniqueSellingProposition;
                agentDetail.BusinessReason = BusinessWithYou;
                agentDetail.BrokerageLicenseNumber = BrokerageLicenseNumber;

                // The profile is read again at save time. If none is stored, a failure alert is
                // shown and nothing is sent.
                UserProfileRequest userProfile = SQLClient<UserProfileRequest> .Instance.Get();
                if (userProfile == null)
                {
                    DisplayAlertWithoutTitle(LocalizationResources.FailureMessageDesc);
                    return;
                }
                
                // Reusing the stored Address object keeps any fields not overwritten below; a new
                // Address is used only when the profile has none.
                Address address = new Address();

                if (userProfile.Address != null)
                {
                    address = userProfile.Address;
                }

                address.StreetAddress = CompanyAddress;
                address.City = City;
                address.ZipCode5 = ZipCode;
                address.StateProvince = Utility.StateList().FirstOrDefault(x => x.Key == SelectedLicenseState).Key;
                try
                {
                    // The geocoding query is the comma-joined "street,city,state,zip" built from
                    // the form values and the resolved state key.
                    Dictionary<string, double> latlonDictionary = await Utility.GetLatLongByAddress(CompanyAddress + "," + City + "," + address.StateProvince + "," + ZipCode);
                    // The result must contain "latitude" and "longitude" entries. Any exception
                    // from the lookup or the casts falls into the empty catch below, and the save
                    // continues without the zero check.
                    address.Latitude = (float)latlonDictionary["latitude"];
                    address.Longitude = (float)latlonDictionary["longitude"];
                    // A coordinate equal to exactly 0 on either axis counts as a failed geocode,
                    // so the user is asked for a valid address and the save stops.
                    if (address.Latitude == 0 || address.Longitude == 0)
                    {
                        DisplayAlert(String.Format( LocalizationResources.validateField, "valid Address"));
                        return;
                    }
                }
                catch (Exception)
                {

                }

                // The same Address instance is attached to both the agent detail and the profile
                // itself.
                agentDetail.Address = address;

                userProfile.AgentDetail = agentDetail;
                userProfile.Address = address;
                // Existing roles are kept and AGENT is appended; a null role list is replaced by a
                // list holding only AGENT.
                if (userProfile.Roles != null)
                {
                    userProfile.Roles.Add(Roles.AGENT.ToString());
                }
                else
                {
                    userProfile.Roles = new List<string>() { Roles.AGENT.ToString() };
                }

               
                // A non-null response counts as success; null leads to the failure confirmation
                // page.
                UserProfileResponse response = await UserService.SaveUserProfile(userProfile);
                if (response != null)
                {
                    // The completion page receives the updated role list, which now includes
                    // AGENT.
                    await Application.Current.MainPage.Navigation.PushAsync(new RegistrationCompletedPage(userProfile.Roles));
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false, false, null,false,this));
                }
                // The lock is released only after the navigation push has completed.
                this.ReleaseTapLock();
            }
        }

       
        /// <summary>
        /// Splits the comma-separated resource list and formats each piece into the
        /// yearsInBusinessValue template. For example, a list "a,b" gives two entries, the template
        /// with {0} replaced by "a" and then by "b"; pieces are not trimmed, so "a, b" gives " b".
        /// </summary>
        public ObservableCollection<string> FillYearsInBusiness()
        {
            ObservableCollection<string> lstDataSource = new ObservableCollection<string>();

            string[] yearsInBusinessSplitValue = LocalizationResources.yearsInBusinessArray.Split(',');

            foreach (string yaersInBusinessValue in yearsInBusinessSplitValue)
            {
                lstDataSource.Add(string.Format(LocalizationResources.yearsInBusinessValue, yaersInBusinessValue));
            }

            return lstDataSource;
        }

        /// <summary>
        /// Works the same way as FillYearsInBusiness, formatting each piece of
        /// marketingAreaZipArray with the milesValue template.
        /// </summary>
        public ObservableCollection<string> FillMarketingArea()
        {
            ObservableCollection<string> lstDataSource = new ObservableCollection<string>();

            string[] marketingAreaZipSplitValue = LocalizationResources.marketingAreaZipArray.Split(',');

            foreach (string marketingAreaValue in marketingAreaZipSplitValue)
            {
                lstDataSource.Add(string.Format(LocalizationResources.milesValue, marketingAreaValue));
            }

            return lstDataSource;
        }
        #endregion


        #region - Properites

        /// <summary>
        /// Only PageTitle goes through BaseViewModel's SetProperty; every other setter in this
        /// class assigns the field and raises OnPropertyChanged directly.
        /// </summary>
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }

            set
            {
                SetProperty(ref _pageTitle, value);
            }
        }

        /// <summary>
        /// Raises the change notification on every assignment, even when the value is unchanged.
        /// The string passed must match the property name exactly for bindings to refresh.
        /// </summary>
        public string FirstName
        {
            get
            {
                return _firstName;
            }

            set
            {
                _firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get
            {
                return _lastName;
            }

            set
            {
                _lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        public string LicenseNumber
        {
            get
            {
                return _licenseNumber;
            }

            set
            {
                _licenseNumber = value;
                OnPropertyChanged("LicenseNumber");
            }
        }

        public string SelectedLicenseState
        {
            get
            {
                return _selectedLicenseState;
            }

            set
            {
                _selectedLicenseState = value;
                OnPropertyChanged("SelectedLicenseState");
            }
        }

        public string BrokerageFirm
        {
            get
            {
                return _brokerageFirm;
            }

            set
            {
                _brokerageFirm = value;
                OnPropertyChanged("BrokerageFirm");
            }
        }

        public string BrokerageLicenseNumber
        {
            get
            {
                return _brokerageLicenseNumber;
            }

            set
            {
                _brokerageLicenseNumber = value;
                OnPropertyChanged("BrokerageLicenseNumber");
            }
        }

        public string CompanyAddress
        {
            get
            {
                return _companyAddress;
            }

            set
            {
                _companyAddress = value;
                OnPropertyChanged("CompanyAddress");
            }
        }

        public string City
        {
            get
            {
                return _city;
            }

            set
            {
                _city = value;
                OnPropertyChanged("City");
            }
        }

        public string ZipCode
        {
            get
            {
                return _zipCode;
            }

            set
            {
                _zipCode = value;
                OnPropertyChanged("ZipCode");
            }
        }

        /// <summary>
        /// The notification name keeps the property's spelling, "SeletedYearsInBusiness", so
        /// bindings must use that name too.
        /// </summary>
        public string SeletedYearsInBusiness
        {
            get
            {
                return _seletedYearsInBusiness;
            }

            set
            {
                _seletedYearsInBusiness = value;
                OnPropertyChanged("SeletedYearsInBusiness");
            }
        }

        public string SelectedMarketingArea
        {
            get
            {
                return _selectedMarketingArea;
            }

            set
            {
                _selectedMarketingArea = value;
                OnPropertyChanged("SelectedMarketingArea");
            }
        }

        public string UniqueSellingProposition
        {
            get
            {
                return _uniqueSellingProposition;
            }

            set
            {
                _uniqueSellingProposition = value;
                OnPropertyChanged("UniqueSellingProposition");
            }
        }

        public string BusinessWithYou
        {
            get
            {
                return _businessWithYou;
            }

            set
            {
                _businessWithYou = value;
                OnPropertyChanged("BusinessWithYou");
            }
        }

        public ObservableCollection<string> LicenseState
        {
            get
            {
                return _licenseState;
            }

            set
            {
                _licenseState = value;
                OnPropertyChanged("LicenseState");
            }
        }

        public ObservableCollection<string> YearsInBusiness
        {
            get
            {
                return _yearsInBusiness;
            }

            set
            {
                _yearsInBusiness = value;
                OnPropertyChanged("YearsInBusiness");
            }
        }

        public ObservableCollection<string> MarketingArea
        {
            get
            {
                return _marketingArea;
            }

            set
            {
                _marketingArea = value;
                OnPropertyChanged("MarketingArea");
            }
        }
        #endregion

        /// <summary>
        /// Shows an error-titled alert with an OK button on the current main page. The call is not
        /// awaited, so a validation return happens while the alert is still open.
        /// </summary>
        public void DisplayAlert(string alert)
        {
            Application.Current.MainPage.DisplayAlert(LocalizationResources.error, alert, LocalizationResources.ok);
        }

        /// <summary>
        /// Maps a UserProfile onto a UserProfileRequest. It puts the single Role into the Roles
        /// list, takes the first email or an empty string, and copies the street, city, postal code
        /// and state into a new Address; Emails itself must not be null.
        /// </summary>
        private UserProfileRequest ConverUserProfileToUserProfileRequest(UserProfile userProfile)
        {
            var address = new Address()
            {
                StreetAddress = userProfile.StreetAddress,
                City = userProfile.City,
                ZipCode5 = userProfile.PostalCode,
                StateProvince = userProfile.State,
            };

            return new UserProfileRequest()
            {
                Address = address,
                Roles = new List<string>() { userProfile.Role.ToString() },
                Id = userProfile.oid,
                FirstName = userProfile.GivenName,
                LastName = userProfile.FamilyName,
                DisplayName = userProfile.Name,
                ProfilePicUrl = userProfile.ProfilePicUrl,
                Contact = new Contact() { Email = userProfile.Emails.Count > 0 ? userProfile.Emails[0] : string.Empty, Phone = userProfile.Phone },
            };
        }

    }
}
