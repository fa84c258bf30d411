/*
 * Collects the extra email and mobile recipients for an invitation, starting from the contacts
 * picked in an InviteOthersRecipientsViewModel, and sends them through the IInviteOthers service.
 * The constructor copies the notes, builds empty recipient lists and then feeds each selected
 * contact's email through the same add-email handler the page's button uses. The add handlers
 * validate the typed text, append it to a fresh copy of the list and grow a list height by 20 per
 * entry. Review opens a page that gets this view model, and submit posts both lists with the
 * logged-in user's ids, then opens a confirmation page or shows the server's reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class InviteOthersAdditionalRecipientsViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Source of the notes and of the contact list whose selected entries are added as email
        /// recipients at construction.
        /// </summary>
        InviteOthersRecipientsViewModel _viewModel;
        /// <summary>
        /// Resolved through DependencyService when the object is built, before the constructor body
        /// runs.
        /// </summary>
        IInviteOthers InviteOthers = DependencyService.Get<IInviteOthers>();
        string _emailAddress;
        string _mobileNumber;
        string _notes;
        bool _isMailDataAvailable;
        bool _isMobileDataAvailable;
        /// <summary>
        /// Height for the email list view, kept at 20 per added address; for example three
        /// addresses give 60.
        /// </summary>
        int _emailListHeight;
        int _mobileListHeight;
        System.Collections.ObjectModel.ObservableCollection<string> _emailList;
        System.Collections.ObjectModel.ObservableCollection<string> _mobileList;
        string _pageTitle;

        #endregion

        #region Commands

        public ICommand AddEmail { get; private set; }
        public ICommand AddMobile { get; private set; }
        public ICommand ReviewInvitations { get; private set; }

        public ICommand SubmitInvitations { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The lists and commands are set before SetupList runs, because SetupList calls
        /// TapOnEmailButton, which copies EmailListSource and would fail on a null list.
        /// </summary>
        public InviteOthersAdditionalRecipientsViewModel(InviteOthersRecipientsViewModel viewModel)
        {
            _viewModel = viewModel;
            PageTitle = AppResources.LocalizationResources.inviteUsers;
            IsMailDataAvailable = false;
            IsMobileDataAvailable = false;
            Notes = viewModel.Notes;
            EmailListHeight = 0;
            MobileListHeight = 0;
            EmailListSource = new System.Collections.ObjectModel.ObservableCollection<string>();
            MobileListSource = new System.Collections.ObjectModel.ObservableCollection<string>();
            AddEmail = new Command(TapOnEmailButton);
            AddMobile = new Command(TapOnMobileButton);
            ReviewInvitations = new Command(TapOnReviewInvitationsButton);
            SubmitInvitations = new Command(TapOnSubmitInvitationButton);
            SetupList();
        }

        /// <summary>
        /// Uses EmailAddress as a scratch input: each selected contact with a non-empty email is
        /// put there and passed through TapOnEmailButton, so invalid addresses raise the same alert
        /// a typed one would. _viewModel.ListItems must not be null here.
        /// </summary>
        void SetupList()
        {
            if (_viewModel != null)
            {
                List<ContactListItemValue> values = _viewModel.ListItems;

                for (int i = 0; i < values.Count; i++)
                {

                    if (values[i] != null)
                    {
                        if (values[i].IsSelected && !string.IsNullOrEmpty(values[i].Email))
                        {
                            EmailAddress = values[i].Email;
                            TapOnEmailButton(null);
                        }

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

        public System.Collections.ObjectModel.ObservableCollection<string> EmailListSource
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

        public System.Collections.ObjectModel.ObservableCollection<string> MobileListSource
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
        /// 160 on tablets, otherwise a third of the screen width minus 45; for a width of 375 this
        /// gives 125 - 45 = 80.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                else
                {
                    return (ScreenSize.ScreenWidth / 3) - 45;
                }
            }
        }

        /// <summary>
        /// Half of ButtonSize, for example 40 when the size is 80.
        /// </summary>
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The current items are copied into a new list and a new ObservableCollection is assigned,
        /// so the EmailListSource setter raises a change for the whole list.
        /// </summary>
        void TapOnEmailButton(object obj)
        {
            List<string> itemSource = new List<string>();
            itemSource.AddRange(EmailListSource);
            // Validation runs on the untrimmed text; surrounding spaces are only removed after it
            // passes.
            if (!string.IsNullOrWhiteSpace(EmailAddress) && Utility.IsValidEmail(EmailAddress))
            {
                EmailAddress = EmailAddress.Trim();
                EmailListHeight = EmailListHeight + 20;
                IsMailDataAvailable = true;
                itemSource.Add(EmailAddress);
                // Clearing the entry lets the next address be typed; SetupList also relies on this
                // between contacts.
                EmailAddress = string.Empty;
                EmailListSource = new System.Collections.ObjectModel.ObservableCollection<string>(itemSource);
            }
            else
            {
                // Anything blank or rejected by Utility.IsValidEmail only shows this alert and
                // leaves the list unchanged.
                Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.invalidEmail, "", AppResources.LocalizationResources.ok);
            }

        }

        /// <summary>
        /// Works like TapOnEmailButton, but the stored text is the number reformatted with the
        /// ###-###-#### pattern and it is not trimmed.
        /// </summary>
        void TapOnMobileButton(object obj)
        {
            List<string> itemSource = new List<string>();
            itemSource.AddRange(MobileListSource);
            if (!string.IsNullOrWhiteSpace(MobileNumber) && Utility.IsValidMobileNumber(MobileNumber))
            {
                MobileListHeight = MobileListHeight + 20;
                IsMobileDataAvailable = true;
                string number = Utility.FormatPhoneNumber(MobileNumber, "###-###-####");
                itemSource.Add(number);
                MobileNumber = string.Empty;
                MobileListSource = new System.Collections.ObjectModel.ObservableCollection<string>(itemSource);
            }
            else
            {
                Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.invalidMobile, "", AppResources.LocalizationResources.ok);
            }
        }

        /// <summary>
        /// At least one email or mobile recipient is needed; the review page receives this view
        /// model so it can show the lists and use its commands.
        /// </summary>
        void TapOnReviewInvitationsButton(object obj)
        {
            if (EmailListSource.Count == 0 && MobileListSource.Count == 0)
            {
                DisplayAlert(AppResources.LocalizationResources.validateEmailRecipient);
            }
            else
            {
                Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new InviteOthersReviewInvitationPage(this));
            }
        }

        /// <summary>
        /// The whole send runs only when Utility.IsInternetAvailable returns true, and any
        /// exception from building or sending the request is logged.
        /// </summary>
        async void TapOnSubmitInvitationButton(object obj)
        {
            try
            {
                if (Utility.IsInternetAvailable())
                {
                    // The logged-in user id fills userId, ownerId, partitionKey and activityById;
                    // activityByRole is null when no ActivityByRoleModel is stored.
                    var inviteType = new InviteOthers
                    {
                        mailRecipients = EmailListSource?.ToList(),
                        textRecipients = MobileListSource?.ToList(),
                        userId = Settings.LoggedInUserId,
                        ownerId = Settings.LoggedInUserId,
                        inviteDescription = Notes,
                        partitionKey = Settings.LoggedInUserId,
                        activityById = Settings.LoggedInUserId,
                        activityByRole = Settings.ActivityByRoleModel?.ActivityByRole.ToString()
                    };
                    string response = await InviteOthers.SendInvitation(inviteType);
                    if (!string.IsNullOrEmpty(response))
                    {
                        // Quotes are stripped and the text lowercased before looking for "true",
                        // so a reply such as "\"True\"" counts as success.
                        if (response.Replace("\"", "").ToLower().Contains("true"))
                        {
                            // The confirmation page receives only the email recipients, plus this
                            // view model.
                            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new InvitationConfirmationPage(EmailListSource.ToList(), this, true, ""));
                        }
                        else
                        {
                            // Any other non-empty reply is shown as the alert message under the
                            // UserNameExists title; an empty reply shows nothing.
                            Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.UserNameExists, response, AppResources.LocalizationResources.ok);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Extensions.LogException(ex);
            }


        }

        #endregion
    }
}
