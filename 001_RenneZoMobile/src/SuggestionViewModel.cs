/*
 * Backs the contact-us screen. The header name, address and picture are set once in the
 * constructor, and the user types a subject into YourName and a message. TapOnSendMailBtn checks
 * both, then sends them through IUtilityService from the logged-in user's email to a fixed support
 * address. On a non-empty reply it clears the form and shows that reply as the success message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Plugin.Permissions;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class SuggestionViewModel : BaseViewModel
    {
        #region Declaration

        #region Private Variables

        /// <summary>
        /// Public fields behind YourName and Message. Writing them directly skips the change
        /// notification the properties raise.
        /// </summary>
        public string _yourName;
        public string _message;
        private string _name;
        private string _address;
        private string _userProfile;
        private string _pageTitle;
        /// <summary>
        /// Resolved through DependencyService on every access.
        /// </summary>
        private IUtilityService UtilityService => DependencyService.Get<IUtilityService>();
        #endregion

        #region Commands
        public ICommand SendMailCommand { get; private set; }
        #endregion
        #endregion

        #region Constructor and commands
        public SuggestionViewModel()
        {
            SendMailCommand = new Command(TapOnSendMailBtn);
            PageTitle = LocalizationResources.contactUs;
            Name = LocalizationResources.contactusUserName;
            Address = Settings.UserAddress;
            UserProfile = "ic_about_as.png";
        }
        #endregion

        #region Properties
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }
        public double ButtonSize
        {
            get
            {
                // Tablets get 60. Phones get a third of the screen width minus 60, e.g. width 360
                // gives 120 - 60 = 60, and ImageBorderRadius is half of that.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 60;
                }
                else
                {
                    return ScreenSize.ScreenWidth / 3 - 60;
                }
            }
        }
        public double ImageBorderRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }
        public string UserProfile
        {
            get
            {
                return _userProfile;
            }
            set
            {
                _userProfile = value;
                OnPropertyChanged(nameof(UserProfile));
            }
        }
        public string YourName
        {
            get { return _yourName; }
            set
            {
                _yourName = value;
                OnPropertyChanged(nameof(YourName));
            }
        }
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        #endregion

        #region Methods
        private async void TapOnSendMailBtn(object obj)
        {
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            // YourName is sent as the email subject, which is why its empty-field message names
            // the subject. Checks stop at the first empty field.
            if (string.IsNullOrEmpty(YourName))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.subject.ToLower()));
                return;
            }
            if (string.IsNullOrEmpty(Message))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.message.ToLower()));
                return;
            }
            string result = string.Empty;
            var req = new EmailRequest();
            req.Subject = YourName;
            req.MailBody = Message;
            req.ToEmailAddresses = new List<string> { "info@support.example" };
            // Null when no logged-in user details or contact are loaded; the request is sent
            // either way.
            req.FromEmailAddress = Settings.LoggedInUserDetails?.Contact?.Email;
            result = await UtilityService.SendEmail(req);
            // A non-empty reply counts as success and its text becomes the alert body. The form is
            // cleared before the alert, so it is already empty when the alert appears.
            if (!string.IsNullOrEmpty(result))
            {
                ClearData();
                await Application.Current.MainPage.DisplayAlert(LocalizationResources.success, result, LocalizationResources.ok);
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(LocalizationResources.error, LocalizationResources.FailureMessageDesc, LocalizationResources.ok);
            }
        }
        /// <summary>
        /// Display alert
        /// </summary>
        /// <param name="alert"></param>
        private void DisplayAlert(string alert)
        {
            // Not awaited, so the alert appears while the caller returns straight away, always
            // under the error title.
            Application.Current.MainPage.DisplayAlert(LocalizationResources.error, alert, LocalizationResources.ok);
        }

        /// <summary>
        /// Resets to empty strings rather than null. The send checks reject either, so a cleared
        /// form cannot be resent untouched.
        /// </summary>
        public void ClearData()
        {
            YourName = string.Empty;
            Message = string.Empty;
        }
        #endregion
    }
}
