/*
 * Shows one calendar event and lets the user go back or delete it. The displayed fields are plain
 * notifying properties filled in by whoever creates the view model, and nothing is loaded here.
 * DeleteCommand asks for confirmation, then deletes through IUserActivitiesService using Id and
 * the logged-in user's id. On success it pops this page before showing the deleted message; on
 * failure it shows the failure description and stays.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile;
using Xamarin.Forms;
namespace RenneZo.Mobile
{
    /// <summary>
    /// Calendar event detail view model.
    /// </summary>
    public class CalendarEventDetailViewModel : BaseViewModel
    {
        #region View Binding Public Properties
        private string _pageTitle;
        /// <summary>
        /// Backing fields for the displayed event. Of these, Id is the value passed to DeleteEvent;
        /// EventId and PartitionKey are not sent.
        /// </summary>
        private string _event;
        private string _eventId;
        private string _propertyAddress;
        private string _date;
        private string _time;
        private string _id;
        private string _partitionKey;
        private string _description;
        private string _bookedUser;

        #endregion

        /// <summary>
        /// Register commands
        /// </summary>
        public ICommand BackCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }

        /// <summary>
        /// Resolved from DependencyService on every access.
        /// </summary>
        private IUserActivitiesService UserActivitiesService => DependencyService.Get<IUserActivitiesService>();

        /// <summary>
        /// Constructor
        /// </summary>
        public CalendarEventDetailViewModel()
        {
            PageTitle = RenneZo.Mobile.AppResources.LocalizationResources.calendar;
            BackCommand = new Command(TapOnBackBtn);
            DeleteCommand = new Command(TapOnDeleteBtn);
        }

        /// <summary>
        /// Returns without any prompt when no connection is available.
        /// </summary>
        private async void TapOnDeleteBtn(object obj)
        {
            if (!Utility.IsInternetAvailable())
                return;
            // DisplayAlert resolves true only when the user picks the localized yes button; any
            // other answer cancels the delete.
            var result = await App.Current.MainPage.DisplayAlert("", RenneZo.Mobile.AppResources.LocalizationResources.areYouSure, RenneZo.Mobile.AppResources.LocalizationResources.yes, RenneZo.Mobile.AppResources.LocalizationResources.no);
            if (!result)
                return;
            // DeleteEvent returns a string; a non-empty one is treated as success, and null or
            // empty shows the failure alert.
            var result1 = await UserActivitiesService.DeleteEvent(Id, Settings.LoggedInUserId);
            if (!string.IsNullOrEmpty(result1))
            {
                // The page is popped before the alert, so the deleted message appears over the
                // previous page.
                await App.Current.MainPage.Navigation.PopAsync();
                UserDialogs.Instance.Alert(RenneZo.Mobile.AppResources.LocalizationResources.deleteCalendarEventMsg, null, null);
            }
            else
            {
                UserDialogs.Instance.Alert(RenneZo.Mobile.AppResources.LocalizationResources.FailureMessageDesc, null, null);
            }

        }

        /// <summary>
        /// Back navigation is not awaited; the command returns immediately.
        /// </summary>
        private void TapOnBackBtn(object obj)
        {
            App.Current.MainPage.Navigation.PopAsync();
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
        /// Tablets use 160; elsewhere a third of the screen width minus 40, with the corner radius
        /// at half the size.
        /// </summary>
        public double ButtonSize => (Device.Idiom == TargetIdiom.Tablet) ? 160 : ((ScreenSize.ScreenWidth / 3) - 40);
        public double ButtonCornerRadius => ButtonSize / 2;

        public string EventId
        {
            get { return _eventId; }
            set
            {
                _eventId = value;
                OnPropertyChanged("EventId");
            }
        }

        public string Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public string BookedUser
        {
            get { return _bookedUser; }
            set
            {
                _bookedUser = value;
                OnPropertyChanged("BookedUser");
            }
        }

        public string PartitionKey
        {
            get { return _partitionKey; }
            set
            {
                _partitionKey = value;
                OnPropertyChanged("PartitionKey");
            }
        }

        public string Event
        {
            get { return _event; }
            set
            {
                _event = value;
                OnPropertyChanged("Event");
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


        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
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
        #endregion
    }
}
