/*
 * Shows a page with no navigation bar or back button, binds it to its own view model, attaches a
 * seller sliding menu, and has the view model bind data whenever the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentProfessionPage : CustomPage
    {
        AgentProfessionViewModel viewModel;
        public AgentProfessionPage()
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            viewModel = new AgentProfessionViewModel();
            BindingContext = viewModel;
            SlideMenu = new SellerSlidingPanel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on each appearance, not once in the constructor, so returning to this page
            // calls it again.
            viewModel.BindData();
        }
    }
}
