/*
 * Signs the user in from the log-in form. Validation runs first, then a connection check, then the
 * identity call, then a profile load with the id from the reply. Only when that profile comes back
 * and Settings.IsLoggedIn reads true does it store or clear the saved credentials, reload CDN data
 * and navigate. The "save username" tick (IsSelected) decides whether the credentials are kept,
 * and it also drives the CheckedStatus image.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Log-in screen. A successful log-in stores the token, then the profile row that makes
    /// Settings.IsLoggedIn true. isPopupBack means the page was opened by a "please log in" alert
    /// and returns to that page afterwards.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        private string _userName;
        private string _passWord;
        private bool _isSelected;
        private readonly bool _isPopupBack;

        public ICommand LoginCommand { private set; get; }
        public ICommand BackCommand { private set; get; }
        public ICommand SignUpCommand { private set; get; }

        /// <summary>
        /// Resolved once, when the view model is built. UserService on the next line is looked up
        /// again on every access.
        /// </summary>
        IUserIdentityService UserIdentityService = DependencyService.Get<IUserIdentityService>();
        IUserService UserService => DependencyService.Get<IUserService>();

        public LoginViewModel(bool isPopupBack = false)
        {
            _isPopupBack = isPopupBack;
            LoginCommand = new Command(TapOnLoginBtn);
            BackCommand = new Command(TapOnBackBtn);
            SignUpCommand = new Command(TapOnSignUpBtn);
            // A saved user name (the "save username" tick) prefills the form.
            UserName = Settings.UserName;
            PassWord = Settings.Password;
            IsSelected = !string.IsNullOrEmpty(Settings.UserName);
        }

        /// <summary>
        /// This is an async void command handler. The validation returns sit outside the try, so
        /// only the service and navigation steps are covered by the catch.
        /// </summary>
        private async void TapOnLoginBtn(object obj)
        {
            // The user name is checked first, so when both fields are empty only the user-name
            // alert appears.
            if (string.IsNullOrEmpty(UserName))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.username.ToLower()));
                return;
            }
            if (string.IsNullOrEmpty(PassWord))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.password.ToLower()));
                return;
            }
            // With no connection this method returns without showing an alert of its own.
            if (!Utility.IsInternetAvailable())
                return;
            try
            {
                UserDialogs.Instance.ShowLoading();
                // The user name is trimmed but the password is sent exactly as typed.
                LoginResponse response = await UserIdentityService.UserLogin(new Credentials { UserName = UserName.Trim(), Password = PassWord });
                // The token id is the profile id; loading the profile stores the row that
                // Settings.IsLoggedIn reads.
                UserProfileRequest profile = null;
                if (response != null && !string.IsNullOrEmpty(response.auth_token))
                {
                    profile = await UserService.GetUserProfile(response.id);
                }
                UserDialogs.Instance.HideLoading();
                // A null reply, an empty token, a null profile and a profile that leaves the
                // logged-in state false all end in this one alert. The spinner is already hidden
                // by then.
                if (profile == null || !Settings.IsLoggedIn)
                {
                    DisplayAlert(LocalizationResources.invalidLogin);
                    return;
                }
                // Credentials are written only after a successful sign-in. With the tick off, both
                // are cleared to empty strings.
                Settings.UserName = IsSelected ? UserName : string.Empty;
                Settings.Password = IsSelected ? PassWord : string.Empty;
                Utility.ReloadCDNData();
                if (_isPopupBack)
                {
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                {
                    // A new root shows the pre-registration page in its logged-in state.
                    Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
                }
            }
            catch (Exception ex)
            {
                // Any exception from the calls above is logged and the spinner hidden, but no
                // alert is shown, so the form stays as it was.
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
        }

        private void TapOnBackBtn(object obj)
        {
            // The pop is not awaited.
            Application.Current.MainPage.Navigation.PopAsync();
        }

        private void TapOnSignUpBtn(object obj)
        {
            Application.Current.MainPage.Navigation.PushAsync(new NewUserPage("newuser"));
        }

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; OnPropertyChanged(nameof(UserName)); }
        }

        public string PassWord
        {
            get { return _passWord; }
            set { _passWord = value; OnPropertyChanged(nameof(PassWord)); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                // CheckedStatus is computed from IsSelected, so its change is raised here as well;
                // otherwise the tick image would not refresh.
                OnPropertyChanged(nameof(CheckedStatus));
            }
        }

        /// <summary>
        /// The "save username" tick image.
        /// </summary>
        public ImageSource CheckedStatus
        {
            get { return IsSelected ? "checkbox_selected.png" : "checkbox.png"; }
        }
    }
}
