/*
 * A view model for a tab where the user captures or picks both photos and videos and then uploads
 * them. Two commands each show an action sheet and pass the chosen option to Utility helpers for
 * the camera or the gallery. A third command, picked once from the selected role, starts the
 * upload. The selected items sit in an observable collection that the view binds to.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class AllTabViewModel : BaseViewModel
    {
        #region --Constructor--
        /// <summary>
        /// The upload command is created only for the SELLER and VENDOR roles. For any other role
        /// UploadSelectedCommand stays null. The role is read once, so a role change needs a new
        /// instance.
        /// </summary>
        public AllTabViewModel()
        {
            // The collection is created empty here, so a binding never reads null before items
            // arrive. The collection itself reports each add and remove.
            PhotosVideosSelectionData = new ObservableCollection<PhotoVideoModel>();

            CameraCammand = new Command(TapOnCameraBtn);
            GalleryCommand = new Command(TapOnGalleryBtn);
            if (Settings.SelectedRole == Models.Roles.SELLER)
            {
                UploadSelectedCommand = new Command(Utility.TapOnUploadSelectedBtn);
            }
            else if (Settings.SelectedRole == Models.Roles.VENDOR)
            {
                UploadSelectedCommand = new Command(Utility.TapOnVendorUploadSelectedBtn);
            }
            
        }
        #endregion

        #region --PrivateFields
        private ObservableCollection<PhotoVideoModel> _photosVideosSelectionData;
        #endregion
        private IPreListingServices PreListingServices => DependencyService.Get<IPreListingServices>() ?? new MockPreListingServices();

        #region --PublicFileds--
        public ObservableCollection<PhotoVideoModel> FilterPhotosVideosSelectionList { get; set; }
        public ICommand CameraCammand { get; private set; }
        /// <summary>
        /// Assigning a whole new collection raises PropertyChanged, so the view rebinds to the new
        /// instance.
        /// </summary>
        public ObservableCollection<PhotoVideoModel> PhotosVideosSelectionData
        {
            get
            {
                return _photosVideosSelectionData;
            }

            set
            {
                _photosVideosSelectionData = value;
                OnPropertyChanged(nameof(PhotosVideosSelectionData));
            }
        }
        public ICommand GalleryCommand { get; private set; }
        public ICommand UploadSelectedCommand { get; private set; }
        #endregion

        #region --Private Methods--
        /// <summary>
        /// Offers a choice between picking a photo and picking a video. The returned string is
        /// compared with the same localized resources used as the button text, so the two must stay
        /// in step. Pressing Cancel matches neither option and does nothing.
        /// </summary>
        private async void TapOnGalleryBtn(object obj)
        {
            string sheet = await Application.Current.MainPage.DisplayActionSheet("",
           LocalizationResources.cancel, null, LocalizationResources.pickPhoto, LocalizationResources.pickVideo);
            // A null result is skipped before any comparison is made.
            if (sheet != null)
            {
                if (sheet.Equals(LocalizationResources.pickPhoto))
                {
                    Utility.OpenGalleryWithRequestPermission();
                }
                else if (sheet.Equals(LocalizationResources.pickVideo))
                {
                    Utility.OpenVideoGalleryWithRequestPermission();
                }
            }
        }
        /// <summary>
        /// Uses the same pattern as the gallery sheet but routes to Utility.TakePhoto or
        /// Utility.TakeVideo. The command does not wait for the sheet, and the choice is handled
        /// when the sheet returns.
        /// </summary>
        private async void TapOnCameraBtn(object obj)
        {
            string sheet = await Application.Current.MainPage.DisplayActionSheet("",
                LocalizationResources.cancel, null, LocalizationResources.takePhoto, LocalizationResources.takeVideo);
            if (sheet != null)
            {
                if (sheet.Equals(LocalizationResources.takePhoto))
                {
                    Utility.TakePhoto();
                }else if(sheet.Equals(LocalizationResources.takeVideo))
                {
                    Utility.TakeVideo();
                }
            }
        }


        #endregion
    }
}
