/*
 * Saved property searches for each user: lists them by filter name, saves an advanced filter,
 * deletes one, and removes a property from a filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IPropertyFilterService
    {
        Task<bool> DeletePropertyFilter(string id, string userId);
        Task<List<PropertyFilter>> GetFilters(string userId, string filterName, bool showLoader = true);
        Task<bool> RemovePropertyFromFilter(string userId, string propertyId, string externalPropertyId);
        Task<PropertyFilter> SaveAdvancedPropertyFilter(PropertyFilter propertyFilter);
    }
}
