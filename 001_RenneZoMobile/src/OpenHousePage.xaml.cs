/*
 * Lets a user pick an open-house date and a from/to time range for the configured listing, and
 * marks dates that already have calendar slots. The constructor takes a supplied view model or
 * builds one, styles the calendar, subscribes to date selection and starts an asynchronous slot
 * load. Both time entries open one shared time picker dialog, tagging it with the entry's ClassId.
 * The OK handler reads that tag to decide whether the chosen time becomes the from-time or a
 * checked to-time. All handlers read and write the same view model, which is also the binding
 * context.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenneZo.Mobile.AppResources;

using Acr.UserDialogs;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenHousePage : CustomPage
    {
        #region Private variables
        /// <summary>
        /// Assigned once in the constructor; every handler and the XAML bindings work against this
        /// same instance.
        /// </summary>
        OpenHouseViewModel openHouseViewModel;
        #endregion

        #region Public variables
        /// <summary>
        /// Stays null until BindData finishes and the service returns a non-null list; it then
        /// holds every slot sorted by start time, not just the ones shown on the calendar.
        /// </summary>
        public ObservableCollection<PropertyCalendar_DTO> Event;
        #endregion

        #region Interface
        private IPropertyCalendar propertyCalendarService
        {
            // Resolved on every access with no caching, so each use asks DependencyService again.
            get { return DependencyService.Get<IPropertyCalendar>(); }
        }
        #endregion

        #region Constructor
        public OpenHousePage(OpenHouseViewModel openHouseVM, ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            NavigationPage.SetHasNavigationBar(this, false);

            // A null argument means no existing state to reuse, so a fresh view model is built
            // from the parent tab.
            if (openHouseVM == null)
            {
                openHouseViewModel = new OpenHouseViewModel(parentTab);
            }
            else
            {
                openHouseViewModel = openHouseVM;
            }

            BindingContext = openHouseViewModel;

            SlideMenu = new SellerSlidingPanel();

            CalendarLayout();

            openHouseViewModel.SelectedDate = openHouseViewModel.SelectedDate;

            calendar.SelectedDate = openHouseViewModel.SelectedDate;

            // Stores the tapped date. IsDateTimeSelected is only ever set to true here, when the
            // to-time is not before the from-time; it is never reset to false.
            calendar.SelectionChanged += (sender, args) =>
            {
                openHouseViewModel.SelectedDate = args.Calendar.SelectedDate;
                if (openHouseViewModel.ToTime >= openHouseViewModel.FromTime)
                {
                    openHouseViewModel.IsDateTimeSelected = true;
                }
            };

            // BindData is async void, so the constructor returns before the slots arrive; the
            // calendar's DataSource is filled in later, and failures are only logged.
            BindData();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Compares with local current time, so a start time already in the past is moved
            // forward when the page shows.
            if(openHouseViewModel.FromTime < System.DateTime.Now)
            {
                DateTime tmpDateTime = DateTime.UtcNow.ToLocalTime();
                // Passes a 15-minute step to the RoundUp extension, matching the 15-minute minimum
                // that the to-time check enforces.
                openHouseViewModel.FromTime = tmpDateTime.RoundUp(TimeSpan.FromMinutes(15));
            }
        }

        public async void BindData()
        {
            try
            {
                // Fetches the slots for the listing and property ids held in Configuration.
                var openHouses = await propertyCalendarService.GetPropertyCalendarSlots(Configuration.ListingId, Configuration.PropertyId);
                CalendarEventCollection collection = new CalendarEventCollection();
                if (openHouses != null)
                {
                    //Sorting openHouses
                    openHouses = openHouses.OrderBy(x => x.propertyCalendar.StartTime).ToList();

                    Event = new ObservableCollection<PropertyCalendar_DTO>(openHouses);
                    foreach (var item in openHouses)
                    {
                        // Adds an event only when the collection has none for that calendar day.
                        // Because the list is sorted, this is the earliest slot of the day. For
                        // example, slots at 9:00 and 14:00 on one day give a single 9:00 event.
                        if (collection.ToList().Where(x => x.StartTime.Date.Equals(item.propertyCalendar.StartTime.Date)).FirstOrDefault() == null)
                        {
                            CalendarInlineEvent seller = new CalendarInlineEvent();
                            seller.StartTime = item.propertyCalendar.StartTime;
                            seller.EndTime = item.propertyCalendar.EndTime;
                            // A non-empty Status wins over Type as the label.
                            seller.Subject = string.IsNullOrEmpty(item.propertyCalendar.Status) ? item.propertyCalendar.Type : item.propertyCalendar.Status;
                            seller.Color = Color.FromHex(ColorResources.btnYellowBg);
                            collection.Add(seller);
                        }
                    }
                }
                // Assigned even when the service returns null, which gives the calendar an empty
                // collection.
                calendar.DataSource = collection;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        private void CalendarLayout()
        {
            try
            {
                var monthLabelSettings = new MonthLabelSettings
                {
                    DayLabelSize = 16,
                    DayFormat = "EEE",
                    DateLabelSize = 16,
                    DateFormat = "d"

                };

                var monthViewSettings = new MonthViewSettings
                {
                    BorderColor = Color.Transparent,
                    CurrentMonthTextColor = Color.FromHex(ColorResources.white),
                    CurrentMonthBackgroundColor = Color.Transparent,
                    PreviousMonthTextColor = Color.FromHex(ColorResources.whiteOpacity28),
                    PreviousMonthBackgroundColor = Color.Transparent,
                    DateSelectionColor = Color.FromHex(ColorResources.btnYellowBg),
                    TodayTextColor = Color.FromHex(ColorResources.btnYellowBg),
                    SelectedDayTextColor = Color.FromHex(ColorResources.white),
                    DayHeaderBackgroundColor = Color.Transparent,
                    DayHeaderTextColor = Color.FromHex(ColorResources.white),
                    MonthLabelSettings = monthLabelSettings,
                    HeaderBackgroundColor = Color.Transparent,
                    HeaderTextColor = Color.FromHex(ColorResources.white)

                };

                var yearViewSettings = new YearViewSettings
                {
                    HeaderBackground = Color.Transparent,
                    MonthHeaderBackground = Color.Transparent,
                    LayoutBackground = Color.Transparent,
                    MonthLayoutBackground = Color.Transparent,
                    YearHeaderTextColor = Color.FromHex(ColorResources.btnYellowBg),
                    DateTextColor = Color.FromHex(ColorResources.white),
                    MonthHeaderTextColor = Color.FromHex(ColorResources.white)
                };

                calendar.MonthViewSettings = monthViewSettings;

                // Year view colours are applied only on iOS; other platforms keep the control's
                // defaults.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    calendar.YearViewSettings = yearViewSettings;
                }

                // Clears every month cell's background and border so the page background shows
                // through.
                calendar.OnMonthCellLoaded += (object sender, MonthCellLoadedEventArgs args) =>
                {
                    args.BackgroundColor = Color.Transparent;
                    args.BorderColor = Color.Transparent;
           
                };

                // Navigation and swiping are limited to the years 2018 through 2030.
                calendar.MinDate = new DateTime(2018, 1, 1);
                calendar.MaxDate = new DateTime(2030, 12, 31);
                calendar.ShowNavigationButtons = true;
                calendar.EnableSwiping = true;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        void Handle_Focused_FromTime(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                ObservableCollection<object> list = new ObservableCollection<object>();

                // Builds the picker's three column values: the hour without a leading zero, the
                // minutes as two digits, and the AM/PM designator. For example, 21:05 becomes "9",
                // "05", "PM".
                list.Add((openHouseViewModel.FromTime).ToString("%h"));
                list.Add(openHouseViewModel.FromTime.ToString("mm"));
                list.Add((openHouseViewModel.FromTime).ToString("tt"));

                openHouseViewModel.SelectedTime = list;
                // Toggles the dialog and stamps it with the entry's ClassId, which is how
                // Handle_OkButtonClicked knows which time to update.
                timeDialog.IsOpen = !timeDialog.IsOpen;
                timeDialog.ClassId = (sender as Entry).ClassId;

                (sender as Entry).Unfocus();
            }
            catch (Exception ex) { ex.LogException(); }
        }

        void Handle_Focused_ToTime(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                ObservableCollection<object> list = new ObservableCollection<object>();

                // Same column format as the from-time, but seeded from ToTime.
                list.Add((openHouseViewModel.ToTime).ToString("%h"));
                list.Add(openHouseViewModel.ToTime.ToString("mm"));
                list.Add((openHouseViewModel.ToTime).ToString("tt"));

                openHouseViewModel.SelectedTime = list;
                timeDialog.IsOpen = !timeDialog.IsOpen;
                timeDialog.ClassId = (sender as Entry).ClassId;

                (sender as Entry).Unfocus();
            }
            catch (Exception ex) { ex.LogException(); }
        }

        void Handle_OkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            try
            {
        
                var dialog = sender as CustomTimePicker;
                ObservableCollection<object> selected = e.NewValue as ObservableCollection<object>;

                // Rebuilds a string such as "9:05 PM" and parses it with the current culture. A
                // time-only string gets today's date, so the stored value carries today's date and
                // not the calendar's selected date.
                string time = Convert.ToString(selected[0]) + ":" + Convert.ToString(selected[1]) + " " + Convert.ToString(selected[2]);

                // Any ClassId other than "fromTime" or "toTime" is ignored.
                if (dialog.ClassId == "fromTime")
                {
                    // The from-time is accepted as is, without checking it against the current
                    // to-time.
                    openHouseViewModel.FromTime = Convert.ToDateTime(time);
                }
                else if (dialog.ClassId == "toTime")
                {
                    DateTime selectedTime = Convert.ToDateTime(time);
                    // A to-time before the from-time gets one alert, and a to-time less than 15
                    // minutes after it gets another. For example, with a from-time of 10:00, 9:50
                    // and 10:10 are rejected, 10:15 is accepted, and ToTime stays unchanged after
                    // a rejection.
                    if (selectedTime < openHouseViewModel.FromTime)
                    {
                        UserDialogs.Instance.Alert(LocalizationResources.invalidTimeFormat, LocalizationResources.error);
                    }
                    else if (selectedTime < (openHouseViewModel.FromTime).AddMinutes(15))
                    {
                        UserDialogs.Instance.Alert(LocalizationResources.invalidTimeInterval, LocalizationResources.error);
                    }
                    else
                    {
                        openHouseViewModel.ToTime = selectedTime;
                    }
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }
        #endregion
    }
}
