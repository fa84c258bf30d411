/*
 * Fetches client and prospect lists for an agent or a vendor, one GET per method with the id
 * appended as a query parameter. Each call shows the UserDialogs loading indicator and hides it
 * after the response or in the catch. It logs any exception and then returns null, since every
 * result variable starts out null. GetAgentClients differs from the rest: it goes through
 * GetServiceAsync and returns a ServiceResult wrapper instead of the bare list.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;

namespace RenneZo.Mobile
{
    public class ProspectClientService : BaseService, IProspectClient
    {
        public async Task<List<ProspectClient>> GetAgentProspects(string agentId)
        {
            List<ProspectClient> prospectClient = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                prospectClient = await GetAsync<List<ProspectClient>>(Configuration.GetAgentProspectsUrl + "?agentId=" + agentId);
                UserDialogs.Instance.HideLoading();
                // The list from GetAsync is passed straight through, so a null from it reaches the
                // caller just as a failed request does.
                return prospectClient;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return prospectClient;
        }

        public async Task<ServiceResult<List<ProspectClient>>> GetAgentClients(string agentId)
        {           
            ServiceResult<List<ProspectClient>> prospectClient = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                // GetServiceAsync yields a ServiceResult<List<ProspectClient>> and not the list
                // itself; the caller gets null instead of a wrapper only when this call throws.
                prospectClient = await GetServiceAsync<List<ProspectClient>>(Configuration.GetAgentClientUrl + "?agentId=" + agentId);              
                UserDialogs.Instance.HideLoading();
                return prospectClient;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return prospectClient;
        }

        public async Task<List<ProspectClient>> GetVendorClients(string vendorId)
        {
            List<ProspectClient> prospectClient = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Same pattern as GetAgentProspects with vendorId in the query; this method and
                // GetVendorProspects differ only in the configured URL.
                prospectClient = await GetAsync<List<ProspectClient>>(Configuration.GetVendorClientUrl + "?vendorId=" + vendorId);
                UserDialogs.Instance.HideLoading();
                return prospectClient;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return prospectClient;
        }

        public async Task<List<ProspectClient>> GetVendorProspects(string vendorId)
        {
            List<ProspectClient> prospectClient = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                prospectClient = await GetAsync<List<ProspectClient>>(Configuration.GetVendorProspectUrl + "?vendorId=" + vendorId);
                UserDialogs.Instance.HideLoading();
                return prospectClient;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return prospectClient;
        }
    }
}
