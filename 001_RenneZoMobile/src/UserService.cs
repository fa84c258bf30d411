/*
 * Loads and saves user profiles, uploads and downloads profile photos, and queries user lists,
 * gallery photos, payment status and registration details through the inherited GetAsync and
 * PostAsync helpers. GetUserProfile passes each fetched profile to DataRefreshLocal. That method
 * rewrites the profile, sets the selected role and the current property and listing ids, and
 * replaces the local SQL copy. SaveUserProfile calls GetUserProfile after a successful save, so
 * the local copy is rebuilt from the server's data. Most methods wrap their call in the loading
 * dialog, log any exception and return null, false, an empty list or string.Empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class UserService : BaseService, IUserService
    {
        #region - Content Properties -
        
        /// <summary>
        /// The same ImageSource instance is set as the PhotoOrVideo icon on every photo entry built
        /// by GetMeltaVanGallery.
        /// </summary>
        ImageSource imgPhoto = Xamarin.Forms.ImageSource.FromFile("ic_camera.png");
        ImageSource imgVideo = Xamarin.Forms.ImageSource.FromFile("ic_video_play.png");

        #endregion - Content Properties -

        #region - Public Methods -

        /// <summary>
        /// The userId is appended straight to GetUserUrl with no separator or escaping. A null
        /// response or an exception both yield null, and only a non-null response updates the local
        /// cache.
        /// </summary>
        public async Task<UserProfileRequest> GetUserProfile(string userId)
        {
            try
            {
                //Get User Profile from API Service
                var response = await GetAsync<UserProfileRequest>(Configuration.GetUserUrl + userId);

                //Convert data in to local class
                if (response != null)
                {
                    DataRefreshLocal(response);
                    return response;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return null;
        }

        public async Task<UserProfileRequest> SaveUserProfile(UserProfileRequest userProfileRequest)
        {
            UserProfileRequest UpdatedUserProfileRequest = null;

            try
            {
                // Geocodes only when an address exists and both coordinates are missing or zero.
                // For example, Latitude 0 with Longitude null triggers a lookup, but Latitude 12.5
                // with Longitude 0 keeps the stored values.
                if (userProfileRequest.Address != null && 
                    (userProfileRequest.Address.Latitude == null || userProfileRequest.Address.Latitude== 0) &&
                    (userProfileRequest.Address.Longitude == null || userProfileRequest.Address.Longitude == 0))
                {
                    // The lookup string is built as "street,city,state zip". A missing part
                    // becomes an empty segment, so the commas are still present.
                    var lat = await Utility.GetLatLongByAddress(userProfileRequest?.Address?.StreetAddress + ","
                                                + userProfileRequest?.Address?.City + ","
                                                + userProfileRequest?.Address?.StateProvince + " "
                                                + userProfileRequest?.Address?.ZipCode5);
                    // The lookup result is indexed by "latitude" and "longitude" and narrowed to
                    // float. If either key is absent, the exception lands in the catch below and
                    // the method returns null.
                    userProfileRequest.Address.Latitude = (float)lat["latitude"];
                    userProfileRequest.Address.Longitude = (float)lat["longitude"];
                }

                string userProfileRequests = JsonConvert.SerializeObject(userProfileRequest);
                UserDialogs.Instance.ShowLoading();

                //Save User Profile by API Service
                UpdatedUserProfileRequest = await PostAsyncNoAuth<UserProfileRequest>(Configuration.CreateUserUrl, userProfileRequests);

                // Fetching by the Id the server returned runs DataRefreshLocal, which replaces the
                // locally stored profile and updates Settings and Configuration.
                if (UpdatedUserProfileRequest != null)
                    await GetUserProfile(UpdatedUserProfileRequest.Id);

                UserDialogs.Instance.HideLoading();

                // On success the caller gets back its own request object, including any
                // coordinates filled in above, rather than the server's reply.
                if (UpdatedUserProfileRequest != null)
                    return userProfileRequest;
            }
            catch (Exception ex)
            {
                ex.LogException();                
                UserDialogs.Instance.HideLoading();
            }

            return null;
        }        

        #endregion - Public Methods -

        #region - Private Methods -

        /// <summary>
        /// Because user is assigned response, every property set below is written onto the same
        /// object the caller receives. Contact and Address are replaced by new objects that carry
        /// only the fields copied here.
        /// </summary>
        private void DataRefreshLocal(UserProfileRequest response)
        {
            try
            {
                UserProfileRequest user = new UserProfileRequest();
                user = response;

                user.Id = response.Id;

                user.PartitionKey = response.PartitionKey;
                user.DisplayName = response.DisplayName;
                user.FirstName = response.FirstName;
                user.LastName = response.LastName;

                if (response.Roles != null && response.Roles.Count > 0)
                {
                    user.Roles = response.Roles;

                    //Set the Role back if it's None
                    if (Settings.SelectedRole == Roles.None)
                    {
                        Settings.SelectedRole = (Roles)Roles.Parse(typeof(Roles),
                            response.Roles[0].ToUpper());
                    }
                }
                Contact contact = new Contact();
                contact.Email = response?.Contact?.Email;
                contact.Phone = response?.Contact?.Phone;
                user.Contact = contact;

                Address address = new Address();
                address.StreetAddress = response?.Address?.StreetAddress;
                address.City = response?.Address?.City;
                address.StateProvince = response?.Address?.StateProvince;
                address.County = response?.Address?.County;
                address.ZipCode5 = response?.Address?.ZipCode5;
                address.Latitude = response?.Address?.Latitude;
                address.Longitude = response?.Address?.Longitude;
                user.Address = address;
                user.ProfilePicUrl = response?.ProfilePicUrl;
                user.NewUser = response.NewUser;

                user.SellerDetails = response.SellerDetails;
                user.AgentDetail = response.AgentDetail;
                user.VendorDetail = response.VendorDetail;
                user.MLMDetails = response.MLMDetails;
                user.TermsSignedDate = response.TermsSignedDate;

                // Both ids become null when SellerDetails is null, which clears any values left
                // from a previous profile.
                Configuration.PropertyId = response.SellerDetails?.CurrentPropertyId;
                Configuration.ListingId = response.SellerDetails?.CurrentListingId;

                // Deleting before inserting leaves the table holding only this profile.
                SQLClient<UserProfileRequest>.Instance.DeleteAll();
                SQLClient<UserProfileRequest>.Instance.Insert(user);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion - Private Methods -

        /// <summary>
        /// The blob name depends only on userId, so each user always uploads to the same name
        /// "userId.jpg" in this container. The three upload methods differ only in the container
        /// they target.
        /// </summary>
        public async Task<string> UploadPhoto(string userId, byte[] resizedImage)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                BlobStorage objBlobStorage = new BlobStorage();
                var url = await objBlobStorage.UploadBlockBlobInternal(resizedImage,
                                                                        Configuration.CONTAINER_USERPROFILE,
                                                                        userId + ".jpg");

                UserDialogs.Instance.HideLoading();

                return url;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return null;
        }

        public async Task<string> UploadVendorPhoto(string userId, byte[] resizedImage)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                BlobStorage objBlobStorage = new BlobStorage();
                var url = await objBlobStorage.UploadBlockBlobInternal(resizedImage,
                                                                        Configuration.CONTAINER_USERVENDORPROFILE,
                                                                        userId + ".jpg");

                UserDialogs.Instance.HideLoading();

                return url;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return null;
        }

        public async Task<string> UploadAgentPhoto(string userId, byte[] resizedImage)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                BlobStorage objBlobStorage = new BlobStorage();
                var url = await objBlobStorage.UploadBlockBlobInternal(resizedImage,
                                                                        Configuration.CONTAINER_USERAGENTPROFILE,
                                                                        userId + ".jpg");

                UserDialogs.Instance.HideLoading();

                return url;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return null;
        }

        public async Task<byte[]> DownloadPhoto(string fileName)
        {
            // Appending the current tick count makes each request URL different, so repeated
            // downloads of the same file are not served from a cached copy. This method has no
            // catch, so failures reach the caller.
            string imageUrl = string.Format(Configuration.DownloadProfileURL, fileName) + "&" + DateTime.UtcNow.Ticks;
            return await GetImageDownloadAsync(imageUrl);
        }

        public async Task<List<UserProfileRequest>> GetUsersByRoleName(string userRole)
        {
            try
            {
                //Get User Profiles from API Service
                UserDialogs.Instance.ShowLoading();
                // ownerId and propertyId are always sent as empty values, so only the role filters
                // the list.
                string url = Configuration.GetUsersListUrl + "?userRole=" + userRole + "&ownerId=&propertyId=";

                var response = await GetAsync<List<UserProfileRequest>>(url);
                UserDialogs.Instance.HideLoading();
                return response;

            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return null;
        }

        /// <summary>
        /// Returns an empty list rather than null when the call fails or finds nothing, so callers
        /// can iterate without a null check.
        /// </summary>
        public async Task<List<PhotoVideoModel>> GetMeltaVanGallery(string userId, string propertyId, string listingId)
        {
            List<PhotoVideoModel> lstGallery = new List<PhotoVideoModel>();
            try
            {
                UserDialogs.Instance.ShowLoading();
                var result = await GetAsync<List<MeltaVanGallery>>(Configuration.GetMeltaVanGallery+ "?userId="+userId + "&propertyId=" + propertyId + "&listingId=" + listingId);

                UserDialogs.Instance.HideLoading();

                if (result != null && result.Count > 0)
                {
                    // Flattens the photo URLs of all gallery records and drops duplicates while
                    // keeping first-seen order. For example, [a,b] and [b,c] give a, b, c. A
                    // record with null PhotoUrls makes SelectMany throw, and the method then
                    // returns the list built so far.
                    var resultAll = result.Select(x => x.PhotoUrls).SelectMany(item => item).Distinct().ToList();
                   
                    foreach(var image in resultAll)
                    {
                        lstGallery.Add(new PhotoVideoModel
                        {
                            FileType = Models.FileType.Photo,
                            ThumbnailUrl = image,
                            PhotoOrVideo = imgPhoto,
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
            return lstGallery;
        }

        public async Task<bool> GetUserPaymentStatus(string userId, string txnType, string txnMonth, string txnYear)
        {

            try
            {
                //Get Payment Status from API Service
                UserDialogs.Instance.ShowLoading();
                // Month and year are passed as strings exactly as given, with no validation or
                // formatting.
                string url = Configuration.GetPaymentStatusUrl + "?userId=" + userId + "&txnType=" + txnType + "&txnMonth=" + txnMonth + "&txnYear=" + txnYear;

                var response = await GetAsync<bool>(url);
                UserDialogs.Instance.HideLoading();
                return response;

            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            // False is returned both on an error and when the server reports false, so callers
            // cannot tell the two apart.
            return false;
        }

        public async Task<string> SaveUserRegistration(RegistrationDetail registrationDetail)
        {
            try
            {
                string userProfileRequests = JsonConvert.SerializeObject(registrationDetail);
                UserDialogs.Instance.ShowLoading();

                //Save Registration Detail by API Service
                var response = await PostAsync<string>(Configuration.SaveRegistrationDetailUrl, userProfileRequests);
                UserDialogs.Instance.HideLoading();
                return response;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            // An exception yields string.Empty, while a successful call passes through whatever
            // the server returned, including null.
            return string.Empty;
        }

    }
}
