/*
 * Shows an agent's client list and sends taps on each row to seller, buyer, messaging or calendar
 * screens. Every tap handler first awaits Utility.IsAgentPaymentDone, and when that returns false
 * it opens the payment web page instead. Most handlers find the tapped client by matching the
 * control's ClassId against Id in the view model's ClientsList. The seller and buyer handlers then
 * store the client and a new ActivityByRoleModel in Settings before pushing the next page, so that
 * state lives in Settings rather than in page arguments.
 */
using RenneZo.Mobile.AppResources;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentClientsPage : CustomPage
    {
        /// <summary>
        /// Created once in the constructor; it is both the binding context and the list the tap
        /// handlers search for clients.
        /// </summary>
        AgentClientsViewModel agentClientsViewModel;
        public AgentClientsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            agentClientsViewModel = new AgentClientsViewModel();
            BindingContext = agentClientsViewModel;
            SlideMenu = new SellerSlidingPanel();
            // Clearing SelectedItem removes the row highlight so the same row can be picked again;
            // setting it to null fires ItemSelected once more, and the null check makes that
            // second event do nothing.
            listClients.ItemSelected += async (sender, e) =>
            {
                if (listClients.SelectedItem != null)
                {
                    listClients.SelectedItem = null;
                }
            };
          
        }

        private async void Handle_Tapped_Seller(object sender, EventArgs e)
        {
            var status = await Utility.IsAgentPaymentDone();
            if (status)
            {
                var button = sender as Button;
                // The button's ClassId holds the client's Id; when no client matches, the handler
                // returns before touching Settings.
                var item = agentClientsViewModel.ClientsList.FirstOrDefault(x => x.Id.Equals(button.ClassId));
                if (item == null)
                    return;
                Settings.SeletedAgentDetails = item;
                ActivityByRoleModel objActivityByRoleModel = new ActivityByRoleModel();
                objActivityByRoleModel.ActivityByRole = Models.Roles.AGENT;
                objActivityByRoleModel.SubAgentActivityByRole = Models.Roles.SELLER;
                objActivityByRoleModel.OwnerId = item?.Id;
                objActivityByRoleModel.ActivityById = Settings.LoggedInUserId;
                objActivityByRoleModel.ListingId = item.ListingId;
                objActivityByRoleModel.PropertyId = item.PropertyId;
                // The model is stored here and again after the awaited property lookup, once
                // ListingId and PropertyId have been settled.
                Settings.ActivityByRoleModel = objActivityByRoleModel;
                Settings.SeletedPropertyFilter = null;
                await agentClientsViewModel.GetPropertyByAgentId(item.Id);

                // If the client has either id, both come from the client, even when one of them is
                // empty; only when both are null or empty are they taken from
                // Settings.PropertyDetail_Agent, and both end up null if that is null too.
                if (!string.IsNullOrEmpty(item.ListingId) || !string.IsNullOrEmpty(item.PropertyId))
                {
                    objActivityByRoleModel.ListingId = item.ListingId;
                    objActivityByRoleModel.PropertyId = item.PropertyId;
                }
                else
                {
                    objActivityByRoleModel.ListingId = Settings.PropertyDetail_Agent?.ListingId;
                    objActivityByRoleModel.PropertyId = Settings.PropertyDetail_Agent?.PropertyId;
                }
                Settings.ActivityByRoleModel = objActivityByRoleModel;
                await Application.Current.MainPage.Navigation.PushAsync(new SellerDetailsPage(ParentTab.Sell));
            }
            else
            {
                // The payment page gets the id and role from the ActivityByRoleModel already in
                // Settings, with empty strings for the two middle arguments.
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById,"","",Settings.ActivityByRoleModel.ActivityByRole);
            }
        }
        private async void Handle_Tapped_Buyer(object sender, EventArgs e)
        {
            var status = await Utility.IsAgentPaymentDone();
            if (status)
            {
            var button = sender as Button;
            var item = agentClientsViewModel.ClientsList.FirstOrDefault(x => x.Id.Equals(button.ClassId));
            if (item == null)
                return;
            Settings.SeletedAgentDetails = item;
            // The buyer path sets SubAgentActivityByRole to BUYER and builds the model in one
            // step, with no property lookup.
            Settings.ActivityByRoleModel = new ActivityByRoleModel
            {
                ActivityByRole = Models.Roles.AGENT,
                SubAgentActivityByRole = Models.Roles.BUYER,
                OwnerId = item?.Id,
                ActivityById = Settings.LoggedInUserId,
                ListingId = item.ListingId,
                PropertyId = item.PropertyId

            };
            Settings.SeletedPropertyFilter = null;

            await Application.Current.MainPage.Navigation.PushAsync(new ForSaleMapPage(null, "", ParentTab.None), true);
            }
            else
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById,"","",Settings.ActivityByRoleModel.ActivityByRole);
            }
        }

        private async void Handle_Tapped_Communication(object sender, EventArgs e)
        {
            try
            {
                var status = await Utility.IsAgentPaymentDone();
                if (status)
                {
                    var image = sender as Image;
                    // Unlike the seller and buyer handlers, a missing match does not return early;
                    // it opens a conversation whose MessageList fields are all null. Exceptions
                    // here are caught and logged.
                    var item = agentClientsViewModel.ClientsList.FirstOrDefault(x => x.Id.Equals(image.ClassId));

                    await Utility.GoToUserConvertionPage(new MessageList() { CommunicateWithId = item?.Id, Name = item?.Name, UserRole = item?.UserRole, Image = item?.Image });
                }
                else
                {
                    Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, "","", Settings.ActivityByRoleModel.ActivityByRole);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        private async void Handle_Tapped_Calendar(object sender, EventArgs e)
        {
            try
            {
                var status = await Utility.IsAgentPaymentDone();
                if (status)
                {
                    var image = sender as Image;
                    // ClassId is passed straight through as the id, with the HOMEOWNER role and no
                    // ClientsList lookup. The push is not awaited, so the handler returns as soon
                    // as navigation starts.
                    Application.Current.MainPage.Navigation.PushAsync(new CommonCalendarPage(image.ClassId, Models.Roles.HOMEOWNER));
                }
                else
                {
                    Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, "","", Settings.ActivityByRoleModel.ActivityByRole);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
    }
}
