/*
 * Shows the logged-in user's events in a schedule control that can switch between day, week and
 * month views, and routes taps to an event's detail page or to the add-event flow. OnAppearing
 * calls BindData, which applies the current view's settings and fetches the events. It sorts them
 * by start time and keeps them in Event and in the view model's EventList. It then maps each one
 * to an EventSchedule appointment for the schedule's DataSource. Tapped appointments are matched
 * back to Event through EventId. The chosen view is read from Settings.CommonScheduleView in the
 * constructor and written back in OnDisappearing.
 */
using System;
using RenneZo.Mobile.AppResources;
using SlideOverKit;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using System.Linq;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ScheduleDayViewPage : CustomPage
	{
		CalendarViewModel calendarViewModel;
		/// <summary>
		/// Holds the fetched events in start-time order; CellTapped looks events up here by Id, and
		/// GetEvent fills each one's EventTimeX.
		/// </summary>
		public ObservableCollection<Event_DTO> Event;
		public ObservableCollection<EventSchedule> ListEventSchedule;
		/// <summary>
		/// Handed to calendarViewModel at construction, but CellTapped later assigns a fresh
		/// instance to this field, and calendarViewModel is not updated with it.
		/// </summary>
		CalendarAddEventViewModel calendarAddEventViewModel;

		IUserActivitiesService UserActivitiesService => DependencyService.Get<IUserActivitiesService>();

		public ScheduleDayViewPage()
		{
			InitializeComponent();

			NavigationPage.SetHasBackButton(this, true); 
			NavigationPage.SetHasNavigationBar(this, false);
			calendarAddEventViewModel = new CalendarAddEventViewModel();
			calendarViewModel = new CalendarViewModel(calendarAddEventViewModel);
			BindingContext = calendarViewModel;
			SlideMenu = new SellerSlidingPanel();
			navigationView.MapButtonCommand = new Command(TapOnViewBtn);  // ('DayView', 'WeekView', 'MonthView')

            // Restores the view saved by OnDisappearing, so BindData applies that view's settings
            // on first appearance.
            schedule.ScheduleView = Settings.CommonScheduleView;
            schedule.TimeInterval = 30;
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();
			BindData();
		}

		/// <summary>
		/// Runs on every appearance, so the appointment list is rebuilt each time the page is
		/// shown; all failures are logged instead of being thrown from this async void.
		/// </summary>
		public async void BindData()
		{
			try
			{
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

				// A new list is made on each call, so if the service returns null the schedule is
				// cleared, while Event keeps the events from the previous load.
				ListEventSchedule = new ObservableCollection<EventSchedule>();
				var userEvents = await UserActivitiesService.GetUserEventsByUser(Settings.LoggedInUserId, true);
				if (userEvents != null)
				{
					userEvents = userEvents.OrderBy(x => x.Event.StartTime).ToList();

					Event = new ObservableCollection<Event_DTO>(userEvents);
					calendarViewModel.EventList = Event;
					foreach (Event_DTO events in userEvents)
					{
						var eventSchedule = new EventSchedule();
						eventSchedule.StartTime = events.Event.StartTime;
						eventSchedule.EndTime = events.Event.EndTime;
						// Cancelled events show "Cancelled"; other events show their Type, or an
						// empty string when Type is null or empty, so Subject is never null for
						// CellTapped.
						eventSchedule.Subject = (events.Event.IsCancelled) ? "Cancelled" : (!string.IsNullOrEmpty(events.Event.Type) ? events.Event.Type : "");
						// The grey colour also serves as the cancelled marker that CellTapped
						// compares against.
						eventSchedule.Color = (events.Event.IsCancelled) ? Color.FromHex(ColorResources.gray300) : Color.FromHex(ColorResources.btnYellowBg);
						eventSchedule.MinHeight = (Device.RuntimePlatform == "Android") ? 30 : 20;
						eventSchedule.EventId = events.Event.Id;
						ListEventSchedule.Add(eventSchedule);
					}
				}

				schedule.TimeInterval = 30;
				schedule.DataSource = ListEventSchedule;
				// Called after Event has been replaced, so the time text is built for the events
				// just loaded.
				GetEvent();
			}
			catch (Exception e)
			{
				e.LogException();
			}
		}

		private void DayViewSettings()
		{
			try
			{
				btnAddNewEvent.IsVisible = false;
				var dayViewSettings = schedule.DayViewSettings;
				if (dayViewSettings == null)
				{
					dayViewSettings = new Syncfusion.SfSchedule.XForms.DayViewSettings();
				}

				var labelSettings = new DayLabelSettings();
				labelSettings.TimeFormat = "HH:mm";
				dayViewSettings.DayLabelSettings = labelSettings;
				schedule.DayViewSettings = dayViewSettings;
			}
			catch (Exception ex)
			{

				ex.LogException();
			}
		}

		private void WeekViewSettings()
		{
			try
			{
				btnAddNewEvent.IsVisible = false;
				var weekViewSettings = schedule.WeekViewSettings;
				if (weekViewSettings == null)
				{
					weekViewSettings = new Syncfusion.SfSchedule.XForms.WeekViewSettings();
				}

				var labelSettings = new WeekLabelSettings();
				labelSettings.TimeFormat = "HH:mm";
				weekViewSettings.WeekLabelSettings = labelSettings;
				schedule.WeekViewSettings = weekViewSettings;
			}
			catch (Exception ex)
			{

				ex.LogException();
			}
		}

		private void MonthViewSettings()
		{
			try
			{
				// The add-event button is shown only in month view; the day and week settings hide
				// it.
				btnAddNewEvent.IsVisible = true;
				var monthViewSettings = schedule.MonthViewSettings;
				if (monthViewSettings == null)
				{
					monthViewSettings = new Syncfusion.SfSchedule.XForms.MonthViewSettings();
				}
				monthViewSettings.ShowAgendaView = true;
				schedule.MonthViewSettings = monthViewSettings;
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}

		private void GetEvent()
		{
			try
			{
				if (Event != null)
				{
					for (int i = 0; i < Event.Count; i++)
					{
						var data = Event[i];
						// For example, a start at 9:05 and an end at 13:30 give "9:05 AM - 1:30
						// PM".
						string EventTime = data.Event.StartTime.ToString("h:mm tt").ToUpper() + " - " + data.Event.EndTime.ToString("h:mm tt").ToUpper();
						data.Event.EventTimeX = EventTime;
					}
				}
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}

		async void TapOnViewBtn(object obj)
		{
			// The returned text is one of the offered labels or "Cancel"; the view's settings are
			// applied before the view itself is switched.
			var action = await DisplayActionSheet("Select a ScheduleView", "Cancel", null, new[] { "DayView", "WeekView", "MonthView" });
			switch (action)
			{
				case "DayView":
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

		void Handle_CellTapped(object sender, CellTappedEventArgs e)
		{
			EventSchedule item = e.Appointment as EventSchedule;
			// In day and week views, a cell tap opens the event or the add flow. In month view it
			// only records the date, and appointment taps arrive through
			// Handle_MonthInlineAppointmentTapped.
			if (schedule.ScheduleView != ScheduleView.MonthView)
			{
				CellTapped(item, e.Datetime);
			}
			else
			{
				var clickedDate = e.Datetime;
				calendarAddEventViewModel.SelectedDate = clickedDate;
				calendarViewModel.CalendarSelectedDate = clickedDate;
				calendarAddEventViewModel.ToTime = clickedDate;
				// ToTime keeps the tapped time, while FromTime is rounded up with a 30-minute
				// step.
				calendarAddEventViewModel.FromTime = clickedDate.RoundUp(TimeSpan.FromMinutes(30));
			}
		}

		void Handle_MonthInlineAppointmentTapped(object sender, MonthInlineAppointmentTappedEventArgs e)
		{
			EventSchedule item = e.Appointment as EventSchedule;
			CellTapped(item, e.selectedDate.Date);
		}

		void CellTapped(EventSchedule item, DateTime selectedDate)
		{
			try
			{
				var isCancelEvent = false;
				// The Subject check applies only in day and week views. There, a tapped cancelled
				// event falls through to the add-event branch for that slot instead of showing the
				// cancelled alert.
				if (schedule.ScheduleView == ScheduleView.DayView || schedule.ScheduleView == ScheduleView.WeekView)
				{
					if (item != null && item.Subject.Equals("Cancelled"))
					{
						isCancelEvent = true;
					}
				}

				if (item != null && !isCancelEvent)
				{
					// A grey item is a cancelled event (as set in BindData), so it gets an alert
					// instead of the detail page.
					if (item.Color == Color.FromHex(ColorResources.gray300))
					{
						Application.Current.MainPage.DisplayAlert(string.Empty, LocalizationResources.cancelEventMeg, LocalizationResources.ok);
					}
					else
					{
						var evnt = Event.FirstOrDefault(x => x.Event.Id == item.EventId);
						Application.Current.MainPage.Navigation.PushAsync(new CalendarEventDetailPage(evnt));
					}
				}
				else
				{
					// A fresh view model is used for each add, so values from an earlier tap do
					// not carry over.
					calendarAddEventViewModel = new CalendarAddEventViewModel();
					var clickedDate = selectedDate;
					calendarAddEventViewModel.SelectedDate = clickedDate;
					calendarAddEventViewModel.ToTime = clickedDate;
					calendarAddEventViewModel.FromTime = clickedDate.RoundUp(TimeSpan.FromMinutes(30));
					// Times before now are rejected. A month-view date passed as .Date is
					// midnight, so it counts as past even when it is today.
					if (calendarAddEventViewModel.SelectedDate < DateTime.Now)
					{
						Application.Current.MainPage.DisplayAlert(string.Empty, "Please select future Date and Time", LocalizationResources.ok);
						return;
					}

					// EventList is only set once events have loaded; before that an empty list is
					// passed.
					Application.Current.MainPage.Navigation.PushAsync(new AddEventPropertyPage(calendarAddEventViewModel, (calendarViewModel.EventList ?? new ObservableCollection<Event_DTO>()).ToList()));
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
			// Saves the current view so that the next page built starts in it.
			Settings.CommonScheduleView = schedule.ScheduleView;
		}

	}
}
