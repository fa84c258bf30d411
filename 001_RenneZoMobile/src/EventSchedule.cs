using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// One appointment of a schedule view (see the pages' AppointmentMapping).
    /// </summary>
    public class EventSchedule
    {
        public string EventId { get; set; }
        public string Subject { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public Color Color { get; set; }
        public double MinHeight { get; set; }
    }
}
