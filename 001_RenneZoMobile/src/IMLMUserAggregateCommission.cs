/*
 * Commission data for a user: genealogy users, payouts for a month and a year (both passed as
 * strings), and aggregate commission built from a request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IMLMUserAggregateCommission
    {
        Task<List<GenealogyUser>> GetGenealogyUsers(string userId);
        Task<Payouts_DTO> GetPayoutsToCyviRaByUserId(string userId, string month, string year);
        Task<UserAggregateCommissionResponse> GetUserAggregateCommission(UserAggregateCommissionRequest request);
    }
}
