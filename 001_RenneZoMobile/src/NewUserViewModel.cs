/*
 * First step of sign-up. The tap handler checks the connection, uses email and phone only while
 * the tick is on, and validates them. It then looks up the invitation whenever a code, email or
 * phone was given, and insists on at least one invitee before moving on. The lookup result, or
 * null when nothing was entered, goes to RegistrationNewPage. The tick state also drives the
 * checkbox image through CheckedStatus.
 */
using System;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// First step of sign-up: an invite code (with the invited email or phone when ticked) is
    /// looked up and its details prefill the registration form. Without a code the form opens
    /// empty.
    /// </summary>
    public class NewUserViewModel : BaseViewModel
    {
        private string _inviteCode;
        private string _emailAddress;
        private string _phoneNumber;
        private bool _isSelected;

        public ICommand NextCommand { private set; get; }
        public ICommand BackCommand { private set; get; }

        IInviteOthers InviteOthersService => DependencyService.Get<IInviteOthers>();

        /// <summary>
        /// navigatedFrom is "newuser" or "starttrial"; the role picked before a trial stays in
        /// Settings.SelectedRole for the registration.
        /// </summary>
        public NewUserViewModel(string navigatedFrom)
        {
            NextCommand = new Command(TapOnNextBtn);
            BackCommand = new Command(TapOnBackBtn);
            // Setting this also raises CheckedStatus. The tick starts off, so email and phone are
            // ignored until it is turned on.
            IsSelected = false;
        }

        /// <summary>
        /// An async void command handler. Only the lookup call is inside a try.
        /// </summary>
        private async void TapOnNextBtn(object obj)
        {
            if (!Utility.IsInternetAvailable())
                return;
            // With the tick off, a typed email or phone is discarded and treated as empty.
            string email = IsSelected ? EmailAddress?.Trim() : string.Empty;
            string phone = IsSelected ? Utility.GetDigits(PhoneNumber) : string.Empty;
            // The email format is checked only when one was given, so an empty email passes.
            if (!string.IsNullOrEmpty(email) && !Utility.IsValidEmail(email))
            {
                DisplayAlert(LocalizationResources.emailValidation);
                return;
            }
            // The length test applies to the value GetDigits returns: 9 characters are rejected,
            // 10 or more pass, and an empty value skips the test.
            if (!string.IsNullOrEmpty(phone) && phone.Length < 10)
            {
                DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.phoneNumber.ToLower()));
                return;
            }
            MeltaVanInviteDTO result = null;
            // InviteCode is tested before trimming, so a code of only spaces still triggers a
            // lookup, with an empty code sent.
            if (!string.IsNullOrEmpty(InviteCode) || !string.IsNullOrEmpty(email) || !string.IsNullOrEmpty(phone))
            {
                try
                {
                    result = await InviteOthersService.GetInvitedDetail(email, InviteCode?.Trim(), phone);
                }
                catch (Exception ex)
                {
                    // A failed lookup is logged and leaves result null, which the next check
                    // reports as an invalid invite code.
                    ex.LogException();
                }
                // A reply with a null or empty Invitees list is rejected the same way as no reply.
                if (result?.Invitees == null || result.Invitees.Count == 0)
                {
                    DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.inviteCode.ToLower()));
                    return;
                }
            }
            // result is null here when no code, email or phone was entered.
            await Application.Current.MainPage.Navigation.PushAsync(new RegistrationNewPage(result));
        }

        private void TapOnBackBtn(object obj)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }

        public string InviteCode
        {
            get { return _inviteCode; }
            set { _inviteCode = value; OnPropertyChanged(nameof(InviteCode)); }
        }

        public string EmailAddress
        {
            get { return _emailAddress; }
            set { _emailAddress = value; OnPropertyChanged(nameof(EmailAddress)); }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; OnPropertyChanged(nameof(PhoneNumber)); }
        }

        /// <summary>
        /// Shows the email and phone fields.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                OnPropertyChanged(nameof(CheckedStatus));
            }
        }

        public ImageSource CheckedStatus
        {
            get { return IsSelected ? "checkbox_selected.png" : "checkbox.png"; }
        }
    }
}
