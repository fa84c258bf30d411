/*
 * Displays a page whose bindings resolve against the recipients view model passed to the
 * constructor, with a seller sliding panel as its menu. Its two lists have their selection cleared
 * as soon as a row is picked, so a tapped row does not stay selected.
 */
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    /// <summary>
    /// OpenHouseReviewInvitationsPage.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenHouseReviewInvitationsPage : CustomPage
    {
        OpenHouseAdditionalRecipientsViewModel _recipientsViewModel;

        /// <summary>
        /// OpenHouseReviewInvitationsPage.
        /// </summary>
        /// <param name="recipientsViewModel">OpenHouseAdditionalRecipientsViewModel.</param>
        public OpenHouseReviewInvitationsPage(OpenHouseAdditionalRecipientsViewModel recipientsViewModel)
        {
            InitializeComponent();

            // The empty title applies to the back button of pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            _recipientsViewModel = recipientsViewModel;
            this.BindingContext = _recipientsViewModel;
            this.SlideMenu = new SellerSlidingPanel();

            listMail.ItemSelected += (sender, e) =>
            {
                // Resetting SelectedItem to null raises ItemSelected again, and this null check
                // makes that second call do nothing.
                if (listMail.SelectedItem != null)
                    listMail.SelectedItem = null;

            };
            listMobile.ItemSelected += (sender, e) =>
            {
                if (listMobile.SelectedItem != null)
                    listMobile.SelectedItem = null;

            };
        }


    }
}
