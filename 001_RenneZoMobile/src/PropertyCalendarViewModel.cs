/*
 * A calendar page model for one property. The constructor sets the seller and buyer flags from the
 * given role, along with the title, the bottom tabs and an address subtitle taken from `Settings`.
 * `TapOnAddAvailability`, bound through `AddAvailabilityCommand`, builds an
 * `AddAvailabilityViewModel` for `SelectedDate`, rejects start times already past and fills its
 * `Events` record with ids from `Settings`. It then pushes the add-availability page. Which stored
 * property detail is read depends on `Settings.ActivityByRoleModel` and, when adding availability,
 * on `Settings.PropertyDetailSearch`.
 */
using Syncfusion.SfSchedule.XForms;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class PropertyCalendarViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _pageSubTitle;
        private double _listHeight;
        private bool _isSellerView;
        private bool _isBuyerView;
        private DateTime _selectedDate;
        private ObservableCollection<BottomTabModel> _tabData;
        public ICommand AddAvailabilityCommand { private set; get; }

        public PropertyCalendarViewModel(Models.Roles role, ParentTab parentTab = ParentTab.None)
        {
            // In agent mode the seller view belongs to the `AGENT` role; otherwise it belongs to
            // `SELLER`.
            if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
            {
                IsSellerView = (role.Equals(Models.Roles.AGENT)) ? true : false;
            }
            else
            {
                IsSellerView = (role.Equals(Models.Roles.SELLER)) ? true : false;
            }
            // The buyer flag is set independently, so both flags can be false, for example for a
            // `SELLER` role while agent mode is active.
            IsBuyerView = (role.Equals(Models.Roles.BUYER)) ? true : false;
            PageTitle = AppResources.LocalizationResources.calendar;
            AddAvailabilityCommand = new Command(TapOnAddAvailability);
            // A `None` parent is replaced with `PropertyDetail`, so the tabs are always looked up
            // for a concrete parent.
            if (parentTab == ParentTab.None)
            {
                parentTab = ParentTab.PropertyDetail;
            }
            TabData = BottomTabNavigation.GetSubTabData(parentTab);
            GetPropertyDetailsInfo();
        }

        private void GetPropertyDetailsInfo()
        {
            // Agent mode reads the agent copy of the property; unlike `TapOnAddAvailability`, no
            // search result is considered here.
            var propertyDetail = Settings.PropertyDetail;
            if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
            {
                propertyDetail = Settings.PropertyDetail_Agent;
            }
            if (propertyDetail != null)
            {
                if (propertyDetail.Address != null)
                {
                    // This gives the street line, a line break, then "City,State,Zip" joined by
                    // commas without spaces. The subtitle stays unset when there is no detail or
                    // no address.
                    PageSubTitle = $"{propertyDetail.Address?.StreetAddress}{Environment.NewLine}{propertyDetail.Address?.City},{propertyDetail.Address?.StateProvince},{propertyDetail.Address?.ZipCode5}";
                }
            }
        }

        public void TapOnAddAvailability(object obj)
        {
            try
            {
                // Taps from a non-seller view do nothing.
                if (IsSellerView)
                {
                    var tappedDate = SelectedDate;
                    var addAvailabilityViewModel = new AddAvailabilityViewModel(null);
                    // `new DateTime()` is `DateTime.MinValue`, so this matches a `SelectedDate`
                    // that was never set, and the current local time is used instead.
                    if (tappedDate.Date.Equals(new DateTime().Date))
                    {
                        addAvailabilityViewModel.SelectedDate = DateTime.UtcNow.ToLocalTime();
                    }
                    else
                    {
                        addAvailabilityViewModel.SelectedDate = tappedDate;
                    }
                    // This keeps the new model's time of day but moves it onto the selected date.
                    // For example, with `SelectedDate` 5 June 14:30 and `ToTime` 11:00, the result
                    // is 14:30 + (11:00 − 14:30) = 5 June 11:00.
                    addAvailabilityViewModel.ToTime = addAvailabilityViewModel.SelectedDate.Add(addAvailabilityViewModel.ToTime.TimeOfDay - addAvailabilityViewModel.SelectedDate.TimeOfDay);
                    addAvailabilityViewModel.FromTime = addAvailabilityViewModel.SelectedDate.Add(addAvailabilityViewModel.FromTime.TimeOfDay - addAvailabilityViewModel.SelectedDate.TimeOfDay);

                    // The check uses local now. Because of the fallback to now above, a start time
                    // earlier today is rejected, as is any past date.
                    if (addAvailabilityViewModel.FromTime < DateTime.Now)
                    {
                        Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.error, "Please select future Date and Time", AppResources.LocalizationResources.ok);
                        return;
                    }

                    // Priority is the agent copy in agent mode, then a search result if one
                    // exists, then the default detail.
                    var propertyDetail = Settings.PropertyDetail;
                    if (Settings.PropertyDetailSearch != null)
                    {
                        propertyDetail = Settings.PropertyDetailSearch;
                    }
                    if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
                    {
                        propertyDetail = Settings.PropertyDetail_Agent;
                    }

                    var propertyId = propertyDetail?.PropertyId;
                    var listingId = propertyDetail?.ListingId;
                    // Only the property id is required; the listing id may be null.
                    if (propertyId == null)
                    {
                        Utility.NullblePropertyMsg();
                        return;
                    }
                    // `Events` is reused if the new model already created it, and is created only
                    // when it is null.
                    if (addAvailabilityViewModel.Events == null)
                    {
                        addAvailabilityViewModel.Events = new PropertyCalendar();
                    }
                    addAvailabilityViewModel.Events.ListingId = listingId;
                    addAvailabilityViewModel.Events.PropertyId = propertyId;
                    addAvailabilityViewModel.Events.EventDate = addAvailabilityViewModel.SelectedDate;
                    addAvailabilityViewModel.Events.StartTime = addAvailabilityViewModel.FromTime;
                    addAvailabilityViewModel.Events.EndTime = addAvailabilityViewModel.ToTime;
                    addAvailabilityViewModel.Events.Status = AppResources.LocalizationResources.availability;
                    addAvailabilityViewModel.Events.OwnerId = Settings.LoggedInUserId;
                    addAvailabilityViewModel.Events.ActivityDate = DateTime.UtcNow;
                    addAvailabilityViewModel.Events.ActivityById = Settings.ActivityByRoleModel?.ActivityById;
                    addAvailabilityViewModel.Events.ActivityByRole = Settings.ActivityByRoleModel?.ActivityByRole.ToString();
                    // The partition key is the property id.
                    addAvailabilityViewModel.Events.PartitionKey = propertyId;
                    Application.Current.MainPage.Navigation.PushAsync(new AddAvailabilityPropertyPage(addAvailabilityViewModel));
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so the user sees no alert and no
                // navigation happens.
                ex.LogException();
            }
        }

        #region Properties
        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }
        /// <summary>
        /// Tablets get a fixed 160. Other devices get a third of the screen width minus 40, for
        /// example 390 / 3 − 40 = 90.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                else
                {
                    return ScreenSize.ScreenWidth / 3 - 40;
                }
            }
        }
        public string PageSubTitle
        {
            get { return _pageSubTitle; }
            set { SetProperty(ref _pageSubTitle, value); }
        }
        /// <summary>
        /// Half the button size makes the button render as a circle.
        /// </summary>
        public double ButtonCornerRadius
        {
            get { return ButtonSize / 2; }
        }
        /// <summary>
        /// This setter and the ones below raise a change notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public double ListHeight
        {
            get
            {
                return _listHeight;
            }
            set
            {
                _listHeight = value;
                OnPropertyChanged(nameof(ListHeight));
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
                OnPropertyChanged(nameof(IsSellerView));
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
                OnPropertyChanged(nameof(IsBuyerView));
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
                OnPropertyChanged(nameof(SelectedDate));
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get
            {
                return _tabData;
            }
            set
            {
                _tabData = value;
                OnPropertyChanged(nameof(TabData));
            }
        }
        #endregion
    }
}
