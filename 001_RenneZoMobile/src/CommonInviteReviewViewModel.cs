/*
 * Shows the collected invitees for review and sends them as one invitation request. The email list
 * comes from the CommonAdditionalRecipientViewModel given to the constructor, so both view models
 * refer to the same collection, and the list height is sized from its count at that moment.
 * Tapping submit builds a DTO with the logged-in user as the inviter and one entry per listed
 * invitee. It sends the DTO through the IInviteOthers service and shows an alert with the server
 * reply when that reply does not read as true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using static RenneZo.Mobile.StaticData;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class CommonInviteReviewViewModel : BaseViewModel
    {
        #region Instance Variables
        private CommonAdditionalRecipientViewModel _viewModel;
        private string _pageTitle;
        private string _emailAddress;
        private string _mobileNumber;
        private ObservableCollection<InviteModel> _emailList;
        private int _emailListHeight;
        #endregion

        #region Commands        
        public ICommand SubmitInvitations { get; set; }
        /// <summary>
        /// Resolved through the Xamarin.Forms DependencyService as a global instance when the
        /// object is created, before the constructor body runs.
        /// </summary>
        IInviteOthers inviteOthers = DependencyService.Get<IInviteOthers>(DependencyFetchTarget.GlobalInstance);

        #endregion
        #region Constructor
        public CommonInviteReviewViewModel(CommonAdditionalRecipientViewModel viewModel)
        {
            _viewModel = viewModel;
            PageTitle = LocalizationResources.invite;
            //adds command 
            SubmitInvitations = new Command(TapOnSubmitInvitation);
            EmailListSource = _viewModel.EmailListSource;
            // Each row gets 40 units, so three invitees give a height of 120. The height is
            // computed only here, so rows added to the shared list later do not change it.
            EmailListHeight = EmailListSource.Count * 40;
        }
        #endregion

        #region TapEvents
        private async void TapOnSubmitInvitation(object obj)
        {
            var invitedata = new MeltaVanInviteDTO();
            // The null-conditional reads leave the inviter fields null, instead of throwing, when
            // no user details are stored.
            invitedata.InvitorEmail = Settings.LoggedInUserDetails?.Contact?.Email;
            invitedata.InvitorUserId = Settings.LoggedInUserId;
            invitedata.InvitorFirstName = Settings.LoggedInUserDetails?.FirstName;
            invitedata.InvitorLastName = Settings.LoggedInUserDetails?.LastName;
          
            var Tolist = new List<MeltaVanInvite>();
            // Only the first and last name of each listed invitee are copied into the request.
            foreach (var item in EmailListSource)
            {
                var to = new MeltaVanInvite();
                to.InvitedFirstName = item.Name;
                to.InvitedLastName = item.LastName;
                Tolist.Add(to);
            }
            invitedata.Invitees = Tolist;
           var result= await inviteOthers.SendMeltaVanInvite(invitedata);
            if (!string.IsNullOrEmpty(result))
            {
                // Double quotes are stripped and the text lowercased before the check, so a
                // JSON-quoted "True" passes. An empty or null reply also skips the alert, and any
                // other text is shown as the alert message.
                if (!result.Replace("\"", "").ToLower().Contains("true"))
                {
                    Application.Current.MainPage.DisplayAlert(LocalizationResources.UserNameExists, result, LocalizationResources.ok);
                    return;
                }
            }
        }
        
        #endregion
        #region Proeprties
        public int EmailListHeight
        {
            get => _emailListHeight;
            set
            {
                _emailListHeight = value;
                OnPropertyChanged("EmailListHeight");
            }
        }


        public string EmailAddress
        {
            get => _emailAddress;
            set
            {
                _emailAddress = value;
                OnPropertyChanged("EmailAddress");
            }
        }
        public string MobileNumber
        {
            get => _mobileNumber;
            set
            {
                _mobileNumber = value;
                OnPropertyChanged("MobileNumber");
            }
        }

        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 160;
            
				return ScreenSize.ScreenWidth / 3 - 45;
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }


        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }
        public ObservableCollection<InviteModel> EmailListSource
        {
            get => _emailList;
            set
            {
                _emailList = value;
                OnPropertyChanged("EmailListSource");
            }
        }
        #endregion
      
    }
}
