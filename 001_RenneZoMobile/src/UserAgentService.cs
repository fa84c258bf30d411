/*
 * Calls the server for agent-related actions: creating a user's own agent, listing agents near a
 * location, and posting an agent verification request. Each call shows the UserDialogs loading
 * indicator, hides it after the request, and on an exception logs it and returns "" or null
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class UserAgentService : BaseService, IUserAgentService
    {
        /// <summary>
        /// Returns the server's text when it is non-null. It returns "" when the result is null or
        /// the call throws.
        /// </summary>
        public async Task<string> CreateUserOwnAgent(UserOwnAgent userOwnAgent)
        {
            try
            {
                var serviceJson = JsonConvert.SerializeObject(userOwnAgent).ToString();
                UserDialogs.Instance.ShowLoading();
                var result = await PostAsync<string>($"{Configuration.CreateUserOwnAgentUrl}", serviceJson.ToString());
                UserDialogs.Instance.HideLoading();
                if (result != null)
                {
                    return result;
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
        /// The userType argument is sent as the role parameter. The int radius is appended as is,
        /// so 25 gives "&amp;mileRadius=25".
        /// </summary>
        public async Task<List<UserAgentWithAgentProfile>> GetAgentsListToEngage(string userType, string userId, string propertyId, string listingId,double latitude,double longitude, int mileRadius)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Uses the unauthenticated GET. Latitude and longitude are formatted with the
                // invariant culture, so the decimal separator is always a period.
                var result = await GetAsyncNoAuth<List<UserAgentWithAgentProfile>>($"{Configuration.GetAgentsListToEngageUrl}?role=" + userType + "&userId=" + userId + "&propertyId=" + propertyId + "&listingId="+listingId + "&latitude=" + latitude.ToString(CultureInfo.InvariantCulture) + "&longitude=" + longitude.ToString(CultureInfo.InvariantCulture) + "&mileRadius="+mileRadius);
                UserDialogs.Instance.HideLoading();
                if (result != null)
                {
                    return result;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            // Null covers both an empty server answer and an exception.
            return null;
        }

        /// <summary>
        /// Posts the verification request to the save-user-agent address. The indicator appears
        /// before serialization, so an exception thrown while serializing is also caught and
        /// hidden.
        /// </summary>
        public async Task<string> AgentsVerification(HomeValueVerificationRequest userAgent)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var serviceData = JsonConvert.SerializeObject(userAgent);
                var result = await PostAsync<string>($"{Configuration.SaveUserAgentUrl}", serviceData);
                UserDialogs.Instance.HideLoading();
                return result;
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
