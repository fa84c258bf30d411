/*
 * Lists payment records bound to a new FundingViewModel; tapping a row clears the selection and
 * passes its PaymentModel to FundingCarousalViewCell.OpenPayment.
 */
using RenneZo.Mobile.AppResources;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FundingPage : CustomPage
    {
        private FundingViewModel fundingViewModel;

        public FundingPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // The page hides the navigation bar and gives back buttons an empty title.
            NavigationPage.SetHasNavigationBar(this, false);
            fundingViewModel = new FundingViewModel();
            BindingContext = fundingViewModel;
            SlideMenu = new SellerSlidingPanel();
        }

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var data = e.Item as PaymentModel;
            // Taps are handled only while a row is selected, and clearing the selection lets the
            // same row be selected again.
            if (listView.SelectedItem == null)
                return;
            listView.SelectedItem = null;
            // The tapped row's record opens its list when one is saved, else the form for its type.
            await FundingCarousalViewCell.OpenPayment(data);
        }
    }
}
