/*
 * Simulates the pre-listing workflow, covering inspections, signage, lockboxes, photography,
 * media, e-flyers and home services, with constant answers. Saves that return bool always report
 * true. String-returning saves mostly give an empty string, with "test" for the template upload
 * and "True" for the e-flyer email. Lookups give an empty media list or, for e-flyer details,
 * null. Unlike most neighbouring mocks, it does not derive from BaseService.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;


namespace RenneZo.Mobile
{
    public class MockPreListingServices : IPreListingServices
    {
        public async Task<bool> SaveHomeInspection(HomeInspection homeInspection)
        {
            return true;
        }

        public async Task<bool> SaveSignage(Signage signage)
        {
            return true;
        }

        public async Task<bool> SaveLockbox(LockBox lockBox)
        {
            return true;
        }

        public async Task<string> SaveHirePhotographer(bool isOrdered)
        {
            return string.Empty;
        }

        /// <summary>
        /// The multipart overload reports true, while the PhotosAndVideos overload below returns an
        /// empty string, so the result type depends on which overload is called.
        /// </summary>
        public async Task<bool> SavePhotosVideos(MultipartFormDataContent multipart)
        {
            return true;
        }

        public async Task<string> SaveEFlyerTemplate(byte[] templateFile, string eFlyerId)
        {
            return "test";
        }

        public async Task<string> SaveEFlyerDetails(EFlyerRequest eFlyerRequest)
        {
            return string.Empty;
        }

        /// <summary>
        /// Null rather than an empty collection, so binding code must check before iterating.
        /// </summary>
        public async Task<ObservableCollection<EFlyerRequest>> GetEFlyerDetails(string ownerId, string propertyId)
        {
            return null;
        }

        public async Task<bool> SaveHomeServices(HomeServiceRequest homeImprovementRequest)
        {
            return true;
        }

        public async Task<List<PhotoVideoModel>> GetPhotosVideos(string ownerId, string propertyId)
        {
            return new List<PhotoVideoModel>();
        }

        public async Task<string> SendEmailEFlyer(EFlyerInputParams eFlyerInputParams)
        {
            // Success is signalled by the string "True", not a bool, so callers comparing text
            // must match its casing.
            return "True";
        }

        public async Task<string> SaveHomeInspectionWithOwnVendor(HomeInspectionWithOwnVendor inspectionWithOwnVendor)
        {
            return string.Empty;
        }

        public async Task<string> SavePhotosVideos(PhotosAndVideos photosAndVideos)
        {
            return "";
        }
    }
}
