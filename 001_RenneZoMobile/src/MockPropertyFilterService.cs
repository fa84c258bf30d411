/*
 * Answers the property filter interface with fixed results and keeps no filters between calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockPropertyFilterService : BaseService, IPropertyFilterService
    {
        public async Task<bool> DeletePropertyFilter(string id, string userId)
        {
            return false;
        }

        public async Task<List<PropertyFilter>> GetFilters(string userId, string filterName, bool showLoader = true)
        {
            // An empty list, not null, whatever the user or filter name; showLoader has no effect.
            return new List<PropertyFilter>();
        }

        public async Task<bool> RemovePropertyFromFilter(string userId, string propertyId, string externalPropertyId)
        {
            return true;
        }

        public async Task<PropertyFilter> SaveAdvancedPropertyFilter(PropertyFilter propertyFilter)
        {
            // Null rather than the given filter, so callers that read the saved result must handle
            // null.
            return null;
        }
    }
}
