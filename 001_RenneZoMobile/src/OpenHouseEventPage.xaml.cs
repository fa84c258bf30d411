/*
 * Shows one listing's open-house calendar slots in a scheduler control and turns taps on it into
 * navigation. The constructor restores the view last saved in Settings and sets the selected date.
 * Each time the page appears, BindData applies that view's settings, fetches the slots for
 * Configuration.ListingId and PropertyId, and builds coloured appointments from them. GetEvent
 * then fills each slot's display time text. A tap on an existing appointment opens its detail
 * page, and a tap on an empty cell starts a new open house. The Event list and the gray cancel
 * colour are shared between loading and tap handling, and OnDisappearing saves the chosen view.
 */
namespace RenneZo.Mobile
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using AppResources;
    using SlideOverKit;
    using Syncfusion.SfSchedule.XForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenHouseEventPage : CustomPage
    {
        /// <summary>
        /// Bound as the page's BindingContext; CellTapped sets dates on it and passes this same
        /// instance to OpenHousePropertyPage.
        /// </summary>
        private OpenHouseViewModel openHouseViewModel;
        /// <summary>
        /// Sorted slot DTOs from the last load that returned data; null until then. CellTapped
        /// looks up a tapped appointment here by id.
        /// </summary>
        public ObservableCollection<PropertyCalendar_DTO> Event;
        /// <summary>
        /// Appointment list handed to the schedule as DataSource; BindData replaces it on every
        /// load.
        /// </summary>
        public ObservableCollection<EventSchedule> ListEventSchedule;
        private ParentTab _parentTab;
        /// <summary>
        /// Resolved through DependencyService on every access, not cached.
        /// </summary>
        private IPropertyCalendar propertyCalendarService => DependencyService.Get<IPropertyCalendar>();

        public OpenHouseEventPage(ParentTab parentTab = ParentTab.None)
        {
            this.InitializeComponent();

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            this.openHouseViewModel = new OpenHouseViewModel(ParentTab.None);
            this.BindingContext = openHouseViewModel;
            _parentTab = parentTab;

            this.SlideMenu = new SellerSlidingPanel();
            // Agents get bottom tab 1; homeowners who came from Search get tab 0. Any other case
            // keeps the position set in XAML.
            if (Settings.SelectedRole == Models.Roles.AGENT)
            {
                this.bottomView.SelectedPosition = 1;
            }
            else if (Settings.SelectedRole == Models.Roles.HOMEOWNER && parentTab == ParentTab.Search)
            {
                this.bottomView.SelectedPosition = 0;
            }

            // Makes sure the view model always starts with a date; when the schedule has none, the
            // current UTC time is used for both.
            if (schedule.SelectedDate.HasValue)
            {
                this.openHouseViewModel.SelectedDate = schedule.SelectedDate.Value;
            }
            else
            {
                schedule.SelectedDate = DateTime.UtcNow;
                this.openHouseViewModel.SelectedDate = schedule.SelectedDate.Value;
            }

            navigationView.MapButtonCommand = new Command(TapOnViewBtn);

            // Restores the view that OnDisappearing saved, so the user returns to the day, week or
            // month view they left.
            schedule.ScheduleView = Settings.OpenHouseScheduleView;


            // Sets the grid to 15-minute slots.
            schedule.TimeInterval = 15;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the calendar refreshes after returning from the detail
            // or create pages.
            BindData();
        }

        /// <summary>
        /// Runs async void and is not awaited; every failure is caught and logged here. If the
        /// service returns null, the schedule gets an empty list, while Event and the view model
        /// keep their previous values.
        /// </summary>
        public async void BindData()
        {
            try
            {
                // View settings are applied before the fetch, so the Add button's visibility
                // matches the current view even if loading fails.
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
                this.ListEventSchedule = new ObservableCollection<EventSchedule>();
                var eventsResult = await propertyCalendarService.GetPropertyCalendarSlots(Configuration.ListingId, Configuration.PropertyId);
                if (eventsResult != null)
                {
                    // Sorting by StartTime keeps both Event and the appointment list in
                    // chronological order.
                    eventsResult = eventsResult.OrderBy(x => x.propertyCalendar.StartTime).ToList();
                    this.Event = new ObservableCollection<PropertyCalendar_DTO>(eventsResult);
                    openHouseViewModel.EventList = this.Event;
                    foreach (var item in eventsResult)
                    {
                        EventSchedule eventSchedule = new EventSchedule();
                        eventSchedule.StartTime = item.propertyCalendar.StartTime;
                        eventSchedule.EndTime = item.propertyCalendar.EndTime;
                        // The subject is "Cancelled" for cancelled slots; otherwise it is Status,
                        // or Type when Status is empty. A slot with empty Status and Type "Open
                        // House" therefore shows "Open House".
                        eventSchedule.Subject = item.propertyCalendar.IsCancelled? "Cancelled"  : string.IsNullOrEmpty(item.propertyCalendar.Status) ? item.propertyCalendar.Type : item.propertyCalendar.Status;
                        // CellTapped recognises cancelled slots by this gray colour, so both
                        // places must use the same colour value.
                        eventSchedule.Color = item.propertyCalendar.IsCancelled? Xamarin.Forms.Color.FromHex(ColorResources.gray300) : Xamarin.Forms.Color.FromHex(ColorResources.btnYellowBg);
                        eventSchedule.MinHeight = Xamarin.Forms.Device.RuntimePlatform == "Android" ? 30 : 20;
                        // EventId links the appointment back to its DTO in Event for CellTapped.
                        eventSchedule.EventId = item.propertyCalendar.Id;
                        this.ListEventSchedule.Add(eventSchedule);
                    }
                }
                schedule.DataSource = ListEventSchedule;
                // Called after Event is assigned, so the time text is filled on the current list.
                GetEvent();
            }
            catch (Exception ex)
            {
                ex.LogException();             
            }
        }

        /// <summary>
        /// Each view-settings method reuses the schedule's existing settings object, creating one
        /// only if it is null. Day and week views hide the Add button, and month view shows it.
        /// </summary>
        private void DayViewSettings()
        {
            try
            {
                this.btnAddEvent.IsVisible = false;
                var dayViewSetting = schedule.DayViewSettings;
                if (dayViewSetting == null)
                {
                    dayViewSetting = new DayViewSettings();
                }
                

                DayLabelSettings dayLabelSettings = new DayLabelSettings();
                // 24-hour labels on the time axis, for example 14:00 instead of 2 PM.
                dayLabelSettings.TimeFormat = "HH:mm";
                dayViewSetting.DayLabelSettings = dayLabelSettings;

                schedule.DayViewSettings = dayViewSetting;
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        private void WeekViewSettings()
        {
            try
            {
                this.btnAddEvent.IsVisible = false;
                var weekViewSetting = schedule.WeekViewSettings;
                if (weekViewSetting == null)
                {
                    weekViewSetting = new WeekViewSettings();
                }
             
                WeekLabelSettings weekLabelSettings = new WeekLabelSettings();
                weekLabelSettings.TimeFormat = "HH:mm";
                weekViewSetting.WeekLabelSettings = weekLabelSettings;

                schedule.WeekViewSettings = weekViewSetting;
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        private void MonthViewSettings()
        {
            try
            {
                this.btnAddEvent.IsVisible = true;
                var monthViewSetting = schedule.MonthViewSettings;
                if (monthViewSetting == null)
                {
                    monthViewSetting = new MonthViewSettings();
                }

                // Shows an agenda list under the month grid; in month view a cell tap only changes
                // the selected date.
                monthViewSetting.ShowAgendaView = true;

                schedule.MonthViewSettings = monthViewSetting;
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        /// <summary>
        /// Builds text such as "09:05 AM - 01:30 PM" for a slot from 9:05 to 13:30 and stores it in
        /// EventTimeX. ToUpper makes sure the AM/PM marker is capitalised.
        /// </summary>
        private void GetEvent()
        {
            try
            {
                if (Event != null)
                {
                    for (int i = 0; i < Event.Count; i++)
                    {
                        var item = Event[i] as PropertyCalendar_DTO;
                        string startTime = item.propertyCalendar?.StartTime.ToString("hh:mm tt").ToUpper();
                        string separator = " - ";
                        string endTime = item.propertyCalendar?.EndTime.ToString(@"hh:mm tt").ToUpper();
                        var eventTimeV = startTime + separator + endTime;

                        item.propertyCalendar.EventTimeX = eventTimeV;
                    }
                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        /// <summary>
        /// Reads the view choice from an action sheet. Cancel or any unlisted result leaves the
        /// view unchanged. Choosing a view also re-applies that view's settings.
        /// </summary>
        private async void TapOnViewBtn(object obj)
        {
            string action = await DisplayActionSheet("Select a ScheduleView", "Cancel", null, "DayView", "WeekView", "MonthView");
            switch (action)
            {
                case "DayView":
                    schedule.ScheduleView = ScheduleView.DayView;
                    DayViewSettings();
                    break;
                case "WeekView":
                    schedule.ScheduleView = ScheduleView.WeekView;
                    WeekViewSettings();
                    break;
                case "MonthView":
                    schedule.ScheduleView = ScheduleView.MonthView;
                    MonthViewSettings();
                    break;
                case "Cancel":
                    break;
            }
        }

        /// <summary>
        /// Outside month view a tap goes straight to CellTapped. In month view it only records the
        /// tapped date, and appointment taps arrive through Handle_MonthInlineAppointmentTapped
        /// instead.
        /// </summary>
        private void Handle_CellTapped(object sender, CellTappedEventArgs e)
        {
            var eventSchedule = e.Appointment as EventSchedule;
            if (schedule.ScheduleView != ScheduleView.MonthView)
            {
                CellTapped(eventSchedule, e.Datetime);
            }
            else
            {
                var date = e.Datetime;
                this.openHouseViewModel.SelectedDate = date;

            }

        }

        private void Handle_MonthInlineAppointmentTapped(object sender, MonthInlineAppointmentTappedEventArgs e)
        {
            var eventSchedule = e.Appointment as EventSchedule;
            // Only the date part is passed, so the tapped time of day is dropped.
            CellTapped(eventSchedule, e.selectedDate.Date);
        }

        /// <summary>
        /// With an appointment, the tap opens its detail page unless the slot is cancelled. With an
        /// empty cell, it prepares a new open house starting at the tapped time, but only if the
        /// user is logged in and the time is not in the past.
        /// </summary>
        private void CellTapped(EventSchedule eventSchedule, DateTime selectedDate)
        {
            try
            {
                this.openHouseViewModel.SelectedDate = selectedDate;
                if (eventSchedule != null)
                {
                    // Cancelled slots are detected by their gray colour and only show a message.
                    if (eventSchedule.Color == Xamarin.Forms.Color.FromHex(ColorResources.gray300))
                    {
                        Application.Current.MainPage.DisplayAlert(string.Empty, LocalizationResources.cancelEventMeg, LocalizationResources.ok);
                        return;
                    }
                    // Finds the DTO whose calendar Id matches the appointment's EventId.
                    var cell = this.Event.FirstOrDefault(x => x.propertyCalendar.Id == eventSchedule.EventId);
                    Application.Current.MainPage.Navigation.PushAsync(new PropertyCalendarDetailPage(cell, this.openHouseViewModel.PageTitle));
                }
                else
                {
                    if (!Settings.IsLoggedIn)
                    {
                        Utility.NonRenneZoUserMsg();
                        return;
                    }
                    this.openHouseViewModel.ToTime = selectedDate;
                    // FromTime is the tapped time passed through RoundUp with a 15-minute span,
                    // matching the grid interval.
                    this.openHouseViewModel.FromTime = selectedDate.RoundUp(TimeSpan.FromMinutes(15));
                    // Compared with local DateTime.Now, so a slot earlier than now is refused
                    // before navigating.
                    if (this.openHouseViewModel.FromTime < DateTime.Now)
                    {
                        Application.Current.MainPage.DisplayAlert(string.Empty, "Please select future Date and Time", LocalizationResources.ok);
                        return;
                    }
                    Application.Current.MainPage.Navigation.PushAsync(new OpenHousePropertyPage(this.openHouseViewModel));
                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Saves the current view so the next new page opens in the same view.
            Settings.OpenHouseScheduleView = schedule.ScheduleView;
        }
    }
}
