using SQLite;

namespace RenneZo.Mobile
{
    /// <summary>
    /// An event of a user's calendar with the user who booked it. Has a SQLite table; the event
    /// itself is not stored there.
    /// </summary>
    public class Event_DTO
    {
        [Ignore]
        public Events Event { get; set; }
        public string BookedUserFirstName { get; set; }
        public string BookedUserLastName { get; set; }
    }
}
