/*
 * Client calls for property records: saving, loading by owner, id or address, unlisting, uploading
 * a picture and listing a user's properties. Each follows the same pattern of a loading indicator
 * around an inherited GetAsync or PostAsync call, with exceptions logged and replaced by null or
 * an empty string. Loading a property also makes it the current one. The reply is copied into
 * Settings, and its property, listing and external ids into Configuration, where
 * PreListingServices reads them. Owner lookups also empty the local SQLClient table and refill it
 * with the single record. When a saved or loaded property has an external id, GetFavmValues passes
 * that id to IHomeValueService.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class PropertyDetailsService : BaseService,IPropertyService
    {
        /// <summary>
        /// Resolved from DependencyService on every access rather than kept in a field.
        /// </summary>
        private IHomeValueService HomeValueService =>
        DependencyService.Get<IHomeValueService>();
        /// <summary>
        /// Returns the record as the server sends it back. The home-value lookup runs after the
        /// indicator is hidden, and GetFavmValues skips it when the reply is null.
        /// </summary>
        public async Task<PropertyListingDetail> SaveProperty(PropertyListingDetail propertyListingDetail)
        {
            PropertyListingDetail propertyRequest = null;
            try
            {
                string json = JsonConvert.SerializeObject(propertyListingDetail);
                UserDialogs.Instance.ShowLoading();

                propertyRequest = await PostAsync<PropertyListingDetail>(Configuration.SavePropertyUrl, json);

                UserDialogs.Instance.HideLoading();
                GetFavmValues(propertyRequest);

                return propertyRequest;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return propertyRequest;
        }
        /// <summary>
        /// The agent flag decides which model type the same URL's reply is deserialized into, and
        /// which Settings slot and cache table receive it. Only the owner branch triggers the
        /// home-value lookup.
        /// </summary>
        public async Task<PropertyListingDetail> GetPropertyByUserId(string ownerId, string propertyId,bool IsAgent = false)
        {
            try
            {
                if (IsAgent)
                {
                    UserDialogs.Instance.ShowLoading();
                    var response_agent = await GetAsync<PropertyListingDetail_Agent>(Configuration.GetPropertyByOwnerIdUrl + "?ownerId=" + ownerId + "&propertyId=" + propertyId);
                    UserDialogs.Instance.HideLoading();
                    if (response_agent != null)
                    {
                        Settings.PropertyDetail_Agent = response_agent;
                        // These three Configuration values are the current property and listing
                        // ids that later calls such as GetPhotosVideos and SaveEFlyerTemplate
                        // read.
                        Configuration.PropertyId = Settings.PropertyDetail_Agent.PropertyId;
                        Configuration.ListingId = Settings.PropertyDetail_Agent.ListingId;
                        Configuration.ExternalPropertyId = Settings.PropertyDetail_Agent.ExternalPropertyId;

                        // DeleteAll before Insert leaves the table holding only the most recently
                        // loaded agent record.
                        SQLClient<PropertyListingDetail_Agent>.Instance.DeleteAll();
                        SQLClient<PropertyListingDetail_Agent>.Instance.Insert(response_agent);
                    }

                    return response_agent;                                  
                }
                else
                {
                    UserDialogs.Instance.ShowLoading();
                    var response = await GetAsync<PropertyListingDetail>(Configuration.GetPropertyByOwnerIdUrl + "?ownerId=" + ownerId + "&propertyId=" + propertyId);
                    UserDialogs.Instance.HideLoading();
                    if (response != null)
                    {
                        Settings.PropertyDetail = response;
                        Configuration.PropertyId = Settings.PropertyDetail.PropertyId;
                        Configuration.ListingId = Settings.PropertyDetail.ListingId;
                        Configuration.ExternalPropertyId = Settings.PropertyDetail.ExternalPropertyId;

                        // DeleteAll before Insert leaves the table holding only the most recently
                        // loaded owner record.
                        SQLClient<PropertyListingDetail>.Instance.DeleteAll();
                        SQLClient<PropertyListingDetail>.Instance.Insert(response);

                        GetFavmValues(response);
                    }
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
        /// <summary>
        /// Unlisting is a GET request with the listing and property ids in the query string. A null
        /// reply and an exception both give an empty string.
        /// </summary>
        public async Task<string> UnlistProperty(string listingId,string propertyId )
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var response = await GetAsync<string>(Configuration.PropertyUnlistUrl + "?listingId=" + listingId + "&propertyId=" + propertyId);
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
            return "";
        }
        /// <summary>
        /// isShowingLoader lets a caller run the lookup without the loading indicator. isSearch
        /// decides what happens when there is exactly one match.
        /// </summary>
        public async Task<List<PropertyListingDetail>> GetPropertyByAddress(Address address,bool isSearch = false, bool isShowingLoader = true)
        {
            List<PropertyListingDetail> objPropertyListingDetail = null;
            try
            {
                if(isShowingLoader)
                {
                    UserDialogs.Instance.ShowLoading();
                }
                string json = JsonConvert.SerializeObject(address);
                objPropertyListingDetail = await PostAsync<List<PropertyListingDetail>>(Configuration.GetPropertyByAddressUrl, json);
                if (isShowingLoader)
                {
                    UserDialogs.Instance.HideLoading();
                }

                // Outside search mode, a single match owned by the logged-in user becomes the
                // current property. For example, one result whose OwnerId equals
                // Settings.LoggedInUserId sets Configuration.PropertyId to its PropertyId. No
                // match, several matches, a null owner or another owner leave the current property
                // unchanged.
                if (!isSearch && objPropertyListingDetail != null && objPropertyListingDetail.Count == 1)
                {
                    if(objPropertyListingDetail[0].OwnerId != null && objPropertyListingDetail[0].OwnerId.Equals(Settings.LoggedInUserId))
                    {
                        Settings.PropertyDetail = objPropertyListingDetail[0];
                        Configuration.PropertyId = Settings.PropertyDetail.PropertyId;
                        Configuration.ListingId = Settings.PropertyDetail.ListingId;
                        Configuration.ExternalPropertyId = Settings.PropertyDetail.ExternalPropertyId;
                    }
                }
                // In search mode, a single match only triggers the home-value lookup flagged as a
                // search, without changing the current property.
                if (isSearch && objPropertyListingDetail != null && objPropertyListingDetail.Count == 1)
                {
                    GetFavmValues(objPropertyListingDetail[0],isSearch);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return objPropertyListingDetail;
        }
        /// <summary>
        /// A plain lookup that leaves Settings, Configuration and the cache untouched; it returns
        /// null when an exception occurs.
        /// </summary>
        public async Task<PropertyListingDetail> GetPropertyById(string Id, string propertyId)
        {
            PropertyListingDetail objPropertyListingDetail = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                objPropertyListingDetail = await GetAsync<PropertyListingDetail>(Configuration.GetPropertyByIdUrl + "?Id=" + Id + "&propertyId=" + propertyId);
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return objPropertyListingDetail;
        }
        /// <summary>
        /// Each upload gets a fresh GUID followed by ".jpg" as its file name, so every call sends a
        /// distinct name. Returns the server reply, or an empty string when an exception occurs.
        /// </summary>
        public async Task<string> UploadPropertyPic(byte[] file)
        {
            try
            {
                var fileName = Guid.NewGuid();
                MultipartFormDataContent multipart = new MultipartFormDataContent();
                ByteArrayContent content = new ByteArrayContent(file);
                multipart.Add(content, "file", fileName + ".jpg");

                UserDialogs.Instance.ShowLoading();
                var response = await PostAsync<string>(Configuration.UploadPropertyPicUrl, multipart);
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
        /// <summary>
        /// Skips the lookup for a null property or an empty ExternalPropertyId. This covers a null
        /// reply from SaveProperty or GetPropertyByUserId.
        /// </summary>
        public void GetFavmValues(PropertyListingDetail propertyListingDetail,bool isSearch = false)
        {
            if (propertyListingDetail != null && !string.IsNullOrEmpty(propertyListingDetail.ExternalPropertyId))
            {
                HomeValueService.GetFavmValues(propertyListingDetail.ExternalPropertyId, isSearch,false);
            }
        }
        /// <summary>
        /// Same as SaveProperty, but it posts to the search URL and does no home-value lookup.
        /// </summary>
        public async Task<PropertyListingDetail> SaveSearchProperty(PropertyListingDetail propertyListingDetail)
        {
            PropertyListingDetail propertyRequest = null;
            try
            {
                string json = JsonConvert.SerializeObject(propertyListingDetail);
                UserDialogs.Instance.ShowLoading();

                propertyRequest = await PostAsync<PropertyListingDetail>(Configuration.SaveSearchPropertyUrl, json);

                UserDialogs.Instance.HideLoading();
                return propertyRequest;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return propertyRequest;
        }
        /// <summary>
        /// Returns whatever list the server sends, or null when the request throws.
        /// </summary>
        public async Task<List<PropertyListingDetail>> GetUserProperties(string userId)
        {
            List<PropertyListingDetail> propertyList = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                propertyList = await GetAsync<List<PropertyListingDetail>>(Configuration.GetUserPropertiesUrl + "?userId=" + userId);
                UserDialogs.Instance.HideLoading();
                return propertyList;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return propertyList;
        }
    }
}
