/*
 * Properties and listings: saves them, fetches them by owner, ID or address, lists a user's
 * properties, unlists one, and uploads a picture given as bytes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IPropertyService
    {
        Task<PropertyListingDetail> SaveProperty(PropertyListingDetail propertyListingDetail);
        Task<PropertyListingDetail> GetPropertyByUserId(string ownerId, string propertyId, bool IsAgent = false);
        Task<string> UnlistProperty(string listingId, string propertyId);
        /// <summary>
        /// isSearch and isShowingLoader mirror the same flags on IHomeValueService.GetFavmValues.
        /// </summary>
        Task<List<PropertyListingDetail>> GetPropertyByAddress(Address address, bool isSearch = false, bool isShowingLoader = true);
        Task<PropertyListingDetail> GetPropertyById(string Id, string propertyId);
        Task<string> UploadPropertyPic(byte[] file);
        Task<PropertyListingDetail> SaveSearchProperty(PropertyListingDetail propertyListingDetail);
        Task<List<PropertyListingDetail>> GetUserProperties(string userId);
    }
}
