/*
 * Shows invite details on a page with no navigation bar or back button, binding it to a view model
 * built from the given invite view model, and attaches a sliding seller panel.
 */
using RenneZo.Mobile.AppResources;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonInviteInfoPage : CustomPage
    {

        public CommonInviteInfoViewModel viewModel;

        public CommonInviteInfoPage(CommonInviteViewModel inviteviewModel)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // Wraps the caller's invite view model rather than creating a fresh one.
            viewModel = new CommonInviteInfoViewModel(inviteviewModel);
            this.BindingContext = viewModel;

            // SlideMenu is the SlideOverKit panel the page opens from its side.
            this.SlideMenu = new SellerSlidingPanel();

        }
    }
}
