/*
 * Supplies home-service data as empty lists wrapped in completed tasks. Service requests, quotes
 * and vendor invoices all come back with no items whatever identifiers are passed, so list views
 * can bind without null checks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockHomeService : BaseService, IHomeService
    {
        public Task<List<HomeService_DTO>> GetHomeServiceRequests(string propertyId, string listingId)
        {
            return Task.FromResult(new List<HomeService_DTO>());
        }

        public Task<List<PropertyQuote>> GetQuotesByListingId(string listingId, string propertyId, string homeServiceId)
        {
            return Task.FromResult(new List<PropertyQuote>());
        }

        public Task<List<VendorInvoiceDetails_DTO>> GetVendorInvoicesByListingId(string propertyId, string listingId, string homeServiceId)
        {
            return Task.FromResult(new List<VendorInvoiceDetails_DTO>());
        }
    }
}
