/*
 * Reads activity logs, either for a listing within one service and partition key, or for a user.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IUserActivityLogService
    {
        Task<List<UserActivityLog>> GetActivitiesByListingId(string listingId, string service, string partitionKey);
        Task<List<UserActivityLogResponse>> GetActivitiesByUserId(string userId, bool isShowLoader = true);
    }
}
