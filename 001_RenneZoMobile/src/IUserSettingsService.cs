/*
 * Saves and reads a user's payment details; both calls return the user's settings.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IUserSettingsService
    {
        Task<UserSettingsRequest> SavePaymentDetails(string userId, PaymentDetailsRequest paymentDetailsRequest);
        Task<UserSettingsRequest> GetPaymentDetails(string userId);
    }
}
