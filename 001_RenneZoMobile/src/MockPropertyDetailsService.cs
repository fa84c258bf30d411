/*
 * Stands in for property storage and search. Every method ignores its inputs, and most lookups and
 * saves resolve to null. GetPropertyByUserId returns a new, empty PropertyListingDetail, and
 * unlisting or uploading a picture yields an empty string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;


namespace RenneZo.Mobile
{
    public class MockPropertyDetailsService : BaseService, IPropertyService
    {
        public async Task<PropertyListingDetail> SaveProperty(PropertyListingDetail propertyListingDetail)
        {
            return null;

        }

        /// <summary>
        /// This is the only method here that hands back a non-null object, so screens opening an
        /// owner's property get blank fields rather than a null.
        /// </summary>
        public async Task<PropertyListingDetail> GetPropertyByUserId(string ownerId, string propertyId, bool IsAgent = false)
        {
            return new PropertyListingDetail();
        }

        public async Task<string> UnlistProperty(string listingId, string propertyId)
        {
            return "";
        }

        public async Task<List<PropertyListingDetail>> GetPropertyByAddress(Address address, bool isSearch = false, bool isShowingLoader = true)
        {
            return null;
        }
        public async Task<PropertyListingDetail> GetPropertyById(string Id, string propertyId)
        {
            return null;
        }


        public async Task<string> UploadPropertyPic(byte[] file)
        {
            return "";
        }

        public async Task<PropertyListingDetail> SaveSearchProperty(PropertyListingDetail propertyListingDetail)
        {
            return null;

        }


        public async Task<List<PropertyListingDetail>> GetUserProperties(string userId)
        {
            return null;
        }
    }
}
