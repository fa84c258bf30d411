/*
 * Collects the email addresses and mobile numbers that will receive an open house invitation, then
 * builds the event and submits it. It is built from a parent recipients view model, which supplies
 * the open house details, the eflyer flag and the preselected contacts; those contacts go through
 * the same add path as a typed email. Each add command validates the input and replaces the whole
 * bound list with a copied and extended one, growing its display height as it goes. Review opens a
 * preview page once at least one recipient exists, and submit checks that the start time is still
 * in the future before saving the invitees through the listing service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;

namespace RenneZo.Mobile
{
    public class OpenHouseAdditionalRecipientsViewModel : BaseViewModel
    {
        #region Fields

        string _emailAddress;
        string _mobileNumber;
        bool _isMailDataAvailable;
        bool _isMobileDataAvailable;
        bool _isEflyerEnable;
        int _emailListHeight;
        int _mobileListHeight;
        ObservableCollection<string> _emailList;
        ObservableCollection<string> _mobileList;

        /// <summary>
        /// Parent view model, kept for the open house details (OpenHouseModel) and read again at
        /// submit time.
        /// </summary>
        OpenHouseRecipientsViewModel _recipientsViewModel;

        #endregion

        #region Service
        IListingServices ListingServices
        {
            get
            {
                return Xamarin.Forms.DependencyService.Get<IListingServices>();
            }
        }
        #endregion

        #region Constructor
        public OpenHouseAdditionalRecipientsViewModel(OpenHouseRecipientsViewModel recipientsViewModel)
        {
            _recipientsViewModel = recipientsViewModel;
            IsMailDataAvailable = false;
            IsMobileDataAvailable = false;
            // Copied once at construction; later changes on the parent are not reflected here.
            IsEflyerEnable = _recipientsViewModel.IsEFlyerEnable;
            EmailListHeight = 0;
            MobileListHeight = 0;
            EmailListSource = new ObservableCollection<string>();
            MobileListSource = new ObservableCollection<string>();
            AddEmail = new Xamarin.Forms.Command(TapOnEmailButton);
            AddMobile = new Xamarin.Forms.Command(TapOnMobileButton);
            ReviewInvitations = new Xamarin.Forms.Command(TapOnReviewInvitationsButton);
            SubmitInvitations = new Xamarin.Forms.Command(TapOnSubmitInvitationButton);
            // Must run after the collections and commands are created, because it reuses
            // TapOnEmailButton, which reads EmailListSource.
            SetupList();
        }

        private void SetupList()
        {
            var list = _recipientsViewModel.ListItems;
            for (int i = 0; i < list.Count; i++)
            {
                // Each selected contact with an email goes through the typed email path, so an
                // invalid or repeated address shows the same alert and is skipped.
                if (list[i] != null && list[i].IsSelected && !string.IsNullOrEmpty(list[i].Email))
                {
                    EmailAddress = list[i].Email;
                    TapOnEmailButton(null);
                }
            }
        }

        #endregion

        #region Properties

        public ICommand AddEmail { get; private set; }
        public ICommand AddMobile { get; private set; }
        public ICommand ReviewInvitations { get; private set; }
        public ICommand SubmitInvitations { get; private set; }

        public OpenHouseRecipientsViewModel OpenHouseRecipients
        {
            get
            {
                return _recipientsViewModel;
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
                OnPropertyChanged(nameof(EmailAddress));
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
                OnPropertyChanged(nameof(MobileNumber));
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
                OnPropertyChanged(nameof(IsMailDataAvailable));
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
                OnPropertyChanged(nameof(IsMobileDataAvailable));
            }
        }

        public bool IsEflyerEnable
        {
            get
            {
                return _isEflyerEnable;
            }
            set
            {
                _isEflyerEnable = value;
                OnPropertyChanged(nameof(IsEflyerEnable));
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
                OnPropertyChanged(nameof(EmailListHeight));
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
                OnPropertyChanged(nameof(MobileListHeight));
            }
        }

        public ObservableCollection<string> EmailListSource
        {
            get
            {
                return _emailList;
            }
            set
            {
                _emailList = value;
                OnPropertyChanged(nameof(EmailListSource));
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
                OnPropertyChanged(nameof(MobileListSource));
            }
        }
        public string PropertyAddress
        {
            get
            {
                // Joined with spaces only, so a missing part leaves a double space.
                return OpenHouseRecipients.OpenHouseModel.Address + " " +
                        OpenHouseRecipients.OpenHouseModel.City + " " +
                        OpenHouseRecipients.OpenHouseModel.State + " " +
                        OpenHouseRecipients.OpenHouseModel.ZipCode;
            }
        }

        #endregion

        #region Command Methods

        void TapOnEmailButton(object obj)
        {
            // Works on a copy so the bound collection can be swapped in one assignment at the end.
            List<string> emailList = new List<string>();
            emailList.AddRange(EmailListSource);
            if (string.IsNullOrWhiteSpace(EmailAddress))
            {
                DisplayAlertWithoutTitle(string.Format(LocalizationResources.validateField, LocalizationResources.emailAddress));
                return;
            }
            else if (!Utility.IsValidEmail(EmailAddress))
            {
                DisplayAlertWithoutTitle(LocalizationResources.invalidEmail);
                return;
            }

            if (!string.IsNullOrWhiteSpace(EmailAddress) && Utility.IsValidEmail(EmailAddress))
            {
                // The duplicate check is an exact, case-sensitive match on the text as entered,
                // made before trimming.
                if (emailList.Any(x => x.Equals(EmailAddress)))
                {
                    DisplayAlertWithoutTitle("Email Address Already Added");
                    return;
                }

                EmailAddress = EmailAddress.Trim();
                // Each accepted address adds 20 to the list height: three emails give 60.
                EmailListHeight = EmailListHeight + 20;
                IsMailDataAvailable = true;
                emailList.Add(EmailAddress);
                // The entry field is cleared for the next address.
                EmailAddress = string.Empty;
                EmailListSource = new ObservableCollection<string>(emailList);
            }
        }


        void TapOnMobileButton(object obj)
        {
            List<string> mobileList = new List<string>();
            mobileList.AddRange(MobileListSource);
            // Unlike emails, numbers are not checked for duplicates; an accepted number is stored
            // in ###-###-#### form, with each entry adding 20 to the list height.
            if (!string.IsNullOrWhiteSpace(MobileNumber) && Utility.IsValidMobileNumber(MobileNumber))
            {
                MobileListHeight = MobileListHeight + 20;
                IsMobileDataAvailable = true;
                var mobileNo = Utility.FormatPhoneNumber(MobileNumber, "###-###-####");
                mobileList.Add(mobileNo);
                MobileNumber = string.Empty;
                MobileListSource = new ObservableCollection<string>(mobileList);
            }
            else
            {
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert(LocalizationResources.invalidMobile, "", LocalizationResources.ok);
            }
        }

        void TapOnReviewInvitationsButton(object obj)
        {
            // At least one email or mobile recipient is needed before the review page opens.
            if (EmailListSource.Count == 0 && MobileListSource.Count == 0)
            {
                DisplayAlert(LocalizationResources.validateEmailRecipient);
            }
            else
            {
                Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new OpenHouseReviewInvitationsPage(this));
            }
        }

        async void TapOnSubmitInvitationButton(object obj)
        {
            if (!Utility.IsInternetAvailable()) { return; }
            var model = OpenHouseRecipients.OpenHouseModel;

            var Event = new Events();
            // The start time is compared with the device's local clock; a past start stops the
            // submit.
            if ((model.FromTime) < DateTime.Now)
            {
                DisplayAlert("Please select future Date and Time");
                return;
            }
            else
            {
                Event.AddressDetails = new Address();
                Event.Description = model.AdditionalMessage;
                Event.EventDate = model.FromTime;
                // Times are sent as text in "h:mm tt" form, upper-cased, for example "2:30 PM".
                Event.EventEndTime = model.ToTime.ToString("h:mm tt").ToUpper();
                Event.EventStartTime = model.FromTime.ToString("h:mm tt").ToUpper();
                var address = new Address();
                address.City = model.City;
                address.StreetAddress = model.Address;
                address.ZipCode5 = model.ZipCode;
                address.StateProvince = model.State;
                Event.AddressDetails = address;
                Event.MailRecipients = EmailListSource.ToList();
                Event.Subject = model.Subject;
                Event.TextRecipients = MobileListSource.ToList();
                Event.Type = LocalizationResources.openHouse;
                Event.UserId = Settings.LoggedInUserId;
                Event.PartitionKey = Settings.LoggedInUserId;
                Event.ActivityByRole = Settings.ActivityByRoleModel?.ActivityByRole.ToString();
                // A user acting as agent submits under the role model's property and listing;
                // anyone else uses the ids in Configuration, matching the rule used for invoices.
                if (Settings.ActivityByRoleModel?.ActivityByRole == RenneZo.Models.Roles.AGENT)
                {
                    Event.PropertyId = Settings.ActivityByRoleModel.PropertyId;
                    Event.ListingId = Settings.ActivityByRoleModel.ListingId;
                }
                else
                {
                    Event.PropertyId = Configuration.PropertyId;
                    Event.ListingId = Configuration.ListingId;
                }

                Event.TimeZone = Xamarin.Forms.DependencyService.Get<ICommonUtils>().CurrentTimeZone();
                // The parent's IsSelected flag is sent with the event; a true result shows the
                // success page and false shows the failure page, both with this view model.
                if (await ListingServices.SaveOpenHouseInvitees(Event, OpenHouseRecipients.OpenHouseModel.IsSelected))
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.openHouseSubmitMsg, LocalizationResources.openHouseSubmitDesc, true, false, null, false, this));
                }
                else
                {
                    Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false, false, null, false, this));
                }
            }
        }

        #endregion
    }
}
