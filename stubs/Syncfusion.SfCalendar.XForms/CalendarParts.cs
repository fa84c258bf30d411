// Stand-in for the SfCalendar package: the events, settings and event arguments the app uses.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public class CalendarEventCollection : ObservableCollection<CalendarInlineEvent>
    {
    }

    public class CalendarInlineEvent
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Subject { get; set; }
        public Color Color { get; set; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(SfCalendar calendar) => Calendar = calendar;

        public SfCalendar Calendar { get; }
    }

    /// <summary>
    /// A day cell as it is drawn; OnMonthCellLoaded handlers set its colours.
    /// </summary>
    public class MonthCell : EventArgs
    {
        public MonthCell(DateTime date) => Date = date;

        public DateTime Date { get; }
        public Color BackgroundColor { get; set; }
        public Color BorderColor { get; set; }
    }

    public class MonthCellLoadedEventArgs : MonthCell
    {
        public MonthCellLoadedEventArgs(DateTime date) : base(date)
        {
        }
    }

    public class MonthViewSettings
    {
        public Color BorderColor { get; set; } = Color.Default;
        public Color CurrentMonthBackgroundColor { get; set; } = Color.Default;
        public Color CurrentMonthTextColor { get; set; } = Color.Default;
        /// <summary>
        /// The stub calendar reads neither the previous-month nor the day-header colours, as it
        /// draws no neighbouring-month days and no weekday header.
        /// </summary>
        public Color PreviousMonthBackgroundColor { get; set; } = Color.Default;
        public Color PreviousMonthTextColor { get; set; } = Color.Default;
        public Color DateSelectionColor { get; set; } = Color.Default;
        public Color TodayTextColor { get; set; } = Color.Default;
        public Color SelectedDayTextColor { get; set; } = Color.Default;
        public Color DayHeaderBackgroundColor { get; set; } = Color.Default;
        public Color DayHeaderTextColor { get; set; } = Color.Default;
        public Color HeaderBackgroundColor { get; set; } = Color.Default;
        public Color HeaderTextColor { get; set; } = Color.Default;
        /// <summary>
        /// The stub calendar never reads this, so label sizes and formats change nothing.
        /// </summary>
        public MonthLabelSettings MonthLabelSettings { get; set; }
    }

    public class MonthLabelSettings
    {
        public double DayLabelSize { get; set; }
        public string DayFormat { get; set; }
        public double DateLabelSize { get; set; }
        public string DateFormat { get; set; }
    }

    public class YearViewSettings
    {
        public Color HeaderBackground { get; set; }
        public Color MonthHeaderBackground { get; set; }
        public Color LayoutBackground { get; set; }
        public Color MonthLayoutBackground { get; set; }
        public Color YearHeaderTextColor { get; set; }
        public Color DateTextColor { get; set; }
        public Color MonthHeaderTextColor { get; set; }
    }

    /// <summary>
    /// Only MonthView exists here; the control's own enum also offers a year view.
    /// </summary>
    public enum ViewMode
    {
        MonthView
    }
}
