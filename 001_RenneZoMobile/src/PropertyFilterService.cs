 /*
  * Manages saved property filters against the backend and mirrors them in a local
  * SQLClient<PropertyFilter> table. GetFilters replaces the whole local table with the fetched
  * list, and SaveAdvancedPropertyFilter replaces it with the single saved filter. The table
  * therefore holds whatever the later of those two calls stored. The two removal methods post an
  * empty body with their arguments in the query string and treat a non-empty reply as success.
  * Every call wraps its request in the loading indicator and logs and swallows exceptions.
  */
 using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class PropertyFilterService : BaseService, IPropertyFilterService
    {
        public async Task<bool> DeletePropertyFilter(string id, string userId)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Success is judged only by a non-empty reply string; a null or empty reply, or an
                // exception, returns false.
                var response = await PostStringAsync(Configuration.DeletePropFilterUrl + "?userId=" + Settings.LoggedInUserId + "&id=" + id, "");
                UserDialogs.Instance.HideLoading();
                if(!string.IsNullOrEmpty(response))
                    return true;
            }
            catch (Exception ex )
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return false;
        }

        public async Task<List<PropertyFilter>> GetFilters(string userId, string filterName, bool showLoader=true)
        {
            List<PropertyFilter> objPropertyFilter = null;
            try
            {
                objPropertyFilter = new List<PropertyFilter>();
                // With showLoader false no indicator is shown, though HideLoading is still called
                // after the request.
                if(showLoader)
                    UserDialogs.Instance.ShowLoading();
                objPropertyFilter = await GetAsync<List<PropertyFilter>>(Configuration.GetFilters + "?userId=" + userId + "&filterName=" + filterName);
                UserDialogs.Instance.HideLoading();

                // The local table is cleared even when the server returns null, so a null reply
                // leaves no cached filters, while a thrown request skips this and keeps the old
                // rows. If the request throws, the empty list created above is returned.
                SQLClient<PropertyFilter>.Instance.DeleteAll();
                if (objPropertyFilter != null)
                    SQLClient<PropertyFilter>.Instance.InsertOrReplaceAll(objPropertyFilter);
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }


            return objPropertyFilter;
        }

        public async Task<bool> RemovePropertyFromFilter(string userId, string propertyId, string externalPropertyId)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var response = await PostStringAsync(Configuration.RemovePropFilterUrl + "?userId=" + Settings.LoggedInUserId + "&externalPropertyId=" + externalPropertyId + "&propertyId=" + propertyId, "");
                UserDialogs.Instance.HideLoading();
                // Same rule as DeletePropertyFilter: only a non-empty reply counts as removed.
                if (!string.IsNullOrEmpty(response))
                    return true;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return false;
        }

        public async Task<PropertyFilter> SaveAdvancedPropertyFilter(PropertyFilter propertyFilter)
        {
            PropertyFilter objPropertyFilter = null;
            try
            {
                objPropertyFilter = new PropertyFilter();
                UserDialogs.Instance.ShowLoading();
                string json = JsonConvert.SerializeObject(propertyFilter);
                objPropertyFilter = await PostAsync<PropertyFilter>(Configuration.SaveAdvancedFilterUrl, json);
                UserDialogs.Instance.HideLoading();

                //Delete existing filter and save new filter
                if (objPropertyFilter != null) {
                    SQLClient<PropertyFilter>.Instance.DeleteAll();
                    SQLClient<PropertyFilter>.Instance.Insert(objPropertyFilter);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return objPropertyFilter;

        }
    }
}
