/*
 * Collects a name, phone, address and message from bound fields and sends them through the utility
 * service when SendMailCommand runs. The page title given to either constructor picks the path. A
 * title equal to the formatted agent-contact offer title sends a ContactUsRequest through
 * SellerToAgentContactUs. Any other title sends a plain EmailRequest from the logged-in user's
 * address. A non-empty service reply counts as success: it clears all four fields and shows the
 * reply, while an empty reply shows the failure text. Phone, Video and Message below are empty
 * view models with nothing beyond BaseViewModel.
 */
using System.Windows.Input;
using Xamarin.Forms;
using RenneZo.Mobile.AppResources;
using static RenneZo.Mobile.AppResources.LocalizationResources;
using RenneZo.Models;

namespace RenneZo.Mobile
{
    public class Email : BaseViewModel
    {
        #region Global Declaration
        public string _yourName;
        public string _contactPhone;
        public string _mail;
        public string _message;
        string _pageTitle;
        object _classType;
        #endregion

        #region Property Initialization
        IUtilityService UtilityService => DependencyService.Get<IUtilityService>();
        public ICommand SendMailCommand { get; private set; }
        #endregion

        #region Constructor
        public Email(string pageTitle, object classType)
        {
            this.SendMailCommand = new Command(TapOnSendMailBtn);
            this._pageTitle = pageTitle;
            this._classType = classType;
        }

        /// <summary>
        /// Same as the two-argument constructor, but it also prefills Mail, which raises a change
        /// notification so a bound recipient field shows the address.
        /// </summary>
        public Email(string pageTitle, string email, object classType)
        {
            this.SendMailCommand = new Command(TapOnSendMailBtn);
            this._pageTitle = pageTitle;
            this._classType = classType;
            this.Mail = email;
        }
        #endregion


        #region Public Properties
        public string YourName
        {
            get => _yourName;
            set
            {
                _yourName = value;
                OnPropertyChanged("YourName");
            }
        }

        public string ContactPhone
        {
            get => _contactPhone;
            set
            {
                _contactPhone = value;
                OnPropertyChanged("ContactPhone");
            }
        }

        public string Mail
        {
            get => _mail;
            set
            {
                _mail = value;
                OnPropertyChanged("Mail");
            }
        }

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        #endregion

        #region Private methods
        private async void TapOnSendMailBtn(object obj)
        {
            // Without a connection the method returns at once: nothing is sent and the fields are
            // kept.
            if (!Utility.IsInternetAvailable()) { return; }
            // YourName is required because it becomes the subject of the plain email, which is why
            // the alert names the subject field; ContactPhone and Mail are not checked here.
            if (string.IsNullOrEmpty(this.YourName))
            {
                this.DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.subject.ToLower()));
                return;
            }
            if (string.IsNullOrEmpty(this.Message))
            {
                this.DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.message.ToLower()));
                return;
            }

            string result = string.Empty;
            // An exact string comparison with the localized title chooses the agent-contact path;
            // any other title, or a null one, falls through to the plain email.
            if (_pageTitle != null && _pageTitle.Equals(string.Format(offerTitle, contactAgent)))
            {
                var model = new ContactUsRequest();
                model.Name = this.YourName;
                // The request carries the logged-in user's id, Mail as the only recipient, and the
                // phone as reduced by Utility.GetDigits.
                model.Id = Settings.LoggedInUserId;
                model.ToEmail = new System.Collections.Generic.List<string>() { this.Mail };
                model.Phone = Utility.GetDigits(this.ContactPhone);
                model.Message = this.Message;
                result = await UtilityService.SellerToAgentContactUs(model);
            }
            else
            {
                var emailRequest = new EmailRequest();
                emailRequest.Subject = this.YourName;
                emailRequest.MailBody = this.Message;
                emailRequest.ToEmailAddresses = new System.Collections.Generic.List<string>() { this.Mail };
                // The sender address is null when no user details or contact are stored, because
                // of the null-conditional chain.
                emailRequest.FromEmailAddress = Settings.LoggedInUserDetails?.Contact?.Email;
                result = await UtilityService.SendEmail(emailRequest);
            }

            // Fields are cleared before the success dialog, so the form is empty once it closes;
            // on failure they stay filled so the user can retry.
            if (!string.IsNullOrEmpty(result))
            {
                this.ClearData();
                await Application.Current.MainPage.DisplayAlert(success, result, ok);
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(error, FailureMessageDesc, ok);
            }
        }

        private void DisplayAlert(string alert)
        {
            Application.Current.MainPage.DisplayAlert(error, alert, LocalizationResources.ok);
        }
        #endregion

        public void ClearData()
        {
            YourName = string.Empty;
            ContactPhone = string.Empty;
            Mail = string.Empty;
            Message = string.Empty;
        }
    }

    public class Phone : BaseViewModel
    {
        public Phone()
        {
        }
    }

    public class Video : BaseViewModel
    {
        public Video()
        {
        }
    }

    public class Message : BaseViewModel
    {
        public Message()
        {
        }
    }
}
