/*
 * Answers the prospect and client interface with fixed results; all four lookups yield null for
 * any agent or vendor id.
 */
#region Namespaces
using System.Collections.Generic;
using System.Threading.Tasks;
#endregion
namespace RenneZo.Mobile
{
    public class MockProspectClientService : BaseService, IProspectClient
    {
        public async Task<List<ProspectClient>> GetAgentProspects(string agentId)
        {
            return null;
        }

        /// <summary>
        /// The whole ServiceResult is null here, not a result holding an empty list, so callers
        /// must check it before reading inside.
        /// </summary>
        public async Task<ServiceResult<List<ProspectClient>>> GetAgentClients(string agentId)
        {
            return null;
        }

        public async Task<List<ProspectClient>> GetVendorClients(string vendorId)
        {
            return null;
        }

        public async Task<List<ProspectClient>> GetVendorProspects(string vendorId)
        {
            return null;
        }

    }
}
