/*
 * Collects e-mail and mobile recipients for an event invitation. On construction it seeds the
 * e-mail list from the previous step's ticked contacts by running each one through the add-email
 * handler. Each add copies the current list, appends the new entry and assigns a new collection.
 * Each add also grows a height used for the list view by a fixed 20 per row. The review command
 * needs at least one entry across both lists and passes this view model to the review page.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Third step of adding a calendar event: the ticked contacts' e-mails plus typed e-mails and
    /// mobiles. Review leads to the invitation summary.
    /// </summary>
    public class AddEventAdditionalRecipientsViewModel : BaseViewModel
    {
        #region Fields
        string _emailAddress;
        string _mobileNumber;
        bool _isMailDataAvailable;
        bool _isMobileDataAvailable;
        int _emailListHeight;
        int _mobileListHeight;
        ObservableCollection<string> _emailList;
        ObservableCollection<string> _mobileList;
        #endregion

        public ICommand AddEmail { get; private set; }
        public ICommand AddMobile { get; private set; }
        public ICommand ReviewInvitations { get; private set; }

        /// <summary>
        /// Kept to read the previous step's contacts and its page title.
        /// </summary>
        public AddEventRecipientsViewModel AddEventRecipientsViewModel { get; private set; }

        public AddEventAdditionalRecipientsViewModel(AddEventRecipientsViewModel addEventRecipientsViewModel)
        {
            AddEventRecipientsViewModel = addEventRecipientsViewModel;
            // Both lists start empty and hidden with zero height, before SetupList adds to them.
            IsMailDataAvailable = false;
            IsMobileDataAvailable = false;
            EmailListHeight = 0;
            MobileListHeight = 0;
            EmailListSource = new ObservableCollection<string>();
            MobileListSource = new ObservableCollection<string>();
            AddEmail = new Command(TapOnEmailButton);
            AddMobile = new Command(TapOnMobileButton);
            ReviewInvitations = new Command(TapOnReviewInvitationsButton);
            // Must run after the collections and commands are set, because it calls the e-mail
            // handler.
            SetupList();
        }

        /// <summary>
        /// Ticked contacts with an e-mail go through the same checks as a typed address.
        /// </summary>
        private void SetupList()
        {
            var list = AddEventRecipientsViewModel?.ListItems;
            if (list == null)
            {
                return;
            }
            // Skips null entries, unticked contacts and contacts without an e-mail.
            foreach (var item in list.Where(x => x != null && x.IsSelected && !string.IsNullOrEmpty(x.Email)))
            {
                // Goes through the EmailAddress property. An invalid or duplicate contact address
                // raises the same alert as a typed one and is left out, and a rejected address
                // stays in the entry field.
                EmailAddress = item.Email;
                TapOnEmailButton(null);
            }
        }

        #region Command Methods
        /// <summary>
        /// Adds the typed address after presence, format and duplicate checks; each entry adds 20
        /// to the list height.
        /// </summary>
        void TapOnEmailButton(object obj)
        {
            if (string.IsNullOrWhiteSpace(EmailAddress))
            {
                DisplayAlertWithoutTitle(string.Format(LocalizationResources.validateField, LocalizationResources.emailAddress));
                return;
            }
            // Validation and the stored entry both use the trimmed text.
            if (!Utility.IsValidEmail(EmailAddress.Trim()))
            {
                DisplayAlertWithoutTitle(LocalizationResources.invalidEmail);
                return;
            }
            var emailList = new List<string>(EmailListSource);
            // The comparison is exact and case-sensitive, so addresses that differ only in letter
            // case count as different.
            if (emailList.Any(x => x.Equals(EmailAddress.Trim())))
            {
                DisplayAlertWithoutTitle("Email Address Already Added");
                return;
            }
            emailList.Add(EmailAddress.Trim());
            // Three accepted e-mails give a height of 60.
            EmailListHeight = EmailListHeight + 20;
            IsMailDataAvailable = true;
            EmailAddress = string.Empty;
            // A new collection is assigned instead of adding in place, so the setter's change
            // notification rebinds the list.
            EmailListSource = new ObservableCollection<string>(emailList);
        }

        /// <summary>
        /// Accepted numbers are stored as ###-###-####.
        /// </summary>
        void TapOnMobileButton(object obj)
        {
            // Empty and badly formed numbers get the same invalid-mobile alert, shown through
            // MainPage directly.
            if (string.IsNullOrWhiteSpace(MobileNumber) || !Utility.IsValidMobileNumber(MobileNumber))
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.invalidMobile, "", LocalizationResources.ok);
                return;
            }
            var mobileList = new List<string>(MobileListSource);
            mobileList.Add(Utility.FormatPhoneNumber(MobileNumber, "###-###-####"));
            // Grows like the e-mail list, by 20 per entry.
            MobileListHeight = MobileListHeight + 20;
            IsMobileDataAvailable = true;
            MobileNumber = string.Empty;
            MobileListSource = new ObservableCollection<string>(mobileList);
        }

        /// <summary>
        /// At least one recipient is needed, counted across both lists.
        /// </summary>
        void TapOnReviewInvitationsButton(object obj)
        {
            // Either list alone is enough to continue.
            if (EmailListSource.Count == 0 && MobileListSource.Count == 0)
            {
                DisplayAlert(LocalizationResources.emailRecipientAlert);
                return;
            }
            // The review page gets this view model, and through AddEventRecipientsViewModel it
            // reaches the previous step.
            Application.Current.MainPage.Navigation.PushAsync(new AddEventReviewInvitationPage(this));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Null when there is no previous step.
        /// </summary>
        public string PageTitle => AddEventRecipientsViewModel?.PageTitle;

        /// <summary>
        /// Same sizing as the other steps: 160 on tablets, otherwise a third of the screen width
        /// less 45.
        /// </summary>
        public double ButtonSize => (Device.Idiom == TargetIdiom.Tablet) ? 160 : ((ScreenSize.ScreenWidth / 3) - 45);
        public double ButtonCornerRadius => ButtonSize / 2;

        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                _emailAddress = value;
                OnPropertyChanged(nameof(EmailAddress));
            }
        }

        public string MobileNumber
        {
            get { return _mobileNumber; }
            set
            {
                _mobileNumber = value;
                OnPropertyChanged(nameof(MobileNumber));
            }
        }

        public bool IsMailDataAvailable
        {
            get { return _isMailDataAvailable; }
            set
            {
                _isMailDataAvailable = value;
                OnPropertyChanged(nameof(IsMailDataAvailable));
            }
        }

        public bool IsMobileDataAvailable
        {
            get { return _isMobileDataAvailable; }
            set
            {
                _isMobileDataAvailable = value;
                OnPropertyChanged(nameof(IsMobileDataAvailable));
            }
        }

        public int EmailListHeight
        {
            get { return _emailListHeight; }
            set
            {
                _emailListHeight = value;
                OnPropertyChanged(nameof(EmailListHeight));
            }
        }

        public int MobileListHeight
        {
            get { return _mobileListHeight; }
            set
            {
                _mobileListHeight = value;
                OnPropertyChanged(nameof(MobileListHeight));
            }
        }

        public ObservableCollection<string> EmailListSource
        {
            get { return _emailList; }
            set
            {
                _emailList = value;
                OnPropertyChanged(nameof(EmailListSource));
            }
        }

        public ObservableCollection<string> MobileListSource
        {
            get { return _mobileList; }
            set
            {
                _mobileList = value;
                OnPropertyChanged(nameof(MobileListSource));
            }
        }
        #endregion
    }
}
