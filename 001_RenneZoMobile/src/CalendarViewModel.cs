/*
 * Drives the calendar screen. It holds the event list and the date picked on the calendar, and its
 * two commands open the add-event flow. AddNewEventCommand pushes a fresh CalendarAddEventPage.
 * AddNewEventDayCommand reuses or creates a CalendarAddEventViewModel, sets its SelectedDate and
 * pushes AddEventPropertyPage with that view model and a copy of EventList.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
namespace RenneZo.Mobile
{
    /// <summary>
    /// Calendar view model.
    /// </summary>
    public class CalendarViewModel : BaseViewModel
    {
        #region View Binding Public Properties
        private string _pageTitle;
        /// <summary>
        /// Public backing field of EventList; assigning it directly raises no change notification.
        /// </summary>
        public ObservableCollection<Event_DTO> _eventList;

        /// <summary>
        /// Gets or sets the add event image.
        /// </summary>
        /// <value>The add event image.</value>
        public string AddEventImage
        {
            get { return _addEventImage; }
            set
            {
                SetProperty(ref _addEventImage, value);
            }
        }

        private string _addEventImage;
        private double _listHeight;
        public double ListHeight
        {
            get { return _listHeight; }
            set
            {
                _listHeight = value;
                OnPropertyChanged("ListHeight");
            }
        }
        #endregion

        /// <summary>
        /// Register commands
        /// </summary>
        public ICommand AddNewEventCommand { get; private set; }
        public ICommand AddNewEventDayCommand { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CalendarViewModel(CalendarAddEventViewModel calendarAddEventViewModel = null)
        {
            // The optional view model is kept and reused by AddNewEventDayCommand, so its times
            // carry over between taps. With null, a new one is made on the first tap.
            this.calendarAddEventViewModel = calendarAddEventViewModel; 
            PageTitle = LocalizationResources.calendar;
            AddNewEventCommand = new Command(TapOnNewEventBtn);
            AddNewEventDayCommand = new Command(TapOnNewEventDayBtn);
            AddEventImage = "ic_add_white.png";
        }

        private void TapOnNewEventBtn(object obj)
        {
            Application.Current.MainPage.Navigation.PushAsync(new CalendarAddEventPage() { });
        }

        /// <summary>
        /// Auto-property with no notification; it stays DateTime.MinValue until assigned, and
        /// AddNewEventDayCommand copies it into SelectedDate.
        /// </summary>
        public DateTime CalendarSelectedDate { get; set; }
            
        CalendarAddEventViewModel calendarAddEventViewModel = null;
        private void TapOnNewEventDayBtn(object obj)
        {
            // On first use without a supplied view model, all three dates start at the current
            // local time. ToTime is set before FromTime so the FromTime setter compares against
            // it. Whenever the rounded start's time of day is not earlier than now, the setter
            // pushes ToTime past the start.
            if (this.calendarAddEventViewModel == null)
            {
                this.calendarAddEventViewModel = new CalendarAddEventViewModel();
                var dateTimeNow = DateTime.UtcNow.ToLocalTime();
                this.calendarAddEventViewModel.SelectedDate = dateTimeNow;
                this.calendarAddEventViewModel.ToTime = dateTimeNow;
                this.CalendarSelectedDate = dateTimeNow;
                this.calendarAddEventViewModel.FromTime = dateTimeNow.RoundUp(TimeSpan.FromMinutes(30));
            }
            // new DateTime() is 0001-01-01, the default of an unset DateTime. A SelectedDate on
            // that day counts as never chosen and is replaced by now; otherwise
            // CalendarSelectedDate is used, which is MinValue if never assigned.
            DateTime oDate = new DateTime();

            if (this.calendarAddEventViewModel.SelectedDate.Date.Equals(oDate.Date))
            {
                var dateTimeNow = DateTime.UtcNow.ToLocalTime();
                this.calendarAddEventViewModel.SelectedDate = dateTimeNow;
            }
            else
            {
                this.calendarAddEventViewModel.SelectedDate = CalendarSelectedDate;
            }

            // When EventList is not set, an empty list is passed. The page
            // receives a copy, not the observable collection.
            var eventlist = (EventList ?? new ObservableCollection<Event_DTO>()).ToList();
            Application.Current.MainPage.Navigation.PushAsync(new AddEventPropertyPage(this.calendarAddEventViewModel, eventlist));
        }
        public string PageTitle
        {
            get
            {
                return this._pageTitle;
            }
            set
            {

                SetProperty(ref _pageTitle, value);
            }
        }

        public double ButtonSize => (Device.Idiom == TargetIdiom.Tablet) ? 160 : ((ScreenSize.ScreenWidth / 3) - 40);
        public double ButtonCornerRadius => ButtonSize / 2;

        public ObservableCollection<Event_DTO> EventList
        {
            get { return _eventList; }
            set
            {
                _eventList = value;
                OnPropertyChanged("EventList");
            }
        }
    }
}
