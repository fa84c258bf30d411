/*
 * Builds a Xamarin.Forms page bound to a ProfLocationViewModel made from the passed request. It
 * fills the view model's city and state from a zip code lookup when the zip entry loses focus. The
 * state picker and the zip lookup both write SelectedState on the same view model, so whichever
 * runs last wins. Errors in setup or lookup are logged instead of thrown.
 */
using System;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfLocationPage : CustomPage
    {
        ProfLocationViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of <see cref="ProfLocationPage" />.
        /// </summary>
        public ProfLocationPage(HomeServiceRequest homeImprovementRequest)
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, "");
                NavigationPage.SetHasNavigationBar(this, false);
                viewModel = new ProfLocationViewModel(homeImprovementRequest);
                BindingContext = viewModel;

                SlideMenu = new SellerSlidingPanel();
                statePicker.Completed += (sender, e) => {
                    var state = sender as Picker;
                    // SelectedIndex is -1 when nothing is chosen, so the update is skipped.
                    if (state.SelectedIndex >= 0)
                    {
                        // Picker positions are mapped to Utility.StateList() by index, so both
                        // must list states in the same order.
                        viewModel.SelectedState = Utility.StateList()[state.SelectedIndex].Key;
                    }
                };
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                Entry edtZip;
                // Only an entry whose ClassId is "zipcode" triggers the lookup; other entries
                // wired to this handler are ignored.
                if ((edtZip = sender as Entry) != null && edtZip.ClassId.Equals("zipcode"))
                {
                    string zipcode = edtZip.Text;
                    if (!string.IsNullOrEmpty(zipcode))
                    {
                        var result = await Utility.GetCityStateByZipCode(zipcode);

                        // Null values become empty strings, so the next check treats a missing
                        // city or state as an invalid zip.
                        var city = result["city"] != null ? result["city"] : "";
                        var state = result["state"] != null ? result["state"] : "";

                        if (city == "" || state == "")
                        {
                            DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.validzipcode));
                            viewModel.City = "";
                            viewModel.SelectedState = "";
                            return;
                        }
                        // A city of "failed" marks a lookup error, and the state slot then holds
                        // the message shown to the user.
                        if (city == "failed")
                        {
                            DisplayAlert(state);
                            viewModel.City = "";
                            viewModel.SelectedState = "";
                            return;
                        }
                        else {
                            // The city is upper-cased, for example "austin" becomes "AUSTIN".
                            viewModel.City = city.ToUpper();
                            viewModel.SelectedState = state;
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
        /// The alert is not awaited, so this method returns before the user dismisses it.
        /// </summary>
        public void DisplayAlert(string alert)
        {
            Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.error, alert, AppResources.LocalizationResources.ok);
        }
    }
}
