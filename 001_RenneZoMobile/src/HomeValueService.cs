/*
 * Requests home valuation data for a property from the web API and records owner price updates.
 * GetHomeValue posts JSON, SaveHomeValuePrice posts multipart form fields, and the history and
 * valuation lookups use GET with the external property id in the query string. GetFavmValues also
 * stores its result in Settings, in a search slot or a main slot depending on isSearch, so other
 * code can read it later. Every method logs and swallows exceptions and hides the loading
 * indicator in its catch block.
 */
using Acr.UserDialogs;
using RenneZo.Mobile;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class HomeValueService : BaseService, IHomeValueService
    {
        /// <summary>
        /// For Properties Home Details
        /// </summary>
        /// <param name="homeValueParams"></param>
        /// <returns></returns>
        public async Task<HomeValueRequest> GetHomeValue(HomeValueParams homeValueParams)
        {
            HomeValueRequest homeValueRequest = null;
            try
            {
               
                UserDialogs.Instance.ShowLoading();
                var userRequestData = JsonConvert.SerializeObject(homeValueParams);
                // The JSON string is sent as the request body. When the response is null, the
                // method falls through and returns homeValueRequest, which is still null.
                var data = await PostAsync<HomeValueRequest>(Configuration.GetHomeValueUrl, userRequestData.ToString());

                UserDialogs.Instance.HideLoading();
                if (data != null)
                {
                    return data;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return homeValueRequest;
        }
        public async Task<string> SaveHomeValuePrice(string Id, string OwnerId, string propertyId, string listingId, string partitionKey, string activityById, string activityByRole, long? price, bool showLoader)
        {
            try
            {
                // Showing the loader is optional here, but the HideLoading call below runs
                // regardless of showLoader.
                if (showLoader)
                    UserDialogs.Instance.ShowLoading();
                // Null or empty text fields are sent as empty strings rather than omitted.
                // ActivityDate is the current UTC time in the current culture's default DateTime
                // format. A null price becomes an empty string, while a price of 250000 is sent as
                // 250000.
                MultipartFormDataContent multipartFormData = new MultipartFormDataContent
                {
                    { new StringContent(""), "Id" },
                    { new StringContent(string.IsNullOrEmpty(OwnerId) ? string.Empty : OwnerId), "OwnerId" },
                    { new StringContent(string.IsNullOrEmpty(propertyId) ? string.Empty : propertyId), "propertyId" },
                    { new StringContent(string.IsNullOrEmpty(listingId) ? string.Empty : listingId), "listingId" },
                    { new StringContent(string.IsNullOrEmpty(partitionKey) ? string.Empty : partitionKey), "partitionKey" },
                    { new StringContent(string.IsNullOrEmpty(activityById) ? string.Empty : activityById), "ActivityById" },
                    { new StringContent(string.IsNullOrEmpty(activityByRole) ? string.Empty : activityByRole), "ActivityByRole" },
                    { new StringContent(DateTime.UtcNow.ToString()), "ActivityDate" },
                    { new StringContent(price.ToString()), "price" }
                };
                var data = await PostAsync<string>(Configuration.SaveHomeValuePriceUrl, multipartFormData);
               
                UserDialogs.Instance.HideLoading();
                return data;

            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            // An exception yields an empty string, while a completed post returns the server's
            // answer, which may be null.
            return "";
        }

        public async Task<List<PropertyHistory>> GetPropertyHistory(string externalPropertyId)
        {
            List<PropertyHistory> propertyHistory = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                // The result, including null, is returned as received and is not cached.
                propertyHistory = await GetAsync<List<PropertyHistory>>(Configuration.GetHomePropertyHistoryUrl + "?externalPropertyId=" + externalPropertyId);
                UserDialogs.Instance.HideLoading();
                return propertyHistory;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return propertyHistory;
        }

        public async Task<FirstAmericanValuation> GetFavmValues(string externalPropertyId, bool isSearch = false,bool isShowingLoader= true)
        {
            FirstAmericanValuation firstAmericanValuation = null;
            try
            {
                if(isShowingLoader)
                    UserDialogs.Instance.ShowLoading();
                var userRequestData = JsonConvert.SerializeObject(externalPropertyId);
                firstAmericanValuation = await GetAsync<FirstAmericanValuation>(Configuration.GetFAVMValuesUrl + "?externalPropertyId=" + externalPropertyId);
                // The Settings slot is written even when the response is null, so a null lookup
                // clears the stored valuation. A search result leaves the main valuation intact; a
                // non-search lookup clears the search slot and replaces the main one.
                if (isSearch)
                {
                    Settings.FirstAmericanValuationSearch = firstAmericanValuation;
                }
                else
                {
                    Settings.FirstAmericanValuationSearch = null;
                    Settings.FirstAmericanValuation = firstAmericanValuation;
                }
                if(isShowingLoader)
                    UserDialogs.Instance.HideLoading();
                return firstAmericanValuation;

            }
            catch (Exception ex)
            {
                ex.LogException();            
                UserDialogs.Instance.HideLoading();
            }
            return firstAmericanValuation;
        }

    }
}
