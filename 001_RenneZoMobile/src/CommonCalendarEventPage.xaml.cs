/*
 * Code-behind for a page that shows one calendar event and lets the user narrow its start and end
 * time within the event's own bounds. The constructor fills the viewmodel from the event, keeps
 * the original start and end in the fromTime and toTime fields, and builds the picker columns once
 * from the event's time range. Focusing either time entry preselects a time and opens the shared
 * picker, tagging it with that entry's ClassId. The OK handler reads the ClassId to decide which
 * bound to check and store on the viewmodel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonCalendarEventPage : CustomPage
    {
        CommonCalendarEventViewmodel viewmodel;
        Events _calendarItem;
        /// <summary>
        /// Original event start and end on the event date; picks are checked against these, while
        /// the viewmodel's FromTime and ToTime hold the user's current choice.
        /// </summary>
        DateTime fromTime;
        DateTime toTime;

        /// <summary>
        /// Picker source with three columns in order: Hour, Minute, then the AM/PM Format list.
        /// </summary>
        public ObservableCollection<object> Time;
        public ObservableCollection<object> Minute;
        public ObservableCollection<object> Hour;
        public ObservableCollection<object> Format;

        public Dictionary<int, int[]> AllowedTime;

        public CommonCalendarEventPage(Event_DTO item, RenneZo.Models.Roles passingRolesText)
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasBackButton(this, true);
                NavigationPage.SetHasNavigationBar(this, false);

                _calendarItem = item?.Event;
                viewmodel = new CommonCalendarEventViewmodel(item, passingRolesText);
                BindingContext = viewmodel;

                SlideMenu = new SellerSlidingPanel();

                // Any exception in the rest of the setup, such as an item without an event, is
                // caught and logged, leaving the page partly set up.
                viewmodel.Date = _calendarItem.EventDate.ToString("MMMMM dd, yyyy");
                viewmodel.Time = _calendarItem.EventTimeX;
                viewmodel.SelectedDate = _calendarItem.EventDate;

                fromTime = Utility.CreateDateFromTime(_calendarItem.EventDate, _calendarItem.StartTime);
                toTime = Utility.CreateDateFromTime(_calendarItem.EventDate, _calendarItem.EndTime);

                string fullDate = fromTime.ToString("M'/'d'/'yyyy h:mm:ss tt") + " - " + toTime.ToString("M'/'d'/'yyyy h:mm:ss tt");
                viewmodel.FullDateTime = fullDate;

                viewmodel.FromTime = fromTime;
                viewmodel.ToTime = toTime;

                viewmodel.FromTimeX = fromTime;
                viewmodel.ToTimeX = toTime;

                // Must run after _calendarItem is set, because the picker columns are built from
                // its StartTime and EndTime.
                PopulateTimeCollection();

                timeDialog.ItemsSource = Time;

                // Row 4 is collapsed to zero height when no user is booked, and row 2 below when
                // the event has no street address.
                if (string.IsNullOrEmpty(viewmodel.BookedUser))
                {
                    gridLayout.RowDefinitions[4].Height = new GridLength(0);
                }

                if (string.IsNullOrEmpty(_calendarItem?.AddressDetails?.StreetAddress))
                {
                    gridLayout.RowDefinitions[2].Height = new GridLength(0);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Handle_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // While either entry has focus, both are disabled.
            fromTimeEntry.IsEnabled = false;
            toTimeEntry.IsEnabled = false;
        }

        void Handle_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            fromTimeEntry.IsEnabled = true;
            toTimeEntry.IsEnabled = true;
        }

        void PopulateTimeCollection()
        {
            try
            {
                Time = new ObservableCollection<object>();
                Hour = new ObservableCollection<object>();
                Minute = new ObservableCollection<object>();
                Format = new ObservableCollection<object>();
                AllowedTime = new Dictionary<int, int[]>();

                // Walks the event range in 15-minute steps, end included, gathering 12-hour hour
                // values and two-digit minutes. For a range from 11:30 to 13:00 the hours come out
                // as 11, 12 and 1, and the minutes as 30, 45, 00 and 15.
                for (DateTime date = _calendarItem.StartTime; date <= _calendarItem.EndTime; date = date.AddMinutes(15))
                {
                    if (!Hour.Contains(date.Hour) && date.Hour <= 12)
                    {
                        // Midnight is stored as the string "12"; hours 1 to 12 are stored as ints.
                        if (!Hour.Contains("12") && date.Hour == 0)
                        {
                            Hour.Add("12");
                        }
                        else if (date.Hour != 0)
                        {
                            Hour.Add(date.Hour);
                        }
                    }

                    // Afternoon hours are shifted down by 12, so 13 becomes 1.
                    if (!Hour.Contains(date.Hour - 12) && date.Hour > 12)
                    {
                        Hour.Add(date.Hour - 12);
                    }

                    // The check uses the unpadded minute while the added value is padded, so "00"
                    // can be added more than once; the Distinct step below removes repeats.
                    if(!Minute.Contains(date.Minute.ToString()))
                    {
                        Minute.Add(date.Minute.ToString("00"));
                    }
                }

                // If start and end share the same AM/PM marker only one Format entry is added;
                // otherwise both are, start's first.
                var maxTime = _calendarItem.StartTime.ToString("tt").ToUpper();
                var minTime = _calendarItem.EndTime.ToString("tt").ToUpper();

                if (maxTime.Equals(minTime))
                {
                    Format.Add(maxTime);
                }
                else
                {
                    Format.Add(maxTime);
                    Format.Add(minTime);
                }

                // Sorting is by string, which for the two-digit values gives 00, 15, 30, 45.
                Minute = new ObservableCollection<object>(Minute.OrderBy(x => x).Distinct().ToList());

                Time.Add(Hour);
                Time.Add(Minute);
                Time.Add(Format);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Handle_Focused_FromTime(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            ObservableCollection<object> selectedTime = new ObservableCollection<object>();
            // The "%h" form gives the 12-hour hour without a leading zero, so 9:05 AM preselects
            // "9", "05", "AM".
            selectedTime.Add(_calendarItem.StartTime.ToString("%h"));
            selectedTime.Add(_calendarItem.StartTime.ToString("mm"));
            selectedTime.Add(_calendarItem.StartTime.ToString("tt"));

            viewmodel.SelectedTime = selectedTime;

            timeDialog.IsOpen = !timeDialog.IsOpen;
            // The entry's ClassId travels on the picker so the OK handler knows whether a start or
            // an end was picked; unfocusing lets the entry raise Focused again next time.
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }

        void Handle_Focused_ToTime(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            ObservableCollection<object> selectedTime = new ObservableCollection<object>();
            selectedTime.Add(_calendarItem.EndTime.ToString("%h"));
            selectedTime.Add(_calendarItem.EndTime.ToString("mm"));
            selectedTime.Add(_calendarItem.EndTime.ToString("tt"));

            viewmodel.SelectedTime = selectedTime;

            timeDialog.IsOpen = !timeDialog.IsOpen;
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }

        void Handle_OkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            try
            {
                var picker = sender as CustomTimePicker;
                var selectedTime = (e.NewValue as ObservableCollection<object>);
                // Rebuilds a text such as "2:30 PM" from the three selected columns, which
                // Convert.ToDateTime parses with the current culture before it is placed on the
                // selected date.
                var selectedDateTime = selectedTime[0] + ":" + selectedTime[1] + " " + selectedTime[2];

                if (picker.ClassId == "fromTime")
                {
                    // The fromTime check compares only TimeOfDay against the current ToTime and the
                    // original event start (fromTime field), so a start equal to or after the chosen
                    // end, or before the event's own start, is refused; the date part plays no
                    // role.
                    var pickedFrom = Utility.CreateDateFromTime(viewmodel.SelectedDate, Convert.ToDateTime(selectedDateTime));
                    if (pickedFrom.TimeOfDay >= viewmodel.ToTime.TimeOfDay || pickedFrom.TimeOfDay < fromTime.TimeOfDay)
                    {
                        viewmodel.DisplayAlertWithoutTitle("Please select Available Time");
                    }
                    else
                    {
                        viewmodel.FromTime = pickedFrom;
                        // FromTimeX is kept equal to FromTime after each accepted pick.
                        viewmodel.FromTimeX = viewmodel.FromTime;
                    }
                }
                else if (picker.ClassId == "toTime")
                {
                    var selectedTodatetime = Utility.CreateDateFromTime(viewmodel.SelectedDate, Convert.ToDateTime(selectedDateTime));

                    // An end later than the event's original end is refused.
                    if (selectedTodatetime.TimeOfDay > toTime.TimeOfDay)
                    {
                        viewmodel.DisplayAlertWithoutTitle("Please select Available Time");
                    }
                    else if (selectedTodatetime.TimeOfDay < viewmodel.FromTime.TimeOfDay)
                    {
                        viewmodel.DisplayAlert(AppResources.LocalizationResources.invalidTime30Interval);
                    }
                    else if (selectedTodatetime.TimeOfDay < viewmodel.FromTime.AddMinutes(30).TimeOfDay)
                    {
                        viewmodel.DisplayAlert(AppResources.LocalizationResources.invalidTime30Interval);
                    }
                    else
                    {
                        viewmodel.ToTime = selectedTodatetime;
                        viewmodel.ToTimeX = viewmodel.ToTime;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Handle_Tapped(object sender, EventArgs e)
        {
        }
    }
}
