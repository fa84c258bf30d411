/*
 * A user's events: lists, saves, accepts or deletes them, and reports the MLS posting status of a
 * property.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IUserActivitiesService
    {
        Task<string> AcceptEvent(string eventId, string userId);
        Task<string> DeleteEvent(string Id, string partitionKey);
        Task<string> GetMLSPostingStatus(string userId, string propertyId);
        Task<List<Event_DTO>> GetUserEventsByUser(string userId, bool isShowLoader = true);
        Task<string> SaveEvent(Events events);
    }
}
