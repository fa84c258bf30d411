/*
 * Lets the user pick a date on a Syncfusion calendar and a from/to time range, storing the choices
 * in an AddAvailabilityViewModel that is also the page's binding context. The constructor styles
 * the calendar, sets the chosen date, applies any existing event from the view model, then starts
 * an asynchronous load of calendar slots that become one yellow marker per day. Both time entries
 * open one shared picker dialog, seed it with their current time and tag it with their ClassId.
 * The picker's OK handler reads that tag to decide which time to update, and rejects an end time
 * that is earlier than the start or less than 30 minutes after it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelectionChangedEventArgs = Syncfusion.SfPicker.XForms.SelectionChangedEventArgs;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAvailabilityPage : CustomPage
    {
        private AddAvailabilityViewModel addAvailabilityViewModel;
        /// <summary>
        /// Resolved through DependencyService on every access rather than being stored once.
        /// </summary>
        private IPropertyCalendar propertyCalendarService => DependencyService.Get<IPropertyCalendar>();
        /// <summary>
        /// Replaced with a fresh collection on each BindData call, so markers from earlier loads
        /// are discarded.
        /// </summary>
        public CalendarEventCollection collection;

        /// <summary>
        /// Order matters here: CalendarLayout sets MinDate to today before the selected date is
        /// applied, and EventBindData runs afterwards so it can narrow MinDate and MaxDate to an
        /// existing event. BindData is async void and is not awaited, so the constructor returns
        /// before the slots arrive.
        /// </summary>
        public AddAvailabilityPage(DateTime SelectedDate,PropertyCalendar item = null)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            addAvailabilityViewModel = new AddAvailabilityViewModel(item);
            BindingContext = addAvailabilityViewModel;
            SlideMenu = new SellerSlidingPanel();
            CalendarLayout();
            addAvailabilityViewModel.SelectedDate = SelectedDate;
            calendar.SelectedDate = addAvailabilityViewModel.SelectedDate;
            // Keeps the view model's date in step with taps on the calendar.
            calendar.SelectionChanged += (sender, args) =>
            {
                addAvailabilityViewModel.SelectedDate = args.Calendar.SelectedDate;
            };
            EventBindData();
            BindData();
        }

        /// <summary>
        /// Exceptions are caught and logged here because an async void caller cannot observe them.
        /// Slots are grouped by calendar day, and only the first slot seen for each date becomes a
        /// marker. For example, slots at 9:00 and 14:00 on the same day produce one event that
        /// starts at 9:00.
        /// </summary>
        public async void BindData()
        {
            try
            {
                var result = await propertyCalendarService.GetPropertyCalendarSlots(Configuration.ListingId, Configuration.PropertyId);
                collection = new CalendarEventCollection();
                if (result != null)
                {
                    addAvailabilityViewModel.Event = new System.Collections.ObjectModel.ObservableCollection<PropertyCalendar_DTO>(result);
                    foreach (var item in result)
                    {
                        // Compares only the Date part, so slots on the same day with different
                        // times count as duplicates.
                        if (collection.ToList().Where(x => x.StartTime.Date.Equals(item.propertyCalendar.StartTime.Date)).FirstOrDefault() == null)
                        {
                            var calendarEvent = new CalendarInlineEvent();
                            calendarEvent.StartTime = item.propertyCalendar.StartTime;
                            calendarEvent.EndTime = item.propertyCalendar.EndTime;
                            // Shows Status when present and falls back to Type when Status is
                            // null.
                            calendarEvent.Subject = item.propertyCalendar.Status == null ? item.propertyCalendar.Type : item.propertyCalendar.Status;
                            calendarEvent.Color = Color.FromHex(ColorResources.btnYellowBg);
                            collection.Add(calendarEvent);
                        }
                      
                    }

                }
                // When the service returns null, the calendar still receives the empty collection,
                // which clears any markers shown before.
                if (calendar != null)
                {
                    calendar.DataSource = collection;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// When the view model holds an event, its times and date are copied in and the calendar is
        /// limited to that date. MinDate becomes the event date and MaxDate one hour after it, so
        /// no other day can be chosen.
        /// </summary>
        public void EventBindData()
        {
            try
            {
                if (addAvailabilityViewModel?.Events != null)
                {
                    var eventobj = addAvailabilityViewModel.Events;
                    addAvailabilityViewModel.FromTime = eventobj.StartTime;
                    addAvailabilityViewModel.ToTime = eventobj.EndTime;
                    addAvailabilityViewModel.SelectedDate = eventobj.EventDate;
                    calendar.SelectedDate = eventobj.EventDate;
                    calendar.MinDate = eventobj.EventDate;
                    calendar.MaxDate = eventobj.EventDate.AddHours(1);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The year view styling is applied only on iOS. MinDate of today blocks past dates, and
        /// the upper bound is fixed at the end of 2030.
        /// </summary>
        private void CalendarLayout()
        {
            try
            {
                var dayLabelSettings = new MonthLabelSettings
                {
                    DayLabelSize = 16,
                    DayFormat = "EEE",
                    DateLabelSize = 16,
                    DateFormat = "d"
                };

                var monthViewSettings = new MonthViewSettings()
                {
                    BorderColor = Color.Transparent,
                    CurrentMonthTextColor = Color.FromHex(ColorResources.white),
                    CurrentMonthBackgroundColor = Color.Transparent,
                    PreviousMonthTextColor = Color.FromHex(ColorResources.whiteOpacity28),
                    PreviousMonthBackgroundColor = Color.Transparent,
                    DateSelectionColor = Color.FromHex(ColorResources.btnYellowBg),
                    TodayTextColor = Color.FromHex(ColorResources.btnYellowBg),
                    SelectedDayTextColor = Color.FromHex(ColorResources.white),
                    DayHeaderBackgroundColor = Color.Transparent,
                    DayHeaderTextColor = Color.FromHex(ColorResources.white),
                    MonthLabelSettings = dayLabelSettings,
                    HeaderBackgroundColor = Color.Transparent,
                    HeaderTextColor = Color.FromHex(ColorResources.white)
                };

                var yearViewSettings = new YearViewSettings()
                {
                    HeaderBackground = Color.Transparent,
                    MonthHeaderBackground = Color.Transparent,
                    LayoutBackground = Color.Transparent,
                    MonthLayoutBackground = Color.Transparent,
                    YearHeaderTextColor = Color.FromHex(ColorResources.btnYellowBg),
                    DateTextColor = Color.FromHex(ColorResources.white),
                    MonthHeaderTextColor = Color.FromHex(ColorResources.white)
                };
                calendar.MonthViewSettings = monthViewSettings;

                if (Device.RuntimePlatform == "iOS")
                {
                    calendar.YearViewSettings = yearViewSettings;
                }

                // Runs for every month cell as it loads, so each cell draws with no background or
                // border of its own.
                calendar.OnMonthCellLoaded += (sender, args) =>
                {
                    //change the background color of cell.
                    args.BackgroundColor = Color.Transparent;
                    args.BorderColor = Color.Transparent;
                };
                calendar.MinDate = DateTime.Today;
                calendar.MaxDate = new DateTime(2030, 12, 31);
                calendar.ShowNavigationButtons = true;
                calendar.EnableSwiping = true;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The picker takes three parts. "%h" gives the 12-hour hour without a leading zero; the %
        /// makes the single letter a custom specifier. "mm" gives two-digit minutes and "tt" the
        /// AM/PM designator, so 9:05 PM becomes ["9", "05", "PM"]. Unfocusing the entry lets a
        /// later tap raise Focused again.
        /// </summary>
        private void Handle_Focused_FromTime(object sender, FocusEventArgs e)
        {
            var col = new ObservableCollection<object>();
            col.Add(addAvailabilityViewModel.FromTime.ToString("%h"));
            col.Add(addAvailabilityViewModel.FromTime.ToString("mm"));
            col.Add(addAvailabilityViewModel.FromTime.ToString("tt"));
            addAvailabilityViewModel.SelectedTime = col;
            timeDialog.IsOpen = !timeDialog.IsOpen;
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }

        /// <summary>
        /// Shares timeDialog with the from-time entry; the ClassId copied onto the dialog is what
        /// Handle_OkButtonClicked uses to route the result.
        /// </summary>
        private void Handle_Focused_ToTime(object sender, FocusEventArgs e)
        {
            var col = new ObservableCollection<object>();
            col.Add(addAvailabilityViewModel.ToTime.ToString("%h"));
            col.Add(addAvailabilityViewModel.ToTime.ToString("mm"));
            col.Add(addAvailabilityViewModel.ToTime.ToString("tt"));
            addAvailabilityViewModel.SelectedTime = col;
            timeDialog.IsOpen = !timeDialog.IsOpen;
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }

        /// <summary>
        /// Rebuilds a string such as "9:30 PM" from the three picker columns and parses it with
        /// Convert.ToDateTime, which uses the current culture. An unmatched ClassId changes
        /// nothing.
        /// </summary>
        private void Handle_OkButtonClicked(object sender, SelectionChangedEventArgs e)
        {
            var picker = sender as CustomThirtyMinutesTimePicker;
            var collectionWithHeader = e.NewValue as ObservableCollection<object>;
            var fullTime = collectionWithHeader[0] + ":" + collectionWithHeader[1] + " " + collectionWithHeader[2];
            if (picker.ClassId == "fromTime")
            {
                addAvailabilityViewModel.FromTime = Convert.ToDateTime(fullTime);
            }
            else if (picker.ClassId == "toTime")
            {
                var temptoTime = Convert.ToDateTime(fullTime);
                // Only TimeOfDay is compared, so the date part of either value plays no role. With
                // FromTime at 10:00 AM, a choice of 9:45 AM fails this first check. A choice of
                // 10:15 AM passes it but fails the next one, because it is earlier than 10:30.
                if (temptoTime.TimeOfDay < addAvailabilityViewModel.FromTime.TimeOfDay)
                {
                    UserDialogs.Instance.Alert(LocalizationResources.invalidTimeFormat, LocalizationResources.error);
                    // Returning here leaves ToTime unchanged after the alert.
                    return;
                }
                else if (temptoTime.TimeOfDay < addAvailabilityViewModel.FromTime.AddMinutes(30).TimeOfDay)
                {
                    UserDialogs.Instance.Alert(LocalizationResources.invalidTime30Interval, LocalizationResources.error);
                    return;
                }
                // Reached only when the end time is at least 30 minutes after the start time of
                // day.
                addAvailabilityViewModel.ToTime = Convert.ToDateTime(fullTime);
            }
        }
    }
}
