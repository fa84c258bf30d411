/*
 * Answers the favorites interface with fixed results and stores nothing between calls.
 */
#region Namespaces
using System.Collections.Generic;
using System.Threading.Tasks;
#endregion
namespace RenneZo.Mobile
{
    public class MockFavoritesService :BaseService, IFavoritesService
    {
        public async Task<Favorites> SaveFavourite(Favorites favorites)
        {
           
            return null;

        }
        public async Task<List<PropertyViewDetails>> GetFavourites(string UserId)
        {
           
            // An empty list rather than null, so callers can iterate it without a null check.
            return new List<PropertyViewDetails>();
        }
    }
}
