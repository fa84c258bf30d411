/*
 * Data shape of one event record: who owns it, the property and listing it belongs to, its date
 * and times as DateTime values and as text with a time zone, the address, who gets mail and text
 * invites, and flags for organizer, deleted and cancelled.
 */
using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A calendar event or open house with its invitees. EventStartTime and EventEndTime are the
    /// times as text.
    /// </summary>
    public class Events
    {
        public string Id { get; set; }
        public string EventId { get; set; }
        public string UserId { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string PartitionKey { get; set; }
        public string DocType { get; set; }
        public string Type { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public DateTime EventDate { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        /// <summary>
        /// These text forms sit next to the DateTime fields, and nothing in this class keeps the
        /// two forms in step.
        /// </summary>
        public string EventStartTime { get; set; }
        public string EventEndTime { get; set; }
        public string EventTimeX { get; set; }
        public string TimeZone { get; set; }
        public Address AddressDetails { get; set; }
        public List<string> MailRecipients { get; set; }
        public List<string> TextRecipients { get; set; }
        public bool IsOrganizer { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsCancelled { get; set; }
        public DateTime InviteSentDate { get; set; }
        public string ActivityByRole { get; set; }
    }
}
