/*
 * User profiles and media. Reads and saves profiles, lists users by role, uploads photos for
 * users, vendors and agents, downloads a photo by file name, and covers the gallery, payment
 * status and registration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IUserService
    {
        Task<UserProfileRequest> GetUserProfile(string userId);
        Task<UserProfileRequest> SaveUserProfile(UserProfileRequest userProfileRequest);
        Task<string> UploadPhoto(string userId, byte[] resizedImage);
        Task<string> UploadVendorPhoto(string userId, byte[] resizedImage);
        Task<string> UploadAgentPhoto(string userId, byte[] resizedImage);
        Task<byte[]> DownloadPhoto(string fileName);
        Task<List<UserProfileRequest>> GetUsersByRoleName(string userRole);
        Task<List<PhotoVideoModel>> GetMeltaVanGallery(string userId, string propertyId, string listingId);
        /// <summary>
        /// Payment status is checked per transaction type, month and year, each given as a string.
        /// </summary>
        Task<bool> GetUserPaymentStatus(string userId, string txnType, string txnMonth, string txnYear);
        Task<string> SaveUserRegistration(RegistrationDetail registrationDetail);
    }
}
