/*
 * A page bound to an AgentProfileViewModel, with no back button or navigation bar and with a
 * SellerSlidingPanel as its slide menu. When the entry whose ClassId is "zipcode" loses focus, it
 * looks up city and state for the typed code, then either fills the view model's City and State or
 * clears both and shows an alert.
 */
using RenneZo.Mobile.AppResources;
using RenneZo.Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentProfilePage : CustomPage
    {
        AgentProfileViewModel viewModel;
        public AgentProfilePage(ParentTab parentTab = ParentTab.None)
        {
            // Exceptions are logged and not rethrown, so construction finishes even when setup
            // fails.
            try
            {
                InitializeComponent();
                NavigationPage.SetHasBackButton(this, false);
                NavigationPage.SetHasNavigationBar(this, false);
                viewModel = new AgentProfileViewModel();
                BindingContext = viewModel;
                SlideMenu = new SellerSlidingPanel();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var entry = sender as Entry;

                // A null ClassId makes Equals throw, which the catch below logs.
                if (entry != null && entry.ClassId.Equals("zipcode"))
                {
                    var zipCode = entry.Text;

                    // Blank input skips the lookup and leaves City and State unchanged.
                    if (!string.IsNullOrEmpty(zipCode))
                    {
                        var cityState = await Utility.GetCityStateByZipCode(zipCode);
                        var city = cityState["city"] != null ? cityState["city"] : "";
                        var state = cityState["state"] != null ? cityState["state"] : "";

                        // This check runs first, so a "failed" city with an empty state still gets
                        // the generic invalid-zip message.
                        if (city == "" || state == "")
                        {
                            // Some Error message
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.validzipcode));
                            viewModel.City = "";
                            viewModel.State = "";
                        }
                        else if (city == "failed")
                        {
                            DisplayAlert(state);
                            viewModel.City = "";
                            viewModel.State = "";
                        }
                        else
                        {
                            viewModel.City = city;
                            viewModel.State = state;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void DisplayAlert(string alert)
        {
            // The alert is raised on the app's main page with localized error title and OK button,
            // without awaiting it.
            Application.Current.MainPage.DisplayAlert(LocalizationResources.error, alert, LocalizationResources.ok);
        }
    }
}
