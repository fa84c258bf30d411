/*
 * Loads and saves property listing data through the web API and keeps the latest result in the
 * local SQL cache, where each call clears the table and inserts a single record. SaveHomeDetails
 * also writes the result to Settings. Both methods show a loading indicator around the request,
 * log and swallow exceptions, and hide the indicator again in the catch block. SaveHomeDetails
 * picks the response type, Settings property and cache table from its IsAgent flag, while the
 * request body and URL are the same in both branches.
 */
using Acr.UserDialogs;
using RenneZo.Mobile;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class HomeDetailsService : BaseService, IHomeDetailsService
    {
        //Home Details Properties Details
        public async Task<PropertyDetailsRequest> GetPropertyDetails(string listingId, string propertyId, string externalListingId)
        {
            PropertyDetailsRequest objHomeDetailsRequest = null;
            try
            {
                // This placeholder is replaced by the awaited result. If the request throws, the
                // method returns this empty instance rather than null, so callers can receive an
                // unpopulated object on failure.
                objHomeDetailsRequest = new PropertyDetailsRequest();
                UserDialogs.Instance.ShowLoading();
                objHomeDetailsRequest = await GetAsync<PropertyDetailsRequest>(Configuration.GetPropertyDetailsUrl + "?listingId=" + listingId + "&propertyId=" + propertyId + "&externalListingId=" + externalListingId);
                UserDialogs.Instance.HideLoading();
                // Clearing happens before the null check, so a null response leaves no cached
                // property details.
                SQLClient<PropertyDetailsRequest>.Instance.DeleteAll();
                if (objHomeDetailsRequest != null)
                {
                    SQLClient<PropertyDetailsRequest>.Instance.Insert(objHomeDetailsRequest);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return objHomeDetailsRequest;
        }

        /// <summary>
        /// To Home New User Flow
        /// </summary>
        /// <param name="propertyListingDetail"></param>
        /// <returns></returns>
        public async Task<PropertyListingDetail> SaveHomeDetails(PropertyListingDetail propertyListingDetail, bool IsAgent = false)
        {
            try
            {
                PropertyListingDetail_Agent objPropertyListingDetail_Agent;

                // Agents and other users post the same serialized listing to the same URL; only
                // the expected response type, the Settings property and the cache table differ.
                if (IsAgent)
                {
                    objPropertyListingDetail_Agent = new PropertyListingDetail_Agent();
                    string userRequestData = JsonConvert.SerializeObject(propertyListingDetail);
                    UserDialogs.Instance.ShowLoading();
                    objPropertyListingDetail_Agent = await PostAsync<PropertyListingDetail_Agent>(Configuration.SavePropertyUrl, userRequestData);
                    UserDialogs.Instance.HideLoading();
                    if (objPropertyListingDetail_Agent != null)
                    {
                        // On success the in-progress listing in Settings is cleared and the saved
                        // one stored instead, so later reads of Settings get the server's version.
                        Settings.HomeDetailPropertyListingDetail = null;
                        Settings.PropertyDetail_Agent = objPropertyListingDetail_Agent;
                        SQLClient<PropertyListingDetail_Agent>.Instance.DeleteAll();
                        SQLClient<PropertyListingDetail_Agent>.Instance.Insert(objPropertyListingDetail_Agent);
                    }
                    return objPropertyListingDetail_Agent;
                }
                else
                {
                    PropertyListingDetail objPropertyListingDetail = new PropertyListingDetail();
                    string userRequestData = JsonConvert.SerializeObject(propertyListingDetail);
                    UserDialogs.Instance.ShowLoading();
                    objPropertyListingDetail = await PostAsync<PropertyListingDetail>(Configuration.SavePropertyUrl, userRequestData);
                    UserDialogs.Instance.HideLoading();
                    if (objPropertyListingDetail != null)
                    {
                        Settings.HomeDetailPropertyListingDetail = null;
                        Settings.PropertyDetail = objPropertyListingDetail;
                        SQLClient<PropertyListingDetail>.Instance.DeleteAll();
                        SQLClient<PropertyListingDetail>.Instance.Insert(objPropertyListingDetail);
                    }
                    return objPropertyListingDetail;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            // Reached only when an exception was caught; a null response returns null from its
            // branch directly.
            return null;
        }
    }
}
