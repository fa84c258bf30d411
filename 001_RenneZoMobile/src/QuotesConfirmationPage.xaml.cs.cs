/*
 * Shows a confirmation page with no back button or navigation bar, bound to a view model built
 * from the given email and amount.
 */
using RenneZo.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuotesConfirmationPage : CustomPage
    {
        private QuotesConfirmationViewModel viewModel;

        public QuotesConfirmationPage(string email, string amount)
        {
            InitializeComponent();
            // These settings take effect only when the page is hosted in a NavigationPage.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            viewModel = new QuotesConfirmationViewModel(email, amount);

            BindingContext = viewModel;
        }
    }
}
