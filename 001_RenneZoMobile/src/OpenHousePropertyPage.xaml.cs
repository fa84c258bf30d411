/*
 * Drives the open-house setup page. The constructor clears the view model's chosen time, subject
 * and message, fills in the display date and time, and starts an e-flyer lookup whose result shows
 * or hides the e-flyer link and sets IsSelected. Focusing either time entry loads that entry's
 * current time into the shared time dialog and tags the dialog with the entry's ClassId. The
 * dialog's OK handler reads that tag to decide whether to write the start or the end time. Other
 * focus handlers disable both time entries while a different input is active, and Handle_Unfocused
 * turns them back on.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class OpenHousePropertyPage : CustomPage
    {
        OpenHouseViewModel _openHouseViewModel;

        IPreListingServices PreListingServices
        {
            // The service is looked up again on every access, and a mock is used when no
            // registration is found.
            get => DependencyService.Get<IPreListingServices>() ?? new MockPreListingServices();
        }

        public OpenHousePropertyPage(OpenHouseViewModel openHouseViewModel)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            _openHouseViewModel = openHouseViewModel;
            // These resets give the page empty inputs each time it is built, even when the same
            // view model instance is passed in again.
            _openHouseViewModel.SelectedTime = null;
            _openHouseViewModel.Subject = string.Empty;
            _openHouseViewModel.AdditionalMessage = string.Empty;
            BindingContext = _openHouseViewModel;
            SlideMenu = new SellerSlidingPanel();
            _openHouseViewModel.DisplayTime = string.Format(LocalizationResources.setTime, _openHouseViewModel.TimeLong);
            // Year 1 is DateTime's default value, so an unset SelectedDate shows today's local
            // date instead, formatted as MM/dd/yy.
            _openHouseViewModel.DisplayDate = string.Format(LocalizationResources.setDate, _openHouseViewModel.SelectedDate.Year != 1 ? _openHouseViewModel.SelectedDate.ToString("MM/dd/yy") : DateTime.UtcNow.ToLocalTime().ToString("MM/dd/yy"));
            // While the date picker is shown, both time entries are disabled, so focusing them
            // cannot open the time dialog over it.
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
            // This call is not awaited, so the constructor returns first and the link visibility
            // and IsSelected change when the lookup completes.
            GetEFlyerDetails();

        }
        void Handle_Tapped(object sender, EventArgs e)
        {
            _openHouseViewModel.IsSelected = !_openHouseViewModel.IsSelected;
        }

        async Task GetEFlyerDetails()
        {
            string propertyId;
            string listingId;
            // Agents use the property and listing from the stored activity context. A null context
            // or any other role falls through to the configured ids.
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                propertyId = Settings.ActivityByRoleModel.PropertyId;
                listingId = Settings.ActivityByRoleModel.ListingId;
            }
            else
            {
                propertyId = Configuration.PropertyId;
                listingId = Configuration.ListingId;
            }

            var eflyersList = await PreListingServices.GetEFlyerDetails(listingId, propertyId);

            // A null or empty list hides the link and sets IsSelected to false, which is the state
            // the tap toggle then flips.
            if (eflyersList != null && eflyersList.Count > 0)
            {
                linkEflyerView.IsVisible = true;
                _openHouseViewModel.IsSelected = true;
            }
            else
            {
                linkEflyerView.IsVisible = false;
                _openHouseViewModel.IsSelected = false;
            }
               
        }

        private void Handle_Focused_FromTime(object sender, FocusEventArgs e)
        {
            var timePickerValues = new System.Collections.ObjectModel.ObservableCollection<object>();
            // The parts fill the picker columns in the order hour, minute, meridian, which is the
            // order the OK handler reads back. For example, 2:05 PM gives "2", "05" and "PM".
            timePickerValues.Add(_openHouseViewModel.FromTime.ToString("%h"));
            timePickerValues.Add(_openHouseViewModel.FromTime.ToString("mm"));
            timePickerValues.Add(_openHouseViewModel.FromTime.ToString("tt"));

            _openHouseViewModel.SelectedTime = timePickerValues;
            // This toggles the dialog rather than only opening it. Unfocusing the entry lets a
            // later tap fire Focused again.
            timeDialog.IsOpen = !timeDialog.IsOpen;
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }

        private void Handle_Focused_ToTime(object sender, FocusEventArgs e)
        {
            var timePickerValues = new System.Collections.ObjectModel.ObservableCollection<object>();
            timePickerValues.Add(_openHouseViewModel.ToTime.ToString("%h"));
            timePickerValues.Add(_openHouseViewModel.ToTime.ToString("mm"));
            timePickerValues.Add(_openHouseViewModel.ToTime.ToString("tt"));

            _openHouseViewModel.SelectedTime = timePickerValues;
            timeDialog.IsOpen = !timeDialog.IsOpen;
            timeDialog.ClassId = (sender as Entry).ClassId;
            (sender as Entry).Unfocus();
        }

        void Handle_OkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            try
            {
                var tmPic = sender as CustomTimePicker;
                var newValue = e.NewValue as System.Collections.ObjectModel.ObservableCollection<object>;
                var hour = newValue[0];
                var minutes = newValue[1];
                var meridian = newValue[2];
                // The parts are rebuilt into text such as "2:05 PM", parsed with the current
                // culture and then placed on SelectedDate.
                string time = (hour + ":" + minutes + " " + meridian);

                if (tmPic.ClassId == "fromTime")
                {
                    _openHouseViewModel.FromTime = Utility.CreateDateFromTime(_openHouseViewModel.SelectedDate, Convert.ToDateTime(time));
                }
                else if (tmPic.ClassId == "toTime")
                {
                    DateTime toTime = Utility.CreateDateFromTime(_openHouseViewModel.SelectedDate, Convert.ToDateTime(time));
                    // The end must be at least 15 minutes after the start. With a 2:00 PM start,
                    // 2:10 PM raises the interval alert, 1:30 PM raises the format alert, and 2:15
                    // PM is accepted.
                    if (toTime >= _openHouseViewModel.FromTime)
                    {
                        if (toTime >= _openHouseViewModel.FromTime.AddMinutes(15))
                        {
                            _openHouseViewModel.ToTime = toTime;
                        }
                        else
                        {
                            UserDialogs.Instance.Alert(LocalizationResources.invalidTimeInterval, LocalizationResources.error, null);
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.Alert(LocalizationResources.invalidTimeFormat, LocalizationResources.error, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed cast or parse is only logged, and neither time changes.
                ex.LogException();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Closing the dialog here keeps it from staying open after the page is left.
            timeDialog.IsOpen = false;
        }

        void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            fromTimeEntry.IsEnabled = true;
            toTimeEntry.IsEnabled = true;
        }

        private void Handle_Focused_SubjectEntry(object sender, FocusEventArgs e)
        {
            fromTimeEntry.IsEnabled = false;
            toTimeEntry.IsEnabled = false;
        }

        private void Handle_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // The value is the editor's bottom edge, not its center, and half of it is used as
                // the scroll target. For example, Y 400 plus Height 100 scrolls to 250. The scroll
                // is not awaited.
                double elementCenterY = (editorMessage.Y + editorMessage.Height);
                scrollView.ScrollToAsync(0, elementCenterY / 2, true);
            }
            fromTimeEntry.IsEnabled = false;
            toTimeEntry.IsEnabled = false;
        }
    }
}
