/*
 * Reads a property's details by listing, property and external listing IDs, and saves listing
 * details, optionally as an agent.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IHomeDetailsService
    {
        Task<PropertyDetailsRequest> GetPropertyDetails(string listingId, string propertyId, string externalListingId);
        Task<PropertyListingDetail> SaveHomeDetails(PropertyListingDetail propertyListingDetail, bool IsAgent = false);
    }
}
