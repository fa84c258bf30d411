/*
 * Returns completed tasks carrying default values for property-detail lookups and home-detail
 * saves, so callers get null for both without any real work being awaited.
 */
using RenneZo.Models;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockHomeDetailsService : BaseService, IHomeDetailsService
    {

        public Task<PropertyDetailsRequest> GetPropertyDetails(string listingId, string propertyId, string externalListingId)
        {
            return Task.FromResult(default(PropertyDetailsRequest));
        }

        /// <summary>
        /// The passed listing detail is not echoed back; the result is default whatever IsAgent is.
        /// </summary>
        public Task<PropertyListingDetail> SaveHomeDetails(PropertyListingDetail propertyListingDetail, bool IsAgent = false)
        {
            return Task.FromResult(default(PropertyListingDetail));
        }
    }
}
