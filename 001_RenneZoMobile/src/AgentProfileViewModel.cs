/*
 * Edits the agent's name and address. The constructor loads the current values from the locally
 * cached profile. TapOnSaveBtn validates the fields, geocodes the address, writes the values back
 * into the profile object and sends it through the injected user service. Validation and geocoding
 * stop at the first problem and show an alert, and the save result is reported with a success or
 * failure message.
 */
using System;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace RenneZo.Mobile
{
    public class AgentProfileViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _firstname;
        private string _lastName;
        private string _address;
        private string _city;
        private string _state;
        private string _zipcode;
        public ICommand SaveCommand { get; private set; }
        private ObservableCollection<BottomTabModel> _tabData;

        IUserService UserService = DependencyService.Get<IUserService>();
        public AgentProfileViewModel()
        {
            PageTitle = LocalizationResources.profile;
            SaveCommand = new Command(TapOnSaveBtn);
            TabData = BottomTabNavigation.GetSubTabData(ParentTab.MyProfession);
            BindData();
        }

        /// <summary>
        /// Copies values only when the cached profile and its AgentDetail both exist. If the
        /// agent's Address is null, the address fields are set to null while the names are still
        /// filled.
        /// </summary>
        void BindData()
        {
            var userResponse = SQLClient<UserProfileRequest>.Instance.Get();
            if (userResponse != null && userResponse.AgentDetail!=null)
            {
                var agentDetail = userResponse.AgentDetail;
                Address = agentDetail.Address?.StreetAddress;
                FirstName = userResponse.FirstName;
                LastName = userResponse.LastName;
                City = agentDetail.Address?.City;
                ZipCode = agentDetail.Address?.ZipCode5;
                State = agentDetail.Address?.StateProvince;
            }
        }

        /// <summary>
        /// Async void command handler. It does nothing without connectivity. It then checks the
        /// fields in a fixed order (first name, last name, address, zip, zip length, city, state)
        /// and shows an alert for the first failure only.
        /// </summary>
        async void TapOnSaveBtn(object obj)
        {
            if (!Utility.IsInternetAvailable())
                return;
            if (string.IsNullOrEmpty(FirstName))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.firstname.ToLower()));
                return;
            }
            else if (string.IsNullOrEmpty(LastName))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.lastname.ToLower()));
                return;
            }
            else if (string.IsNullOrEmpty(Address))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.address.ToLower()));
                return;
            }
            else if (string.IsNullOrEmpty(ZipCode))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.zipCode.ToLower()));
                return;
            }
            else if (!string.IsNullOrEmpty(ZipCode) && (Utility.GetDigits(ZipCode).Length != 5))
            {
                DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.zipCode.ToLower()));
                return;
            }
            else if (string.IsNullOrEmpty(City))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.city.ToLower()));
                return;
            }
            else if (string.IsNullOrEmpty(State))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.validzipcode.ToLower()));
                return;
            }
           // The profile is read again from the local store rather than reusing BindData's copy.
           // If no profile is cached, the save stops with the failure message.
           var userProfile = SQLClient<UserProfileRequest>.Instance.Get();
            if (userProfile == null)
            {
                DisplayAlertWithoutTitle(LocalizationResources.FailureMessageDesc);
                return;
            }

            // A missing AgentDetail or Address is created here, so a first save builds the nested
            // structure. State is written to both the address and the agent detail.
            var agentDetail = userProfile.AgentDetail ?? new AgentDetail();
            var address = agentDetail.Address ?? new Address();
            address.StreetAddress = Address;
            address.ZipCode5 = ZipCode;
            address.StateProvince = State;
            address.City = City;
            agentDetail.State = State;

           

            try
            {
                // The address is geocoded from the street, city, state and zip joined with commas.
                // A latitude or longitude of exactly 0 is treated as an unresolved address and
                // stops the save. Any exception during the lookup or the casts is swallowed, and
                // the save continues with the coordinates the address already held.
                var location = await Utility.GetLatLongByAddress(Address + "," + City + "," + State + "," + ZipCode);
                address.Latitude = (float)location["latitude"];
                address.Longitude = (float)location["longitude"];
                if (address.Latitude == 0.0|| address.Longitude==0.0)
                {
                    DisplayAlert(string.Format(LocalizationResources.validateField, "valid Address."));
                    return;
                }

            }
            catch (Exception)
            {

            }

            // The possibly new objects are attached before sending, because the profile may not
            // have referenced them yet.
            agentDetail.Address = address;
            userProfile.AgentDetail = agentDetail; 
            userProfile.FirstName = FirstName;
            userProfile.LastName = LastName;


            // A null response counts as failure; any non-null response is reported as saved.
            var response = await UserService.SaveUserProfile(userProfile);
            if (response != null)
            {
                DisplayAlertWithoutTitle(LocalizationResources.saveSuccessMsg);
            }
            else
            {
                DisplayAlertWithoutTitle(LocalizationResources.FailureMessageDesc);
            }

        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }
        public string FirstName
        {
            get => _firstname;
            set
            {
                _firstname = value;
                OnPropertyChanged("FirstName");
            }
        }
        public string LastName
        {
            get => _lastName;
            set
            {
                _lastName = value;
                OnPropertyChanged("LastName");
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

        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
        }
        public string City
        {
            get => _city;
            set
            {
                _city = value;
                OnPropertyChanged("City");
            }
        }

        public string State
        {
            get => _state;
            set
            {
                _state = value;
                OnPropertyChanged("State");
            }
        }
        public string ZipCode
        {
            get => _zipcode;
            set
            {
                _zipcode = value;
                OnPropertyChanged("ZipCode");
            }
        }
    }
}
