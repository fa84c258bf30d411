/*
 * Backs the date-and-time step of a property calendar slot. FromTime starts at the current local
 * time rounded with RoundUp to a 30-minute step, and its setter keeps ToTime after it. The set
 * command moves both times onto SelectedDate and rejects a past start or an exact match in Event,
 * the slots already listed. It then fills Events with the property ids from Settings, the times
 * and the acting user. The same view model goes to AddAvailabilityPropertyPage, which edits and
 * saves that Events object.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Date and time of a property calendar slot. Events is the slot handed on to
    /// AddAvailabilityPropertyPage.
    /// </summary>
    public class AddAvailabilityViewModel : BaseViewModel
    {
        #region Variables
        private string _pageTitle;
        private DateTime _fromTime;
        private DateTime _toTime;
        private DateTime _selectedDate;
        private ObservableCollection<object> _selectedtime;
        /// <summary>
        /// Existing calendar slots. The duplicate check is skipped while this is null.
        /// </summary>
        private ObservableCollection<PropertyCalendar_DTO> _event;
        private ForSaleListItem _listItem;
        #endregion

        public ICommand SetDateTimeCommand { get; private set; }

        public AddAvailabilityViewModel(PropertyCalendar item = null, ForSaleListItem listItem = null)
        {
            Events = item;
            _listItem = listItem;
            PageTitle = string.Format(LocalizationResources.addEventTitle, LocalizationResources.addAvailability);
            SetDateTimeCommand = new Command(TapOnSetDateTimeBtn);
            // Also sets ToTime through the FromTime setter, because ToTime is still the default
            // value with a midnight time of day.
            FromTime = DateTime.UtcNow.ToLocalTime().RoundUp(TimeSpan.FromMinutes(30));
        }

        /// <summary>
        /// Moves both times onto SelectedDate, refuses a past start or a slot that is already
        /// taken, and opens the slot page for the seller's property.
        /// </summary>
        private void TapOnSetDateTimeBtn(object obj)
        {
            // Equals SelectedDate.Date plus ToTime's time of day, even if SelectedDate carries a
            // time. For example, SelectedDate 00:00 on day 5 and a ToTime of 10:00 on day 4 give
            // 10:00 on day 5.
            ToTime = SelectedDate.Add(ToTime.TimeOfDay - SelectedDate.TimeOfDay);
            // ToTime is moved first. Assigning FromTime runs its setter, which compares only times
            // of day, so an end at or before the start is replaced there.
            FromTime = SelectedDate.Add(FromTime.TimeOfDay - SelectedDate.TimeOfDay);
            if (FromTime < DateTime.Now)
            {
                DisplayAlert("Please select future Date and Time");
                return;
            }
            // Only an exact match of both start and end counts as taken. A slot that merely
            // overlaps passes.
            if (Event != null && Event.Any(x => x.propertyCalendar?.StartTime == FromTime && x.propertyCalendar?.EndTime == ToTime))
            {
                DisplayAlert(LocalizationResources.eventSlotIsNotEmpty);
                return;
            }

            // Each later check overrides the earlier one, in the same order as on the slot page.
            var propertyDetail = Settings.PropertyDetail;
            if (Settings.PropertyDetailSearch != null)
            {
                propertyDetail = Settings.PropertyDetailSearch;
            }
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                propertyDetail = Settings.PropertyDetail_Agent;
            }
            var propertyId = propertyDetail?.PropertyId;
            // Without a property id nothing is built and no page opens.
            if (propertyId == null)
            {
                Utility.NullblePropertyMsg();
                return;
            }
            // An Events passed to the constructor is updated in place rather than replaced.
            if (Events == null)
            {
                Events = new PropertyCalendar();
            }
            Events.ListingId = propertyDetail.ListingId;
            Events.PropertyId = propertyId;
            Events.EventDate = SelectedDate;
            Events.StartTime = FromTime;
            Events.EndTime = ToTime;
            // The status is the localized availability text.
            Events.Status = LocalizationResources.availability;
            Events.OwnerId = Settings.LoggedInUserId;
            Events.ActivityDate = DateTime.UtcNow;
            Events.ActivityById = Settings.ActivityByRoleModel?.ActivityById;
            Events.ActivityByRole = Settings.ActivityByRoleModel?.ActivityByRole.ToString();
            // The property id also serves as the partition key.
            Events.PartitionKey = propertyId;
            // Hands this view model on, so the next page works on the same Events object.
            Application.Current.MainPage.Navigation.PushAsync(new AddAvailabilityPropertyPage(this, _listItem));
        }

        #region Properties
        public PropertyCalendar Events { get; set; }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public double ButtonSize => (Device.Idiom == TargetIdiom.Tablet) ? 160 : ((ScreenSize.ScreenWidth / 3) - 45);
        public double ButtonCornerRadius => ButtonSize / 2;

        /// <summary>
        /// An end not after the new start is moved to the start plus 30 minutes.
        /// </summary>
        public DateTime FromTime
        {
            get { return _fromTime; }
            set
            {
                _fromTime = value;
                // Only times of day are compared. A 9:30 start with a 9:00 end moves the end to
                // 10:00, which RoundUp then rounds.
                if (ToTime.TimeOfDay <= _fromTime.TimeOfDay)
                {
                    ToTime = _fromTime.AddMinutes(30).RoundUp(TimeSpan.FromMinutes(30));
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

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                _selectedDate = value;
                OnPropertyChanged("SelectedDate");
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
        /// The slots already on the property's calendar.
        /// </summary>
        public ObservableCollection<PropertyCalendar_DTO> Event
        {
            get { return _event; }
            set
            {
                _event = value;
                OnPropertyChanged("Event");
            }
        }

        /// <summary>
        /// For example "9:30 AM - 10:00 AM".
        /// </summary>
        public string SelectedTimeValue => FromTime.ToString("h:mm tt").ToUpper() + " - " + ToTime.ToString("h:mm tt").ToUpper();
        #endregion
    }
}
