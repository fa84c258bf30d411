namespace RenneZo.Mobile
{
    using RenneZo.Mobile.AppResources;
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
    }
}
