/*
 * Fakes user payment settings. Saving payment details always yields a new, empty
 * UserSettingsRequest, and reading them yields null; the userId and request are ignored.
 */
using System;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockUserSettingsService : BaseService, IUserSettingsService
    {
        public async Task<UserSettingsRequest> SavePaymentDetails(string userId, PaymentDetailsRequest paymentDetailsRequest)
        {
            try
            {
                return new UserSettingsRequest();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return new UserSettingsRequest();
        }

        public async Task<UserSettingsRequest> GetPaymentDetails(string userId)
        {
            return null;
        }
    }
}
