/*
 * Collects one invitee's email, first name, last name and phone number, and validates them when
 * Next is tapped. A valid entry becomes an InviteModel, which is appended to the
 * SelectedInviteOtherData list of the CommonInviteViewModel passed into the constructor. The same
 * parent view model and the new model are then handed to the additional-recipient page, which is
 * pushed onto the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace RenneZo.Mobile
{
    public class CommonInviteInfoViewModel : BaseViewModel
    {
        #region Instance Variables
        private string _pageTitle;
        private string _email;
        private string _firstName;
        private string _lastname;
        private string _phoneNumber;
        private List<string> selectedRole;
        private CommonInviteViewModel _inviteviewModel;
        #endregion
        #region Commands
        public ICommand NextCommand { get; set; }
        #endregion
        #region Constructor
        /// <summary>
        /// The parent view model may be null; in that case the invitee is recorded in no list, but
        /// navigation still happens.
        /// </summary>
        public CommonInviteInfoViewModel(CommonInviteViewModel inviteviewModel)
        {
            PageTitle = LocalizationResources.inviteOthers;
            _inviteviewModel = inviteviewModel;
            NextCommand = new Command(TapOnNextBtn);


        }
        #endregion
        #region TapEvents
        /// <summary>
        /// Checks run in a fixed order, and the first one that fails shows its alert and returns: a
        /// missing email first, then an email that fails the format check, then a phone number that
        /// is present but has too few digits.
        /// </summary>
        void TapOnNextBtn(object obj)
        {
            if (string.IsNullOrEmpty(this.Email))
            {
                DisplayAlert(
                    string.Format(LocalizationResources.validateField,LocalizationResources.email.ToLower()));
                return;
            }
            
            if(!Utility.IsValidEmail(this.Email))
            {
                DisplayAlert(LocalizationResources.emailValidation);
                return;
            }
            // The phone number is optional, so an empty value skips this check; a value with only
            // 9 digits is rejected no matter what separators are typed around them.
            if (!string.IsNullOrEmpty(PhoneNumber) && Utility.GetDigits(PhoneNumber).Length < 10)
            {
                DisplayAlert(
                    string.Format(LocalizationResources.validatevalidField, LocalizationResources.phoneNumber.ToLower()));
                return;
            }
            var model = new InviteModel();
            model.EmailAddress = Email;
            model.Name = Firstname;
            model.LastName = LastName;
            model.MobileNumber = PhoneNumber;
            // Each tap that passes validation appends one more entry to the parent's shared list.
            if (_inviteviewModel != null) _inviteviewModel.SelectedInviteOtherData.Add(model);


            Application.Current.MainPage.Navigation.PushAsync(new CommonAdditionalRecipientPage(_inviteviewModel,model));

        }
        #endregion
        #region Proeprties
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }
        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }
        public string Firstname
        {
            get => _firstName;
            set
            {
                _firstName = value;
                OnPropertyChanged("Firstname");
            }
        }
        public string LastName
        {
            get => _lastname;
            set
            {
                _lastname = value;
                OnPropertyChanged("LastName");
            }
        }
        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                _phoneNumber = value;
                OnPropertyChanged("PhoneNumber");
            }
        }
        #endregion
    }
}
