/*
 * Answers the property posting interface with fixed results: listing posted properties yields
 * null, and posting or unposting yields an empty string without sending anything.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockPropertyPostingService : BaseService, IPropertyPosting
    {
        public async Task<List<PropertyPostingRequest>> GetPostedProperty(string listingId, string propertyId, bool isShowLoader = true)
        {
            return null;
        }

        public async Task<string> PostProperty(PropertyPostingRequest propertyPostingRequest)
        {
            return "";
        }

        public async Task<string> UnPostProperty(MasterParams masterParamsRequest)
        {
            return "";
        }
    }
}
