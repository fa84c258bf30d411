/*
 * Backs the review step shown before an event invitation is sent. The constructor fills the
 * displayed date, time, address, event type and recipient lists from one of two sources. If an
 * AddEventAdditionalRecipientsViewModel is given, it reads them through its
 * AddEventRecipientsViewModel.AddEventPropertyViewModel chain. If that view model is null, it uses
 * the separate arguments. The SubmitInvitations command builds an Events model from these same
 * properties, plus values from Settings and a platform time-zone service, saves it through
 * IUserActivitiesService and pushes a ConfirmationPage for success or failure. Every setter raises
 * change notification, so the page follows each value the constructor assigns.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using DLToolkit.Forms.Controls;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
namespace RenneZo.Mobile
{
    public class AddEventReviewInvitationViewModel : BaseViewModel
    {
        #region View Binding Public Properties    
        private string _pageTitle;
        private string _date;
        private string _time;
        private string _propertyAddress;
        private string _selectedEvent;
        private int _emailListHeight;
        private int _mobileListHeight;
        private DateTime? _fromTime;
        private DateTime? _toTime;
        #endregion

        #region Private Properties   
        /// <summary>
        /// Backing fields for StreetAddress, ZipCode, State and City, which TapOnSubmitBtn copies
        /// into the event's Address when submitting.
        /// </summary>
        private string _streeAddress;
        private string _zipcode;
        private string _state;
        private string _city;
        /// <summary>
        /// Recipient lists; TapOnSubmitBtn copies them with ToList into MailRecipients and
        /// TextRecipients.
        /// </summary>
        private ObservableCollection<string> _emailList;
        private ObservableCollection<string> _mobileList;
        private bool _isVisibleAddress;
        private bool _isVisibleEmailView;
        /// <summary>
        /// View model from the recipients step; when it is non-null the constructor ignores every
        /// other argument and takes all values from it.
        /// </summary>
        private AddEventAdditionalRecipientsViewModel _viewmodel;
        #endregion 

        /// <summary>
        /// Register commands
        /// </summary>
        public ICommand SubmitInvitations { get; private set; }
        #region Constructor
        public AddEventReviewInvitationViewModel(AddEventAdditionalRecipientsViewModel addEventAdditionalRecipientsViewModel, DateTime? fromTime, DateTime? toTime, string address, Address addressDetails, string selectedEvent, string selectedDate)
        {
            _viewmodel = addEventAdditionalRecipientsViewModel;
            SubmitInvitations = new Command(TapOnSubmitBtn);
            PageTitle = LocalizationResources.calendar;

            // Start with empty lists so that, in the branch without a source view model,
            // EmailListSource and MobileListSource are not null when TapOnSubmitBtn calls ToList
            // on them.
            EmailListSource = new ObservableCollection<string>();
            MobileListSource = new ObservableCollection<string>();

            // With a source view model, the date, time, address parts, event type and time range
            // come from its nested AddEventPropertyViewModel, the recipient lists and list heights
            // from the view model itself, and the email view is shown.
            if (_viewmodel != null)
            {
                Date = _viewmodel.AddEventRecipientsViewModel.AddEventPropertyViewModel.Date;
                Time = _viewmodel.AddEventRecipientsViewModel.AddEventPropertyViewModel.Time;
                PropertyAddress = _viewmodel.AddEventRecipientsViewModel.AddEventPropertyViewModel.SelectedAddress;
                StreetAddress = _viewmodel.AddEventRecipientsViewModel.AddEventPropertyViewModel.StreetAddress;
                State = _viewmodel.AddEventRecipientsViewModel.AddEventPropertyViewModel.State;
                City = _viewmodel.AddEventRecipientsViewModel.AddEventPropertyViewModel.City;
                ZipCode = _viewmodel.AddEventRecipientsViewModel.AddEventPropertyViewModel.ZipCode;
                EmailListSource = _viewmodel.EmailListSource;
                MobileListSource = _viewmodel.MobileListSource;
                EmailListHeight = _viewmodel.EmailListHeight;
                MobileListHeight = _viewmodel.MobileListHeight;
                IsVisibleEmailView = true;
                FromTime = _viewmodel.AddEventRecipientsViewModel.AddEventPropertyViewModel.FromTime;
                ToTime = _viewmodel.AddEventRecipientsViewModel.AddEventPropertyViewModel.ToTime;
                SelectedEvent = _viewmodel.AddEventRecipientsViewModel.AddEventPropertyViewModel.SelectedEvent;
            }
            else
            {
                // Time is set only when both ends are present; for 9:00 and 9:30 in an English
                // culture it reads "9:00 AM - 9:30 AM". With either end null, Time stays null.
                if (fromTime != null && toTime != null)
                {
                    Time = fromTime.Value.ToString("h:mm tt").ToUpper() + " - " + toTime.Value.ToString("h:mm tt").ToUpper();
                }
                Date = selectedDate;
                PropertyAddress = address;
                // A null addressDetails leaves City, State, ZipCode and StreetAddress null, so the
                // submitted Address then carries nulls.
                if (addressDetails != null)
                {
                    City = addressDetails.City;
                    State = addressDetails.StateProvince;
                    ZipCode = addressDetails.ZipCode5;
                    StreetAddress = addressDetails.StreetAddress;
                }
                // Without a source view model there are no recipients to show, and EmailListSource
                // and MobileListSource stay empty.
                IsVisibleEmailView = false;
                SelectedEvent = selectedEvent;
                FromTime = fromTime;
                ToTime = toTime;
            }
            // Evaluated after either branch, so the address row shows whenever PropertyAddress
            // ended up non-empty.
            IsVisibleAddress = !string.IsNullOrEmpty(PropertyAddress);
        }

        /// <summary>
        /// Returns quietly without a connection, checks that the start lies in the future, then
        /// saves and navigates to a confirmation page. FromTime and ToTime must be non-null by this
        /// point, since .Value throws InvalidOperationException on null.
        /// </summary>
        private async void TapOnSubmitBtn(object obj)
        {
            if (!Utility.IsInternetAvailable())
                return;

            var eventModel = new Events();
            eventModel.UserId = Settings.LoggedInUserId;
            eventModel.Type = SelectedEvent;
            // Date is parsed with the current culture; a string that does not parse throws
            // FormatException, and a null Date gives DateTime.MinValue.
            eventModel.EventDate = Convert.ToDateTime(Date);
            // Stored times use a two-digit hour, e.g. "09:00 AM", unlike the "h:mm tt" form used
            // for the displayed Time.
            eventModel.EventStartTime = FromTime.Value.ToString("hh:mm tt");
            eventModel.EventEndTime = ToTime.Value.ToString("hh:mm tt");

            // Compares the full start date and time with the local clock. It runs after the model
            // is partly filled, so a rejected submit simply drops that model.
            if (FromTime < DateTime.Now)
            {
                DisplayAlert("Please select future Date and Time");
                return;
            }
            // ToList takes a snapshot at submit time; later edits to the observable collections do
            // not reach the saved event.
            eventModel.MailRecipients = EmailListSource.ToList();
            eventModel.TextRecipients = MobileListSource.ToList();
            // Id and DocType are sent as empty strings; UserId and PartitionKey both carry the
            // logged-in user's id.
            eventModel.Id = "";
            eventModel.DocType = "";
            eventModel.UserId = Settings.LoggedInUserId;
            eventModel.PartitionKey = Settings.LoggedInUserId;
            eventModel.IsOrganizer = true;
            eventModel.IsDeleted = false;
            // The invite timestamp is UTC, while EventDate and the start and end strings are local
            // values; TimeZone records the device's zone alongside them.
            eventModel.InviteSentDate = DateTime.UtcNow;
            eventModel.TimeZone = DependencyService.Get<ICommonUtils>().CurrentTimeZone();
            // The null-conditional access gives a null ActivityByRole when Settings holds no
            // ActivityByRoleModel.
            eventModel.ActivityByRole = Settings.ActivityByRoleModel?.ActivityByRole.ToString();
            Address address = new Address();
            address.StreetAddress = StreetAddress;
            address.City = City;
            address.StateProvince = State;
            address.ZipCode5 = ZipCode;
            eventModel.AddressDetails = address;
            // SaveEvent returns a string; any non-empty result counts as success, and null or
            // empty takes the failure branch.
            var savedEvent = await UserActivitiesService.SaveEvent(eventModel);
            if (!string.IsNullOrEmpty(savedEvent))
            {
                // The success page gets the localized added-and-mailed message and this view model
                // as its last argument.
                await App.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.calendareventaddedandmailSuccessfully, "", true, false, null, false, this));
            }
            else
            {
                // The failure page gets the generic failure title and description.
                App.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false, false, null, false, this));
            }
        }
        #endregion

        #region View Binding Properties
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
        /// Tablets use a fixed 160. Elsewhere it is a third of the screen width minus 40: a width
        /// of 375 gives 125 - 40 = 85, and ButtonCornerRadius is then 42.5, half the size, which
        /// makes the button round.
        /// </summary>
        public double ButtonSize => (Device.Idiom == TargetIdiom.Tablet) ? 160 : ((ScreenSize.ScreenWidth / 3) - 40);
        public double ButtonCornerRadius => ButtonSize / 2;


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

        public string PropertyAddress
        {
            get { return _propertyAddress; }
            set
            {
                _propertyAddress = value;
                OnPropertyChanged("PropertyAddress");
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

        public DateTime? FromTime
        {
            get { return _fromTime; }
            set
            {
                _fromTime = value;
                OnPropertyChanged("FromTime");
            }
        }

        public DateTime? ToTime
        {
            get { return _toTime; }
            set
            {
                _toTime = value;
                OnPropertyChanged("ToTime");
            }
        }

        public int EmailListHeight
        {
            get { return _emailListHeight; }
            set
            {
                _emailListHeight = value;
                OnPropertyChanged("EmailListHeight");
            }
        }

        public int MobileListHeight
        {
            get { return _mobileListHeight; }
            set
            {
                _mobileListHeight = value;
                OnPropertyChanged("MobileListHeight");
            }
        }

        public ObservableCollection<string> EmailListSource
        {
            get { return _emailList; }
            set
            {
                _emailList = value;
                OnPropertyChanged("EmailListSource");
            }
        }

        public ObservableCollection<string> MobileListSource
        {
            get { return _mobileList; }
            set
            {
                _mobileList = value;
                OnPropertyChanged("MobileListSource");
            }
        }

        public bool IsVisibleAddress
        {
            get { return _isVisibleAddress; }
            set
            {
                _isVisibleAddress = value;
                OnPropertyChanged("IsVisibleAddress");
            }
        }

        public bool IsVisibleEmailView
        {
            get { return _isVisibleEmailView; }
            set
            {
                _isVisibleEmailView = value;
                OnPropertyChanged("IsVisibleEmailView");
            }
        }
        #endregion

        #region Public Properties

        public string StreetAddress
        {
            get { return _streeAddress; }
            set
            {
                _streeAddress = value;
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
            get { return _zipcode; }
            set
            {
                _zipcode = value;
                OnPropertyChanged("ZipCode");
            }
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Services are resolved through DependencyService on each access rather than held in
        /// fields.
        /// </summary>
        private IListingServices ListingServices => DependencyService.Get<IListingServices>();

        private IUserActivitiesService UserActivitiesService => DependencyService.Get<IUserActivitiesService>();
        #endregion
    }
}
