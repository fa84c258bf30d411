/*
 * A view model for the photos-only tab. Its camera command shows a sheet offering to pick a photo
 * from the gallery or take a new one, and passes the choice to Utility helpers. The upload command
 * is chosen by role at construction. Selected items sit in an observable collection that the view
 * binds to.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class PhotosTabViewModel : BaseViewModel
    {
        #region constructor
        /// <summary>
        /// The upload command exists only for SELLER and VENDOR. Other roles leave
        /// UploadSelectedCommand null. The role is read once here.
        /// </summary>
        public PhotosTabViewModel()
        {
            // Created empty so bindings never read null.
            PhotosSelectionData = new ObservableCollection<PhotoVideoModel>();
            _selectedImage = new ObservableCollection<PhotoVideoModel>();
            // CameraCommand runs the sheet that offers both picking and taking a photo, not the
            // camera alone.
            CameraCommand = new Command(TapOnGalleryBtn);
            if(Settings.SelectedRole == Models.Roles.SELLER)
            {
                UploadSelectedCommand = new Command(Utility.TapOnUploadSelectedBtn);
            }else if(Settings.SelectedRole == Models.Roles.VENDOR)
            {
                UploadSelectedCommand = new Command(Utility.TapOnVendorUploadSelectedBtn);
            }
        }
        #endregion

        #region --PrivateFields--
        private ObservableCollection<PhotoVideoModel> _photosSelectionData;
        private ObservableCollection<PhotoVideoModel> _selectedImage;
        #endregion

        #region --PublicField--
        public ICommand CameraCommand { get; private set; }
        public ICommand UploadSelectedCommand { get; private set; }
        /// <summary>
        /// Assigning a new collection raises PropertyChanged so the view rebinds.
        /// </summary>
        public ObservableCollection<PhotoVideoModel> PhotosSelectionData
        {
            get
            {
                return _photosSelectionData;
            }

            set
            {
                _photosSelectionData = value;
                OnPropertyChanged(nameof(PhotosSelectionData));
            }
        }

        /// <summary>
        /// The method takes no parameter, so the Command calls it without an argument. The chosen
        /// string is matched against the same localized resources shown as buttons, so Cancel or a
        /// null result opens nothing.
        /// </summary>
        private async void TapOnGalleryBtn()
        {
            string sheet = await Application.Current.MainPage.DisplayActionSheet("",
           LocalizationResources.cancel, null, LocalizationResources.pickPhoto, LocalizationResources.takePhoto);
            if (sheet != null)
            {
                if (sheet.Equals(LocalizationResources.pickPhoto))
                {
                    Utility.OpenGalleryWithRequestPermission();
                }
                else if (sheet.Equals(LocalizationResources.takePhoto))
                {
                    Utility.TakePhoto();
                }
            }
        }
        #endregion
    }
}
