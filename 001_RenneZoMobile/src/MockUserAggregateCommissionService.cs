/*
 * Returns no commission data. Genealogy users, payouts and aggregate commission lookups all
 * resolve to null whatever user, month or year is given, and saving account details returns an
 * empty string without storing anything.
 */
using RenneZo.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockUserAggregateCommissionService : BaseService, IMLMUserAggregateCommission
    {
        public async Task<List<GenealogyUser>> GetGenealogyUsers(string userId)
        {
            return null;
        }

        public async Task<Payouts_DTO> GetPayoutsToCyviRaByUserId(string userId, string month, string year)
        {
            return null;
        }

        public async Task<UserAggregateCommissionResponse> GetUserAggregateCommission(UserAggregateCommissionRequest request)
        {
            return null;
        }

        public async Task<string> SaveUserAccountDetails(Payment_DTO payment)
        {
            return "";
        }
    }
}
