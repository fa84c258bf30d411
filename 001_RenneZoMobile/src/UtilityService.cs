/*
 * Sends contact-us messages and emails, and looks up a user id by email address, showing the
 * loading dialog around each call. The three mail methods serialize their request to JSON and post
 * it with PostStringAsync. They report success only through a fixed message, and a null result or
 * an exception both return string.Empty.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    public class UtilityService : BaseService, IUtilityService
    {

        public async Task<string> SaveContactUs(ContactUsRequest contactUsRequest)
        {
            try
            {
                string contactUsRequestJSON = JsonConvert.SerializeObject(contactUsRequest);
                UserDialogs.Instance.ShowLoading();
                var result = await PostStringAsync(Configuration.SaveContactUsUrl, contactUsRequestJSON);

                UserDialogs.Instance.HideLoading();

                // Any non-null reply counts as sent, because the reply content is never inspected.
                if (result != null)
                {
                    return "Mail Sent Successfully";
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return string.Empty;
        }

        public async Task<string> GetUserIdByEmail(string email)
        {
            // An exception returns "", but a null server reply is returned as null, because the
            // check below only short-circuits the non-null case.
            string response = "";

            try
            {
                UserDialogs.Instance.ShowLoading();
                // A null email is sent as an empty, escaped value rather than throwing.
                response = await GetAsyncNoAuth<string>(Configuration.GetUserIdUrl + "?email=" + Uri.EscapeDataString(email ?? string.Empty));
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

            return response;
        }


        public async Task<string> SellerToAgentContactUs(ContactUsRequest contactUsRequest)
        {

            try
            {
                string contactUsRequestJSON = JsonConvert.SerializeObject(contactUsRequest);
                UserDialogs.Instance.ShowLoading();

                // Same contract as SaveContactUs, but posted to the seller-to-agent endpoint.
                var result = await PostStringAsync(Configuration.SellerToAgentContactUsUrl, contactUsRequestJSON);

                UserDialogs.Instance.HideLoading();

                if (result != null)
                {
                    return "Mail Sent Successfully";
                }
            }
            catch (Exception ex)
            {
                ex.LogException();

                UserDialogs.Instance.HideLoading();
            }

            return string.Empty;


        }

        public async Task<string> SendEmail(EmailRequest emailRequest)
        {

            try
            {
                string contactUsRequestJSON = JsonConvert.SerializeObject(emailRequest);
                UserDialogs.Instance.ShowLoading();

                // The email request gets the same treatment as the contact-us requests: only a
                // null result counts as failure.
                var result = await PostStringAsync(Configuration.SendEmailUrl, contactUsRequestJSON);

                UserDialogs.Instance.HideLoading();

                if (result != null)
                {
                    return "Mail Sent Successfully";
                }
            }
            catch (Exception ex)
            {
                ex.LogException();

                UserDialogs.Instance.HideLoading();
            }

            return string.Empty;


        }
    }
}
