/*
 * Runs a two-step password reset. While IsPassword is false, the reset command validates the email
 * and asks IUserIdentityService for a code. A non-empty reply switches to the second step, which
 * locks the email field and changes the description text. While IsPassword is true, the same
 * command goes to TapOnVerification, which checks the code and new password in a fixed order and
 * calls ResetPassword with the email kept from step one. A reply of exactly "Success" shows a
 * confirmation and pops the page, and the back command pops without changing anything.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        private bool _isPassword;
        private bool _isEmailEnable;
        private string _emailAddress;
        private string _newPassword;
        private string _confPassword;
        private string _verificationCode;
        public ICommand ResetPasswordCommand { private set; get; }
        public ICommand BackCommand { private set; get; }

        /// <summary>
        /// Resolved once, when the view model is created, and shared by both steps.
        /// </summary>
        IUserIdentityService UserIdentityService = DependencyService.Get<IUserIdentityService>();

        public ForgotPasswordViewModel()
        {
            ResetPasswordCommand = new Command(TapOnResetPassword);
            BackCommand = new Command(TapOnBackPassword);
            // Starts in the email step with the email field enabled.
            IsEmailEnable = true;
            IsPassword = false;
        }

        private async void TapOnResetPassword(object obj)
        {
            if (!IsPassword)
            {

                // An empty email and a malformed email each stop here with their own alert, before
                // any network call is made.
                if (string.IsNullOrEmpty(EmailAddress))
                {
                    DisplayAlert(string.Format(
                        AppResources.LocalizationResources.validateField,
                    AppResources.LocalizationResources.emailAddress));
                    return;
                }
                else if (!Utility.IsValidEmail(EmailAddress))
                {
                    DisplayAlert(AppResources.LocalizationResources.emailValidation);
                    return;
                }
                try
                {
                    UserDialogs.Instance.ShowLoading();
                    string response = await UserIdentityService.Forgotpassword(EmailAddress);
                    // HideLoading is also called in the catch block, because an exception from the
                    // await skips this line.
                    UserDialogs.Instance.HideLoading();
                    // Any non-empty reply counts as success and is shown to the user as it
                    // arrives. An empty or null reply keeps the email step and shows the not-found
                    // message.
                    if (response != null && !string.IsNullOrEmpty(response))
                    {
                        IsEmailEnable = false;
                        IsPassword = true;
                        DisplayAlertWithoutTitle(response);
                    }
                    else
                    {
                        DisplayAlertWithoutTitle("User with the specified email address does not exist.");
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                    UserDialogs.Instance.HideLoading();
                }
            }
            else
            {
                await TapOnVerification();
            }
        }

        private async System.Threading.Tasks.Task TapOnVerification()
        {
            // IsMatch is unanchored, so each pattern only checks that at least one matching
            // character appears somewhere in the password, not that the whole password matches.
            Regex regexItem = new Regex("[0-9]+");
            Regex regexItemU = new Regex("[A-Z]+");
            Regex regexItemL = new Regex("[a-z]+");
            Regex regexItem2 = new Regex("[!@#$%^&*()_+=\\[{\\]};:<>|./?,-]");

            // The checks run in this order and stop at the first failure: code, new password,
            // confirmation present, length of at least 6, a special character, a digit, a
            // lowercase letter, then an exact match. For example, "abc123" stops at the
            // special-character rule, while "abc12!" passes every rule.
            if (string.IsNullOrEmpty(VerificationCode))
            {
                DisplayAlert(string.Format(
                    AppResources.LocalizationResources.validateField,
                AppResources.LocalizationResources.verificationCode.ToLower()));
                return;
            }
            else if (string.IsNullOrEmpty(NewPassword))
            {
                DisplayAlert(string.Format(
                    AppResources.LocalizationResources.validateField,
                AppResources.LocalizationResources.newPassword.ToLower()));
                return;
            }
            else if (string.IsNullOrEmpty(ConfirmPassword))
            {
                DisplayAlert(string.Format(
                    AppResources.LocalizationResources.validateField,
                AppResources.LocalizationResources.confPassword.ToLower()));
                return;
            }
            else if (NewPassword.Length < 6)
            {
                DisplayAlert(AppResources.LocalizationResources.passContainLength);
                return;
            }
            else if (!regexItem2.IsMatch(NewPassword))
            {
                DisplayAlert(AppResources.LocalizationResources.passContainSpecial);
                return;
            }
            else if (!regexItem.IsMatch(NewPassword))
            {
                DisplayAlert(AppResources.LocalizationResources.passContainNumeric);
                return;
            }
            else if (!regexItemL.IsMatch(NewPassword))
            {
                DisplayAlert(AppResources.LocalizationResources.passContainlower);
                return;
            }
            else if (!ConfirmPassword.Equals(NewPassword))
            {
                DisplayAlert(AppResources.LocalizationResources.confirmpasswordvalidation);
                return;
            }
            try
            {
                UserDialogs.Instance.ShowLoading();
                string response = await UserIdentityService.ResetPassword(EmailAddress, NewPassword, VerificationCode);
                UserDialogs.Instance.HideLoading();
                // Only the exact string "Success" counts as success. Any other reply, including a
                // message from the server, shows the generic failure text and leaves the form as
                // filled in.
                if (response != null && response == "Success")
                {
                    // The alert task is awaited before PopAsync, so the pop waits for that task to
                    // complete.
                    await DisplayAlertWithoutTitle("Password Reset Successfully");
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                {
                    DisplayAlertWithoutTitle(AppResources.LocalizationResources.FailureMsgResetPwd);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
        }
        private void TapOnBackPassword(object obj)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }

        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }
            set
            {
                _emailAddress = value;
                OnPropertyChanged(nameof(EmailAddress));
            }
        }

        public string NewPassword
        {
            get
            {
                return _newPassword;
            }
            set
            {
                _newPassword = value;
                OnPropertyChanged(nameof(NewPassword));
            }
        }

        public string ConfirmPassword
        {
            get
            {
                return _confPassword;
            }
            set
            {
                _confPassword = value;
                OnPropertyChanged(nameof(ConfirmPassword));
            }
        }

        public string VerificationCode
        {
            get
            {
                return _verificationCode;
            }
            set
            {
                _verificationCode = value;
                OnPropertyChanged(nameof(VerificationCode));
            }
        }

        public bool IsPassword
        {
            get
            {
                return _isPassword;
            }
            set
            {
                _isPassword = value;
                OnPropertyChanged(nameof(IsPassword));
                // ForgotPasswordDesc is computed from IsPassword, so its change is raised here as
                // well; otherwise the bound description would keep the previous step's text.
                OnPropertyChanged(nameof(ForgotPasswordDesc));
            }
        }
        public bool IsEmailEnable
        {
            get
            {
                return _isEmailEnable;
            }
            set
            {
                _isEmailEnable = value;
                OnPropertyChanged(nameof(IsEmailEnable));
            }
        }
        public string ForgotPasswordDesc
        {
            get
            {
                return !IsPassword ? AppResources.LocalizationResources.enterEmailBelow :
                          AppResources.LocalizationResources.resetPasswordInfo;
            }
        }
    }
}
