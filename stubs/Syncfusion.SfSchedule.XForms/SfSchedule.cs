// Stand-in for the SfSchedule control: time slots of a day or week, or the days of a month, with the appointments of DataSource.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfSchedule.XForms
{
    /// <summary>
    /// DataSource items are read through AppointmentMapping. Day and week views show one cell per
    /// TimeInterval minutes for the day (week) of SelectedDate, with the appointment over it;
    /// tapping a cell raises CellTapped. Month view shows the days of that month (tapping one selects
    /// it and raises CellTapped) and the appointments of the selected day, whose tap raises
    /// MonthInlineAppointmentTapped.
    /// </summary>
    public class SfSchedule : ContentView
    {
        public static readonly BindableProperty ScheduleViewProperty = Create(nameof(ScheduleView), ScheduleView.DayView);
        public static readonly BindableProperty DataSourceProperty = Create<IEnumerable>(nameof(DataSource));
        public static readonly BindableProperty SelectedDateProperty = Create<DateTime?>(nameof(SelectedDate));
        public static readonly BindableProperty TimeIntervalProperty = Create(nameof(TimeInterval), 60d);
        public static readonly BindableProperty AppointmentMappingProperty = Create<ScheduleAppointmentMapping>(nameof(AppointmentMapping));

        private DayViewSettings dayViewSettings;
        private WeekViewSettings weekViewSettings;
        private MonthViewSettings monthViewSettings;
        private INotifyCollectionChanged observed;

        public event EventHandler<CellTappedEventArgs> CellTapped;
        public event EventHandler<MonthInlineAppointmentTappedEventArgs> MonthInlineAppointmentTapped;

        public ScheduleView ScheduleView { get => (ScheduleView)GetValue(ScheduleViewProperty); set => SetValue(ScheduleViewProperty, value); }
        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }

        /// <summary>
        /// Minutes per cell in day and week views.
        /// </summary>
        public double TimeInterval { get => (double)GetValue(TimeIntervalProperty); set => SetValue(TimeIntervalProperty, value); }
        public ScheduleAppointmentMapping AppointmentMapping { get => (ScheduleAppointmentMapping)GetValue(AppointmentMappingProperty); set => SetValue(AppointmentMappingProperty, value); }

        public DayViewSettings DayViewSettings { get => dayViewSettings; set { dayViewSettings = value; Refresh(); } }
        public WeekViewSettings WeekViewSettings { get => weekViewSettings; set { weekViewSettings = value; Refresh(); } }
        public MonthViewSettings MonthViewSettings { get => monthViewSettings; set { monthViewSettings = value; Refresh(); } }

        private static BindableProperty Create<T>(string name, T defaultValue = default(T))
        {
            return BindableProperty.Create(name, typeof(T), typeof(SfSchedule), defaultValue, propertyChanged: (b, o, n) => ((SfSchedule)b).OnChanged());
        }

        private void OnChanged()
        {
            if (observed != DataSource)
            {
                if (observed != null)
                    observed.CollectionChanged -= OnAppointmentsChanged;
                observed = DataSource as INotifyCollectionChanged;
                if (observed != null)
                    observed.CollectionChanged += OnAppointmentsChanged;
            }
            Refresh();
        }

        private void OnAppointmentsChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        private void Refresh()
        {
            var date = (SelectedDate ?? DateTime.Today).Date;
            var cells = new StackLayout { Spacing = 0 };
            if (ScheduleView == ScheduleView.MonthView)
            {
                // Only the days of the selected month are listed, one label each, whereas the
                // SfSchedule month view draws a week grid that also shows the leading and trailing
                // days of the neighbouring months.
                for (var day = date.AddDays(1 - date.Day); day.Month == date.Month; day = day.AddDays(1))
                {
                    var tapped = day;
                    cells.Children.Add(Cell(day.ToString("ddd d MMM"), day == date ? Color.LightGray : Color.Default, () =>
                    {
                        SelectedDate = tapped;
                        CellTapped?.Invoke(this, new CellTappedEventArgs(tapped, null));
                    }));
                }
                foreach (var appointment in Appointments(date, date.AddDays(1)))
                {
                    cells.Children.Add(Cell(appointment.Start.ToString("t") + " " + appointment.Subject, appointment.Color,
                        () => MonthInlineAppointmentTapped?.Invoke(this, new MonthInlineAppointmentTappedEventArgs(appointment.Item, date))));
                }
            }
            else
            {
                var first = ScheduleView == ScheduleView.WeekView ? date.AddDays(-(int)date.DayOfWeek) : date;
                var format = (ScheduleView == ScheduleView.WeekView ? WeekViewSettings?.WeekLabelSettings?.TimeFormat : DayViewSettings?.DayLabelSettings?.TimeFormat) ?? "t";
                var step = TimeSpan.FromMinutes(TimeInterval > 0 ? TimeInterval : 60);
                var end = first.AddDays(ScheduleView == ScheduleView.WeekView ? 7 : 1);
                var appointments = Appointments(first, end);
                for (var slot = first; slot < end; slot += step)
                {
                    var start = slot;
                    // Each slot takes only the earliest-starting appointment that overlaps it, so
                    // its label and the CellTapped it raises carry at most that one; the
                    // SfSchedule control draws overlapping appointments side by side.
                    var appointment = appointments.FirstOrDefault(a => a.Start < start + step && a.End > start);
                    var text = (start.TimeOfDay == TimeSpan.Zero ? start.ToString("ddd d MMM ") : "") + start.ToString(format) + " " + appointment?.Subject;
                    cells.Children.Add(Cell(text, appointment?.Color ?? Color.Default,
                        () => CellTapped?.Invoke(this, new CellTappedEventArgs(start, appointment?.Item))));
                }
            }
            Content = cells;
        }

        private static View Cell(string text, Color color, Action tapped)
        {
            var cell = new Label { Text = text, BackgroundColor = color };
            cell.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(tapped) });
            return cell;
        }

        private List<Appointment> Appointments(DateTime from, DateTime to)
        {
            var mapping = AppointmentMapping ?? new ScheduleAppointmentMapping();
            return (DataSource?.Cast<object>() ?? Enumerable.Empty<object>())
                .Select(item => new Appointment
                {
                    Item = item,
                    Start = Value(item, mapping.StartTimeMapping) as DateTime? ?? default(DateTime),
                    End = Value(item, mapping.EndTimeMapping) as DateTime? ?? default(DateTime),
                    Subject = Value(item, mapping.SubjectMapping) as string,
                    Color = Value(item, mapping.ColorMapping) as Color? ?? Color.Default
                })
                .Where(a => a.Start < to && a.End > from)
                .OrderBy(a => a.Start)
                .ToList();
        }

        private static object Value(object item, string propertyName)
        {
            return string.IsNullOrEmpty(propertyName) ? null : item?.GetType().GetProperty(propertyName)?.GetValue(item);
        }

        private class Appointment
        {
            public object Item;
            public DateTime Start;
            public DateTime End;
            public string Subject;
            public Color Color;
        }
    }
}
