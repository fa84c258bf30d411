/*
 * Shows an agent's prospects from an AgentProspectsViewModel that supplies ProspectList. Tapping a
 * prospect's message or calendar image first awaits the agent payment check. If it passes, the
 * page opens a conversation or a calendar for the prospect named by the image's ClassId; if not,
 * it opens the payment web page. Exceptions in both handlers are logged, not rethrown.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class AgentProspectsPage : CustomPage
    {
        AgentProspectsViewModel agentProspectsViewModel;

        public AgentProspectsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            agentProspectsViewModel = new AgentProspectsViewModel();
            BindingContext = agentProspectsViewModel;
            this.SlideMenu = new SellerSlidingPanel();
          
            // Clearing the selection stops rows from staying highlighted; the null check stops the
            // handler, which fires again when the selection is cleared, from looping.
            listProspects.ItemSelected += (sender, e) => {
                if (listProspects.SelectedItem != null)
                    listProspects.SelectedItem = null;
            };
        }

        async void Handle_Tapped_Communication(object sender, System.EventArgs e)
        {
            try
            {
                if (await Utility.IsAgentPaymentDone())
                {
                    var clickedImage = sender as Image;
                    // ClassId must hold the prospect's Id. With no match, speciaficValue is null
                    // and every message field is passed as null.
                    var speciaficValue = agentProspectsViewModel.ProspectList.FirstOrDefault(x => x.Id.Equals(clickedImage.ClassId));
                    await Utility.GoToUserConvertionPage(new MessageList { CommunicateWithId = speciaficValue?.Id, Name = speciaficValue?.Name, UserRole = speciaficValue?.UserRole,Image= speciaficValue ?.Image });
                }
                else
                {
                    // Unpaid agents go to the payment page, keyed by the stored activity id and
                    // role.
                    Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, "", "", Settings.ActivityByRoleModel.ActivityByRole);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        async void Handle_Tapped_Calendar(object sender, System.EventArgs e)
        {
            try
            {
                if (await Utility.IsAgentPaymentDone())
                {
                    var clickedImage = sender as Image;
                    // The calendar receives the raw ClassId with the homeowner role.
                    Application.Current.MainPage.Navigation.PushAsync(new CommonCalendarPage(clickedImage.ClassId, Models.Roles.HOMEOWNER));
                }
                else
                {
                    Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, "", "", Settings.ActivityByRoleModel.ActivityByRole);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
