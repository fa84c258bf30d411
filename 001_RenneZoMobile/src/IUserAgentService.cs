/*
 * Agents for a user: creates the user's own agent, lists agents to engage within a mile radius of
 * a point, and verifies an agent.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IUserAgentService
    {
        Task<string> CreateUserOwnAgent(UserOwnAgent userOwnAgent);
        Task<List<UserAgentWithAgentProfile>> GetAgentsListToEngage(string userType, string userId, string propertyId, string listingId, double latitude, double longitude, int mileRadius);
        Task<string> AgentsVerification(HomeValueVerificationRequest userAgent);
    }
}
