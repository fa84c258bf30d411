/*
 * Code-behind for a page where a seller or buyer schedules an availability slot for a property.
 * The constructor builds a page view model from the shared availability view model and copies its
 * date and from/to times into it. It then sizes grid rows and sets visibility flags by role and
 * event type. The focus handlers open a shared time dialog tagged with the entry's ClassId. The
 * dialog's OK handler reads that tag to decide whether it is setting the start or the end time.
 */
using Plugin.Settings;
using System;
using System.Collections.ObjectModel;
using Acr.UserDialogs;


using Microsoft.AppCenter.Analytics;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAvailabilityPropertyPage : CustomPage
    {
        /// <summary>
        /// Page-level view model and the page's BindingContext; every handler below reads and
        /// writes its time and visibility properties.
        /// </summary>
        private AddAvailabilityPropertyViewModel addAvailabilityPropertyViewModel;
        /// <summary>
        /// Shared view model passed in by the caller; the selected date and original from/to times
        /// are read from it, both at construction and each time a time entry gains focus.
        /// </summary>
        AddAvailabilityViewModel _addAvailabilityViewModel;

        public AddAvailabilityPropertyPage(AddAvailabilityViewModel addAvailabilityViewModel, ForSaleListItem listItem = null)
        {
            // Any exception during setup is only logged, so a failure part way leaves the page
            // shown with whatever was set before it.
            try
            {
                InitializeComponent();
                NavigationPage.SetHasBackButton(this, true);
                NavigationPage.SetHasNavigationBar(this, false);
                _addAvailabilityViewModel = addAvailabilityViewModel;
                addAvailabilityPropertyViewModel = new AddAvailabilityPropertyViewModel(_addAvailabilityViewModel, Settings.SelectedRole, listItem);
                BindingContext = addAvailabilityPropertyViewModel;

                SlideMenu = new SellerSlidingPanel();

                eventPicker.Completed += (object sender, EventArgs e) =>
                {
                    Picker picker = sender as Picker;
                    // SelectedIndex is -1 when nothing is chosen, so this guard keeps EventList
                    // from being indexed out of range.
                    if (picker.SelectedIndex >= 0)
                    {
                        addAvailabilityPropertyViewModel.SelectedEvent = addAvailabilityPropertyViewModel.EventList[picker.SelectedIndex];
                    }
                };

                // In .NET a run of more than four M characters gives the full month name, so this
                // yields a full month name, a two-digit day and a four-digit year.
                addAvailabilityPropertyViewModel.Date = _addAvailabilityViewModel.SelectedDate.ToString("MMMMM dd, yyyy");
                addAvailabilityPropertyViewModel.Time = _addAvailabilityViewModel.SelectedTimeValue;
                addAvailabilityPropertyViewModel.SelectedDate = _addAvailabilityViewModel.SelectedDate;
                DateTime fromTime = Utility.CreateDateFromTime(_addAvailabilityViewModel.SelectedDate, _addAvailabilityViewModel.FromTime);
                DateTime toTime = Utility.CreateDateFromTime(_addAvailabilityViewModel.SelectedDate, _addAvailabilityViewModel.ToTime);
                // Quoted slashes print a literal '/' whatever the culture's date separator is,
                // while the null provider leaves the AM/PM text to the current culture; the result
                // has the shape "M/d/yyyy h:mm:ss tt - M/d/yyyy h:mm:ss tt".
                String fullDateTime = fromTime.ToString("M'/'d'/'yyyy h:mm:ss tt", null) + " - " + toTime.ToString("M'/'d'/'yyyy h:mm:ss tt", null);
                addAvailabilityPropertyViewModel.FullDateTime = fullDateTime;
                // The plain and X properties start equal, and the OK handler keeps each pair in
                // step whenever it changes one.
                addAvailabilityPropertyViewModel.FromTime = fromTime;
                addAvailabilityPropertyViewModel.ToTime = toTime;
                addAvailabilityPropertyViewModel.FromTimeX = fromTime;
                addAvailabilityPropertyViewModel.ToTimeX = toTime;
                addAvailabilityPropertyViewModel.EventType = addAvailabilityViewModel?.Events?.Type;

                // Both role checks run in turn, so if both flags were true the buyer branch would
                // run last and its row 0 height would win.
                if (addAvailabilityPropertyViewModel.IsSellerView)
                {
                    gridLayout.RowDefinitions[0].Height = new GridLength(60);
                    // A height of 0 collapses row 4, which hides the description row in the seller
                    // view.
                    gridLayout.RowDefinitions[4].Height = new GridLength(0);
                    addAvailabilityPropertyViewModel.IsOpenHouseEvent = false;
                    addAvailabilityPropertyViewModel.IsVisibleDescription = false;
                }
                if (addAvailabilityPropertyViewModel.IsBuyerView)
                {
                    // A buyer sees the description row only when there is description text to
                    // show.
                    if (string.IsNullOrEmpty(addAvailabilityPropertyViewModel.Description))
                    {
                        gridLayout.RowDefinitions[4].Height = new GridLength(0);
                    }

                    string evenString = _addAvailabilityViewModel?.Events?.Type;

                    if (!string.IsNullOrEmpty(evenString))
                    {
                        // Open house events get the shorter 60-unit header and no description, and
                        // every other event type, including a missing one, gets 85 units and a
                        // description.
                        if (evenString.Equals(LocalizationResources.openHouse))
                        {
                            gridLayout.RowDefinitions[0].Height = new GridLength(60);
                            addAvailabilityPropertyViewModel.IsOpenHouseEvent = true;
                            addAvailabilityPropertyViewModel.IsVisibleDescription = false;
                        }
                        else
                        {
                            gridLayout.RowDefinitions[0].Height = new GridLength(85);
                            addAvailabilityPropertyViewModel.IsOpenHouseEvent = false;
                            addAvailabilityPropertyViewModel.IsVisibleDescription = true;
                        }
                    }
                    else
                    {
                        gridLayout.RowDefinitions[0].Height = new GridLength(85);
                        addAvailabilityPropertyViewModel.IsOpenHouseEvent = false;
                        addAvailabilityPropertyViewModel.IsVisibleDescription = true;
                    }
                }

                ChangeSelection();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Called once from the constructor; each call adds another set of handlers, so calling it
        /// again would subscribe them twice.
        /// </summary>
        private void ChangeSelection()
        {
            eventPicker.OnShowPicker += () =>
            {
                // Disables the time entries while a picker is open, so focusing one cannot open
                // the time dialog on top of it.
                fromTimeEntry.IsEnabled = false;
                toTimeEntry.IsEnabled = false;
            };

            eventPicker.OnHidePicker += () =>
            {
                fromTimeEntry.IsEnabled = true;
                toTimeEntry.IsEnabled = true;
            };

            fullDatePicker.OnShowPicker += () =>
            {
                fromTimeEntry.IsEnabled = false;
                toTimeEntry.IsEnabled = false;
            };

            fullDatePicker.OnHidePicker += () =>
            {
                fromTimeEntry.IsEnabled = true;
                toTimeEntry.IsEnabled = true;
            };
        }

        private void Handle_Tapped(object sender, EventArgs e)
        {
            addAvailabilityPropertyViewModel.IsSelected = !addAvailabilityPropertyViewModel.IsSelected;
        }

        private void Handle_Focused_FromTime(object sender, FocusEventArgs e)
        {
            // Seeds the dialog with hour, minutes and AM/PM. For 9:05 PM this gives "9", "05",
            // "PM", and "%h" is needed because a lone "h" is not a valid custom format. The value
            // comes from the shared view model, not from the page's edited FromTime.
            ObservableCollection<object> timeSelectedArray = new ObservableCollection<object>();
            timeSelectedArray.Add(_addAvailabilityViewModel.FromTime.ToString("%h"));
            timeSelectedArray.Add(_addAvailabilityViewModel.FromTime.ToString("mm"));
            timeSelectedArray.Add(_addAvailabilityViewModel.FromTime.ToString("tt"));
            addAvailabilityPropertyViewModel.SelectedTime = timeSelectedArray;
            // IsOpen is toggled, not set, so a second focus while the dialog is open closes it.
            timeDialog.IsOpen = !timeDialog.IsOpen;
            // The OK handler reads this ClassId to decide which time it sets, so the entries'
            // ClassIds must be "fromTime" and "toTime".
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }

        /// <summary>
        /// Same as the start-time handler, but seeded from the shared ToTime.
        /// </summary>
        private void Handle_Focused_ToTime(object sender, FocusEventArgs e)
        {
            ObservableCollection<object> timeSelectedArray = new ObservableCollection<object>();
            timeSelectedArray.Add(_addAvailabilityViewModel.ToTime.ToString("%h"));
            timeSelectedArray.Add(_addAvailabilityViewModel.ToTime.ToString("mm"));
            timeSelectedArray.Add(_addAvailabilityViewModel.ToTime.ToString("tt"));
            addAvailabilityPropertyViewModel.SelectedTime = timeSelectedArray;
            timeDialog.IsOpen = !timeDialog.IsOpen;
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }

        private void Handle_OkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            try
            {
                var timePicker = sender as CustomTimePicker;
                var selectedTime = e.NewValue as ObservableCollection<object>;
                // Joins the three picker columns back into text such as "9:05 PM";
                // Convert.ToDateTime parses it with the current culture.
                string timeValue = selectedTime[0] + ":" + selectedTime[1] + " " + selectedTime[2];
                if (timePicker.ClassId == "fromTime")
                {
                    addAvailabilityPropertyViewModel.FromTime = Utility.CreateDateFromTime(_addAvailabilityViewModel.SelectedDate, Convert.ToDateTime(timeValue));
                    addAvailabilityPropertyViewModel.FromTimeX = addAvailabilityPropertyViewModel.FromTime;
                    // Changing the start always resets the end: the start plus 30 minutes is
                    // passed to Extensions.RoundUp with a 30-minute step.
                    addAvailabilityPropertyViewModel.ToTime = Extensions.RoundUp(addAvailabilityPropertyViewModel.FromTimeX.AddMinutes(30), TimeSpan.FromMinutes(30));
                    addAvailabilityPropertyViewModel.ToTimeX = addAvailabilityPropertyViewModel.ToTime;
                }
                else if (timePicker.ClassId == "toTime")
                {
                    var selectedToTime = Utility.CreateDateFromTime(_addAvailabilityViewModel.SelectedDate, Convert.ToDateTime(timeValue));
                    // Only times of day are compared, since both values are built on the same
                    // selected date.
                    if (selectedToTime.TimeOfDay < addAvailabilityPropertyViewModel.FromTime.TimeOfDay)
                    {
                        UserDialogs.Instance.Alert(LocalizationResources.invalidTimeFormat, LocalizationResources.error, null);
                        // On either refusal the method returns early, so ToTime and ToTimeX keep
                        // their earlier values.
                        return;
                    }

                    // The end must be at least 30 minutes after the start. With a 9:00 AM start,
                    // 9:20 AM is refused and 9:30 AM is accepted.
                    if (selectedToTime.TimeOfDay < addAvailabilityPropertyViewModel.FromTime.AddMinutes(30).TimeOfDay)
                    {
                        UserDialogs.Instance.Alert(LocalizationResources.invalidTime30Interval, LocalizationResources.error, null);
                        return;
                    }

                    addAvailabilityPropertyViewModel.ToTime = selectedToTime;
                    addAvailabilityPropertyViewModel.ToTimeX = addAvailabilityPropertyViewModel.ToTime;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Closes the time dialog so it is not left open when the page is no longer showing.
            timeDialog.IsOpen = false;
        }


    }
}
