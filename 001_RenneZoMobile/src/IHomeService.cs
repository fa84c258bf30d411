/*
 * For a property and listing, lists the home service requests and, for one home service, its
 * quotes and vendor invoices.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IHomeService
    {
        Task<List<HomeService_DTO>> GetHomeServiceRequests(string propertyId, string listingId);
        /// <summary>
        /// Argument order differs here: listingId comes before propertyId.
        /// </summary>
        Task<List<PropertyQuote>> GetQuotesByListingId(string listingId, string propertyId, string homeServiceId);
        Task<List<VendorInvoiceDetails_DTO>> GetVendorInvoicesByListingId(string propertyId, string listingId, string homeServiceId);
    }
}
