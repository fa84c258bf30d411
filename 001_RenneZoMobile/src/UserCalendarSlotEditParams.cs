/*
 * Names the calendar event, the user who owns it, and the booking user and role, plus the date,
 * start and end times and a description of the booked slot.
 */
using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Books a slot of another user's calendar.
    /// </summary>
    public class UserCalendarSlotEditParams
    {
        public string EventId { get; set; }
        public string EventUserId { get; set; }
        public string BookingUserId { get; set; }
        public string BookedByRole { get; set; }
        public DateTime EventDate { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Description { get; set; }
    }
}
