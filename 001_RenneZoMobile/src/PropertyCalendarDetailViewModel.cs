/*
 * Shows one property calendar event on a detail page and lets the user delete it. The constructor
 * runs once and copies values from the passed item into bindable string properties. It also
 * chooses the event label and builds the property address from the settings that match the user's
 * role. Delete asks for confirmation and checks connectivity. It then sends the stored Id and
 * PartitionKey to the calendar service, and the page is popped or a failure page is pushed
 * depending on the reply.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class PropertyCalendarDetailViewModel : BaseViewModel
    {
     
        private string _pageTitle;
        private string _event;
        private string _eventId;
        private string _propertyAddress;
        private string _date;
        private string _time;
        private string _id;
        private string _partitionKey;
        private string _description;
        private string _bookedUser;
        public ICommand BackCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        /// <summary>
        /// Resolved through DependencyService on every access rather than cached.
        /// </summary>
        IPropertyCalendar PropertyCalendarService => DependencyService.Get<IPropertyCalendar>();
		public PropertyCalendarDetailViewModel(PropertyCalendar_DTO item,string pageTitle= "")
        {
            try
            {
                // An empty or omitted title falls back to the localized calendar title.
                PageTitle = string.IsNullOrEmpty(pageTitle) ? LocalizationResources.calendar : pageTitle;
                BackCommand = new Command(TapOnBackBtn);
                DeleteCommand = new Command(TapOnDeleteBtn);
                EventId = item?.propertyCalendar?.Id;
                // A non-empty Status wins over Type. A Status equal to the localized availability
                // text, ignoring case, is shown as "Request Showing". Any other Status is shown as
                // given, e.g. "Booked" stays "Booked". If Status is null or empty, Type is shown,
                // e.g. "Open".
                Event = (!string.IsNullOrEmpty(item?.propertyCalendar?.Status) ? (item.propertyCalendar.Status.ToLower().Equals(LocalizationResources.availability.ToLower()) ? "Request Showing" : item?.propertyCalendar?.Status) : item?.propertyCalendar?.Type);
                // The null-conditional chain yields null when item or propertyCalendar is null, so
                // Date stays null.
                Date = item?.propertyCalendar?.EventDate.ToString("MMMMM dd, yyyy");
                Time = item?.propertyCalendar?.EventTimeX;
                Description = item?.propertyCalendar?.Description;
                // BookedUser is filled only when either Status or Type equals "booked", ignoring
                // case. Otherwise it stays null.
                if ((!string.IsNullOrEmpty(item?.propertyCalendar?.Status) && item.propertyCalendar.Status.ToLower().Equals("booked")) || ((!string.IsNullOrEmpty(item?.propertyCalendar?.Type) && item.propertyCalendar.Type.ToLower().Equals("booked"))))
                {
                    // Trim drops the separator when a name part is missing, e.g. "Ann" and null
                    // give "Ann", and both null give an empty string.
                    BookedUser = string.Format("{0} {1}", item?.BookedUserFirstName, item?.BookedUserLastName).Trim();
                }
                var PropertyDetail = Settings.PropertyDetail;
                // Agents read the address from the agent copy of the property detail, and every
                // other role reads the default copy.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
                {
                    PropertyDetail = Settings.PropertyDetail_Agent;
                }
                // Produces two lines, street then "city, state zip". Missing parts leave empty
                // slots in the text.
                PropertyAddress = string.Format("{0}\n{1}, {2} {3}", PropertyDetail?.Address?.StreetAddress, PropertyDetail?.Address?.City, PropertyDetail?.Address?.StateProvince, PropertyDetail?.Address?.ZipCode5);
                Id = item?.propertyCalendar?.Id;
                PartitionKey = item?.propertyCalendar?.PartitionKey;
            }
            catch (Exception ex2)
            {
                // Any exception is logged and swallowed, so properties after the failing step keep
                // their default null values.
                ex2.LogException();
            }
        }

		private async void TapOnDeleteBtn(object obj)
        {
            var isConfirm = await Application.Current.MainPage.DisplayAlert("",LocalizationResources.areYouSure, LocalizationResources.yes, LocalizationResources.no);
            // Declining the dialog ends the handler with nothing sent.
            if (!isConfirm)
            {
                return;
            }
            // Without internet the handler returns before building or sending any request.
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            // Id is sent as the slot id and PartitionKey alongside it. Both come from the event
            // given to the constructor.
            var param = new PropertyCalendarSlotEditParams()
            {
                ActivityById = Settings.ActivityByRoleModel.ActivityById,
                ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString(),
                PartitionKey = PartitionKey,
                UserId = Settings.LoggedInUserId,
                SellerId = Settings.LoggedInUserId,
                SellerAgentId = Settings.PropertyDetail?.AgentId,
                SlotId = Id,
            };
			// Any non-empty reply counts as success. The page is popped before the confirmation
			// alert is shown.
			if (!string.IsNullOrEmpty(await PropertyCalendarService.DeleteASlot(param)))
            {
                await Application.Current.MainPage.Navigation.PopAsync();
                UserDialogs.Instance.Alert(LocalizationResources.deleteCalendarEventMsg);
			}
			else {
				// A null or empty reply pushes a failure page on top of this one.
				await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false));
			}
        }

        private void TapOnBackBtn(object obj)
        {
            // The pop is started but not awaited.
            Application.Current.MainPage.Navigation.PopAsync();
        }


        /// <summary>
        /// Tablets get a fixed 160. Other devices use a third of the screen width minus 40, e.g.
        /// width 360 gives 80.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                return (ScreenSize.ScreenWidth) / 3 - 40;
            }
        }

        /// <summary>
        /// Half the size makes the buttons circular, e.g. size 80 gives radius 40.
        /// </summary>
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            // Uses SetProperty, while the properties below assign the field and raise change
            // notification on every set.
            set { SetProperty(ref _pageTitle, value); }
        }

        /// <summary>
        /// Holds the same calendar id as Id, since both are set from propertyCalendar.Id.
        /// </summary>
        public string EventId
        {
            get
            {
                return _eventId;
            }
            set
            {
                _eventId = value;
                OnPropertyChanged(nameof(EventId));
            }
        }
        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged(nameof(Id));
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
                OnPropertyChanged(nameof(BookedUser));
            }
        }

        public string PartitionKey
        {
            get
            {
                return _partitionKey;
            }
            set
            {
                _partitionKey = value;
                OnPropertyChanged(nameof(PartitionKey));
            }
        }
        public string Event
        {
            get
            {
                return _event;
            }
            set
            {
                _event = value;
                OnPropertyChanged(nameof(Event));
            }
        }
        public string PropertyAddress
        {
            get
            {
                return _propertyAddress;
            }
            set
            {
                _propertyAddress = value;
                OnPropertyChanged(nameof(PropertyAddress));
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
                OnPropertyChanged(nameof(Description));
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
                OnPropertyChanged(nameof(Date));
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
                OnPropertyChanged(nameof(Time));
            }
        }
    }
}
