/*
 * Reads and saves a listing's user checklist on the server. The read also replaces the locally
 * cached UserChecklist with the fetched one. Both calls hide the UserDialogs loading indicator
 * after the request, and on an exception log it and return null or an empty string instead of
 * throwing.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class UserCheckListService : BaseService, IUserCheckList
    {
        /// <summary>
        /// Returns the fetched checklist after caching it, or null when none arrives or the request
        /// throws.
        /// </summary>
        public async Task<UserChecklist> GetUserCheckList(string listingId, string partitionKey)
        {
            UserChecklist userChecklist = null;
            try
            {
                var serviceData = await GetAsync<UserChecklist>($"{Configuration.GetUserCheckListUrl}?listingId={listingId}&partitionKey={partitionKey}");
                UserDialogs.Instance.HideLoading();

                // The local table is cleared before the null check, so a null response leaves no
                // cached checklist. If the request throws, this line is never reached and the old
                // cache remains.
                SQLClient<UserChecklist>.Instance.DeleteAll();
                if (serviceData != null)
                {
                    SQLClient<UserChecklist>.Instance.Insert(serviceData);
                    return serviceData;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return userChecklist;
        }

        /// <summary>
        /// Returns the server's response text when it is non-empty. It returns string.Empty when
        /// the response is empty or the call throws.
        /// </summary>
        public async Task<string> SaveUserCheckList(UserChecklist userChecklist)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var serviceJson = JsonConvert.SerializeObject(userChecklist).ToString();
                var responseString = await PostStringAsync($"{Configuration.SaveUserCheckListUrl}", serviceJson.ToString());
                UserDialogs.Instance.HideLoading();
                if (!string.IsNullOrEmpty(responseString))
                {
                    return responseString;
                }
            }
            catch (Exception ex)
            {
                // The indicator is hidden on this error path too, so a failure does not leave it
                // on screen.
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return string.Empty;
        }
    }
}
