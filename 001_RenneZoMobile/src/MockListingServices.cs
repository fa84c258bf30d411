/*
 * Simulates favourites and listing tracking. Deleting and saving a favourite report the literal
 * "success", and the favourites list is empty. Tracking returns an empty string, and saving
 * open-house invitees reports true, all regardless of input.
 */
using RenneZo.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockListingServices : BaseService, IListingServices
    {
        public async Task<string> DeleteFavourite(string UserId, string listingId)
        {
            return "success";
        }

        public async Task<List<PropertyViewDetails>> GetFavourites(string UserId)
        {
            return new List<PropertyViewDetails>();
        }

        /// <summary>
        /// No tracking event is recorded for any ListingTrackingType.
        /// </summary>
        public  async Task<string> ListHubTracking(string externalListingId, string searchPath, ListingTrackingType listingTrackingType, string propertyId)
        {
            return string.Empty;
        }

        public  async Task<string> SaveFavourite(Favorites favorites)
        {
            return "success";
        }

        public  async Task<bool> SaveOpenHouseInvitees(Events events, bool isEflyerLinked)
        {
            return true;
        }
    }
}
