/*
 * Lists agents of the given type and lets the user check one at a time. The constructor builds and
 * binds the view model, then hooks selection. The handler unchecks every item before checking the
 * tapped one, and clears the list's selection so the same row can be tapped again.
 */
using System.Linq;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngageAgentListingPage : CustomPage
    {
        EngageAgentListingViewModel agentViewModel;
        private EngageAgentType _agentType;

        public EngageAgentListingPage(EngageAgentType agentType)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, ""); //hide back button text
            NavigationPage.SetHasNavigationBar(this, false); //hide navigation bar
            _agentType = agentType;
            agentViewModel = new EngageAgentListingViewModel(_agentType);
            this.BindingContext = agentViewModel;
            SlideMenu = new SellerSlidingPanel();

            listAgent.ItemSelected += ListAgent_ItemSelected;
        }

        void ListAgent_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end of this handler raises the event again with null,
            // which stops here.
            if (e.SelectedItem == null) return;

            var item = (WrappedListItem<PrelistingServiceModel>)e.SelectedItem;
            var currentSeletedStatus = item.IsSingleChecked;

            // Tapping an item that is already checked leaves it checked, so nothing unchecks it.
            if (!currentSeletedStatus)
            {
                agentViewModel.AgentData = agentViewModel.AgentData.Select(x => { x.IsSingleChecked = false; return x; }).ToList();
                item.IsSingleChecked = !currentSeletedStatus;

            }
            ((ListView)sender).SelectedItem = null;
        }
    }
}
