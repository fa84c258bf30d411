/*
 * Keeps one open house form for the current property and carries it from the calendar to the form
 * page and then to the recipients page, passing this same instance to each page. The constructor
 * picks the property's address from Settings, builds the subtitle, sets a first start and end time
 * and loads the bottom tab data. TapOnAddNewEvent sets a default start and end on SelectedDate and
 * hands over to TapOnSetDateTime, which moves both times onto that date and opens the form only
 * for a future start. TapOnSelectRecipients repeats that check after requiring a subject and a
 * message, and also requires an end at least 15 minutes after the start. Setting FromTime can move
 * ToTime, so wherever both change, FromTime is assigned first.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// An open house of the current property: its date, time, subject and message. Carried through
    /// the recipient pages to the invitation that is sent.
    /// </summary>
    public class OpenHouseViewModel : BaseViewModel
    {
        #region Variables
        string _pageTitle;
        string _pageSubTitle;
        string _subject;
        string _additionalMessage;
        string _displayDate;
        string _displayTime;
        DateTime _fromTime;
        DateTime _toTime;
        DateTime _selectedDate;
        bool _isSelected;
        bool _isSellerView;
        bool _isDateTimeSelected;
        ObservableCollection<object> _selectedtime;
        ObservableCollection<PropertyCalendar_DTO> _eventList;
        ObservableCollection<BottomTabModel> _tabData;
        /// <summary>
        /// Both checkbox images are loaded once in the constructor; CheckedStatus returns one of
        /// them.
        /// </summary>
        ImageSource selectedImage;
        ImageSource unselectedImage;
        #endregion

        /// <summary>
        /// The three commands are built once in the constructor and never replaced, because their
        /// setters are private.
        /// </summary>
        public ICommand AddNewEventCommand { get; private set; }
        public ICommand SetDateTimeCommand { get; private set; }
        public ICommand SelectRecipients { get; private set; }

        public OpenHouseViewModel(ParentTab parentTab = ParentTab.None)
        {
            PageTitle = LocalizationResources.openHouse;
            selectedImage = ImageSource.FromFile("checkbox_selected.png");
            unselectedImage = ImageSource.FromFile("checkbox.png");
            // Read once at construction: a seller or an agent gets the seller view, and a later
            // role change does not update it.
            IsSellerView = Settings.SelectedRole == Roles.SELLER || Settings.SelectedRole == Roles.AGENT;
            AddNewEventCommand = new Command(TapOnAddNewEvent);
            SetDateTimeCommand = new Command(TapOnSetDateTime);
            SelectRecipients = new Command(TapOnSelectRecipients);
            // At this point _toTime still holds the default DateTime, whose time of day is
            // midnight, so FromTime's setter also sets ToTime to FromTime plus 15 minutes.
            FromTime = DateTime.UtcNow.ToLocalTime().RoundUp(TimeSpan.FromMinutes(15));
            if (parentTab == ParentTab.None)
            {
                // Opening without a parent tab shows the Listing sub-tabs.
                parentTab = ParentTab.Listing;
            }
            TabData = BottomTabNavigation.GetSubTabData(parentTab);
            // Runs last and fills Address, which IsAddressFilled reads without any change notice,
            // so the address must be set before the page binds.
            GetPropertyDetailsInfo();
        }

        /// <summary>
        /// The address of the property the open house is for: the searched one wins over the
        /// user's own, and an agent's client property over both.
        /// </summary>
        private void GetPropertyDetailsInfo()
        {
            var propertyDetail = Settings.PropertyDetail;
            if (Settings.PropertyDetailSearch != null)
            {
                propertyDetail = Settings.PropertyDetailSearch;
            }
            // This check comes after the search check, so an agent's client property wins even
            // over a searched one; if that property is null, all four address fields end up null
            // and no subtitle is set.
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                propertyDetail = Settings.PropertyDetail_Agent;
            }
            // With the null-conditional chain, a missing detail or address gives null instead of
            // throwing.
            Address = propertyDetail?.Address?.StreetAddress;
            City = propertyDetail?.Address?.City;
            State = propertyDetail?.Address?.StateProvince;
            ZipCode = propertyDetail?.Address?.ZipCode5;
            if (propertyDetail?.Address != null)
            {
                // The street goes on the first line, then city, state and ZIP joined by commas
                // without spaces; a null part leaves an empty slot, so a null City and State give
                // ",," before the ZIP.
                PageSubTitle = $"{Address}{Environment.NewLine}{City},{State},{ZipCode}";
            }
        }

        #region Command Functions

        /// <summary>
        /// Month view: an open house on the selected day, from the next quarter hour of the clock.
        /// </summary>
        private void TapOnAddNewEvent(object obj)
        {
            // A guest gets the non-user message, and the dates and times stay as they were.
            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }
            // Combines the chosen day with the current clock time; for example, the picked date
            // with 14:07 gives that date at 14:07 before RoundUp is applied.
            var start = SelectedDate.Date.Add(DateTime.Now.TimeOfDay);
            FromTime = start.RoundUp(TimeSpan.FromMinutes(15));
            // Set explicitly because FromTime's setter moves ToTime only when ToTime is not later
            // in the day, so this line makes every new event start at 15 minutes long.
            ToTime = FromTime.AddMinutes(15);
            // Goes on to the same past-time check as the button, so choosing a day that has
            // already gone by is rejected there.
            TapOnSetDateTime(obj);
        }

        /// <summary>
        /// Moves both times onto SelectedDate and opens the open house form, unless the start has
        /// passed.
        /// </summary>
        private void TapOnSetDateTime(object obj)
        {
            // FromTime is set first because its setter may change ToTime; the next line then moves
            // whatever ToTime holds onto SelectedDate.
            FromTime = Utility.CreateDateFromTime(SelectedDate, FromTime);
            ToTime = Utility.CreateDateFromTime(SelectedDate, ToTime);
            // The comparison uses local time on both sides, because FromTime comes from the local
            // clock. On failure the page stays open and keeps the moved times.
            if (FromTime < DateTime.Now)
            {
                DisplayAlert("Please select future Date and Time");
                return;
            }
            // The page gets this instance, so the subject and message typed there are what
            // TapOnSelectRecipients checks.
            Application.Current.MainPage.Navigation.PushAsync(new OpenHousePropertyPage(this));
        }

        /// <summary>
        /// Subject and message are required; the open house must start ahead and last at least 15
        /// minutes.
        /// </summary>
        private void TapOnSelectRecipients(object obj)
        {
            // The checks run in this order and stop at the first failure with a single alert; a
            // subject of only spaces counts as empty.
            if (string.IsNullOrWhiteSpace(Subject))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.subject));
                return;
            }
            if (string.IsNullOrWhiteSpace(AdditionalMessage))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.additionalMessage));
                return;
            }
            // The times are moved onto SelectedDate again, since the date or times may have been
            // changed on the form after TapOnSetDateTime.
            FromTime = Utility.CreateDateFromTime(SelectedDate, FromTime);
            ToTime = Utility.CreateDateFromTime(SelectedDate, ToTime);
            if (FromTime < DateTime.Now)
            {
                DisplayAlert("Please select future Date and Time");
                return;
            }
            // Exactly 15 minutes passes: 2:00 to 2:15 is accepted, 2:00 to 2:10 is rejected, and
            // an end before the start is rejected too.
            if (ToTime < FromTime.AddMinutes(15))
            {
                DisplayAlert(LocalizationResources.invalidTimeInterval);
                return;
            }
            // The same instance goes on, so the recipients page sends the subject, message, times
            // and e-flyer flag checked here.
            Application.Current.MainPage.Navigation.PushAsync(new OpenHouseRecipientsPage(this));
        }

        #endregion

        #region Properties
        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public string PageSubTitle
        {
            get { return _pageSubTitle; }
            set { SetProperty(ref _pageSubTitle, value); }
        }

        /// <summary>
        /// On a phone, three buttons fit across the width; for example, a width of 390 gives 390 /
        /// 3 - 45 = 85.
        /// </summary>
        public double ButtonSize => (Device.Idiom == TargetIdiom.Tablet) ? 160 : ((ScreenSize.ScreenWidth / 3) - 45);
        /// <summary>
        /// Half the size, for example 42.5 for 85, so a button as tall as it is wide is drawn as a
        /// circle.
        /// </summary>
        public double ButtonCornerRadius => ButtonSize / 2;

        /// <summary>
        /// Plain properties with no change notice, set only by GetPropertyDetailsInfo during
        /// construction.
        /// </summary>
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }

        /// <summary>
        /// Recipients can be chosen only for a property with an address.
        /// </summary>
        public bool IsAddressFilled => !string.IsNullOrEmpty(Address);

        public bool IsSellerView
        {
            get { return _isSellerView; }
            set
            {
                _isSellerView = value;
                OnPropertyChanged("IsSellerView");
            }
        }

        /// <summary>
        /// An end not after the new start is moved to the start plus 15 minutes.
        /// </summary>
        public DateTime FromTime
        {
            get { return _fromTime; }
            set
            {
                _fromTime = value;
                // Only the time of day is compared and the dates are ignored; for example, with
                // ToTime at 10:00, setting FromTime to 10:30 moves ToTime to 10:45 on FromTime's
                // date, while a ToTime of 11:00 is kept. Equal times also move ToTime.
                if (ToTime.TimeOfDay <= _fromTime.TimeOfDay)
                {
                    ToTime = _fromTime.AddMinutes(15);
                }
                OnPropertyChanged("FromTime");
                // TimeLong is computed from both times, so it needs its own notice whenever either
                // one changes.
                OnPropertyChanged("TimeLong");
            }
        }

        public DateTime ToTime
        {
            get { return _toTime; }
            set
            {
                _toTime = value;
                OnPropertyChanged("ToTime");
                OnPropertyChanged("TimeLong");
            }
        }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                _selectedDate = value;
                OnPropertyChanged("SelectedDate");
                // DateLong is computed from SelectedDate and is refreshed by this notice.
                OnPropertyChanged("DateLong");
            }
        }

        /// <summary>
        /// For example "2:30 PM - 3:00 PM".
        /// </summary>
        public string TimeLong => FromTime.ToString("h:mm tt").ToUpper() + " - " + ToTime.ToString("h:mm tt").ToUpper();

        /// <summary>
        /// For example "March 07, 2024".
        /// </summary>
        public string DateLong => SelectedDate.ToString("MMMMM dd, yyyy");

        public string DisplayDate
        {
            get { return _displayDate; }
            set
            {
                _displayDate = value;
                OnPropertyChanged("DisplayDate");
            }
        }

        public string DisplayTime
        {
            get { return _displayTime; }
            set
            {
                _displayTime = value;
                OnPropertyChanged("DisplayTime");
            }
        }

        public bool IsDateTimeSelected
        {
            get { return _isDateTimeSelected; }
            set
            {
                _isDateTimeSelected = value;
                OnPropertyChanged("IsDateTimeSelected");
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

        public string Subject
        {
            get { return _subject; }
            set
            {
                _subject = value;
                OnPropertyChanged("Subject");
            }
        }

        public string AdditionalMessage
        {
            get { return _additionalMessage; }
            set
            {
                _additionalMessage = value;
                OnPropertyChanged("AdditionalMessage");
            }
        }

        /// <summary>
        /// "Link to e-flyer": sent with the invitees when the open house is saved.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
                // CheckedStatus is computed from IsSelected, so the checkbox image only refreshes
                // through this notice.
                OnPropertyChanged("CheckedStatus");
            }
        }

        public ImageSource CheckedStatus => IsSelected ? selectedImage : unselectedImage;

        /// <summary>
        /// The slots of the property's calendar.
        /// </summary>
        public ObservableCollection<PropertyCalendar_DTO> EventList
        {
            get { return _eventList; }
            set
            {
                _eventList = value;
                OnPropertyChanged("EventList");
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
        }
        #endregion
    }
}
