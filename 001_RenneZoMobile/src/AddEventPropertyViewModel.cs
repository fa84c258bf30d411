/*
 * Backs the first step of adding a calendar event: choosing an event type, a date, a time range
 * and one of the user's properties. The constructor fills the event-type list and starts loading
 * the logged-in user's properties into two parallel lists. One list holds the details and the
 * other the display strings, and an alert overlay appears when none come back. The next command
 * merges the date and time pickers into FromTime and ToTime and checks them against the present
 * and the events passed in. It then formats Date and Time for display and opens the recipients
 * page with this view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// First step of adding a calendar event: the event type, date, time and one of the user's
    /// properties. Next leads to the recipients.
    /// </summary>
    public class AddEventPropertyViewModel : BaseViewModel
    {
        #region Variables
        private string _pageTitle;
        private string _selectedEvent;
        private string _selectedAddress;
        private string _streetAddress;
        private string _city;
        private string _state;
        private string _zipCode;
        private string _date;
        private string _time;
        private string _fullDateTime;
        private DateTime _selectedDate;
        private DateTime _fromTime;
        private DateTime _toTime;
        private DateTime _fromTimeX;
        private DateTime _toTimeX;
        private bool _isVisibleAlertView;
        private ObservableCollection<object> _selectedtime;
        private ObservableCollection<string> _eventList;
        private ObservableCollection<string> _propertyAddressList;
        private ObservableCollection<PropertyListingDetail> _propertyList;
        /// <summary>
        /// Events already on the calendar. A null list turns off the duplicate check.
        /// </summary>
        private List<Event_DTO> _selectedEventList;
        #endregion

        public ICommand NextCommand { get; private set; }
        public ICommand AddressPickerCommand { get; private set; }

        /// <summary>
        /// Looked up from DependencyService on every access.
        /// </summary>
        IPropertyService PropertyService => DependencyService.Get<IPropertyService>();

        /// <summary>
        /// selectedEventList holds the user's events already on the calendar.
        /// </summary>
        public AddEventPropertyViewModel(List<Event_DTO> selectedEventList)
        {
            _selectedEventList = selectedEventList;
            PageTitle = string.Format(LocalizationResources.addEventTitle, LocalizationResources.addEvent);
            EventList = new ObservableCollection<string>();
            EventList.Add(LocalizationResources.requestShowing);
            EventList.Add(LocalizationResources.openHouse);
            PropertyList = new ObservableCollection<PropertyListingDetail>();
            PropertyAddressList = new ObservableCollection<string>();
            NextCommand = new Command(TapOnNextBtn);
            AddressPickerCommand = new Command(TapOnAddressPicker);
            // The load keeps running after the constructor returns. The lists fill as results
            // arrive, and the observable collections update the bound pickers.
            GetPropertyData();
        }

        /// <summary>
        /// PropertyList and PropertyAddressList keep the same order, so a picker index points at
        /// the same property in both.
        /// </summary>
        private async Task GetPropertyData()
        {
            try
            {
                // Fetches the properties for the logged-in user id held in Settings.
                var data = await PropertyService.GetUserProperties(Settings.LoggedInUserId);
                if (data != null)
                {
                    // Null entries are dropped from both lists together, which keeps the indexes
                    // aligned.
                    foreach (var item in data.Where(x => x != null))
                    {
                        PropertyList.Add(item);
                        PropertyAddressList.Add(item.SearchResult);
                    }
                }
                // Also true when the service returns null, since nothing was added.
                IsVisibleAlertView = PropertyList.Count == 0;
            }
            catch (Exception ex)
            {
                // A failure is only logged. IsVisibleAlertView then keeps its last value, which is
                // false on first load.
                ex.LogException();
            }
        }

        private void TapOnAddressPicker(object obj)
        {
            DisplayAlertWithoutTitle(LocalizationResources.propertyDataAlert);
        }

        /// <summary>
        /// The picked date and times make the event's start and end. The event type is required,
        /// the start must lie ahead, and a calendar event with the same start and end is refused.
        /// </summary>
        private void TapOnNextBtn(object obj)
        {
            if (string.IsNullOrEmpty(SelectedEvent))
            {
                DisplayAlert(LocalizationResources.selectEvent);
                return;
            }
            // The date and time pickers are merged only here, so FromTime and ToTime match the
            // pickers only after Next.
            FromTime = Utility.CreateDateFromTime(SelectedDate, FromTimeX);
            ToTime = Utility.CreateDateFromTime(SelectedDate, ToTimeX);
            if (FromTime < DateTime.Now)
            {
                DisplayAlert("Please select future Date and Time");
                return;
            }
            // Only an identical start and end counts as a clash, compared as full date-times. An
            // overlapping event passes.
            if (_selectedEventList != null && _selectedEventList.Any(x => x.Event?.StartTime == FromTime && x.Event?.EndTime == ToTime))
            {
                DisplayAlert(LocalizationResources.eventSlotIsNotEmpty);
                return;
            }
            // MMMMM prints the full month name and dd a two-digit day, such as 05.
            Date = SelectedDate.ToString("MMMMM dd, yyyy");
            // A 9:30 to 10:00 range gives "9:30 AM - 10:00 AM". ToUpper only matters where the
            // culture writes the AM/PM mark in lower case.
            Time = FromTime.ToString("h:mm tt").ToUpper() + " - " + ToTime.ToString("h:mm tt").ToUpper();
            // Passes this view model on, so the recipients page can reach the chosen type, Date
            // and Time.
            Application.Current.MainPage.Navigation.PushAsync(new AddEventRecipientsPage(this));
        }

        #region Properties
        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public double ButtonSize => (Device.Idiom == TargetIdiom.Tablet) ? 160 : ((ScreenSize.ScreenWidth / 3) - 45);
        public double ButtonCornerRadius => ButtonSize / 2;

        public ObservableCollection<string> EventList
        {
            get { return _eventList; }
            set
            {
                _eventList = value;
                OnPropertyChanged("EventList");
            }
        }

        public string SelectedEvent
        {
            get { return _selectedEvent; }
            set
            {
                _selectedEvent = value;
                OnPropertyChanged("SelectedEvent");
            }
        }

        public ObservableCollection<PropertyListingDetail> PropertyList
        {
            get { return _propertyList; }
            set
            {
                _propertyList = value;
                OnPropertyChanged("PropertyList");
            }
        }

        public ObservableCollection<string> PropertyAddressList
        {
            get { return _propertyAddressList; }
            set
            {
                _propertyAddressList = value;
                OnPropertyChanged("PropertyAddressList");
            }
        }

        /// <summary>
        /// Shown over the address picker when the user has no property; a tap explains why.
        /// </summary>
        public bool IsVisibleAlertView
        {
            get { return _isVisibleAlertView; }
            set
            {
                _isVisibleAlertView = value;
                OnPropertyChanged("IsVisibleAlertView");
            }
        }

        public string SelectedAddress
        {
            get { return _selectedAddress; }
            set
            {
                _selectedAddress = value;
                OnPropertyChanged("SelectedAddress");
            }
        }

        public string StreetAddress
        {
            get { return _streetAddress; }
            set
            {
                _streetAddress = value;
                OnPropertyChanged("StreetAddress");
            }
        }

        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                OnPropertyChanged("City");
            }
        }

        public string State
        {
            get { return _state; }
            set
            {
                _state = value;
                OnPropertyChanged("State");
            }
        }

        public string ZipCode
        {
            get { return _zipCode; }
            set
            {
                _zipCode = value;
                OnPropertyChanged("ZipCode");
            }
        }

        public string Date
        {
            get { return _date; }
            set
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }

        public string Time
        {
            get { return _time; }
            set
            {
                _time = value;
                OnPropertyChanged("Time");
            }
        }

        public string FullDateTime
        {
            get { return _fullDateTime; }
            set
            {
                _fullDateTime = value;
                OnPropertyChanged("FullDateTime");
            }
        }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                _selectedDate = value;
                OnPropertyChanged("SelectedDate");
            }
        }

        public DateTime FromTime
        {
            get { return _fromTime; }
            set
            {
                _fromTime = value;
                OnPropertyChanged("FromTime");
            }
        }

        public DateTime ToTime
        {
            get { return _toTime; }
            set
            {
                _toTime = value;
                OnPropertyChanged("ToTime");
            }
        }

        /// <summary>
        /// Raw picker value. Only TapOnNextBtn turns it into FromTime.
        /// </summary>
        public DateTime FromTimeX
        {
            get { return _fromTimeX; }
            set
            {
                _fromTimeX = value;
                OnPropertyChanged("FromTimeX");
            }
        }

        /// <summary>
        /// Raw picker value. Only TapOnNextBtn turns it into ToTime.
        /// </summary>
        public DateTime ToTimeX
        {
            get { return _toTimeX; }
            set
            {
                _toTimeX = value;
                OnPropertyChanged("ToTimeX");
            }
        }

        public ObservableCollection<object> SelectedTime
        {
            get { return _selectedtime; }
            set
            {
                _selectedtime = value;
                OnPropertyChanged("SelectedTime");
            }
        }
        #endregion
    }
}
