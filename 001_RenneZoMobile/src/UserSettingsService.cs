/*
 * Saves and fetches a user's payment details through HTTP posts, showing a loading dialog while
 * each request runs. Each method appends the user id to a configured URL and posts a body:
 * serialized JSON when saving, an empty string when fetching. Exceptions are passed to
 * LogException, the dialog is hidden and null is returned, so callers get null for both failure
 * and an empty response.
 */
using Acr.UserDialogs;
using RenneZo.Models;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class UserSettingsService : BaseService, IUserSettingsService
    {
        public async Task<UserSettingsRequest> SavePaymentDetails(string userId, PaymentDetailsRequest paymentDetailsRequest)
        {
            UserSettingsRequest objUserSettingsRequest = null;
            try
            {
                string paymentDetailsRequestJSON = JsonConvert.SerializeObject(paymentDetailsRequest);
                UserDialogs.Instance.ShowLoading();
                var result = await PostAsync<UserSettingsRequest>(Configuration.SavePaymentDetailsUrl + userId, paymentDetailsRequestJSON);

                UserDialogs.Instance.HideLoading();

                if (result != null)
                {
                    return result;
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
                // Hidden here as well because an exception from PostAsync skips the earlier
                // HideLoading call.
                UserDialogs.Instance.HideLoading();
            }

            return objUserSettingsRequest;
        }

        public async Task<UserSettingsRequest> GetPaymentDetails(string userId)
        {
            UserSettingsRequest objUserSettingsRequest = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Only the user id in the URL identifies what to fetch.
                objUserSettingsRequest = await PostAsyncNoAuth<UserSettingsRequest>(Configuration.GetPaymentDetailsUrl + userId, "");

                UserDialogs.Instance.HideLoading();

                // Both branches return the same value, null or not.
                if (objUserSettingsRequest != null)
                {
                    return objUserSettingsRequest;
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return objUserSettingsRequest;
        }
    }
}
