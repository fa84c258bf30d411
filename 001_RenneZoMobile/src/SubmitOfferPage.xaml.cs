/*
 * Collects an offer: the constructor wraps the two passed view models in a new bound view model,
 * attaches a sliding seller panel, and copies each picker's completed choice into it. On iOS, two
 * focus handlers scroll the page toward the focused editor.
 */
using Xamarin.Forms;
using SlideOverKit;

namespace RenneZo.Mobile
{
    public partial class SubmitOfferPage : CustomPage
    {
        SubmitOfferViewModel submitOfferViewModel;
        public SubmitOfferPage(OfferServicesViewModel offerServicesViewModel, ForSaleListingViewModel forSaleViewModel)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            submitOfferViewModel = new SubmitOfferViewModel(offerServicesViewModel, forSaleViewModel);
            this.BindingContext = submitOfferViewModel;

            this.SlideMenu = new SellerSlidingPanel();
            // A negative index means nothing was chosen, so the earlier selection stays; the index
            // reads straight into the list, so picker items must keep its order.
            initialDepositePicker.Completed += (sender, e) =>
            {
                var m = sender as Picker;
                if (m.SelectedIndex >= 0)
                {
                    submitOfferViewModel.SelectedInitialDeposit = submitOfferViewModel.InitialDepositList[m.SelectedIndex];
                }
            };
            financingPicker.Completed += (sender, e) =>
            {
                var m = sender as Picker;
                if (m.SelectedIndex >= 0)
                {
                    submitOfferViewModel.SelectedFinancing = submitOfferViewModel.FinancingList[m.SelectedIndex];
                }
            };

        }

        void Handle_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Device.RuntimePlatform == "iOS")
            {

                // Scrolls to half the editor's bottom edge in its layout plus one editor height: Y
                // 400, height 100 gives 250 + 100 = 350.
                double heighthalf = ((otherEditor.Parent as StackLayout).Y + otherEditor.Height);
                scrollView.ScrollToAsync(0, (heighthalf / 2) + otherEditor.Height, true);
            }
        }

        void Handle_Focused_1(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Device.RuntimePlatform == "iOS")
            {

                var heightHalf = ((financeEditor.Parent as StackLayout).Y + financeEditor.Height);
                scrollView.ScrollToAsync(0, (heightHalf) / 2, true);
            }
        }
    }
}
