 /*
  * Posts, removes and reads property postings through the BaseService helpers, each wrapped in the
  * UserDialogs loading indicator. The indicator is hidden again both on success and in the catch.
  * PostProperty and UnPostProperty serialize their argument to JSON and return the reply string,
  * with an empty string for both a null reply and a logged exception. GetPostedProperty returns
  * the fetched list, or null on failure.
  */
 using System;
using System.Collections.Generic;
using System.Threading.Tasks;
 using Newtonsoft.Json;
 using System.Net.Http;
 using System.Net.Http.Headers;
 using Acr.UserDialogs;

namespace RenneZo.Mobile
{
    public class PropertyPostingService : BaseService, IPropertyPosting
    {
        public async Task<List<PropertyPostingRequest>> GetPostedProperty(string listingId, string propertyId, bool isShowLoader=true)
        {
            try
            {
                // When isShowLoader is false the indicator is not shown, but HideLoading still
                // runs after the request and on failure.
                if (isShowLoader)
                    UserDialogs.Instance.ShowLoading();
                List<PropertyPostingRequest> result = await GetAsync<List<PropertyPostingRequest>>(Configuration.GetPostedPropertyUrl + "?listingId=" + listingId + "&propertyId=" + propertyId);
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

        public async Task<string> PostProperty(PropertyPostingRequest propertyPostingRequest)
        {
            try
            {
                string json = JsonConvert.SerializeObject(propertyPostingRequest);
                UserDialogs.Instance.ShowLoading();
                var response = await PostStringAsync(Configuration.PostPropertyUrl, json);
                UserDialogs.Instance.HideLoading();
                if (response != null)
                    return response;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return "";
        }

		/// <summary>
		/// Mirrors PostProperty step for step, differing only in the MasterParams body and
		/// Configuration.UnPostPropertyUrl.
		/// </summary>
		public async Task<string> UnPostProperty(MasterParams masterParamsRequest)
		{
			try
			{
				string json = JsonConvert.SerializeObject(masterParamsRequest);
				UserDialogs.Instance.ShowLoading();
				var response = await PostStringAsync(Configuration.UnPostPropertyUrl, json);
				UserDialogs.Instance.HideLoading();
				if (response != null)
					return response;
			}
			catch (Exception ex)
			{
				ex.LogException();
				UserDialogs.Instance.HideLoading();
			}

			return "";
		}
    }
}
