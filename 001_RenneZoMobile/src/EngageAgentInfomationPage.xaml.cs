/*
 * Shows agent details from a passed-in listing view model, hiding the navigation bar and attaching
 * a seller sliding panel as the slide menu.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class EngageAgentInfomationPage : CustomPage
    {
        private EngageAgentListingViewModel _agentViewModel;

        public EngageAgentInfomationPage(EngageAgentListingViewModel agentViewModel)
        {
            InitializeComponent();
            // The empty title applies to the back button of pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            _agentViewModel = agentViewModel;
            BindingContext = _agentViewModel;
            SlideMenu = new SellerSlidingPanel();
        }
    }
}
