/*
 * Shows the logged-in user's events on a styled calendar, with a list of the events for the
 * selected day beneath it. The constructor styles the calendar and sends every date selection to
 * GetEvent. Each time the page appears, BindData fetches the events, sorts them and marks each
 * distinct start date on the calendar. It then calls GetEvent for the current date, which fills
 * the list and sets its height in the view model. Tapping a list item opens a detail page for that
 * event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class CalendarPage : CustomPage
    {
        CalendarViewModel calendarViewModel;
        /// <summary>
        /// Rebuilt from scratch on each GetEvent call and used as the list's item source.
        /// </summary>
        public List<Event_DTO> selectedEventdata;
        public CalendarEventCollection collection;
        /// <summary>
        /// Holds the full event list sorted by start time. It stays null until BindData gets a
        /// non-null result, so GetEvent shows an empty list before then.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Event_DTO> Event;

        public CalendarPage()
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            calendarViewModel = new CalendarViewModel();
            BindingContext = calendarViewModel;
            SlideMenu = new SellerSlidingPanel();
            CalendarLayout();
            // Once BindData has loaded the events, choosing a date refreshes the list below the
            // calendar without fetching again.
            calendar.SelectionChanged += (sender, args) =>
            {
                var date = args.Calendar.SelectedDate.Date;
                GetEvent(date);
            };
        }
        IUserActivitiesService UserActivitiesService => DependencyService.Get<IUserActivitiesService>();
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads on every appearance, so changes made on the detail page show after
            // navigating back.
            BindData();
        }

        /// <summary>
        /// Async void, so callers cannot await it; any exception is caught and logged here rather
        /// than thrown to the caller.
        /// </summary>
        public async void BindData()
        {
            try
            {
                var eventList = await UserActivitiesService.GetUserEventsByUser(Settings.LoggedInUserId, true);

                collection = new CalendarEventCollection();
                if (eventList != null)
                {

                    // Sorting first means the earliest event on each day supplies that day's
                    // calendar marker.
                    eventList = eventList.OrderBy(x => x.Event.StartTime).ToList();
                    Event = new System.Collections.ObjectModel.ObservableCollection<Event_DTO>(eventList);


                    foreach (var item in eventList)
                    {
                        // Only the first event per start date is added, so a day with two events
                        // gets one marker, showing the earlier event's times and type.
                        if (collection.ToList().Where(x => x.StartTime.Date.Equals(item.Event.StartTime.Date)).FirstOrDefault() == null)
                        {

                            CalendarInlineEvent inlineEvent = new CalendarInlineEvent();
                            inlineEvent.StartTime = item.Event.StartTime;
                            inlineEvent.EndTime = item.Event.EndTime;
                            inlineEvent.Subject = !string.IsNullOrEmpty(item.Event.Type) ? item.Event.Type : "";
                            inlineEvent.Color = Color.FromHex(RenneZo.Mobile.AppResources.ColorResources.btnYellowBg);
                            collection.Add(inlineEvent);
                        }
                    }

                }
                this.calendar.DataSource = collection;
                // Refreshes the list for whatever date is already selected, because loading the
                // data does not raise SelectionChanged.
                GetEvent(this.calendar.SelectedDate.Date);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void GetEvent(DateTime selecteddate)

        {
            try {
                selectedEventdata = new List<Event_DTO>();
                if (Event != null)
                {
                    for (int i = 0; i < Event.Count; i++)
                    {
                        // Callers pass a midnight date, so this matches on the event's EventDate
                        // day regardless of its time.
                        if (Event[i].Event.EventDate.Date.Equals(selecteddate))
                        {
                            var item = Event[i];
                            // Builds the time range shown in the list, for example 9:00 AM - 10:30
                            // AM; ToUpper forces an uppercase AM/PM designator.
                            item.Event.EventTimeX = item.Event.StartTime.ToString("h:mm tt").ToUpper() + " - " + item.Event.EndTime.ToString("h:mm tt").ToUpper();
                            selectedEventdata.Add(Event[i]);
                        }
                    }
                }

                listView.ItemsSource = selectedEventdata;
                // Sizes the list to its rows at 60 units each less 5, so three events give 3 * 60
                // - 5 = 175.
                calendarViewModel.ListHeight = (selectedEventdata.Count * 60) - 5;
            }
            catch (Exception ex) {
                ex.LogException();
            }
        }

        void CalendarLayout()
        {
            try {
                var dayLabelSettings = new MonthLabelSettings();
                dayLabelSettings.DayLabelSize = 16;
                dayLabelSettings.DayFormat = "EEE";
                dayLabelSettings.DateLabelSize = 16;
                dayLabelSettings.DateFormat = "d";


                var monthViewSettings = new MonthViewSettings();
                monthViewSettings.BorderColor = Color.Transparent;
                monthViewSettings.CurrentMonthTextColor = Color.FromHex(RenneZo.Mobile.AppResources.ColorResources.white);
                monthViewSettings.CurrentMonthBackgroundColor = Color.Transparent;
                monthViewSettings.PreviousMonthTextColor = Color.FromHex(AppResources.ColorResources.whiteOpacity28);
                monthViewSettings.PreviousMonthBackgroundColor = Color.Transparent;
                monthViewSettings.DateSelectionColor = Color.FromHex(RenneZo.Mobile.AppResources.ColorResources.btnYellowBg);
                monthViewSettings.TodayTextColor = Color.FromHex(RenneZo.Mobile.AppResources.ColorResources.btnYellowBg);
                monthViewSettings.SelectedDayTextColor = Color.FromHex(RenneZo.Mobile.AppResources.ColorResources.white);
                monthViewSettings.DayHeaderBackgroundColor = Color.Transparent;
                monthViewSettings.DayHeaderTextColor = Color.FromHex(RenneZo.Mobile.AppResources.ColorResources.white);
                monthViewSettings.MonthLabelSettings = dayLabelSettings;
                monthViewSettings.HeaderBackgroundColor = Color.Transparent;
                monthViewSettings.HeaderTextColor = Color.FromHex(RenneZo.Mobile.AppResources.ColorResources.white);

                var yearViewSettings = new YearViewSettings();
                yearViewSettings.HeaderBackground = Color.Transparent;
                yearViewSettings.MonthHeaderBackground = Color.Transparent;
                yearViewSettings.LayoutBackground = Color.Transparent;
                yearViewSettings.MonthLayoutBackground = Color.Transparent;
                yearViewSettings.YearHeaderTextColor = Color.FromHex(RenneZo.Mobile.AppResources.ColorResources.btnYellowBg);
                yearViewSettings.DateTextColor = Color.FromHex(RenneZo.Mobile.AppResources.ColorResources.white);
                yearViewSettings.MonthHeaderTextColor = Color.FromHex(RenneZo.Mobile.AppResources.ColorResources.white);

                calendar.MonthViewSettings = monthViewSettings;

                // The year view colours are applied only on iOS; other platforms keep the
                // control's defaults.
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                {
                    calendar.YearViewSettings = yearViewSettings;
                }
                calendar.OnMonthCellLoaded += (sender, args) =>
               {
                   // Clears each month cell's background and border so the page background shows
                   // through the grid.
                   MonthCell cell = (MonthCell)args;
                   {
                       cell.BackgroundColor = Color.Transparent;
                       cell.BorderColor = Color.Transparent;
                   }
               };


                // Limits navigation and swiping to dates from 2018 through 2030.
                calendar.MinDate = new DateTime(2018, 1, 1);
                calendar.MaxDate = new DateTime(2030, 12, 31);
                calendar.ShowNavigationButtons = true;
                calendar.EnableSwiping = true;
            }
            catch (Exception ex) {
                ex.LogException();
            }
        }

        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try {
                var listView = sender as ListView;
                var myItem = e.Item as Event_DTO;
                // Opens the detail page only while the list holds a selection; clearing it
                // afterwards lets the same row be tapped again.
                if (listView.SelectedItem != null)
                {
                    Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new CalendarEventDetailPage(myItem));
                    this.listView.SelectedItem = null;
                }
            }
            catch (Exception ex) {
                ex.LogException();
            }
        }
    }
}
