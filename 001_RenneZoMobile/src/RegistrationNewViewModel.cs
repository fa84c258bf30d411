/*
 * A view model backs a registration form whose bound properties hold what the user enters and
 * whose commands handle taps on create, cancel, add photo and password hint. Creating an account
 * validates fields in a fixed order, registers an identity, saves a profile under the same GUID,
 * stores role activity in Settings, saves registration details and then navigates on. The photo
 * path runs from an action sheet to the camera or gallery, through a permission check and an oval
 * cropper, and into a 200x200 resize. The resized bytes are kept in resizedImage for the later
 * profile save and sent to an IUpdateImage for display. When an invite DTO is given, its first
 * invitee fills in the email, name and phone fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;

namespace RenneZo.Mobile
{

    /// <summary>
    /// ITapLock, together with TapLockVars, lets the create handler turn away repeat taps while a
    /// registration is still running.
    /// </summary>
    public class RegistrationNewViewModel : BaseViewModel, ITapLock
    {
        #region Global vaiables

        bool _isVisibleRole;
        string _email;
        string _confirmEmail;
        string _newPassword;
        string _confPassword;
        string _userName;
        string _firstName;
        string _lastName;
        string _address;
        string _city;
        string _zipCode;
        float? _latitude;
        float? _longitude;
        string _selectedState;
        string _pageTitle;
        string _phone;
        string _selectedRoles;
        ObservableCollection<string> _statelist;
        ObservableCollection<string> _rolesList;
        ImageSource _profilePic;
        /// <summary>
        /// Starts at -1, which is outside RolesList's indexes 0 and 1, so no role begins selected.
        /// </summary>
        public int _selectedRoleIndex = -1;
        /// <summary>
        /// Receives the cropped and resized preview. It can be swapped by UpdateImageObject, and
        /// when it is null the preview is skipped through the null-conditional call.
        /// </summary>
        IUpdateImage _iUpdateImage;
        /// <summary>
        /// Stays null until a photo has been cropped and resized. The create handler uploads only
        /// when this is non-null, and each new pick overwrites it.
        /// </summary>
        byte[] resizedImage;
        /// <summary>
        /// The invite passed to the constructor, which may be null. It supplies the prefilled
        /// fields and WhoReferredYou.
        /// </summary>
        private MeltaVanInviteDTO _result;
        #endregion

        #region Events
        /// <summary>
        /// Raised after a failed validation with the field that should take focus. The
        /// null-conditional invoke means no subscriber is needed.
        /// </summary>
        public event Action<EntryView> FocusView;

        /// <summary>
        /// Identifies form fields for FocusView. Only Email, ConfirmEmail, Password,
        /// ConfirmPassword, FirstName, LastName and Phone are raised in this class.
        /// </summary>
        public enum EntryView
        {
            Email,
            ConfirmEmail,
            Password,
            ConfirmPassword,
            FirstName,
            LastName,
            Address,
            Phone,
            ZipCode,
            City,
            State,
            Roles,
            AuthCode
        }
        #endregion
        public ICommand CancelCommand { get; private set; }
        public ICommand CreateCommand { get; private set; }
        public ICommand AddPhotoCommand { get; private set; }
        public ICommand PasswordHintCommand { get; private set; }
        /// <summary>
        /// Resolved through DependencyService on every access, unlike UserIdentityService below,
        /// which is fetched once when the object is built.
        /// </summary>
        IUserService UserService => DependencyService.Get<IUserService>();
        public TapLockVars TapLockVars { get; set; }

        IUserIdentityService UserIdentityService = DependencyService.Get<IUserIdentityService>();

        public RegistrationNewViewModel(IUpdateImage iUpdateImage, MeltaVanInviteDTO result)
        {
            _iUpdateImage = iUpdateImage;
            _result = result;
            PageTitle = LocalizationResources.registration;
            ProfilePic = "no_profile_gray.png";

            CancelCommand = new Command(TapOnCancelBtn);
            CreateCommand = new Command(TapOnCreatelBtn);
            AddPhotoCommand = new Command(TapOnAddPhoto);
            PasswordHintCommand = new Command(TapOnPasswordHint);
            // The state picker shows only the keys of Utility.StateList().
            StateList = new ObservableCollection<string>(Utility.StateList().Select(x => x.Key));

            List<string> roles = new List<string>();
            roles.Add("HOMEOWNER");
            roles.Add("BUYER");
            RolesList = new ObservableCollection<string>(roles);
            if (_result != null)
            {
                // Only the first invitee is read. Any null link in the chain gives null instead of
                // throwing, and the same value fills both email fields so the match check passes
                // until the user edits one.
                var InitedEmail = _result.Invitees?.FirstOrDefault()?.InvitedContact?.Email;
                Email = InitedEmail;
                ConfirmEmail = InitedEmail;
                FirstName = _result.Invitees?.FirstOrDefault()?.InvitedFirstName;
                LastName = _result.Invitees?.FirstOrDefault()?.InvitedLastName;
                // Checks Count and the contact before indexing, so an invite with no invitees or
                // no contact leaves Phone as an empty string and not null.
                Phone = _result.Invitees != null && _result.Invitees.Count > 0 && _result.Invitees[0]?.InvitedContact != null ? Utility.FormatPhoneNumber(_result.Invitees[0].InvitedContact.Phone, "###-###-####") : string.Empty;
            }

        }
        /// <summary>
        /// Later crops send their preview to the new target. An image already sent stays with the
        /// old one.
        /// </summary>
        public void UpdateImageObject(IUpdateImage updateImage)
        {
            _iUpdateImage = updateImage;
        }
        /// <summary>
        /// The action sheet returns the text of the tapped button. Only the two option texts start
        /// a flow, so cancel or a dismissal does nothing.
        /// </summary>
        async void TapOnAddPhoto(object obj)
        {
            var action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(LocalizationResources.uploadPhoto, LocalizationResources.cancel, null, LocalizationResources.takeNow, LocalizationResources.choosefromGallery);
            if (action != null)
            {
                if (action.ToString() == LocalizationResources.takeNow)
                {
                    await TakePhoto();
                }
                else if (action.ToString() == LocalizationResources.choosefromGallery)
                {
                    await OpenGallery();
                }
            }
        }

        async void TapOnPasswordHint(object obj)
        {
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Hint", LocalizationResources.passwordHintInfo, LocalizationResources.ok);
        }

        /// <summary>
        /// Takes the tap lock first, then returns quietly when offline. The fields are then checked
        /// in order, and the first failure shows an alert, focuses its field and stops.
        /// </summary>
        async void TapOnCreatelBtn(object obj)
        {
            if (!this.AcquireTapLock())
                return;

            if (!Utility.IsInternetAvailable())
                return;

            if (string.IsNullOrEmpty(Email))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.emailAddress.ToLower()));
                FocusView?.Invoke(EntryView.Email);
                return;
            }
            if (!Utility.IsValidEmail(Email))
            {
                DisplayAlert(LocalizationResources.emailValidation);
                FocusView?.Invoke(EntryView.Email);
                return;
            }
            if (string.IsNullOrEmpty(ConfirmEmail))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.confemail.ToLower()));
                FocusView?.Invoke(EntryView.ConfirmEmail);
                return;
            }
            if (!ConfirmEmail.Equals(Email))
            {
                DisplayAlert(LocalizationResources.confirmemailvalidation);
                FocusView?.Invoke(EntryView.ConfirmEmail);
                return;
            }
            if (string.IsNullOrEmpty(NewPassword))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.newPassword.ToLower()));
                FocusView?.Invoke(EntryView.Password);
                return;
            }
            if (string.IsNullOrEmpty(ConfirmPassword))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.confPassword.ToLower()));
                FocusView?.Invoke(EntryView.ConfirmPassword);
                return;
            }
            if (!ConfirmPassword.Equals(NewPassword))
            {
                DisplayAlert(LocalizationResources.confirmpasswordvalidation);
                FocusView?.Invoke(EntryView.ConfirmPassword);
                return;
            }

            if (string.IsNullOrEmpty(FirstName))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.firstname.ToLower()));
                FocusView?.Invoke(EntryView.FirstName);
                return;
            }
            if (string.IsNullOrEmpty(LastName))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.lastname.ToLower()));
                FocusView?.Invoke(EntryView.LastName);
                return;
            }
            if (string.IsNullOrEmpty(Phone))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.phoneNumber.ToLower()));
                FocusView?.Invoke(EntryView.Phone);
                return;
            }
            // Counts the characters Utility.GetDigits returns. A result of 9 characters is
            // rejected, while 10 or more passes.
            if (!string.IsNullOrEmpty(Phone) && Utility.GetDigits(Phone).Length < 10)
            {
                DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.phoneNumber.ToLower()));
                FocusView?.Invoke(EntryView.Phone);
                return;
            }

            try
            {

                AppUser_DTO DTO = new AppUser_DTO();
                AppUser appUser = new AppUser();
                // This one GUID links the identity's uId and partitionKey, the profile's Id and
                // PartitionKey, and the UserProfile oid. appUser.id gets its own separate GUID.
                var guid = System.Guid.NewGuid().ToString();
                appUser.uId = guid;
                appUser.partitionKey = guid;
                appUser.id = System.Guid.NewGuid().ToString();
                appUser.firstName = this.FirstName;
                appUser.lastName = this.LastName;
                // The email is used unchanged as the user name and as both normalized values.
                appUser.userName = this.Email;
                appUser.email = this.Email;
                appUser.normalizedUserName = this.Email;
                appUser.normalizedEmail = this.Email;
                DTO.AppUser = appUser;
                DTO.Password = NewPassword;
                RegisterResponse response = await UserIdentityService.UserRegister(DTO);
                // Success means a non-empty auth_token. If instead the response lists errors, only
                // the first description is shown, and a null response without errors shows
                // nothing.
                if (response != null && !string.IsNullOrEmpty(response.auth_token))
                {
                    var p = new RenneZo.Models.UserProfile();
                    p.oid = guid;
                    p.Name = this.Email;
                    p.GivenName = this.FirstName;
                    p.FamilyName = this.LastName;
                    p.Phone = string.Empty;
                    p.PostalCode = string.Empty;
                    p.Emails = new List<string>() { this.Email };

                    Utility.ReloadCDNData();

                    // The profile request reuses the registration GUID so that the profile and the
                    // identity share a key.
                    UserProfileRequest objUserProfileRequest = new UserProfileRequest();
                    objUserProfileRequest.Id = guid;
                    objUserProfileRequest.PartitionKey = guid;
                    objUserProfileRequest.FirstName = this.FirstName;
                    objUserProfileRequest.LastName = this.LastName;
                    objUserProfileRequest.DocType = "UserProfile";
                    objUserProfileRequest.DisplayName = this.FirstName + " " + this.LastName;

                    Contact objContact = new Contact();
                    objContact.Email = this.Email;
                    // The stored phone is whatever GetDigits returns, the same value the length
                    // check counted.
                    objContact.Phone = Utility.GetDigits(this.Phone);

                    objUserProfileRequest.Contact = objContact;
                    // Address is sent as null, and the address fields of the form are not read
                    // here.
                    objUserProfileRequest.Address = null;

                    // The profile always gets the single role SELLER, whatever RolesList or
                    // SelectedRole hold. The same list is later passed to
                    // RegistrationCompletedPage.
                    List<string> roles = new List<string>();
                    roles.Add("SELLER");
                    objUserProfileRequest.Roles = roles;
                    // The photo is uploaded before the profile save so that the returned URL is
                    // saved with the profile.
                    if (resizedImage != null)
                    {
                        objUserProfileRequest.ProfilePicUrl = await UserService.UploadPhoto(objUserProfileRequest.Id, resizedImage);
                    }
                    var userProfileResponse = await UserService.SaveUserProfile(objUserProfileRequest);
                    // A null profile response shows the generic failure message and skips the
                    // role, registration and navigation steps.
                    if (userProfileResponse != null)
                    {
                        // If user is newly registered then set his ActivityByRole to SELLER
                        #region ActivityByRole - Start
                        var activityByRoleModel = new ActivityByRoleModel();
                        // The owner and actor ids, property and listing come from Settings and
                        // Configuration as they stand at this moment.
                        activityByRoleModel.OwnerId = Settings.LoggedInUserId;
                        activityByRoleModel.ActivityById = Settings.LoggedInUserId;
                        activityByRoleModel.PropertyId = Configuration.PropertyId;
                        activityByRoleModel.ListingId = Configuration.ListingId;
                        // Only Roles.None is replaced with SELLER. A role already chosen stays,
                        // and it decides the membership block and the next page below.
                        if (Settings.SelectedRole == Models.Roles.None)
                        {
                            Settings.SelectedRole = Roles.SELLER;
                        }
                        activityByRoleModel.ActivityByRole = Settings.SelectedRole;
                        Settings.ActivityByRoleModel = activityByRoleModel;
                        #endregion ActivityByRole - End

                        // Save user registration details
                        #region Registration Details - Start
                        try
                        {
                            // This block has its own empty catch, so a failed registration-detail
                            // save, or a null Contact on the response, does not stop the CDN
                            // reload and navigation that follow.
                            var registrationDetail = new RegistrationDetail();

                            registrationDetail.IsUserRegistered = true;
                            registrationDetail.UserId = userProfileResponse.Id;
                            registrationDetail.PartitionKey = userProfileResponse.Id;
                            PersonalDetail personalDetail = new PersonalDetail();
                            personalDetail.CurrentRole = Settings.SelectedRole.ToString();
                            personalDetail.Email = userProfileResponse.Contact.Email;
                            personalDetail.FirstName = userProfileResponse.FirstName;
                            personalDetail.LastName = userProfileResponse.LastName;
                            // Stays null when there is no invite.
                            personalDetail.WhoReferredYou = _result?.InvitorEmail;
                            registrationDetail.PersonalDetail = personalDetail;
                            MembershipDetail membershipDetail = new MembershipDetail();
                            membershipDetail.IsSubscriptionCancelled = false;

                            // At most one of the three role blocks runs, because each tests a
                            // different value of SelectedRole. For SELLER or any other role, only
                            // IsSubscriptionCancelled is set.
                            if (Settings.SelectedRole == Roles.VENDOR)
                            {
                                var vendorMembershipDetail = new RoleMembershipDetail();
                                vendorMembershipDetail.IsMembershipActive = false;
                                vendorMembershipDetail.IsTrial = true;
                                // The trial expiry comes from the saved profile's role detail and
                                // becomes null when that detail is absent.
                                vendorMembershipDetail.MembershipExpDate = userProfileResponse.VendorDetail?.TrialExpiryDate;
                                membershipDetail.VendorMembershipDetail = vendorMembershipDetail;
                            }

                            if (Settings.SelectedRole == Roles.MLM)
                            {
                                RoleMembershipDetail mlmMembershipDetail = new RoleMembershipDetail();
                                mlmMembershipDetail.IsMembershipActive = false;
                                mlmMembershipDetail.IsTrial = true;
                                mlmMembershipDetail.MembershipExpDate = userProfileResponse.MLMDetails?.TrialExpiryDate;
                                membershipDetail.MLMMembershipDetail = mlmMembershipDetail;
                            }


                            if (Settings.SelectedRole == Roles.AGENT)
                            {
                                RoleMembershipDetail agentMembershipDetail = new RoleMembershipDetail();
                                agentMembershipDetail.IsMembershipActive = false;
                                agentMembershipDetail.IsTrial = true;
                                agentMembershipDetail.MembershipExpDate = userProfileResponse.AgentDetail?.TrialExpiryDate;
                                membershipDetail.AgentMembershipDetail = agentMembershipDetail;
                            }

                            registrationDetail.MembershipDetail = membershipDetail;
                            await UserService.SaveUserRegistration(registrationDetail);
                        }
                        catch (Exception)
                        {

                        }
                        #endregion

                        // Data is reloaded again after the saves, so the next page sees the new
                        // profile.
                        Utility.ReloadCDNData();

                        // AGENT goes to a further agent registration page, and every other role
                        // goes to the completed page with the roles list.
                        if (Settings.SelectedRole == Roles.AGENT)
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new AgentRegistrationPage());
                        }
                        else
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new RegistrationCompletedPage(objUserProfileRequest.Roles));
                        }
                    }
                    else
                    {
                        DisplayAlertWithoutTitle(LocalizationResources.FailureMessageDesc);
                    }
                }
                else if (response != null && !response.succeeded && response.errors != null && response.errors.Count > 0)
                {
                    DisplayAlertWithoutTitle(response.errors[0].description);
                }
            }
            catch (Exception exp)
            {
                // Exceptions from registration, upload or navigation are only logged, and control
                // still reaches the lock release below.
                exp.LogException();
            }
            // This sits after the try/catch, so a thrown exception during registration still frees
            // the lock for another tap.
            this.ReleaseTapLock();

        }

        void TapOnCancelBtn(object obj)
        {
            // PopAsync is not awaited, so the handler returns at once.
            Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// The camera opens only when the permission is already granted or Utility.CheckPermissions
        /// grants it. A refusal ends the flow without a message.
        /// </summary>
        async Task TakePhoto()
        {
            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (status != PermissionStatus.Granted)
                {
                    var storageResult = await Utility.CheckPermissions(Permission.Camera, false);
                    if (storageResult == PermissionStatus.Granted)
                    {
                        // OpenCameraToTakePhoto is started without await, so TakePhoto returns
                        // before the capture ends. Errors inside it go to its own catch.
                        OpenCameraToTakePhoto();
                    }
                }
                else
                {
                    OpenCameraToTakePhoto();
                }
            }
            catch (Exception exp)
            {
                exp.LogException();
            }
        }

        async Task OpenGallery()
        {
            try
            {
                // The media plugin must be initialized before IsPickPhotoSupported is read.
                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.photoNotSupported, LocalizationResources.photoPermissionNotGranted, LocalizationResources.ok);
                    return;
                }

                // Android asks for Storage and other platforms ask for Photos. The same choice is
                // repeated when requesting, so the check and the request cover one permission.
                var result = await CrossPermissions.Current.CheckPermissionStatusAsync((Device.RuntimePlatform == "Android" ? Permission.Storage : Permission.Photos));
                if (result != PermissionStatus.Granted)
                {
                    result = await Utility.CheckPermissions((Device.RuntimePlatform == "Android" ? Permission.Storage : Permission.Photos), false);
                }

                if (result == PermissionStatus.Granted)
                {
                    var file = await CrossMedia.Current.PickPhotoAsync();
                    // A 1:1 oval crop keeps the picture square, which matches the square resize in
                    // UploadImage. The cropped file path reaches UploadImage through Success.
                    ImageCropper cropper = new ImageCropper
                    {
                        AspectRatioX = 1,
                        AspectRatioY = 1,
                        CropShape = ImageCropper.CropShapeType.Oval,
                        Success = async (imageFile) =>
                        {
                            await UploadImage(imageFile);
                        }
                    };

                    cropper.Show(file.Path);

                }
            }
            catch (Exception exp)
            {
                exp.LogException();
            }
        }
        async Task OpenCameraToTakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    // Both camera availability and take-photo support must hold, or an alert shows
                    // and the method returns.
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.cameraNotSupported, "", LocalizationResources.ok);
                    return;
                }
                // The photo is captured at the plugin's Medium size, with a directory taken from a
                // localized resource and a fixed file name.
                var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = LocalizationResources.launchScreenTitle,
                    Name = "test.jpg",
                    PhotoSize = PhotoSize.Medium
                });
                // Uses the same oval 1:1 cropper as the gallery path, so both sources end in
                // UploadImage.
                ImageCropper cropper = new ImageCropper
                {
                    AspectRatioX = 1,
                    AspectRatioY = 1,
                    CropShape = ImageCropper.CropShapeType.Oval,
                    Success = async (imageFile) =>
                    {
                        await UploadImage(imageFile);
                    }
                };

                cropper.Show(file.Path);
            }
            catch (Exception exp)
            {
                exp.LogException();
            }
        }

        /// <summary>
        /// Nothing goes to the server here. The bytes are read, resized to 200x200 and kept in
        /// resizedImage for the create handler, and a preview is pushed to _iUpdateImage.
        /// </summary>
        async Task UploadImage(string imageFile)
        {
            try
            {
                // A null or empty path from the cropper is ignored, and any earlier resizedImage
                // stays.
                if (!string.IsNullOrEmpty(imageFile))
                {
                    var imageBytes = DependencyService.Get<IImageResizer>().ReadAllBytes(imageFile);
                    resizedImage = await DependencyService.Get<IImageResizer>().ResizeImage(imageBytes, 200, 200);
                    // The stream factory reads the field each time it runs, and every call builds
                    // a new MemoryStream over whatever resizedImage holds at that moment.
                    _iUpdateImage?.UpdateImage(ImageSource.FromStream(() => { return new MemoryStream(resizedImage); }));
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        /// <summary>
        /// Each setter stores the value and raises OnPropertyChanged with its own name on every
        /// set, even when the value is unchanged.
        /// </summary>
        public string Email { get => _email; set { _email = value; OnPropertyChanged(nameof(Email)); } }
        public string ConfirmEmail { get => _confirmEmail; set { _confirmEmail = value; OnPropertyChanged(nameof(ConfirmEmail)); } }
        public string NewPassword { get => _newPassword; set { _newPassword = value; OnPropertyChanged(nameof(NewPassword)); } }
        public string ConfirmPassword { get => _confPassword; set { _confPassword = value; OnPropertyChanged(nameof(ConfirmPassword)); } }
        public string UserName { get => _userName; set { _userName = value; OnPropertyChanged(nameof(UserName)); } }
        public string FirstName { get => _firstName; set { _firstName = value; OnPropertyChanged(nameof(FirstName)); } }
        public string LastName { get => _lastName; set { _lastName = value; OnPropertyChanged(nameof(LastName)); } }
        public float? Latitude { get => _latitude; set { _latitude = value; OnPropertyChanged(nameof(Latitude)); } }
        /// <summary>
        /// Backs _longitude. The property name is the one the bindings must use.
        /// </summary>
        public float? Longtitude { get => _longitude; set { _longitude = value; OnPropertyChanged(nameof(Longtitude)); } }
        public string SelectedRole { get => _selectedRoles; set { _selectedRoles = value; OnPropertyChanged(nameof(SelectedRole)); } }
        /// <summary>
        /// Uses the public _selectedRoleIndex field, so a direct write to that field bypasses the
        /// change notification.
        /// </summary>
        public int SelectedRoleIndex { get => _selectedRoleIndex; set { _selectedRoleIndex = value; OnPropertyChanged(nameof(SelectedRoleIndex)); } }
        public ObservableCollection<string> RolesList { get => _rolesList; set { _rolesList = value; OnPropertyChanged(nameof(RolesList)); } }
        public ObservableCollection<string> StateList { get => _statelist; set { _statelist = value; OnPropertyChanged(nameof(StateList)); } }
        public string PageTitle { get => _pageTitle; set { _pageTitle = value; OnPropertyChanged(nameof(PageTitle)); } }
        public string Phone { get => _phone; set { _phone = value; OnPropertyChanged(nameof(Phone)); } }
        public ImageSource ProfilePic { get => _profilePic; set { _profilePic = value; OnPropertyChanged(nameof(ProfilePic)); } }
        public bool IsVisibleRole { get => _isVisibleRole; set { _isVisibleRole = value; OnPropertyChanged(nameof(IsVisibleRole)); } }

    }
}
