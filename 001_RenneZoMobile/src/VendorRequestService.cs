/*
 * Makes the client-side calls for vendor features: saving a home service request together with the
 * user's own vendor, managing service requests, quotes and invoices, finding vendors near a
 * location, and reading and saving a vendor's photos and videos. Each method shows a loading
 * dialog, calls an endpoint through the PostAsync, GetAsync or GetAsyncNoAuth helpers inherited
 * from BaseService, hides the dialog and returns the response. Exceptions are caught and logged
 * through LogException, and the dialog is hidden. Callers then get a fallback value instead of an
 * exception: an empty string for the save, create and delete calls, and null for most list
 * fetches. The photo and video calls share state through Settings.VendorPhotosAndVideos, which the
 * fetch writes and the save refreshes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class VendorRequestService : BaseService, IVendorService
    {
        /// <summary>
        /// Uploads the request's new images, then posts the whole HomeServiceWithOwnVendor as JSON.
        /// Photo URLs already on the request are kept first, and the blob path of each uploaded
        /// byte file is appended after them. For example, 2 existing photos and 3 byte files are
        /// posted as 5 URLs in Photos. Returns the server response, or an empty string when the
        /// response is null or anything throws.
        /// </summary>
        public async Task<string> SaveOwnVendor(HomeServiceWithOwnVendor serviceWithOwnVendor)
        {
            try
            {
                List<string> fileUrls = new List<string>();
                UserDialogs.Instance.ShowLoading(null);
                BlobStorage blobStorage = new BlobStorage();

                HomeServiceRequest homeImprovementRequest = serviceWithOwnVendor.HomeService;
                if (homeImprovementRequest.Photos != null)
                {
                    for (int i = 0; i < homeImprovementRequest.Photos.Length; i++)
                    {
                        fileUrls.Add(homeImprovementRequest.Photos[i]);
                    }
                }

                // ByteFiles must be non-null here, unlike Photos, which is null-checked. A null
                // list throws, and the catch logs the exception and the method returns an empty
                // string.
                for (int i = 0; i < homeImprovementRequest.ByteFiles.Count; i++)
                {
                    // The platform IImageResizer is resolved through DependencyService on every
                    // iteration and asked for 600 by 600. The resized bytes, not the originals,
                    // are what get uploaded.
                    byte[] byteImage = await DependencyService.Get<IImageResizer>().ResizeImage(
                                   homeImprovementRequest.ByteFiles[i], 600, 600);
                    // Each blob name is built from the current UTC tick count. The path that
                    // UploadBlockBlobInternal returns is what gets stored on the request.
                    string uploadPath = await blobStorage.UploadBlockBlobInternal(byteImage, Configuration.CONTAINER_HOMESERVICE,
                        "rennezo" + DateTime.UtcNow.Ticks + ".jpg");

                    fileUrls.Add(uploadPath);
                }

                // Photos is replaced with the merged list before serialization, so the posted JSON
                // carries the existing and the newly uploaded URLs together.
                homeImprovementRequest.Photos = fileUrls.ToArray();
                homeImprovementRequest.ActivityDate = DateTime.UtcNow;

                string serviceJson = JsonConvert.SerializeObject(serviceWithOwnVendor);
                string response = await PostAsync<string>(Configuration.SaveHomeServicesOwnVendorObjectUrl, serviceJson);

                UserDialogs.Instance.HideLoading();
                if (response != null)
                {
                    return response;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return string.Empty;
        }

        /// <summary>
        /// Sends the same request as multipart form data instead of JSON. The images go as raw
        /// "files" parts, and every other value is a text part named after its model path, such as
        /// HomeService.Title or UserOwnVendor.Contact.Email. Either half of the wrapper may be
        /// null, and that half is then left out of the form.
        /// </summary>
        public async Task<string> SaveOwnVendor_old(HomeServiceWithOwnVendor serviceWithOwnVendor)
        {
            try
            {
                var content = new MultipartFormDataContent();
                HomeServiceRequest homeImprovementRequest = serviceWithOwnVendor.HomeService;
                if (homeImprovementRequest != null)
                {
                    for (int i = 0; i < homeImprovementRequest.ByteFiles.Count; i++)
                    {
                        var byteArray = new ByteArrayContent(homeImprovementRequest.ByteFiles[i]);
                        content.Add(byteArray, "files", "rennezo" + DateTime.UtcNow.Ticks + ".jpg");
                    }

                    content.Add(new StringContent(homeImprovementRequest.Type), "HomeService.ServiceType");
                    // Optional text fields become an empty string because StringContent rejects
                    // null. Fields passed without that guard, such as Type, Title, OwnerId,
                    // PropertyId and ListingId, must be non-null. Otherwise the constructor throws
                    // and the method returns an empty string.
                    content.Add(new StringContent(!string.IsNullOrEmpty(homeImprovementRequest.Description) ? homeImprovementRequest.Description : ""), "HomeService.Description");
                    content.Add(new StringContent(homeImprovementRequest.Title), "HomeService.Title");

                    // One form part is added per selected vendor id, all under the same name, so 3
                    // ids produce 3 HomeService.SelectedVendorIds parts.
                    for (int i = 0; i < homeImprovementRequest.SelectedVendorIds.Count; i++)
                    {
                        content.Add(new StringContent(homeImprovementRequest.SelectedVendorIds[i]), "HomeService.SelectedVendorIds");
                    }

                    content.Add(new StringContent(string.IsNullOrEmpty(homeImprovementRequest.ActivityById) ? string.Empty : homeImprovementRequest.ActivityById), "HomeService.ActivityById");
                    content.Add(new StringContent(string.IsNullOrEmpty(homeImprovementRequest.ActivityByRole) ? string.Empty : homeImprovementRequest.ActivityByRole), "HomeService.ActivityByRole");
                    // The activity date is the current UTC time formatted with the device culture,
                    // not a value taken from the request.
                    content.Add(new StringContent(DateTime.UtcNow.ToString()), "HomeService.ActivityDate");
                    content.Add(new StringContent(homeImprovementRequest.OwnerId), "HomeService.OwnerId");
                    content.Add(new StringContent(homeImprovementRequest.PropertyId), "HomeService.PropertyId");
                    content.Add(new StringContent(homeImprovementRequest.ListingId), "HomeService.ListingId");
                    // PartitionKey reuses PropertyId for the home service, while the own-vendor
                    // record below uses UserId instead.
                    content.Add(new StringContent(homeImprovementRequest.PropertyId), "HomeService.PartitionKey");
                }

                UserOwnVendor userOwnVendor = serviceWithOwnVendor.UserOwnVendor;
                if (userOwnVendor != null)
                {
                    content.Add(new StringContent(userOwnVendor.VendorName), "UserOwnVendor.VendorName");
                    content.Add(new StringContent(!string.IsNullOrEmpty(userOwnVendor.VendorCompany) ? userOwnVendor.VendorCompany : ""), "UserOwnVendor.VendorCompany");
                    content.Add(new StringContent(!string.IsNullOrEmpty(userOwnVendor.Contact?.Email) ? userOwnVendor.Contact?.Email : ""), "UserOwnVendor.Contact.Email");
                    content.Add(new StringContent(!string.IsNullOrEmpty(userOwnVendor.Contact?.Phone) ? userOwnVendor.Contact?.Phone : ""), "UserOwnVendor.Contact.Phone");
                    content.Add(new StringContent(userOwnVendor.UserId), "UserOwnVendor.UserId");
                    content.Add(new StringContent(userOwnVendor.UserRole), "UserOwnVendor.UserRole");
                    content.Add(new StringContent(userOwnVendor.UserId), "UserOwnVendor.PartitionKey");
                    content.Add(new StringContent(userOwnVendor.PropertyId), "UserOwnVendor.PropertyId");
                    content.Add(new StringContent(userOwnVendor.ListingId), "UserOwnVendor.ListingId");
                    content.Add(new StringContent(userOwnVendor.InviteSentDate.ToString()), "UserOwnVendor.InviteSentDate");
                }

                // The loading dialog appears only after the form is built. A failure while
                // building it is logged without the dialog ever showing, though the catch still
                // calls HideLoading.
                UserDialogs.Instance.ShowLoading(null);
                string response = await PostAsync<string>(Configuration.SaveHomeServicesOwnVendorUrl, content);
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

        public async Task<string> DeleteVendorServiceRequest(ServiceRequest serviceRequest)
        {
            try
            {
                string json = JsonConvert.SerializeObject(serviceRequest);
                UserDialogs.Instance.ShowLoading(null);
                string response = await PostAsync<string>(Configuration.DeleteVendorServiceRequestUrl, json.ToString());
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

        public async Task<List<ServiceRequestDetails_DTO>> GetVendorServiceRequests(string vendorId)
        {
            // Starts as null and is assigned only by a successful call, so a thrown request makes
            // the method return null.
            List<ServiceRequestDetails_DTO> serviceRequestDetails = null;
            try
            {
                UserDialogs.Instance.ShowLoading(null);
                serviceRequestDetails = await GetAsync<List<ServiceRequestDetails_DTO>>(Configuration.GetVendorServiceRequestUrl + "?vendorId=" + vendorId);
                UserDialogs.Instance.HideLoading();
                return serviceRequestDetails;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return serviceRequestDetails;
        }

        public async Task<List<UserProfileRequest>> GetVendors(double? latitude, double? longitude, int? mileRadius, string serviceName)
        {
            List<UserProfileRequest> userProfileRequests = null;
            try
            {
                UserDialogs.Instance.ShowLoading(null);
                // Latitude and longitude use the invariant culture, so the decimal separator is
                // always a dot: 47.6 rather than 47,6 on a comma-decimal device. A null coordinate
                // or radius leaves its parameter empty, as in latitude=&. This lookup uses the
                // unauthenticated GET helper.
                userProfileRequests = await GetAsyncNoAuth<List<UserProfileRequest>>(Configuration.GetVendorsServiceUrl + "?latitude=" + latitude?.ToString(CultureInfo.InvariantCulture)
                                                                                     + "&longitude=" + longitude?.ToString(CultureInfo.InvariantCulture) + "&mileRadius=" + mileRadius + "&serviceName=" + serviceName);
                UserDialogs.Instance.HideLoading();
                return userProfileRequests;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return userProfileRequests;
        }

        public async Task<List<VendorQuote_DTO>> GetQuotesByVendor(string vendorId)
        {
            List<VendorQuote_DTO> vendorQuotes = null;
            try
            {
                UserDialogs.Instance.ShowLoading(null);
                vendorQuotes = await GetAsync<List<VendorQuote_DTO>>(Configuration.GetVendorQuotesUrl + "?vendorId=" + vendorId);
                UserDialogs.Instance.HideLoading();
                return vendorQuotes;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return vendorQuotes;
        }

        public async Task<List<VendorInvoiceDetails_DTO>> GetVendorInvoicesByVendorId(string vendorId)
        {
            List<VendorInvoiceDetails_DTO> vendorInvoiceDetails = null;
            try
            {
                UserDialogs.Instance.ShowLoading(null);
                vendorInvoiceDetails = await GetAsync<List<VendorInvoiceDetails_DTO>>(Configuration.GetVendorInvoicesUrl + "?vendorId=" + vendorId);
                UserDialogs.Instance.HideLoading();
                return vendorInvoiceDetails;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return vendorInvoiceDetails;
        }

        public async Task<string> CreateVendorQuote(Quote quote)
        {
            try
            {
                string json = JsonConvert.SerializeObject(quote);
                UserDialogs.Instance.ShowLoading(null);
                string response = await PostAsync<string>(Configuration.CreateVendorQuoteUrl, json.ToString());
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
        /// Icons shared by every PhotoVideoModel this service instance builds, marking each entry
        /// as a photo or a video.
        /// </summary>
        ImageSource imgPhoto = ImageSource.FromFile("ic_camera.png");
        ImageSource imgVideo = ImageSource.FromFile("ic_video_play.png");

        /// <summary>
        /// Fetches the vendor's media and stores the raw result in Settings.VendorPhotosAndVideos.
        /// It then flattens the result into one list with all photos first, then all videos, each
        /// pre-selected; 2 photo URLs and 1 video give 3 entries in that order. The list exists
        /// before the call, so a failure returns it empty, or partly filled if the exception comes
        /// during the loops.
        /// </summary>
        public async Task<List<PhotoVideoModel>> GetVendorPhotosVideosUrl(string vendorId)
        {
            List<PhotoVideoModel> lstVendorDetails = new List<PhotoVideoModel>();
            try
            {
                UserDialogs.Instance.ShowLoading(null);
                var result = await GetAsync<VendorPhotosAndVideos>(Configuration.GetVendorPhotosVideosUrl + "?vendorId=" + vendorId);
                UserDialogs.Instance.HideLoading();

                // The setting is written before the null check, so a null result also replaces
                // whatever was stored before.
                Settings.VendorPhotosAndVideos = result;

                if (result != null)
                {
                    // On a non-null result, PhotoUrls and VideoUrls must both be non-null. A photo
                    // uses its own URL as the thumbnail, while each video carries a separate
                    // thumbnail URL.
                    foreach (var photo in result.PhotoUrls)
                    {
                        lstVendorDetails.Add(new PhotoVideoModel()
                        {
                            FileType = Models.FileType.Photo,
                            ThumbnailUrl = photo,
                            PhotoOrVideo = imgPhoto,
                            IsSelected = true
                        });
                    }

                    foreach (var video in result.VideoUrls)
                    {
                        lstVendorDetails.Add(new PhotoVideoModel()
                        {
                            FileType = Models.FileType.Video,
                            VideoUrl = video.VideoUrl,
                            ThumbnailUrl = video.ThumbnailUrl,
                            PhotoOrVideo = imgVideo,
                            IsSelected = true
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return lstVendorDetails;
        }

        /// <summary>
        /// Posts the media list as JSON. When the server answers with a non-empty string, it
        /// fetches the vendor's media again so that Settings.VendorPhotosAndVideos matches what was
        /// saved.
        /// </summary>
        public async Task<string> SaveVendorPhotosVideos(VendorPhotosAndVideos vendorPhotosAndVideos)
        {
            try
            {
                string json = JsonConvert.SerializeObject(vendorPhotosAndVideos);
                UserDialogs.Instance.ShowLoading(null);
                string response = await PostAsync<string>(Configuration.SaveVendorPhotosVideos, json.ToString());

                if (!string.IsNullOrEmpty(response)) //update Serttings.PhotoVideos
                {
                    // This nested fetch shows and hides the loading dialog itself before the
                    // HideLoading below runs.
                    var photoVideos = await GetVendorPhotosVideosUrl(vendorPhotosAndVideos.VendorId);
                }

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

    }
}
