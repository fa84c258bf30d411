/*
 * Saves and lists a user's favourites through the inherited BaseService helpers, wrapping each
 * request in the loading indicator and logging any exception instead of throwing it. SaveFavourite
 * posts the favourite as JSON and returns the Favorites object read from the reply, or null on
 * failure. GetFavourites fetches property details by user id.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class FavoritesService : BaseService, IFavoritesService
    {
        public async Task<Favorites> SaveFavourite(Favorites favorites)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                string requestUri = JsonConvert.SerializeObject(favorites);
                var result= await PostAsync<Favorites>(Configuration.SaveFavouriteUrl, requestUri.ToString());
                UserDialogs.Instance.HideLoading();
                return result;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return null;

        }

        public async Task<List<PropertyViewDetails>> GetFavourites(string UserId)
        {
            // Starts as an empty list, so a request that throws yields an empty list to the
            // caller, while a null from GetAsync is still returned as null.
            List<PropertyViewDetails> lstFav = new List<PropertyViewDetails>();
            try
            {
                UserDialogs.Instance.ShowLoading();
                lstFav = await GetAsync<List<PropertyViewDetails>>(Configuration.GetFavourites+ "?userId=" + UserId);
                UserDialogs.Instance.HideLoading();
                return lstFav;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return lstFav;
        }

    }
}
