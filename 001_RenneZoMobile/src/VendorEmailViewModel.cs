/*
 * Sends an email composed of a subject and a message from the signed-in user. The constructor
 * keeps the object that opened the page. When SendEmailCommand runs, TapOnEmailBtn checks the
 * connection and both fields. It builds an EmailRequest only when that object is a
 * VendorRequestsDetailViewModel, addressed to its Email.Mail. The text returned by
 * IUtilityService.SendEmail decides between a success alert, which also clears the form, and a
 * generic failure alert.
 */
using RenneZo.Mobile.AppResources;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class VendorEmailViewModel : BaseViewModel
    {
        public string _subject;
        public string _message;
        private object _classType;

        public ICommand SendEmailCommand { get; private set; }

        private IUtilityService UserProfileService => DependencyService.Get<IUtilityService>();
        private IOffersService OffersService => DependencyService.Get<IOffersService>();
        public VendorEmailViewModel(object classType)
        {
            _classType = classType;
            SendEmailCommand = new Command(TapOnEmailBtn);
        }

        private async void TapOnEmailBtn(object obj)
        {
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            // Subject is checked before Message, so only the first missing field is reported.
            if (string.IsNullOrEmpty(Subject))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.subject.ToLower()));
                return;
            }
            else if (string.IsNullOrEmpty(Message))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.message.ToLower()));
                return;
            }
            var msg = string.Empty;

            // For any other object type no request is built and msg stays empty, so the failure
            // alert below is shown.
            if (_classType is VendorRequestsDetailViewModel)
            {
                EmailRequest request = new EmailRequest();
                request.Subject = Subject;
                request.MailBody = Message;
                var classDetails = _classType as VendorRequestsDetailViewModel;
                // The list holds one address; a null Email on the request page puts null into it.
                request.ToEmailAddresses = new List<string> { classDetails?.Email?.Mail };
                request.FromEmailAddress = Settings.LoggedInUserDetails?.Contact?.Email;
                msg = await UserProfileService.SendEmail(request);
            }

            // An empty or null reply from SendEmail counts as failure, and the entered text is
            // kept.
            if (!string.IsNullOrEmpty(msg))
            {
                ClearData();
                await Application.Current.MainPage.DisplayAlert(        
                    LocalizationResources.success,
                    msg,
                    LocalizationResources.ok);
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(
                    LocalizationResources.error,
                    LocalizationResources.FailureMessageDesc,
                    LocalizationResources.ok);
            }
        }

        /// <summary>
        /// Validation alerts are not awaited, so the caller returns while the dialog is still
        /// showing.
        /// </summary>
        private void DisplayAlert(string alert)
        {
            Application.Current.MainPage.DisplayAlert(
                LocalizationResources.error,
                alert,
                LocalizationResources.ok);
        }

        /// <summary>
        /// Clearing goes through the properties, so the change notifications also empty any fields
        /// bound to them.
        /// </summary>
        public void ClearData()
        {
            Subject = string.Empty;
            Message = string.Empty;
        }
        #region Public Properties
        public string Subject
        {
            get => _subject;
            set
            {
                _subject = value;
                OnPropertyChanged(nameof(Subject));
            }
        }
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }
        #endregion
    }
}
