/*
 * Collects e-flyer recipient addresses one at a time, lets the user review them on a separate
 * page, then sends the flyer to them through the pre-listing service. The add command checks the
 * typed EmailAddress, appends it to a rebuilt EmailListSource and grows EmailListHeight by 20 per
 * entry. The review command pushes a page that receives this same view model, so review and submit
 * work on one shared list. Submit packs the configured property id, the flyer id from the
 * constructor and the list into one request. A non-empty reply shows a confirmation and moves to
 * the cart page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using CarouselView.FormsPlugin.Abstractions;
using Plugin.Messaging;
using Acr.UserDialogs;
using Newtonsoft.Json;


namespace RenneZo.Mobile
{
    public class EFlyerAdditionalRecipientViewModel : BaseViewModel
    {
        #region Private Variables

        //variables
        private string _emailAddress;
        private string _pageTitle;
        private bool _isMailDataAvailable;
        private int _emailListHeight;
        private ObservableCollection<string> _emailList;
        /// <summary>
        /// Identifies the flyer being sent; set once in the constructor and read only by the submit
        /// handler.
        /// </summary>
        public string _eFlyerId;
        #endregion

        #region Constructor

        public EFlyerAdditionalRecipientViewModel(string EFlyerId)
        {
            PageTitle = LocalizationResources.Eflyer;
            IsMailDataAvailable = false;
            EmailListHeight = 0;
            EmailListSource = new ObservableCollection<string>();



            _eFlyerId = EFlyerId;

            AddEmail = new Command(TapOnEmailButton);
            ReviewInvitations = new Command(TapOnReviewInvitationsButton);
            SubmitInvitations = new Command(TapOnSubmitInvitations);
        }
        #endregion

        #region public Property

        public ICommand AddEmail { get; private set; }
        public ICommand ReviewInvitations { get; private set; }
        public ICommand SubmitInvitations { get; private set; }

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                SetProperty(ref _pageTitle, value);
            }
        }

        /// <summary>
        /// Tablets get a fixed 160; other devices get a third of the screen width minus 45, so a
        /// 360-wide screen gives 75.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                return (ScreenSize.ScreenWidth / 3 - 45);
            }
        }
        /// <summary>
        /// Half of ButtonSize, so 37.5 for the 360-wide example.
        /// </summary>
        public double ButtonCornerRadius { get { return (ButtonSize / 2); } }
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                _emailAddress = value;
                OnPropertyChanged("EmailAddress");
            }
        }

        public bool IsMailDataAvailable
        {
            get { return _isMailDataAvailable; }
            set
            {
                _isMailDataAvailable = value;
                OnPropertyChanged("IsMailDataAvailable");
            }
        }

        public int EmailListHeight
        {
            get { return _emailListHeight; }
            set
            {
                _emailListHeight = value;
                OnPropertyChanged("EmailListHeight");
            }
        }

        public ObservableCollection<string> EmailListSource
        {
            get { return _emailList; }
            set
            {
                _emailList = value;
                OnPropertyChanged("EmailListSource");
            }
        }
        #endregion

        #region Private method

        /// <summary>
        /// Resolved again on each access; when no platform implementation is registered, the mock
        /// service is used instead.
        /// </summary>
        private IPreListingServices PreListingServices
        {
            get
            {
                return DependencyService.Get<IPreListingServices>() ?? new MockPreListingServices();
            }
        }



        /// <summary>
        /// The whole collection is replaced rather than added to in place, so EmailListSource
        /// raises its own change notice. Duplicate addresses are not filtered out. Blank or invalid
        /// input shows an alert and leaves the list and height unchanged.
        /// </summary>
        private void TapOnEmailButton(object obj)
        {
            List<string> lstEmails = new List<string>();
            lstEmails.AddRange(EmailListSource);
            if (!string.IsNullOrWhiteSpace(EmailAddress) && Utility.IsValidEmail(EmailAddress))
            {
                // Validation runs on the untrimmed text, and the trimmed value is what gets
                // stored.
                EmailAddress = EmailAddress.Trim();
                EmailListHeight += 20;
                IsMailDataAvailable = true;
                lstEmails.Add(EmailAddress);
                // Clears the entry field so the next address can be typed.
                EmailAddress = string.Empty;
                EmailListSource = new ObservableCollection<string>(lstEmails);
            }
            else
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.invalidEmail, "", LocalizationResources.ok);
            }
        }

        /// <summary>
        /// Navigation is blocked with an alert while the list is empty.
        /// </summary>
        private void TapOnReviewInvitationsButton(object obj)
        {
            if (EmailListSource.Count == 0)
            {
                this.DisplayAlert(LocalizationResources.validateEmailRecipient);
                return;
            }
            Application.Current.MainPage.Navigation.PushAsync(new EflyerReviewInvitationPage(this));
        }

        /// <summary>
        /// Returns without sending when IsInternetAvailable reports false.
        /// </summary>
        private async void TapOnSubmitInvitations(object obj)
        {

            if (!Utility.IsInternetAvailable())
                return;
            EFlyerInputParams inputParams = new EFlyerInputParams();
            inputParams.PropertyId = Configuration.PropertyId;
            inputParams.EFlyerId = _eFlyerId;
            inputParams.ToEmailAddress = EmailListSource.ToList<string>();

            var result = await PreListingServices.SendEmailEFlyer(inputParams);
            // Hides any loading dialog once the service call has returned, on both success and
            // failure.
            UserDialogs.Instance.HideLoading();
            // A null or empty reply counts as failure; any other text counts as sent.
            if (result != "" && result != null)
            {

                await Application.Current.MainPage.DisplayAlert(LocalizationResources.invitationSent, "", LocalizationResources.ok);
                Utility.GoToPage(typeof(EFlyerCartPage));

            }
            else
            {
                this.DisplayAlert(LocalizationResources.FailureMessageDesc);
            }


        }
        #endregion
    }
}
