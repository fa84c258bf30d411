using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockHomeService : BaseService, IHomeService
    {
        public Task<List<HomeService_DTO>> GetHomeServiceRequests(string propertyId, string listingId)
        {
            return null;
        }

        public Task<List<PropertyQuote>> GetQuotesByListingId(string listingId, string propertyId, string homeServiceId)
        {
            return null;
        }

        public Task<List<VendorInvoiceDetails_DTO>> GetVendorInvoicesByListingId(string propertyId, string listingId, string homeServiceId)
        {
            return null;
        }
    }
}
