/*
 * Shows the user's gallery photos for the current property and listing, and hands the selected
 * ones back to the screen that opened it. The constructor starts an asynchronous load that fills
 * PhotoData as results arrive. The Done command publishes SelectedPhoto on MessagingCenter under a
 * message name chosen by the opener's type, then pops the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class MeltavanGalleryViewModel    : BaseViewModel
    {
        private ObservableCollection<PhotoVideoModel> _photoData;
        /// <summary>
        /// Running counter that gives each loaded photo a sequential string id ("0", "1", …) for
        /// this instance.
        /// </summary>
        int photoVideoId;
        private string _pageTitle;
        /// <summary>
        /// The screen that opened the gallery; its runtime type decides which message name Done
        /// uses.
        /// </summary>
        private object _classType;
        public List<string> _selectedPhotos;

        public ICommand DoneCommand { private set; get; }

        IUserService UserService = DependencyService.Get<IUserService>();

        #region Constructor
        public MeltavanGalleryViewModel(object classType)
        {
            _classType = classType;
            DoneCommand = new Command(TapOnDoneBtn);
            PageTitle = LocalizationResources.meltavanGallery;
            PhotoData = new ObservableCollection<PhotoVideoModel>();
            SelectedPhoto = new List<string>();
            // Not awaited: construction finishes before the photos arrive, and they are added to
            // the already-bound collection as the call completes.
            GetPhotosData();
        }

        private void TapOnDoneBtn(object obj)
        {
          
            // Each opener type has its own message name, so only that screen's subscriber receives
            // the list. An unmatched type sends nothing but still closes the page.
            if(_classType is RegistrationViewModel)
            {
                // The List instance itself is sent, so a subscriber gets the same object this view
                // model holds.
                MessagingCenter.Send<App, List<string>>(
                (App)Application.Current,
                   "RegistrationMeltavanPhoto",SelectedPhoto);
            }
            else if(_classType is VendorProfileViewModel)
            {
                MessagingCenter.Send<App, List<string>>(
                (App)Application.Current,
                   "VendorMeltavanPhoto", SelectedPhoto);
            }
            else if(_classType is MyPropertyViewModel)
            {

                MessagingCenter.Send<App, List<string>>(
                (App)Application.Current,
                  "MyPropertyMeltavanPhoto", SelectedPhoto);
            }
            else if(_classType is EFlyerPage)
            {

                MessagingCenter.Send<App, List<string>>(
                (App)Application.Current,
                  "EflyerMeltavanPhoto", SelectedPhoto);
            } 
            else if (_classType is HomeServiceRequestViewModel)
            {

                MessagingCenter.Send<App, List<string>>(
                (App)Application.Current,
                  "HomeServiceMeltavanPhoto", SelectedPhoto);
            }
            else if (_classType is AgentBusinessViewModel)
            {
                MessagingCenter.Send<App, List<string>>(
                (App)Application.Current,
                  "AgentMeltavanPhoto", SelectedPhoto);
            }
            Application.Current.MainPage.Navigation.PopAsync();
        }

        private async void GetPhotosData()
        {
            var photoList=await UserService.GetMeltaVanGallery(Settings.LoggedInUserId,Configuration.PropertyId,Configuration.ListingId);
            // A null result leaves the gallery empty without any message.
            if(photoList!=null)
            {
                foreach (var item in photoList)
                {
                    // Only photo items are kept; other file types are skipped. Each kept item
                    // starts unselected and is marked as coming from the server.
                    if(item.FileType==FileType.Photo)
                    {
                        PhotoData.Add(new PhotoVideoModel()
                        {
                            Id = photoVideoId++.ToString(),
                            ThumbnailUrl = item.ThumbnailUrl,
                            FileType = item.FileType,
                            PhotoOrVideo = item.PhotoOrVideo,
                            IsSelected = false,
                            IsFromServer=true
                        });
                    }
                   
                }
            }
        }
        #endregion

        #region public properties

        public ObservableCollection<PhotoVideoModel> PhotoData
        {
            get
            {
                return _photoData;
            }
            set
            {
                _photoData = value;
                OnPropertyChanged("PhotoData");
            }

        }

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }

        public List<string> SelectedPhoto
        {
            get
            {
                return _selectedPhotos;
            }
            set
            {
                _selectedPhotos = value;
                OnPropertyChanged("SelectedPhoto");
            }
        }
        #endregion
    }
}
