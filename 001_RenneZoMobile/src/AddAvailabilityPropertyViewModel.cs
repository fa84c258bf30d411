/*
 * Backs the page that shows one property calendar slot, where a seller saves it as availability or
 * a buyer requests a showing on it. The constructor takes the AddAvailabilityViewModel from the
 * date-and-time step. That step's Events object carries the slot's identifiers, and the save
 * writes onto it and sends it. The constructor picks the seller or buyer view from the role and
 * the agent mode in Settings, builds the address line from the listing or from the property detail
 * in Settings, and binds both commands. Each command first checks the connection, then calls
 * IPropertyCalendar and pushes a confirmation page that receives this view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Reviews a property calendar slot. The seller saves it as availability; the buyer books the
    /// seller's slot to request a showing.
    /// </summary>
    public class AddAvailabilityPropertyViewModel : BaseViewModel
    {
        #region Variables
        string _pageTitle;
        string _address;
        string _selectedEvent;
        string _eventType;
        DateTime _fromTime;
        DateTime _toTime;
        /// <summary>
        /// Raw picker values. The save runs Utility.CreateDateFromTime on them with SelectedDate to
        /// produce FromTime and ToTime.
        /// </summary>
        DateTime _fromTimeX;
        DateTime _toTimeX;
        string _time;
        string _fullDateTime;
        DateTime _selectedDate;
        bool _isSelected;
        string _date;
        string _description;
        bool _isSellerView;
        bool _isBuyerView;
        bool _isOpenHouseEvent;
        bool _isVisibleDescription;
        ObservableCollection<object> _selectedtime;
        ObservableCollection<string> _eventList;
        /// <summary>
        /// Both checkbox images are loaded once in the constructor, and CheckedStatus swaps between
        /// them.
        /// </summary>
        ImageSource selectedImage;
        ImageSource unselectedImage;
        /// <summary>
        /// The previous step's view model. Its Events slot supplies Description, is edited in place
        /// by the save and identifies the slot for booking.
        /// </summary>
        AddAvailabilityViewModel _addAvailabilityViewModel;
        /// <summary>
        /// Null when no listing was passed. The address then comes from Settings, and booking sends
        /// null seller and seller-agent ids.
        /// </summary>
        ForSaleListItem _listItem;
        #endregion

        public ICommand AddAvailabilityCommand { private set; get; }
        public ICommand ScheduleEventCommand { private set; get; }

        /// <summary>
        /// Looked up from DependencyService on every access, not cached.
        /// </summary>
        IPropertyCalendar PropertyCalendarService => DependencyService.Get<IPropertyCalendar>();

        public AddAvailabilityPropertyViewModel(AddAvailabilityViewModel addAvailabilityViewModel, Roles role, ForSaleListItem listItem = null)
        {
            _addAvailabilityViewModel = addAvailabilityViewModel;
            _listItem = listItem;
            PageTitle = LocalizationResources.calendar;
            selectedImage = ImageSource.FromFile("checkbox_selected.png");
            unselectedImage = ImageSource.FromFile("checkbox.png");
            // Acting as an agent, the agent has the seller view, as on PropertyCalendarPage.
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                // In agent mode only an AGENT role gets the seller view, so a SELLER role there
                // gets no seller view. A BUYER role gets the buyer view below in either mode.
                IsSellerView = role.Equals(Roles.AGENT);
            }
            else
            {
                IsSellerView = role.Equals(Roles.SELLER);
            }
            IsBuyerView = role.Equals(Roles.BUYER);

            // Event types offered to the seller. The chosen entry is saved unchanged as the event
            // Type.
            EventList = new ObservableCollection<string>();
            EventList.Add(LocalizationResources.requestShowing);
            EventList.Add(LocalizationResources.openHouse);
            // Null when the previous step has no Events or that slot has no description.
            Description = addAvailabilityViewModel?.Events?.Description;

            // Each later check overrides the earlier one. An agent's property detail beats a
            // search result, which beats the user's own property.
            var propertyDetail = Settings.PropertyDetail;
            if (Settings.PropertyDetailSearch != null)
            {
                propertyDetail = Settings.PropertyDetailSearch;
            }
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                propertyDetail = Settings.PropertyDetail_Agent;
            }
            // A passed listing takes priority over the Settings property for the address. Without
            // either one, Address stays null.
            if (listItem != null)
            {
                Address = $"{listItem.Address}, {listItem.City}, {listItem.State}, {listItem.Zip}";
            }
            else if (propertyDetail?.Address != null)
            {
                Address = $"{propertyDetail.Address.StreetAddress}, {propertyDetail.Address.City}, {propertyDetail.Address.StateProvince}, {propertyDetail.Address.ZipCode5}";
            }

            AddAvailabilityCommand = new Command(TapOnAddAvailability);
            ScheduleEventCommand = new Command(TapOnScheduleEvent);
        }

        #region Command Functions

        /// <summary>
        /// Seller: the event type must be chosen, the start must lie ahead and the end at least
        /// 30 minutes after it. The slot is saved with the picked date and times.
        /// </summary>
        async void TapOnAddAvailability(object obj)
        {
            // Without a connection nothing is validated or sent.
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            if (string.IsNullOrEmpty(SelectedEvent))
            {
                DisplayAlert(LocalizationResources.selectEvent);
                return;
            }
            // The date and time pickers are merged only here, so FromTime and ToTime match the
            // pickers only after this tap.
            FromTime = Utility.CreateDateFromTime(SelectedDate, FromTimeX);
            ToTime = Utility.CreateDateFromTime(SelectedDate, ToTimeX);
            if (FromTime < DateTime.Now)
            {
                DisplayAlert("Please select future Date and Time");
                return;
            }
            // For a 9:30 start, an end of 9:59 is refused and 10:00 is accepted. An end at an
            // earlier clock time is refused too, because both times are built on SelectedDate.
            if (ToTime < FromTime.AddMinutes(30))
            {
                UserDialogs.Instance.Alert(LocalizationResources.invalidTime30Interval, LocalizationResources.error);
                return;
            }
            // Falls back to a new PropertyCalendar when the previous step has none. In that case
            // no property or listing id is set on it here.
            var events = _addAvailabilityViewModel.Events ?? new PropertyCalendar();
            events.Type = SelectedEvent;
            // EventDate keeps only the date part. StartTime and EndTime carry the full time.
            events.EventDate = SelectedDate.Date;
            events.StartTime = FromTime;
            events.EndTime = ToTime;
            // A null or empty result string is treated as failure.
            var result = await PropertyCalendarService.SavePropertyCalendar(events, IsSelected);
            if (!string.IsNullOrEmpty(result))
            {
                // Success and failure both push a ConfirmationPage with this view model. Only the
                // texts and the success flag differ.
                await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.saveSuccessMsg, string.Empty, true, false, null, false, this));
            }
            else
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false, false, null, false, this));
            }
        }

        /// <summary>
        /// Buyer: books the seller's slot. A slot that has already passed is refused; a refusal of
        /// the server is shown with its message.
        /// </summary>
        async void TapOnScheduleEvent(object obj)
        {
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            if (FromTime < DateTime.Now)
            {
                DisplayAlert("Please select future Date and Time");
                return;
            }
            // Only the slot's Id and PartitionKey identify it. When Events is missing, both are
            // sent as null.
            var events = _addAvailabilityViewModel.Events;
            var param = new PropertyCalendarSlotEditParams()
            {
                SlotId = events?.Id,
                PartitionKey = events?.PartitionKey,
                UserId = Settings.LoggedInUserId,
                SellerId = _listItem?.SellerId,
                SellerAgentId = _listItem?.SellerAgentId,
                ActivityById = Settings.ActivityByRoleModel?.ActivityById,
                ActivityByRole = Settings.ActivityByRoleModel?.ActivityByRole.ToString(),
            };
            var result = await PropertyCalendarService.BookASlot(param);
            // A null result, or any status other than Success, takes the failure branch.
            if (result != null && result.Status == ServiceStatus.Success)
            {
                // The success text is filled with the localized word for seller, in lower case.
                var successMsg = string.Format(LocalizationResources.calendareventRequestSentMsg, LocalizationResources.seller.ToLower());
                await Application.Current.MainPage.Navigation.PushAsync(new EventConfirmationPage(successMsg, string.Empty, true, this));
            }
            else
            {
                // Shows the server's message when it has one, otherwise the generic failure text.
                var message = string.IsNullOrEmpty(result?.Message) ? LocalizationResources.FailureMessageDesc : result.Message;
                await Application.Current.MainPage.Navigation.PushAsync(new EventConfirmationPage(message, string.Empty, false, this));
            }
        }

        #endregion

        #region Properties
        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        /// <summary>
        /// On a phone 420 units wide this gives 420 / 3 - 45 = 95. Tablets always get 160.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 160;
                return (ScreenSize.ScreenWidth / 3) - 45;
            }
        }

        /// <summary>
        /// Half the button size, so the button is drawn round.
        /// </summary>
        public double ButtonCornerRadius => ButtonSize / 2;

        public string Address
        {
            get { return _address; }
            // These setters raise the change by name without comparing values, so assigning an
            // unchanged value still notifies the UI.
            set
            {
                _address = value;
                OnPropertyChanged("Address");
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

        public DateTime FromTimeX
        {
            get { return _fromTimeX; }
            set
            {
                _fromTimeX = value;
                OnPropertyChanged("FromTimeX");
            }
        }

        public DateTime ToTimeX
        {
            get { return _toTimeX; }
            set
            {
                _toTimeX = value;
                OnPropertyChanged("ToTimeX");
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

        public ObservableCollection<string> EventList
        {
            get { return _eventList; }
            set
            {
                _eventList = value;
                OnPropertyChanged("EventList");
            }
        }

        /// <summary>
        /// Must be non-empty before the seller can save. It becomes the event Type.
        /// </summary>
        public string SelectedEvent
        {
            get { return _selectedEvent; }
            set
            {
                _selectedEvent = value;
                OnPropertyChanged("SelectedEvent");
            }
        }

        /// <summary>
        /// The type of the tapped slot, shown read-only on an open house.
        /// </summary>
        public string EventType
        {
            get { return _eventType; }
            set
            {
                _eventType = value;
                OnPropertyChanged("EventType");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public bool IsSellerView
        {
            get { return _isSellerView; }
            set
            {
                _isSellerView = value;
                OnPropertyChanged("IsSellerView");
            }
        }

        public bool IsBuyerView
        {
            get { return _isBuyerView; }
            set
            {
                _isBuyerView = value;
                OnPropertyChanged("IsBuyerView");
            }
        }

        public bool IsOpenHouseEvent
        {
            get { return _isOpenHouseEvent; }
            set
            {
                _isOpenHouseEvent = value;
                OnPropertyChanged("IsOpenHouseEvent");
            }
        }

        public bool IsVisibleDescription
        {
            get { return _isVisibleDescription; }
            set
            {
                _isVisibleDescription = value;
                OnPropertyChanged("IsVisibleDescription");
            }
        }

        /// <summary>
        /// "Sync with Calendar": sent as isPersonalCalSync when the slot is saved.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
                // CheckedStatus is derived from IsSelected, so it is notified as well so the
                // checkbox image swaps.
                OnPropertyChanged("CheckedStatus");
            }
        }

        /// <summary>
        /// Returns one of the two images loaded in the constructor.
        /// </summary>
        public ImageSource CheckedStatus => IsSelected ? selectedImage : unselectedImage;
        #endregion
    }
}
