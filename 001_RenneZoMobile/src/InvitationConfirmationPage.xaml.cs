/*
 * Shows a confirmation page with neither a back button nor a navigation bar, passing the
 * invitation list, class id, sent flag and email to a view model that the page binds to.
 */
using System.Collections.Generic;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class InvitationConfirmationPage : CustomPage
    {
        InvitationConfirmationViewModel viewModel;
        public InvitationConfirmationPage(List<string> invitationList,object classId, bool invitationSend = false, string invitationEmail = "")
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new InvitationConfirmationViewModel(invitationList, classId, invitationSend, invitationEmail);
            // Set after InitializeComponent, so the bindings declared in XAML resolve against this
            // view model.
            this.BindingContext = viewModel;
        }
    }
}
