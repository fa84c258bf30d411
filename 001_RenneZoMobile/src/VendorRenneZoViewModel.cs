/*
 * Loads vendors near a chosen address for the request's service type, shows them with a search
 * filter, and sends the vendors the user selected. The constructor stores the request and the
 * caller's view model, then starts GetVendorData, which fills VendorList and points FilterList at
 * it. Setting SearchText rebuilds FilterList from VendorList, while the invite and submit commands
 * read the IsSelected flags from VendorList. The type of the stored caller decides whether a
 * submit saves a home inspection or a home service request. The location-permission path
 * subscribes to ilocation's event, and a location update triggers a fresh vendor load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows.Input;
using RenneZo.Models;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class VendorRenneZoViewModel : BaseViewModel
    {
        #region Observables
        /// <summary>
        /// Holds every vendor from the last load; selections are read from here, so items hidden by
        /// the search filter still count when selected earlier.
        /// </summary>
        private ObservableCollection<HomeValueListItem> _vendorList;
        /// <summary>
        /// The list the page shows. It is either the same instance as _vendorList or a separate
        /// filtered copy built by SearchData.
        /// </summary>
        private ObservableCollection<HomeValueListItem> _filterList;
        private bool _isSubmitEnabled;
        private string _searchText;
        private string _pageTitle;
        private string _mileRadius;
        private bool _isVisibleEmptyView;
        /// <summary>
        /// The view model that opened this page; the submit and invite handlers branch on its
        /// runtime type.
        /// </summary>
        private object _classType;
        #endregion
        #region HomeImprovement request
        private HomeServiceRequest _homeImprovementRequest;
        #endregion
        #region ICommands

        public ICommand SubmitCommand { get; private set; }
        public ICommand InviteVendorCommand { get; private set; }
        private int _badgecount;
        #endregion
        #region Dependency services
        /// <summary>
        /// Each of these properties resolves the service again on every access instead of caching
        /// it.
        /// </summary>
        private IHomeValueService HomeValueService => DependencyService.Get<IHomeValueService>();
        private IPreListingServices PreListingServices => DependencyService.Get<IPreListingServices>();
        private IVendorService VendorService => DependencyService.Get<IVendorService>();
        #endregion

        #region Constructor

        public VendorRenneZoViewModel(HomeServiceRequest objHomeImprovementRequest, object classType)
        {
            _classType = classType;
            _homeImprovementRequest = objHomeImprovementRequest;
            PageTitle = AppResources.LocalizationResources.engageAnVendor;
            IsVisibleEmptyView = false;
            IsSubmitEnabled = false;
            VendorList = new ObservableCollection<HomeValueListItem>();
            FilterList = new ObservableCollection<HomeValueListItem>();
            SubmitCommand = new Command(TapOnSubmitButton);
            InviteVendorCommand = new Command(TapOnInviteVendorButton);
            // This is the default search radius. GetVendorData converts it to an int, so "50"
            // becomes 50.
            MileRadius = "50";

            GetVendorData();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Picks coordinates, clears the lists, fetches vendors within MileRadius for the request
        /// type, and maps each non-null vendor to a list item. Any exception is logged and
        /// swallowed. For example, a non-numeric MileRadius makes Convert.ToInt32 throw after the
        /// lists were cleared, which leaves them empty.
        /// </summary>
        public async void GetVendorData()
        {
            try
            {
                double latitude = 0;
                double longitude = 0;
                // A saved search address takes priority over the stored property. It is geocoded
                // from a "street, city state zip" string, and the result is read by its "latitude"
                // and "longitude" keys.
                if (Settings.FindProfAddress != null)
                {
                    Address objAdd = Settings.FindProfAddress;
                    string AddressWithComma = string.Format("{0}, {1} {2} {3}", objAdd?.StreetAddress, objAdd?.City, objAdd?.StateProvince, objAdd?.ZipCode5);
                    var objLatLong = await Utility.GetLatLongByAddress(AddressWithComma);
                    latitude = (float)objLatLong["latitude"];
                    longitude = (float)objLatLong["longitude"];
                }
                else
                {
                    // Missing property coordinates fall back to 0 rather than failing.
                    latitude = Settings.PropertyDetail?.Address?.Latitude != null ? Convert.ToDouble(Settings.PropertyDetail?.Address?.Latitude) : 0;
                    longitude = Settings.PropertyDetail?.Address?.Longitude != null ? Convert.ToDouble(Settings.PropertyDetail?.Address?.Longitude) : 0;
                }
                // When FilterList is the same instance as VendorList, both clears empty the one
                // collection. Clearing it a second time does no harm.
                VendorList.Clear();
                FilterList.Clear();
                BadgeCount = 0;
                int mileRadius;
                // An empty or null radius is sent as 0.
                if (!string.IsNullOrEmpty(MileRadius))
                    mileRadius = Convert.ToInt32(MileRadius);
                else
                    mileRadius = 0;
                // The type is URL-encoded because it is passed on as a query value for the vendor
                // lookup.
                var listContactUserServices = await VendorService.GetVendors(latitude, longitude, mileRadius, WebUtility.UrlEncode(_homeImprovementRequest.Type));
                if (listContactUserServices != null)
                {
                    for (int i = 0; i < listContactUserServices.Count; i++)
                    {
                        var item = listContactUserServices[i];
                        if (item != null)
                        {
                            // Null name parts become empty strings, so a vendor with only LastName
                            // "Lee" gets the Name " Lee".
                            string firstname = item.FirstName != null ? item.FirstName : string.Empty;
                            string lastname = item.LastName != null ? item.LastName : string.Empty;
                            // The Phone value is formatted to the ###-###-#### pattern, and
                            // vendors without a picture get the bundled placeholder image.
                            // Services are joined without spaces, so ["Plumbing","Roofing"]
                            // becomes "Plumbing,Roofing". The Address is street, a line break,
                            // then "City,State,Zip".
                            VendorList.Add(new HomeValueListItem
                            {
                                City = item.Address?.City,
                                Name = firstname + " " + lastname,
                                LicenseNumber = item.AgentDetail?.LicenseNumber,
                                Email = item.Contact?.Email,
                                Phone = Utility.FormatPhoneNumber(item.Contact?.Phone, "###-###-####"),
                                Id = item.Id,
                                Image = item.ProfilePicUrl != null ? item.ProfilePicUrl : "no_profile_gray.png",
                                Items = item.VendorDetail != null && item.VendorDetail?.Services?.Count > 0 ? string.Join(",", item.VendorDetail?.Services) : "",
                                IsVisibleAssignBtn = false,
                                IsSelectedAssign = false,
                                Address = string.Format("{0}{1}{2},{3},{4}", item.Address?.StreetAddress, Environment.NewLine, item.Address?.City, item.Address?.StateProvince, item.Address?.ZipCode5),
                                HourofOperation = item.VendorDetail?.HoursOfOperation != null ? item.VendorDetail?.HoursOfOperation : null,
                                VendorDetail = item.VendorDetail
                            });
                        }
                    }
                    // This shares the instance, so the full list is shown after a load even if
                    // SearchText still holds a value, until the text changes again.
                    FilterList = VendorList;
                }
                // The empty view appears when nothing was loaded, including after a failed or null
                // response.
                IsVisibleEmptyView = VendorList.Count == 0;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Fills ContactList only when the contacts permission is already granted or is granted on
        /// request. On a refusal, ContactList keeps its previous value.
        /// </summary>
        async void GetContacts()
        {
            //Check whether the Permission allowed or not for Contacts
            PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Contacts);

            if (status != PermissionStatus.Granted)
            {
                //Request the Permission
                PermissionStatus method = await Utility.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Contacts, false);

                if (
                    method == PermissionStatus.Granted)
                {
                    //Permission has been granted.Fetch the Contacts
                    ContactList = await Utility.GetContactList();
                }
            }
            else
            {
                ContactList = await Utility.GetContactList();
            }
        }

        #endregion

        #region Observables
        public ObservableCollection<HomeValueListItem> VendorList
        {
            get { return _vendorList; }
            set
            {
                _vendorList = value;
                OnPropertyChanged("VendorList");
            }
        }
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
                // Every keystroke refilters right away, because the setter calls SearchData
                // directly.
                SearchData();
            }
        }
        /// <summary>
        /// Matches SearchText as a case-insensitive substring of Address, City or Name, so "aus"
        /// matches City "Austin". The result is a new collection, which leaves VendorList
        /// untouched. When the text is non-empty but VendorList is empty, FilterList stays
        /// unchanged. When the text is empty, FilterList points back at VendorList.
        /// </summary>
        private void SearchData()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (VendorList != null && VendorList.Count > 0)
                {
                    var filterData = VendorList.Where(x => (x.Address != null && x.Address.ToLower().Contains(SearchText.ToLower())) ||
                                                                   (x.City != null && x.City.ToLower().Contains(SearchText.ToLower())) ||
                                                                   (x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower()))
                                                           ).ToList();
                    FilterList = new ObservableCollection<HomeValueListItem>(filterData);

                }
            }
            else
            {
                FilterList = VendorList;
            }
        }
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }
        /// <summary>
        /// To set the dynamic height and widht for button
        /// </summary>
        public double ButtonSize
        {
            get
            {
                // Tablets use a fixed 160. Phones use a third of the screen width minus 45, so a
                // 375-wide screen gives 375/3 − 45 = 80.
                return Device.Idiom == TargetIdiom.Tablet ? 160 : (ScreenSize.ScreenWidth / 3) - 45;
            }
        }
        public double ButtonCornerRadius
        {
            get
            {
                // Half the size makes the button a circle, so a size of 80 gives a radius of 40.
                return ButtonSize / 2;
            }
        }
        /// <summary>
        /// Property to chek the Submit button is Enable or not
        /// </summary>
        public bool IsSubmitEnabled
        {
            get { return _isSubmitEnabled; }
            set
            {
                _isSubmitEnabled = value;
                OnPropertyChanged("IsSubmitEnabled");
            }
        }
        /// <summary>
        /// Property to check the empty view visibility
        /// </summary>
        public bool IsVisibleEmptyView
        {
            get { return _isVisibleEmptyView; }
            set
            {
                _isVisibleEmptyView = value;
                OnPropertyChanged("IsVisibleEmptyView");
            }
        }

        #endregion

        #region ICommand tap events

        /// <summary>
        /// Perform the action for Invite Vendor button click
        /// </summary>
        /// <param name="obj"></param>
        private void TapOnInviteVendorButton(object obj)
        {
            // Users who are not logged in only get a message and no navigation.
            if (Settings.IsLoggedIn)
            {
                // Ids are taken from the full VendorList, so selections hidden by the current
                // filter are still included.
                var selectedIds = VendorList.Where(x => x.IsSelected).Select(x => x.Id).ToList();
                if (_classType is HomeInspectionViewModel)
                {
                    // For a home inspection a new, empty request replaces the stored one, and it
                    // carries only the selected ids. For a home service request the existing
                    // request keeps its other fields. Any other caller type does nothing.
                    _homeImprovementRequest = new HomeServiceRequest();
                    _homeImprovementRequest.SelectedVendorIds = selectedIds;
                    Application.Current.MainPage.Navigation.PushAsync(new VendorInfomationPage(new VendorSelectionViewModel(_homeImprovementRequest, _classType)));
                }
                else if (_classType is HomeServiceRequestViewModel)
                {
                    _homeImprovementRequest.SelectedVendorIds = selectedIds;
                    Application.Current.MainPage.Navigation.PushAsync(new VendorInfomationPage(new VendorSelectionViewModel(_homeImprovementRequest, _classType)));
                }
            }
            else
            {
                Utility.NonRenneZoUserMsg();
            }
        }

        /// <summary>
        /// Perform the action for Submit button click
        /// </summary>
        /// <param name="obj"></param>
        private async void TapOnSubmitButton(object obj)
        {
            // Without an internet connection the tap does nothing, and no message is shown.
            if (Utility.IsInternetAvailable())
            {
                if (Settings.IsLoggedIn)
                {
                    // Only "sell" requests need a property. The source is PropertyDetail, replaced
                    // by PropertyDetailSearch when that is set, and replaced by
                    // PropertyDetail_Agent when the active role is AGENT, with the agent rule
                    // winning. A null PropertyId shows a message and stops the submit.
                    if (this._homeImprovementRequest.FromPage.Equals("sell"))
                    {
                        var propertyObject = Settings.PropertyDetail;
                        if (Settings.PropertyDetailSearch != null)
                        {
                            propertyObject = Settings.PropertyDetailSearch;
                        }
                        if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                        {
                            propertyObject = Settings.PropertyDetail_Agent;
                        }
                        string propertyId = propertyObject?.PropertyId;
                        string listingId = propertyObject?.ListingId;
                        if (propertyId == null)
                        {
                            Utility.NullblePropertyMsg();
                            return;
                        }

                    }
                    var selectedIds = VendorList.Where(x => x.IsSelected).Select(x => x.Id).ToList();
                    if (_classType is HomeInspectionViewModel)
                    {
                        // Builds an ordered inspection stamped with the current user activity and
                        // the UTC time. Agents use the property and listing from
                        // ActivityByRoleModel, and everyone else uses Configuration. In both cases
                        // the partition key equals the property id.
                        HomeInspection objHomeInspection = new HomeInspection();
                        objHomeInspection.IsOrdered = true;
                        objHomeInspection.OwnerId = Settings.ActivityByRoleModel.OwnerId;
                        objHomeInspection.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                        objHomeInspection.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                        objHomeInspection.ActivityDate = DateTime.UtcNow;
                        //Agent action
                        if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                        {
                            objHomeInspection.PropertyId = Settings.ActivityByRoleModel.PropertyId;
                            objHomeInspection.ListingId = Settings.ActivityByRoleModel.ListingId;
                            objHomeInspection.PartitionKey = Settings.ActivityByRoleModel.PropertyId;
                        }
                        else
                        {
                            objHomeInspection.PropertyId = Configuration.PropertyId;
                            objHomeInspection.ListingId = Configuration.ListingId;
                            objHomeInspection.PartitionKey = Configuration.PropertyId;
                        }

                        objHomeInspection.SelectedVendorIds = selectedIds;
                        var succesResponse = await PreListingServices.SaveHomeInspection(objHomeInspection);
                        // The save result picks between the success confirmation and the failure
                        // confirmation. Both pass _classType on to the confirmation page.
                        if (succesResponse)
                        {
                            var title = AppResources.LocalizationResources.homeInspectionYesConfirmMsg;
                            var desc = AppResources.LocalizationResources.homeInspectionYesConfirmDesc;
                            Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(title, desc, true, false, null, false, _classType));
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(AppResources.LocalizationResources.FailureMessage, AppResources.LocalizationResources.FailureMessageDesc, false, false, null, false, _classType));
                        }
                    }
                    else if (_classType is HomeServiceRequestViewModel)
                    {
                        _homeImprovementRequest.SelectedVendorIds = selectedIds;
                        // "Sell" requests are saved here and then confirmed. Other requests go on
                        // to ProfLocationPage, carrying the selected vendor ids.
                        if (this._homeImprovementRequest.FromPage.Equals("sell"))
                        {
                            var succesResponse = await PreListingServices.SaveHomeServices(this._homeImprovementRequest);
                            if (succesResponse)
                            {
                                Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(AppResources.LocalizationResources.requestSent, AppResources.LocalizationResources.requestSentDesc, true, false, null, false, _classType));
                            }
                            else
                            {
                                Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(AppResources.LocalizationResources.FailureMessage, AppResources.LocalizationResources.FailureMessageDesc, false, false, null, false, _classType));
                            }
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new ProfLocationPage(_homeImprovementRequest), true);
                        }
                    }

                }
                else
                {
                    Utility.NonRenneZoUserMsg();
                }
            }
        }

        /// <summary>
        /// The isDenied result decides between two paths. When it is true, locations are fetched at
        /// once. When it is false, a handler is registered that fetches locations once a
        /// "LocationPermissions" message with the value "1" arrives, and on iOS the user is also
        /// offered a shortcut to the settings.
        /// </summary>
        private async void GetLocationPermisssion()
        {
            //Check Location permission status
            var isDenied = await DependencyService.Get<ICommonUtils>().GetLocationPermissionPopUpAsync();
            if (isDenied == false)
            {
                // to unsubscribe if the message is already unsubscribed
                MessagingCenter.Unsubscribe<string>(this, "LocationPermissions");

                //this is to handle location permission based on exact action
                MessagingCenter.Subscribe<string>(this, "LocationPermissions", (obj) =>
                {
                    if (!string.IsNullOrEmpty(obj) && obj.Equals("1"))
                    {
                        FetchLocations();
                    }
                });
                if (Device.RuntimePlatform == Device.iOS)
                {
                    if (await Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.alert,
                        AppResources.LocalizationResources.NoLocationPermission, AppResources.LocalizationResources.GoToSetting, AppResources.LocalizationResources.ok))
                    {
                        DependencyService.Get<ICommonUtils>().OpenSettings();
                    }
                }
            }
            else
            {
                FetchLocations();
            }
        }
        /// <summary>
        /// Attaches the update handler and asks the platform service for a position. Removing the
        /// handler before adding it keeps a single subscription when this runs again. Nothing
        /// happens when no ILocation service is registered.
        /// </summary>
        private void FetchLocations()
        {
            try
            {
                if (ilocation != null)
                {
                    ilocation.locationObtained -= LocationObtained_Updated;
                    ilocation.locationObtained += LocationObtained_Updated;
                    ilocation.ObtainMyLocation();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the current location and reloads the vendors
        /// </summary>
        /// <param name="eor"></param>
        public void LocationObtained_Updated(object obj, ILocationEventArgs eor)
        {
            try
            {
                if (eor != null)
                {
                    // The handler detaches itself, so each FetchLocations call leads to at most
                    // one vendor reload. Null event args are ignored, and the handler stays
                    // attached in that case.
                    ilocation.locationObtained -= LocationObtained_Updated;
                    Settings.Latitude = eor.lat;
                    Settings.Longitude = eor.lng;
                    GetVendorData();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public string MileRadius
        {
            get { return _mileRadius; }
            set
            {
                _mileRadius = value;
                OnPropertyChanged("MileRadius");
            }
        }
        /// <summary>
        /// GetVendorData resets this to 0 on every load.
        /// </summary>
        public int BadgeCount
        {
            get { return _badgecount; }
            set
            {
                _badgecount = value;
                OnPropertyChanged("BadgeCount");
            }
        }
        public ObservableCollection<HomeValueListItem> FilterList
        {
            get { return _filterList; }
            set
            {
                _filterList = value;
                OnPropertyChanged("FilterList");
            }
        }
        public List<ContactListItemValue> ContactList { get; set; }
        IUserService UserService = DependencyService.Get<IUserService>();
        /// <summary>
        /// This is resolved once when the object is built, unlike the service properties above.
        /// FetchLocations and LocationObtained_Updated both depend on it.
        /// </summary>
        ILocation ilocation =DependencyService.Get<ILocation>();

        #endregion

    }
}
