/*
 * Displays a view model supplied by the caller through XAML bindings, on a page with no navigation
 * bar or back button and a seller sliding menu attached. Both the mail and mobile lists drop their
 * selection as soon as a row is picked, so rows act as plain display entries.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Mobile.AppResources;
using SQLite;
namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InviteOthersReviewInvitationPage : CustomPage
    {
        InviteOthersAdditionalRecipientsViewModel _viewModel;
        public InviteOthersReviewInvitationPage(InviteOthersAdditionalRecipientsViewModel viewModel)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            _viewModel = viewModel;
            BindingContext = _viewModel;
            SlideMenu = new SellerSlidingPanel();

            // Clearing SelectedItem raises ItemSelected again with null, and the null check makes
            // that second call do nothing.
            listMail.ItemSelected += (object sender, SelectedItemChangedEventArgs e) => {
                if (listMail.SelectedItem != null)
                {
                    listMail.SelectedItem = null;
                }
            };
            listMobile.ItemSelected += (object sender, SelectedItemChangedEventArgs e) => {
                if (listMobile.SelectedItem != null)
                {
                    listMobile.SelectedItem = null;
                }
            };

        }
    }
}
