/*
 * This page lets the user pick a property address, an event type and a start and end time for an
 * event on a date chosen earlier in the calendar flow. The constructor builds the page's view
 * model from an optional list of selected events and copies the date and time range from the
 * caller's calendar view model. It also wires picker handlers that push each choice into the view
 * model. Focusing either time entry toggles one shared time dialog, tagged with that entry's
 * ClassId. The dialog's OK handler checks the picked time against stored events and against the
 * other end of the range before writing it to both view models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Syncfusion.SfPicker.XForms;
using FFImageLoading.Forms;
using Acr.UserDialogs;

namespace RenneZo.Mobile
{
    public partial class AddEventPropertyPage : CustomPage
    {
        AddEventPropertyViewModel addEventPropertyViewModel;
        /// <summary>
        /// The OK handler writes accepted times back into this caller-supplied view model as well
        /// as into the page's own.
        /// </summary>
        CalendarAddEventViewModel calendarAddEventViewModel;
        public AddEventPropertyPage(CalendarAddEventViewModel calendarAddEventViewModel,List<Event_DTO> selectedEventList=null)
        {
            try
            {
                InitializeComponent();
                this.calendarAddEventViewModel = calendarAddEventViewModel;
                NavigationPage.SetHasBackButton(this, true);
                NavigationPage.SetHasNavigationBar(this, false);
                // selectedEventList defaults to null and is passed unchanged to the view model
                // constructor.
                addEventPropertyViewModel = new AddEventPropertyViewModel(selectedEventList);
                BindingContext = addEventPropertyViewModel;
                SlideMenu = new SellerSlidingPanel();
                #region Properties Picker Event

                addressPicker.Completed += (sender, e) =>
                {
                    try
                    {
                        var picker = sender as Picker;
                        // SelectedIndex is -1 when nothing is chosen, so completing with no
                        // selection leaves the view model untouched.
                        if (picker.SelectedIndex >= 0)
                        {
                            addEventPropertyViewModel.SelectedAddress = addEventPropertyViewModel.PropertyAddressList[picker.SelectedIndex];
                            // The same index reads both PropertyAddressList and PropertyList, so
                            // the two lists must keep matching order and length. An index past the
                            // end throws, and the catch below only logs it.
                            var item = addEventPropertyViewModel.PropertyList[picker.SelectedIndex];
                            // The null-conditional chain means a property with no Address sets all
                            // four address fields to null instead of throwing.
                            addEventPropertyViewModel.StreetAddress = item?.Address?.StreetAddress;
                            addEventPropertyViewModel.City = item?.Address?.City;
                            addEventPropertyViewModel.State = item?.Address?.StateProvince;
                            addEventPropertyViewModel.ZipCode = item?.Address?.ZipCode5;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                };

                eventPicker.Completed += (sender, e) =>
                {
                    var picker = sender as Picker;
                    if (picker.SelectedIndex >= 0)
                    {
                        addEventPropertyViewModel.SelectedEvent = addEventPropertyViewModel.EventList[picker.SelectedIndex];
                    }
                };
                #endregion

                // The pattern gives the full month name, a two-digit day and a four-digit year.
                addEventPropertyViewModel.Date = calendarAddEventViewModel.SelectedDate.ToString("MMMMM dd, yyyy");
                addEventPropertyViewModel.Time = calendarAddEventViewModel.SelectedTimeValue;

                addEventPropertyViewModel.SelectedDate = calendarAddEventViewModel.SelectedDate;
                // Each time is joined onto the selected date, giving full DateTime values for both
                // ends of the range.
                DateTime fromTimeFormat = Utility.CreateDateFromTime(calendarAddEventViewModel.SelectedDate, calendarAddEventViewModel.FromTime);
                DateTime toTimeFormat = Utility.CreateDateFromTime(calendarAddEventViewModel.SelectedDate, calendarAddEventViewModel.ToTime);
                // Both ends use month and day without leading zeros and a 12-hour clock with
                // seconds, joined by " - ".
                string fullDate = fromTimeFormat.ToString(@"M'/'d'/'yyyy h:mm:ss tt") + " - " + toTimeFormat.ToString(@"M'/'d'/'yyyy h:mm:ss tt");
                addEventPropertyViewModel.FullDateTime = fullDate;
                addEventPropertyViewModel.FromTime = fromTimeFormat;
                addEventPropertyViewModel.ToTime = toTimeFormat;
                // The X pair starts equal to FromTime and ToTime. Only the X pair is updated later
                // by the OK handler.
                addEventPropertyViewModel.FromTimeX = fromTimeFormat;
                addEventPropertyViewModel.ToTimeX = toTimeFormat;
                ChangeSelection();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// This is called once from the constructor. Calling it again would add duplicate handlers.
        /// </summary>
        private void ChangeSelection()
        {
            addressPicker.OnShowPicker += () =>
            {
                fromTimeEntry.IsEnabled = false;
                toTimeEntry.IsEnabled = false;
            };
            addressPicker.OnHidePicker += () =>
            {
                fromTimeEntry.IsEnabled = true;
                toTimeEntry.IsEnabled = true;
            };

            eventPicker.OnShowPicker += () =>
            {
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

        void Handle_Focused_FromTime(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // IsOpen is toggled rather than set, and the entry's ClassId tells the OK handler
            // which end of the range to update.
            timeDialog.IsOpen = !timeDialog.IsOpen;
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }
        void Handle_Focused_ToTime(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            timeDialog.IsOpen = !timeDialog.IsOpen;
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }
        void Handle_OkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            CustomTimePicker pickerSender = sender as CustomTimePicker;
            ObservableCollection<object> selections = e.NewValue as ObservableCollection<object>;
            // This expects three columns: hour, minute and AM/PM. For example "9", "30" and "AM"
            // give "9:30 AM", which Convert.ToDateTime parses with the current culture.
            string timeValue = selections[0] + ":" + selections[1] + " " + selections[2];
            if (Settings.LstEvents.Count > 0)
            {
                // These use the value just picked for its field and the view model's time for the
                // other, so the check runs against the slot as it would be after this selection.
                var pickedTime = Convert.ToDateTime(timeValue);
                var startTime = calendarAddEventViewModel.SelectedDate.ToString("MM/dd/yyyy") + " " + (pickerSender.ClassId == "fromTime" ? pickedTime : calendarAddEventViewModel.FromTime).ToString("hh:mm tt");
                var endTime = calendarAddEventViewModel.SelectedDate.ToString("MM/dd/yyyy") + " " + (pickerSender.ClassId == "toTime" ? pickedTime : calendarAddEventViewModel.ToTime).ToString("hh:mm tt");
                // The match needs the same date and exact string equality of both times, formatted
                // as "MM/dd/yyyy hh:mm tt". Only an identical slot is refused, not an overlapping
                // one.
                var IsEventExist = (Settings.LstEvents.Where(c => c.Event.EventDate == calendarAddEventViewModel.SelectedDate && c.Event.EventStartTime == startTime && c.Event.EventEndTime == endTime)).ToList();
                if(IsEventExist.Count > 0)
                {
                    UserDialogs.Instance.Alert(AppResources.LocalizationResources.invalidTimeFormat, AppResources.LocalizationResources.error, null);
                    return;
                }

            }
            
            if (pickerSender.ClassId == "fromTime")
            {
                DateTime time = Convert.ToDateTime(timeValue);
                // A rejected start returns before anything is stored, so the previous start
                // stays.
                if (calendarAddEventViewModel.ToTime.TimeOfDay < time.TimeOfDay)
                {
                    calendarAddEventViewModel.DisplayAlert(AppResources.LocalizationResources.invalidTime30Interval);
                    return;
                }
                calendarAddEventViewModel.FromTime = time;
                addEventPropertyViewModel.FromTimeX = time;
            }
            else if (pickerSender.ClassId == "toTime")
            {
                DateTime time = Convert.ToDateTime(timeValue);
                // A rejected end time returns before anything is stored, so the previous end
                // stays.
                if (time.TimeOfDay < calendarAddEventViewModel.FromTime.TimeOfDay)
                {
                    calendarAddEventViewModel.DisplayAlert(AppResources.LocalizationResources.invalidTime30Interval);
                    return;
                }
                calendarAddEventViewModel.ToTime = time;
                // This parses the same string again, so it holds the same value as time.
                addEventPropertyViewModel.ToTimeX = Convert.ToDateTime(timeValue);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Closing the shared dialog here keeps it from being open when the page is shown
            // again.
            timeDialog.IsOpen = false;
        }
    }
}
