/*
 * Code-behind for a page that lists agents: the user toggles agents as selected and marks at most
 * one of them as assigned. The constructor builds the view model and picks the bottom tab from the
 * parent tab and the stored role. The tap handlers find the agent by the tapped control's ClassId,
 * flip flags on that list item and recompute the view model's badge count and submit state. A
 * selected agent shows its assign button only while no agent is assigned, and releasing the
 * assignment shows those buttons again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngageAgentPage : CustomPage
    {
        private EngageAgentViewModel engageAgentViewModel;
        public EngageAgentPage(EngageAgentType agentType, bool isBottomtab = true, ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            engageAgentViewModel = new EngageAgentViewModel(agentType, parentTab);
            BindingContext = engageAgentViewModel;
            SlideMenu = new SellerSlidingPanel();
            // PreListing gives tab 1, and Buy gives tab 2. Otherwise, a role of None or BUYER
            // gives tab 2, and any other role keeps the position set by the XAML.
            if (parentTab == ParentTab.PreListing)
            {
                bottomView.SelectedPosition = 1;
            }
            else if (parentTab == ParentTab.Buy)
            {
                bottomView.SelectedPosition = 2;
            }
            else
            {
                if (Settings.SelectedRole == Roles.None)
                {
                    bottomView.SelectedPosition = 2;
                }
                else
                {
                    if (Settings.SelectedRole == Roles.BUYER)
                    {
                        bottomView.SelectedPosition = 2;
                    }
                }
            }

            // Row 3 holds the bottom tab bar, which is collapsed to zero height when the page is
            // opened without it.
            layoutGrid.RowDefinitions[3].Height = isBottomtab ? new GridLength(60):new GridLength(0);
        }
        
        async void Handle_Tapped_Assign(object sender, EventArgs e)
        {
            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }
            if (Settings.SelectedRole == Roles.SELLER && !await Utility.IsSellerPaymentDone())
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, Settings.ActivityByRoleModel.PropertyId, Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }
            var btn = sender as Button;
            
            var item = engageAgentViewModel.AgentList.FirstOrDefault(x => x.Id.Equals(btn.ClassId));
            if (item == null)
                return;

            // At most one agent may be assigned, so assigning a second one is refused. Unassigning
            // the current one is still allowed.
            if (!item.IsSelectedAssign)
            {
                if (engageAgentViewModel.AgentList.Count(x => x.IsSelectedAssign) > 0)
                {
                    Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.agentsalready, "", AppResources.LocalizationResources.ok);
                    return;
                }
            }
            // This hides the assign button on every agent first. Afterwards only the tapped agent
            // shows it again.
            engageAgentViewModel.AgentList = new ObservableCollection<HomeValueListItem>( engageAgentViewModel.AgentList.Select(x => { x.IsVisibleAssignBtn = false; return x; }).ToList());

            (item).IsVisibleAssignBtn = true;
            (item).IsSelectedAssign = !(item).IsSelectedAssign;
            if (!(item).IsSelectedAssign)
            {
                // All is used only for its side effect. Each assignment yields true, so it visits
                // every selected agent and restores its assign button once nothing is assigned.
                engageAgentViewModel.AgentList.Where(x => x.IsSelected).All(x => (x.IsVisibleAssignBtn = true));
            }
            engageAgentViewModel.IsSubmitEnabled = true;
            // Submit stays enabled only if some agent is selected or still shows an assign button.
            if (engageAgentViewModel.AgentList.Where(x => x.IsSelected || x.IsVisibleAssignBtn).Count() == 0)
            {
                engageAgentViewModel.IsSubmitEnabled = false;
            }
        }

        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // This runs only when the tap produced a selection. Clearing it stops the row from
            // staying highlighted, so a later tap on the same row opens the detail page again.
            if (listVerification.SelectedItem != null)
            {
                var item = e.Item as HomeValueListItem;
                listVerification.SelectedItem = null;
                Application.Current.MainPage.Navigation.PushAsync(new VendorDetailPage(item));
            }
        }

        void Handle_Tapped_Selected(object sender, EventArgs e)
        {
            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }
            // The property source is chosen in this order: PropertyDetail, then
            // PropertyDetailSearch when it is non-null, then PropertyDetail_Agent when the
            // activity role is AGENT.
            var propertyDetail = Settings.PropertyDetail;
            if (Settings.PropertyDetailSearch != null)
            {
                propertyDetail = Settings.PropertyDetailSearch;
            }
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                 propertyDetail = Settings.PropertyDetail_Agent;
            }
            var propertyId = propertyDetail?.PropertyId;
            var listingId = propertyDetail?.ListingId;

            // Buyers may select agents without a property. Every other role must have a property
            // id.
            if (propertyId == null && Settings.ActivityByRoleModel?.ActivityByRole != Roles.BUYER)
            {
                Utility.NullblePropertyMsg();
                return;
            }
            var btn = sender as Button;
            var item = engageAgentViewModel.AgentList.FirstOrDefault(x => x.Id.Equals(btn.ClassId));
            // An item whose IsEnabled is true cannot be toggled here.
            if (item.IsEnabled)
            {
                return;
            }
            (item).IsSelected = !(item).IsSelected;
            if ((item).IsSelected)
            {
                // A newly selected agent gets an assign button only while no agent is assigned.
                if (engageAgentViewModel.AgentList.Count(x => x.IsSelectedAssign) == 0)
                {
                     (item).IsVisibleAssignBtn = true;
                }
            }
            else
            {
                // The filter tests the tapped item's assign flag, so buttons come back only when
                // the assigned agent itself is deselected. This line must run before that flag is
                // cleared below.
                engageAgentViewModel.AgentList.Where(x => x.IsSelected && item.IsSelectedAssign).All(x => (x.IsVisibleAssignBtn = true));
                (item).IsVisibleAssignBtn = false;
                (item).IsSelectedAssign = false;
            }
            // The badge shows how many agents are currently selected.
            engageAgentViewModel.BadgeCount = engageAgentViewModel.AgentList.Count(x => x.IsSelected == true);
            engageAgentViewModel.IsSubmitEnabled = true;
            if (engageAgentViewModel.AgentList.Where(x => x.IsSelected || x.IsVisibleAssignBtn).Count() == 0)
            {
                engageAgentViewModel.IsSubmitEnabled = false;
            }
        }

        async void Handle_Tapped_Calendar(object sender, EventArgs e)
        {
            var img = sender as Image;
            // The image's ClassId is passed through as the first argument of the calendar page.
            Application.Current.MainPage.Navigation.PushAsync(new CommonCalendarPage(img.ClassId, Roles.AGENT));
        }
    }
}
