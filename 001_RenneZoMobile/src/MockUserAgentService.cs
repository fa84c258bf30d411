/*
 * Answers the user agent interface with fixed results: verification and creating an own agent
 * yield an empty string, and the list of agents to engage yields null.
 */
#region Namespaces
using System.Collections.Generic;
using System.Threading.Tasks;
#endregion

namespace RenneZo.Mobile
{
    public class MockUserAgentService : BaseService,IUserAgentService
    {

        public async Task<string> AgentsVerification(HomeValueVerificationRequest homeValueVerificationRequest)
        {
            

            return string.Empty;
        }

        public async Task<string> CreateUserOwnAgent(UserOwnAgent userOwnAgent)
        {
           
            return string.Empty;
        }

        /// <summary>
        /// This method is not async, so the null is wrapped with Task.FromResult; the location and
        /// mileRadius do not affect the result.
        /// </summary>
        public Task<List<UserAgentWithAgentProfile>> GetAgentsListToEngage(string userType, string userId, string propertyId, string listingId, double latitude, double longitude, int mileRadius)
        {
            return Task.FromResult<List<UserAgentWithAgentProfile>>(null);
        }
    }
}
