/*
 * Holds the text, icon and upload counts for a confirmation screen shown after uploading photos
 * and videos, and its continue command opens the photo and video selection page. All values are
 * set once in the constructor and exposed as bindable properties.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.DeviceOrientation.Abstractions;
using Plugin.DeviceOrientation;
using RenneZo.Models;

namespace RenneZo.Mobile
{
    public class UploadConfirmationViewModel : BaseViewModel
    {
        private string _confirmTitle;
        private string _confirmDescription;
        private string _confirmBindImage;
        private string _photocount;
        private string _videocount;
        private bool _confirmImage;

        public ICommand ContinueCommand { get; private set; }
        public UploadConfirmationViewModel(string confirmMessage, string confirmDescription, bool confirmImage, int photouploaded, int videouploaded)
        {
            ConfirmMessage = confirmMessage;
            ConfirmDescription = confirmDescription;
            // The completed icon shows when confirmImage is true or the app runs on mock data;
            // otherwise the requests icon is used.
            if(confirmImage || App.UseMockDataStore)
            {
                ConfirmBindImage = "ic_complete.png";
            }
            else
            {
                ConfirmBindImage = "ic_Requests.png";
            }
			ContinueCommand = new Command(TapOnContinueBtn);
			// Counts are shown against fixed limits of 30 photos and 5 videos, e.g. 12 uploaded
			// photos and 2 videos give "12 of 30" and "2 of 5".
			PhotoCount = $"{photouploaded} of {30}";
            VideoCount = $"{videouploaded} of {5}";
        }

        #region Getter & Setters
        public string ConfirmMessage
        {
            // The message is stored in the _confirmTitle field.
            get => _confirmTitle;
            set
            {
                _confirmTitle = value;
                OnPropertyChanged(nameof(ConfirmMessage));
            }
        }

        public string ConfirmDescription
        {
            get => _confirmDescription;
            set
            {
                _confirmDescription = value;
                OnPropertyChanged(nameof(ConfirmDescription));
            }
        }

        public bool ConfirmImage
        {
            get => _confirmImage;
            set
            {
                _confirmImage = value;
                OnPropertyChanged(nameof(ConfirmImage));
            }
        }

        public string ConfirmBindImage
        {
            get => _confirmBindImage;
            set
            {
                _confirmBindImage = value;
                OnPropertyChanged(nameof(ConfirmBindImage));
            }
        }

        public string PhotoCount
        {
            get => _photocount;
            set
            {
                _photocount = value;
                OnPropertyChanged(nameof(PhotoCount));
            }
        }

        public string VideoCount
        {
            get => _videocount;
            set
            {
                _videocount = value;
                OnPropertyChanged(nameof(VideoCount));
            }
        }
		#endregion

		async void TapOnContinueBtn(object obj)
        {
			// Navigation goes through Utility.GoToPage with the page type; the handler is async
			// void, so errors are not passed back to the command.
			await Utility.GoToPage(typeof(PhotosVideoSelectionPage));
		}
    }
}
