/*
 * Answers the user activities interface with fixed results for events and MLS posting status.
 * Unlike the other classes here, it does not derive from BaseService.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Threading.Tasks;
#endregion
namespace RenneZo.Mobile
{
    /// <para>Service</para>
    ///     <description>UserActivitiesService is used to save,update and fetch user calendar</description>
    /// <seealso cref="IUserActivitiesService" />
    public class MockUserActivitiesService : IUserActivitiesService
    {

        #region Save Property Calendar

        /// <summary>
        /// Returns "Success" with a capital S, while DeleteEvent and SaveEvent return lower-case
        /// "success". A case-sensitive comparison treats them differently.
        /// </summary>
        public async Task<string> AcceptEvent(string eventId, string ownerId)
        {
            return "Success";
        }

        public async Task<string> DeleteEvent(string eventId, string partitionKey)
        {
            return "success";
        }

        /// <summary>
        /// The status is the string "true", not a bool; the "false" string is returned only after
        /// the catch.
        /// </summary>
        public async Task<string> GetMLSPostingStatus(string userId, string propertyId)
        {
            try
            {
                return "true";
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return "false";
        }

        public async Task<List<Event_DTO>> GetUserEventsByUser(string userId, bool isShowLoader = true)
        {
            // An empty list, not null, so the caller sees no events; isShowLoader has no effect.
            return new List<Event_DTO>();
        }

        public async Task<string> SaveEvent(Events events)
        {
            return "success";
        }
    }
    #endregion
}
