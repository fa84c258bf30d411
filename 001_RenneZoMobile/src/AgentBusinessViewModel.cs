/*
 * Backs the agent's business-profile screen with bindable fields, picker lists and two commands.
 * The constructor fills the pickers and then loads any stored agent details from the local
 * profile. Picking or taking a photo goes through a 30:12 cropper, then a 600 by 600 resize, and
 * the bytes are kept in memory while a preview is sent to the page. Tapping save checks each field
 * in turn and copies the values into the stored profile. Any pending photo is uploaded first so
 * that its returned URL is saved with the profile.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using System.Linq;
using RenneZo.Mobile.AppResources;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class AgentBusinessViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _licenseNumber;
        private string _selectedLicenseState;
        private string _brokerageFirm;
        private string _brokerageLicenseNumber;
        private string _seletedYearsInBusiness;
        private string _selectedMarketingArea;
        private string _uniqueSellingProposition;
        private string _businessWithYou;
        /// <summary>
        /// Item sources for the three pickers, built once in the constructor.
        /// </summary>
        private ObservableCollection<string> _yearsInBusiness, _marketingArea, _licenseState;
        ObservableCollection<BottomTabModel> _tabData;
        private string _mainPhotoUrl;
        /// <summary>
        /// Latest cropped and resized photo bytes, set by either UploadImage overload and read by
        /// TapOnSaveBtn. Nothing in this class clears it after a save, so each later save uploads
        /// the same bytes again.
        /// </summary>
        byte[] resizedImage;
        /// <summary>
        /// Page callback that receives the preview image; it may be null, since every use goes
        /// through ?.
        /// </summary>
        private IUpdateImage _iUpdateImage;
        /// <summary>
        /// Resolved through DependencyService when the view model is created; used only for the
        /// photo upload and the profile save.
        /// </summary>
        IUserService UserService = DependencyService.Get<IUserService>();
        public AgentBusinessViewModel(IUpdateImage iUpdateImage)
        {
            _iUpdateImage = iUpdateImage;
            // The pickers and tabs are filled before BindData runs, so their lists already exist
            // when the stored selections are assigned. "Home.png" is the placeholder photo that
            // BindData and the save step both treat as "no real picture".
            PageTitle = LocalizationResources.businessProfile;
            SaveCommand = new Command(TapOnSaveBtn);
            PhotoCommand = new Command(TapOnPhotoBtn);
            this.LicenseState = new ObservableCollection<string>(Utility.StateList().Select(x => x.Key));
            YearsInBusiness = FillYearsInBusiness();
            MarketingArea = FillMarketingArea();
            TabData = BottomTabNavigation.GetSubTabData(ParentTab.MyProfession);
            MainPhotoUrl = "Home.png";
           
            BindData();
        }
        private void BindData()
        {
            // Reads the locally stored profile. If it or its AgentDetail is missing, every field
            // stays empty and the photo stays on the placeholder.
            UserProfileRequest profiledata = SQLClient<UserProfileRequest>.Instance.Get();
            if (profiledata?.AgentDetail != null)
            {
                var details = profiledata.AgentDetail;
                LicenseNumber = details.LicenseNumber;
                // A stored empty or null picture URL falls back to the placeholder; any other
                // value is passed through Utility.ValidateURL before display.
                MainPhotoUrl = !string.IsNullOrEmpty(details.BusinessPicUrl) ? Utility.ValidateURL(details.BusinessPicUrl) : "Home.png";
                SelectedLicenseState = details.State;
                BrokerageFirm = details.BrokerageFirm;
                BrokerageLicenseNumber = details.BrokerageLicenseNumber;
                SelectedYearsInBusiness = details.YearsInBusiness;
                SelectedMarketingArea = details.MarketingAreaRadiusMiles;
                UniqueSellingProposition = details.WhatMakesYouUnique;
                BusinessWithYou = details.BusinessReason;
            }
        }


        /// <summary>
        /// The command handler is async void, so the Command does not wait for the photo flow to
        /// finish.
        /// </summary>
        private async void TapOnPhotoBtn(object obj)
        {
            await TapOnAddPhoto();
        }

        /// <summary>
        /// Checks run in the order the fields appear. The first empty one shows a single alert
        /// built from the validateField format with the field label in lower case, and the save
        /// stops there. With no internet the method returns without any message.
        /// </summary>
        private async void TapOnSaveBtn(object obj)
        {
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            if (string.IsNullOrEmpty(LicenseNumber))
            {
                DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.license.ToLower()));
                return;
            }
            if (string.IsNullOrEmpty(SelectedLicenseState))
            {
                DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.licenseState.ToLower()));
                return;
            }
            if (string.IsNullOrEmpty(BrokerageFirm))
            {
                DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.brokerageFirm.ToLower()));
                return;
            }
            if (string.IsNullOrEmpty(BrokerageLicenseNumber))
            {
                DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.brokerageLicenseNumber.ToLower()));
                return;
            }
            if (string.IsNullOrEmpty(SelectedYearsInBusiness))
            {
                DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.yearsInBusiness.ToLower()));
                return;
            }
            if (string.IsNullOrEmpty(SelectedMarketingArea))
            {
                DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.marketingAreaZip.ToLower()));
                return;
            }
            if (string.IsNullOrEmpty(UniqueSellingProposition))
            {
                DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.uniqueSellingProposition.ToLower()));
                return;
            }
            if (string.IsNullOrEmpty(BusinessWithYou))
            {
                DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.businessWithYou.ToLower()));
                return;
            }
            // The profile is read again here rather than reused from BindData, so the save builds
            // on whatever is stored at the moment of tapping.
            var localData = SQLClient<UserProfileRequest>.Instance.Get();
            if (localData == null)
            {
                DisplayAlertWithoutTitle(AppResources.LocalizationResources.FailureMessageDesc);
                return;
            }
            var agentData = localData.AgentDetail;
            if (localData.AgentDetail == null)
            {
                // An agent with no details yet gets a fresh AgentDetail, which is attached to the
                // profile below before saving.
                agentData = new AgentDetail();
            }
            agentData.LicenseNumber = LicenseNumber;
            // Looks up the selected state in the same Utility.StateList keys the picker was built
            // from and stores that key.
            agentData.State = Utility.StateList().FirstOrDefault(x => x.Key == SelectedLicenseState).Key;
            agentData.BrokerageFirm = BrokerageFirm;
            agentData.BrokerageLicenseNumber = BrokerageLicenseNumber;
            agentData.YearsInBusiness = SelectedYearsInBusiness;
            agentData.MarketingAreaRadiusMiles = SelectedMarketingArea;
            agentData.WhatMakesYouUnique = UniqueSellingProposition;
            agentData.BusinessReason = BusinessWithYou;
            // A newly picked photo wins. It is uploaded first, using the profile Id, and the
            // returned URL is stored. Otherwise the current MainPhotoUrl is kept, unless it is
            // the placeholder name.
            if (resizedImage !=null)
            {
                // The upload needs the profile Id, so a missing or failing upload surfaces here,
                // before SaveUserProfile is reached.
                var imageResponse = await UserService.UploadAgentPhoto(localData.Id, resizedImage);
                agentData.BusinessPicUrl = imageResponse; 
            }
            else if (MainPhotoUrl != null && MainPhotoUrl != "Home.png")
            {
                agentData.BusinessPicUrl = MainPhotoUrl;
            }
            localData.AgentDetail = agentData;
            // Sends the whole profile, not only the agent details. A null response counts as
            // failure, and any non-null response counts as success.
            var response = await UserService.SaveUserProfile(localData);
            if (response != null)
            {
                DisplayAlertWithoutTitle(AppResources.LocalizationResources.saveSuccessMsg);
            }
            else
            {
                DisplayAlertWithoutTitle(AppResources.LocalizationResources.FailureMessageDesc);
            }
        }

        /// <summary>
        /// Splits the comma-separated resource and formats each part with the yearsInBusinessValue
        /// template. For example, the parts "1" and "5" give two items, each with the template's
        /// {0} replaced. Parts are not trimmed, so spaces around commas are kept in the items. The
        /// formatted text, not the raw number, is what gets saved as YearsInBusiness.
        /// </summary>
        public ObservableCollection<string> FillYearsInBusiness()
        {
            ObservableCollection<string> yearsInBusiness = new ObservableCollection<string>();
            foreach (var value in AppResources.LocalizationResources.yearsInBusinessArray.Split(','))
            {
                yearsInBusiness.Add(string.Format(AppResources.LocalizationResources.yearsInBusinessValue, value));

            }
            return yearsInBusiness;
        }

        /// <summary>
        /// Works the same way as FillYearsInBusiness, but uses marketingAreaZipArray and the
        /// milesValue template. The formatted entry is what gets stored as
        /// MarketingAreaRadiusMiles.
        /// </summary>
        public ObservableCollection<string> FillMarketingArea()
        {
            ObservableCollection<string> marketingArea = new ObservableCollection<string>();
            foreach (var value in AppResources.LocalizationResources.marketingAreaZipArray.Split(','))
            {
                marketingArea.Add(string.Format(AppResources.LocalizationResources.milesValue, value));

            }
            return marketingArea;
        }


        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set { _tabData = value; OnPropertyChanged("TabData"); }
        }
        public string LicenseNumber
        {
            get { return _licenseNumber; }
            set { _licenseNumber = value; OnPropertyChanged("LicenseNumber"); }
        }

        public string SelectedLicenseState
        {
            get { return _selectedLicenseState; }
            set { _selectedLicenseState = value; OnPropertyChanged("SelectedLicenseState"); }
        }

        public string BrokerageFirm
        {
            get { return _brokerageFirm; }
            set { _brokerageFirm = value; OnPropertyChanged("BrokerageFirm"); }
        }

        public string BrokerageLicenseNumber
        {
            get { return _brokerageLicenseNumber; }
            set { _brokerageLicenseNumber = value; OnPropertyChanged("BrokerageLicenseNumber"); }
        }

        public string SelectedYearsInBusiness
        {
            get { return _seletedYearsInBusiness; }
            set { _seletedYearsInBusiness = value; OnPropertyChanged("SelectedYearsInBusiness"); }
        }

        public string SelectedMarketingArea
        {
            get { return _selectedMarketingArea; }
            set { _selectedMarketingArea = value; OnPropertyChanged("SelectedMarketingArea"); }
        }

        public string UniqueSellingProposition
        {
            get { return _uniqueSellingProposition; }
            set { _uniqueSellingProposition = value; OnPropertyChanged("UniqueSellingProposition"); }
        }

        public string BusinessWithYou
        {
            get { return _businessWithYou; }
            set { _businessWithYou = value; OnPropertyChanged("BusinessWithYou"); }
        }

        public ObservableCollection<string> LicenseState
        {
            get { return _licenseState; }
            set { _licenseState = value; OnPropertyChanged("LicenseState"); }
        }

        public ObservableCollection<string> YearsInBusiness
        {
            get { return _yearsInBusiness; }
            set { _yearsInBusiness = value; OnPropertyChanged("YearsInBusiness"); }
        }

        public ObservableCollection<string> MarketingArea
        {
            get { return _marketingArea; }
            set { _marketingArea = value; OnPropertyChanged("MarketingArea"); }
        }

        public string MainPhotoUrl
        {
            get { return _mainPhotoUrl; }
            set { _mainPhotoUrl = value; OnPropertyChanged("MainPhotoUrl"); }
        }

        public ICommand SaveCommand { get; private set; }
        public ICommand PhotoCommand { get; private set; }


        /// <summary>
        /// Offers cancel and three choices, then matches the returned text against the same
        /// localized labels. Cancel or dismissal matches none of them, so nothing happens.
        /// TakePhoto, OpenGallery and the page push are started without being awaited, so this task
        /// can finish while they are still running.
        /// </summary>
        async System.Threading.Tasks.Task TapOnAddPhoto()
        {
            var action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(LocalizationResources.uploadPhoto, LocalizationResources.cancel, null, LocalizationResources.takeNow, LocalizationResources.choosefromGallery, LocalizationResources.meltavanGallery);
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
                    // The gallery page is handed this view model, which gives it a way to deliver
                    // the chosen image back.
                    Application.Current.MainPage.Navigation.PushAsync(new MeltavanGalleryPage(this, true));
                }
            }
        }

        /// <summary>
        /// Media must be initialized before its capability flags are read. Camera and storage are
        /// both required, and both are requested together if either one is missing. If either is
        /// still not granted afterwards, the method ends without a message. Any exception along the
        /// way is only logged.
        /// </summary>
        async Task OpenGallery()
        {
            try
            {
                await Plugin.Media.CrossMedia.Current.Initialize();

                if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.photoNotSupported, LocalizationResources.photoPermissionNotGranted, LocalizationResources.ok); return;
                }
                var cameraStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                var photoStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted || photoStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Camera, Plugin.Permissions.Abstractions.Permission.Storage });
                    cameraStatus = results[Plugin.Permissions.Abstractions.Permission.Camera];
                    photoStatus = results[Plugin.Permissions.Abstractions.Permission.Storage];
                }

                if (cameraStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted && photoStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();
                    // 30 by 12 is a 5:2 crop. Only the cropper's Success callback carries the
                    // result onward, to UploadImage(string) with the cropped file path.
                    var cropper = new ImageCropper()
                    {
                        AspectRatioX = 30,
                        AspectRatioY = 12,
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



        /// <summary>
        /// Uses the same permission flow as OpenGallery, but it first needs both a camera and
        /// photo-taking support, and it alerts when either is missing.
        /// </summary>
        async Task TakePhoto()
        {
            try
            {
                await Plugin.Media.CrossMedia.Current.Initialize();
                if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.cameraNotSupported, "", LocalizationResources.ok);
                    return;
                }
                var cameraStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                var photoStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted || photoStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Camera, Plugin.Permissions.Abstractions.Permission.Storage });
                    cameraStatus = results[Plugin.Permissions.Abstractions.Permission.Camera];
                    photoStatus = results[Plugin.Permissions.Abstractions.Permission.Storage];
                }

                if (cameraStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted && photoStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    // Medium size keeps the capture smaller before it is cropped and resized. The
                    // folder name comes from a localized resource, and the file name is fixed.
                    var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                        Directory = LocalizationResources.launchScreenTitle,
                        Name = "test.jpg"
                    });
                    // Uses the same 5:2 crop and the same hand-off to UploadImage as the gallery
                    // path.
                    ImageCropper cropper = new ImageCropper
                    {
                        AspectRatioX = 30,
                        AspectRatioY = 12,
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

        /// <summary>
        /// Nothing is sent to the server here. The bytes are read through IImageResizer, resized
        /// with 600 by 600 passed as the bounds, and stored for TapOnSaveBtn. An empty path is
        /// ignored.
        /// </summary>
        async Task UploadImage(string imageFile)
        {
            try
            {
                if (!string.IsNullOrEmpty(imageFile))
                {
                    var data = DependencyService.Get<IImageResizer>().ReadAllBytes(imageFile);
                    resizedImage = await DependencyService.Get<IImageResizer>().ResizeImage(data, 600, 600);
                    // FromStream takes a factory, so a new MemoryStream over the same bytes is
                    // opened each time the image source is read.
                    _iUpdateImage?.UpdateImage(ImageSource.FromStream(() => new MemoryStream(resizedImage)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        /// <summary>
        /// Does the same job for a MediaFile. Its stream is copied into memory first, then the file
        /// is disposed once the bytes are taken. A null file is skipped.
        /// </summary>
        async Task UploadImage(Plugin.Media.Abstractions.MediaFile file)
        {
            try
            {
                if (file != null)
                {
                    using (var stream = file.GetStream())
                    {
                        byte[] bytes;
                        using (var memoryStream = new MemoryStream())
                        {
                            stream.CopyTo(memoryStream);
                            bytes = memoryStream.ToArray();
                        }
                        resizedImage = await DependencyService.Get<IImageResizer>().ResizeImage(bytes, 600, 600);
                        _iUpdateImage?.UpdateImage(ImageSource.FromStream(() => new MemoryStream(resizedImage)));
                    }
                    file?.Dispose();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

    }
}
