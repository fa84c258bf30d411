/*
 * Shows a property's calendar slots in a Syncfusion schedule and turns taps on it into navigation
 * to detail or availability pages. The constructor fixes the listing and property ids, the
 * role-based layout and the saved view mode. Each time the page appears, BindData loads the slots,
 * filters and sorts them for buyers, maps them into EventSchedule items and fills each slot's
 * display time text. Cell and inline-appointment taps route through CellTapped, which matches
 * appointments back to the loaded slots by Id before pushing the next page. The chosen view mode
 * is saved when the page disappears and restored on the next construction.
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
    public partial class PropertyCalendarPage : CustomPage
    {
        /// <summary>
        /// View model that is also the binding context; its role flags (IsSellerView, IsBuyerView)
        /// pick the branch taken in CellTapped.
        /// </summary>
        PropertyCalendarViewModel calendarViewModel;
        /// <summary>
        /// Loaded slots, sorted by start time; CellTapped looks up the tapped appointment's Id
        /// here, and stays null until the first load returns data.
        /// </summary>
        public ObservableCollection<PropertyCalendar_DTO> Event;
        /// <summary>
        /// Rebuilt on every BindData call and handed to the schedule as its data source.
        /// </summary>
        public ObservableCollection<EventSchedule> ListEventSchedule;
        ForSaleListItem _listItem;
        string _listingId;
        string _propertyId;
        /// <summary>
        /// Resolved from the DependencyService on each access rather than being cached in a field.
        /// </summary>
        IPropertyCalendar propertyCalendarService => DependencyService.Get<IPropertyCalendar>();
        public PropertyCalendarPage(ForSaleListItem listItem = null, ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            _listItem = listItem;
            // A passed list item wins; otherwise the ids come from the global Configuration.
            if (listItem != null) {
                _listingId = listItem.ListingId;
                _propertyId = listItem.PropertyId;
            } else {
                _listingId = Configuration.ListingId;
                _propertyId = Configuration.PropertyId;
            }
            
            calendarViewModel = new PropertyCalendarViewModel(Settings.SelectedRole, parentTab);
            this.BindingContext = calendarViewModel;
            SlideMenu = new SellerSlidingPanel();
            // Seeds the view model's selected date from the control, falling back to the current
            // UTC time when the control has none.
            if (schedule.SelectedDate != null)
            {
                calendarViewModel.SelectedDate = (DateTime)schedule.SelectedDate;
            }
            else
            {
                schedule.SelectedDate = DateTime.UtcNow;
                calendarViewModel.SelectedDate = (DateTime)schedule.SelectedDate;
            }

            // Buyers get no bottom bar, and grid row 3 is collapsed to zero height so no empty
            // space is left where it was.
            if (Settings.SelectedRole == Roles.BUYER)
            {
                bottomView.IsVisible = false;
                gridlayout.RowDefinitions[3].Height = new GridLength(0, GridUnitType.Absolute);
            }

            // Agents highlight tab 2; sellers highlight tab 1 only when the page was not opened
            // from a parent tab.
            if (Settings.SelectedRole == Roles.AGENT)
            {
                bottomView.SelectedPosition = 2;
            }
            else if (Settings.SelectedRole == Roles.SELLER && parentTab == ParentTab.None)
            {
                bottomView.SelectedPosition = 1;
            }

            // The navigation bar's map button is reused here to switch the schedule view mode.
            navigationView.MapButtonCommand = new Command(TapOnViewBtn);
            // Restores the view mode that OnDisappearing stored, and shows 30-minute time slots.
            schedule.ScheduleView = Settings.AppointmentScheduleView;
            schedule.TimeInterval = 30;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloading on every appearance lets slots added or changed on a pushed page show up
            // after navigating back.
            BindData();
        }
        /// <summary>
        /// An async void method, so callers cannot await it; any exception is logged here instead
        /// of being raised.
        /// </summary>
        public async void BindData()
        {
            try
            {
                if (!Settings.IsLoggedIn)
                {
                    return;
                }

                // Reapplies the label and button settings for the current view mode before the
                // data is loaded.
                if (this.schedule.ScheduleView == ScheduleView.DayView)
                    this.DayViewSettings();
                else if (this.schedule.ScheduleView == ScheduleView.WeekView)
                    this.WeekViewSettings();
                else if (this.schedule.ScheduleView == ScheduleView.MonthView)
                    this.MonthViewSettings();

                ListEventSchedule = new ObservableCollection<EventSchedule>();
                var eventList = await propertyCalendarService.GetPropertyCalendarSlots(_listingId, _propertyId);
                if (eventList != null) {
                    // Buyers only see slots that are not cancelled, that have a status, and whose
                    // status is not "booked" (compared case-insensitively).
                    if (calendarViewModel.IsBuyerView)
                        eventList = eventList.Where(x => !x.propertyCalendar.IsCancelled && x.propertyCalendar.Status != null &&
                                                !x.propertyCalendar.Status.ToLower().Equals("booked")).ToList();

                    // Sorting first keeps Event and ListEventSchedule in the same start-time
                    // order.
                    eventList = eventList.OrderBy(x => x.propertyCalendar.StartTime).ToList();
                    Event = new ObservableCollection<PropertyCalendar_DTO>(eventList);
                    foreach (var cal in eventList)
                    {
                        EventSchedule eventSchedule = new EventSchedule();
                        eventSchedule.StartTime = cal.propertyCalendar.StartTime;
                        eventSchedule.EndTime = cal.propertyCalendar.EndTime;
                        // Subject order: cancelled slots read "Cancelled"; a null or empty status
                        // falls back to the slot Type; an availability status reads "Request
                        // Showing"; any other status is shown as is.
                        eventSchedule.Subject = cal.propertyCalendar.IsCancelled ? "Cancelled" : String.IsNullOrEmpty(cal.propertyCalendar.Status) ? cal.propertyCalendar.Type :
                            (cal.propertyCalendar.Status.ToLower().Equals(AppResources.LocalizationResources.availability.ToLower()) ? "Request Showing" : cal.propertyCalendar.Status);
                        // Cancelled slots are gray300 and all others btnYellowBg; CellTapped later
                        // uses this gray to recognise cancelled appointments.
                        eventSchedule.Color = cal.propertyCalendar.IsCancelled ? Color.FromHex(ColorResources.gray300) : Color.FromHex(ColorResources.btnYellowBg);
                        eventSchedule.MinHeight = Device.RuntimePlatform == "Android" ? 30 : 20;
                        // The slot Id is carried on the appointment so a tap can be matched back
                        // to its entry in Event.
                        eventSchedule.EventId = cal.propertyCalendar.Id;
                        ListEventSchedule.Add(eventSchedule);
                    }
                }

                // When the service returns null, the schedule is still given a new empty list,
                // which clears the earlier appointments.
                schedule.DataSource = ListEventSchedule;
                //create event string in propertyCalendar Model
                this.GetEvent();
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        /// <summary>
        /// Day view uses 24-hour labels and hides the add-availability button.
        /// </summary>
        private void DayViewSettings()
        {
            try
            {
                Syncfusion.SfSchedule.XForms.DayViewSettings dayViewSettings = this.schedule.DayViewSettings;
                this.btnAddAvailability.IsVisible = false;
                if (dayViewSettings == null)
                    dayViewSettings = new Syncfusion.SfSchedule.XForms.DayViewSettings();
                DayLabelSettings dayLabelSettings = new DayLabelSettings();
                dayLabelSettings.TimeFormat = "HH:mm";
                dayViewSettings.DayLabelSettings = dayLabelSettings;
                this.schedule.DayViewSettings = dayViewSettings;
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        /// <summary>
        /// Week view mirrors day view: 24-hour labels and no add-availability button.
        /// </summary>
        private void WeekViewSettings()
        {
            try
            {
                btnAddAvailability.IsVisible = false;
                Syncfusion.SfSchedule.XForms.WeekViewSettings weekViewSettings = this.schedule.WeekViewSettings;
                if (weekViewSettings == null)
                    weekViewSettings = new Syncfusion.SfSchedule.XForms.WeekViewSettings();
                WeekLabelSettings weekLabelSettings = new WeekLabelSettings();
                weekLabelSettings.TimeFormat = "HH:mm";
                weekViewSettings.WeekLabelSettings = weekLabelSettings;
                this.schedule.WeekViewSettings = weekViewSettings;
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        /// <summary>
        /// Month view is the only mode that shows the add-availability button, and it turns on the
        /// agenda list below the month grid.
        /// </summary>
        private void MonthViewSettings()
        {
            try
            {
                btnAddAvailability.IsVisible = true;
                Syncfusion.SfSchedule.XForms.MonthViewSettings monthViewSettings = this.schedule.MonthViewSettings;
                if (monthViewSettings == null)
                    monthViewSettings = new Syncfusion.SfSchedule.XForms.MonthViewSettings();
                monthViewSettings.ShowAgendaView = true;
                this.schedule.MonthViewSettings = monthViewSettings;
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        /// <summary>
        /// Fills EventTimeX on each loaded slot with an uppercased 12-hour range, so a slot from
        /// 09:00 to 14:30 becomes "09:00 AM - 02:30 PM".
        /// </summary>
        void GetEvent()
        {
            try
            {
                if (Event != null)
                {
                    for (int i = 0; i < this.Event.Count; i++)
                    {
                        var calendar = this.Event[i];
                        string time = "{0} - {1}";
                        var startTime = calendar.propertyCalendar?.StartTime.ToString("hh:mm tt").ToUpper();
                        var endTime = calendar.propertyCalendar?.EndTime.ToString("hh:mm tt").ToUpper();
                        var result = string.Format(time, startTime, endTime);
                        calendar.propertyCalendar.EventTimeX = result;
                    }
                }
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        async void TapOnViewBtn(object obj)
        {
            // The result is the text of the chosen button; "Cancel", or a dismissal that returns
            // anything else, leaves the view unchanged.
            var result = await DisplayActionSheet("Select a ScheduleView", "Cancel", null, "DayView", "WeekView", "MonthView");

            switch (result)
            {
                case "DayView":
                    schedule.ScheduleView = ScheduleView.DayView;
                    this.DayViewSettings();
                    break;

                case "WeekView":
                    schedule.ScheduleView = ScheduleView.WeekView;
                    this.WeekViewSettings();
                    break;

                case "MonthView":
                    schedule.ScheduleView = ScheduleView.MonthView;
                    this.MonthViewSettings();
                    break;
                case "Cancel":
                    break;
            }

        }
        private void Handle_CellTapped(object sender, CellTappedEventArgs e)
        {
            try
            {
                var eventSchedule = e.Appointment as EventSchedule;
                // In month view a cell tap only moves the selected date, which drives the agenda
                // list; in the other views it goes to CellTapped.
                if (schedule.ScheduleView != ScheduleView.MonthView)
                {
                    CellTapped(eventSchedule, e.Datetime);
                }
                else
                {
                    calendarViewModel.SelectedDate = e.Datetime;
                }
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        private void Handle_MonthInlineAppointmentTapped(object sender, MonthInlineAppointmentTappedEventArgs e)
        {
            try
            {
                var eventSchedule = e.Appointment as EventSchedule;
                // Only the date part is passed, so the selected time becomes midnight of the
                // tapped day.
                CellTapped(eventSchedule, e.selectedDate.Date);
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        /// <summary>
        /// Handles three cases: a tapped appointment for a seller opens the detail page; a tapped
        /// appointment for a buyer opens a request-showing form; an empty cell tapped by a seller
        /// opens a new availability slot. A buyer tapping an empty cell does nothing beyond
        /// updating the selected date.
        /// </summary>
        private void CellTapped(EventSchedule eventSchedule, DateTime selectedDate)
        {
            try
            {
                calendarViewModel.SelectedDate = selectedDate;
                if (eventSchedule != null)
                {
                    // Color is the only marker of a cancelled slot here, so the alert depends on
                    // BindData keeping gray300 for cancelled slots alone.
                    if (eventSchedule.Color == Color.FromHex(ColorResources.gray300))
                    {
                        Application.Current.MainPage.DisplayAlert(string.Empty, LocalizationResources.cancelEventMeg, LocalizationResources.ok);
                        return;
                    }
                    var calandarEvent = Event.FirstOrDefault(x => x.propertyCalendar.Id == eventSchedule.EventId);
                    if (calendarViewModel.IsSellerView)
                    {
                        Application.Current.MainPage.Navigation.PushAsync(new PropertyCalendarDetailPage(calandarEvent));
                    }
                    else if (calendarViewModel.IsBuyerView)
                    {
                        // The view model is built from the matched slot; when it exposes the slot
                        // as Events, its times and date are copied into the form fields.
                        AddAvailabilityViewModel viewModel = new AddAvailabilityViewModel(calandarEvent?.propertyCalendar,_listItem);
                        if (viewModel?.Events != null)
                        {
                            var events = viewModel.Events;
                            viewModel.FromTime = events.StartTime;
                            viewModel.ToTime = events.EndTime;
                            viewModel.SelectedDate = events.EventDate;
                            // A slot that has already ended cannot be requested.
                            if (events.EndTime < DateTime.Now)
                            {
                                Application.Current.MainPage.DisplayAlert(LocalizationResources.error, "Please select future Date and Time", LocalizationResources.ok);
                                return;
                            }
                        }
                        // Moves the time of day onto the selected date: a selected date at 09:00
                        // with FromTime 14:30 on another day gives the selected date at 14:30.
                        // ToTime is moved in the same way.
                        viewModel.FromTime = viewModel.SelectedDate.Add(viewModel.FromTime.TimeOfDay - viewModel.SelectedDate.TimeOfDay);
                        viewModel.ToTime = viewModel.SelectedDate.Add(viewModel.ToTime.TimeOfDay - viewModel.SelectedDate.TimeOfDay);
                        if (viewModel.Events == null)
                        {
                            viewModel.Events = new PropertyCalendar();
                        }

                        // Keeps the existing slot Id, so the request refers to the tapped slot and
                        // not to a new one.
                        viewModel.Events.Id = calandarEvent.propertyCalendar.Id;
                        viewModel.Events.ListingId = _listingId;
                        viewModel.Events.PropertyId = _propertyId;
                        viewModel.Events.EventDate = viewModel.SelectedDate;
                        viewModel.Events.StartTime = viewModel.FromTime;
                        viewModel.Events.EndTime = viewModel.ToTime;
                        // Marks the form as a showing request; the seller branch below uses the
                        // availability status instead.
                        viewModel.Events.Status = AppResources.LocalizationResources.requestShowing;
                        viewModel.Events.OwnerId = Settings.LoggedInUserId;
                        viewModel.Events.ActivityDate = DateTime.UtcNow;
                        viewModel.Events.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                        viewModel.Events.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                        viewModel.Events.PartitionKey = _propertyId;
                        Application.Current.MainPage.Navigation.PushAsync(new AddAvailabilityPropertyPage(viewModel, _listItem));
                    }
                }
                else if (calendarViewModel.IsSellerView)
                {
                    // The tapped cell's date and time become the start of the new slot.
                    var startTime = selectedDate;

                    AddAvailabilityViewModel viewModel = new AddAvailabilityViewModel();
                    viewModel.SelectedDate = selectedDate;
                    // For a new seller slot, FromTime is the tapped cell time and ToTime half an
                    // hour later. The duplicate check below compares both values exactly, so only
                    // a slot with the same start and end counts as taken.
                    viewModel.FromTime = startTime;
                    viewModel.ToTime = startTime.AddMinutes(30).RoundUp(TimeSpan.FromMinutes(30));
                    // Start times before the current local time are refused.
                    if (viewModel.FromTime < DateTime.Now)
                    {
                        Application.Current.MainPage.DisplayAlert(LocalizationResources.error, "Please select future Date and Time", LocalizationResources.ok);
                        return;
                    }
                    // The property source is chosen in order: the search result replaces the
                    // default detail, and an agent's detail replaces both.
                    PropertyListingDetail propertyDetail = Settings.PropertyDetail;
                    if (Settings.PropertyDetailSearch != null)
                    {
                        propertyDetail = Settings.PropertyDetailSearch;
                    }
                    if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                    {
                        propertyDetail = Settings.PropertyDetail_Agent;
                    }
                    var propId = propertyDetail?.PropertyId;
                    var listing = propertyDetail?.ListingId;
                    // Without a property id there is nothing to attach the slot to, so a message
                    // is shown and the method stops.
                    if (propId == null)
                    {
                        Utility.NullblePropertyMsg();
                        return;
                    }
                    if (Event != null) {
                        var eventOnSameTimeSlot = Event.Count(x => x.propertyCalendar.StartTime == viewModel.FromTime && x.propertyCalendar.EndTime == viewModel.ToTime);
                        if (eventOnSameTimeSlot > 0) {
                            Application.Current.MainPage.DisplayAlert(LocalizationResources.error, AppResources.LocalizationResources.eventSlotIsNotEmpty, LocalizationResources.ok);
                            return;
                        }
                    }
                    if (viewModel.Events == null)
                    {
                        viewModel.Events = new PropertyCalendar();
                    }

                    viewModel.Events.ListingId = listing;
                    viewModel.Events.PropertyId = propId;
                    // The event date is the full start value, time included, not only the date
                    // part.
                    viewModel.Events.EventDate = viewModel.FromTime;
                    viewModel.Events.StartTime = viewModel.FromTime;
                    viewModel.Events.EndTime = viewModel.ToTime;
                    // New seller slots get the availability status, which BindData later shows as
                    // "Request Showing".
                    viewModel.Events.Status = AppResources.LocalizationResources.availability;
                    viewModel.Events.OwnerId = Settings.LoggedInUserId;
                    viewModel.Events.ActivityDate = DateTime.UtcNow;
                    viewModel.Events.ActivityById = Settings.ActivityByRoleModel?.ActivityById;
                    viewModel.Events.ActivityByRole = Settings.ActivityByRoleModel?.ActivityByRole.ToString();
                    // The property id also serves as the partition key.
                    viewModel.Events.PartitionKey = propId;
                    Application.Current.MainPage.Navigation.PushAsync(new AddAvailabilityPropertyPage(viewModel, _listItem));
                }
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stores the current view mode so the next PropertyCalendarPage opens in it.
            Settings.AppointmentScheduleView = schedule.ScheduleView;
        }

    }
}
