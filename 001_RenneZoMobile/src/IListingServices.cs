/*
 * Reports a listing event for tracking, and saves open house invitees with a flag for whether an
 * e-flyer is linked.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IListingServices
    {
        Task<string> ListHubTracking(string externalListingId, string searchPath, ListingTrackingType listingTrackingType, string propertyId);
        Task<bool> SaveOpenHouseInvitees(Events events, bool isEflyerLinked);
    }
}
