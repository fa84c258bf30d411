/*
 * Client-side calls for the pre-listing steps of a property: home inspection, signage, lockbox,
 * photographer hire, photos and videos, e-flyers and home services. Each method serializes a model
 * to JSON or builds multipart form content, sends it through the inherited PostAsync or GetAsync
 * helper to a URL taken from Configuration, and turns the reply into a bool, string, list or
 * collection. Every request sits inside the shared Acr.UserDialogs loading indicator, which is
 * hidden after the reply and again in the catch block. A thrown exception is logged and replaced
 * by a default result (false, an empty string, null or an empty list) rather than propagated.
 * Property and listing ids are read from the static Settings and Configuration state, and
 * GetPhotosVideos writes its reply back to Settings.PhotosAndVideos.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RenneZo.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class PreListingServices : BaseService,IPreListingServices
    {
        /// <summary>
        /// Icons shared by the PhotoVideoModel entries that GetPhotosVideos builds: this one marks
        /// photo entries and the next one video entries. Both are created once, when the service
        /// instance is constructed.
        /// </summary>
        ImageSource imgPhoto = ImageSource.FromFile("ic_camera.png");
        ImageSource imgVideo = ImageSource.FromFile("ic_video_play.png");

        /// <summary>
        /// Succeeds only when the server reply is a non-null, non-empty string, and the reply text
        /// itself is then dropped. An exception at any step, including serialization, gives false.
        /// </summary>
        public async Task<bool> SaveHomeInspection(HomeInspection homeInspection)
        {
            try
            {
                string json = JsonConvert.SerializeObject(homeInspection);
                UserDialogs.Instance.ShowLoading();

                var response = await PostAsync<string>(Configuration.SaveHomeInspectionUrl, json.ToString());

                UserDialogs.Instance.HideLoading();
                if (!string.IsNullOrEmpty(response))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return false;
        }
        /// <summary>
        /// Unlike SaveHomeInspection, this hands the raw reply string back to the caller. A null
        /// reply passes through as null, and an exception gives an empty string.
        /// </summary>
        public async Task<string> SaveHomeInspectionWithOwnVendor(HomeInspectionWithOwnVendor homeInspectionWithOwnVendor)
        {
            try
            {
                string json = JsonConvert.SerializeObject(homeInspectionWithOwnVendor);
                UserDialogs.Instance.ShowLoading();

                var response = await PostAsync<string>(Configuration.SaveHomeInspectionOwnVendorUrl, json.ToString());

                UserDialogs.Instance.HideLoading();
                return response;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return string.Empty;
        }
        /// <summary>
        /// Uses the same non-empty-reply test as SaveHomeInspection, with the serialized Signage
        /// posted to the signage URL.
        /// </summary>
        public async Task<bool> SaveSignage(Signage signage)
        {
            try
            {
                string json = JsonConvert.SerializeObject(signage);
                UserDialogs.Instance.ShowLoading();

                var response = await PostAsync<string>(Configuration.SaveSignageUrl, json.ToString());

                UserDialogs.Instance.HideLoading();
                if (!string.IsNullOrEmpty(response))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return false;
        }
        /// <summary>
        /// Uses the same non-empty-reply test as SaveHomeInspection, with the serialized LockBox
        /// posted to the lockbox URL.
        /// </summary>
        public async Task<bool> SaveLockbox(LockBox lockBox)
        {
            try
            {
                string json = JsonConvert.SerializeObject(lockBox);
                UserDialogs.Instance.ShowLoading();

                var response = await PostAsync<string>(Configuration.SaveLockboxUrl, json.ToString());

                UserDialogs.Instance.HideLoading();
                if (!string.IsNullOrEmpty(response))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return false;
        }
        /// <summary>
        /// Builds a PhotosAndVideosParams record for the hire request. The flag is copied into
        /// IsSelfPosting, HireDate is the current UTC time as text, and the upload fields go out
        /// blank: empty strings and null URL lists.
        /// </summary>
        public async Task<string> SaveHirePhotographer(bool isHiredPhotographer)
        {
            try
            {
                var photosAndVideosModel = new PhotosAndVideosParams();
                photosAndVideosModel.IsSelfPosting = isHiredPhotographer ? true : false;
                photosAndVideosModel.HireDate = DateTime.UtcNow.ToString();
                photosAndVideosModel.UploadedDate = "";
                photosAndVideosModel.PhotoUrls = null;
                photosAndVideosModel.VideoUrls = null;
                photosAndVideosModel.PartitionKey = "";

                // Agents take the property and listing ids from the role model in Settings. Every
                // other role uses the ids held in Configuration, the ones that
                // PropertyDetailsService stores there when it loads a property.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                {
                    photosAndVideosModel.PropertyId = Settings.ActivityByRoleModel.PropertyId;
                    photosAndVideosModel.ListingId = Settings.ActivityByRoleModel.ListingId;
                }
                else
                {
                    photosAndVideosModel.PropertyId = Configuration.PropertyId;
                    photosAndVideosModel.ListingId = Configuration.ListingId;
                }
                // Owner, acting id and role always come from the role model, whichever branch
                // supplied the property and listing ids.
                photosAndVideosModel.OwnerId = Settings.ActivityByRoleModel.OwnerId;
                photosAndVideosModel.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                photosAndVideosModel.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                photosAndVideosModel.ActivityDate = DateTime.UtcNow;


                string json = JsonConvert.SerializeObject(photosAndVideosModel);
                UserDialogs.Instance.ShowLoading();

                // The reply string is returned to the caller unchanged, and an exception gives an
                // empty string instead.
                var tagswithaddresses = await PostAsync<string>(Configuration.SaveHirePhotographerUrl, json.ToString());

                UserDialogs.Instance.HideLoading();
                return tagswithaddresses;

            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return string.Empty;
        }
        /// <summary>
        /// This overload posts ready-made multipart content. Unlike the JSON save methods above, it
        /// counts any non-null reply as success, even an empty string.
        /// </summary>
        public async Task<bool> SavePhotosVideos(MultipartFormDataContent multipart)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var response = await PostAsync<string>(Configuration.SavePhotosVideosobjectUrl, multipart);
                UserDialogs.Instance.HideLoading();

                if (response != null)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return false;
        }
        /// <summary>
        /// Never returns null: an exception or a null reply gives an empty list. The listing id is
        /// not a parameter; it is read from Configuration.ListingId, so it belongs to whichever
        /// property was made current last.
        /// </summary>
        public async Task<List<PhotoVideoModel>> GetPhotosVideos(string ownerId, string propertyId)
        {
            var lstPhotoVideoModel = new List<PhotoVideoModel>();
            try
            {
                UserDialogs.Instance.ShowLoading();
                var response = await GetAsync<PhotosAndVideos>(Configuration.GetPhotosVideosUrl + "?ownerId=" + ownerId
                    + "&propertyId=" + propertyId+ "&listingId=" +Configuration.ListingId);

                // The reply is stored before the null test, so a null reply also overwrites
                // Settings.PhotosAndVideos with null.
                Settings.PhotosAndVideos = response;

                UserDialogs.Instance.HideLoading();

                if (response != null)
                {
                    // Each entry starts selected. Photos use their URL as the thumbnail and get
                    // the camera icon, and every photo is added before any video.
                    foreach (var url in response.PhotoUrls)
                    {
                        lstPhotoVideoModel.Add(new PhotoVideoModel
                        {
                            FileType = FileType.Photo,
                            ThumbnailUrl = url,
                            PhotoOrVideo = imgPhoto,
                            IsSelected = true
                        });
                    }
                    // Videos carry separate video and thumbnail URLs and get the play icon. For
                    // example, a reply with two photos and one video yields three entries in the
                    // order photo, photo, video.
                    foreach (var urls in response.VideoUrls)
                    {
                        lstPhotoVideoModel.Add(new PhotoVideoModel
                        {
                            FileType = FileType.Video,
                            VideoUrl = urls.VideoUrl,
                            ThumbnailUrl = urls.ThumbnailUrl,
                            PhotoOrVideo = imgVideo,
                            IsSelected = true
                        });
                    }
                    return lstPhotoVideoModel;
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return lstPhotoVideoModel;
        }
        /// <summary>
        /// Uploads the template bytes as the form file "file", together with a property id and the
        /// given eFlyer id. Returns the server reply, or null when an exception occurs; the other
        /// string-returning methods here return an empty string in that case.
        /// </summary>
        public async Task<string> SaveEFlyerTemplate(byte[] templateFile,string eFlyerId)
        {
            try
            {
                MultipartFormDataContent multipart = new MultipartFormDataContent();
                ByteArrayContent content = new ByteArrayContent(templateFile);
                // Tick count gives each upload its own file name, for example
                // "rennezo638000000000000000.jpg".
                multipart.Add(content, "file", "rennezo" + DateTime.UtcNow.Ticks + ".jpg");
                // The property id is read from Configuration rather than passed in, so it reflects
                // whichever property was last loaded into Configuration.
                multipart.Add(new StringContent(Configuration.PropertyId), "propertyId");
                multipart.Add(new StringContent(eFlyerId), "eFlyerId");

                UserDialogs.Instance.ShowLoading();
                var response = await PostAsync<string>(Configuration.SaveEFlyerTemplateUrl, multipart);
                UserDialogs.Instance.HideLoading();
                return response;
            }
            catch(Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return null;
        }
        /// <summary>
        /// Posts the serialized request and returns the reply text as is. An exception gives an
        /// empty string.
        /// </summary>
        public async Task<string> SaveEFlyerDetails(EFlyerRequest eFlyerRequest)
        {
            try
            {
                string json = JsonConvert.SerializeObject(eFlyerRequest);
                UserDialogs.Instance.ShowLoading();
                var response = await PostAsync<string>(Configuration.SaveEFlyerDetailsobjectUrl, json);
                UserDialogs.Instance.HideLoading();

                return response;
            }
            catch(Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns null, not an empty collection, when the request throws or the reply is null, so
        /// callers have to handle null.
        /// </summary>
        public async Task<ObservableCollection<EFlyerRequest>> GetEFlyerDetails(string listingId,string propertyId)
        {
            ObservableCollection<EFlyerRequest> lstEFlyers = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                var response = await GetAsync<ObservableCollection<EFlyerRequest>>(Configuration.GetEFlyersUrl + "?listingId=" + listingId
                    + "&propertyId=" + propertyId);
                UserDialogs.Instance.HideLoading();

                if (response != null)
                {
                    lstEFlyers = response;
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return lstEFlyers;
        }
        /// <summary>
        /// Sends form fields rather than JSON. A null or empty EFlyerId or PropertyId is sent as an
        /// empty field, so both parts are always present in the request.
        /// </summary>
        public async Task<string> SendEmailEFlyer(EFlyerInputParams eFlyerInputParams)
        {
            try
            {
                MultipartFormDataContent multipart = new MultipartFormDataContent();
                multipart.Add(new StringContent(string.IsNullOrEmpty(eFlyerInputParams.EFlyerId) ? String.Empty : eFlyerInputParams.EFlyerId), "eFlyerId");
                multipart.Add(new StringContent(string.IsNullOrEmpty(eFlyerInputParams.PropertyId) ? String.Empty : eFlyerInputParams.PropertyId), "propertyId");
                
                // Each recipient becomes its own part under the same name "toEmailAddress". For
                // example, two addresses produce two repeated fields. A null list sends no
                // recipient parts at all.
                if (eFlyerInputParams.ToEmailAddress != null)
                {
                    foreach (var toEmailAddress in eFlyerInputParams.ToEmailAddress)
                    {
                            multipart.Add(new StringContent(toEmailAddress), "toEmailAddress");
                    }
                }

                UserDialogs.Instance.ShowLoading();
                var response = await PostAsync<string>(Configuration.SendEmailEFlyersUrl, multipart);
                UserDialogs.Instance.HideLoading();

                return response;
            }
            catch(Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return "";
        }
        /// <summary>
        /// Merges photo URLs the caller already has with newly captured images. Existing URLs come
        /// first in their original order, then one uploaded URI per captured image. The combined
        /// array replaces Photos before the request is serialized.
        /// </summary>
        public async Task<bool> SaveHomeServices(HomeServiceRequest homeImprovementRequest)
        {
            try
            {
                var fileUrls = new List<string>();

                // One loading indicator covers every resize, every upload and the final post, and
                // HideLoading runs once at the end.
                UserDialogs.Instance.ShowLoading();

                var blobStorage = new BlobStorage();

                //For Photos
                if(homeImprovementRequest.Photos != null)
                {
                    for (int j = 0; j < homeImprovementRequest.Photos.Length; j++)
                    {
                        fileUrls.Add(homeImprovementRequest.Photos[j]);
                    }
                }
                
                //For Capture Image
                for (int i = 0; i < homeImprovementRequest.ByteFiles.Count; i++)
                {
                    // Each captured image is resized through the platform IImageResizer with 600
                    // by 600 arguments, then stored in the home-service blob container under a
                    // tick-based ".jpg" name. Steps are awaited one after another, so the URIs
                    // follow the order of ByteFiles. An exception in any step ends the save with
                    // false.
                    var imageBytes = await DependencyService.Get<IImageResizer>().ResizeImage(homeImprovementRequest.ByteFiles[i], 600f, 600f);
                    string uri = await blobStorage.UploadBlockBlobInternal(imageBytes, Configuration.CONTAINER_HOMESERVICE, "rennezo" + DateTime.UtcNow.Ticks + ".jpg");
                    fileUrls.Add(uri);
                }
                homeImprovementRequest.Photos = fileUrls.ToArray();
                // ActivityDate is stamped at send time, after all uploads have finished.
                homeImprovementRequest.ActivityDate = DateTime.UtcNow;

                var json = JsonConvert.SerializeObject(homeImprovementRequest);
                var response = await PostAsync<string>(Configuration.SaveHomeServicesUrl, json);
                UserDialogs.Instance.HideLoading();
                // Any non-null reply counts as success, including an empty string.
                if (response != null)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return false;
        }
        /// <summary>
        /// This JSON overload posts to the same URL as the multipart overload. After a non-empty
        /// reply it reloads photos and videos for the same owner and property, which refreshes
        /// Settings.PhotosAndVideos. The list that the reload returns is not used.
        /// </summary>
        public async Task<string> SavePhotosVideos(PhotosAndVideos photosAndVideos)
        {
            try
            {
                string jsonresponse = JsonConvert.SerializeObject(photosAndVideos);
                UserDialogs.Instance.ShowLoading();
                var response = await PostAsync<string>(Configuration.SavePhotosVideosobjectUrl, jsonresponse);

                if (!string.IsNullOrEmpty(response))
                {
                    // GetPhotosVideos shows and hides the loading indicator on its own, so the
                    // indicator is already hidden before the HideLoading call below runs.
                    await GetPhotosVideos(photosAndVideos.OwnerId,photosAndVideos.PropertyId);
                }

                UserDialogs.Instance.HideLoading();
                return response;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return "";
        }
    }
}
