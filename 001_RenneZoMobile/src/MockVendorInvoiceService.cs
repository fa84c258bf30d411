/*
 * Stands in for IVendorInvoiceService without any network access: every method completes
 * immediately with an empty string or null, so callers that use it must tolerate those values.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class MockVendorInvoiceService : BaseService, IVendorInvoiceService
    {
        /// <summary>
        /// The async methods here contain no await, so each runs synchronously and returns an
        /// already completed task.
        /// </summary>
        public async Task<string> CreateVendorInvoice(VendorInvoiceRequest invoice)
        {
            return string.Empty;
        }
        public async Task<List<VendorInvoiceDetails_DTO>> GetInvoicesbyVendor(string vendorId)
        {
            return null;
        }

        public async Task<List<VendorInvoiceDetails_DTO>> GetInvoicesBySeller(string propertyId, string listingId)
        {
            return null;
        }

        public async Task<string> CreateInvoiceNumber(string vendorId)
        { 
            return string.Empty;
        }
        public async Task<TaxCalculationResponseModel> GetTaxCalculationAmount(TaxCalculationInputParams taxCalculationInputParams)
        {
            return null;
        }
        public async Task<TaxCommitResponseModel> CommitTaxAmount(TaxCommitInputParam taxCommitInputParam)
        {
            return null;
        }
    }
}
