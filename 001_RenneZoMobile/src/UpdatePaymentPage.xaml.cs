/*
 * Edits a payment card's details. The constructor builds an UpdatePaymentViewModel from the given
 * payment data and type, makes it the binding context, hides the back button and navigation bar,
 * and sets a SellerSlidingPanel as the slide menu. Three picker Completed handlers copy the chosen
 * list entry into the view model, and the card type picker also switches the CVV length and
 * card-number formatting. When the zip code entry loses focus, a city and state lookup fills the
 * view model or reports an alert.
 */
using RenneZo.Mobile.AppResources;
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePaymentPage : CustomPage
    {

        #region global variables

        UpdatePaymentViewModel viewModel;
        #endregion
        public UpdatePaymentPage(Payment_DTO paymentData, string type)
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new UpdatePaymentViewModel(paymentData, type);
            BindingContext = viewModel;
            //Assign Slide Menu to Seller
            SlideMenu = new SellerSlidingPanel();

            //Card Type Change Event
            cardTypePicker.Completed += (object sender, EventArgs e) =>
            {
                Picker picker = sender as Picker;
                // SelectedIndex is negative when nothing is chosen. It is also used directly as an
                // index into CardTypeList, so the picker items must follow that list's order.
                if (picker.SelectedIndex >= 0)
                {

                    viewModel.SelectedCardType = viewModel.CardTypeList[picker.SelectedIndex];

                    // Index 0 takes a 4-digit CVV and a 15-digit 4-6-5 mask, so 123456789012345
                    // shows as 1234-567890-12345. Every other index uses a 3-digit CVV and a
                    // 16-digit 4-4-4-4 mask.
                    if (picker.SelectedIndex == 0)
                    {
                        viewModel.CvvLength = "4";
                        txtCvv.Placeholder = "0000";
                        txtCardNumber.Placeholder = "0000-000000-00000";
                        txtCardEntryMask.Mask = "####-######-#####";
                    }
                    else
                    {
                        viewModel.CvvLength = "3";
                        txtCvv.Placeholder = "000";
                        txtCardNumber.Placeholder = "0000-0000-0000-0000";
                        txtCardEntryMask.Mask = "####-####-####-####";
                    }
                }
            };
            //Exp. Month Change Event
            expMonthPicker.Completed += (object sender, EventArgs e) =>
            {
                Picker picker = sender as Picker;
                if (picker.SelectedIndex >= 0)
                {
                    // The same index-to-list mapping applies here, against CardExpMonth.
                    viewModel.SelectedExpMonth = viewModel.CardExpMonth[picker.SelectedIndex];
                }
            };
            //Exp. Year Change Event
            expYearPicker.Completed += (object sender, EventArgs e) =>
            {
                Picker picker = sender as Picker;
                if (picker.SelectedIndex >= 0)
                {
                    viewModel.SelectedExpYear = viewModel.CardExpYear[picker.SelectedIndex];
                }
            };
        }

        private async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                Entry zipCodeObj = sender as Entry;
                // The ClassId check limits the lookup to the entry tagged "zipcode".
                if (zipCodeObj != null && zipCodeObj.ClassId.Equals("zipcode"))
                {
                    var zipCode = zipCodeObj.Text;
                    if (!string.IsNullOrEmpty(zipCode))
                    {
                        // The dictionary indexer throws if "city" or "state" is missing. The catch
                        // below then logs the exception, and the fields are left unchanged.
                        Dictionary<string, string> result = await Utility.GetCityStateByZipCode(zipCode);
                        var cityName = result["city"] != null ? result["city"] : "";
                        var stateName = result["state"] != null ? result["state"] : "";
                        // This test runs before the "failed" check, so a failure with an empty
                        // message lands here. Both fields are cleared so that no stale city or
                        // state pair remains.
                        if (cityName == "" || stateName == "")
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.validzipcode));
                            viewModel.City = "";
                            viewModel.SelectedState = "";
                        }
                        else if (cityName == "failed")
                        {
                            // A city of "failed" marks a failed lookup, and its message arrives in
                            // the state slot.
                            DisplayAlert(stateName);
                            viewModel.City = "";
                            viewModel.SelectedState = "";
                        }
                        else
                        {
                            // The city is upper-cased, while the state is stored exactly as
                            // returned.
                            viewModel.City = cityName.ToUpper();
                            viewModel.SelectedState = stateName;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This method is async void, so any exception escaping it would not reach a
                // caller. Errors are logged only, and no alert is shown.
                ex.LogException();
            }
        }

        public void DisplayAlert(string alert)
        {
            // The alert is raised on the application's main page rather than on this page, and it
            // is not awaited.
            Application.Current.MainPage.DisplayAlert(LocalizationResources.error, alert, LocalizationResources.ok);
        }
    }
}
