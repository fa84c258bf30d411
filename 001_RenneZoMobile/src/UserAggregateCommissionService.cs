/*
 * Reads and queries commission data for a user: the genealogy list, monthly payouts and aggregate
 * commission totals. Each method shows a loading dialog, calls a BaseService helper, hides the
 * dialog and returns the deserialized result. On any exception it logs the error, hides the dialog
 * and returns null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    public class UserAggregateCommissionService : BaseService, IMLMUserAggregateCommission
    {
        public async Task<List<GenealogyUser>> GetGenealogyUsers(string userId)
        {

            List<GenealogyUser> genealogyUsers = null;
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                // userId is appended as the id query parameter as given, so "u1" gives "?id=u1".
                genealogyUsers = await GetAsync<List<GenealogyUser>>(Configuration.GetGenealogyUsersUrl + "?id=" + userId);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                return genealogyUsers;
            }
            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            return genealogyUsers;

        }

        public async Task<Payouts_DTO> GetPayoutsToCyviRaByUserId(string userId, string month, string year)
        {
            Payouts_DTO objPayment = null;
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                // month and year are strings passed through unchanged, so the caller decides their
                // format. The user parameter here is spelled userid, not userId.
                objPayment = await GetAsync<Payouts_DTO>(Configuration.GetPayoutsCyviraUrl + "?userid=" + userId + "&month=" + month + "&year=" + year);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                return objPayment;
            }
            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            } return objPayment;

        }

        /// <summary>
        /// Unlike the getters, this posts the serialized request as a body with PostAsync and
        /// deserializes the response. A null response and an exception both end at the final
        /// return, which yields null.
        /// </summary>
        public async Task<UserAggregateCommissionResponse> GetUserAggregateCommission(UserAggregateCommissionRequest request)
        {
            UserAggregateCommissionResponse lstuserCommission = null;
            try
            {
                // Serialize our concrete class into a JSON String
                var json = JsonConvert.SerializeObject(request);
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                // Send it to Your API
                lstuserCommission = await PostAsync<UserAggregateCommissionResponse>(Configuration.GetUserAggregateCommissionUrl, json);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                if (lstuserCommission != null)
                {
                    return lstuserCommission;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            return lstuserCommission;
        }
    }
}
