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
            // The page draws its own NavigationView header, so the platform bar is hidden.
            NavigationPage.SetHasNavigationBar(this, false);
            fundingViewModel = new FundingViewModel();
            BindingContext = fundingViewModel;
            SlideMenu = new SellerSlidingPanel();
        }

        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var catTemplate = e.Item;
            // Row selection is cleared right after the guard, so a tap only navigates while
            // SelectedItem is set; clearing also lets the same row be tapped again.
            if (listView.SelectedItem == null)
                return;
            listView.SelectedItem = null;
            // The payment screen always opens with null and an empty string, whatever row was
            // tapped.
            Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new UpdatePaymentPage(null,
                        string.Empty));
        }
    }
}
