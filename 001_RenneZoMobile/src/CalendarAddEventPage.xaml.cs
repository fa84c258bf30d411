/*
 * Lets the user pick a date and a from/to time for a new event. The constructor binds a new view
 * model, styles the calendar and keeps the view model's SelectedDate in step with the calendar's
 * selection. Each time the page appears, BindData loads the logged-in user's events, stores them
 * in Settings.LstEvents and marks each day that has events on the calendar. Both time entries open
 * one shared time-picker dialog, tagged with the entry's ClassId. When OK is pressed, the handler
 * uses that tag to choose which time to set. It first rejects a slot that exactly matches a stored
 * event, and for the end time it requires at least 15 minutes after the start.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class CalendarAddEventPage : CustomPage
    {
        #region Variables

        /// <summary>
        /// This view model is the page's BindingContext. The handlers below read and write its
        /// SelectedDate, FromTime, ToTime and SelectedTime.
        /// </summary>
        CalendarAddEventViewModel calendarAddEventViewModel;
        public System.Collections.ObjectModel.ObservableCollection<Event_DTO> Event;

        /// <summary>
        /// Resolved from DependencyService as the global instance on each access, not cached in a
        /// field.
        /// </summary>
        private IUserActivitiesService UserActivitiesService =>
            DependencyService.Get<IUserActivitiesService>(DependencyFetchTarget.GlobalInstance);

        #endregion

        #region Constructors
        public CalendarAddEventPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            calendarAddEventViewModel = new CalendarAddEventViewModel();
            BindingContext = calendarAddEventViewModel;
            SlideMenu = new SellerSlidingPanel();

            // Must run after InitializeComponent, because it configures the calendar element
            // created from XAML.
            CalendarLayout();

            // Seeds SelectedDate from the calendar's initial selection, so a time picked before
            // the user taps a date is still checked against a date.
            calendarAddEventViewModel.SelectedDate = calendar.SelectedDate;
            calendar.SelectionChanged += (object sender, Syncfusion.SfCalendar.XForms.SelectionChangedEventArgs args) =>
            {
                calendarAddEventViewModel.SelectedDate = args.Calendar.SelectedDate;
            };
        }
        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to the page reloads events. BindData is async
            // void, so OnAppearing does not wait for the load.
            BindData();
        }

        public async void BindData()
        {
            try
            {
                var getEvents = await this.UserActivitiesService.GetUserEventsByUser(Settings.LoggedInUserId, true);
                CalendarEventCollection events = new CalendarEventCollection();

                if (getEvents != null)
                {
                    Event = new System.Collections.ObjectModel.ObservableCollection<Event_DTO>(getEvents);

                    // The OK handler's duplicate check reads this list. It is only replaced when
                    // the service returns a non-null result, so a null result leaves the earlier
                    // list in place.
                    Settings.LstEvents = Event.ToList();

                    foreach (var item in getEvents)
                    {
                        // Only one marker is added per calendar day. For example, if two events
                        // fall on the same day at 9:00 and 14:00, only the first in the returned
                        // order is shown, with its times and type.
                        if (events.ToList().Where(x => x.StartTime.Date.Equals(item.Event.StartTime.Date)).FirstOrDefault() == null)
                        {
                            var day1Event = new CalendarInlineEvent
                            {
                                StartTime = item.Event.StartTime,
                                EndTime = item.Event.EndTime,
                                Subject = item.Event.Type,
                                Color = Color.FromHex(AppResources.ColorResources.btnYellowBg),
                            };

                            events.Add(day1Event);
                        }
                    }
                }

                if (calendar != null)
                {
                    // The calendar gets a new collection even when nothing was loaded, so an empty
                    // result clears earlier markers.
                    calendar.DataSource = events;
                }
            }
            catch(Exception ex)
            {
                // Failures from the service or while building the markers are logged only. The
                // calendar keeps whatever data source it had before.
                ex.LogException();
            }
        }

        private void CalendarLayout()
        {
            var monthLabelSettings = new MonthLabelSettings 
            { 
                DayLabelSize = 16,
                DayFormat = "EEE",
                DateLabelSize = 16,
                DateFormat = "d",
            };

            MonthViewSettings viewSettings = new MonthViewSettings
            {
                BorderColor = Color.Transparent,
                CurrentMonthTextColor = Color.FromHex(AppResources.ColorResources.white),
                CurrentMonthBackgroundColor = Color.Transparent,
                PreviousMonthTextColor = Color.FromHex(AppResources.ColorResources.whiteOpacity28),
                PreviousMonthBackgroundColor = Color.Transparent,
                DateSelectionColor = Color.FromHex(AppResources.ColorResources.btnYellowBg),
                TodayTextColor = Color.FromHex(AppResources.ColorResources.btnYellowBg),
                SelectedDayTextColor = Color.FromHex(AppResources.ColorResources.white),
                DayHeaderBackgroundColor = Color.Transparent,
                DayHeaderTextColor = Color.FromHex(AppResources.ColorResources.white),
                MonthLabelSettings = monthLabelSettings,

                HeaderBackgroundColor = Color.Transparent,
                HeaderTextColor = Color.FromHex(AppResources.ColorResources.white),
            };

            YearViewSettings yearViewSettings = new YearViewSettings 
            { 
                HeaderBackground = Color.Transparent,
                MonthHeaderBackground = Color.Transparent,
                LayoutBackground = Color.Transparent,
                MonthLayoutBackground = Color.Transparent,
                YearHeaderTextColor = Color.FromHex(AppResources.ColorResources.btnYellowBg),
                DateTextColor = Color.FromHex(AppResources.ColorResources.white),
                MonthHeaderTextColor = Color.FromHex(AppResources.ColorResources.white),
            };        

            calendar.MonthViewSettings = viewSettings;
            // Year-view colours are applied only on iOS. Other platforms keep the control's
            // defaults.
            if (Device.RuntimePlatform == Device.iOS)
            {
                calendar.YearViewSettings = yearViewSettings;
            }

            // Every month cell is made transparent, so the page background shows through the grid.
            calendar.OnMonthCellLoaded += (object sender, MonthCellLoadedEventArgs args) =>
            {
                ((MonthCell)args).BackgroundColor = Color.Transparent;
                ((MonthCell)args).BorderColor = Color.Transparent;
            };

            // Days before today cannot be selected. The upper bound is a fixed calendar date.
            calendar.MinDate = DateTime.Today;
            calendar.MaxDate = new DateTime(2030, 12, 31);

            calendar.ShowNavigationButtons = true;
            calendar.EnableSwiping = true;
        }

        /// <summary>
        /// Fills the picker with the current FromTime split into hour, minutes and AM/PM. For
        /// example, 3:05 PM gives "3", "05" and "PM". The entry's ClassId is copied to the dialog,
        /// and the entry is unfocused so that a later tap fires Focused again.
        /// </summary>
        private void Handle_Focused_FromTime(object sender, FocusEventArgs e)
        {
            ObservableCollection<object> selectedList = new ObservableCollection<object>();
            selectedList.Add(calendarAddEventViewModel.FromTime.ToString("%h"));
            selectedList.Add(calendarAddEventViewModel.FromTime.ToString("mm"));
            selectedList.Add(calendarAddEventViewModel.FromTime.ToString("tt"));
            calendarAddEventViewModel.SelectedTime = selectedList;
            timeDialog.IsOpen = !timeDialog.IsOpen;
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }

        /// <summary>
        /// Same as the from-time handler, but starts the picker at ToTime. The shared dialog's
        /// ClassId tells the OK handler which value to set.
        /// </summary>
        private void Handle_Focused_ToTime(object sender, FocusEventArgs e)
        {
            ObservableCollection<object> selectedList = new ObservableCollection<object>();
            selectedList.Add(calendarAddEventViewModel.ToTime.ToString("%h"));
            selectedList.Add(calendarAddEventViewModel.ToTime.ToString("mm"));
            selectedList.Add(calendarAddEventViewModel.ToTime.ToString("tt"));
            calendarAddEventViewModel.SelectedTime = selectedList;
            timeDialog.IsOpen = !timeDialog.IsOpen;
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }

        private void Handle_OkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            CustomTimePicker picker = sender as CustomTimePicker;
            // NewValue holds the three picker columns in order: hour, minutes, AM/PM.
            ObservableCollection<object> selectedItems = e.NewValue as ObservableCollection<object>;
            // For example, "3:05 PM". Convert.ToDateTime parses this with the current culture,
            // giving today's date at that time.
            string timeString = selectedItems[0] + ":" + selectedItems[1] + " " + selectedItems[2];

            //Validation: Time Duration Overlapping - Started
            if (Settings.LstEvents.Count > 0)
            {
                // These use the value just picked for its field and the view model's time for the
                // other, so the check runs against the pair as it would be after this pick.
                DateTime pickedTime = Convert.ToDateTime(timeString);
                string startTime = calendarAddEventViewModel.SelectedDate.ToString("MM/dd/yyyy") + " " + (picker.ClassId == "fromTime" ? pickedTime : calendarAddEventViewModel.FromTime).ToString("hh:mm tt");
                string endTime = calendarAddEventViewModel.SelectedDate.ToString("MM/dd/yyyy") + " " + (picker.ClassId == "toTime" ? pickedTime : calendarAddEventViewModel.ToTime).ToString("hh:mm tt");

                // The strings are compared exactly with the stored EventStartTime and
                // EventEndTime. Only an event on the same EventDate with the identical start and
                // end counts as a match.
                bool hasDuplicates = Settings.LstEvents.Where(c => c.Event.EventDate == calendarAddEventViewModel.SelectedDate
                && c.Event.EventStartTime == startTime
                && c.Event.EventEndTime == endTime).ToList().Count > 0;

                // On a match neither time is changed. The alert is shown and the handler returns.
                if (hasDuplicates)
                {
                    UserDialogs.Instance.Alert(AppResources.LocalizationResources.invalidTimeFormat, AppResources.LocalizationResources.error);
                    return;
                }
            }
            //Validation: Time Duration Overlapping - Ended

            if (picker.ClassId == "fromTime")
            {
                // The start time is taken as picked. It is not compared against the current
                // ToTime.
                calendarAddEventViewModel.FromTime = Convert.ToDateTime(timeString);
            }
            else if (picker.ClassId == "toTime")
            {
                var item = Convert.ToDateTime(timeString);
                // With FromTime at 2:00 PM: 1:45 PM gives the invalidTimeFormat alert, 2:10 PM
                // gives the invalidTimeInterval alert, and 2:15 PM is accepted. On either alert,
                // ToTime keeps its previous value.
                if (item >= calendarAddEventViewModel.FromTime)
                {
                    if (item >= calendarAddEventViewModel.FromTime.AddMinutes(15))
                    {
                        calendarAddEventViewModel.ToTime = item;
                    }
                    else
                    {
                        UserDialogs.Instance.Alert(AppResources.LocalizationResources.invalidTimeInterval, AppResources.LocalizationResources.error);
                    }
                }
                else
                {
                    UserDialogs.Instance.Alert(AppResources.LocalizationResources.invalidTimeFormat, AppResources.LocalizationResources.error);
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Closes the shared time dialog, so it is not still open when the page is shown again.
            timeDialog.IsOpen = false;
        }

    }
}
