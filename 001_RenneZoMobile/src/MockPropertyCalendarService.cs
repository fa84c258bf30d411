#region Namespaces
using System.Collections.Generic;
using System.Threading.Tasks;
#endregion

namespace RenneZo.Mobile
{
    /// <summary>
    /// Mock calendar service that makes no calls. BookASlot and GetPropertyCalendarSlots return
    /// null, and the delete and save methods return an empty string.
    /// </summary>
    public class MockPropertyCalendarService : BaseService, IPropertyCalendar
    {
        #region Add personal calendar slot
        public async Task<ServiceResult<string>> BookASlot(PropertyCalendarSlotEditParams propertyCalendarSlotEditParams)
        {

            return null;
        }

        public async Task<string> DeleteASlot(PropertyCalendarSlotEditParams propertyCalendarSlotEditParams)
        {
            return string.Empty;
        }
        /// <summary>
        /// Description: This method is used to get slots by Listing Id
        /// </summary>
        /// <param name="listingId"></param>
        /// <param name="partitionKey"></param>
        /// <returns></returns>
        public async Task<List<PropertyCalendar_DTO>> GetPropertyCalendarSlots(string listingId, string partitionKey)
        {
            return null;
        }
        /// <summary>
        /// Save Property Calendar
        /// </summary>
        /// <param name="propertyCalendar"></param>
        /// <returns></returns>
        public async Task<string> SavePropertyCalendar(PropertyCalendar propertyCalendar, bool isPersonalCalSync)
        {
            return string.Empty;
        }
        #endregion
    }
}
