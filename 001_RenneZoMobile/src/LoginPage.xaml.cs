/*
 * Login screen that sets app-wide bar-height resources for the current platform, then builds its
 * LoginViewModel and binds it. Tap handlers clear the typed credentials before going to password
 * recovery, and toggle a remember-me flag that copies or wipes the saved credentials in Settings.
 */
using Plugin.Messaging;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : CustomPage
    {
        LoginViewModel viewModel;

        public LoginPage(bool IsPopupBack = false)
        {
            // Done before InitializeComponent so these resources already exist when the page's
            // XAML loads. On iOS, IPhoneXTop is used when positive, otherwise 20.
            Application.Current.Resources["StatusBarHeight"] = Device.RuntimePlatform == "Android" ? new GridLength(0) : new GridLength(ScreenSize.IPhoneXTop > 0 ? ScreenSize.IPhoneXTop : 20);
            Application.Current.Resources["NavigationBarHeight"] = Device.RuntimePlatform == "Android" ? new GridLength(50) : new GridLength(44);
            // Android gives 70; iOS with IPhoneXTop 44 gives 114, and without it gives 90.
            Application.Current.Resources["LoggedinNavigationStatusBarHeight"] = Device.RuntimePlatform == "Android" ? 70 : ScreenSize.IPhoneXTop > 0 ? ScreenSize.IPhoneXTop + 70 : 90;
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new LoginViewModel(IsPopupBack);
            BindingContext = viewModel;

        }

        void Handle_Tapped_ForgotPassword(object sender, EventArgs e)
        {
            viewModel.UserName = string.Empty;
            viewModel.PassWord = string.Empty;
            Application.Current.MainPage.Navigation.PushAsync(new ForgotPasswordPage());
        }

        void Handle_Tapped(object sender, PointEventArgs e)
        {
            try
            {
                // Only the values typed at the moment of the tap are saved; later edits are not
                // stored here.
                viewModel.IsSelected = !viewModel.IsSelected;
                Settings.UserName = viewModel.IsSelected ? viewModel.UserName : string.Empty;

                Settings.Password = viewModel.IsSelected ? viewModel.PassWord : string.Empty;
            }
            catch (Exception ex)
            {
                // The flag may already have flipped when a Settings write fails.
                ex.LogException();
            }
        }
    }
}
