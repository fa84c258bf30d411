/*
 * Wraps two calendar-slot calls to the backend and shows the shared UserDialogs loading indicator
 * while each request runs. The indicator is hidden again on success and in the catch. BookUserSlot
 * posts a JSON body through the inherited PostAsync, and GetAvailableSlotsByUser reads a list
 * through GetAsync. Neither lets an exception escape: each logs it and falls back to a default
 * result.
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
    public class EventsService : BaseService, IEventsService
    {
        public async Task<string> BookUserSlot(UserCalendarSlotEditParams userCalendarSlotEditParams)
        {
            // Stays empty if serialization or the post throws, so callers get an empty string
            // instead of an exception.
            string result = string.Empty;
            try
            {
                // The serialized params in requestUri are sent as the post body to
                // Configuration.BookUserSlotUrl.
                string requestUri = JsonConvert.SerializeObject(userCalendarSlotEditParams);
                UserDialogs.Instance.ShowLoading();
                result = await PostAsync<string>(Configuration.BookUserSlotUrl, requestUri.ToString());
                UserDialogs.Instance.HideLoading();
                return result;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return result;
        }

        public async Task<List<Event_DTO>> GetAvailableSlotsByUser(string userId)
        {
            // Returned as null both when the request throws and when GetAsync yields null, so
            // callers must check for null instead of an empty list.
            List<Event_DTO> events = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                var response = await GetAsync<List<Event_DTO>>(Configuration.GetAvailableSlotsByUserUrl + "?userId=" + userId);
                UserDialogs.Instance.HideLoading();
                if (response != null)
                    return response;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return events;
        }        
    }
}
