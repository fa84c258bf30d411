/*
 * Sends property calendar changes to the server and reads available viewing slots. Posting methods
 * serialize their argument to JSON, and the read builds a query string. Every call shows the
 * UserDialogs loading indicator, hides it after the request, and on an exception logs it, hides
 * the indicator and returns null or an empty string instead of throwing. Nothing here touches
 * local storage.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class PropertyCalendarService : BaseService, IPropertyCalendar
    {
        /// <summary>
        /// Uses PostServiceAsync, which yields a ServiceResult&lt;string&gt; wrapper rather than a
        /// bare string. The caller gets null after an exception.
        /// </summary>
        public async Task<ServiceResult<string>> BookASlot(PropertyCalendarSlotEditParams propertyCalendarSlotEditParams)
        {
            ServiceResult<string> result = null;
            try
            {
                var serviceJson = JsonConvert.SerializeObject(propertyCalendarSlotEditParams).ToString();
                UserDialogs.Instance.ShowLoading();
                result = await PostServiceAsync<string>($"{Configuration.BookASlotUrl}", serviceJson.ToString());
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

        /// <summary>
        /// Posts the same parameter type as BookASlot but through PostAsync&lt;string&gt;,
        /// returning plain text. After an exception it returns string.Empty.
        /// </summary>
        public async Task<string> DeleteASlot(PropertyCalendarSlotEditParams propertyCalendarSlotEditParams)
        {
            try
            {
                var serviceJson = JsonConvert.SerializeObject(propertyCalendarSlotEditParams).ToString();
                UserDialogs.Instance.ShowLoading();
                var result = await PostAsync<string>($"{Configuration.DeleteASlotUrl}", serviceJson.ToString());
                UserDialogs.Instance.HideLoading();
                return result;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return string.Empty;

        }


        /// <summary>
        /// Returns the slot list for the listing and partition key as received, without caching it,
        /// or null when the call throws.
        /// </summary>
        public async Task<List<PropertyCalendar_DTO>> GetPropertyCalendarSlots(string listingId, string partitionKey)
        {
            List<PropertyCalendar_DTO> lstPropertyCalendar = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                lstPropertyCalendar = await GetAsync<List<PropertyCalendar_DTO>>($"{Configuration.GetAvailableSlotsUrl}?listingId={listingId}&partitionKey={partitionKey}");
                UserDialogs.Instance.HideLoading();

                return lstPropertyCalendar;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return lstPropertyCalendar;
        }


        public async Task<string> SavePropertyCalendar(PropertyCalendar propertyCalendar,bool isPersonalCalSync)
        {
            try
            {
                var serviceJson = JsonConvert.SerializeObject(propertyCalendar).ToString();
                UserDialogs.Instance.ShowLoading();
                // The bool is appended by string concatenation, which renders it as "True" or
                // "False", for example "?isPersonalCalSync=True". The calendar itself travels as
                // the JSON body.
                var result = await PostAsync<string>($"{Configuration.SavePropertyCalendarUrl}?isPersonalCalSync="+ isPersonalCalSync, serviceJson.ToString());
                UserDialogs.Instance.HideLoading();
                return result;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return string.Empty;

        }

    }
}
