/*
 * Simulates email and contact-us calls by checking only whether a request object was supplied. A
 * non-null request gives a success string and null gives an empty string. The email lookup always
 * returns an empty string.
 */
using System;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockUtilityService : IUtilityService
    {
        public async Task<string> SendEmail(EmailRequest emailRequest)
        {
            try
            {

                // The non-null result is "Email Sent!!" here but "success" for the contact-us
                // methods, so callers must check the exact text for each method.
                return emailRequest != null ? "Email Sent!!" : string.Empty;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return null;
        }

        public async Task<string> SaveContactUs(ContactUsRequest contactUsRequest)
        {
            try
            {
                return contactUsRequest != null ? "success" : string.Empty;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return null;
        }

        public async Task<string> GetUserIdByEmail(string email)
        {
            return "";
        }

        public async Task<string> SellerToAgentContactUs(ContactUsRequest contactUsRequest)
        {
            try
            {
                return contactUsRequest != null ? "success" : string.Empty;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return null;
        }
    }
}
