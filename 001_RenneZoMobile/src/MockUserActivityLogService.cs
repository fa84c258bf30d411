/*
 * Answers the activity log interface with fixed results: both queries, by listing and by user,
 * yield null whatever the arguments.
 */
#region Namespaces
using System.Collections.Generic;
using System.Threading.Tasks;
#endregion

namespace RenneZo.Mobile
{
    /// <para>Service</para>
    ///     <description>UserActivityService is used to save,Get user activities</description>
    /// <seealso cref="BaseService" />
    /// <seealso cref="IUserActivityLogService" />
    public class MockUserActivityLogService : BaseService, IUserActivityLogService
    {
        public async Task<List<UserActivityLog>> GetActivitiesByListingId(string listingId, string service, string partitionKey)
        {
            return null;
        }

        /// <summary>
        /// isShowLoader is ignored. The result is null, not an empty list, so callers must
        /// null-check before enumerating.
        /// </summary>
        public async Task<List<UserActivityLogResponse>> GetActivitiesByUserId(string userId, bool isShowLoader = true)
        {

            return null;
        }
    }
}
