/*
 * Lists a user's available calendar slots as events and books a slot from edit parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IEventsService
    {
        Task<string> BookUserSlot(UserCalendarSlotEditParams userCalendarSlotEditParams);
        Task<List<Event_DTO>> GetAvailableSlotsByUser(string userId);
    }
}
