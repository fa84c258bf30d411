/*
 * Home valuation: an estimate from request parameters, saving a price, property history, and
 * valuation figures looked up by external property ID.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IHomeValueService
    {
        Task<HomeValueRequest> GetHomeValue(HomeValueParams homeValueParams);
        /// <summary>
        /// price is nullable. showLoader has no default, unlike the loader flags on GetFavmValues.
        /// </summary>
        Task<string> SaveHomeValuePrice(string Id, string OwnerId, string propertyId, string listingId, string partitionKey, string activityById, string activityByRole, long? price, bool showLoader);
        Task<List<PropertyHistory>> GetPropertyHistory(string externalPropertyId);
        Task<FirstAmericanValuation> GetFavmValues(string externalPropertyId, bool isSearch = false, bool isShowingLoader = true);
    }
}
