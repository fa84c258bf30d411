/*
 * Gives IVendorService an implementation that makes no requests: the string methods return an
 * empty string and the list methods return null.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class MockVendorRequestService : BaseService, IVendorService
    {
        /// <summary>
        /// Returns without touching serviceRequest, so nothing is deleted.
        /// </summary>
        public async Task<string> DeleteVendorServiceRequest(ServiceRequest serviceRequest)
        {
            return String.Empty;
        }
        public async Task<List<ServiceRequestDetails_DTO>> GetVendorServiceRequests(string vendorId)
        {
            return null;
        }
        public async Task<List<UserProfileRequest>> GetVendors(double? latitude, double? longitude, int? mileRadius, string serviceName)
        {
            return null;
        }
        public async Task<string> SaveOwnVendor(HomeServiceWithOwnVendor serviceWithOwnVendor)
        {
            return String.Empty;
        }
        /// <summary>
        /// This method and the next build their completed task with Task.FromResult instead of the
        /// async keyword. Callers get the same kind of finished task with a null result as from the
        /// async methods.
        /// </summary>
        public Task<List<VendorQuote_DTO>> GetQuotesByVendor(string vendorId)
        {
            return Task.FromResult<List<VendorQuote_DTO>>(null);
        }
        public Task<List<VendorInvoiceDetails_DTO>> GetVendorInvoicesByVendorId(string vendorId)
        {
            return Task.FromResult<List<VendorInvoiceDetails_DTO>>(null);
        }
        public async Task<string> CreateVendorQuote(Quote quote)
        {
            return string.Empty;
        }
        public async Task<List<PhotoVideoModel>> GetVendorPhotosVideosUrl(string vendorId)
        {
            return null;
        }
        public async Task<string> SaveVendorPhotosVideos(VendorPhotosAndVideos vendorPhotosAndVideos)
        {
            return String.Empty;
        }
    }
}
