/*
 * Saves a favourite and lists a user's favourite properties with their view details.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IFavoritesService
    {
        Task<Favorites> SaveFavourite(Favorites favorites);
        Task<List<PropertyViewDetails>> GetFavourites(string UserId);
    }
}
