/*
 * Drives the post-listing screen: it collects the photos and videos the user picks, shows a tick
 * that decides whether the listing is posted, and on Next either posts or un-posts the current
 * listing through the IPropertyPosting service. Picked media arrive as MessagingCenter messages
 * from App, which the constructor subscribes to. Each handler appends items on the main thread and
 * refreshes the count label through UpdateView. The sub-tab bar is built twice, once right away
 * and again after ReadPosting has awaited the posted state. Next relies on shared Settings and
 * Configuration values for the role, the payment state and the property and listing ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using RenneZo.Models;
using Newtonsoft.Json;
using RenneZo.Mobile.AppResources;
using Plugin.Geolocator;

namespace RenneZo.Mobile
{
    public class PostListingSocialViewModel : BaseViewModel
    {
        #region PrivateVariables
        private ObservableCollection<BottomTabModel> _tabData;

        private string _pageTitle;
        private string _photosSelected;
        private string _socialMediaPost;
        private bool _isSelected;
        private bool _isPhotosSelected;
        /// <summary>
        /// The two radio images are loaded once in the constructor; CheckedStatus returns one or
        /// the other depending on IsSelected.
        /// </summary>
        ImageSource selectedImage;
        ImageSource unselectedImage;

        private ObservableCollection<PhotoVideoModel> _photosVideosSelectedData;
        #endregion

        #region ICommands

        public ICommand AddPhotosCommand { get; private set; }
        public ICommand MajorSiteCommand { get; private set; }
        public ICommand FacebookCommand { get; private set; }

        public ICommand PostToRenneZoCommand { get; private set; }

        public ICommand NextCommand { get; private set; }
        
        #endregion

        #region PublicProperties

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }

            set
            {
                SetProperty(ref _pageTitle, value, "PageTitle");
            }
        }

        /// <summary>
        /// Tablets get a fixed 160. Other devices take a third of the screen width minus 45, so a
        /// width of 360 gives 360/3 - 45 = 75.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                else
                {
                    return (ScreenSize.ScreenWidth/3)-45;
                }
            }
        }

        /// <summary>
        /// Half of ButtonSize, so 160 on tablets gives 80 and 75 gives 37.5. A button as tall as it
        /// is wide with this radius draws as a circle.
        /// </summary>
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize/2;
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            // CheckedStatus has no field of its own, so the setter raises its change too; without
            // the second notification the bound radio image would not refresh.
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
                OnPropertyChanged("CheckedStatus");
            }
        }

        public ImageSource CheckedStatus
        {
            get
            {
                return (IsSelected)
                    ? selectedImage
                    : unselectedImage;
            }
        }

        /// <summary>
        /// Adds made by the message handlers reach bindings through the collection's own change
        /// events, so only replacing the whole collection raises this property change.
        /// </summary>
        public ObservableCollection<PhotoVideoModel> PhotosVideosSelectedData
        {
            get
            {
                return _photosVideosSelectedData;
            }

            set
            {
                _photosVideosSelectedData = value;
                OnPropertyChanged("PhotosVideosSelectedData");
            }
        }

        public bool IsPhotosSelected
        {
            get
            {
                return _isPhotosSelected;
            }

            set
            {
                _isPhotosSelected = value;
                OnPropertyChanged("IsPhotosSelected");
            }
        }

        public string PhotosSelected
        {
            get
            {
                return _photosSelected;
            }

            set
            {
                _photosSelected = value;
                OnPropertyChanged("PhotosSelected");
            }
        }

        public string SocialMediaPost
        {
            get
            {
                return _socialMediaPost;
            }

            set
            {
                _socialMediaPost = value;
                OnPropertyChanged("SocialMediaPost");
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
                OnPropertyChanged("TabData");
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// parentTab defaults to ParentTab.None and is passed to BottomTabNavigation to choose
        /// which sub-tabs are built.
        /// </summary>
        public PostListingSocialViewModel(ParentTab parentTab = ParentTab.None)
        {

            #region UI

            PageTitle = LocalizationResources.postlisting;

            PhotosVideosSelectedData = new ObservableCollection<PhotoVideoModel>();
            // The images must be loaded before IsSelected is set below, because that setter raises
            // CheckedStatus, which reads them.
            selectedImage = ImageSource.FromFile("ic_radio_selected.png");
            unselectedImage = ImageSource.FromFile("ic_radio_unselected.png");
            IsPhotosSelected = false;
            // The tick starts on, so Next posts the listing unless the user clears it first.
            IsSelected = true;
            // The collection is still empty here, so the label starts as 0 followed by the
            // localized word; UpdateView later rewrites it with the word in upper case.
            PhotosSelected = PhotosVideosSelectedData.Count+" "+LocalizationResources.selected;

            AddPhotosCommand = new Command(TapOnAddPhotos);
            MajorSiteCommand = new Command(TapOnMajorSites);
            FacebookCommand = new Command(TapOnFacebookPost);
            PostToRenneZoCommand = new Command(TapOnPostToRenneZoPost);
            NextCommand = new Command(TapOnNextButton);

            #endregion
            // Unsubscribing first drops any earlier registration this instance holds for the same
            // message and argument type, so each message is handled once per instance.
            MessagingCenter.Unsubscribe<App, List<string>>(this, "ImagesSelected");
            MessagingCenter.Subscribe<App, List<string>>(this, "ImagesSelected", (s, images) =>
            {
                // The collection and labels are bound to the UI, so the updates run on the main
                // thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Each path becomes a new photo item. Items are appended, so earlier picks
                    // stay and a second pick adds to the count.
                    for (int i = 0; i < images.Count; i++)
                    {
                        PhotoVideoModel photoVideoModel = new PhotoVideoModel();
                        photoVideoModel.ThumbnailUrl = images[i];
                        photoVideoModel.FileType = FileType.Photo;
                        photoVideoModel.PhotoOrVideo = ImageSource.FromFile("ic_camera.png");
                        PhotosVideosSelectedData.Add(photoVideoModel);
                    }
                    UpdateView();
                    // This closes a loading dialog that the handler never opened; it only hides
                    // one that may be showing.
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                });
            });

            MessagingCenter.Unsubscribe<App, List<PhotoVideoModel>>(this, "VideoSelected");
            // Copies the video and thumbnail urls from the received models into fresh items marked
            // as video, each with a play icon.
            MessagingCenter.Subscribe<App, List<PhotoVideoModel>>(this, "VideoSelected", (s, videos) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    for (int i = 0; i < videos.Count; i++)
                    {
                        PhotoVideoModel photoVideoModel = new PhotoVideoModel();
                        photoVideoModel.VideoUrl = videos[i].VideoUrl;
                        photoVideoModel.ThumbnailUrl = videos[i].ThumbnailUrl;
                        photoVideoModel.FileType = FileType.Video;
                        photoVideoModel.PhotoOrVideo = ImageSource.FromFile("ic_video_play.png");
                        PhotosVideosSelectedData.Add(photoVideoModel);
                    }
                    UpdateView();
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                });
            });

            // The tabs are built synchronously so the bar appears at once. ReadPosting replaces
            // them after the posted state is known; it is not awaited, so that second assignment
            // lands after construction.
            TabData = BottomTabNavigation.GetSubTabData(parentTab);
            ReadPosting(parentTab);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads whether the listing is posted, then builds the sub-tabs again so the post tab's
        /// title follows it.
        /// </summary>
        private async void ReadPosting(ParentTab parentTab)
        {
            await BottomTabNavigation.GetPostedProperty();
            TabData = BottomTabNavigation.GetSubTabData(parentTab);
        }

        /// <summary>
        /// Runs after each batch of media. It reveals the photos area and rewrites the count, so
        /// three photos followed by two videos show 5 and the word in upper case.
        /// </summary>
        private void UpdateView()
        {
            IsPhotosSelected = true;
            PhotosSelected = PhotosVideosSelectedData.Count + " "
                                            + LocalizationResources.selected.ToUpper();
        }

        /// <summary>
        /// Offers a photo or video pick with a cancel option. A cancelled sheet gives null or the
        /// cancel text, which match neither option, so no gallery opens. The picks are not read
        /// here; the items list grows only through the message handlers.
        /// </summary>
        private async void TapOnAddPhotos(object obj)
        {
            string actionSheetAnswer = await App.Current.MainPage.DisplayActionSheet("", LocalizationResources.cancel,null,LocalizationResources.pickPhoto, LocalizationResources.pickVideo);

            if (actionSheetAnswer != null)
            {
                if (actionSheetAnswer.Equals(LocalizationResources.pickPhoto))
                {
                    await DependencyService.Get<IMediaService>().OpenGallery();
                }      
                else if (actionSheetAnswer.Equals(LocalizationResources.pickVideo))
                {
                    await DependencyService.Get<IMediaService>().OpenVideoGallery();
                }
            }

        }

        private void TapOnMajorSites(object obj)
        {
            // Only shows a coming-soon alert, and the alert task is not awaited.
            Application.Current.MainPage.DisplayAlert(LocalizationResources.commingSoon,"" , LocalizationResources.ok);
        }

        private void TapOnFacebookPost(object obj)
        {

        }

        private void TapOnPostToRenneZoPost(object obj)
        {
            // Toggles the tick; the IsSelected setter refreshes the radio image.
            IsSelected = !IsSelected;
        }

        /// <summary>
        /// Resolved from DependencyService on every access rather than stored.
        /// </summary>
        private IPropertyPosting PropertyPosting
        {
            get { return DependencyService.Get<IPropertyPosting>();}
            
        }

        /// <summary>
        /// Checks run in order: connectivity, then payment by role, then un-posting, then posting.
        /// A seller or agent who has not paid is sent to the payment page and nothing is posted.
        /// Any exception is logged and swallowed, so the user sees no message for it.
        /// </summary>
        private async void TapOnNextButton(object obj)
        {

            try
            {
                if (!Utility.IsInternetAvailable())
                    return;

                // Both payment branches pass the same ActivityByRoleModel ids; only the role and
                // the payment query differ.
                if (Settings.SelectedRole == Roles.SELLER && await Utility.IsSellerPaymentDone() == false)
                {
                    Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, Settings.ActivityByRoleModel.PropertyId,
                        Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                    return;
                }
                if (Settings.SelectedRole == Roles.AGENT && await Utility.IsAgentPaymentDone() == false)
                {
                    Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, Settings.ActivityByRoleModel.PropertyId,
                        Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                    return;
                }

                // The posted listing with the "Post to RenneZo" tick cleared is un-posted.
                if (!IsSelected && Settings.IsPostLising)
                {
                    // A null or empty reply counts as failure, which leaves Settings.IsPostLising
                    // true, so the listing is still treated as posted.
                    var unposted = await PropertyPosting.UnPostProperty(new MasterParams { PropertyId = Configuration.PropertyId, ListingId = Configuration.ListingId });
                    if (string.IsNullOrEmpty(unposted))
                    {
                        DisplayAlert(LocalizationResources.FailureMessageDesc);
                        return;
                    }
                    // The flag is cleared only after a non-empty reply. The confirmation page is
                    // then pushed and posting is skipped.
                    Settings.IsPostLising = false;
                    await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.unpostedPropertyMsg, "", true));
                    return;
                }

                // Reached when the tick is on, or when it is off and the listing is not marked as
                // posted; in the second case the request goes out with IsActive false.
                var propertyPostRequest = new PropertyPostingRequest();
                propertyPostRequest.PostingType = Configuration.POSTINGTYPE_RENNEZO;
                propertyPostRequest.PropertyId = Configuration.PropertyId;
                propertyPostRequest.ListingId = Configuration.ListingId;
                // Both dates are in UTC, and PartitionKey reuses the property id.
                propertyPostRequest.PostingDate = DateTime.UtcNow;
                propertyPostRequest.OwnerId = Settings.ActivityByRoleModel.OwnerId;
                propertyPostRequest.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                propertyPostRequest.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                propertyPostRequest.ActivityDate = DateTime.UtcNow;
                propertyPostRequest.PartitionKey = Configuration.PropertyId;
                propertyPostRequest.IsActive = IsSelected;

                var response = await PropertyPosting.PostProperty(propertyPostRequest);
                if (!string.IsNullOrEmpty(response))
                {
                    // A non-empty reply that contains the text ListingId is treated as a listing
                    // that is already posted, and no local state changes.
                    if (response.Contains("ListingId"))
                    {
                        DisplayAlert("Property already Posted");
                        return;
                    }

                    Settings.IsPostLising = true;


                    // Agents use PropertyDetail_Agent and every other role uses PropertyDetail.
                    // The copy is marked ACTIVE with the current UTC time as its list date and
                    // written back to the setting it came from.
                    var propListing = Settings.PropertyDetail;
                    if (Settings.SelectedRole == Roles.AGENT)
                        propListing = Settings.PropertyDetail_Agent;

                    if (propListing != null)
                    {
                        propListing.PropertyListingStatus = "ACTIVE";
                        propListing.ListDate = DateTime.UtcNow;
                    }
                    if (Settings.SelectedRole == Roles.AGENT)
                        Settings.PropertyDetail_Agent = (PropertyListingDetail_Agent)propListing;
                    else
                        Settings.PropertyDetail = propListing;
                    await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.postedPropertyMsg, "", true));

                }

                else
                    DisplayAlert(LocalizationResources.FailureMessageDesc);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

    }
}
