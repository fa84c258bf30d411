/*
 * Code-behind for a vendor profile editing page: it binds a VendorProfileViewModel, runs a shared
 * time picker dialog for each weekday's opening and closing hours, fills city and state from a zip
 * code lookup, and takes a main photo from a message sent through App. Focusing an hour Entry
 * opens the dialog, tags it with that Entry's ClassId and preloads the Entry's current time. The
 * OK handler then reads the ClassId to choose which view model property to set. A closing time
 * earlier than the same day's opening time is rejected. Hiding the page closes the dialog.
 */
using System;
using System.Collections.Generic;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Mobile;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using SlideOverKit;

namespace RenneZo.Mobile
{
    public partial class VendorProfilePage : CustomPage, IUpdateImage
    {
        /// <summary>
        /// Created in the constructor and used by every handler below, so they depend on the
        /// constructor having reached that point.
        /// </summary>
        VendorProfileViewModel viewModel;
        public VendorProfilePage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasBackButton(this, false);
                NavigationPage.SetHasNavigationBar(this, false);
                // The view model is given this page as well as being its binding context.
                viewModel = new VendorProfileViewModel(this);
                this.BindingContext = viewModel;
                SlideMenu = new SellerSlidingPanel();
                // The subscriber here is the App, not the page, so this removes a subscription
                // left by any earlier instance of this page. Each new page then keeps exactly one
                // handler for the message.
                MessagingCenter.Unsubscribe<App,List<string>>((App)Application.Current, "VendorMeltavanPhoto");
                MessagingCenter.Subscribe<App,List<string>>((App)Application.Current,"VendorMeltavanPhoto",(s,selectedPhotos) =>
                {
                    // Marshals the change so the bound MainPhotoUrl is set on the UI thread,
                    // whatever thread sent the message.
                    Device.BeginInvokeOnMainThread(()=> 
                    {
                        // Only the first path in the list is used. A null or empty list leaves the
                        // current photo unchanged.
                        if(selectedPhotos != null && selectedPhotos.Count > 0)
                        {
                            viewModel.MainPhotoUrl = selectedPhotos[0];
                        }
                    });
                });
                
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the page can still appear even if setup
                // stopped part way, for example with viewModel never assigned.
                ex.LogException();
            }
        }

        /// <summary>
        /// Sets the image control directly rather than through the view model binding.
        /// </summary>
        public void UpdateImage(ImageSource imageSource)
        {
            propertyImage.Source = imageSource;
        }

        void Handle_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                // Flips IsOpen rather than forcing it open, so focusing while the dialog is open
                // closes it.
                timeDialog.IsOpen = !timeDialog.IsOpen;
                // The OK handler reads this ClassId to know which day and field the chosen time
                // belongs to.
                timeDialog.ClassId = (sender as Entry).ClassId;
                // If the Entry text cannot be parsed, the empty catch below absorbs the error. The
                // dialog has already been toggled and tagged, and the picker keeps its previous
                // selection.
                DateTime selectTime = Convert.ToDateTime((sender as Entry).Text);
                ObservableCollection<Object> daySource = new ObservableCollection<Object>();
                // Builds the three picker columns in order: hour, minute, AM/PM. For 9:05 PM, "%h"
                // gives "9", "mm" gives "05" and "tt" gives "PM". The OK handler joins them back
                // in the same order.
                daySource.Add(selectTime.ToString("%h"));
                daySource.Add(selectTime.ToString("mm"));
                daySource.Add(selectTime.ToString("tt"));
                viewModel.SelectedTime = daySource;
                (sender as Entry).Unfocus();
            }
            catch (Exception ex)
            {
            }
        }

        #region Time Dailog
        /// <summary>
        /// Writes the confirmed time into the view model property named by the dialog's ClassId. It
        /// relies on the picker ClassId set in Handle_Focused.
        /// </summary>
        void Handle_OkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {

            CustomTimePicker picker = sender as CustomTimePicker;
            ObservableCollection<Object> selectedValues = e.NewValue as ObservableCollection<Object>;
            // For example, the values ["9", "05", "PM"] produce "9:05 PM", which
            // Convert.ToDateTime can parse back.
            string selectedTime = selectedValues[0] + ":"+ selectedValues[1] +" "+ selectedValues[2];
            // The ClassId values must match the Entry ClassIds in the XAML. An unmatched ClassId
            // falls through every branch and changes nothing.
            if (picker.ClassId.Equals("mondayToTime"))
            {
                // A closing time equal to the opening time is accepted. With an opening time of
                // "10:00 AM", a closing time of "9:30 AM" is rejected.
                if (Convert.ToDateTime(selectedTime) < Convert.ToDateTime(viewModel.MondayFromTime))
                {

                    UserDialogs.Instance.Alert(AppResources.LocalizationResources.invalidTimeFormat, AppResources.LocalizationResources.error);
                    // Returning here leaves MondayToTime at its old value. The same pattern
                    // repeats for every "ToTime" branch.
                    return;
                }
                viewModel.MondayToTime = selectedTime;
            }
            else if (picker.ClassId.Equals("mondayFromTime"))
            {
                // The "FromTime" branches store the value without comparing it against the day's
                // closing time.
                viewModel.MondayFromTime = selectedTime;
            }
            else if (picker.ClassId.Equals("tuesdayToTime"))
            {
                if (Convert.ToDateTime(selectedTime) < Convert.ToDateTime(viewModel.TuesdayFromTime))
                {

                    UserDialogs.Instance.Alert(AppResources.LocalizationResources.invalidTimeFormat, AppResources.LocalizationResources.error);
                    return;
                }
                viewModel.TuesdayToTime = selectedTime;
            }
            else if (picker.ClassId.Equals("tuesdayFromTime"))
            {
                viewModel.TuesdayFromTime = selectedTime;
            }
            else if (picker.ClassId.Equals("wednesdayToTime"))
            {
                if (Convert.ToDateTime(selectedTime) < Convert.ToDateTime(viewModel.WednesdayFromTime))
                {

                    UserDialogs.Instance.Alert(AppResources.LocalizationResources.invalidTimeFormat, AppResources.LocalizationResources.error);
                    return;
                }
                viewModel.WednesdayToTime = selectedTime;
            }
            else if (picker.ClassId.Equals("wednesdayFromTime"))
            {
                viewModel.WednesdayFromTime = selectedTime;
            }
            else if (picker.ClassId.Equals("thursdayToTime"))
            {
                if (Convert.ToDateTime(selectedTime) < Convert.ToDateTime(viewModel.ThursdayFromTime))
                {

                    UserDialogs.Instance.Alert(AppResources.LocalizationResources.invalidTimeFormat, AppResources.LocalizationResources.error);
                    return;
                }
                viewModel.ThursdayToTime = selectedTime;
            }
            else if (picker.ClassId.Equals("thursdayFromTime"))
            {
                viewModel.ThursdayFromTime = selectedTime;
            }
            else if (picker.ClassId.Equals("fridayToTime"))
            {
                if (Convert.ToDateTime(selectedTime) < Convert.ToDateTime(viewModel.FridayFromTime))
                {

                    UserDialogs.Instance.Alert(AppResources.LocalizationResources.invalidTimeFormat, AppResources.LocalizationResources.error);
                    return;
                }
                viewModel.FridayToTime = selectedTime;
            }
            else if (picker.ClassId.Equals("fridayFromTime"))
            {
                viewModel.FridayFromTime = selectedTime;
            }
            else if (picker.ClassId.Equals("saturdayToTime"))
            {
                if (Convert.ToDateTime(selectedTime) < Convert.ToDateTime(viewModel.SaturdayFromTime))
                {

                    UserDialogs.Instance.Alert(AppResources.LocalizationResources.invalidTimeFormat, AppResources.LocalizationResources.error);
                    return;
                }
                viewModel.SaturdayToTime = selectedTime;
            }
            else if (picker.ClassId.Equals("saturdayFromTime"))
            {
                viewModel.SaturdayFromTime = selectedTime;
            }
            else if (picker.ClassId.Equals("sundayToTime"))
            {
                if (Convert.ToDateTime(selectedTime) < Convert.ToDateTime(viewModel.SundayFromTime))
                {

                    UserDialogs.Instance.Alert(AppResources.LocalizationResources.invalidTimeFormat, AppResources.LocalizationResources.error);
                    return;
                }
                viewModel.SundayToTime = selectedTime;
            }
            else if (picker.ClassId.Equals("sundayFromTime"))
            {
                viewModel.SundayFromTime = selectedTime;
            }
        }
        #endregion TimeDailog

        /// <summary>
        /// Declared async void because it is an event handler. Exceptions from the awaited lookup
        /// are caught inside it.
        /// </summary>
        async void Handle_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                Entry entryData = sender as Entry;
                if (entryData != null)
                {
                    // Only the Entry with ClassId "zipcode" triggers a lookup. An empty zip code
                    // does nothing.
                    if (entryData.ClassId.Equals("zipcode"))
                    {
                        string zipCode = entryData.Text;
                        if (!string.IsNullOrEmpty(zipCode))
                        {

                            // The dictionary indexer throws if the "city" or "state" key is
                            // absent. That exception lands in the catch below, and the view model
                            // is left unchanged.
                            Dictionary<string, string> dict = await Utility.GetCityStateByZipCode(zipCode);

                            // A null value becomes an empty string, so the next check treats it as
                            // a missing result.
                            string City = dict["city"] != null ? dict["city"] : "";
                            string State = dict["state"] != null ? dict["state"] : "";
                            // If either part is missing, a generic invalid zip code message is
                            // shown and both fields are cleared.
                            if (City == "" || State == "")
                            {
                                DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.validzipcode));
                                viewModel.City = "";
                                viewModel.State = "";
                            }
                            else
                            {
                                // A city of "failed" signals that State holds an error message to
                                // show directly instead of a state name.
                                if (City == "failed")
                                {
                                    DisplayAlert(State);
                                    viewModel.City = "";
                                    viewModel.State = "";
                                }
                                else
                                {
                                    viewModel.City = City;
                                    viewModel.State = State;
                                }

                            }


                        }
                    }

                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        /// <summary>
        /// Shows the alert on the application's main page with a fixed error title and OK button.
        /// The call is not awaited, so this method returns before the alert is dismissed.
        /// </summary>
        public void DisplayAlert(string alert)
        {
            Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.error, alert, AppResources.LocalizationResources.ok);
        }

        void Handle_Toggled(object sender, Xamarin.Forms.ToggledEventArgs e)
        {

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Closes the picker so it is not left open after the page is hidden.
            timeDialog.IsOpen = false;
        }


    }
}
