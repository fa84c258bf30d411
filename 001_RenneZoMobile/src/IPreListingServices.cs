/*
 * Pre-listing steps for a property. Inspections, signage, the lockbox, the photographer choice,
 * photos and videos, e-flyers and home services are saved here, and photos, videos and e-flyers
 * are read back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IPreListingServices
    {
        Task<bool> SaveHomeInspection(HomeInspection homeInspection);
        Task<string> SaveHomeInspectionWithOwnVendor(HomeInspectionWithOwnVendor homeInspectionWithOwnVendor);
        Task<bool> SaveSignage(Signage signage);
        Task<bool> SaveLockbox(LockBox lockBox);
        Task<string> SaveHirePhotographer(bool isHiredPhotographer);
        /// <summary>
        /// SavePhotosVideos has two overloads. This one takes a ready multipart form and returns a
        /// bool; the other takes a PhotosAndVideos and returns a string.
        /// </summary>
        Task<bool> SavePhotosVideos(MultipartFormDataContent multipart);
        Task<List<PhotoVideoModel>> GetPhotosVideos(string ownerId, string propertyId);
        Task<string> SaveEFlyerTemplate(byte[] templateFile, string eFlyerId);
        Task<string> SaveEFlyerDetails(EFlyerRequest eFlyerRequest);
        Task<ObservableCollection<EFlyerRequest>> GetEFlyerDetails(string listingId, string propertyId);
        Task<string> SendEmailEFlyer(EFlyerInputParams eFlyerInputParams);
        Task<bool> SaveHomeServices(HomeServiceRequest homeImprovementRequest);
        Task<string> SavePhotosVideos(PhotosAndVideos photosAndVideos);
    }
}
