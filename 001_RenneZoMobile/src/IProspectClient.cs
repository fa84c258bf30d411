/*
 * Prospects and clients of an agent or a vendor. Only the agent clients come wrapped in a
 * ServiceResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IProspectClient
    {
        Task<List<ProspectClient>> GetAgentProspects(string agentId);
        Task<ServiceResult<List<ProspectClient>>> GetAgentClients(string agentId);
        Task<List<ProspectClient>> GetVendorClients(string vendorId);
        Task<List<ProspectClient>> GetVendorProspects(string vendorId);
    }
}
