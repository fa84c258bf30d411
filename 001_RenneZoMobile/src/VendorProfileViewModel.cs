/*
 * Loads a vendor's stored profile into bindable properties, lets the user edit business, contact,
 * service and weekly hours data, and saves it back through IUserService. The constructor sets up
 * three commands and the service picker's SelectedData event, then calls BindData. BindData reads
 * the locally stored UserProfileRequest and fills every field, or falls back to default hours.
 * TapOnSaveBtn checks the fields in a fixed order, geocodes the address, builds a new VendorDetail
 * from the properties and sends the whole profile to the server. The photo commands end in
 * UploadImage, which keeps resized bytes in resizedImage for the next save and pushes a preview
 * through IUpdateImage.
 */
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Implements ITapLock so TapOnSaveBtn can call AcquireTapLock and ReleaseTapLock, with their
    /// state held in the TapLockVars property below. Every bindable property here raises
    /// OnPropertyChanged on each set, even when the value does not change.
    /// </summary>
    public class VendorProfileViewModel : BaseViewModel, ITapLock
    {
        private ObservableCollection<BottomTabModel> _tabData;
        /// <summary>
        /// Holds the bytes from the most recent photo resize, and stays null until a photo is
        /// picked or taken in this instance. TapOnSaveBtn uploads it when it is non-null. The
        /// preview stream factories read this field at the moment the image loads, not when the
        /// preview was created.
        /// </summary>
        private byte[] resizedImage;
        public ICommand SaveCommand { private set; get; }
        public ICommand PhotoCommand { private set; get; }
        public ICommand ServiceProvided { private set; get; }
        /// <summary>
        /// Receives the photo preview and may be null, in which case UploadImage still keeps the
        /// bytes but shows nothing.
        /// </summary>
        private IUpdateImage _iUpdateImage;
        private ObservableCollection<object> _selectedtime;
        private string _pageTitle;
        private string _mondayToTime;
        private string _mondayFromTime;
        private string _tuesdayToTime;
        private string _tuesdayFromTime;
        private string _wednesdayToTime;
        private string _wednesdayFromTime;
        private string _thursdayToTime;
        private string _thursdayFromTime;
        private string _fridayToTime;
        private string _fridayFromTime;
        private string _saturdayToTime;
        private string _satursayFromTime;
        private string _sundayToTime;
        private string _sundayFromTime;
        private string _name;
        private string _address;
        private string _apt;
        private string _city;
        private string _zipcode;
        private string _state;
        private string _phone;
        private string _email;
        /// <summary>
        /// Holds the comma-joined service names behind SelectedServices, such as "A,B,C".
        /// TapOnSaveBtn splits it back into a list on the same comma.
        /// </summary>
        private string _serviceProvide;
        private string _mainPhotoUrl;
        /// <summary>
        /// Per-day switches: a day is included in the saved hours, and checked for valid times,
        /// only when its flag is true.
        /// </summary>
        private bool _isMondayOn;
        private bool _isTuesdayOn;
        private bool _isWednesdayOn;
        private bool _isThursdayOn;
        private bool _isFridayOn;
        private bool _isSaturdayOn;
        private bool _isSundayOn;
        /// <summary>
        /// Created once here and pushed again on every tap, so the single SelectedData subscription
        /// made in the constructor stays attached to the page the user sees.
        /// </summary>
        ServiceProvidedItemPage servicePage;

        /// <summary>
        /// The order of setup matters. The placeholder photo and the SelectedData handler are set
        /// before BindData, so stored values loaded there overwrite the defaults. The handler is
        /// also already listening before the service page can first be shown.
        /// </summary>
        public VendorProfileViewModel(IUpdateImage iUpdateImage)
        {
            _iUpdateImage = iUpdateImage;
            PageTitle = LocalizationResources.myprofile;
            servicePage = new ServiceProvidedItemPage();
            SaveCommand = new Command(TapOnSaveBtn);
            PhotoCommand = new Command(TapOnPhotoBtn);
            ServiceProvided = new Command(TapOnServiceProvidedBtn);
            // Placeholder shown until BindData finds a stored photo. TapOnSaveBtn treats this
            // exact value as "no photo" and does not send it.
            MainPhotoUrl = "Home.png";
            TabData = BottomTabNavigation.GetSubTabData(ParentTab.MyProfession);
            // Rebuilds SelectedServices from the picker's selection each time the event fires,
            // starting from empty. For a selection of A, B and C, the loop appends "A,", then
            // "B,", then "C" with no comma because it equals the last item, giving "A,B,C".
            servicePage.SelectedData += (service) =>
            {
                SelectedServices = string.Empty;
                foreach (var d in service)
                {
                    SelectedServices += d == service.LastOrDefault() ? d : d + ",";
                }
            };
            BindData();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this service is already resolved
        /// when BindData runs and when any command fires.
        /// </summary>
        private IUserService UserService = DependencyService.Get<IUserService>();

        /// <summary>
        /// Fills the bindable properties from the profile stored through SQLClient; nothing is
        /// fetched from the server here. Any exception is logged by the catch below. Assignments
        /// stop at the line that threw, so later properties keep their previous values.
        /// </summary>
        public void BindData()
        {
            try
            {
                // A null stored profile sets Email to null, passes null on to FormatPhoneNumber,
                // and falls through to the default-hours branch below.
                UserProfileRequest userData = SQLClient<UserProfileRequest>.Instance.Get();
                Phone = Utility.FormatPhoneNumber(userData?.Contact?.Phone, "###-###-####");
                Email = userData?.Contact?.Email;
                if (userData?.VendorDetail != null)
                {
                    var vendor = userData.VendorDetail;
                    BusinessName = vendor.BusinessName;
                    // Address parts are read null-safely, so a vendor without a BillingAddress
                    // gets null for all five address properties.
                    BillingAddress = vendor.BillingAddress?.StreetAddress;
                    Apt = vendor.BillingAddress?.Apt;
                    ZipCode = vendor.BillingAddress?.ZipCode5;
                    City = vendor.BillingAddress?.City;
                    State = vendor.BillingAddress?.StateProvince;
                    // Services are joined with commas, matching the format the SelectedData
                    // handler builds and TapOnSaveBtn splits. With no stored services,
                    // SelectedServices keeps whatever it held before.
                    if (vendor.Services != null && vendor.Services.Count > 0)
                    {
                        SelectedServices = string.Join(",", vendor.Services);
                    }
                    // A missing or empty stored URL falls back to the placeholder, which keeps
                    // TapOnSaveBtn from sending it as the photo.
                    MainPhotoUrl = !string.IsNullOrEmpty(vendor.PhotoUrl) ? Utility.ValidateURL(vendor.PhotoUrl) : "Home.png";
                    // Each day looks up the first entry whose DayOfWeek is exactly the English day
                    // name, case-sensitive; these are the same names TapOnSaveBtn writes. A found
                    // day takes its stored times and is switched on. A missing day gets default
                    // times and is switched off. For stored hours listing only Monday, Monday is
                    // on with its stored times and the six other days are off with defaults. An
                    // entry whose DayOfWeek is null throws inside Equals, which ends the load
                    // through the catch.
                    if (vendor.HoursOfOperation != null && vendor.HoursOfOperation.Count > 0)
                    {
                        var mondayData = vendor.HoursOfOperation.FirstOrDefault(x => x.DayOfWeek.Equals("Monday"));
                        MondayFromTime = mondayData != null ? mondayData.StartTime : LocalizationResources.defaultFromTime;
                        MondayToTime = mondayData != null ? mondayData.EndTime : LocalizationResources.defaultToTime;
                        IsMondayOn = mondayData != null ? true : false;

                        var tuesdayData = vendor.HoursOfOperation.FirstOrDefault(x => x.DayOfWeek.Equals("Tuesday"));
                        TuesdayFromTime = tuesdayData != null ? tuesdayData.StartTime : LocalizationResources.defaultFromTime;
                        TuesdayToTime = tuesdayData != null ? tuesdayData.EndTime : LocalizationResources.defaultToTime;
                        IsTuesdayOn = tuesdayData != null ? true : false;

                        var wednesdayData = vendor.HoursOfOperation.FirstOrDefault(x => x.DayOfWeek.Equals("Wednesday"));
                        WednesdayFromTime = wednesdayData != null ? wednesdayData.StartTime : LocalizationResources.defaultFromTime;
                        WednesdayToTime = wednesdayData != null ? wednesdayData.EndTime : LocalizationResources.defaultToTime;
                        IsWednesdayOn = wednesdayData != null ? true : false;

                        var thursdayData = vendor.HoursOfOperation.FirstOrDefault(x => x.DayOfWeek.Equals("Thursday"));
                        ThursdayFromTime = thursdayData != null ? thursdayData.StartTime : LocalizationResources.defaultFromTime;
                        ThursdayToTime = thursdayData != null ? thursdayData.EndTime : LocalizationResources.defaultToTime;
                        IsThursdayOn = thursdayData != null ? true : false;

                        var fridayData = vendor.HoursOfOperation.FirstOrDefault(x => x.DayOfWeek.Equals("Friday"));
                        FridayFromTime = fridayData != null ? fridayData.StartTime : LocalizationResources.defaultFromTime;
                        FridayToTime = fridayData != null ? fridayData.EndTime : LocalizationResources.defaultToTime;
                        IsFridayOn = fridayData != null ? true : false;

                        var saturdayData = vendor.HoursOfOperation.FirstOrDefault(x => x.DayOfWeek.Equals("Saturday"));
                        SaturdayFromTime = saturdayData != null ? saturdayData.StartTime : LocalizationResources.defaultFromTime;
                        SaturdayToTime = saturdayData != null ? saturdayData.EndTime : LocalizationResources.defaultToTime;
                        IsSaturdayOn = saturdayData != null ? true : false;

                        var sundayData = vendor.HoursOfOperation.FirstOrDefault(x => x.DayOfWeek.Equals("Sunday"));
                        SundayFromTime = sundayData != null ? sundayData.StartTime : LocalizationResources.defaultFromTime;
                        SundayToTime = sundayData != null ? sundayData.EndTime : LocalizationResources.defaultToTime;
                        IsSundayOn = sundayData != null ? true : false;
                    }
                    else
                    {
                        // With no stored hours at all, every day is switched on. A partial list
                        // behaves differently: the days it leaves out are switched off.
                        SetHoursOfOperationValue();
                    }
                }
                else
                {
                    // A profile without a VendorDetail also gets default hours with every day on,
                    // and its business and address fields are left unset.
                    SetHoursOfOperationValue();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Sets every day to the localized default from and to times and turns all seven switches
        /// on. Because of this, a save with no changes to the hours sends seven entries unless the
        /// user turns some days off.
        /// </summary>
        private void SetHoursOfOperationValue()
        {
            MondayToTime = LocalizationResources.defaultToTime;
            MondayFromTime = LocalizationResources.defaultFromTime;
            TuesdayToTime = LocalizationResources.defaultToTime;
            TuesdayFromTime = LocalizationResources.defaultFromTime;
            WednesdayToTime = LocalizationResources.defaultToTime;
            WednesdayFromTime = LocalizationResources.defaultFromTime;
            ThursdayToTime = LocalizationResources.defaultToTime;
            ThursdayFromTime = LocalizationResources.defaultFromTime;
            FridayToTime = LocalizationResources.defaultToTime;
            FridayFromTime = LocalizationResources.defaultFromTime;
            SaturdayToTime = LocalizationResources.defaultToTime;
            SaturdayFromTime = LocalizationResources.defaultFromTime;
            SundayToTime = LocalizationResources.defaultToTime;
            SundayFromTime = LocalizationResources.defaultFromTime;
            // The chained assignment sets all seven day switches to true, and each one raises its
            // own property change.
            IsSaturdayOn = IsSundayOn = IsFridayOn = IsThursdayOn = IsWednesdayOn = IsTuesdayOn = IsMondayOn = true;
        }
        /// <summary>
        /// Navigates to the shared servicePage with animation. The returned task is not awaited, so
        /// the catch covers only exceptions raised synchronously by the call.
        /// </summary>
        private void TapOnServiceProvidedBtn(object obj)
        {
            try
            {
                Application.Current.MainPage.Navigation.PushAsync(servicePage, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Command handler for the photo button; the choice and upload logic lives in
        /// TapOnAddPhoto.
        /// </summary>
        private async void TapOnPhotoBtn(object obj)
        {
            await TapOnAddPhoto();
        }
       
        /// <summary>
        /// Checks, builds and saves the vendor profile. When AcquireTapLock returns false, the tap
        /// does nothing. When Utility.IsInternetAvailable returns false, the tap also does nothing
        /// and shows no message. Checks run in a fixed order and stop at the first failure with a
        /// single alert, so the user fixes fields one at a time. Any exception, including a time
        /// string that Convert.ToDateTime cannot parse, is logged by the outer catch.
        /// </summary>
        private async void TapOnSaveBtn(object obj)
        {
            try
            {
                if (this.AcquireTapLock())
                {
                    if (Utility.IsInternetAvailable())
                    {
                        if (string.IsNullOrEmpty(BusinessName))
                        {
                            // DisplayAlert comes from the base view model. The validateField text
                            // is formatted with the lowercased field label as its only argument.
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.businessName.ToLower()));
                            return;
                        }
                        if (string.IsNullOrEmpty(BillingAddress))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.billingAddress.ToLower()));
                            return;
                        }
                        // Apt is required here, just like street, zip, city and state.
                        if (string.IsNullOrEmpty(Apt))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.apt.ToLower()));
                            return;
                        }
                        if (string.IsNullOrEmpty(ZipCode))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.zipCode.ToLower()));
                            return;
                        }
                        // After the presence check, the zip must give exactly five characters from
                        // Utility.GetDigits. A value that yields any other count, such as nine, is
                        // rejected with the validatevalidField message.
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
                        if (string.IsNullOrEmpty(State))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.validzipcode.ToLower()));
                            return;
                        }
                        // Phone must be non-empty and give at least ten characters from
                        // Utility.GetDigits; more than ten is accepted.
                        if (string.IsNullOrEmpty(Phone) || Utility.GetDigits(Phone).Length < 10)
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.phone.ToLower()));
                            return;
                        }
                        // Presence is checked first, so an empty email gets the generic field
                        // message and not emailValidation.
                        if (string.IsNullOrEmpty(Email))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.emailAddress.ToLower()));
                            return;
                        }
                        if (!Utility.IsValidEmail(Email))
                        {
                            DisplayAlert(LocalizationResources.emailValidation);
                            return;
                        }
                        // SelectedServices must be non-empty. Its value comes either from BindData
                        // or from the SelectedData handler.
                        if (string.IsNullOrEmpty(SelectedServices))
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.serviceProvided.ToLower()));
                            return;
                        }
                        // Only days that are switched on are compared. For time-only strings,
                        // Convert.ToDateTime places both values on the current date, so the
                        // closing time must be strictly later. For example, 9:00 AM to 9:00 AM is
                        // rejected, and so is a span that crosses midnight, such as 10:00 PM to
                        // 2:00 AM. These alerts go through UserDialogs rather than DisplayAlert.
                        if (IsMondayOn && Convert.ToDateTime(MondayToTime) <= Convert.ToDateTime(MondayFromTime))
                        {
                            UserDialogs.Instance.Alert(string.Format(LocalizationResources.timeValidation, "Monday"));
                            return;
                        }
                        if (IsTuesdayOn && Convert.ToDateTime(TuesdayToTime) <= Convert.ToDateTime(TuesdayFromTime))
                        {
                            UserDialogs.Instance.Alert(string.Format(LocalizationResources.timeValidation, "Tuesday"));
                            return;
                        }
                        if (IsWednesdayOn && Convert.ToDateTime(WednesdayToTime) <= Convert.ToDateTime(WednesdayFromTime))
                        {
                            UserDialogs.Instance.Alert(string.Format(LocalizationResources.timeValidation, "Wednesday"));
                            return;
                        }
                        if (IsThursdayOn && Convert.ToDateTime(ThursdayToTime) <= Convert.ToDateTime(ThursdayFromTime))
                        {
                            UserDialogs.Instance.Alert(string.Format(LocalizationResources.timeValidation, "Thursday"));
                            return;
                        }
                        if (IsFridayOn && Convert.ToDateTime(FridayToTime) <= Convert.ToDateTime(FridayFromTime))
                        {
                            UserDialogs.Instance.Alert(string.Format(LocalizationResources.timeValidation, "Friday"));
                            return;
                        }
                        if (IsSaturdayOn && Convert.ToDateTime(SaturdayToTime) <= Convert.ToDateTime(SaturdayFromTime))
                        {
                            UserDialogs.Instance.Alert(string.Format(LocalizationResources.timeValidation, "Saturday"));
                            return;
                        }
                        if (IsSundayOn && Convert.ToDateTime(SundayToTime) <= Convert.ToDateTime(SundayFromTime))
                        {
                            UserDialogs.Instance.Alert(string.Format(LocalizationResources.timeValidation, "Sunday"));
                            return;
                        }
                        // A fresh VendorDetail is built from the properties, so no vendor field is
                        // carried over from the stored record unless it is copied here explicitly.
                        var vendor = new VendorDetail();
                        vendor.BusinessName = BusinessName;
                        var businessAddress = new Address();
                        businessAddress.StreetAddress = BillingAddress;
                        businessAddress.City = City;
                        businessAddress.ZipCode5 = ZipCode;
                        businessAddress.StateProvince = State;
                        businessAddress.Apt = Apt;
                        // Geocodes street, city, state and zip joined with commas. A latitude of
                        // zero stops the save with an address alert. Any exception from the lookup
                        // or the casts is caught and ignored, and the save continues with the
                        // coordinates unset or only partly set.
                        try
                        {
                            var result = await Utility.GetLatLongByAddress($"{businessAddress.StreetAddress},{City},{State},{ZipCode}");
                            businessAddress.Latitude = (float)result["latitude"];
                            businessAddress.Longitude = (float)result["longitude"];
                            if (businessAddress.Latitude == null || businessAddress.Latitude == 0)
                            {
                                DisplayAlert(string.Format(LocalizationResources.validateField, "valid Address"));
                                return;
                            }
                        }
                        catch (Exception) { }
                        vendor.BillingAddress = businessAddress;
                        // Only switched-on days become entries, in Monday to Sunday order, using
                        // the English day names that BindData searches for. A week with every day
                        // off saves an empty list.
                        List<HoursofOperation> hoursofOperation = new List<HoursofOperation>();
                        if (IsMondayOn)
                        {
                            hoursofOperation.Add(new HoursofOperation { DayOfWeek = "Monday", StartTime = MondayFromTime, EndTime = MondayToTime });
                        }
                        if (IsTuesdayOn)
                        {
                            hoursofOperation.Add(new HoursofOperation { DayOfWeek = "Tuesday", StartTime = TuesdayFromTime, EndTime = TuesdayToTime });
                        }
                        if (IsWednesdayOn)
                        {
                            hoursofOperation.Add(new HoursofOperation { DayOfWeek = "Wednesday", StartTime = WednesdayFromTime, EndTime = WednesdayToTime });
                        }
                        if (IsThursdayOn)
                        {
                            hoursofOperation.Add(new HoursofOperation { DayOfWeek = "Thursday", StartTime = ThursdayFromTime, EndTime = ThursdayToTime });
                        }
                        if (IsFridayOn)
                        {
                            hoursofOperation.Add(new HoursofOperation { DayOfWeek = "Friday", StartTime = FridayFromTime, EndTime = FridayToTime });
                        }
                        if (IsSaturdayOn)
                        {
                            hoursofOperation.Add(new HoursofOperation { DayOfWeek = "Saturday", StartTime = SaturdayFromTime, EndTime = SaturdayToTime });
                        }
                        if (IsSundayOn)
                        {
                            hoursofOperation.Add(new HoursofOperation { DayOfWeek = "Sunday", StartTime = SundayFromTime, EndTime = SundayToTime });
                        }
                        vendor.HoursOfOperation = hoursofOperation;
                        // Splitting on commas reverses the join used when loading, so "A,B,C"
                        // becomes three entries. Names are not trimmed, so "A, B" keeps a leading
                        // space on the second entry.
                        if (!string.IsNullOrEmpty(SelectedServices))
                        {
                            List<string> services = new List<string>();
                            services = SelectedServices?.Split(',')?.ToList();
                            vendor.Services = services;
                        }
                        // A new Contact holding only phone and email replaces the one on the
                        // stored profile.
                        var customerContact = new Contact();
                        customerContact.Phone = Phone;
                        customerContact.Email = Email;
                        // The stored profile is read again and becomes the request body, so
                        // members this page does not edit, such as Id, are sent as they were
                        // stored.
                        UserProfileRequest userData = SQLClient<UserProfileRequest>.Instance.Get();
                        userData.Contact = customerContact;
                        // BusinessProfile is not edited on this page, so it is copied from the
                        // stored VendorDetail; without this line the new VendorDetail would leave
                        // it unset.
                        vendor.BusinessProfile = userData?.VendorDetail?.BusinessProfile;
                        // A photo picked in this session is uploaded first, and the path it
                        // returns is saved. Otherwise the current MainPhotoUrl is kept, unless it
                        // is the placeholder set in the constructor or in BindData.
                        if (resizedImage != null)
                        {
                            // If the upload throws, the outer catch logs the error and
                            // SaveUserProfile is never called.
                            var path = await UserService.UploadVendorPhoto(userData.Id, resizedImage);
                            vendor.PhotoUrl = path;
                        }
                        else
                        {
                            if (MainPhotoUrl != null && MainPhotoUrl != "Home.png")
                            {
                                vendor.PhotoUrl = MainPhotoUrl;
                            }
                        }
                        userData.VendorDetail = vendor;
                        // A null result is treated as failure, and any non-null result shows the
                        // success message.
                        var resultData = await UserService.SaveUserProfile(userData);
                        if (resultData != null)
                        {
                            DisplayAlertWithoutTitle(LocalizationResources.saveSuccessMsg);
                        }
                        else
                        {
                            DisplayAlertWithoutTitle(LocalizationResources.FailureMessageDesc);
                        }
                        // Releasing the lock lets the next save tap acquire it.
                        this.ReleaseTapLock();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Vendor Business Profile
        /// <summary>
        /// Backed by _name and required by TapOnSaveBtn.
        /// </summary>
        public string BusinessName
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("BusinessName");
            }
        }

        public string BillingAddress
        {
            get { return _address; }
            set
            {
                _address = value;
                OnPropertyChanged("BillingAddress");
            }
        }

        public string Apt
        {
            get { return _apt; }
            set
            {
                _apt = value;
                OnPropertyChanged("Apt");
            }
        }
        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                OnPropertyChanged("City");
            }
        }
        public string State
        {
            get { return _state; }
            set
            {
                _state = value;
                OnPropertyChanged("State");
            }
        }
        public string ZipCode
        {
            get { return _zipcode; }
            set
            {
                _zipcode = value;
                OnPropertyChanged("ZipCode");
            }
        }

        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                OnPropertyChanged("Phone");
            }
        }

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        /// <summary>
        /// Bound image path. "Home.png" marks the placeholder; TapOnSaveBtn sends any other value
        /// as PhotoUrl when no new photo was picked.
        /// </summary>
        public string MainPhotoUrl
        {
            get { return _mainPhotoUrl; }
            set
            {
                _mainPhotoUrl = value;
                OnPropertyChanged("MainPhotoUrl");
            }
        }

        public string SelectedServices
        {
            get { return _serviceProvide; }
            set
            {
                _serviceProvide = value;
                OnPropertyChanged("SelectedServices");
            }
        }
        #endregion

        #region Time Control
        /// <summary>
        /// Each day's From and To values are compared in TapOnSaveBtn only when that day's switch
        /// is on. BindData and SetHoursOfOperationValue set both values of a pair together.
        /// </summary>
        public string MondayFromTime
        {
            get { return _mondayFromTime; }
            set
            {
                _mondayFromTime = value;
                OnPropertyChanged("MondayFromTime");
            }
        }

        public string MondayToTime
        {
            get { return _mondayToTime; }
            set
            {
                _mondayToTime = value;
                OnPropertyChanged("MondayToTime");
            }
        }

        public string TuesdayFromTime
        {
            get { return _tuesdayFromTime; }
            set
            {
                _tuesdayFromTime = value;
                OnPropertyChanged("TuesdayFromTime");
            }
        }

        public string TuesdayToTime
        {
            get { return _tuesdayToTime; }
            set
            {
                _tuesdayToTime = value;
                OnPropertyChanged("TuesdayToTime");
            }
        }

        public string WednesdayToTime
        {
            get { return _wednesdayToTime; }
            set
            {
                _wednesdayToTime = value;
                OnPropertyChanged("WednesdayToTime");
            }
        }

        public string WednesdayFromTime
        {
            get { return _wednesdayFromTime; }
            set
            {
                _wednesdayFromTime = value;
                OnPropertyChanged("WednesdayFromTime");
            }
        }

        public string ThursdayToTime
        {
            get { return _thursdayToTime; }
            set
            {
                _thursdayToTime = value;
                OnPropertyChanged("ThursdayToTime");
            }
        }

        public string ThursdayFromTime
        {
            get { return _thursdayFromTime; }
            set
            {
                _thursdayFromTime = value;
                OnPropertyChanged("ThursdayFromTime");
            }
        }

        public string FridayFromTime
        {
            get { return _fridayFromTime; }
            set
            {
                _fridayFromTime = value;
                OnPropertyChanged("FridayFromTime");
            }
        }

        public string FridayToTime
        {
            get { return _fridayToTime; }
            set
            {
                _fridayToTime = value;
                OnPropertyChanged("FridayToTime");
            }
        }

        public string SaturdayToTime
        {
            get { return _saturdayToTime; }
            set
            {
                _saturdayToTime = value;
                OnPropertyChanged("SaturdayToTime");
            }
        }

        /// <summary>
        /// Backed by _satursayFromTime; bindings and OnPropertyChanged use the property name
        /// SaturdayFromTime.
        /// </summary>
        public string SaturdayFromTime
        {
            get { return _satursayFromTime; }
            set
            {
                _satursayFromTime = value;
                OnPropertyChanged("SaturdayFromTime");
            }
        }

        public string SundayToTime
        {
            get { return _sundayToTime; }
            set
            {
                _sundayToTime = value;
                OnPropertyChanged("SundayToTime");
            }
        }

        public string SundayFromTime
        {
            get { return _sundayFromTime; }
            set
            {
                _sundayFromTime = value;
                OnPropertyChanged("SundayFromTime");
            }
        }

        public ObservableCollection<object> SelectedTime
        {
            get { return _selectedtime; }
            set
            {
                _selectedtime = value;
                OnPropertyChanged("SelectedTime");
            }
        }
        #endregion

        /// <summary>
        /// Bottom tab items for the MyProfession parent tab, set once in the constructor.
        /// </summary>
        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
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
        /// Day switches: turning one off removes that day from both the time checks and the saved
        /// hours list.
        /// </summary>
        public bool IsMondayOn
        {
            get { return _isMondayOn; }
            set
            {
                _isMondayOn = value;
                OnPropertyChanged("IsMondayOn");
            }
        }
        public bool IsTuesdayOn
        {
            get { return _isTuesdayOn; }
            set
            {
                _isTuesdayOn = value;
                OnPropertyChanged("IsTuesdayOn");
            }
        }
        public bool IsWednesdayOn
        {
            get { return _isWednesdayOn; }
            set
            {
                _isWednesdayOn = value;
                OnPropertyChanged("IsWednesdayOn");
            }
        }
        public bool IsThursdayOn
        {
            get { return _isThursdayOn; }
            set
            {
                _isThursdayOn = value;
                OnPropertyChanged("IsThursdayOn");
            }
        }
        public bool IsFridayOn
        {
            get { return _isFridayOn; }
            set
            {
                _isFridayOn = value;
                OnPropertyChanged("IsFridayOn");
            }
        }
        public bool IsSaturdayOn
        {
            get { return _isSaturdayOn; }
            set
            {
                _isSaturdayOn = value;
                OnPropertyChanged("IsSaturdayOn");
            }
        }
        public bool IsSundayOn
        {
            get { return _isSundayOn; }
            set
            {
                _isSundayOn = value;
                OnPropertyChanged("IsSundayOn");
            }
        }
        public TapLockVars TapLockVars { get; set; }

        #region Upload Image
        /// <summary>
        /// Shows an action sheet with camera, gallery and meltavanGallery choices, then matches the
        /// returned text against the same localized strings. Cancel, or any other answer that
        /// matches none of them, does nothing. TakePhoto and OpenGallery are started without await,
        /// so this method can finish before the photo flow does; each of them handles its own
        /// errors in its own catch.
        /// </summary>
        async Task TapOnAddPhoto()
        {
            var result = await Application.Current.MainPage.DisplayActionSheet(LocalizationResources.uploadPhoto, LocalizationResources.cancel, null, new[] { LocalizationResources.takeNow, LocalizationResources.choosefromGallery, LocalizationResources.meltavanGallery });
            if (result != null)
            {
                if (result.ToString() == LocalizationResources.takeNow)
                {
                    TakePhoto();
                }
                else if (result.ToString() == LocalizationResources.choosefromGallery)
                {
                    OpenGallery();
                }
                else if (result.ToString() == LocalizationResources.meltavanGallery)
                {
                    Application.Current.MainPage.Navigation.PushAsync(new MeltavanGalleryPage(this, true));
                }
            }
        }

        /// <summary>
        /// Picks a photo from the device library, then crops it before upload. Both camera and
        /// storage permission are required, even though this only picks an existing photo. If
        /// either is not granted, both are requested in one prompt, and the flow stops with no
        /// message unless both come back granted.
        /// </summary>
        async Task OpenGallery()
        {
            try
            {
                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.photoNotSupported, LocalizationResources.photoPermissionNotGranted, LocalizationResources.ok);
                    return;
                }
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
                    cameraStatus = results[Permission.Camera];
                    storageStatus = results[Permission.Storage];
                }

                if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
                {
                    var file = await CrossMedia.Current.PickPhotoAsync();
                    // The cropper keeps a 30:12 aspect ratio, which makes the image 2.5 times as
                    // wide as it is tall. Its Success callback passes the cropped result to
                    // UploadImage, which sets resizedImage and the preview.
                    var crop = new ImageCropper()
                    {
                        AspectRatioX = 30,
                        AspectRatioY = 12,
                        Success = async (imageFile) =>
                        {
                            await UploadImage(imageFile);
                        }
                    };
                    crop.Show(file.Path);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Follows the same permission and crop flow as OpenGallery, but captures a new photo
        /// first. It stops with an alert when the camera is unavailable or photo capture is not
        /// supported.
        /// </summary>
        async Task TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.cameraNotSupported, "", LocalizationResources.ok);
                    return;
                }
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
                    cameraStatus = results[Permission.Camera];
                    storageStatus = results[Permission.Storage];
                }

                if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
                {
                    // Captures at PhotoSize.Medium into a folder named by the launchScreenTitle
                    // resource, using the fixed file name test.jpg for every capture.
                    var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium,
                        Directory = LocalizationResources.launchScreenTitle,
                        Name = "test.jpg"
                    });
                    var crop = new ImageCropper()
                    {
                        AspectRatioX = 30,
                        AspectRatioY = 12,
                        Success = async (imageFile) =>
                        {
                            await UploadImage(imageFile);
                        }
                    };
                    crop.Show(file.Path);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Reads the file's bytes from the given path, resizes them with 600 and 600 as the width
        /// and height arguments, and keeps the result in resizedImage for the next save. A null or
        /// empty path does nothing. The preview factory builds a new MemoryStream over resizedImage
        /// each time it runs, so the image can be loaded more than once.
        /// </summary>
        async Task UploadImage(string imageFile)
        {
            try
            {
                if (!string.IsNullOrEmpty(imageFile))
                {
                    var data = DependencyService.Get<IImageResizer>().ReadAllBytes(imageFile);
                    resizedImage = await DependencyService.Get<IImageResizer>().ResizeImage(data, 600, 600);
                    _iUpdateImage?.UpdateImage(ImageSource.FromStream(() => new MemoryStream(resizedImage)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Applies the same resize as the path overload but starts from a MediaFile. The stream is
        /// copied into memory first, and the file is disposed once the bytes are taken. A null file
        /// returns at once.
        /// </summary>
        async Task UploadImage(MediaFile file)
        {
            try
            {
                if (file == null)
                    return;
                using (var stream = file.GetStream())
                {
                    byte[] bytes;
                    using (var ms = new MemoryStream())
                    {
                        stream.CopyTo(ms);
                        bytes = ms.ToArray();
                    }
                    resizedImage = await DependencyService.Get<IImageResizer>().ResizeImage(bytes, 600, 600);
                    _iUpdateImage?.UpdateImage(ImageSource.FromStream(() => new MemoryStream(resizedImage)));
                }
                file.Dispose();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
