/*
 * Loads activity logs from the activity log service and turns them into display rows, newest
 * first, for a grid. The change-notifying properties expose the rows, the page title, the column
 * opacities and the button sizes. Set ListingId and Service before calling GetActivityLogsData to
 * get the listing query. Otherwise the call fetches the logged-in user's logs. If the call fails,
 * the error is logged and the list shown before stays in place.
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
    /// The activity log grid: the logged-in user's activities, or those of one checklist service
    /// on a listing when ListingId and Service are set. The pages sort the grid by the row
    /// property names and underline the sorted column through the opacities.
    /// </summary>
    public class ActivitiesLogViewModel : BaseViewModel
    {
        /// <summary>
        /// One grid row; the property names are the grid's sort column names.
        /// </summary>
        public class ActivityLogItem
        {
            public string PropertyAddress { get; set; }
            public string Activity { get; set; }
            public string Date { get; set; }
            public string MyRole { get; set; }
        }

        private ObservableCollection<ActivityLogItem> _activityLogList;
        private float _propertyOpacity, _activityOpacity, _dateOpacity, _myroleOpacity;
        private string _pageTitle;

        public ICommand BackCommand { private set; get; }

        /// <summary>
        /// Opened from the slide menu rather than from the checklist.
        /// </summary>
        public bool IsSlideMenu { get; set; }
        public string ListingId { get; set; }
        public string Service { get; set; }

        /// <summary>
        /// The service is looked up through DependencyService each time this property is read. It
        /// is not cached.
        /// </summary>
        IUserActivityLogService UserActivityLogService => DependencyService.Get<IUserActivityLogService>();

        public ActivitiesLogViewModel()
        {
            PageTitle = LocalizationResources.activity;
            ActivityLogList = new ObservableCollection<ActivityLogItem>();
            // The list comes newest first, so the date column starts underlined.
            DateOpacity = 1;
            BackCommand = new Command(() => Application.Current.MainPage.Navigation.PopAsync());
        }

        public async Task GetActivityLogsData()
        {
            try
            {
                List<UserActivityLog> logs;
                // Both values must be non-empty. If only one is set, the user query runs instead.
                if (!string.IsNullOrEmpty(ListingId) && !string.IsNullOrEmpty(Service))
                {
                    logs = await UserActivityLogService.GetActivitiesByListingId(ListingId, Service, Configuration.PropertyId);
                }
                else
                {
                    // A null result from the service flows through the ?. operators, so logs
                    // becomes null.
                    logs = (await UserActivityLogService.GetActivitiesByUserId(Settings.LoggedInUserId))?.Cast<UserActivityLog>().ToList();
                }
                // A null logs value becomes an empty list, so the grid clears. Rows are ordered by
                // the raw ActivityDate before it is formatted. The address falls back to
                // Settings.UserAddress when the log is not a UserActivityLogResponse or has no
                // address. A UTC time of 14:05 on a device at UTC+3 shows as 17:05.
                ActivityLogList = new ObservableCollection<ActivityLogItem>((logs ?? new List<UserActivityLog>())
                    .OrderByDescending(x => x.ActivityDate)
                    .Select(x => new ActivityLogItem
                    {
                        PropertyAddress = (x as UserActivityLogResponse)?.PropertyAddress ?? Settings.UserAddress,
                        Activity = x.ActivityName,
                        Date = x.ActivityDate.ToLocalTime().ToString("yyyy-MM-dd HH:mm"),
                        MyRole = x.ActivityByRole
                    }));
            }
            catch (Exception ex)
            {
                // The new collection is assigned only after the query and projection finish, so a
                // failure keeps the current rows.
                ex.LogException();
            }
        }

        public ObservableCollection<ActivityLogItem> ActivityLogList
        {
            get { return _activityLogList; }
            // The whole collection is swapped rather than edited, so bound views see one change
            // notification for the new list.
            set { SetProperty(ref _activityLogList, value); }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public float PropertyOpacity
        {
            get { return _propertyOpacity; }
            set { SetProperty(ref _propertyOpacity, value); }
        }

        public float ActivityOpacity
        {
            get { return _activityOpacity; }
            set { SetProperty(ref _activityOpacity, value); }
        }

        public float DateOpacity
        {
            get { return _dateOpacity; }
            set { SetProperty(ref _dateOpacity, value); }
        }

        public float MyroleOpacity
        {
            get { return _myroleOpacity; }
            set { SetProperty(ref _myroleOpacity, value); }
        }

        /// <summary>
        /// On a phone 375 wide, this gives 375 / 3 - 45 = 80. A tablet always uses 160.
        /// </summary>
        public double ButtonSize => Device.Idiom == TargetIdiom.Tablet ? 160 : ScreenSize.ScreenWidth / 3 - 45;

        /// <summary>
        /// Half the size makes the button round: 80 gives a radius of 40.
        /// </summary>
        public double ButtonCornerRadius => ButtonSize / 2;
    }
}
