/*
 * Viewing slots on a property's calendar: lists them by listing ID and partition key, books or
 * deletes a slot, and saves the calendar.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IPropertyCalendar
    {
        Task<ServiceResult<string>> BookASlot(PropertyCalendarSlotEditParams propertyCalendarSlotEditParams);
        Task<string> DeleteASlot(PropertyCalendarSlotEditParams propertyCalendarSlotEditParams);
        Task<List<PropertyCalendar_DTO>> GetPropertyCalendarSlots(string listingId, string partitionKey);
        Task<string> SavePropertyCalendar(PropertyCalendar propertyCalendar, bool isPersonalCalSync);
    }
}
