/*
 * Contact-us messages, including seller-to-agent ones, general email, and looking up a user ID
 * from an email.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IUtilityService
    {
        Task<string> SaveContactUs(ContactUsRequest contactUsRequest);
        Task<string> GetUserIdByEmail(string email);
        Task<string> SellerToAgentContactUs(ContactUsRequest contactUsRequest);
        Task<string> SendEmail(EmailRequest emailRequest);
    }
}
