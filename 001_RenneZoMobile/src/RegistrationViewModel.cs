/*
 * Backs the profile form. The constructor fills the form from the UserProfileRequest read through
 * SQLClient. Save reads that record again, applies the form, uploads a new picture if there is
 * one, and sends the record through IUserService. A picture from the camera or device gallery is
 * cropped round, resized and held in resizedImage until Save uploads it; the third action-sheet
 * option opens a gallery page instead. The edit flag decides the button title, whether a role must
 * be chosen and added, and whether success shows a message or pushes RegistrationCompletedPage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Media;
using Plugin.Media.Abstractions;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The profile form, filled from the stored profile. In edit mode email and user name are
    /// read-only and Save updates the profile; otherwise the picked role is added to the profile
    /// and the sign-up completes.
    /// </summary>
    public class RegistrationViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _email;
        private string _username;
        private string _firstName;
        private string _lastName;
        private string _phone;
        private string _zipCode;
        private string _city;
        private string _selectedState;
        private string _address;
        private string _userProfilePic;
        private string _selectedRole;
        /// <summary>
        /// Starts at -1, the index for no selection.
        /// </summary>
        private int _selectedRoleIndex = -1;
        private ObservableCollection<string> _rolesList;
        /// <summary>
        /// Read by the pages to hide the role rows.
        /// </summary>
        public bool _isInEditMode;
        /// <summary>
        /// The view that receives the cropped picture. UpdateObjectImage replaces it, and it can be
        /// null, so it is called with ?.
        /// </summary>
        IUpdateImage _iUpdateImage;
        /// <summary>
        /// The resized picture waiting for upload. It is null when nothing new has been picked, and
        /// it is cleared after a successful save in edit mode.
        /// </summary>
        byte[] resizedImage;

        public ICommand NextCommand { private set; get; }
        public ICommand AddPhoto { private set; get; }

        IUserService UserService => DependencyService.Get<IUserService>();

        public RegistrationViewModel(IUpdateImage iUpdateImage, bool isInEditMode)
        {
            _iUpdateImage = iUpdateImage;
            _isInEditMode = isInEditMode;
            PageTitle = isInEditMode ? LocalizationResources.editProfile : LocalizationResources.registration;
            SubmitButtonTitle = isInEditMode ? LocalizationResources.save : LocalizationResources.next;
            // The picker offers these two role names; the chosen text is what gets added to
            // profile.Roles.
            RolesList = new ObservableCollection<string> { "HOMEOWNER", "BUYER" };
            NextCommand = new Command(TapOnNextBtn);
            AddPhoto = new Command(TapOnAddPhoto);
            // The fields are filled once here; later changes to the cached profile do not show
            // until a new model is built.
            BindData();
        }

        private void BindData()
        {
            // Reads the cached profile; with none, the form keeps only the placeholder picture.
            UserProfileRequest profile = SQLClient<UserProfileRequest>.Instance.Get();
            // The placeholder is set first so that it stays when there is no profile or no picture
            // URL.
            UserProfilePic = "no_profile_gray.png";
            if (profile == null)
                return;
            Email = profile.Contact?.Email;
            // The user name shows the email, and Save writes neither of them back.
            Username = profile.Contact?.Email;
            FirstName = profile.FirstName;
            LastName = profile.LastName;
            // The stored phone is shown with the ###-###-#### pattern, and Save reduces it back to
            // digits.
            Phone = Utility.FormatPhoneNumber(profile.Contact?.Phone, "###-###-####");
            Address = profile.Address?.StreetAddress;
            City = profile.Address?.City;
            SelectedState = profile.Address?.StateProvince;
            ZipCode = profile.Address?.ZipCode5;
            if (!string.IsNullOrEmpty(profile.ProfilePicUrl))
            {
                UserProfilePic = Utility.ValidateURL(profile.ProfilePicUrl);
            }
        }

        /// <summary>
        /// Replaces the view that shows the cropped picture.
        /// </summary>
        public void UpdateImageObject(IUpdateImage updateImage)
        {
            // Later crops go to the new view; a picture already resized stays in resizedImage.
            _iUpdateImage = updateImage;
        }

        private async void TapOnNextBtn(object obj)
        {
            // Stops before validation when IsInternetAvailable is false.
            if (!Utility.IsInternetAvailable())
                return;
            // The checks run in order — first name, last name, phone, then role outside edit mode
            // — and the first failure shows its alert and stops.
            if (string.IsNullOrEmpty(FirstName))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.firstname.ToLower()));
                return;
            }
            if (string.IsNullOrEmpty(LastName))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.lastname.ToLower()));
                return;
            }
            // The digit count decides: "555-123-456" has 9 digits and is rejected, while ten or
            // more digits pass.
            if (string.IsNullOrEmpty(Phone) || Utility.GetDigits(Phone).Length < 10)
            {
                DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.phoneNumber.ToLower()));
                return;
            }
            if (!_isInEditMode && string.IsNullOrEmpty(SelectedRole))
            {
                DisplayAlert(LocalizationResources.validateselectrole);
                return;
            }
            try
            {
                // The cached profile is read again and edited in place; if there is none, nothing
                // is saved.
                UserProfileRequest profile = SQLClient<UserProfileRequest>.Instance.Get();
                if (profile == null)
                    return;
                profile.FirstName = FirstName;
                profile.LastName = LastName;
                // Built from the two names; for example, A and B give "A B".
                profile.DisplayName = FirstName + " " + LastName;
                profile.Contact = profile.Contact ?? new Contact();
                profile.Contact.Phone = Utility.GetDigits(Phone);
                // A changed address loses its coordinates, so the service geocodes it again.
                if (!string.IsNullOrEmpty(ZipCode) || !string.IsNullOrEmpty(Address))
                {
                    // Skipped when both zip and street are empty, so clearing both leaves the
                    // stored address as it was.
                    profile.Address = profile.Address ?? new RenneZo.Mobile.Address();
                    // Only street and zip are compared, so a change to city or state alone keeps
                    // the coordinates.
                    if (profile.Address.StreetAddress != Address || profile.Address.ZipCode5 != ZipCode)
                    {
                        profile.Address.Latitude = null;
                        profile.Address.Longitude = null;
                    }
                    profile.Address.StreetAddress = Address;
                    profile.Address.City = City;
                    profile.Address.StateProvince = SelectedState;
                    profile.Address.ZipCode5 = ZipCode;
                }
                // A new crop takes priority, and UploadPhoto's result becomes the picture URL.
                // Otherwise only a value starting with http is copied, so the placeholder
                // no_profile_gray.png leaves the stored URL unchanged.
                if (resizedImage != null)
                {
                    profile.ProfilePicUrl = await UserService.UploadPhoto(profile.Id, resizedImage);
                }
                else if (UserProfilePic != null && UserProfilePic.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    // A gallery pick is already stored; the cache-busting query is dropped.
                    profile.ProfilePicUrl = UserProfilePic.Split('?')[0];
                }
                // In edit mode the roles are left untouched.
                if (!_isInEditMode)
                {
                    profile.Roles = profile.Roles ?? new List<string>();
                    // The check stops a role that is already present from being added twice.
                    if (!profile.Roles.Contains(SelectedRole))
                        profile.Roles.Add(SelectedRole);
                }
                var response = await UserService.SaveUserProfile(profile);
                // A null response shows the failure message and leaves the form as entered.
                if (response == null)
                {
                    DisplayAlertWithoutTitle(LocalizationResources.FailureMessageDesc);
                }
                else if (_isInEditMode)
                {
                    // Cleared so that the next Save does not upload the same picture again.
                    resizedImage = null;
                    DisplayAlertWithoutTitle(LocalizationResources.saveSuccessMsg);
                }
                else
                {
                    // Passes on the updated role list, whose count the next page shows.
                    await Application.Current.MainPage.Navigation.PushAsync(new RegistrationCompletedPage(profile.Roles));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async void TapOnAddPhoto(object obj)
        {
            // Cancelling or dismissing the sheet returns a value that matches none of the three
            // options, so nothing happens.
            var action = await Application.Current.MainPage.DisplayActionSheet(LocalizationResources.uploadPhoto, LocalizationResources.cancel, null, LocalizationResources.takeNow, LocalizationResources.choosefromGallery, LocalizationResources.meltavanGallery);
            if (action == LocalizationResources.takeNow)
            {
                await PickPhoto(true);
            }
            else if (action == LocalizationResources.choosefromGallery)
            {
                await PickPhoto(false);
            }
            else if (action == LocalizationResources.meltavanGallery)
            {
                // The gallery answers with the "RegistrationMeltavanPhoto" message the pages handle.
                await Application.Current.MainPage.Navigation.PushAsync(new MeltavanGalleryPage(this, true));
            }
        }

        /// <summary>
        /// Camera or device gallery, then a round crop; the picture is uploaded on Save.
        /// </summary>
        private async Task PickPhoto(bool isCamera)
        {
            try
            {
                // Initialize must finish before the capability flags are read.
                await CrossMedia.Current.Initialize();
                if (isCamera && (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported))
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.cameraNotSupported, "", LocalizationResources.ok);
                    return;
                }
                if (!isCamera && !CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.photoNotSupported, LocalizationResources.photoPermissionNotGranted, LocalizationResources.ok);
                    return;
                }
                // The camera needs Camera permission. Picking needs Storage on Android and Photos
                // elsewhere. Unless the helper returns Granted, the pick stops.
                var permission = isCamera ? Plugin.Permissions.Abstractions.Permission.Camera : (Device.RuntimePlatform == Device.Android ? Plugin.Permissions.Abstractions.Permission.Storage : Plugin.Permissions.Abstractions.Permission.Photos);
                if (await Utility.CheckPermissions(permission, false) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    return;
                // A null file means the user cancelled, and nothing changes.
                MediaFile file = isCamera
                    ? await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Directory = LocalizationResources.launchScreenTitle, Name = "test.jpg", PhotoSize = PhotoSize.Medium })
                    : await CrossMedia.Current.PickPhotoAsync();
                if (file == null)
                    return;
                // PickPhoto does not wait for the crop; UploadImage runs from the Success callback
                // with the cropped file's path.
                new ImageCropper
                {
                    AspectRatioX = 1,
                    AspectRatioY = 1,
                    CropShape = ImageCropper.CropShapeType.Oval,
                    Success = async (imageFile) => await UploadImage(imageFile)
                }.Show(file.Path);
            }
            catch (Exception ex)
            {
                // Errors from initialising, checking permission or picking are logged, and the
                // form stays as it was.
                ex.LogException();
            }
        }

        private async Task UploadImage(string imageFile)
        {
            try
            {
                var imageBytes = DependencyService.Get<IImageResizer>().ReadAllBytes(imageFile);
                // The bytes are resized with 200 and 200 as the size and kept for Save.
                resizedImage = await DependencyService.Get<IImageResizer>().ResizeImage(imageBytes, 200, 200);
                // The stream factory opens a new MemoryStream over resizedImage each time it is
                // called, so the image can be read more than once.
                _iUpdateImage?.UpdateImage(ImageSource.FromStream(() => new MemoryStream(resizedImage)));
            }
            catch (Exception ex)
            {
                // A failed read or resize is only logged, and resizedImage keeps its earlier
                // value.
                ex.LogException();
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public string SubmitButtonTitle { get; private set; }

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }

        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        public string Phone
        {
            get { return _phone; }
            set { SetProperty(ref _phone, value); }
        }

        public string ZipCode
        {
            get { return _zipCode; }
            set { SetProperty(ref _zipCode, value); }
        }

        public string City
        {
            get { return _city; }
            set { SetProperty(ref _city, value); }
        }

        public string SelectedState
        {
            get { return _selectedState; }
            set { SetProperty(ref _selectedState, value); }
        }

        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }

        public string UserProfilePic
        {
            get { return _userProfilePic; }
            set { SetProperty(ref _userProfilePic, value); }
        }

        public string SelectedRole
        {
            get { return _selectedRole; }
            set { SetProperty(ref _selectedRole, value); }
        }

        public int SelectedRoleIndex
        {
            get { return _selectedRoleIndex; }
            set { SetProperty(ref _selectedRoleIndex, value); }
        }

        public ObservableCollection<string> RolesList
        {
            get { return _rolesList; }
            set { SetProperty(ref _rolesList, value); }
        }
    }
}
