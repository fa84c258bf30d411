/*
 * Xamarin.Forms page that binds its XAML to the given recipient view model, hides the navigation
 * bar, attaches a seller sliding menu and clears list selection after each tap.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class EflyerReviewInvitationPage : CustomPage
    {
        #region Properties
        private EFlyerAdditionalRecipientViewModel _eflyerRecipientViewModel;
        #endregion

        #region Constructor and ppl
        public EflyerReviewInvitationPage(EFlyerAdditionalRecipientViewModel eflyerRecipientViewModel)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            _eflyerRecipientViewModel = eflyerRecipientViewModel;
            BindingContext = _eflyerRecipientViewModel;
            SlideMenu = new SellerSlidingPanel();

            listMail.ItemSelected += (sender, e) => {
                // Setting SelectedItem to null raises ItemSelected again; this null check ends
                // that second call, so rows never stay highlighted.
                if (listMail.SelectedItem != null)
                {
                    listMail.SelectedItem = null;
                }
            };
        }
        #endregion
    }
}
