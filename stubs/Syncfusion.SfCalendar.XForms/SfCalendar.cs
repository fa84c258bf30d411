// Stand-in for the SfCalendar control: a month of day cells marked with the inline events of DataSource; a tapped day becomes SelectedDate.
using System;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    /// <summary>
    /// Shows the month of SelectedDate (the navigation buttons or a swipe move to another month
    /// between MinDate and MaxDate). Each day cell raises OnMonthCellLoaded for its colours;
    /// tapping a day between MinDate and MaxDate selects it and raises SelectionChanged.
    /// </summary>
    public class SfCalendar : ContentView
    {
        /// <summary>
        /// Stored only: setting ViewMode changes nothing, and the stub always draws the month view.
        /// </summary>
        public static readonly BindableProperty ViewModeProperty = Create(nameof(ViewMode), ViewMode.MonthView);
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(SfCalendar),
            propertyChanged: (b, o, n) => ((SfCalendar)b).OnSelectedDateChanged(), defaultValueCreator: b => DateTime.Today);
        public static readonly BindableProperty MinDateProperty = Create(nameof(MinDate), DateTime.MinValue, c => c.Refresh());
        public static readonly BindableProperty MaxDateProperty = Create(nameof(MaxDate), DateTime.MaxValue, c => c.Refresh());
        public static readonly BindableProperty DataSourceProperty = Create<CalendarEventCollection>(nameof(DataSource), null, c => c.OnDataSourceChanged());
        public static readonly BindableProperty MonthViewSettingsProperty = BindableProperty.Create(nameof(MonthViewSettings), typeof(MonthViewSettings), typeof(SfCalendar),
            propertyChanged: (b, o, n) => ((SfCalendar)b).Refresh(), defaultValueCreator: b => new MonthViewSettings());
        /// <summary>
        /// Stored only: no year view is drawn here and nothing reads these settings, while the
        /// control uses them for its year view.
        /// </summary>
        public static readonly BindableProperty YearViewSettingsProperty = Create<YearViewSettings>(nameof(YearViewSettings));
        public static readonly BindableProperty ShowNavigationButtonsProperty = Create(nameof(ShowNavigationButtons), false, c => c.Refresh());
        public static readonly BindableProperty EnableSwipingProperty = Create(nameof(EnableSwiping), true, c => c.Refresh());

        private DateTime shownMonth;
        private INotifyCollectionChanged observed;

        public SfCalendar()
        {
            OnSelectedDateChanged();
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<MonthCellLoadedEventArgs> OnMonthCellLoaded;

        public ViewMode ViewMode { get => (ViewMode)GetValue(ViewModeProperty); set => SetValue(ViewModeProperty, value); }
        public DateTime SelectedDate { get => (DateTime)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public DateTime MinDate { get => (DateTime)GetValue(MinDateProperty); set => SetValue(MinDateProperty, value); }
        public DateTime MaxDate { get => (DateTime)GetValue(MaxDateProperty); set => SetValue(MaxDateProperty, value); }
        public CalendarEventCollection DataSource { get => (CalendarEventCollection)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public MonthViewSettings MonthViewSettings { get => (MonthViewSettings)GetValue(MonthViewSettingsProperty); set => SetValue(MonthViewSettingsProperty, value); }
        public YearViewSettings YearViewSettings { get => (YearViewSettings)GetValue(YearViewSettingsProperty); set => SetValue(YearViewSettingsProperty, value); }
        public bool ShowNavigationButtons { get => (bool)GetValue(ShowNavigationButtonsProperty); set => SetValue(ShowNavigationButtonsProperty, value); }
        public bool EnableSwiping { get => (bool)GetValue(EnableSwipingProperty); set => SetValue(EnableSwipingProperty, value); }

        private static BindableProperty Create<T>(string name, T defaultValue = default(T), Action<SfCalendar> changed = null)
        {
            return BindableProperty.Create(name, typeof(T), typeof(SfCalendar), defaultValue,
                propertyChanged: changed == null ? null : (BindableProperty.BindingPropertyChangedDelegate)((b, o, n) => changed((SfCalendar)b)));
        }

        private void OnSelectedDateChanged()
        {
            shownMonth = new DateTime(SelectedDate.Year, SelectedDate.Month, 1);
            Refresh();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(this));
        }

        private void OnDataSourceChanged()
        {
            if (observed != null)
                observed.CollectionChanged -= OnEventsChanged;
            observed = DataSource;
            if (observed != null)
                observed.CollectionChanged += OnEventsChanged;
            Refresh();
        }

        private void OnEventsChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        private void Refresh()
        {
            var settings = MonthViewSettings ?? new MonthViewSettings();
            var header = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = settings.HeaderBackgroundColor };
            header.Children.Add(new Label { Text = shownMonth.ToString("MMMM yyyy"), TextColor = settings.HeaderTextColor, HorizontalOptions = LayoutOptions.FillAndExpand });
            if (ShowNavigationButtons)
            {
                header.Children.Insert(0, new Button { Text = "<", Command = new Command(() => Move(-1)) });
                header.Children.Add(new Button { Text = ">", Command = new Command(() => Move(1)) });
            }
            var days = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            if (EnableSwiping)
            {
                days.GestureRecognizers.Add(new SwipeGestureRecognizer { Direction = SwipeDirection.Left, Command = new Command(() => Move(1)) });
                days.GestureRecognizers.Add(new SwipeGestureRecognizer { Direction = SwipeDirection.Right, Command = new Command(() => Move(-1)) });
            }
            // Column 0 is always Sunday here, with no first-day-of-week setting as the control
            // has; e.g. a month starting on a Wednesday gives offset 3, so day 1 lands at row 0,
            // column 3 and day 5 at (3+4)/7 = row 1, column 0.
            int offset = (int)shownMonth.DayOfWeek;
            // Only the shown month's own days get cells: no leading or trailing days of the
            // neighbouring months and no weekday header row, both of which the control draws.
            for (var day = shownMonth; day.Month == shownMonth.Month; day = day.AddDays(1))
            {
                var subjects = DataSource?.Where(e => e.StartTime.Date == day).Select(e => e.Subject).ToList();
                var args = new MonthCellLoadedEventArgs(day) { BackgroundColor = settings.CurrentMonthBackgroundColor, BorderColor = settings.BorderColor };
                OnMonthCellLoaded?.Invoke(this, args);
                var cell = new Label
                {
                    Text = subjects?.Count > 0 ? day.Day + " " + string.Join(", ", subjects) : day.Day.ToString(),
                    BackgroundColor = day == SelectedDate.Date ? settings.DateSelectionColor : args.BackgroundColor,
                    TextColor = day == SelectedDate.Date ? settings.SelectedDayTextColor : day == DateTime.Today ? settings.TodayTextColor : settings.CurrentMonthTextColor
                };
                var date = day;
                cell.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Select(date)) });
                Grid.SetRow(cell, (offset + day.Day - 1) / 7);
                Grid.SetColumn(cell, (offset + day.Day - 1) % 7);
                days.Children.Add(cell);
            }
            Content = new StackLayout { Children = { header, days } };
        }

        private void Move(int months)
        {
            var month = shownMonth.AddMonths(months);
            if (month.AddMonths(1) > MinDate && month <= MaxDate)
            {
                shownMonth = month;
                Refresh();
            }
        }

        private void Select(DateTime date)
        {
            if (date >= MinDate.Date && date <= MaxDate)
                SelectedDate = date;
        }
    }
}
