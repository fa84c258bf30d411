/*
 * Lets the user look up a property by street, city, zip and state, show its photo, and save it as
 * their own property. The constructor fills the fields through GetPropertyData from a pending
 * search result, the saved property or the stored user profile, then builds the tab bar. Search
 * and Save both run GetPropertyDetailsByAddress. Several matches open a list page with this view
 * model, one match fills the fields and calls SavePropertyAPI, and none shows an alert. A photo
 * from the camera or gallery is cropped, resized and kept in resizedImage and as Base64 in
 * Settings.LocalPropertyImage; a save that succeeds clears both. Settings.PropertyDetail,
 * PropertyDetailSearch and LocalPropertyImage carry the state between these steps.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class MyPropertyViewModel : BaseViewModel, ITapLock
    {
        ObservableCollection<BottomTabModel> _tabData;
        string _pageTitle;
        string _subTitle;
        string _address;
        string _apt;
        string _city;
        string _zip;
        string _mainPhotoUrl;
        string _selectedState;
        IUpdateImage _iUpdateImage;
        /// <summary>
        /// Bytes of the last cropped and resized photo. SavePropertyAPI uploads these before it
        /// tries the Base64 copy in Settings, and clears them once a save returns an address.
        /// </summary>
        byte[] resizedImage;
        ObservableCollection<string> _stateList;
        private bool _isVisibleResetMyPropertbtn;
        private bool _isVisiblePropertyPhoto;
        /// <summary>
        /// The property that SavePropertyAPI saves when it is set. It is assigned from a single
        /// search match or by GetPropertyById, and only its Apt is replaced from the field before
        /// saving.
        /// </summary>
        public PropertyListingDetail propertyListingDetail;
        /// <summary>
        /// Matches from the last address search, replaced as a whole on each search rather than
        /// appended to.
        /// </summary>
        ObservableCollection<PropertyListingDetail> propertyListingDetails;
        #region Property ListingImages Conditions

        public ObservableCollection<PropertyListingDetail> PropertyListingDetails
        {
            get
            {
                return propertyListingDetails;
            }
            set
            {
                propertyListingDetails = value;
                OnPropertyChanged("PropertyListingDetails");
            }
        }
        #endregion
        #region Service Object
        /// <summary>
        /// Looked up from DependencyService on each access instead of being stored in a field.
        /// </summary>
        IPropertyService PropertyService => DependencyService.Get<IPropertyService>();

        #endregion

        #region Properties

        /// <summary>
        /// True when a searched or pending property differs from the saved Settings.PropertyDetail,
        /// which lets the user go back to the saved one.
        /// </summary>
        public bool IsVisibleResetMyPropertbtn
        {
            get
            {
                return _isVisibleResetMyPropertbtn;
            }
            set
            {
                _isVisibleResetMyPropertbtn = value;
                OnPropertyChanged(nameof(IsVisibleResetMyPropertbtn));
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
                OnPropertyChanged(nameof(SelectedState));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds an Address from the Address, City, Zip and SelectedState fields (Apt is not sent)
        /// and asks the service for matches while a loading dialog shows. Each branch hides the
        /// dialog before an alert or navigation; in the single-match branch it stays up until
        /// SavePropertyAPI has finished. Any exception hides the dialog and is logged, so callers
        /// see no error.
        /// </summary>
        public async Task GetPropertyDetailsByAddress()
        {

            try
            {
                Address addressModel = new Address()
                {
                    StreetAddress = Address,
                    City = City,
                    ZipCode5 = Zip,
                    StateProvince = SelectedState
                };

                UserDialogs.Instance.ShowLoading(null, null);
                var pDetail = await PropertyService.GetPropertyByAddress(addressModel, true);
                if (pDetail == null)
                {
                    UserDialogs.Instance.HideLoading();
                    // DisplayAlert returns false for the cancel button. Cancel reloads the fields
                    // from stored data through GetPropertyData; OK keeps what the user typed.
                    if (!await Application.Current.MainPage.DisplayAlert("", LocalizationResources.propertyDataNotFound, LocalizationResources.ok, LocalizationResources.cancel))
                    {
                       GetPropertyData();
                    }
                    return;
                }
                else
                {

                    // Wraps the returned list in a new collection through the setter, so binding
                    // is notified of the new results.
                    PropertyListingDetails = new ObservableCollection<PropertyListingDetail>(pDetail);
                    // Two or more matches: nothing is saved here. The choice is handed to
                    // MyPropertyListPage, which receives this same view model.
                    if (PropertyListingDetails.Count >= 2)
                    {
                        UserDialogs.Instance.HideLoading();
                        await (Application.Current.MainPage).Navigation.PushAsync(new MyPropertyListPage(this));
                    }
                    else if (PropertyListingDetails.Count > 0)
                    {
                        // Exactly one match: it becomes propertyListingDetail so that
                        // SavePropertyAPI saves it, and the input fields are overwritten with the
                        // address from the service.
                        PropertyListingDetail detail = PropertyListingDetails[0];
                        propertyListingDetail = detail;
                        Address = detail.Address?.StreetAddress;
                        City = detail.Address?.City;
                        Zip = detail.Address?.ZipCode5;
                        SelectedState = detail.Address?.StateProvince;

                        // A logged-in user with no saved property keeps the reset button hidden
                        // and records the match as pending. If the match has the same
                        // ExternalPropertyId as the saved property, the button is hidden and
                        // PropertyDetailSearch is left as it was. Any other match shows the button
                        // and is recorded as pending. A guest only records the pending match.
                        if (Settings.IsLoggedIn)
                        {
                            if (Settings.PropertyDetail == null)
                            {
                                IsVisibleResetMyPropertbtn = false;
                                Settings.PropertyDetailSearch = detail;
                            }
                            else if (Settings.PropertyDetail != null && !string.IsNullOrEmpty(Settings.PropertyDetail.ExternalPropertyId) && Settings.PropertyDetail.ExternalPropertyId.Equals(detail?.ExternalPropertyId))
                            {
                                IsVisibleResetMyPropertbtn = false;
                            }
                            else
                            {
                                IsVisibleResetMyPropertbtn = true;
                                Settings.PropertyDetailSearch = detail;
                            }
                        }
                        else
                        {
                            Settings.PropertyDetailSearch = detail;
                        }

                        IsVisiblePropertyPhoto = true;
                        await SavePropertyAPI();
                        UserDialogs.Instance.HideLoading();
                    }
                    else if (PropertyListingDetails.Count == 0)
                    {
                        UserDialogs.Instance.HideLoading();
                        if (!await Application.Current.MainPage.DisplayAlert("", LocalizationResources.propertyDataNotFound, LocalizationResources.ok, LocalizationResources.cancel))
                        {
                            GetPropertyData();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ex.LogException();
            }
        }

        /// <summary>
        /// The pending search result (Settings.PropertyDetailSearch) wins over the saved
        /// Settings.PropertyDetail. If neither exists, the address comes from the
        /// UserProfileRequest stored through SQLClient, or is emptied. When a property exists but
        /// its Address is null, no field is touched. Exceptions, including a bad Base64 string, are
        /// logged and not passed on.
        /// </summary>
        public void GetPropertyData()
        {
            try
            {
                PropertyListingDetail data = Settings.PropertyDetail;

                if (Settings.PropertyDetailSearch != null)
                {
                    data = Settings.PropertyDetailSearch;
                }

                if (data != null)
                {
                    if (data.Address != null)
                    {
                        Address = data.Address?.StreetAddress;
                        Apt = data.Address?.Apt;
                        City = data.Address?.City;
                        Zip = data.Address?.ZipCode5;


                        // A state longer than two characters is used as given. A shorter one is
                        // looked up among the keys of Utility.StateList(), so that the picker
                        // value comes from that list.
                        if (data.Address?.StateProvince?.Length > 2)
                        {
                            SelectedState = data.Address?.StateProvince;
                        }
                        else
                        {
                            SelectedState = Utility.StateList().FirstOrDefault(x => x.Key == data.Address?.StateProvince).Key;
                        }

                        if (!string.IsNullOrEmpty(data.MainPicUrl))
                        {
                            MainPhotoUrl = data.MainPicUrl;
                        }
                        else
                        {
                            // Local placeholder image, used when the property has no picture URL.
                            MainPhotoUrl = "placeholder_propertyPhoto.png";
                        }

                        // The reset button shows exactly when the pending search result was used
                        // instead of the saved property.
                        if (Settings.PropertyDetailSearch != null)
                        {
                            IsVisibleResetMyPropertbtn = true;
                        }
                        else
                        {
                            IsVisibleResetMyPropertbtn = false;
                        }

                        // A photo picked on this device but not yet uploaded replaces the shown
                        // image. The stream factory creates a new MemoryStream over the same
                        // decoded bytes on each call.
                        if (!string.IsNullOrEmpty(Settings.LocalPropertyImage))
                        {
                            byte[] byteArrImage = Convert.FromBase64String(Settings.LocalPropertyImage);

                            if (byteArrImage != null)
                            {
                                _iUpdateImage?.UpdateImage(ImageSource.FromStream(() =>
                                {
                                    return new System.IO.MemoryStream(byteArrImage);
                                }));
                            }
                        }
                        IsVisiblePropertyPhoto = true;
                    }
                }
                else
                {
                    // No stored property: the address fields are prefilled from the user's
                    // profile, and Apt and the photo start empty.
                    UserProfileRequest userProfile = SQLClient<UserProfileRequest>.Instance.Get();

                    if (userProfile != null)
                    {
                        Zip = userProfile.Address?.ZipCode5;
                        Address = userProfile.Address?.StreetAddress;
                        City = userProfile.Address?.City;
                        SelectedState = userProfile.Address?.StateProvince;
                    }
                    else
                    {
                        Address = string.Empty;
                        City = string.Empty;
                        Zip = string.Empty;
                        SelectedState = string.Empty;
                    }

                    Apt = string.Empty;

                    MainPhotoUrl = "placeholder_propertyPhoto.png";
                    IsVisiblePropertyPhoto = true;

                    if (!string.IsNullOrEmpty(Settings.LocalPropertyImage))
                    {

                        byte[] byteArrImage = Convert.FromBase64String(Settings.LocalPropertyImage);

                        if (byteArrImage != null)
                        {
                            _iUpdateImage?.UpdateImage(ImageSource.FromStream(() =>
                            {
                                return new System.IO.MemoryStream(byteArrImage);
                            }));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Only sets propertyListingDetail, so that a later SavePropertyAPI saves this property.
        /// The visible fields are not updated.
        /// </summary>
        public async Task GetPropertyById(string id, string propertyId)
        {
            propertyListingDetail = await PropertyService.GetPropertyById(id, propertyId);
        }

        #endregion

        #region Commands
        public ICommand SearchCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }
        public ICommand PhotoCommand { get; private set; }

        #endregion

        #region Constructor
        /// <summary>
        /// iUpdateImage may be null, because every use of it is null-conditional. GetPropertyData
        /// runs before TabData is built. ParentTab.None is treated as Sell when the tab data is
        /// chosen.
        /// </summary>
        public MyPropertyViewModel(IUpdateImage iUpdateImage, ParentTab parentTab = ParentTab.None)
        {
            _iUpdateImage = iUpdateImage;
            PageTitle = LocalizationResources.mypropertyTitle;
            Title = LocalizationResources.mypropertyTitle;
            SubTitle = LocalizationResources.mypropertySubTitle;
            StateList = new ObservableCollection<string>(Utility.StateList().Select(x => x.Key));
            SearchCommand = new Command(TapOnSearchBtn);
            SaveCommand = new Command(TapOnSaveBtn);
            PhotoCommand = new Command(TapOnPhotoBtn);

            GetPropertyData();

            if (parentTab == ParentTab.None)
            {
                parentTab = ParentTab.Sell;
            }


            TabData = BottomTabNavigation.GetSubTabData(parentTab);

        }

        async void TapOnPhotoBtn(object obj)
        {
            await TapOnAddPhoto();
        }

        #endregion

        /// <summary>
        /// 80 on tablets and 40 elsewhere. Half of this becomes the corner radius (40 or 20), which
        /// makes the buttons round.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 80;
                }
                return 40;
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }

        #region Properties
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        public string SubTitle
        {
            get
            {
                return _subTitle;
            }
            set
            {
                _subTitle = value;
                OnPropertyChanged(nameof(SubTitle));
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
                OnPropertyChanged(nameof(Address));

            }
        }

        public string Apt
        {
            get
            {
                return _apt;
            }
            set
            {
                _apt = value;
                OnPropertyChanged(nameof(Apt));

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
                OnPropertyChanged(nameof(City));
            }
        }

        public string Zip
        {
            get
            {
                return _zip;
            }
            set
            {
                _zip = value;
                OnPropertyChanged(nameof(Zip));

            }
        }

        public ObservableCollection<string> StateList
        {
            get
            {
                return _stateList;
            }
            set
            {
                _stateList = value;
                OnPropertyChanged(nameof(StateList));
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
                OnPropertyChanged(nameof(TabData));
            }
        }

        public bool IsVisiblePropertyPhoto
        {
            get
            {
                return _isVisiblePropertyPhoto;
            }
            set
            {
                _isVisiblePropertyPhoto = value;
                OnPropertyChanged(nameof(IsVisiblePropertyPhoto));
            }
        }
        #endregion

        #region TapLock

        /// <summary>
        /// Per-instance state that TapLockExtensions acquires and releases, so that repeated Save
        /// taps do not start overlapping saves.
        /// </summary>
        public TapLockVars TapLockVars { get; set; }

        #endregion

        public string MainPhotoUrl
        {
            get
            {
                return _mainPhotoUrl;
            }
            set
            {
                _mainPhotoUrl = value;
                OnPropertyChanged(nameof(MainPhotoUrl));

            }
        }

        #region Button Commands

        /// <summary>
        /// Starts a search with no tap lock and no field checks. Errors are caught and logged
        /// inside GetPropertyDetailsByAddress.
        /// </summary>
        void TapOnSearchBtn(object obj)
        {
            GetPropertyDetailsByAddress();
        }

        /// <summary>
        /// Runs only when the tap lock is free. The order is: internet check, then login check,
        /// then required Address, City, Zip and state, then the search. The search saves the
        /// property when it finds exactly one match. The lock is released after the search task
        /// completes.
        /// </summary>
        async void TapOnSaveBtn(object obj)
        {
            try
            {
                if (TapLockExtensions.AcquireTapLock(this))
                {
                    if (!RenneZo.Mobile.Utility.IsInternetAvailable())
                    {
                        return;
                    }

                    if (!Settings.IsLoggedIn)
                    {
                        await Utility.NonRenneZoUserMsg();
                        return;
                    }

                    if (string.IsNullOrEmpty(Address))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.address));
                        return;
                    }
                    if (string.IsNullOrEmpty(City))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.city));
                        return;
                    }
                    if (string.IsNullOrEmpty(Zip))
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.zip));
                        return;
                    }
                    // Only null fails here; an empty state string passes this check.
                    if (SelectedState == null)
                    {
                        DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.state));
                        return;
                    }

                    await GetPropertyDetailsByAddress();
                    TapLockExtensions.ReleaseTapLock(this);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Picks the record to send in one of three ways. The chosen propertyListingDetail is used
        /// with the current Apt. A new upper-cased Address is built when the street differs from
        /// the stored record. Otherwise the stored record itself is used. The owner and activity
        /// fields are then stamped on it, a picture is chosen, coordinates are added and the record
        /// is saved. Outer exceptions are logged only.
        /// </summary>
        private async Task SavePropertyAPI()
        {
            try
            {
                var propertyDetail = SQLClient<PropertyListingDetail>.Instance.Get();
                PropertyListingDetail propertyRequest = new PropertyListingDetail();

                if (propertyListingDetail != null)
                {
                    propertyRequest = propertyListingDetail;
                    Address address = propertyRequest.Address;
                    address.Apt = Apt;
                    propertyRequest.Address = address;
                }
                else if (propertyDetail?.Address?.StreetAddress.ToUpper() != Address.ToUpper())
                {
                    Address address = new Address()
                    {
                        StreetAddress = Address.ToUpper(),
                        Apt = Apt,
                        City = City.ToUpper(),
                        ZipCode5 = Zip,
                        StateProvince = Utility.StateList().FirstOrDefault(x => x.Key == SelectedState).Key.ToUpper()
                    };
                    propertyRequest.Address = address;
                }
                else
                {
                    propertyRequest = propertyDetail;
                }

                propertyRequest.PackageName = string.Empty;
                propertyRequest.OwnerId = Settings.LoggedInUserId;
                propertyRequest.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                propertyRequest.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                propertyRequest.ActivityDate = DateTime.UtcNow;

                // Picture order: freshly resized bytes, then the Base64 copy in Settings, then the
                // current MainPhotoUrl as it stands.
                if (resizedImage != null)
                {
                    string mainPicUrl = await PropertyService.UploadPropertyPic(resizedImage);
                    propertyRequest.MainPicUrl = mainPicUrl;
                }
                else if (!string.IsNullOrEmpty(Settings.LocalPropertyImage))
                {
                    byte[] byteArrImage = Convert.FromBase64String(Settings.LocalPropertyImage);

                    if (byteArrImage != null)
                    {
                        string mainPicUrl = await PropertyService.UploadPropertyPic(byteArrImage);
                        propertyRequest.MainPicUrl = mainPicUrl;
                    }
                }
                else
                {
                    propertyRequest.MainPicUrl = MainPhotoUrl;
                }

                try
                {
                    // The geocoding query is "street,city,state zip" with the listed punctuation
                    // removed. Commas and spaces are kept: "12 Main St.,Springfield,IL 62701"
                    // becomes "12 Main St,Springfield,IL 62701". Any exception here is logged and
                    // the save goes ahead without new coordinates.
                    var latLong = await Utility.GetLatLongByAddress(System.Text.RegularExpressions.Regex.Replace(propertyRequest?.Address?.StreetAddress + "," + propertyRequest?.Address?.City + "," + propertyRequest?.Address?.StateProvince + " " + propertyRequest?.Address?.ZipCode5
                                                                              , @"[!@#$%^&*()_+=\[{\]};:<>|./?-]", ""));
                    Address address = propertyRequest.Address;
                    address.Latitude = (float)latLong["latitude"];
                    address.Longitude = (float)latLong["longitude"];
                    propertyRequest.Address = address;
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }

                // A null result opens a failure page. A result without an address shows the
                // property-associated alert and stores nothing. Only a result with an address
                // clears the pending photo and search, stores the result in Settings and
                // Configuration, and refreshes the profile.
                var result = await PropertyService.SaveProperty(propertyRequest);
                if (result != null)
                {
                    if (result != null && result.Address == null)
                    {
                        // The resource text holds literal backslash-n pairs, which are turned into
                        // real line breaks here.
                        string splitPropertyAssociated = LocalizationResources.propertyAssociated.Replace("\\n", Environment.NewLine);
                        await Application.Current.MainPage.DisplayAlert("", splitPropertyAssociated, LocalizationResources.ok);
                        return;
                    }

                    Settings.LocalPropertyImage = string.Empty;
                    resizedImage = null;
                    Settings.PropertyDetailSearch = null;
                    IsVisibleResetMyPropertbtn = false;

                    Settings.PropertyDetail = result;
                    Configuration.PropertyId = Settings.PropertyDetail.PropertyId;
                    Configuration.ListingId = Settings.PropertyDetail.ListingId;
                    Configuration.ExternalPropertyId = Settings.PropertyDetail.ExternalPropertyId;

                    // DeleteAll before Insert leaves the table holding only the record just saved.
                    SQLClient<PropertyListingDetail>.Instance.DeleteAll();
                    SQLClient<PropertyListingDetail>.Instance.Insert(result);

                    Utility.ReloadProfileData();

                    string message = LocalizationResources.propertySaveMessage;
                    await (Application.Current.MainPage).Navigation.PushAsync(
                        new ConfirmationPage(message, "", true));
                }
                else
                {
                    await (Application.Current.MainPage).Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Offers camera, device gallery and the in-app gallery. Cancel or dismissing the sheet
        /// matches none of the choices, so nothing happens. The in-app gallery page receives this
        /// view model.
        /// </summary>
        private async Task TapOnAddPhoto()
        {
            var action = await Application.Current.MainPage.DisplayActionSheet(LocalizationResources.uploadPhoto,
                                                                               LocalizationResources.cancel, null,
                                                                               LocalizationResources.takeNow,
                                                                               LocalizationResources.choosefromGallery,
                                                                               LocalizationResources.meltavanGallery);
            if (action != null)
            {
                if (action.ToString() == LocalizationResources.takeNow)
                {
                    TakePhoto();
                }
                else if (action.ToString() == LocalizationResources.choosefromGallery)
                {
                    OpenGallery();
                }
                else if (action.ToString() == LocalizationResources.meltavanGallery)
                {
                    Application.Current.MainPage.Navigation.PushAsync(new MeltavanGalleryPage(this, true));
                }
            }
        }

        private async Task OpenGallery()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.photoNotSupported, LocalizationResources.photoPermissionNotGranted, LocalizationResources.ok);
                    return;
                }

                // Android asks for the Storage permission and other platforms for Photos. When it
                // is not granted, Utility.CheckPermissions is asked, and only Granted leads to the
                // picker.
                PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Device.RuntimePlatform == "Android" ? Plugin.Permissions.Abstractions.Permission.Storage : Plugin.Permissions.Abstractions.Permission.Photos);

                if (status != PermissionStatus.Granted)
                {
                    status = await Utility.CheckPermissions(Device.RuntimePlatform == "Android" ? Plugin.Permissions.Abstractions.Permission.Storage : Plugin.Permissions.Abstractions.Permission.Photos);
                }


                if (status == PermissionStatus.Granted)
                {
                    var file = await CrossMedia.Current.PickPhotoAsync();


                    // The crop is fixed to a 30:9 aspect ratio. On success the cropped file path
                    // goes to UploadImage.
                    var cropper = new ImageCropper
                    {
                        AspectRatioX = 30,
                        AspectRatioY = 9,
                        Success = async (imageFile) =>
                        {
                            await UploadImage(imageFile);
                        }
                    };

                    cropper.Show(file.Path);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async Task TakePhoto()
        {
            try
            {
                // Checks the camera permission and asks through Utility.CheckPermissions when it
                // is missing. The camera opens only once the permission is granted.
                PermissionStatus statusCamera = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);

                if (statusCamera != PermissionStatus.Granted)
                {
                    statusCamera = await Utility.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Camera);

                    if (statusCamera == PermissionStatus.Granted)
                    {
                        OpenCameraToTakePhoto();
                    }
                }
                else
                {
                    OpenCameraToTakePhoto();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async Task OpenCameraToTakePhoto()
        {
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert(LocalizationResources.cameraNotSupported, "", LocalizationResources.ok);
                return;
            }

            // Medium-size capture, stored under a directory named by the launchScreenTitle
            // resource with the file name "test.jpg".
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                PhotoSize = PhotoSize.Medium,
                Directory = LocalizationResources.launchScreenTitle,
                Name = "test.jpg",
            });


            var cropper = new ImageCropper
            {
                AspectRatioX = 30,
                AspectRatioY = 9,
                Success = async (imageFile) =>
                {
                    await UploadImage(imageFile);
                }
            };

            cropper.Show(file.Path);
        }

        /// <summary>
        /// Uploads nothing. It reads the cropped file, resizes it with 600 by 600 limits, shows it,
        /// and keeps it for SavePropertyAPI to upload later. An empty path does nothing, and errors
        /// are logged.
        /// </summary>
        async Task UploadImage(string imageFile)
        {
            try
            {
                if (!string.IsNullOrEmpty(imageFile))
                {
                    byte[] imageArr = DependencyService.Get<IImageResizer>().ReadAllBytes(imageFile);
                    resizedImage = await DependencyService.Get<IImageResizer>().ResizeImage(imageArr, 600, 600);
                    var shownImage = resizedImage;

                    // The factory returns a new stream on each call, so the image source can be
                    // read more than once, also after a save has dropped resizedImage.
                    _iUpdateImage?.UpdateImage(ImageSource.FromStream(() =>
                    {
                        return new System.IO.MemoryStream(shownImage);
                    }));
                    // The Base64 copy lets GetPropertyData show the picked photo again after the
                    // page is rebuilt. SavePropertyAPI uploads this copy when resizedImage is
                    // empty.
                    if (resizedImage != null)
                    {
                        Settings.LocalPropertyImage = Convert.ToBase64String(resizedImage);
                    }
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
