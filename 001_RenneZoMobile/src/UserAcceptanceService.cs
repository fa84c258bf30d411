/*
 * Saves an e-signature acceptance and asks the server whether one exists. Both calls return bool,
 * with false covering failures as well as negative answers.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    public class UserAcceptanceService : BaseService, IUserAcceptanceService
    {
        /// <summary>
        /// Counts the save as successful whenever PostAsync yields any non-null string; the content
        /// is not inspected. The method returns false on a null result or an exception.
        /// </summary>
        public async Task<bool> SaveESignContract(UserAcceptanceRequest userAcceptanceRequest)
        {
            try
            {
                var serviceJson = JsonConvert.SerializeObject(userAcceptanceRequest).ToString();
                UserDialogs.Instance.ShowLoading();
                var result = await PostAsync<string>($"{Configuration.SaveESignUrl}", serviceJson.ToString());
                UserDialogs.Instance.HideLoading();
                if (result != null)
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
        public async Task<bool> GetESignContract(string userId, string propertyId, string documentId)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // The userId argument is sent as ownerId. The server's bool is returned directly,
                // so false comes back both for a negative answer and after a thrown request.
                var response = await GetAsync<bool>($"{Configuration.GetESignUrl}?ownerId=" + userId + "&propertyId=" + propertyId + "&documentId=" + documentId);
                UserDialogs.Instance.HideLoading();
                return response;
            }
            catch (Exception ex)
            {
                // HideLoading is called here, so an exception does not leave the busy indicator
                // showing.
                ex.LogException();  
                UserDialogs.Instance.HideLoading();
            }
            return false;
        }
    }
}
