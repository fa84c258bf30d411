/*
 * Calls the server for user calendar events and the MLS posting status: accepting, deleting,
 * listing and saving events. Each call shows the UserDialogs loading indicator, hides it after the
 * request, and on an exception logs it and returns an empty string or null instead of throwing.
 * Only GetUserEventsByUser writes to local storage, adding the fetched events to the Event_DTO
 * table.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class UserActivitiesService : BaseService, IUserActivitiesService
    {
        /// <summary>
        /// Sends both ids in the query with an empty body. Returns the response when it is
        /// non-empty, otherwise "".
        /// </summary>
        public async Task<string> AcceptEvent(string eventId, string userId)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var responseString = await PostStringAsync($"{Configuration.AcceptEventUrl}?userId=" + userId + "&eventId=" + eventId, "");
                UserDialogs.Instance.HideLoading();
                if (!string.IsNullOrEmpty(responseString))
                {
                    return responseString;
                }
            }
            catch (Exception ex)
            {
                // The indicator is hidden on this error path as well.
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return "";
        }

        /// <summary>
        /// Also posts an empty body with the ids in the query. The PostAsync result is passed back
        /// unchanged, and "" is returned only after an exception.
        /// </summary>
        public async Task<string> DeleteEvent(string Id, string partitionKey)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var result = await PostAsync<string>($"{Configuration.DeleteEventUrl}?Id=" + Id + "&partitionKey=" + partitionKey, "");
                UserDialogs.Instance.HideLoading();
                return result;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return "";
        }

        /// <summary>
        /// The userId argument is sent as ownerId. A null or empty status and a thrown request all
        /// come back as "".
        /// </summary>
        public async Task<string> GetMLSPostingStatus(string userId, string propertyId)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var result = await GetAsync<string>($"{Configuration.GetMLSPostingStatusUrl}?ownerId=" + userId + "&propertyId=" + propertyId);
                UserDialogs.Instance.HideLoading();
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }
            catch (Exception ex)
            {
                // The indicator is hidden on this error path as well.
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return "";
        }

        /// <summary>
        /// Fetches the user's events, adds them to the local table and returns them. The events
        /// variable is never assigned, so null is returned whenever the response is null or the
        /// call throws.
        /// </summary>
        public async Task<List<Event_DTO>> GetUserEventsByUser(string userId, bool isShowLoader=true)
        {
            List<Event_DTO> events = null;
            try
            {
                if(isShowLoader)
                {
                    UserDialogs.Instance.ShowLoading();
                }
                var serviceData = await GetAsync<List<Event_DTO>>($"{Configuration.GetEventsUrl}?userId=" + userId);
                UserDialogs.Instance.HideLoading();
                if (serviceData != null)
                {
                    // There is no DeleteAll before this insert, unlike the activity-log and offer
                    // fetches, so rows from earlier calls are not cleared here.
                    SQLClient<Event_DTO>.Instance.InsertAll(serviceData);
                    return serviceData;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return events;
        }

        /// <summary>
        /// Serializes the event to JSON, posts it and returns the raw response text, or "" after an
        /// exception.
        /// </summary>
        public async Task<string> SaveEvent(Events events)
        {

            try
            {
                var userOfferJson = JsonConvert.SerializeObject(events).ToString();
                UserDialogs.Instance.ShowLoading();
                var responseString = await PostStringAsync($"{Configuration.SaveEventUrl}", userOfferJson.ToString());
                UserDialogs.Instance.HideLoading();
                return responseString;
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
