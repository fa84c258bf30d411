// Stand-in for the SfSchedule package: the mapping, view settings, event arguments and enum the app uses.
using System;

namespace Syncfusion.SfSchedule.XForms
{
    /// <summary>
    /// Names of the DataSource item properties that hold each appointment field.
    /// </summary>
    public class ScheduleAppointmentMapping
    {
        public string SubjectMapping { get; set; } = "Subject";
        public string StartTimeMapping { get; set; } = "StartTime";
        public string EndTimeMapping { get; set; } = "EndTime";
        public string ColorMapping { get; set; } = "Color";
        public string MinHeightMapping { get; set; }
    }

    public class DayViewSettings
    {
        public DayLabelSettings DayLabelSettings { get; set; }
    }

    public class DayLabelSettings
    {
        public string TimeFormat { get; set; }
    }

    public class WeekViewSettings
    {
        public WeekLabelSettings WeekLabelSettings { get; set; }
    }

    public class WeekLabelSettings
    {
        public string TimeFormat { get; set; }
    }

    public class MonthViewSettings
    {
        public bool ShowAgendaView { get; set; }
    }

    /// <summary>
    /// Appointment is the DataSource item over the tapped cell, or null.
    /// </summary>
    public class CellTappedEventArgs : EventArgs
    {
        public CellTappedEventArgs(DateTime datetime, object appointment)
        {
            Datetime = datetime;
            Appointment = appointment;
        }

        public DateTime Datetime { get; }
        public object Appointment { get; }
    }

    public class MonthInlineAppointmentTappedEventArgs : EventArgs
    {
        public MonthInlineAppointmentTappedEventArgs(object appointment, DateTime selectedDate)
        {
            Appointment = appointment;
            this.selectedDate = selectedDate;
        }

        public object Appointment { get; }
        public DateTime selectedDate { get; }
    }

    public enum ScheduleView
    {
        DayView,
        WeekView,
        MonthView
    }
}
