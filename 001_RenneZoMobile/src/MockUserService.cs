/*
 * Mocks user-profile, photo and registration calls. Most return null, empty or fixed values, but
 * GetUserProfile works on the locally stored profile. It reads the cached UserProfileRequest
 * through SQLClient, rewrites its first role to seller, applies the seller theme and writes the
 * profile back, so the app then behaves as a seller. Photo uploads return a fixed placeholder
 * image name, and exceptions inside the try blocks are logged and turned into null.
 */
using RenneZo.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockUserService : BaseService, IUserService
    {
        public async Task<string> CreateUserOwnAgent(UserOwnAgent userOwnAgent)
        {
            return null;
        }

        public async Task<userProfileSellerAgents> GetSellerAgentsToEngage(string listingId, string propertyId)
        {
            return null;
        }

        public async Task<UserProfile_SellerAgents_DTO> GetAgentsListToEngage(string userType, string userId, string propertyId, string listingId)
        {
            return null;
        }

        public async Task<UserProfileRequest> GetUserProfile(string userId)
        {
            try
            {
                // The userId argument is not used. The profile comes from the local SQLClient
                // store; when Get yields null, nothing is changed and null is returned.
                var userRequest = SQLClient<UserProfileRequest>.Instance.Get();
                if (userRequest != null)
                {
                    // Assumes Roles has at least one entry; a null or empty Roles throws, which
                    // the catch below logs before returning null.
                    userRequest.Roles[0] = Roles.SELLER.ToString();
                    RoleThemeColor.SellerThemeColor();
                    // Clearing the store before Insert writes the altered profile back in place of
                    // what was stored, so later Get calls see the seller role.
                    SQLClient<UserProfileRequest>.Instance.DeleteAll();
                    SQLClient<UserProfileRequest>.Instance.Insert(userRequest);
                }
                return userRequest;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return null;
        }

        public async Task<UserProfileRequest> SaveUserProfile(UserProfileRequest userProfileRequest)
        {
            try
            {
                // Echoes the passed profile back unchanged; nothing is persisted.
                return userProfileRequest != null ? userProfileRequest : null;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return null;
        }

        public async Task<string> UploadPhoto(string userId, byte[] resizedImage)
        {
            try
            {
                // Each upload method here returns this placeholder file name regardless of the
                // image bytes.
                return "no_profile_gray.png";
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return null;
        }

        public Task<byte[]> DownloadPhoto(string fileName)
        {
            return Task.FromResult<byte[]>(null);
        }

        public async Task<List<UserProfileRequest>> GetUsersByRoleName(string userRole)
        {
            return null;
        }

        public async Task<string> UploadVendorPhoto(string userId, byte[] resizedImage)
        {
            try
            {
                return "no_profile_gray.png";
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return null;
        }

        public async Task<List<PhotoVideoModel>> GetMeltaVanGallery(string userId, string propertyId, string listingId)
        {
            return null;
        }

        public async Task<string> UploadAgentPhoto(string userId, byte[] resizedImage)
        {
            try
            {
                return "no_profile_gray.png";
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return null;
        }

        public async Task<bool> GetUserPaymentStatus(string userId, string txnType, string txnMonth, string txnYear)
        {
            return false;
        }

        public async Task<string> SaveUserRegistration(RegistrationDetail registrationDetail)
        {
            return string.Empty;
        }
    }
}
