/*
 * Search page whose picker and zip-code entry write into a view model that is also the page's
 * binding context. Choosing a state stores that state's key. Leaving a non-empty zip-code entry
 * looks up its city and state, then stores them or shows an error and clears both fields. Each
 * time the page appears, it sets the stored role to buyer and reapplies the app theme.
 */
using System;
using RenneZo.Mobile.ViewModels;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentSearchPage : CustomPage
    {
        /// <summary>
        /// Created once in the constructor and used as BindingContext, so the handlers change the
        /// same object the XAML binds to.
        /// </summary>
        AgentSearchViewModel viewModel;

        public AgentSearchPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new AgentSearchViewModel();
            BindingContext = viewModel;
            SlideMenu = new SellerSlidingPanel();
            statePicker.Completed += (sender, e) =>
            {
                Picker pickerTask = sender as Picker;
                // An index of -1 (nothing chosen) is skipped; otherwise it indexes
                // Utility.StateList() directly, so the picker items must follow that list's order.
                if (pickerTask.SelectedIndex >= 0)
                {
                    viewModel.SelectedState = Utility.StateList()[pickerTask.SelectedIndex].Key;
                }
            };
        }

        async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var entry = sender as Entry;
                if (entry != null && entry.ClassId.Equals("zipcode"))
                {
                    var zip = entry.Text;
                    if (!string.IsNullOrEmpty(zip))
                    {
                        var dicLocation = await Utility.GetCityStateByZipCode(zip);
                        // A null city or state becomes "", and either being empty counts as an
                        // invalid zip code.
                        string city = dicLocation["city"] != null ? dicLocation["city"] : "";
                        string state = dicLocation["state"] != null ? dicLocation["state"] : "";
                        if (city == "" || state == "")
                        {
                            DisplayAlert(String.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.validzipcode));
                            viewModel.City = "";
                            viewModel.SelectedState = "";
                        }
                        else if (city == "failed")
                        {
                            // When the city is "failed", the state value holds a message, which is
                            // shown as-is.
                            DisplayAlert(state);
                            viewModel.City = "";
                            viewModel.SelectedState = "";
                        }
                        else
                        {
                            viewModel.City = city.ToUpper();
                            viewModel.SelectedState = state;
                        }
                    }
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        public void DisplayAlert(string alert)
        {
            // The alert is shown on the app's main page with localized title and button text, and
            // it is not awaited.
            Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.error, alert, AppResources.LocalizationResources.ok);
        }


        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Sets the role before reapplying the theme.
                Settings.SelectedRole = Models.Roles.BUYER;
                App.SetAppThemeResourse();
            }
            catch (Exception ex) { ex.LogException(); }
        }
    }
}
