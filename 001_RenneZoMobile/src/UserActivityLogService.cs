/*
 * Reads user activity logs from the server, either for a listing or for a user. Both calls hide
 * the UserDialogs loading indicator after the request, and on an exception log it and return null
 * instead of throwing. The per-user fetch also replaces the locally cached UserActivityLogResponse
 * rows with the fresh list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class UserActivityLogService : BaseService, IUserActivityLogService
    {
        /// <summary>
        /// The service and partitionKey arguments go straight into the query. The list is returned
        /// uncached, or null when the call throws.
        /// </summary>
        public async Task<List<UserActivityLog>> GetActivitiesByListingId(string listingId, string service, string partitionKey)
        {
            List<UserActivityLog> lstUserActivityLog = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                lstUserActivityLog = await GetAsync<List<UserActivityLog>>($"{Configuration.GetActivitiesByListingIdUrl}?listingId={listingId}&service={service}&partitionKey={partitionKey}");
                UserDialogs.Instance.HideLoading();
                return lstUserActivityLog;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return lstUserActivityLog;
        }


        /// <summary>
        /// Returns the fetched log and caches it. Null is returned when the server sends nothing or
        /// the request throws.
        /// </summary>
        public async Task<List<UserActivityLogResponse>> GetActivitiesByUserId(string userId, bool isShowLoader=true)
        {
            List<UserActivityLogResponse> lstUserActivityLog = null;
            try
            {
                if(isShowLoader)
                {
                    UserDialogs.Instance.ShowLoading();
                }
                var serviceData = await GetAsync<List<UserActivityLogResponse>>($"{Configuration.GetActivitiesByUserIdUrl}?userId=" + userId);
                UserDialogs.Instance.HideLoading();
                if (serviceData != null)
                {
                    // Clearing before inserting keeps the local table equal to the latest fetch.
                    // This is skipped on a null response, so the previous cache survives a failed
                    // call.
                    SQLClient<UserActivityLogResponse>.Instance.DeleteAll();
                    SQLClient<UserActivityLogResponse>.Instance.InsertAll(serviceData);
                    return serviceData;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return lstUserActivityLog;
        }
    }
}
