/*
 * Vendor invoices: creates an invoice and its number, lists invoices by vendor or by the seller's
 * property and listing, and calculates and commits tax amounts.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IVendorInvoiceService
    {
        Task<string> CreateVendorInvoice(VendorInvoiceRequest invoice);
        Task<List<VendorInvoiceDetails_DTO>> GetInvoicesbyVendor(string vendorId);
        Task<List<VendorInvoiceDetails_DTO>> GetInvoicesBySeller(string propertyId, string listingId);
        Task<string> CreateInvoiceNumber(string vendorId);
        Task<TaxCalculationResponseModel> GetTaxCalculationAmount(TaxCalculationInputParams taxCalculationInputParams);
        Task<TaxCommitResponseModel> CommitTaxAmount(TaxCommitInputParam taxCommitInputParam);
    }
}
