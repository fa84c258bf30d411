/*
 * Books a time range inside an existing calendar event. The constructor keeps the DTO's Event as
 * the window that bounds any booking, and derives the address and, for booked events, the booked
 * user's name. The view binds FromTime, ToTime and Description. TapOnScheduleEvent checks them
 * against the current time and the event window, then sends a UserCalendarSlotEditParams to
 * IEventsService.BookUserSlot. It pushes EventConfirmationPage with a success or failure message.
 * The remaining properties are plain bindable state for the page.
 */
using System;
using System.Collections.ObjectModel;
using RenneZo.Models;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace RenneZo.Mobile
{
    public class CommonCalendarEventViewmodel : BaseViewModel
    {
        #region Variables

        string _pageTitle;
        string _address;
        string _selectedEvent;
        DateTime _fromTime;
        DateTime _toTime;
        DateTime _fromTimeX;
        DateTime _toTimeX;
        string _time;
        string _fullDateTime;
        DateTime _selectedDate;
        bool _isSelected;
        string _date;
        string _description;
        string _bookedUser;
        bool _isSellerView;
        bool _isBuyerView;
        ObservableCollection<object> _selectedtime;
        ObservableCollection<string> _eventList;
        /// <summary>
        /// The event being booked into. Its StartTime and EndTime bound the request, and its ids
        /// and date are copied into the booking.
        /// </summary>
        Events _calendarItems;
        /// <summary>
        /// Used only to put the lowercased role name into the success message.
        /// </summary>
        Roles _passingRolesText;
        #endregion

        #region Public Commands

        public ICommand AddAvailabilityCommand
        {
            private set;
            get;

        }
        public ICommand ScheduleEventCommand
        {
            private set;
            get;
        }

        #endregion

        #region DI
        /// <summary>
        /// Expression-bodied, so DependencyService.Get runs on every access rather than once.
        /// </summary>
        private IEventsService EventService => DependencyService.Get<IEventsService>();

        #endregion

        #region Constructor
        /// <summary>
        /// item must be non-null: its Event is read before any null check.
        /// </summary>
        public CommonCalendarEventViewmodel(Event_DTO item, Roles passingRolesText)
        {
            _calendarItems = item.Event;
            // The page starts in buyer mode, with the seller view off.
            IsBuyerView = true;
            IsSellerView = false;
            _passingRolesText = passingRolesText;
            PageTitle = LocalizationResources.calendar;

            // Two event kinds are offered: request showing and open house.
            EventList = new ObservableCollection<string>();
            EventList.Add(LocalizationResources.requestShowing);
            EventList.Add(LocalizationResources.openHouse);
            // The type is lowercased before comparing, so "Booked" and "BOOKED" both match.
            if (!string.IsNullOrEmpty(item?.Event?.Type) && item.Event.Type.ToLower().Equals("booked"))
            {
                // Trim removes the joining space when a name part is missing; with both parts null
                // the result is empty.
                var fullName = $"{item?.BookedUserFirstName} {item?.BookedUserLastName}";
                BookedUser = fullName.Trim();
            }

            GetPropertyDetailsInfo();

            ScheduleEventCommand = new Command(TapOnScheduleEvent);

        }

        /// <summary>
        /// Builds "street, city, state, zip" only when AddressDetails exists; a null part leaves an
        /// empty segment between commas.
        /// </summary>
        private void GetPropertyDetailsInfo()
        {
            if (_calendarItems.AddressDetails != null)
                Address = $"{_calendarItems?.AddressDetails?.StreetAddress}, {_calendarItems?.AddressDetails?.City}, {_calendarItems?.AddressDetails?.StateProvince}, {_calendarItems?.AddressDetails?.ZipCode5}";
        }
        #endregion

        #region Command Functions

        async void TapOnScheduleEvent(object obj)
        {
            // Without a connection the method returns with no message.
            if (Utility.IsInternetAvailable())
            {
                if (string.IsNullOrEmpty(Description))
                {
                    DisplayAlert(LocalizationResources.description);
                    return;
                }
                // A start earlier than the local current time is rejected.
                if (FromTime < DateTime.Now)
                {
                    DisplayAlert("Please select future Date");
                    return;
                }
                //PopUp if selected time slot is out of available slot
                if (FromTime < _calendarItems.StartTime)
                {
                    DisplayAlert("Please select Available slot");
                    return;
                }
                // Together with the StartTime check above, the whole range must lie inside the
                // event window. For example, an event from 09:00 to 12:00 rejects both 08:30–10:00
                // and 11:00–12:30.
                if (ToTime > _calendarItems.EndTime)
                {
                    DisplayAlert("Please select Available slot");
                    return;
                }
                // Only the times of day are compared, so the date parts are ignored. For example,
                // 14:00 to 13:30 is rejected, while equal times pass.
                if (ToTime.TimeOfDay < FromTime.TimeOfDay)
                {
                    UserDialogs.Instance.Alert(LocalizationResources.invalidTime30Interval, LocalizationResources.error);
                    return;
                }
                //API call

                UserCalendarSlotEditParams sloteditParams = new UserCalendarSlotEditParams();
                // The logged-in user is the booker; EventUserId is the event owner's id taken from
                // the event.
                sloteditParams.BookingUserId = Settings.LoggedInUserId;
                sloteditParams.StartTime = FromTime;
                sloteditParams.EndTime = ToTime;
                sloteditParams.EventDate = _calendarItems.EventDate;
                sloteditParams.EventId = _calendarItems.EventId;
                sloteditParams.EventUserId = _calendarItems.UserId;
                sloteditParams.Description = Description;
                // Left null when no activity role model is set.
                sloteditParams.BookedByRole = Settings.ActivityByRoleModel?.ActivityByRole.ToString();
                // A non-empty string from the service counts as success; anything else is shown as
                // a failure.
                var scheduleEventData = await EventService.BookUserSlot(sloteditParams);

                if (!string.IsNullOrEmpty(scheduleEventData))
                {
                    // Fills the localized template with the role name in lowercase.
                    var successMsg = string.Format(LocalizationResources.calendareventRequestSentMsg, _passingRolesText.ToString().ToLower());
                    await Application.Current.MainPage.Navigation.PushAsync(new EventConfirmationPage(successMsg, string.Empty, true, this));
                }
                else
                {
                    // Failure also navigates, with the flag false so the confirmation page shows
                    // the failure state.
                    await Application.Current.MainPage.Navigation.PushAsync(new EventConfirmationPage(LocalizationResources.FailureMessageDesc, string.Empty, false, this));
                }
            }
        }

        #endregion

        #region Properties
        public string PageTitle
        {
            get { return _pageTitle; }
            set { this.SetProperty(ref _pageTitle, value); }
        }
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 160;
                // Phones get a third of the screen width minus 45; for example, width 375 gives
                // 80. Tablets get a fixed 160.
                return (ScreenSize.ScreenWidth / 3) - 45;
            }
        }
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
        public string Date
        {
            get
            {
                return _date;
            }

            set
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }
        public string Time
        {
            get
            {
                return _time;
            }

            set
            {
                _time = value;
                OnPropertyChanged("Time");
            }
        }
        public string FullDateTime
        {
            get
            {
                return _fullDateTime;
            }

            set
            {
                _fullDateTime = value;
                OnPropertyChanged("FullDateTime");
            }
        }

        public DateTime FromTime
        {
            get
            {
                return _fromTime;
            }

            set
            {
                _fromTime = value;
                OnPropertyChanged("FromTime");
            }
        }

        public DateTime ToTime
        {
            get
            {
                return _toTime;
            }

            set
            {
                _toTime = value;
                OnPropertyChanged("ToTime");
            }
        }

        public ObservableCollection<string> EventList
        {
            get
            {
                return _eventList;
            }
            set
            {
                _eventList = value;
                OnPropertyChanged("EventList");
            }
        }

        public string Address
        {
            get
            {
                return _address;
            }

            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }

        public string SelectedEvent
        {
            get
            {
                return _selectedEvent;
            }

            set
            {
                _selectedEvent = value;
                OnPropertyChanged("SelectedEvent");
            }
        }

        public bool IsSellerView
        {
            get
            {
                return _isSellerView;
            }

            set
            {
                _isSellerView = value;
                OnPropertyChanged("IsSellerView");
            }
        }

        public bool IsBuyerView
        {
            get
            {
                return _isBuyerView;
            }

            set
            {
                _isBuyerView = value;
                OnPropertyChanged("IsBuyerView");
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
                // Also notifies CheckedStatus, so bindings on that name refresh together with
                // IsSelected.
                OnPropertyChanged("CheckedStatus");
            }
        }

        public DateTime FromTimeX
        {
            get
            {
                return _fromTimeX;
            }

            set
            {
                _fromTimeX = value;
                OnPropertyChanged("FromTimeX");
            }
        }

        public DateTime ToTimeX
        {
            get
            {
                return _toTimeX;
            }

            set
            {
                _toTimeX = value;
                OnPropertyChanged("ToTimeX");
            }
        }

        public DateTime SelectedDate
        {
            get
            {
                return _selectedDate;
            }

            set
            {
                _selectedDate = value;
                // Keeps Date in step with the chosen day, formatted with the full month name, a
                // two-digit day and a four-digit year.
                Date = _selectedDate.ToString("MMMMM dd, yyyy");
                OnPropertyChanged("SelectedDate");
            }
        }

        public ObservableCollection<object> SelectedTime
        {
            get
            {
                return _selectedtime;
            }

            set
            {
                _selectedtime = value;
                OnPropertyChanged("SelectedTime");
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }
        public string BookedUser
        {
            get
            {
                return _bookedUser;
            }
            set
            {
                _bookedUser = value;
                OnPropertyChanged("BookedUser");
            }
        }
        #endregion


    }
}
