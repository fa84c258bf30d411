/*
 * Shows invite recipients for review: the constructor binds the page to a review view model built
 * from the given recipient view model, attaches a sliding slide menu, and makes the mail and
 * mobile lists drop any selection.
 */
using Xamarin.Forms;

using RenneZo.Mobile.AppResources;
using SlideOverKit;

namespace RenneZo.Mobile
{
    public partial class CommonInviteReviewPage : CustomPage
    {
        // Variables.
        private CommonInviteReviewViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:RenneZo.Mobile.CommonInviteReviewPage"/> class.
        /// </summary>
        public CommonInviteReviewPage(CommonAdditionalRecipientViewModel inviteViewModel)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new CommonInviteReviewViewModel(inviteViewModel);
            BindingContext = viewModel;
            SlideMenu = new SellerSlidingPanel();

            // Event Handler
            listMail.ItemSelected += (sender, e) => 
            {
                if (listMail.SelectedItem != null)
                {
                    // Clearing the selection raises ItemSelected again with no item, and the null
                    // check above makes that second call do nothing.
                    listMail.SelectedItem = null;
                }
            };

            listMobile.ItemSelected += (sender, e) =>
            {
                if (listMobile.SelectedItem != null)
                {
                    // Same handling as the mail list, so a tapped mobile row does not stay
                    // selected.
                    listMobile.SelectedItem = null;
                }
            };
        }
    }
}
