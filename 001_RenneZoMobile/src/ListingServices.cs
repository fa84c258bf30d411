/*
 * Sends listing view tracking events and open house invitations to web services. ListHubTracking
 * builds a deep link for the listing and passes it, with app and device details, as query
 * parameters; SaveOpenHouseInvitees posts an event as JSON. Both log and swallow exceptions and
 * return a fallback value instead of throwing.
 */
using Acr.UserDialogs;
using RenneZo.Mobile;
using RenneZo.Models;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class ListingServices : BaseService, IListingServices
    {
        public async Task<string> ListHubTracking(string externalListingId, string searchPath, ListingTrackingType listingTrackingType, string propertyId)
        {
            try
            {
                // Tracking types other than the two handled below keep this base deep link.
                string deepLinkUrl = Configuration.DeepLinkUrlBase;
                switch (listingTrackingType)
                {
                    case ListingTrackingType.SEARCH_RESULT_VIEWED:
                        deepLinkUrl = Configuration.DeepLinkPropertySearch + "&param1=" + externalListingId;
                        break;
                    case ListingTrackingType.DETAIL_PAGE_VIEWED:
                        deepLinkUrl = Configuration.DeepLinkPropertyDetail + "&param1=" + propertyId + "&param2=" + externalListingId;
                        break;
                }
                // Only the deep link is URL-encoded, because it carries its own query string. The
                // event time is DateTime.UtcNow formatted with the current culture.
                string url = Configuration.ListHubTrackingUrl + "?mp=LISTHUB_PROVIDER_ID&ev=" + searchPath + "&et=" + DateTime.UtcNow + "&v=3&ep=" + WebUtility.UrlEncode(deepLinkUrl) + "&lkey=" + externalListingId + "&ua=MeltaVan" + Configuration.AppVersion + "&clid=" + Settings.DeviceId;
                return await GetAsyncNoAuth<string>(url);
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            // Reached only after an exception.
            return string.Empty;
        }

        //To Save the openhouse invitees
        public async Task<bool> SaveOpenHouseInvitees(Events events, bool isEflyerLinked)
        {
            try
            {
                var data = JsonConvert.SerializeObject(events);
                UserDialogs.Instance.ShowLoading();
                var isSuccess = await PostStringAsync(Configuration.SaveOpenHouseInviteesUrl+"?isEflyerLinked="+ isEflyerLinked.ToString(), data);

                UserDialogs.Instance.HideLoading();
                // Any non-null response, including an empty string, counts as success.
                // isEflyerLinked goes into the URL as True or False.
                if (isSuccess != null)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return false;
        }
    }
}
