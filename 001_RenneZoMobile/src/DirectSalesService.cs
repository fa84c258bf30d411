/*
 * Fetches and saves a user's ACH and credit-card payment details through the HTTP helpers of
 * BaseService, with a loading dialog shown for the length of each call. The two getters build a
 * query string from userId and role and return the deserialized Payment_DTO. The two savers
 * serialize a Payment_DTO to JSON, post it, and return the service result. Every method catches
 * any exception, logs it, hides the dialog and returns null, so callers must treat null as
 * failure.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using RenneZo.Models;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    public class DirectSalesService : BaseService, IDirectSales
    {
        /// <summary>
        /// userId and role are concatenated into the query string as given, so "u1" and "Seller"
        /// give "?userId=u1&amp;role=Seller".
        /// </summary>
        public async Task<Payment_DTO> GetACHDetails(string userId,string role)
        {
            // This stays null unless GetAsync returns, so the trailing return yields null after an
            // exception.
            Payment_DTO objPayment = null;
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                objPayment = await GetAsync<Payment_DTO>(Configuration.GetACHdetailsUrl + "?userId=" + userId + "&role=" + role);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                return objPayment;
            }
            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            } return objPayment;

        }

        public async Task<Payment_DTO> GetCreditCardDetails(string userId,string role)
        {
            Payment_DTO objPayment = null;
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                objPayment = await GetAsync<Payment_DTO>(Configuration.GetCreditCarddetailsUrl + "?userId=" + userId + "&role=" + role);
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
        /// Serializes the whole Payment_DTO with Json.NET's default settings and posts it to the
        /// ACH save endpoint. The ServiceResult&lt;string&gt; is returned as PostServiceAsync
        /// produced it, or null if anything throws.
        /// </summary>
        public async Task<ServiceResult<string>> SaveACHDetails(Payment_DTO payment)
        {

            ServiceResult<string> result = null;

            try
            {

                // Serialize our concrete class into a JSON String
                var json = JsonConvert.SerializeObject(payment);

                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                // Send it to Your API

                result = await this.PostServiceAsync<string>(Configuration.SaveACHdetailsUrl, json);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                return result;
            }

            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            return result;
        }

        /// <summary>
        /// Same flow as SaveACHDetails; only the target URL differs, SaveCCdetailsUrl.
        /// </summary>
        public async Task<ServiceResult<string>> SaveCreditCardDetails(Payment_DTO payment)
        {
            ServiceResult<string> result = null;

            try
            {

                // Serialize our concrete class into a JSON String
                var json = JsonConvert.SerializeObject(payment);

                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                // Send it to Your API

                result = await this.PostServiceAsync<string>(Configuration.SaveCCdetailsUrl, json);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                return result;
            }

            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            return result;
        }
    }
}
