/*
 * Answers the events interface with fixed results: booking a slot and listing a user's available
 * slots both yield null without doing any work.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockEventsService:BaseService,IEventsService
    {
        #region book user calendar slot
        public async Task<string> BookUserSlot(UserCalendarSlotEditParams bookASlotParams)
        {
            return null;
        }
        public async Task<List<Event_DTO>> GetAvailableSlotsByUser(string userId)
        {
            return null;
        }

        #endregion
    }
}
