/*
 * Collects a street address, city, state and zip for a home-service request, looks the property up
 * through IPropertyService, then saves the property and sends the request. The fields start from
 * Settings.FindProfAddress when one is stored. Search validates the input and calls
 * GetPropertyDetailsByAddress. A single match is copied into the fields and saved through
 * SavePropertyAPI, several matches open ProfLocationListPage with this view model, and no match
 * shows an alert. SavePropertyAPI adds latitude and longitude, saves the property, copies its ids
 * onto the request given to the constructor, submits that request through IPreListingServices and
 * pushes a confirmation page.
 */
using Acr.UserDialogs;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class ProfLocationViewModel : BaseViewModel
    {
        #region PrivateProperties
        private string _address;
        private string _city;
        private string _zip;
        private string _selectedState;
        private string _pageTitle;
        private ObservableCollection<string> _stateList;
        private ObservableCollection<PropertyListingDetail> propertyListingDetails;
        /// <summary>
        /// The request passed to the constructor; SavePropertyAPI fills in its PropertyId and
        /// ListingId before sending it.
        /// </summary>
        private HomeServiceRequest _homeImprovementRequest;
        #endregion

        #region ICommands

        public ICommand SearchCommand { get; private set; }

        #endregion

        #region PublicMethods
        /// <summary>
        /// Both services are resolved from DependencyService on every access.
        /// </summary>
        private IPropertyService PropertyService
        {
            get
            {
                return DependencyService.Get<IPropertyService>();
            }

        }

        private IPreListingServices PreListingServices
        {
            get
            {
                return DependencyService.Get<IPreListingServices>();
            }
        }


        /// <summary>
        /// Set to the match when the lookup returns exactly one property.
        /// </summary>
        public PropertyListingDetail propertyListingDetail;


        #endregion


        #region PublicProperties
        public string Zip
        {
            get
            {
                return _zip;
            }
            set
            {
                _zip = value;
                OnPropertyChanged("Zip");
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

        /// <summary>
        /// Holds only the keys of Utility.StateList(), so a state picked from it is one of those
        /// keys.
        /// </summary>
        public ObservableCollection<string> StateList
        {
            get
            {
                return _stateList;
            }
            set
            {
                _stateList = value;
                OnPropertyChanged("StateList");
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
                SetProperty(ref _pageTitle, value, "PageTitle");
            }
        }

        public string SelectedState
        {
            get
            {
                return _selectedState;
            }
            set
            {
                _selectedState = value;
                OnPropertyChanged("SelectedState");
            }
        }

        /// <summary>
        /// The lookup results; ProfLocationListPage receives this view model when there are two or
        /// more.
        /// </summary>
        public ObservableCollection<PropertyListingDetail> PropertyListingDetails
        {
            get { return propertyListingDetails; }
            set
            {
                propertyListingDetails = value;
                OnPropertyChanged("PropertyListingDetails");
            }
        }


        #endregion


        #region Constructor


        /// <summary>
        /// Any exception during setup is logged and swallowed, so construction never throws.
        /// </summary>
        public ProfLocationViewModel(HomeServiceRequest homeImprovementRequest)
        {
            try
            {
                _homeImprovementRequest = homeImprovementRequest;
                PageTitle = LocalizationResources.enterLocation;             
                StateList = new ObservableCollection<string>(Utility.StateList().Select(x => x.Key).ToList());
                SearchCommand = new Command(TapOnSearchBtn);
                // The state list is filled first, so a saved state already has a matching entry
                // when it is prefilled.
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        #endregion


        #region PrivateMethods

        /// <summary>
        /// Copies the stored professional address into the four fields; with nothing stored, the
        /// fields stay null.
        /// </summary>
        private void BindData()
        {
            var addressModel = Settings.FindProfAddress;
            if(addressModel != null)
            {
                Address = addressModel.StreetAddress;
                City = addressModel.City;
                SelectedState = addressModel.StateProvince;
                Zip = addressModel.ZipCode5;
            }
        }


        /// <summary>
        /// Checks run in order: repeated tap, connectivity, login, then zip, city and state. The
        /// first check that fails stops the search. The street address is not required here.
        /// </summary>
        private async void TapOnSearchBtn(object obj)
        {
            try
            {
                if (Utility.IsDoubleClick())
                    return;
                if (!Utility.IsInternetAvailable())
                    return;

                if (!Settings.IsLoggedIn)
                {
                    await Utility.NonRenneZoUserMsg();
                    return;
                }

                // Only null or empty fails, so a zip made of spaces passes.
                if (string.IsNullOrEmpty(Zip))
                {
                    DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.zip));
                    return;
                }

                if (string.IsNullOrEmpty(City))
                {
                    DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.city));
                    return;
                }

                // The state is checked only for null, as it is chosen from the picker.
                if (SelectedState == null)
                {
                    DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.state));
                    return;
                }

                await GetPropertyDetailsByAddress();
             
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Shows a loading dialog and hides it on every path, including the catch.
        /// </summary>
        public async Task GetPropertyDetailsByAddress()
        {
            try
            {
                Address addressRequest = new Address
                {
                    StreetAddress = Address,
                    City = City,
                    ZipCode5 = Zip,
                    StateProvince = SelectedState
                };

                UserDialogs.Instance.ShowLoading(null);
                var response = await PropertyService.GetPropertyByAddress(addressRequest, true, false);

                // A null result and an empty list both end in the same invalid-address alert.
                if (response == null)
                {
                    UserDialogs.Instance.HideLoading();
                    DisplayAlertWithoutTitle("Please enter valid addresss");

                    return;
                }

                PropertyListingDetails = new ObservableCollection<PropertyListingDetail>(response);
                // With two or more matches, the list page receives this instance and so reads
                // PropertyListingDetails from it.
                if (PropertyListingDetails.Count >= 2)
                {
                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.Navigation.PushAsync(new ProfLocationListPage(this));
                }
                else if (PropertyListingDetails.Count > 0)
                {
                    // With exactly one match, its address replaces the typed values, so
                    // SavePropertyAPI saves the matched address. Null-conditional reads leave a
                    // field null when the match has no address.
                    var property = PropertyListingDetails[0];
                    propertyListingDetail = property;
                    Address = property.Address?.StreetAddress;
                    City = property.Address?.City;
                    Zip = property.Address?.ZipCode5;
                    SelectedState = property.Address?.StateProvince;

                    await SavePropertyAPI();
                    // SavePropertyAPI catches its own exceptions, so the dialog is still hidden
                    // here after a failed save.
                    UserDialogs.Instance.HideLoading();
                }
                else if (PropertyListingDetails.Count == 0)
                {
                    UserDialogs.Instance.HideLoading();
                    DisplayAlertWithoutTitle("Please enter valid addresss");
                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ex.LogException();
            }


        }
        /// <summary>
        /// Builds a new listing from the current fields and the logged-in user, adds coordinates,
        /// saves it, then sends the home-service request with the ids returned by the save.
        /// </summary>
        private async Task SavePropertyAPI()
        {
            try
            {
                var propertyRequest = new PropertyListingDetail();
                propertyRequest.OwnerId = Settings.LoggedInUserId;
                propertyRequest.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                propertyRequest.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                propertyRequest.ActivityDate = DateTime.UtcNow;
                var address = new Address
                {
                    City = City,
                    StateProvince = SelectedState,
                    StreetAddress = Address,
                    ZipCode5 = Zip
                };
                // get lat lng
                propertyRequest.Address = address;
                // Geocoding has its own try, so a failure is only logged and the property is saved
                // without coordinates.
                try
                {
                    // Removes punctuation but keeps commas and spaces. For example, street "12
                    // Main St." with Dallas, TX and zip 75001-1234 becomes "12 Main St,Dallas,TX
                    // 750011234".
                    var lanlong = await Utility.GetLatLongByAddress(Regex.Replace(propertyRequest?.Address?.StreetAddress + "," + propertyRequest?.Address?.City + "," + propertyRequest?.Address?.StateProvince + " " + propertyRequest?.Address?.ZipCode5, @"[!@#$%^&*()_+=\[{\]};:<>|./?-]", ""));
                    var tempAddress = propertyRequest.Address;
                    // The result is read by its latitude and longitude keys and cast to float; a
                    // failing lookup or cast throws into the catch below.
                    tempAddress.Latitude = (float)lanlong["latitude"];
                    tempAddress.Longitude = (float)lanlong["longitude"];

                    propertyRequest.Address = tempAddress;
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
                // The save is sent even when geocoding failed.
                var propertyResponse = await PropertyService.SaveSearchProperty(propertyRequest);
                if (propertyResponse != null)
                {
                    if (propertyResponse == null || propertyResponse.Address == null)
                    {
                        // A response with no address shows the associated-property message, with
                        // literal \n sequences in the resource turned into real line breaks.
                        var messageString = LocalizationResources.propertyAssociated.Replace("\\n", System.Environment.NewLine);
                        await App.Current.MainPage.DisplayAlert("", messageString, LocalizationResources.ok);
                    }
                    else
                    {
                        // The stored address is cleared here, so BindData in a later instance
                        // prefills nothing.
                        Settings.FindProfAddress = null;
                        _homeImprovementRequest.PropertyId = propertyResponse.PropertyId;
                        _homeImprovementRequest.ListingId = propertyResponse.ListingId;

                        // The request sent is the one given to the constructor, now carrying the
                        // saved property's ids. Success and failure each push a confirmation page
                        // that carries this view model.
                        if (await PreListingServices.SaveHomeServices(_homeImprovementRequest))
                        {
                            App.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.requestSent, LocalizationResources.requestSentDesc, true, false, null, false, this));
                        }
                        else
                        {
                            App.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false, false, null, false, this));
                        }
                    }
                }
                else
                {
                    // A null save response pushes the failure page without this view model.
                    await App.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion



    }
}
