/*
 * Vendor side of home services: saves a user's own vendor, handles service requests, finds vendors
 * near a point by service name, and manages quotes, invoices, and photos and videos.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IVendorService
    {
        Task<string> SaveOwnVendor(HomeServiceWithOwnVendor serviceWithOwnVendor);
        Task<string> DeleteVendorServiceRequest(ServiceRequest serviceRequest);
        Task<List<ServiceRequestDetails_DTO>> GetVendorServiceRequests(string vendorId);
        /// <summary>
        /// All location and radius arguments are nullable, so a search may pass null for any of
        /// them.
        /// </summary>
        Task<List<UserProfileRequest>> GetVendors(double? latitude, double? longitude, int? mileRadius, string serviceName);
        Task<List<VendorQuote_DTO>> GetQuotesByVendor(string vendorId);
        Task<List<VendorInvoiceDetails_DTO>> GetVendorInvoicesByVendorId(string vendorId);
        Task<string> CreateVendorQuote(Quote quote);
        Task<List<PhotoVideoModel>> GetVendorPhotosVideosUrl(string vendorId);
        Task<string> SaveVendorPhotosVideos(VendorPhotosAndVideos vendorPhotosAndVideos);
    }
}
