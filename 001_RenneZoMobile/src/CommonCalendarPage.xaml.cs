/*
 * Shows a user's available event slots on a Syncfusion schedule, lets the user switch between day,
 * week and month views, and opens a tapped slot. Each time the page appears, BindData fetches the
 * slots for the stored user id and sorts them by start time. It keeps the full list in Event and
 * turns it into colored EventSchedule appointments, one per distinct start time, for the schedule.
 * Taps reach CellTapped, which maps an appointment back to its Event entry by EventId and pushes a
 * detail page with the role given to the constructor. viewModel.SelectedDate follows the date the
 * user last picked.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using SlideOverKit;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonCalendarPage : CustomPage
    {
        /// <summary>
        /// Bound as the page's BindingContext; its SelectedDate is updated on construction and on
        /// every tap.
        /// </summary>
        private CommonCalendarViewModel viewModel;
        /// <summary>
        /// Resolved through DependencyService on every access rather than cached.
        /// </summary>
        private IEventsService CalendarService => DependencyService.Get<IEventsService>();

        /// <summary>
        /// Full sorted list from the service, including events whose start time duplicates another;
        /// CellTapped looks events up here by EventId.
        /// </summary>
        public ObservableCollection<Event_DTO> Event;
        public ObservableCollection<EventSchedule> ListEventSchedule;
        private string _userId;
        /// <summary>
        /// Forwarded unchanged to CommonCalendarEventPage; defaults to HOMEOWNER when the caller
        /// omits it.
        /// </summary>
        private Roles _passingRolesText;
        public CommonCalendarPage(string userId, Roles passingRolesText = Roles.HOMEOWNER)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new CommonCalendarViewModel();
            BindingContext = viewModel;
            this.SlideMenu = new SellerSlidingPanel();
            _userId = userId;
            _passingRolesText = passingRolesText;

            navigationView.MapButtonCommand = new Command(TapOnViewBtn);
            // When the schedule has no selected date yet, the current UTC time is used for both
            // the control and the view model.
            if (schedule.SelectedDate != null)
            {
                viewModel.SelectedDate = schedule.SelectedDate.Value;
            }
            else
            {
                schedule.SelectedDate = DateTime.UtcNow;
                viewModel.SelectedDate = schedule.SelectedDate.Value;
            }

            // Sets 30-minute time slots in the day and week grids.
            schedule.TimeInterval = 30;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning from the event page reloads the slots.
            BindData();
        }



        /// <summary>
        /// Declared async void, so callers cannot await it; failures are only logged by the catch
        /// below.
        /// </summary>
        public async void BindData()
        {
            try
            {


                // When not logged in, nothing is fetched and the schedule keeps its previous data
                // source.
                if (Settings.IsLoggedIn)
                {
                    // Each settings method also hides btnAddAvailability, whichever view is
                    // current.
                    if (schedule.ScheduleView == ScheduleView.DayView)
                    {
                        DayViewSettings();
                    }
                    else if (schedule.ScheduleView == ScheduleView.WeekView)
                    {
                        WeekViewSettings();
                    }
                    else if (schedule.ScheduleView == ScheduleView.MonthView)
                    {
                        MonthViewSettings();
                    }

                    // A new collection on each call keeps repeated appearances from piling up
                    // appointments.
                    ListEventSchedule = new ObservableCollection<EventSchedule>();

                    var eventList = await CalendarService.GetAvailableSlotsByUser(_userId);
                    if (eventList != null)
                    {
                        // Because the list is sorted, the earliest-listed event at a given start
                        // time is the one that gets an appointment.
                        eventList = eventList.OrderBy(x => x.Event.StartTime).ToList();
                        Event = new ObservableCollection<Event_DTO>(eventList);
                        foreach (var item in eventList)
                        {
                            // For example, two events both starting at 09:00 yield a single
                            // appointment for the first; the second stays only in Event.
                            var res = ListEventSchedule.ToList().Where(x => x.StartTime.Equals(item.Event.StartTime)).FirstOrDefault();

                            if (res == null)
                            {
                                EventSchedule eventSchedule = new EventSchedule();
                                eventSchedule.StartTime = item.Event.StartTime;
                                eventSchedule.EndTime = item.Event.EndTime;
                                // The subject is "Cancelled" for cancelled events, otherwise the
                                // event type, or empty when the type is missing.
                                eventSchedule.Subject = item.Event.IsCancelled ? "Cancelled" : !string.IsNullOrEmpty(item.Event?.Type) ? item.Event?.Type : string.Empty;
                                // Booked (compared case-insensitively) or cancelled slots are
                                // gray, all others yellow; CellTapped treats gray as unavailable,
                                // so this rule also decides tap behavior.
                                eventSchedule.Color = (!string.IsNullOrEmpty(item.Event.Type) && item.Event.Type.ToLower().Equals("booked")) || item.Event.IsCancelled ? Color.FromHex(ColorResources.gray300) : Color.FromHex(ColorResources.btnYellowBg);
                                eventSchedule.MinHeight = Device.RuntimePlatform == "Android" ? 30 : 20;
                                eventSchedule.EventId = item.Event?.EventId;

                                ListEventSchedule.Add(eventSchedule);
                            }

                        }
                    }

                    // Assigned even when the service returned null, which leaves the schedule
                    // empty.
                    schedule.DataSource = ListEventSchedule;
                    // Runs after Event has been replaced, so the time labels go onto the fresh
                    // list.
                    GetEvent();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async void TapOnViewBtn(object obj)
        {
            // The result is the tapped button's text; any value not matched below leaves the view
            // unchanged.
            var action = await DisplayActionSheet("Select a ScheduleView", "Cancel", null, "DayView", "WeekView", "MonthView");
            switch (action)
            {
                case "DayView":
                    // The label settings are applied before the view switches so the new view
                    // draws with them.
                    DayViewSettings();
                    schedule.ScheduleView = ScheduleView.DayView;
                    break;
                case "WeekView":
                    WeekViewSettings();
                    schedule.ScheduleView = ScheduleView.WeekView;
                    break;
                case "MonthView":
                    MonthViewSettings();
                    schedule.ScheduleView = ScheduleView.MonthView;
                    break;
                case "Cancel":
                    break;
            }
        }

        void DayViewSettings()
        {
            try
            {
                btnAddAvailability.IsVisible = false;
                // Reuses the control's existing settings object when there is one, so its other
                // properties are kept; only the time labels change to 24-hour format.
                Syncfusion.SfSchedule.XForms.DayViewSettings dayViewSettings = schedule.DayViewSettings;
                if (dayViewSettings == null)
                    dayViewSettings = new Syncfusion.SfSchedule.XForms.DayViewSettings();
                dayViewSettings.DayLabelSettings = new DayLabelSettings() { TimeFormat = "HH:mm" };
                schedule.DayViewSettings = dayViewSettings;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void WeekViewSettings()
        {
            try
            {
                btnAddAvailability.IsVisible = false;

                Syncfusion.SfSchedule.XForms.WeekViewSettings weekViewSettings = schedule.WeekViewSettings;
                if (weekViewSettings == null)
                    weekViewSettings = new Syncfusion.SfSchedule.XForms.WeekViewSettings();
                weekViewSettings.WeekLabelSettings = new WeekLabelSettings() { TimeFormat = "HH:mm" };
                schedule.WeekViewSettings = weekViewSettings;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        void MonthViewSettings()
        {
            try
            {
                btnAddAvailability.IsVisible = false;

                Syncfusion.SfSchedule.XForms.MonthViewSettings monthViewSettings = schedule.MonthViewSettings;
                if (monthViewSettings == null)
                    monthViewSettings = new Syncfusion.SfSchedule.XForms.MonthViewSettings();
                // Shows the agenda list under the month grid.
                monthViewSettings.ShowAgendaView = true;
                schedule.MonthViewSettings = monthViewSettings;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void GetEvent()
        {
            try
            {
                if (Event != null)
                {
                    for (int i = 0; i < Event.Count; i++)
                    {
                        var appointment = Event[i];
                        // Uses a 12-hour format in upper case; an event from 09:05 to 14:30
                        // becomes "09:05 AM - 02:30 PM".
                        string time = string.Format("{0} - {1}", appointment.Event?.StartTime.ToString("hh:mm tt").ToUpper(), appointment.Event?.EndTime.ToString("hh:mm tt").ToUpper());
                        appointment.Event.EventTimeX = time;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Handle_CellTapped(object sender, Syncfusion.SfSchedule.XForms.CellTappedEventArgs e)
        {
            try
            {
                var eventSchedule = e.Appointment as EventSchedule;

                // Day and week taps go straight to CellTapped; a month-grid cell tap only moves
                // the selected date, and month appointments open through
                // Handle_MonthInlineAppointmentTapped.
                if (schedule.ScheduleView != ScheduleView.MonthView)
                {
                    CellTapped(eventSchedule, e.Datetime);
                }
                else if (schedule.ScheduleView == ScheduleView.MonthView)
                {
                    var date = e.Datetime;
                    viewModel.SelectedDate = date;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void Handle_MonthInlineAppointmentTapped(object sender, MonthInlineAppointmentTappedEventArgs e)
        {
            try
            {
                var eventSchedule = e.Appointment as EventSchedule;
                // The time of day is dropped, so the selected date is midnight of the tapped day.
                CellTapped(eventSchedule, e.selectedDate.Date);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void CellTapped(EventSchedule eventSchedule, DateTime selectedDate)
        {
            try
            {

                // Set before the checks, so the selected date changes even when the tap is
                // rejected.
                viewModel.SelectedDate = selectedDate;

                if (eventSchedule != null)
                {
                    // Gray is the marker BindData gives booked or cancelled slots; such taps only
                    // show the cancellation message.
                    if (eventSchedule.Color == Color.FromHex(ColorResources.gray300))
                    {
                        Application.Current.MainPage.DisplayAlert(string.Empty, LocalizationResources.cancelEventMeg, LocalizationResources.ok);
                        return;
                    }

                    // Recovers the full DTO for the tapped appointment by matching EventId.
                    var data = Event.FirstOrDefault(x => x.Event.EventId == eventSchedule.EventId);

                    // An event whose end time is earlier than local now counts as past and is
                    // refused.
                    if (data.Event?.EndTime < DateTime.Now)
                    {
                        Application.Current.MainPage.DisplayAlert(LocalizationResources.error, "Please select future Date and Time", LocalizationResources.ok);
                        return;
                    }

                    Application.Current.MainPage.Navigation.PushAsync(new CommonCalendarEventPage(data, _passingRolesText));
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
