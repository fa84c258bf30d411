namespace RenneZo.Mobile
{
    using System.Threading.Tasks;
    using RenneZo.Mobile.AppResources;
    using RenneZo.Models;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FreeTrialAlertPage : CustomPage
    {
        private FreeTrialAlertViewModel viewModel;
        public FreeTrialAlertPage()
        {
            this.InitializeComponent();
            // The platform bar is hidden since the page's own NavigationView draws the title and
            // back button.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            this.viewModel = new FreeTrialAlertViewModel();
            this.BindingContext = this.viewModel;
        }

        /// <summary>
        /// Shows this page when the role's trial has expired and its payment check answers unpaid;
        /// returns true then, so the role's own pages are not opened.
        /// </summary>
        public static async Task<bool> ShowIfTrialOver(Roles role)
        {
            var paid = role == Roles.AGENT ? await Utility.IsAgentPaymentDone() : role == Roles.VENDOR ? await Utility.IsVendorPaymentDone() : role != Roles.MLM || await Utility.IsMLMPaymentDone();
            if (!paid)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new FreeTrialAlertPage());
            }
            return !paid;
        }
    }
}
