/*
 * Manages the photos and videos a user attaches, either for a property (no role) or as a vendor,
 * across three tabs: all items, photos only and videos only. The constructor clears that role's
 * pending selection and deletion lists in Settings and creates one view model per tab inside the
 * carousel data. It then starts loading stored media and subscribes to the messages that deliver
 * newly picked or captured media. Every item, loaded or new, goes into the all tab and into its
 * type's tab as the same instance, with an Id from a counter in this view model. Each load also
 * copies the all-tab list into the role's selection list in Settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using Acr.UserDialogs;
namespace RenneZo.Mobile
{
    public class UploadPhotosVideosViewModel : BaseViewModel
    {
        private ObservableCollection<BottomTabModel> _tabData;
        private ObservableCollection<PhotosVideoCarouselModel> _photosVideoCarouselData;
        private string _pageTitle;
        /// <summary>
        /// Counter for item Ids; it starts at 0, is never reset, and each added or loaded item
        /// takes the next value, so Ids stay unique within this view model even across reloads.
        /// </summary>
        private int photoVideoId;
        AllTabViewModel allTabViewModel;
        PhotosTabViewModel photosTabViewModel;
        VideosTabViewModel videosTabViewModel;
        /// <summary>
        /// Resolved from DependencyService on each access, with no fallback.
        /// </summary>
        private IPreListingServices PreListingServices => DependencyService.Get<IPreListingServices>();
        IVendorService VendorService = DependencyService.Get<IVendorService>();
        public UploadPhotosVideosViewModel(ParentTab parentTab = ParentTab.None)
        {
            {
                PageTitle = LocalizationResources.photoVideo;

                // Only the no-role and vendor cases clear pending lists; other roles leave
                // Settings unchanged here.
                if (Settings.SelectedRole == Roles.NONE)
                {
                    Settings.SelectedPhotoVideoModel.Clear();
                    Settings.DeletedPhotoVideoModel.Clear();
                }
                else if (Settings.SelectedRole == Roles.VENDOR)
                {
                    Settings.VendorSelectedPhotoVideoModel.Clear();
                    Settings.VendorDeletedPhotoVideoModel.Clear();

                }

                allTabViewModel = new AllTabViewModel();
                photosTabViewModel = new PhotosTabViewModel();
                videosTabViewModel = new VideosTabViewModel();
                // One carousel page per tab, in the order all, photos, videos; each model carries
                // only its own tab's view model.
                PhotosVideoCarouselData = new ObservableCollection<PhotosVideoCarouselModel>()
                {
                    new PhotosVideoCarouselModel()
                    {
                        AllTabViewModel = allTabViewModel
                    },
                    new PhotosVideoCarouselModel()
                    {
                        PhotosTabViewModel = photosTabViewModel
                    },
                    new PhotosVideoCarouselModel()
                    {
                        VideosTabViewModel = videosTabViewModel
                    }
                };
                // The returned Task is not awaited, so the constructor finishes and the
                // subscriptions below are registered before the load completes.
                GetPhotoVideo(allTabViewModel, photosTabViewModel, videosTabViewModel);
                TabData = BottomTabNavigation.GetSubTabData(parentTab);

                // Tab icons created once and shared by every new item the handlers below add.
                ImageSource imgPhoto = ImageSource.FromFile("ic_camera.png");
                ImageSource imgVideo = ImageSource.FromFile("ic_video_play.png");

                // Unsubscribing first on the same App subscriber keeps one handler per message, so
                // a newly created view model replaces an earlier one's handler rather than adding
                // a second.
                MessagingCenter.Unsubscribe<App, List<string>>((App)Application.Current, "ImagesSelected");
                MessagingCenter.Subscribe<App, List<string>>((App)Application.Current, "ImagesSelected", (s, images) =>
                {
                    // Marshalled to the main thread because the tab collections are bound to the
                    // UI.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        for (var i = 0; i < images.Count; i++)
                        {
                            // Each picked image path becomes the thumbnail; e.g. with the counter
                            // at 5, three images get Ids "5", "6" and "7" and leave it at 8.
                            var photoVideoItem = new PhotoVideoModel() { Id = (photoVideoId++).ToString(), ThumbnailUrl = images[i], FileType = FileType.Photo, PhotoOrVideo = imgPhoto };
                            allTabViewModel.PhotosVideosSelectionData.Add(photoVideoItem);
                            photosTabViewModel.PhotosSelectionData.Add(photoVideoItem);
                        }
                        // After adding, the slide menu is told to hide and the loading dialog is
                        // closed; the other handlers end the same way.
                        MessagingCenter.Send<App, bool>((App)Application.Current, "HideSlideMenu", true);
                        UserDialogs.Instance.HideLoading();
                    });
                });

                MessagingCenter.Unsubscribe<App, string>((App)Application.Current, "ImageTaken");
                MessagingCenter.Subscribe<App, string>((App)Application.Current, "ImageTaken", (s, image) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var photoVideoItem = new PhotoVideoModel() { Id = (photoVideoId++).ToString(), ThumbnailUrl = image, FileType = FileType.Photo, PhotoOrVideo = imgPhoto };
                        allTabViewModel.PhotosVideosSelectionData.Add(photoVideoItem);
                        photosTabViewModel.PhotosSelectionData.Add(photoVideoItem);
                        MessagingCenter.Send<App, bool>((App)Application.Current, "HideSlideMenu", true);
                        UserDialogs.Instance.HideLoading();

                    });
                });

                MessagingCenter.Unsubscribe<App, List<PhotoVideoModel>>((App)Application.Current, "VideoSelected");
                MessagingCenter.Subscribe<App, List<PhotoVideoModel>>((App)Application.Current, "VideoSelected", (s, videos) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        for (var i = 0; i < videos.Count; i++)
                        {
                            // A new model is built from each picked video, keeping its URL,
                            // thumbnail and iOS video data.
                            var photoVideoItem = new PhotoVideoModel() { Id = (photoVideoId++).ToString(), VideoUrl = videos[i].VideoUrl,
                                                                               ThumbnailUrl = videos[i].ThumbnailUrl, FileType = FileType.Video,
                                                                               PhotoOrVideo = imgVideo, iOSVideoData = videos[i].iOSVideoData };
                            allTabViewModel.PhotosVideosSelectionData.Add(photoVideoItem);
                            videosTabViewModel.VideosSelectionData.Add(photoVideoItem);
                        }
                        MessagingCenter.Send<App, bool>((App)Application.Current, "HideSlideMenu", true);
                        UserDialogs.Instance.HideLoading();
                    });
                });

                MessagingCenter.Unsubscribe<App, PhotoVideoModel>((App)Application.Current, "VideoTaken");
                MessagingCenter.Subscribe<App, PhotoVideoModel>((App)Application.Current, "VideoTaken", (s, video) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The captured video's own object is reused, given a fresh Id and the
                        // video icon before being added to both lists.
                        video.Id = (photoVideoId++).ToString();
                        video.PhotoOrVideo = imgVideo;
                        allTabViewModel.PhotosVideosSelectionData.Add(video);
                        videosTabViewModel.VideosSelectionData.Add(video);
                        MessagingCenter.Send<App, bool>((App)Application.Current, "HideSlideMenu", true);
                        UserDialogs.Instance.HideLoading();

                    });
                });
            }
        }


        /// <summary>
        /// Reloads from the server; the Task is not awaited, so callers cannot tell when it
        /// finishes.
        /// </summary>
        public void RefreshData()
        {
            GetPhotoVideo(allTabViewModel,photosTabViewModel,videosTabViewModel);
        }

        private async Task GetPhotoVideo(AllTabViewModel allTabViewModel, 
                                         PhotosTabViewModel photosTabViewModel, 
                                         VideosTabViewModel videosTabViewModel)
        {

            // Property id precedence: the agent's role model wins, then PropertyDetailSearch, then
            // PropertyDetail; a missing PropertyDetail leaves null unless a later source sets it.
            var propertyId = Settings.PropertyDetail?.PropertyId;
            if (Settings.PropertyDetailSearch != null)
                propertyId = Settings.PropertyDetailSearch.PropertyId;

            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                propertyId = Settings.ActivityByRoleModel.PropertyId;
            }

            // For any role other than none or vendor nothing is loaded and the tabs keep their
            // contents.
            if (Settings.SelectedRole == Roles.NONE)
            {
                // The fetch happens before the tabs are cleared, so the old items stay visible
                // while waiting; each fetched item is flagged IsFromServer.
                var photosVideos = (await PreListingServices.GetPhotosVideos(Settings.LoggedInUserId, propertyId)).Select(x => { x.IsFromServer = true; return x; }).ToList();
                photosTabViewModel.PhotosSelectionData.Clear();
                allTabViewModel.PhotosVideosSelectionData.Clear();
                videosTabViewModel.VideosSelectionData.Clear();

                // Items whose FileType is neither Photo nor Video are skipped, and new models with
                // fresh Ids are added instead of the fetched instances.
                foreach (var item in photosVideos)
                {
                    if (item.FileType == FileType.Photo)
                    {
                        var photosVideoItem = new PhotoVideoModel() { Id = (photoVideoId++).ToString(), ThumbnailUrl = item.ThumbnailUrl, FileType = item.FileType, PhotoOrVideo = item.PhotoOrVideo, IsSelected = item.IsSelected,IsFromServer = true };
                        photosTabViewModel.PhotosSelectionData.Add(photosVideoItem);
                        allTabViewModel.PhotosVideosSelectionData.Add(photosVideoItem);
                    }
                    else if (item.FileType == FileType.Video)
                    {
                        var photosVideoItem = new PhotoVideoModel() { Id = (photoVideoId++).ToString(), ThumbnailUrl = item.ThumbnailUrl,VideoUrl = item.VideoUrl, FileType = item.FileType, PhotoOrVideo = item.PhotoOrVideo, IsSelected = item.IsSelected, IsFromServer = true };
                        videosTabViewModel.VideosSelectionData.Add(photosVideoItem);
                        allTabViewModel.PhotosVideosSelectionData.Add(photosVideoItem);
                    }
                }
                // The selection list in Settings is rebuilt to mirror the all-tab list, holding
                // the same instances.
                Settings.SelectedPhotoVideoModel.Clear();
                var list = allTabViewModel.PhotosVideosSelectionData;
                if (list != null && list.Count > 0)
                {
                    foreach (var item in list)
                    {
                        Settings.SelectedPhotoVideoModel.Add(item);
                    }
                }

            }
            else if (Settings.SelectedRole == Roles.VENDOR)
            {
                // Vendors load by user id only; no property id is used.
                var photosVideos = (await VendorService.GetVendorPhotosVideosUrl(Settings.LoggedInUserId)).Select(x => { x.IsFromServer = true; return x; }).ToList();
                photosTabViewModel.PhotosSelectionData.Clear();
                allTabViewModel.PhotosVideosSelectionData.Clear();
                videosTabViewModel.VideosSelectionData.Clear();

                foreach (var item in photosVideos)
                {
                    if (item.FileType == FileType.Photo)
                    {
                        var photosVideoItem = new PhotoVideoModel() { Id = (photoVideoId++).ToString(), ThumbnailUrl = item.ThumbnailUrl, FileType = item.FileType, PhotoOrVideo = item.PhotoOrVideo, IsSelected = item.IsSelected, IsFromServer = true };
                        photosTabViewModel.PhotosSelectionData.Add(photosVideoItem);
                        allTabViewModel.PhotosVideosSelectionData.Add(photosVideoItem);
                    }
                    else if (item.FileType == FileType.Video)
                    {
                        var photosVideoItem = new PhotoVideoModel() { Id = (photoVideoId++).ToString(), ThumbnailUrl = item.ThumbnailUrl, VideoUrl = item.VideoUrl, FileType = item.FileType, PhotoOrVideo = item.PhotoOrVideo, IsSelected = item.IsSelected, IsFromServer = true };
                        videosTabViewModel.VideosSelectionData.Add(photosVideoItem);
                        allTabViewModel.PhotosVideosSelectionData.Add(photosVideoItem);
                    }
                }

                // Same mirroring of the all-tab list into the vendor selection list.
                Settings.VendorSelectedPhotoVideoModel.Clear();
                var list = allTabViewModel.PhotosVideosSelectionData;
                if (list != null && list.Count > 0)
                {
                    foreach (var item in list)
                    {
                        Settings.VendorSelectedPhotoVideoModel.Add(item);
                    }
                }

            }

        }
        #region Getter & Setters
        public ObservableCollection<PhotosVideoCarouselModel> PhotosVideoCarouselData
        {
            get => _photosVideoCarouselData;
            set
            {
                _photosVideoCarouselData = value;
                OnPropertyChanged(nameof(PhotosVideoCarouselData));
            }
        }
        public ObservableCollection<BottomTabModel> TabData
        {
            get => _tabData;
            set
            {
                _tabData = value;
                OnPropertyChanged(nameof(TabData));
            }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }
        #endregion
    }
}
