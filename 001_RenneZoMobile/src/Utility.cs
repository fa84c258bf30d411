/*
 * Static helpers that the app's pages and view models call for camera, gallery and permission
 * handling, for input validation and display formatting, for uploading photo and video sets to
 * blob storage, for navigation-stack changes, for geocoding and for clearing or reloading cached
 * data. Capture methods check permissions through CheckPermissions, open the Media plugin and
 * report results as MessagingCenter messages rather than return values. The two upload-button
 * handlers run CanUploadMedia first, then turn Settings' selected and deleted media lists into
 * blob uploads and deletions, and save the merged URL lists through a prelisting or vendor
 * service. Most methods read or write the static Settings and Configuration state. The double-tap
 * guard keeps its own static timestamp.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Every member is static except UploadBlockBlobsInParallel, which needs an instance even
    /// though it keeps no instance state.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Time of the last tap that IsDoubleClick accepted, in the units of
        /// ICommonUtils.SystemClockERealtime. It is static, so one accepted tap anywhere in the app
        /// blocks a tap on any other control for the interval.
        /// </summary>
        private static long _lastClickTime;
        /// <summary>
        /// Width of the IsDoubleClick window, compared directly against the clock difference, so
        /// its unit is whatever SystemClockERealtime reports.
        /// </summary>
        public const int IntervelTime = 2000;

        public static bool IsValidEmail(string email) => Regex.IsMatch(email, @"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$");

        /// <summary>
        /// Entry point for taking a photo. It is async void, so callers cannot await it, and the
        /// result arrives only as an "ImageTaken" message sent from OpenCameraToTakePhoto.
        /// </summary>
        public static async void TakePhoto()
        {
            // Sends false for "HideSlideMenu" before any prompt appears. OpenCameraToTakePhoto
            // sends true again only when the user cancels the camera.
            MessagingCenter.Send((App)Application.Current, "HideSlideMenu", false);
            // The camera opens directly when permission is already granted. Otherwise
            // CheckPermissions may prompt or point to Settings, and the method quietly stops
            // unless that ends in Granted.
            if (await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var status = await CheckPermissions(Plugin.Permissions.Abstractions.Permission.Camera);
                if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    return;
                else
                    OpenCameraToTakePhoto();
            }
            else
            {
                OpenCameraToTakePhoto();
            }
        }

        /// <summary>
        /// Opens the camera and broadcasts the saved file's local path. When the device cannot take
        /// photos, the user sees an alert and nothing is sent.
        /// </summary>
        private static async Task OpenCameraToTakePhoto()
        {
            // Initialize runs before the availability flags are read, because the Media plugin
            // fills those flags in during initialization.
            await Plugin.Media.CrossMedia.Current.Initialize();
            if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert(
                    LocalizationResources.cameraNotSupported, "", LocalizationResources.ok);
                return;
            }
            // Captures at the plugin's Medium size and 80 quality into a directory named by a
            // localized resource, with a fixed file name. The picture is not copied to the device
            // album.
            var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(
                new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    PhotoSize =
                        Plugin.Media.Abstractions.PhotoSize.Medium,
                    Directory = LocalizationResources.launchScreenTitle,
                    Name = "test.jpg",
                    SaveToAlbum = false,
                    CompressionQuality = 80
                });
            // A null file means the user backed out of the camera, so the slide menu is restored
            // and no image message goes out.
            if (file == null)
            {
                MessagingCenter.Send((App)Application.Current, "HideSlideMenu", true);
                return;
            }
            // Subscribers to "ImageTaken" get a local file path. PickImage sends the same message,
            // so the receivers handle camera and library images alike.
            MessagingCenter.Send((App)Application.Current, "ImageTaken", file.Path);
        }

        /// <summary>
        /// Video counterpart of TakePhoto. Here any exception in the permission or capture chain is
        /// caught and logged, and the capture calls are awaited.
        /// </summary>
        public static async void TakeVideo()
        {
            try
            {
                MessagingCenter.Send((App)Application.Current, "HideSlideMenu", false);
                if (await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var status = await CheckPermissions(Plugin.Permissions.Abstractions.Permission.Camera);
                    if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        return;
                    else
                        await OpenCameraToTakeVideo();
                }
                else
                {
                    await OpenCameraToTakeVideo();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Records a video of up to 30 seconds and broadcasts a PhotoVideoModel holding local video
        /// and thumbnail paths.
        /// </summary>
        private static async Task OpenCameraToTakeVideo()
        {
            await Plugin.Media.CrossMedia.Current.Initialize();
            if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakeVideoSupported)
            {
                await Application.Current.MainPage.DisplayAlert(
                    LocalizationResources.cameraNotSupported, "", LocalizationResources.ok);
                return;
            }
            var file = await Plugin.Media.CrossMedia.Current.TakeVideoAsync(
                new Plugin.Media.Abstractions.StoreVideoOptions
                {
                    DesiredLength = TimeSpan.FromSeconds(30),
                    SaveToAlbum = false,
                    CompressionQuality = 80
                });
            if (file == null)
            {
                MessagingCenter.Send((App)Application.Current, "HideSlideMenu", true);
                return;
            }
            // The platform media service returns an array in which index 0 is the video path and
            // index 1 the thumbnail path. The model below reads both slots, so the array needs at
            // least two entries.
            var fileUrl = DependencyService.Get<IMediaService>().VideoData(file.Path);
            // Duration is set to 30 no matter how long the recording is. Because CanUploadMedia
            // only rejects durations above 30, a camera-recorded video always passes that check.
            var photoVideoModel = new PhotoVideoModel
            {
                FileType = FileType.Video,
                VideoUrl = fileUrl[0],
                ThumbnailUrl = fileUrl[1],
                Duration = 30
            };
            // Receivers of "VideoTaken" get the whole model, not a bare path as with "ImageTaken".
            MessagingCenter.Send((App)Application.Current, "VideoTaken", photoVideoModel);
        }

        /// <summary>
        /// Seller-side upload handler. It checks connectivity, login, a saved property and
        /// CanUploadMedia in that order, reads the bytes of new media, uploads them, deletes blobs
        /// the user removed, then saves the merged URL lists for the property. It ends on a
        /// confirmation page or a failure page. Any exception goes to the outer catch, which logs
        /// it and hides the loading dialog.
        /// </summary>
        public static async void TapOnUploadSelectedBtn()
        {
            try
            {
                if (!IsInternetAvailable())
                    return;
                if (!Settings.IsLoggedIn)
                {
                    NonRenneZoUserMsg();
                    return;
                }
                // The property is chosen by precedence: the stored PropertyDetail, then a searched
                // property if one is set, then the agent's property when the acting role is AGENT.
                // The last rule wins even over a search.
                var propertyDetail = Settings.PropertyDetail;
                if (Settings.PropertyDetailSearch != null)
                    propertyDetail = Settings.PropertyDetailSearch;
                if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                    propertyDetail = Settings.PropertyDetail_Agent;
                var propertyId = propertyDetail?.PropertyId;
                var listingId = propertyDetail?.ListingId;

                // Without a property id there is nothing to attach media to, so the user is asked
                // to save the property first and the method stops.
                if (propertyId == null)
                {
                    await NullblePropertyMsg();
                    return;
                }

                // CanUploadMedia shows its own alerts. A false result only ends the handler.
                if (!await CanUploadMedia())
                    return;
                // The save starts from the previously saved set, so existing URLs are kept and new
                // ones are added to them. A missing set begins empty.
                var photosAndVideos = Settings.PhotosAndVideos == null
                    ? new PhotosAndVideos()
                    : Settings.PhotosAndVideos;

                BlobStorage blobStorage = new BlobStorage();
                var photoUrls = new List<string>();
                // photoUrls and videoUrls refer to the same list objects held by photosAndVideos,
                // so edits below change those lists directly.
                if (photosAndVideos.PhotoUrls != null)
                    photoUrls = photosAndVideos.PhotoUrls;
                var videoUrls = new List<VideoDetails>();
                if (photosAndVideos.VideoUrls != null)
                    videoUrls = photosAndVideos.VideoUrls;
                // The loading dialog stays up through all uploads, deletions and the save.
                UserDialogs.Instance.ShowLoading(null, null);
                Dictionary<string, byte[]> dicPhotoBytes = new Dictionary<string, byte[]>();
                Dictionary<string, byte[]> dicVideoBytes = new Dictionary<string, byte[]>();
                Dictionary<string, byte[]> dicVideoThumbBytes = new Dictionary<string, byte[]>();
                // Items flagged IsFromServer are already in storage and are skipped. Only media
                // picked or captured on the device is read and uploaded.
                foreach (var item in Settings.SelectedPhotoVideoModel.Where(x => x.IsFromServer == false))
                {
                    if (item.FileType == FileType.Photo)
                    {
                        byte[] bytesImageArray = null;
                        // For photos, ThumbnailUrl holds the image location. An http(s) address is
                        // downloaded, and anything else is read as a local file path.
                        if (item.ThumbnailUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        {
                            bytesImageArray = await DependencyService.Get<ICommonUtils>()
                                .UrlToByteArray(item.ThumbnailUrl);
                        }
                        else
                            bytesImageArray = DependencyService.Get<IImageResizer>()
                                .ReadAllBytes(item.ThumbnailUrl);
                        // Only non-null bytes are resized, with 600 and 600 passed to the resizer.
                        // A null array is still added below under its blob name.
                        if (bytesImageArray != null)
                            bytesImageArray = await DependencyService.Get<IImageResizer>()
                                .ResizeImage(bytesImageArray, 600, 600);
                        // Blob names are built from the current UtcNow tick count. Two entries
                        // built within the same tick would share a key, and Dictionary.Add would
                        // throw into the outer catch.
                        dicPhotoBytes.Add(
                            "photos/rennezo" + DateTime.UtcNow.Ticks + ".jpg",
                            bytesImageArray);
                    }
                    else if (item.FileType == FileType.Video)
                    {
                        byte[] bytesImageArray = null;
                        if (item.VideoUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        {
                            bytesImageArray = await DependencyService.Get<ICommonUtils>()
                                .UrlToByteArray(item.VideoUrl);
                        }
                        else
                        {
                            // On iOS the video bytes may already be held on the model. The file is
                            // read only when that data is missing or on other platforms.
                            if (Device.OS == TargetPlatform.iOS)
                                bytesImageArray = item.iOSVideoData;
                            if (bytesImageArray == null)
                                bytesImageArray = DependencyService.Get<IImageResizer>()
                                    .ReadAllBytes(item.VideoUrl);
                        }
                        byte[] thumbnailBytesImageArray;
                        if (item.ThumbnailUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        {
                            thumbnailBytesImageArray =
                                await DependencyService.Get<ICommonUtils>()
                                    .UrlToByteArray(item.ThumbnailUrl);
                        }
                        else
                            thumbnailBytesImageArray =
                                DependencyService.Get<IImageResizer>()
                                    .ReadAllBytes(item.ThumbnailUrl);
                        if (thumbnailBytesImageArray != null)
                            thumbnailBytesImageArray =
                                await DependencyService.Get<IImageResizer>()
                                    .ResizeImage(thumbnailBytesImageArray, 600, 600);
                        // Video and thumbnail go into separate dictionaries, so sharing a tick
                        // value between them causes no key clash. The two uploads below pair them
                        // by position.
                        dicVideoBytes.Add("videos/rennezo" + DateTime.UtcNow.Ticks + ".mp4",
                            bytesImageArray);
                        dicVideoThumbBytes.Add(
                            "videos/rennezo" + DateTime.UtcNow.Ticks + ".jpg",
                            thumbnailBytesImageArray);
                        bytesImageArray = null;
                    }
                }

                // All new photos go up in one batch call, and the returned URLs are appended to
                // the saved list.
                if (dicPhotoBytes != null && dicPhotoBytes.Count > 0)
                {
                    var fileUrl = await blobStorage.UploadListOfImagesToBlob(
                        dicPhotoBytes, Configuration.CONTAINER_PHOTOSVIDEOS);
                    if (!photoUrls.Any(p => p.Equals(fileUrl)))
                        photoUrls.AddRange(fileUrl);
                }

                if (dicVideoBytes != null && dicVideoBytes.Count > 0)
                {
                    try
                    {
                        // Videos and thumbnails upload as two batches. Entry i of each result is
                        // paired into one VideoDetails, which relies on both lists coming back in
                        // the order the dictionaries were filled.
                        var filevideoUrl = await blobStorage.UploadListOfImagesToBlob(
                            dicVideoBytes, Configuration.CONTAINER_PHOTOSVIDEOS);
                        var fileUrlThumbnail = await blobStorage.UploadListOfImagesToBlob(
                            dicVideoThumbBytes, Configuration.CONTAINER_PHOTOSVIDEOS);
                        if (!videoUrls.Any(p => p.VideoUrl.Equals(filevideoUrl)))
                        {
                            for (int i = 0; i < filevideoUrl.Count; i++)
                                videoUrls.Add(new VideoDetails
                                {
                                    VideoUrl = filevideoUrl[i],
                                    ThumbnailUrl = fileUrlThumbnail[i]
                                });
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed video upload is logged and skipped. The save still goes ahead
                        // with the photo changes and the old video list.
                        ex.LogException();
                    }
                }

                // Deletions are handled after uploads, so a removed item and a new one in the same
                // session are both applied before saving.
                if (Settings.DeletedPhotoVideoModel.Count() > 0)
                {
                    var filePath = "";
                    foreach (var item in Settings.DeletedPhotoVideoModel)
                    {
                        if (item.FileType == FileType.Video)
                        {
                            // The blob name is the URL minus FileStorageUrl, the container name
                            // and one separator character. Example:
                            // "<base><container>/videos/rennezo123.mp4" becomes
                            // "videos/rennezo123.mp4". A URL without that prefix fails here and
                            // drops into the outer catch.
                            filePath = item.VideoUrl.Substring(
                                (Configuration.FileStorageUrl + Configuration.CONTAINER_PHOTOSVIDEOS)
                                .Length + 1);
                            var filePath1 =
                                item.ThumbnailUrl.Substring(
                                    (Configuration.FileStorageUrl +
                                     Configuration.CONTAINER_PHOTOSVIDEOS).Length + 1);
                            await blobStorage.DeleteAsync(
                                filePath, Configuration.CONTAINER_PHOTOSVIDEOS);
                            await blobStorage.DeleteAsync(
                                filePath1, Configuration.CONTAINER_PHOTOSVIDEOS);
                            // The saved video entry is found by its thumbnail URL. When none
                            // matches, Remove is handed null and the list is left as it was.
                            var data = videoUrls.FirstOrDefault(c => c.ThumbnailUrl.Equals(item.ThumbnailUrl));
                            videoUrls.Remove(data);
                        }
                        else
                        {
                            var filePath1 =
                                item.ThumbnailUrl.Substring(
                                    (Configuration.FileStorageUrl +
                                     Configuration.CONTAINER_PHOTOSVIDEOS).Length + 1);
                            await blobStorage.DeleteAsync(
                                filePath1, Configuration.CONTAINER_PHOTOSVIDEOS);
                            // For photos the stored URL is ThumbnailUrl, so that string is both
                            // the blob to delete and the list entry to remove.
                            photoUrls.Remove(item.ThumbnailUrl);
                        }
                    }
                }

                // The merged lists and the chosen property and listing ids are written back before
                // saving. Role and activity fields are added only when an acting-role model
                // exists.
                photosAndVideos.PhotoUrls = photoUrls;
                photosAndVideos.VideoUrls = videoUrls;
                photosAndVideos.PropertyId = propertyId;
                photosAndVideos.ListingId = listingId;
                if (Settings.ActivityByRoleModel != null)
                {
                    photosAndVideos.OwnerId = Settings.ActivityByRoleModel.OwnerId;
                    photosAndVideos.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                    photosAndVideos.ActivityByRole =
                        Settings.ActivityByRoleModel.ActivityByRole.ToString();
                    photosAndVideos.ActivityDate = DateTime.UtcNow;
                }

                // UploadedDate is the UTC time turned into a string with the current culture's
                // default format.
                photosAndVideos.UploadedDate = DateTime.UtcNow.ToString();

                // The mock service is used when no IPreListingServices implementation is
                // registered with DependencyService.
                var value = await (DependencyService.Get<IPreListingServices>() ??
                                       new MockPreListingServices()).SavePhotosVideos(photosAndVideos);

                // A non-empty reply counts as success. The photo and video counts for the
                // confirmation page are read from Settings.PhotosAndVideos, not from the local
                // object.
                if (!string.IsNullOrEmpty(value))
                {
                    var videoCount = Settings.PhotosAndVideos.VideoUrls.Count;
                    var photoCount = Settings.PhotosAndVideos.PhotoUrls.Count;
                    // Clearing the selection and deletion lists only on success means a failed
                    // save leaves them in place, so the user can press upload again.
                    Settings.SelectedPhotoVideoModel.Clear();
                    Settings.DeletedPhotoVideoModel.Clear();
                    Settings.IsImageUploaded = true;
                    await Application.Current.MainPage.Navigation.PushAsync(
                        new UploadConfirmationPage(
                            LocalizationResources.uploadPhotoConfirmMsg,
                            LocalizationResources.uploadPhotoConfirmDesc, true, photoCount, videoCount));
                }
                else
                {
                    // An empty reply leads to the generic failure page. The selections are left
                    // untouched.
                    await Application.Current.MainPage.Navigation.PushAsync(
                        new ConfirmationPage(
                            LocalizationResources.FailureMessage,
                            LocalizationResources.FailureMessageDesc, false, false));
                }
            }
            catch (Exception ex)
            {
                // The loading dialog is hidden only on this exception path.
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Uploads each FileBlock in parallel and adds every resulting URL to
        /// photosAndVideos.PhotoUrls, video files included.
        /// </summary>
        public void UploadBlockBlobsInParallel(PhotosAndVideos photosAndVideos,
            List<FileBlock> fileBlobNameMapperList)
        {
            var blobStorage = new BlobStorage();
            System.Threading.Tasks.Parallel.ForEach(fileBlobNameMapperList, file =>
            {
                // Each parallel worker blocks on its own upload task through .Result, so the
                // method returns only after every upload has finished or thrown. A thrown upload
                // surfaces as an AggregateException from Parallel.ForEach.
                var fileUrl = blobStorage.UploadBlockBlobInternal(
                    file.Content, Configuration.CONTAINER_PHOTOSVIDEOS, file.FileName).Result;
                // The lock on the shared photosAndVideos object serializes list creation and
                // appends, which List<T> needs when called from several threads. Duplicates are
                // filtered with a lowercase comparison, so URLs that differ only in case are
                // stored once.
                lock (photosAndVideos)
                {
                    if (photosAndVideos.PhotoUrls == null)
                        photosAndVideos.PhotoUrls = new List<string> { fileUrl };
                    else if (!photosAndVideos.PhotoUrls.Any(i => i.ToLower().Equals(fileUrl.ToLower())))
                        photosAndVideos.PhotoUrls.Add(fileUrl);
                }
            });
        }

        /// <summary>
        /// Android checks the Storage permission and every other platform checks Photos. The same
        /// choice is repeated for the request so that the check and the request match.
        /// </summary>
        public static async void OpenGalleryWithRequestPermission()
        {
            MessagingCenter.Send((App)Application.Current, "HideSlideMenu", false);
            var permissionStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Device.RuntimePlatform == "Android" ? Plugin.Permissions.Abstractions.Permission.Storage : Plugin.Permissions.Abstractions.Permission.Photos);
            if (permissionStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                permissionStatus = await CheckPermissions(Device.RuntimePlatform == "Android" ? Plugin.Permissions.Abstractions.Permission.Storage : Plugin.Permissions.Abstractions.Permission.Photos);
            }
            // The gallery opens only after permission ends in Granted. How the chosen media comes
            // back is left to the platform IMediaService.
            if (permissionStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                await DependencyService.Get<IMediaService>().OpenGallery();
        }

        /// <summary>
        /// Same flow as OpenGalleryWithRequestPermission, with the same permission choice, but it
        /// opens the video gallery.
        /// </summary>
        public static async void OpenVideoGalleryWithRequestPermission()
        {
            MessagingCenter.Send((App)Application.Current, "HideSlideMenu", false);
            var permissionStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Device.RuntimePlatform == "Android" ? Plugin.Permissions.Abstractions.Permission.Storage : Plugin.Permissions.Abstractions.Permission.Photos);
            if (permissionStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                permissionStatus = await CheckPermissions(Device.RuntimePlatform == "Android" ? Plugin.Permissions.Abstractions.Permission.Storage : Plugin.Permissions.Abstractions.Permission.Photos);
            }
            if (permissionStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                await DependencyService.Get<IMediaService>().OpenVideoGallery();
        }

        public static bool IsValidMobileNumber(string Number)
        {
            // Accepts an optional "+1"/"+12" or "1" prefix, an area code whose first digit is 2–9
            // and which is not x11, then 3 and 4 digits, each group optionally split by a space,
            // dot or dash. For example "415.555.0123" passes and "211-555-1234" fails on the x11
            // rule.
            Regex regex = new Regex("^((\\+\\d{1,2}|1)[\\s.-]?)?\\(?[2-9](?!11)\\d{2}\\)?[\\s.-]?\\d{3}[\\s.-]?\\d{4}$");
            // On top of the pattern, the raw length must be from 9 to 15 characters. A null Number
            // throws from IsMatch.
            return regex.IsMatch(Number) && Number.Length < 16 && Number.Length > 8;
        }

        /// <summary>
        /// Strips every non-digit, then formats the digits as a number. For example "(555)
        /// 123-4567" becomes "5551234567" and then "555-123-4567", and exactly seven digits use the
        /// "###-####" form.
        /// </summary>
        public static string FormatPhoneNumber(string phoneNum, string phoneFormat = "###-###-####")
        {
            if (string.IsNullOrEmpty(phoneNum))
                return "";
            Regex regEx = new Regex("[^\\d]");
            phoneNum = regEx.Replace(phoneNum, "");

            // Going through Int64 drops leading zeros: "0123456789" is formatted from 123456789 as
            // "12-345-6789". More than about 19 digits overflows Int64 and throws. Input with no
            // digits comes back as "".
            if (phoneNum.Length > 0)
                phoneNum = phoneNum.Length == 7 ? Convert.ToInt64(phoneNum).ToString("###-####") : Convert.ToInt64(phoneNum).ToString(phoneFormat);
            return phoneNum;
        }

        /// <summary>
        /// Keeps digits only, dropping separators and the decimal point too. For example
        /// "$1,250.00" becomes "125000", and null or empty gives "".
        /// </summary>
        public static string GetDigits(string price)
        {
            if (string.IsNullOrEmpty(price))
                return "";
            var regEx = new Regex("[^\\d]");
            price = regEx.Replace(price, "");
            return price;
        }

        /// <summary>
        /// Picks one photo from the library and sends its path as "ImageTaken". Unlike the camera
        /// and gallery helpers, it sends no "HideSlideMenu" message and requests no permission.
        /// </summary>
        public static async void PickImage()
        {

            await Plugin.Media.CrossMedia.Current.Initialize();
            if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert(LocalizationResources.photoNotSupported, LocalizationResources.photoPermissionNotGranted, LocalizationResources.ok);
                return;
            }
            var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();
            if (file == null)
                return;

            MessagingCenter.Send((App)Application.Current, "ImageTaken", file.Path);
        }

        /// <summary>
        /// Checks the current role's media selection before an upload and returns false after
        /// showing alerts when it fails. Several alerts can appear in a row, since each check runs
        /// on its own, but the three limit checks at the end form an else-if chain, so at most one
        /// of them fires.
        /// </summary>
        public static async Task<bool> CanUploadMedia()
        {
            var videoAboveMaxDurationLimitCount = 0;
            var videoCount = 0;
            var photoCount = 0;
            var deletedPhotos = 0;

            // For roles other than SELLER and VENDOR every count stays 0. Those roles always
            // get the "select at least one" alert and a false result.
            if (Settings.SelectedRole == Roles.SELLER)
            {
                videoAboveMaxDurationLimitCount = Settings.SelectedPhotoVideoModel.Count(x =>
                    x.IsFromServer == false && x.Duration > 30);
                videoCount = Settings.SelectedPhotoVideoModel.Count(x => x.FileType == FileType.Video);
                photoCount = Settings.SelectedPhotoVideoModel.Count(x => x.FileType == FileType.Photo);
                deletedPhotos = Settings.DeletedPhotoVideoModel.Count;
            }
            else if (Settings.SelectedRole == Roles.VENDOR)
            {
                videoAboveMaxDurationLimitCount = Settings.VendorSelectedPhotoVideoModel.Count(x =>
                    x.IsFromServer == false && x.Duration > 30);
                videoCount = Settings.VendorSelectedPhotoVideoModel.Count(x => x.FileType == FileType.Video);
                photoCount = Settings.VendorSelectedPhotoVideoModel.Count(x => x.FileType == FileType.Photo);
                deletedPhotos = Settings.VendorDeletedPhotoVideoModel.Count;
            }

            var isValid = true;

            // This alert fires when the selection is empty. The later checks still run on the zero
            // counts.
            if (videoCount == 0 && photoCount == 0)
            {
                await UserDialogs.Instance.AlertAsync(
                    "Please, select atleast one photo (or) video", "Warning", "OK");
                isValid = false;
            }

            // When nothing was deleted and both counts equal the saved set's counts, nothing new
            // was chosen. For example, 3 saved photos and 1 saved video with that same selection
            // and no deletions gives this alert. If a saved set exists but its URL list is null,
            // the .Count access throws to the caller.
            if (Settings.SelectedRole == Roles.SELLER)
            {
                if (Settings.PhotosAndVideos != null && deletedPhotos == 0 &&
                    photoCount == Settings.PhotosAndVideos.PhotoUrls.Count &&
                    videoCount == Settings.PhotosAndVideos.VideoUrls.Count)
                {
                    await UserDialogs.Instance.AlertAsync(
                        "Selected media already uploaded" + " / " + "No new media selected. Please select additional media", "", "OK");
                    isValid = false;
                }
            }
            else if (Settings.SelectedRole == Roles.VENDOR)
            {
                if (Settings.VendorPhotosAndVideos != null && deletedPhotos == 0 &&
                    photoCount == Settings.VendorPhotosAndVideos.PhotoUrls.Count &&
                    videoCount == Settings.VendorPhotosAndVideos.VideoUrls.Count)
                {
                    await UserDialogs.Instance.AlertAsync(
                        "Selected media already uploaded" + " / " + "No new media selected. Please select additional media", "", "OK");
                    isValid = false;
                }

            }

            // The limits are videos no longer than 30 seconds, at most 5 videos and at most 30
            // photos, checked in that order, so only the first one broken is reported.
            if (videoAboveMaxDurationLimitCount > 0)
            {
                await UserDialogs.Instance.AlertAsync(
                    $"Please, select video duration upto{30} seconds.",
                    "Warning", "OK");
                isValid = false;
            }
            else if (videoCount > 5)
            {
                await UserDialogs.Instance.AlertAsync(
                    $"Please, select Max {5} Videos.",
                    "Warning", "OK");
                isValid = false;
            }
            else if (photoCount > 30)
            {
                await UserDialogs.Instance.AlertAsync(
                    $"Please, select Max {30} Photos.",
                    "Warning", "OK");
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Tries to go back to the first page of the given type on the current navigation stack. A
        /// type that is not found, or any exception along the way, replaces MainPage with a new
        /// navigation root on PreRegistrationPage.
        /// </summary>
        public static async Task GoToPage(Type pageType)
        {
            try
            {
                var iNavigation = Application.Current.MainPage.Navigation;
                // The stack is copied before the pop, so list indexes refer to the stack as it was
                // on entry.
                var list = iNavigation.NavigationStack.AsEnumerable().ToList();
                var indexOfToPage = list.FindIndex(x => x.GetType() == pageType);
                // The pop is not awaited, so it runs alongside the RemovePage calls that follow.
                iNavigation.PopAsync(false);

                // Counting down from the top of the snapshot, this removes every page above
                // indexOfToPage + 1. With a found index of 1 on a stack of five, indexes 4, 3 and
                // 2 are removed. With -1 the loop removes everything above the root.
                for (int i = list.Count - 1; i > indexOfToPage + 1; i--)
                {
                    iNavigation.RemovePage(list[i]);
                }

                // FindIndex gives -1 when no page on the stack has the requested type, and then
                // the whole navigation is reset.
                if(indexOfToPage == -1)
                {
                    Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
                }
            }
            catch (Exception)
            {
                Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
            }
        }

        /// <summary>
        /// Picks the dashboard type as the second page on the stack, or the root when it is the
        /// only page, and goes back to it through GoToPage. An empty stack throws at pages[0] and
        /// falls to the reset in the catch.
        /// </summary>
        public static async Task GoToRoleRespectiveDashBoard()
        {
            try
            {
                var pages = Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().ToList();
                Type indexOfToPage = pages[0].GetType();
                if (pages.Count > 1)
                    indexOfToPage = pages[1].GetType();
                await GoToPage(indexOfToPage);
            }
            catch (Exception ex)
            {
                ex.LogException();
                Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
            }
        }

        /// <summary>
        /// Inserts pageToPush just below the top page, so it becomes visible when popCurrent pops
        /// the top without animation. If insertion fails, the page is pushed normally instead.
        /// </summary>
        public static async Task InsertPageBefore(Page pageToPush, bool popCurrent)
        {
            try
            {
                var iNavigation = Application.Current.MainPage.Navigation;
                var list = iNavigation.NavigationStack.AsEnumerable().ToList();
                iNavigation.InsertPageBefore(pageToPush, list.Last());
                if (popCurrent)
                    await iNavigation.PopAsync(false);
            }
            catch (Exception ex)
            {
                ex.LogException();
                await Application.Current.MainPage.Navigation.PushAsync(pageToPush);
            }
        }

        /// <summary>
        /// Reports expired only when an expiry time is set and lies at or before the local
        /// DateTime.Now. No stored expiry counts as not expired.
        /// </summary>
        public static bool IsRefreshTokenExpired()
        {
            var isExpired = true;
            if (Configuration.TokenExpires.HasValue && Configuration.TokenExpires <= DateTime.Now)
            {
                isExpired = true;
            }
            else
                isExpired = false;
            return isExpired;
        }

        public static async Task<bool> RefreshToken()
        {
            try
            {
               
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds "?" and the current tick count to http(s) URLs, so each call yields a new address
        /// and anything cached under the old URL is not reused. Other strings, null included, come
        /// back unchanged.
        /// </summary>
        public static string ValidateURL(string url)
        {
            if (!string.IsNullOrEmpty(url) && url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                url = url + "?" + DateTime.UtcNow.Ticks;
            return url;
        }

        /// <summary>
        /// A path stored relative to the CDN, with Configuration.CdnBaseUrl put in front; a path
        /// that already starts with it comes back unchanged.
        /// </summary>
        public static string CdnUrl(string path)
        {
            if ((path ?? string.Empty).StartsWith(Configuration.CdnBaseUrl ?? string.Empty, StringComparison.Ordinal))
                return path;
            return Configuration.CdnBaseUrl + path;
        }

        /// <summary>
        /// Builds the list from a comma-separated resource in which each entry is split on '-' into
        /// Value (first part) and Key (second part). An entry without a '-' throws
        /// IndexOutOfRangeException. The list is rebuilt on every call.
        /// </summary>
        public static ObservableCollection<StateModel> StateList()
        {
            var states = new ObservableCollection<StateModel>();
            foreach (var item in LocalizationResources.StateArray.Split(','))
            {
                var items = item.Split('-');
                states.Add(new StateModel { Value = items[0], Key = items[1] });
            }
            return states;
        }

        /// <summary>
        /// Looks a state up by its Value and returns null when none matches. Each lookup rebuilds
        /// the whole list through StateList.
        /// </summary>
        public static StateModel ConvertStateModel(string value)
        {
            return StateList().FirstOrDefault(x => x.Value == value);
        }

        /// <summary>
        /// Shortens a price to K, M or B. Under .NET custom numeric formatting, each comma just
        /// before the decimal point divides by 1000. Half of the last shown digit is subtracted
        /// first, so the displayed figure is cut off rather than rounded up. For example 249,600
        /// becomes 249,100, which shows as "249K", where 249.6 would otherwise round to "250K".
        /// </summary>
        public static string FormatPriceUnit(long priceValue)
        {
            if (priceValue < 1000)
                return priceValue.ToString();      // Below 1 Thousand
            // For 1,000–9,999, two decimals show: 2,349 less 5 is 2,344, which shows as "2.34K".
            if (priceValue < 10000)
                return CultureCustomFormat("{0:#,.##}K", priceValue - 5);

            if (priceValue < 100000)
                return CultureCustomFormat("{0:#,.#}K", priceValue - 50);

            // 999,999 less 500 is 999,499, which shows as "999K" rather than rolling over to
            // "1000K".
            if (priceValue < 1000000)
                return CultureCustomFormat("{0:#,.}K", priceValue - 500);

            if (priceValue < 10000000)
                return CultureCustomFormat("{0:#,,.##}M", priceValue - 5000);

            if (priceValue < 100000000)
                return CultureCustomFormat("{0:#,,.#}M", priceValue - 50000);

            if (priceValue < 1000000000)
                return CultureCustomFormat("{0:#,,.}M", priceValue - 500000);

            // Everything from one billion up uses the B form with two decimals, after subtracting
            // 5,000,000, which is half of the 0.01 step in billions.
            return CultureCustomFormat("{0:#,,,.##}B", priceValue - 5000000);       // 1 Bil and above
        }

        public static string FormatPrice(string price, bool IsAddMoneyUnit = false)
        {
            if (string.IsNullOrEmpty(price))
                return "0";
            var value = "";
            if (price.StartsWith(LocalizationResources.moneyUnit))
            {
                value = price;
            }
            else if (price.StartsWith("%"))
            {
                value = price;
            }
            else
            {
                // "#,###" groups thousands and shows no decimals, so "1234567.8" gives "1,234,568"
                // (with "$" in front when IsAddMoneyUnit is set). Under .NET formatting a value of
                // 0 gives an empty string, because every placeholder is '#'.
                if (IsAddMoneyUnit)
                    value = CultureCustomFormat("${0:#,###}", Convert.ToDouble(price));
                else
                    value = CultureCustomFormat("{0:#,###}", Convert.ToDouble(price));
            }
            return value;
        }

        public static string FormatPricewithDots(string price)
        {
            if (string.IsNullOrEmpty(price))
                return "0";
            var value = "";
            if (price.StartsWith(LocalizationResources.moneyUnit))
            {
                value = price;
            }
            else if (price.StartsWith("%"))
            {
                value = price;
            }
            else
            {
                // Unlike FormatPrice, the pattern keeps up to two decimals and a leading zero
                // digit, so "1234.5" gives "1,234.5" and "0" gives "0".
                value = CultureCustomFormat("{0:#,###0.##}", Convert.ToDouble(price));
            }
            return value;
        }

        /// <summary>
        /// Same rules as FormatPrice without the money-unit option. It is used for non-price
        /// numbers such as square footage.
        /// </summary>
        public static string FormatOthers(string other)
        {
            if (string.IsNullOrEmpty(other))
                return "0";
            var value = "";
            if (other.StartsWith(LocalizationResources.moneyUnit))
            {
                value = other;
            }
            else if (other.StartsWith("%"))
            {
                value = other;
            }
            else
            {
                value = CultureCustomFormat("{0:#,###}", Convert.ToDouble(other));
            }
            return value;
        }

        public static DateTime FormatDate(string dateValue)
        {
            var formats = new[] { "M/d/yyyy h:mm tt", "M/d/yyyy h:mm:ss tt", "MM/dd/yyyy", "M/d/yyyy", "M/d/yyyy HH:mm tt" };
            // Tries each pattern in turn with the current culture, since the provider is null, and
            // throws FormatException when none matches. For example "3/7/2024" matches "M/d/yyyy".
            return DateTime.ParseExact(dateValue, formats, null, System.Globalization.DateTimeStyles.None);
        }

        public static string CultureCustomFormat(string format, double priceValue)
        {
            // All culture-aware number formatting in this class goes through the platform
            // ICommonUtils implementation.
            return DependencyService.Get<ICommonUtils>().CultureBaseFormat(format, priceValue);
        }

        /// <summary>
        /// Writes the new agent id into both the seller's and the agent's stored property detail.
        /// Each table is cleared and the updated record reinserted, so each holds exactly the one
        /// record, and Settings is given the same objects.
        /// </summary>
        public static void PropertyDetailsAgentInfoUpdated(string agentId)
        {
            var propgetails = SQLClient<PropertyListingDetail>.Instance.Get();
            if (propgetails != null)
            {
                propgetails.AgentId = agentId;
                Settings.PropertyDetail = propgetails;
                SQLClient<PropertyListingDetail>.Instance.DeleteAll();
                SQLClient<PropertyListingDetail>.Instance.Insert(propgetails);
            }

            var agentPropertyDetail = SQLClient<PropertyListingDetail_Agent>.Instance.Get();
            if (agentPropertyDetail != null)
            {
                agentPropertyDetail.AgentId = agentId;
                Settings.PropertyDetail_Agent = agentPropertyDetail;
                SQLClient<PropertyListingDetail_Agent>.Instance.DeleteAll();
                SQLClient<PropertyListingDetail_Agent>.Instance.Insert(agentPropertyDetail);
            }
        }

        /// <summary>
        /// Asks the user to log in. OK opens the login page, and either answer resets
        /// Configuration.PropertyDialog to 0.
        /// </summary>
        public static async Task NonRenneZoUserMsg()
        {
            if (await Application.Current.MainPage.DisplayAlert("", "Please login first to access this area", LocalizationResources.ok, LocalizationResources.cancel))
            {
                Configuration.PropertyDialog = 0;
                await Application.Current.MainPage.Navigation.PushAsync(new LoginPage(true));
            }
            else
            {
                Configuration.PropertyDialog = 0;
            }
        }

        public static async Task NullblePropertyMsg()
        {
            await Application.Current.MainPage.DisplayAlert("", "Please Save the property first.", LocalizationResources.ok);
        }

        /// <summary>
        /// OK sets Settings.IsOpenWebPage before sending the user to the web registration page
        /// built from WebAppUrl, the user id and the role's numeric value. Cancel does nothing.
        /// </summary>
        public static async Task OpenPaymentWebPage(string userId, string propId, string listingId, Roles role)
        {
            if (await Application.Current.MainPage.DisplayAlert("", "Please complete the payment processing in order to use this feature.", LocalizationResources.ok, LocalizationResources.cancel))
            {
                Settings.IsOpenWebPage = true;
                Device.OpenUri(new Uri($"{Configuration.WebAppUrl}webregister/existinguser?userId={userId}&roleId={(int)role}"));
            }
        }

        /// <summary>
        /// Same two-button pattern as NonRenneZoUserMsg, leading to MyPropertyPage on OK.
        /// </summary>
        public static async Task MyPropertyUserPage()
        {
            if (await Application.Current.MainPage.DisplayAlert("", "Please add a property to Save the details", LocalizationResources.ok, LocalizationResources.cancel))
            {
                Configuration.PropertyDialog = 0;

                await Application.Current.MainPage.Navigation.PushAsync(new MyPropertyPage());
            }
            else
            {
                Configuration.PropertyDialog = 0;
            }
        }

        public static async Task SearchPropertyMYPropPage(HomeDetailViewModel viewModel)
        {
            if (await Application.Current.MainPage.DisplayAlert("",
                "First Save the property you have recently searched / click on 'Reset to Home Address' to continue with Old one.", LocalizationResources.ok, LocalizationResources.cancel))
            {
                // OK drops the searched property, so handlers such as TapOnUploadSelectedBtn fall
                // back to the stored PropertyDetail, and reloads the home detail. Cancel returns
                // to MyPropertyPage through GoToPage.
                Settings.PropertyDetailSearch = null;
                viewModel?.GetHomeDetail();
            }
            else
            {
                await Utility.GoToPage(typeof(MyPropertyPage));
            }
        }

        /// <summary>
        /// True when the text is longer than 10 characters. A null value throws.
        /// </summary>
        public static bool IntegerLimit(string val)
        {
            if (val.Length > 10)
                return true;
            return false;
        }

        public static double mileRadiusKM(int? val)
        {
            return Convert.ToDouble(val) * 1.609;
        }

        /// <summary>
        /// A null message is replaced by an empty MessageList, so the chat page always gets an
        /// object. Navigation errors are logged and swallowed.
        /// </summary>
        public static async Task GoToUserConvertionPage(MessageList objMessage)
        {
            try
            {
                if (objMessage == null)
                    objMessage = new MessageList();
                await Application.Current.MainPage.Navigation.PushAsync(new CommunicationChatViewPage(objMessage));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Wipes the local database and resets the session, role, property and search state in
        /// Settings and Configuration. The first exception stops the remaining resets and is only
        /// logged.
        /// </summary>
        public static void ClearAllData()
        {
            try
            {
                DataBase.Instance.DeleteAllDbData();
                Settings.SelectedRole = Roles.None;
                Settings.PropertyDetail = null;
                Settings.PropertyDetailSearch = null;
                Settings.PropertyDetail_Agent = null;
                Settings.ActivityByRoleModel = null;
                Settings.SeletedAgentDetails = null;
                Settings.SeletedPropertyFilter = null;
                Settings.IdToken = null;
                Configuration.PropertyId = null;
                Configuration.ListingId = null;
                Configuration.ExternalPropertyId = null;
                Settings.IsPostLising = false;
                Settings.JwTId = string.Empty;
                Settings.LocalPropertyImage = null;
                Settings.ActiveListingData = null;
                Settings.SoldComparableData = null;
                Settings.HomeDetailPropertyListingDetail = null;
                Settings.IsImageUploaded = false;
                Settings.FirstAmericanValuation = null;
                Settings.FirstAmericanValuationSearch = null;
                Settings.SelectedDrawData = null;
                Settings.FindProfAddress = null;
                Settings.RecentSearchAddress = null;
                Settings.PropertySearchList = null;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Copies the current listing and property ids from Configuration into the stored user
        /// profile's seller details, creating them if missing. The stored profile is replaced by
        /// clearing the table and inserting it again. With no stored profile, the null access is
        /// caught and logged.
        /// </summary>
        public static void ReloadProfileData()
        {
            try
            {
                var userDetails = SQLClient<UserProfileRequest>.Instance.Get();
                if (userDetails.SellerDetails == null)
                    userDetails.SellerDetails = new SellerDetails();
                var sellerDetails = userDetails.SellerDetails;
                sellerDetails.CurrentListingId = Configuration.ListingId;
                sellerDetails.CurrentPropertyId = Configuration.PropertyId;
                userDetails.SellerDetails = sellerDetails;
                SQLClient<UserProfileRequest>.Instance.DeleteAll();
                SQLClient<UserProfileRequest>.Instance.Insert(userDetails);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Resolved on every access. The mock is used when no IDataService is registered.
        /// </summary>
        static IDataService DataService => DependencyService.Get<IDataService>() ?? new MockDataService();
        /// <summary>
        /// When no CDN base URL is known yet, the configuration settings are fetched first so that
        /// later content requests have a base. ReloadCDNLinksData runs in both branches.
        /// </summary>
        public static async void ReloadCDNData()
        {
            try
            {
                if (string.IsNullOrEmpty(Configuration.CdnBaseUrl))
                {
                    await DataService.GetConfigSettings(true);
                    ReloadCDNLinksData();
                }
                else
                {
                    ReloadCDNLinksData();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Each content type is requested only when its local table is empty, so cached rows stay
        /// until their table is cleared. The service calls are made without awaiting here.
        /// </summary>
        public static void ReloadCDNLinksData()
        {
            if (SQLClient<StaticContent>.Instance.GetAll().Count == 0)
                DataService.GetItems();
            if (SQLClient<FAQ>.Instance.GetAll().Count == 0)
                DataService.GetFAQ();
            if (SQLClient<Testimonials>.Instance.GetAll().Count == 0)
                DataService.GetTestimonial();
            if (SQLClient<HomeDetailsStaticContent>.Instance.GetAll().Count == 0)
                DataService.GetHomeDetailsItems();
            if (SQLClient<HomeServiceStaticContent>.Instance.GetAll().Count == 0)
                DataService.GetHomeServicesItems();
            if (SQLClient<UserActivityLogStaticContent>.Instance.GetAll().Count == 0)
                DataService.GetUserActivityLogMappingItems();
            if (SQLClient<AboutUsLinks>.Instance.GetAll().Count == 0)
                DataService.GetAboutUsLinks();
            if (SQLClient<EmailTemplate>.Instance.GetAll().Count == 0)
                DataService.GetExternalEmailTemplates();
        }

        /// <summary>
        /// Returns the permission's final status. Denied on iOS only shows a dialog offering
        /// Settings and makes no new request. Any other non-granted status is requested once, and a
        /// still-refused result also offers Settings. IsShowMaybeLater changes only the negative
        /// button's label to "Cancel".
        /// </summary>
        public static async Task<Plugin.Permissions.Abstractions.PermissionStatus> CheckPermissions(
            Plugin.Permissions.Abstractions.Permission permission, bool IsShowMaybeLater = false)
        {
            var permissionStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(permission);

            if (permissionStatus == Plugin.Permissions.Abstractions.PermissionStatus.Denied)
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    var title = $"{permission} Permission";
                    var question = $"To use this plugin the {permission} permission is required. Please go into Settings and turn on {permission} for the app.";
                    string positive = "Settings";
                    var negative = "Maybe Later";
                    // With no current application or main page the dialog cannot be shown, so the
                    // status is returned without prompting.
                    var task = Application.Current?.MainPage?.DisplayAlert(title, question, positive, IsShowMaybeLater ? "Cancel" : negative);
                    if (task == null)
                        return permissionStatus;
                    var result = await task;
                    if (result)
                    {
                        Plugin.Permissions.CrossPermissions.Current.OpenAppSettings();
                    }

                    return permissionStatus;
                }
            }

            if (permissionStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { permission });

                //Best practice to always check that the key exists
                if (!results.ContainsKey(permission))
                    return permissionStatus;

                permissionStatus = results[permission];
                // The status returned is the one from the request, even if the user then opens
                // Settings and grants it there.
                if (results[permission] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    permissionStatus = results[permission];
                    var title = $"{permission} Permission";
                    var question = $"To use the plugin the {permission} permission is required.";
                    var positive = "Settings";
                    var negative = "Maybe Later";

                    var task = Application.Current?.MainPage?.DisplayAlert(title, question, positive, IsShowMaybeLater ? "Cancel" : negative);
                    if (task == null)
                        return permissionStatus;

                    var result = await task;
                    if (result)
                    {
                        Plugin.Permissions.CrossPermissions.Current.OpenAppSettings();
                    }
                }
            }

            return permissionStatus;
        }

        /// <summary>
        /// Malformed addresses throw in the Uri constructor, and the error is logged and swallowed.
        /// </summary>
        public static void OpenBrowserLink(string url)
        {
            try
            {
                Device.OpenUri(new Uri(url));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Geocodes an address and returns "latitude" and "longitude". Any failure, network or
        /// parsing, returns an empty dictionary, while a reply with no results returns both keys as
        /// 0. Callers can tell the two apart by whether the keys are present.
        /// </summary>
        public static async Task<Dictionary<string, double>> GetLatLongByAddress(string address)
        {
            var dicLocation = new Dictionary<string, double>();
            try
            {
                var key = Configuration.AzureSubscriptionKey;
                var baseUrl = Configuration.AzureApiUrl;
                // The query parts are appended with '&', so Configuration.AzureApiUrl must already
                // end in a query string. Only the address is URL-escaped.
                var url =  baseUrl + "&address=" + Uri.EscapeDataString(address) + "&key=" + key;
                var client = new HttpClient();
                var content = JsonConvert.DeserializeObject<RootObject>(await (await client.GetAsync(url)).Content.ReadAsStringAsync());
                double latitude = 0, longitude = 0;
                // When several results come back, the last one's coordinates are kept.
                foreach (var r in content.results)
                {
                    latitude = r.geometry.location.lat;
                    longitude = r.geometry.location.lng;
                }
                dicLocation.Add("latitude", latitude);
                dicLocation.Add("longitude", longitude);
                return dicLocation;
            }
            catch (Exception)
            {
                return dicLocation;
            }
        }

        /// <summary>
        /// Looks up the city and state for a ZIP code. Success returns "city" and "state" keys. A
        /// service error_message gives city "failed" and the message as state unless a later
        /// matching result replaces them. Any exception returns an empty dictionary.
        /// </summary>
        public static async Task<Dictionary<string, string>> GetCityStateByZipCode(string zipCode)
        {
            var dicLocation = new Dictionary<string, string>();
            try
            {
                var key = Configuration.AzureSubscriptionKey;
                var baseUrl = Configuration.AzureApiUrl;
                // The ZIP code is inserted without escaping, unlike the address in
                // GetLatLongByAddress.
                var url =  baseUrl + "&address=" + zipCode + "&key=" + key;
                var client = new HttpClient();
                var responce = await (await client.GetAsync(url)).Content.ReadAsStringAsync();
                var content = JsonConvert.DeserializeObject<RootObject>(responce);
                string city = "";
                string state = "";
                JObject data = JObject.Parse(responce);
                if (data != null && data.SelectToken("error_message") != null)
                {
                    city = "failed";
                    state = data.SelectToken("error_message").ToString();
                }
                // Only results whose postal_code component equals the requested ZIP exactly set
                // the values. City comes from the locality component, or from
                // administrative_area_level_3 when there is none, and state is the short name of
                // administrative_area_level_1. A result without a postal_code throws and ends in
                // the empty-dictionary catch.
                foreach (var r in content.results)
                {
                    var zip = r.address_components.Where(c => c.types.Contains("locality")).FirstOrDefault();
                    var state1 = r.address_components.Where(c => c.types.Contains("administrative_area_level_1")).FirstOrDefault();
                    var zip1 = r.address_components.Where(c => c.types.Contains("postal_code")).FirstOrDefault();
                    var zip2 = r.address_components.Where(c => c.types.Contains("administrative_area_level_3")).FirstOrDefault();
                    if (zipCode == zip1.long_name)
                    {
                        if (zip == null)
                            city = zip2.long_name;
                        else
                            city = zip.long_name;
                        if (state1 != null)
                            state = state1.short_name;
                    }
                }
                dicLocation.Add("city", city);
                dicLocation.Add("state", state);
                return dicLocation;
            }
            catch (Exception)
            {
                return dicLocation;
            }
        }

        /// <summary>
        /// Offline is reported to the user with an alert as well as a false return, so callers can
        /// just stop.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            var isInternetAvailable = true;
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                isInternetAvailable = false;
                UserDialogs.Instance.Alert(LocalizationResources.noInternet, LocalizationResources.FailureMessage, LocalizationResources.ok);
                return false;
            }
            return isInternetAvailable;
        }

        /// <summary>
        /// Vendor version of TapOnUploadSelectedBtn. It works on the vendor selection, deletion and
        /// saved-set settings and needs no property. It sets VendorId from the acting-role model's
        /// OwnerId and saves through IVendorService, falling back to the mock. No property, listing
        /// or uploaded-date fields are set.
        /// </summary>
        public static async void TapOnVendorUploadSelectedBtn()
        {
            try
            {

                if (!IsInternetAvailable())
                    return;
                if (!Settings.IsLoggedIn)
                {
                    NonRenneZoUserMsg();
                    return;
                }

                if (!await CanUploadMedia())
                    return;
                // Starting from the saved vendor set keeps existing URLs, as on the seller path.
                var photosAndVideos = Settings.VendorPhotosAndVideos == null
                    ? new VendorPhotosAndVideos()
                    : Settings.VendorPhotosAndVideos;

                BlobStorage blobStorage = new BlobStorage();
                var photoUrls = new List<string>();
                if (photosAndVideos.PhotoUrls != null)
                    photoUrls = photosAndVideos.PhotoUrls;
                var videoUrls = new List<VideoDetails>();
                if (photosAndVideos.VideoUrls != null)
                    videoUrls = photosAndVideos.VideoUrls;
                UserDialogs.Instance.ShowLoading(null, null);
                Dictionary<string, byte[]> dicPhotoBytes = new Dictionary<string, byte[]>();
                Dictionary<string, byte[]> dicVideoBytes = new Dictionary<string, byte[]>();
                Dictionary<string, byte[]> dicVideoThumbBytes = new Dictionary<string, byte[]>();
                // Only device-side items are read and uploaded. Server items are already stored.
                foreach (var item in Settings.VendorSelectedPhotoVideoModel.Where(x => x.IsFromServer == false))
                {
                    if (item.FileType == FileType.Photo)
                    {
                        byte[] bytesImageArray = null;
                        if (item.ThumbnailUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        {
                            bytesImageArray = await DependencyService.Get<ICommonUtils>()
                                .UrlToByteArray(item.ThumbnailUrl);
                        }
                        else
                            bytesImageArray = DependencyService.Get<IImageResizer>()
                                .ReadAllBytes(item.ThumbnailUrl);
                        if (bytesImageArray != null)
                            bytesImageArray = await DependencyService.Get<IImageResizer>()
                                .ResizeImage(bytesImageArray, 600, 600);
                        dicPhotoBytes.Add(
                            "photos/rennezo" + DateTime.UtcNow.Ticks + ".jpg",
                            bytesImageArray);
                    }
                    else if (item.FileType == FileType.Video)
                    {
                        byte[] bytesImageArray = null;
                        if (item.VideoUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        {
                            bytesImageArray = await DependencyService.Get<ICommonUtils>()
                                .UrlToByteArray(item.VideoUrl);
                        }
                        else
                        {
                            if (Device.OS == TargetPlatform.iOS)
                                bytesImageArray = item.iOSVideoData;
                            if (bytesImageArray == null)
                                bytesImageArray = DependencyService.Get<IImageResizer>()
                                    .ReadAllBytes(item.VideoUrl);
                        }
                        byte[] thumbnailBytesImageArray;
                        if (item.ThumbnailUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        {
                            thumbnailBytesImageArray =
                                await DependencyService.Get<ICommonUtils>()
                                    .UrlToByteArray(item.ThumbnailUrl);
                        }
                        else
                            thumbnailBytesImageArray =
                                DependencyService.Get<IImageResizer>()
                                    .ReadAllBytes(item.ThumbnailUrl);
                        if (thumbnailBytesImageArray != null)
                            thumbnailBytesImageArray =
                                await DependencyService.Get<IImageResizer>()
                                    .ResizeImage(thumbnailBytesImageArray, 600, 600);
                        dicVideoBytes.Add("videos/rennezo" + DateTime.UtcNow.Ticks + ".mp4",
                            bytesImageArray);
                        dicVideoThumbBytes.Add(
                            "videos/rennezo" + DateTime.UtcNow.Ticks + ".jpg",
                            thumbnailBytesImageArray);
                        bytesImageArray = null;
                    }
                }

                if (dicPhotoBytes != null && dicPhotoBytes.Count > 0)
                {
                    var fileUrl = await blobStorage.UploadListOfImagesToBlob(
                        dicPhotoBytes, Configuration.CONTAINER_PHOTOSVIDEOS);
                    if (!photoUrls.Any(p => p.Equals(fileUrl)))
                        photoUrls.AddRange(fileUrl);
                }

                if (dicVideoBytes != null && dicVideoBytes.Count > 0)
                {
                    try
                    {
                        var filevideoUrl = await blobStorage.UploadListOfImagesToBlob(
                            dicVideoBytes, Configuration.CONTAINER_PHOTOSVIDEOS);
                        var fileUrlThumbnail = await blobStorage.UploadListOfImagesToBlob(
                            dicVideoThumbBytes, Configuration.CONTAINER_PHOTOSVIDEOS);
                        if (!videoUrls.Any(p => p.VideoUrl.Equals(filevideoUrl)))
                        {
                            for (int i = 0; i < filevideoUrl.Count; i++)
                                videoUrls.Add(new VideoDetails
                                {
                                    VideoUrl = filevideoUrl[i],
                                    ThumbnailUrl = fileUrlThumbnail[i]
                                });
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                }

                if (Settings.VendorDeletedPhotoVideoModel.Count() > 0)
                {
                    var filePath = "";
                    foreach (var item in Settings.VendorDeletedPhotoVideoModel)
                    {
                        if (item.FileType == FileType.Video)
                        {
                            filePath = item.VideoUrl.Substring(
                                (Configuration.FileStorageUrl + Configuration.CONTAINER_PHOTOSVIDEOS)
                                .Length + 1);
                            var filePath1 =
                                item.ThumbnailUrl.Substring(
                                    (Configuration.FileStorageUrl +
                                     Configuration.CONTAINER_PHOTOSVIDEOS).Length + 1);
                            await blobStorage.DeleteAsync(
                                filePath, Configuration.CONTAINER_PHOTOSVIDEOS);
                            await blobStorage.DeleteAsync(
                                filePath1, Configuration.CONTAINER_PHOTOSVIDEOS);
                            var data = videoUrls.FirstOrDefault(c => c.ThumbnailUrl.Equals(item.ThumbnailUrl));
                            videoUrls.Remove(data);
                        }
                        else
                        {
                            var filePath1 =
                                item.ThumbnailUrl.Substring(
                                    (Configuration.FileStorageUrl +
                                     Configuration.CONTAINER_PHOTOSVIDEOS).Length + 1);
                            await blobStorage.DeleteAsync(
                                filePath1, Configuration.CONTAINER_PHOTOSVIDEOS);
                            photoUrls.Remove(item.ThumbnailUrl);
                        }
                    }
                }

                photosAndVideos.PhotoUrls = photoUrls;
                photosAndVideos.VideoUrls = videoUrls;
                // The role fields are filled only when an acting-role model exists. Otherwise the
                // set is saved with just the URL lists.
                if (Settings.ActivityByRoleModel != null)
                {
                    photosAndVideos.VendorId = Settings.ActivityByRoleModel.OwnerId;
                    photosAndVideos.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                    photosAndVideos.ActivityByRole =
                        Settings.ActivityByRoleModel.ActivityByRole.ToString();
                    photosAndVideos.ActivityDate = DateTime.UtcNow;
                }

                var value = await (DependencyService.Get<IVendorService>() ??
                                       new MockVendorRequestService()).SaveVendorPhotosVideos(photosAndVideos);

                if (!string.IsNullOrEmpty(value))
                {
                    // Counts come from Settings.VendorPhotosAndVideos, and the selection and
                    // deletion lists are cleared only after a non-empty reply.
                    var videoCount = Settings.VendorPhotosAndVideos.VideoUrls.Count;
                    var photoCount = Settings.VendorPhotosAndVideos.PhotoUrls.Count;
                    Settings.VendorSelectedPhotoVideoModel.Clear();
                    Settings.VendorDeletedPhotoVideoModel.Clear();
                    Settings.IsImageUploaded = true;
                    await Application.Current.MainPage.Navigation.PushAsync(
                        new UploadConfirmationPage(
                            LocalizationResources.uploadPhotoConfirmMsg,
                            LocalizationResources.uploadPhotoConfirmDesc, true, photoCount, videoCount));
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(
                        new ConfirmationPage(
                            LocalizationResources.FailureMessage,
                            LocalizationResources.FailureMessageDesc, false, false));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Maps each device contact's name, email and number into the app's list type. A null
        /// result gives an empty list. An exception part way through is logged and the contacts
        /// added so far are returned.
        /// </summary>
        public static async Task<List<ContactListItemValue>> GetContactList()
        {
            var contactList = new List<ContactListItemValue>();
            try
            {
                var result = await DependencyService.Get<IContactService>().GetContactListAsync();

                if (result != null)
                {
                    for (int i = 0; i < result.Count; i++)
                    {
                        var contact = new ContactListItemValue();
                        contact.Name = result[i].Name;
                        contact.Email = result[i].Email;
                        contact.MobileNumber = result[i].Number;
                        contactList.Add(contact);
                    }
                }
                return contactList;
            }
            catch (Exception ex)
            {
                ex.LogException();
                return contactList;
            }
        }

        /// <summary>
        /// Opens web registration with the role's numeric id and the invite code in the query
        /// string. Nothing opens when offline.
        /// </summary>
        public static void OpenJoinNowpage(Roles role, string inviteCode)
        {
            if (!IsInternetAvailable())
                return;
            Device.OpenUri(new Uri($"{Configuration.WebAppUrl}webRegister?roleid={(int)role}&inviteCode={inviteCode}"));
        }

        /// <summary>
        /// Sets Settings.IsOpenWebPage before leaving the app, then opens existing-user
        /// registration with the user id, role id and the current IdToken as authToken.
        /// </summary>
        public static async Task OpenJoinNowpageLoggedUser(string userId, Roles role)
        {
            if (!IsInternetAvailable())
                return;
            Settings.IsOpenWebPage = true;
            Device.OpenUri(new Uri($"{Configuration.WebAppUrl}webRegister/ExistingUser?userId={userId}&roleId={(int)role}&authToken=" + Settings.IdToken));
        }

        public static async Task<bool> IsSellerPaymentDone()
        {
            return true;
        }

        /// <summary>
        /// The server is asked only when a trial expiry date exists and lies before today's UTC
        /// date. With no details or an unexpired trial it returns true. For example, an expiry of
        /// yesterday triggers GetUserPayment with month and year "0".
        /// </summary>
        public static async Task<bool> IsMLMPaymentDone()
        {

            var userDetails = Settings.LoggedInUserDetails;
            if (userDetails?.MLMDetails?.TrialExpiryDate != null &&
                userDetails?.MLMDetails?.TrialExpiryDate < DateTime.UtcNow.Date)
            {
                return await GetUserPayment(Settings.LoggedInUserId,
                    PaymentRoles.DirectSalesSignUp.ToString(), "0", "0");
            }
            return true;
        }


        /// <summary>
        /// Same rule as IsMLMPaymentDone, using the vendor trial expiry and the vendor sign-up
        /// transaction type.
        /// </summary>
        public static async Task<bool> IsVendorPaymentDone()
        {

            var userDetails = Settings.LoggedInUserDetails;
            if (userDetails?.VendorDetail?.TrialExpiryDate != null &&
                userDetails?.VendorDetail?.TrialExpiryDate < DateTime.UtcNow.Date)
            {
                return await GetUserPayment(Settings.LoggedInUserId,
                    PaymentRoles.VendorSignUp.ToString(), "0", "0");
            }
            return true;
        }


        /// <summary>
        /// Same rule again, using the agent trial expiry and the agent sign-up transaction type.
        /// </summary>
        public static async Task<bool> IsAgentPaymentDone()
        {

            var userDetails = Settings.LoggedInUserDetails;
            if (userDetails?.AgentDetail?.TrialExpiryDate != null &&
                userDetails?.AgentDetail?.TrialExpiryDate < DateTime.UtcNow.Date)
            {
                return await GetUserPayment(Settings.LoggedInUserId,
                    PaymentRoles.AgentSignUp.ToString(), "0", "0");
            }
            return true;
        }

        /// <summary>
        /// Passes the user and transaction filters straight to the registered IUserService and
        /// returns its payment status.
        /// </summary>
        public static async Task<bool> GetUserPayment(
            string userId,
            string txnType,
            string txnMonth,
            string txnYear)
        {
            return await DependencyService.Get<IUserService>()
                .GetUserPaymentStatus(userId, txnType, txnMonth, txnYear);
        }

        /// <summary>
        /// The ids are compared exactly. On a mismatch an OK/Cancel alert is shown and false is
        /// returned whichever button is pressed. A null LoggedInUserId throws.
        /// </summary>
        public static async Task<bool> LoggedinWithValidUser(string userId)
        {
            if (Settings.LoggedInUserId.Equals(userId))
                return true;
            await Application.Current.MainPage.DisplayAlert("", LocalizationResources.loginWithValidUser, LocalizationResources.ok, LocalizationResources.cancel);
            return false;
        }

        /// <summary>
        /// Builds a list card from a property request. Missing photos give a placeholder image and
        /// a null MainPicUrl, and missing bed, bath and square-foot values show as "0".
        /// ExternalPropertyId, UserName and SearchResult are set to empty strings.
        /// </summary>
        public static ForSaleListItem ConvertPropertyListingDetailToForSaleListItem(PropertyDetailsRequest item)
        {
            var itemAddress= item.Address;
            var result = new ForSaleListItem();
            result.Id = item.PropertyId;
            result.PropertyId = item.PropertyId;
            result.ListingId = item.ListingId;
            result.ExternalListingId = item.ExternalListingId;
            result.ExternalPropertyId = "";
            result.Image = item.Photos!=null && item.Photos.Count>0? item.Photos[0] : "HomePlaceholder.png";
            result.PhotoUrls = item.Photos;
            result.MainPicUrl = item.Photos!=null && item.Photos.Count>0? item.Photos[0] : null;
            result.UserName = "";
            // The price is grouped by FormatPrice and prefixed with the money unit. For example
            // "250000" shows as that unit followed by "250,000".
            result.Money = item.Price!=null ? LocalizationResources.moneyUnit + FormatPrice(item.Price.ToString()) : LocalizationResources.moneyUnit + "0";
            result.Items = string.Format(LocalizationResources.carouselItemValue,(!string.IsNullOrEmpty(item?.BedRooms) ? item.BedRooms : "0"),(!string.IsNullOrEmpty(item.Baths) ? item.Baths : "0"),(!string.IsNullOrEmpty(item.FinishedSqFt) ? FormatOthers(item.FinishedSqFt) : "0"));
            result.Description = LocalizationResources.noDetailAvailable;
            result.IsFavorite = item.IsFavorite;
            // Street and optional "#apt" on the first line, then city, state and 5-digit ZIP
            // separated by commas on the second. A null Address throws here.
            result.Address = $"{itemAddress.StreetAddress}{(!string.IsNullOrEmpty(itemAddress.Apt) ? " #" + itemAddress.Apt : string.Empty)}{Environment.NewLine}{itemAddress.City},{itemAddress.StateProvince},{itemAddress.ZipCode5}";     
            // The logo flag is set whenever a listing id is present.
            result.IsRennezoLogo = item.ListingId == null ? false : true;
            // The map pin label is the shortened price from FormatPriceUnit. The price must parse
            // as an Int32, so a value with decimals or one above about 2.1 billion throws from
            // Convert.ToInt32.
            result.MapPin = new CustomPin()
            {
                Id = item.PropertyId,
                Type = PinType.Place,
                Label = !string.IsNullOrEmpty(item.Price) ? FormatPriceUnit(Convert.ToInt32(item.Price)) : "0",
                Url = LocalizationResources.mapUrl
            };
            result.SearchResult = "";
            return result;
        }

        /// <summary>
        /// Clears the stack down to its root, popping the top without animation when there is more
        /// than one page. indexOfToPage acts only as a flag: -1, the default, replaces MainPage
        /// with PreRegistrationPage and leaves the given page unshown, while any other value pushes
        /// that page onto the root.
        /// </summary>
        public static async Task GoToPage(Page page, int indexOfToPage = -1)
        {
            try
            {
                var iNavigation = Application.Current.MainPage.Navigation;
                var list = iNavigation.NavigationStack.AsEnumerable().ToList();
                if(list.Count > 1)
                    iNavigation.PopAsync(false);

                // Removes every page above the root from the snapshot, top first. The root at
                // index 0 is never removed.
                for (int i = list.Count - 1; i > 0; i--)
                {
                    iNavigation.RemovePage(list[i]);
                }

                if (indexOfToPage == -1)
                {
                    Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
                }
                else
                {
                    await iNavigation.PushAsync(page, false);
                }
            }
            catch (Exception)
            {
                Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
            }
        }

        /// <summary>
        /// Joins the date part of date with the hour and minute of time, with seconds set to zero.
        /// The result's Kind is Unspecified.
        /// </summary>
        public static DateTime CreateDateFromTime(DateTime date, DateTime time)
        {
            return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, 0);
        }

        /// <summary>
        /// Returns true for a tap that comes less than IntervelTime after the last accepted tap.
        /// Only accepted taps update _lastClickTime, so a burst of rapid taps is measured from its
        /// first tap. For example, with accepted taps at 0 and 2500, a tap at 1900 is rejected and
        /// leaves the stored time at 0.
        /// </summary>
        public static bool IsDoubleClick()
        {
            var now = DependencyService.Get<ICommonUtils>().SystemClockERealtime();
            if (now - _lastClickTime < IntervelTime)
                return true;
            _lastClickTime = now;
            return false;
        }
    }
}
