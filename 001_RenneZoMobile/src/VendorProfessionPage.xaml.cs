/*
 * Sets up a vendor profession screen with no back button or navigation bar, bound to one view
 * model and fitted with a sliding menu; each time it appears, it reloads that view model's data,
 * marks the vendor role as selected and reapplies the app theme.
 */
using RenneZo.Models;
using SlideOverKit;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorProfessionPage : CustomPage
    {
        VendorProfessionViewModel viewModel;
        public VendorProfessionPage()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new VendorProfessionViewModel();
            BindingContext = viewModel;

            this.SlideMenu = new SellerSlidingPanel();
        }

       

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, not only the first.
            viewModel.BindData();
            Settings.SelectedRole = Roles.VENDOR;
            App.SetAppThemeResourse();
        }
    }
}
