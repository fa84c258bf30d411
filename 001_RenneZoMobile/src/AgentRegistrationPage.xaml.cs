/*
 * Sets up an agent registration screen whose view model is created here and used as the binding
 * context. When the user is not logged in, it shows the right navigation button and attaches a
 * sliding panel menu. Each of the three pickers copies its chosen item into the view model by
 * position when the user finishes picking. Two focus handlers scroll the page on iOS so the
 * focused editor is not left low on the screen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading;
using SlideOverKit;
using Syncfusion.SfPicker.XForms;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentRegistrationPage : CustomPage
    {
        AgentRegistrationViewModel registrationViewModel;
        public AgentRegistrationPage()
        {
            InitializeComponent();
            // An empty string is passed as the back-button title, so a page pushed after this one
            // shows no title text beside its back arrow.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            registrationViewModel = new AgentRegistrationViewModel();

            BindingContext = registrationViewModel;
            if (!Settings.IsLoggedIn)
            {
                navigationView.ShowRightButton = true;
                SlideMenu = new SellerSlidingPanel();
            }

            licencePciker.Completed += (sender, e) =>
            {
                // A negative index means no item is selected, so the view model keeps its previous
                // value instead of indexing out of range.
                if (licencePciker.SelectedIndex >= 0)
                {
                    // This relies on the picker rows being in the same order as
                    // Utility.StateList(), and it stores the entry's Key rather than its display
                    // text.
                    registrationViewModel.SelectedLicenseState = Utility.StateList()[licencePciker.SelectedIndex].Key;
                }
            };
            yearInBusinessPicker.Completed += (sender, e) =>
            {
                if (yearInBusinessPicker.SelectedIndex >= 0)
                {
                    // The lookup is positional, so YearsInBusiness must list items in the order
                    // the picker shows them.
                    registrationViewModel.SeletedYearsInBusiness = registrationViewModel.YearsInBusiness[yearInBusinessPicker.SelectedIndex];
                }
            };
            marketingArealist.Completed += (sender, e) =>
            {
                if (marketingArealist.SelectedIndex >= 0)
                {
                    registrationViewModel.SelectedMarketingArea = registrationViewModel.MarketingArea[marketingArealist.SelectedIndex];
                }
            };
        }

        void Handle_Focused_USP(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                // Worked example: if Y is 400 and Height is 100, entryPostion is 500 and the
                // scroll target is 250 + 100 = 350.
                var entryPostion = editorUsp.Y + editorUsp.Height;
                // The scroll task is not awaited, so the handler returns while the animated scroll
                // is still running.
                scrollView.ScrollToAsync(0, entryPostion / 2 + editorUsp.Height, true);
            }
        }

        void Handle_Focused_Business(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                var entryPostion = editorBusiiness.Y + editorBusiiness.Height;
                scrollView.ScrollToAsync(0, entryPostion / 2 + editorBusiiness.Height, true);
            }
        }
    }
}
