/*
 * A view model for the videos-only tab that mirrors the photos tab. The camera command shows a
 * sheet offering to pick a video from the gallery or record one, and passes the choice to Utility
 * helpers. The upload command depends on the role read at construction. Selected videos sit in an
 * observable collection that the view binds to.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class VideosTabViewModel : BaseViewModel
    {
        #region --Constructor--
        /// <summary>
        /// The upload command is created only for SELLER and VENDOR. Other roles leave
        /// UploadSelectedCommand null, and the role is read once at construction.
        /// </summary>
        public VideosTabViewModel()
        {
            // Created empty so the bound list is never null.
            VideosSelectionData = new ObservableCollection<PhotoVideoModel>();

            // CameraCommand runs the sheet that offers both picking and recording a video.
            CameraCommand = new Command(TapOnGalleryBtn);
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

        #region --PrivateFields--
        private ObservableCollection<PhotoVideoModel> _videosSelectionData;
        #endregion

        #region --PublicField--
        public ICommand CameraCommand { get; private set; }
        public ICommand UploadSelectedCommand { get; private set; }
        /// <summary>
        /// Assigning a new collection raises PropertyChanged; adds and removes are reported by the
        /// collection itself.
        /// </summary>
        public ObservableCollection<PhotoVideoModel> VideosSelectionData
        {
            get
            {
                return _videosSelectionData;
            }

            set
            {
                _videosSelectionData = value;
                OnPropertyChanged(nameof(VideosSelectionData));
            }
        }
        #endregion

        /// <summary>
        /// The method takes no parameter, so the Command calls it without one. The chosen text is
        /// compared with the same localized strings used for the buttons, so Cancel or a null
        /// result starts neither the gallery nor the recorder.
        /// </summary>
        private async void TapOnGalleryBtn()
        {
            string sheet = await Application.Current.MainPage.DisplayActionSheet("",
           LocalizationResources.cancel, null, LocalizationResources.pickVideo, LocalizationResources.takeVideo);
            if (sheet != null)
            {
                if (sheet.Equals(LocalizationResources.pickVideo))
                {
                    Utility.OpenVideoGalleryWithRequestPermission();
                }
                else if (sheet.Equals(LocalizationResources.takeVideo))
                {
                    Utility.TakeVideo();
                }
            }
        }
    }
}
