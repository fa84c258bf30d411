/*
 * Collects the date and the start and end times for a new calendar event, then opens the property
 * step. The constructor seeds FromTime from the current local time, passed to RoundUp with a
 * 15-minute step. The FromTime setter keeps ToTime after the start by pushing it forward whenever
 * its time of day is not later. SetDateTimeCommand moves both times onto SelectedDate, rejects a
 * past start, picks the property from Settings by role and pushes AddEventPropertyPage with this
 * view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Models;
using Xamarin.Forms;
namespace RenneZo.Mobile
{
    /// <summary>
    /// Calendar add event view model.
    /// </summary>
    public class CalendarAddEventViewModel : BaseViewModel
    {
        #region View Binding Properties    
        private string _pageTitle;
        private DateTime _fromtime;
        private DateTime _toTime;
        private DateTime _selectedDate;
        private bool _isNewEvent;
        private ObservableCollection<object> _selectedtime;
        #endregion

        /// <summary>
        /// Register commands
        /// </summary>
        public ICommand SetDateTimeCommand { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CalendarAddEventViewModel()
        {
            PageTitle = string.Format(RenneZo.Mobile.AppResources.LocalizationResources.addEventTitle, RenneZo.Mobile.AppResources.LocalizationResources.addEvent);
            SetDateTimeCommand = new Command(TapOnSetDateTimeBtn);
            // Current local time; assigning FromTime also runs the setter's ToTime adjustment.
            var dateTimeNow = DateTime.UtcNow.ToLocalTime();
            FromTime = dateTimeNow.RoundUp(TimeSpan.FromMinutes(15));
        }

        private void TapOnSetDateTimeBtn(object obj)
        {
            // Keeps each time's time of day but moves it onto SelectedDate's day: SelectedDate 5th
            // 14:20 and ToTime 3rd 10:30 give 5th 14:20 + (10:30 - 14:20) = 5th 10:30. ToTime
            // moves first, so the FromTime setter then compares against the moved end.
            ToTime = this.SelectedDate.Add(ToTime.TimeOfDay - SelectedDate.TimeOfDay);
            FromTime = this.SelectedDate.Add(FromTime.TimeOfDay - SelectedDate.TimeOfDay);
            if (FromTime < System.DateTime.Now)
            {
                DisplayAlert("Please select future Date and Time");
                return;
            }

            
            // Property precedence: PropertyDetail by default, PropertyDetailSearch when it is set,
            // and PropertyDetail_Agent for an agent regardless of the other two, even when that
            // value is null.
            var property = Settings.PropertyDetail;
            if (Settings.PropertyDetailSearch != null)
            {
                property = Settings.PropertyDetailSearch;
            }

            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                property = Settings.PropertyDetail_Agent;
            }

            var propertyId = property?.PropertyId;
            var listingId = property?.ListingId;

            // Only a seller is stopped when no property id is found; other roles continue to the
            // property page.
            if (propertyId == null && Settings.ActivityByRoleModel?.ActivityByRole == Roles.SELLER)
            {
                Utility.NullblePropertyMsg();
                return;
            }

            // PushAsync is not awaited, so the command returns before navigation completes.
            App.Current.MainPage.Navigation.PushAsync(new AddEventPropertyPage(this));
        }

        #region View Binding Public Properties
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

        /// <summary>
        /// Same rule as the other calendar screens, but the phone size subtracts 45: a width of 375
        /// gives 125 - 45 = 80.
        /// </summary>
        public double ButtonSize => (Device.Idiom == TargetIdiom.Tablet) ? 160 : ((ScreenSize.ScreenWidth / 3) - 45);
        public double ButtonCornerRadius => ButtonSize / 2;

        public DateTime FromTime
        {
            get { return _fromtime; }
            set
            {
                _fromtime = value;
                // Compares time of day only, ignoring the date. FromTime 9:00 with ToTime 8:45
                // sets ToTime from 9:30 passed to RoundUp with a 30-minute step, carrying
                // FromTime's date.
                if (ToTime.TimeOfDay <= _fromtime.TimeOfDay)
                {
                    ToTime = _fromtime.AddMinutes(30).RoundUp(TimeSpan.FromMinutes(30));
                }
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


        public ObservableCollection<object> SelectedTime
        {
            get { return _selectedtime; }
            set
            {
                _selectedtime = value;
                OnPropertyChanged("SelectedTime");
            }
        }

        /// <summary>
        /// Computed on every read from FromTime and ToTime, e.g. "9:00 AM - 9:30 AM"; it has no
        /// backing field.
        /// </summary>
        public string SelectedTimeValue => this.FromTime.ToString("h:mm tt").ToUpper() + " - " + this.ToTime.ToString("h:mm tt").ToUpper();
        public DateTime SelectedDate
        {
            get
            {
                return _selectedDate;
            }
            set
            {
                _selectedDate = value;
                OnPropertyChanged("SelectedDate");
            }
        }

        public bool IsNewEvent
        {
            get
            {
                return _isNewEvent;
            }
            set
            {
                _isNewEvent = value;
                OnPropertyChanged("IsNewEvent");
            }
        }
        #endregion

    }
}
