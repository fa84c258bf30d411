/*
 * Plain data for one calendar entry of a property: ids, partition key, type, status and
 * description, the event date with start and end times, a cancelled flag, and who last acted, in
 * which role and when.
 */
using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A slot of a property's calendar (availability, open house, booked showing).
    /// </summary>
    public class PropertyCalendar
    {
        public string Id { get; set; }
        public string OwnerId { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string PartitionKey { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// EventDate, StartTime and EndTime are separate DateTime values, and this class does not
        /// keep them consistent with each other.
        /// </summary>
        public DateTime EventDate { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string EventTimeX { get; set; }
        public bool IsCancelled { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
        public DateTime ActivityDate { get; set; }
    }
}
