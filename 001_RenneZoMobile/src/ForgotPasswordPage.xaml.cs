/*
 * Sets up a password-recovery page with its navigation bar hidden and binds its XAML to a fresh
 * view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : CustomPage
    {
        public ForgotPasswordPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Each new page gets its own view model, so entered state does not carry over between
            // visits.
            var forgotPasswordViewModel = new ForgotPasswordViewModel();
            BindingContext = forgotPasswordViewModel;
        }
    }
}
