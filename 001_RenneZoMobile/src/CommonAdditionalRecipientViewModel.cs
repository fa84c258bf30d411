/*
 * Builds the list of people to invite and sends them in one request. The email, mobile, first-name
 * and last-name fields are bound entry fields. TapOnEmailButton validates them, appends an
 * InviteModel row to EmailListSource and clears them. The constructor reuses that same routine to
 * prefill rows from the CommonInviteViewModel it is given. TapOnMobileButton keeps a separate list
 * of formatted numbers. On submit, every email row becomes an invitee in a MeltaVanInviteDTO sent
 * through IInviteOthers. Any referral codes that come back are shown on
 * InvitationConfirmationPage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class CommonAdditionalRecipientViewModel : BaseViewModel
    {
        #region Private Variables

        /// <summary>
        /// Parent invite screen. It provides the prefill lists, and its SelectedRole is stamped on
        /// every row added here, so it must be non-null whenever an email is added.
        /// </summary>
        CommonInviteViewModel _viewModel;
        private string _emailAddress;
        private string _mobileNumber;
        private string _notes;
        private string _name;
        private bool _isMailDataAvailable;
        private bool _isMobileDataAvailable;
        /// <summary>
        /// Bound list heights in layout units. They grow by 40 per email row and 20 per mobile
        /// entry, and nothing in this class ever lowers them.
        /// </summary>
        private int _emailListHeight;
        private int _mobileListHeight;
        private ObservableCollection<string> _mobileList;
        private ObservableCollection<InviteModel> _emailList;
        private string _pageTitle;
        private string _lastname;
        private InviteModel _inviteModel;
        #endregion

        #region Public Commands

        public ICommand BackCommand
        {
            private set;
            get;

        }
        public ICommand AddMoreInvitee
        {
            private set;
            get;

        }
        public ICommand AddEmail
        {
            private set;
            get;

        }

        public ICommand AddMobile
        {
            private set;
            get;

        }

        public ICommand SubmitInvitations
        {
            private set;
            get;

        }

        #endregion

        #region DI
        string roles = string.Empty;
        /// <summary>
        /// Resolved once, when the instance is created, before the constructor body runs.
        /// </summary>
        private IInviteOthers inviteOthers = DependencyService.Get<IInviteOthers>();

        #endregion

        #region Constructor

        public CommonAdditionalRecipientViewModel(CommonInviteViewModel viewModel, InviteModel inviteModel)
        {
            _viewModel = viewModel;
            _inviteModel = inviteModel;

            PageTitle = LocalizationResources.invite;
            IsMailDataAvailable = false;
            IsMobileDataAvailable = false;
            EmailListHeight = 0;
            MobileListHeight = 0;

            // Both collections must exist before SetupList runs: TapOnEmailButton copies
            // EmailListSource with AddRange, which throws on null.
            EmailListSource = new ObservableCollection<InviteModel>();
            MobileListSource = new ObservableCollection<string>();
            AddMoreInvitee = new Command(TapOnAddMoreinvitee);
            AddEmail = new Command(TapOnEmailButton);
            AddMobile = new Command(TapOnMobileButton);
            SubmitInvitations = new Command(TapOnSubmitInvitationsButton);
            BackCommand = new Command(TapOnbackBtn);
            // Prefill happens in two passes, each appending rows: first the selected list items,
            // then SelectedInviteOtherData. Each pass stages the fields and calls
            // TapOnEmailButton(null). An invalid address shows the invalid-email alert during
            // construction and adds nothing.
            SetupList();
            if (viewModel != null && viewModel.SelectedInviteOtherData != null && viewModel.SelectedInviteOtherData.Count > 0)
            {
                foreach (var item in viewModel.SelectedInviteOtherData)
                {
                    // Entries without an email are skipped, because a row is keyed by its email.
                    if (!string.IsNullOrEmpty(item.EmailAddress))
                    {
                        EmailAddress = item.EmailAddress;
                        MobileNumber = item.MobileNumber;
                        Name = item.Name;
                        // Only this pass copies LastName. SetupList rows take whatever the
                        // LastName field holds: null before the first successful add, empty
                        // afterwards.
                        LastName = item.LastName;

                        TapOnEmailButton(null);
                    }
                }
            }

        }

        /// <summary>
        /// Both "add more" and back return to CommonInvitePage. Rows gathered here are not sent
        /// back.
        /// </summary>
        private void TapOnAddMoreinvitee(object obj)
        {
            Utility.GoToPage(typeof(CommonInvitePage));
        }

        private void TapOnbackBtn(object obj)
        {
            Utility.GoToPage(typeof(CommonInvitePage));
        }
        #endregion

        #region Private Function

        private void SetupList()
        {
            if (_viewModel != null)
            {
                var lists = _viewModel.ListItems;

                for (int i = 0; i < lists.Count; i++)
                {
                    // Only non-null items that are marked selected and carry an email are turned
                    // into rows.
                    if (lists[i] != null && lists[i].IsSelected && !string.IsNullOrEmpty(lists[i].Email))
                    {
                        EmailAddress = lists[i].Email;
                        MobileNumber = lists[i].MobileNumber;
                        Name = lists[i].Name;
                        TapOnEmailButton(null);
                    }
                }
            }

        }
        #endregion

        #region Public Properties

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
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
                OnPropertyChanged("EmailAddress");
            }
        }

        public string MobileNumber
        {
            get
            {
                return _mobileNumber;
            }

            set
            {
                _mobileNumber = value;
                OnPropertyChanged("MobileNumber");
            }
        }


        public bool IsMailDataAvailable
        {
            get
            {
                return _isMailDataAvailable;
            }

            set
            {
                _isMailDataAvailable = value;
                OnPropertyChanged("IsMailDataAvailable");
            }

        }

        public bool IsMobileDataAvailable
        {
            get
            {
                return _isMobileDataAvailable;
            }

            set
            {
                _isMobileDataAvailable = value;
                OnPropertyChanged("IsMobileDataAvailable");
            }
        }

        public int EmailListHeight
        {
            get
            {
                return _emailListHeight;
            }

            set
            {
                _emailListHeight = value;
                OnPropertyChanged("EmailListHeight");
            }
        }


        public int MobileListHeight
        {
            get
            {
                return _mobileListHeight;
            }

            set
            {
                _mobileListHeight = value;
                OnPropertyChanged("MobileListHeight");
            }
        }

        public string Notes
        {
            get
            {
                return _notes;
            }

            set
            {
                _notes = value;
                OnPropertyChanged("Notes");
            }
        }

        public ObservableCollection<InviteModel> EmailListSource
        {
            get
            {
                return _emailList;
            }

            set
            {
                _emailList = value;
                OnPropertyChanged("EmailListSource");
            }
        }

        public ObservableCollection<string> MobileListSource
        {
            get
            {
                return _mobileList;
            }

            set
            {
                _mobileList = value;
                OnPropertyChanged("MobileListSource");
            }
        }


        /// <summary>
        /// Tablets get a fixed 160. Phones get a third of the screen width minus 45; for example,
        /// width 375 gives 125 - 45 = 80.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 160;
                return (ScreenSize.ScreenWidth / 3) - 45;
            }
        }

        public double ButtonCornerRadius
        {
            // Half the size rounds the button into a circle; for example, size 80 gives radius 40.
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
                OnPropertyChanged("Name");
            }
        }

        public string LastName
        {
            get
            {
                return _lastname;
            }
            set
            {
                _lastname = value;
                OnPropertyChanged("LastName");
            }
        }

        #endregion
        #region Command Functions

        /// <summary>
        /// Copies the current rows into a new list, appends the staged entry, then assigns a fresh
        /// ObservableCollection. The assignment goes through the setter, which raises
        /// EmailListSource and refreshes the bound list. No duplicate check is made, so entering
        /// the same address twice adds two rows.
        /// </summary>
        private void TapOnEmailButton(object obj)
        {

            List<InviteModel> listData = new List<InviteModel>();
            listData.AddRange(EmailListSource);
            // Validation runs on the untrimmed text; trimming happens only after the address is
            // accepted.
            if (!string.IsNullOrWhiteSpace(EmailAddress) && Utility.IsValidEmail(EmailAddress))
            {
                EmailAddress=EmailAddress.Trim();
                EmailListHeight += 40;
                IsMailDataAvailable = true;
                // RolesValue keeps the raw role string used at submit time; Roles is the localized
                // display text built from it.
                listData.Add(new InviteModel { EmailAddress = EmailAddress, RolesValue = _viewModel.SelectedRole, Roles = string.Format(LocalizationResources.inviteesTo, _viewModel.SelectedRole), MobileNumber = MobileNumber, Name = Name,LastName=LastName });
                // Clearing all four fields readies the form for the next invitee and stops a
                // following call from re-adding the same data.
                EmailAddress = string.Empty;
                MobileNumber = string.Empty;
                Name = string.Empty;
                LastName = string.Empty;
                EmailListSource = new ObservableCollection<InviteModel>(listData);
            }
            else
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.invalidEmail, "", LocalizationResources.ok);
            }

        }

        /// <summary>
        /// Same copy-append-replace pattern as the email list. The stored value is the number
        /// formatted to the ###-###-#### pattern, and only MobileNumber is cleared.
        /// </summary>
        private void TapOnMobileButton(object obj)
        {
            List<string> listData = new List<string>();
            listData.AddRange(MobileListSource);
            if (!string.IsNullOrWhiteSpace(MobileNumber) && Utility.IsValidMobileNumber(MobileNumber))
            {
                MobileListHeight += 20;
                IsMobileDataAvailable = true;
                string mobileNumberX = Utility.FormatPhoneNumber(MobileNumber, "###-###-####"); ;
                listData.Add(mobileNumberX);
                MobileNumber = string.Empty;
                MobileListSource = new ObservableCollection<string>(listData);
            }
            else
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.invalidMobile, "", LocalizationResources.ok);
            }
        }

        /// <summary>
        /// Sends the email rows only; MobileListSource is not part of the request. With no email
        /// rows it alerts and stops before any network call.
        /// </summary>
        async private void TapOnSubmitInvitationsButton(object obj)
        {
            if (EmailListSource.Count == 0)
            {
                DisplayAlert(LocalizationResources.validateEmailRecipient);
                return;
            }

            // Invite other API call

            var inviteOtherData = new List<MeltaVanInvite>();

            MeltaVanInviteDTO dto = new MeltaVanInviteDTO();
            // Null-conditional access leaves the invitor email and names null when the user
            // details or contact are absent.
            dto.InvitorEmail = Settings.LoggedInUserDetails?.Contact?.Email;
            dto.InvitorUserId = Settings.LoggedInUserId;
            dto.InvitorFirstName = Settings.LoggedInUserDetails?.FirstName;
            dto.InvitorLastName = Settings.LoggedInUserDetails?.LastName;

            foreach (var item in EmailListSource)
            {
                var inviteOther = new MeltaVanInvite();
                var contact = new Contact();

                contact.Email = item.EmailAddress;
                // Only the digits of the row's mobile number are sent.
                contact.Phone = Utility.GetDigits(item.MobileNumber);

                inviteOther.InvitedContact = contact;
                List<InviteeStatusDetail> Status = new List<InviteeStatusDetail>();



                inviteOther.InvitedFirstName = item.Name;
                inviteOther.InvitedLastName = item.LastName;
                // The inviter role is always HOMEOWNER here; the invitee's roles come from the
                // row's RolesValue below.
                inviteOther.InviterRole = Roles.HOMEOWNER.ToString();
                inviteOther.PropertyId = Configuration.PropertyId;
                inviteOther.ListingId = Configuration.ListingId;

                // Builds one status entry per comma-separated role. For example, "A,B" gives two
                // entries, "A" and "B". Parts are not trimmed, so "A, B" yields " B". A null
                // RolesValue yields no entries.
                foreach (var role in item.RolesValue?.Split(',') ?? new string[0])
                {
                    var status = new InviteeStatusDetail();

                    status.Role = role;
                    status.Status = "ReInvite";
                    status.StatusDate = DateTime.UtcNow;
                    Status.Add(status);
                }

                inviteOther.InvitedDateTime = DateTime.UtcNow;
                inviteOther.InvitedFirstName = item.Name;
                inviteOther.InvitedLastName = item.LastName;
                inviteOther.InvitorUserId = Settings.LoggedInUserId;
                inviteOther.IsDeleted = false;
                inviteOther.InviteeStatusDetails = Status;

                inviteOtherData.Add(inviteOther);
            }

            dto.Invitees = inviteOtherData;
            // The service returns the referral codes as a single string. A null or empty result
            // ends the method without navigating or alerting.
            var referralCode = await inviteOthers.SendMeltaVanInvite(dto);

            if (!string.IsNullOrEmpty(referralCode))
            {
                List<string> codeList = new List<string>();

                if (!string.IsNullOrEmpty(referralCode))
                {
                    // Strips double quotes, then splits on commas; for example, "\"X1,X2\""
                    // becomes the codes X1 and X2.
                    var orgString = referralCode.Replace("\"", "");
                    codeList = orgString.Split(',').ToList();
                }
                else
                {
                    codeList.Add(string.Empty);
                }

                // Passes this view model to the confirmation page along with the codes.
                await Application.Current.MainPage.Navigation.PushAsync(new InvitationConfirmationPage(codeList, this, true, ""));
            }
        }
        #endregion
    }

}
