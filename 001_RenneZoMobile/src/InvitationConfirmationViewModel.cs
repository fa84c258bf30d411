/*
 * Backs a confirmation screen that shows either a list of invitations that were sent or a single
 * received invitation with its email address. The constructor picks the mode from the
 * invitationSend flag and fills the matching text, visibility flag and data. Every property setter
 * raises a change notification so bound views refresh. The continue command navigates to the
 * pre-registration page whichever mode is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// This contaion invitation confirmation varibale and logic 
    /// </summary>
    public class InvitationConfirmationViewModel : BaseViewModel
    {
        private ObservableCollection<string> _invitationList;
        private object _classId;
        private bool _isVisibleSendInvitation;
        private bool _isVisibleReceivedInvitation;
        private string _confirmationMessage;
        private string _confirmationDesc;
        private string _confirmImage;
        private string _invitationEmail;
        private string _buttonTitle;

        public ICommand ContinueCommand { get; private set; }

        /// <summary>
        /// In send mode invitationList is enumerated, so it must not be null; invitationEmail is
        /// used only in received mode.
        /// </summary>
        public InvitationConfirmationViewModel(List<string> invitationList, object classId, bool invitationSend, string invitationEmail)
        {
            ContinueCommand = new Command(TapOnContinueBtn);
            // The same image is shown in both modes.
            ConfirmBindImage = "ic_complete_blue.png";
            _classId = classId;
            if (invitationSend)
            {
                ButtonTitle = AppResources.LocalizationResources.btnContinue;
                // ToUpper uses the current culture, so the heading's casing can vary by device
                // locale.
                ConfirmMessage = AppResources.LocalizationResources.invitations.ToUpper();
                ConfirmDescription = AppResources.LocalizationResources.invitationSendDesc;

                // Any entry containing "Already" (case-sensitive) blanks the description to a
                // single space. For example, ["a@x", "Already invited b@y"] gives " ". The loop
                // does not stop early, so several matches just set the same value again.
                foreach (string name in invitationList)
                {
                    if(name.Contains("Already"))
                    {
                        ConfirmDescription = " ";
                    }
                }
                IsVisibleSendInvitation = true;
                // The entries are copied into a new collection, so later changes to the caller's
                // List do not appear here.
                InvitationList = new ObservableCollection<string>(invitationList);
               
            }
            else
            {
                ButtonTitle = AppResources.LocalizationResources.acceptInvitation;
                ConfirmMessage = AppResources.LocalizationResources.receivedInvitation.ToUpper();
                ConfirmDescription = AppResources.LocalizationResources.invitationRecievedDesc;
                // Only one visibility flag is set per instance; the other keeps its default of
                // false.
                IsVisibleRecievedInvitation = true;
                InvitationEmail = invitationEmail;
                
            }


        }

        /// <summary>
        /// The argument is ignored. Being async void, a failed navigation is not returned to the
        /// command.
        /// </summary>
        async void TapOnContinueBtn(object obj)
        {
            await Utility.GoToPage(typeof(PreRegistrationPage));

        }

        public ObservableCollection<string> InvitationList
        {
            get
            {
                return _invitationList;
            }

            set
            {
                _invitationList = value;
                OnPropertyChanged("InvitationList");

            }
        }

        //TO Set Invitaition List height
        public int ListHeight
        {
            get
            {
                // In received mode the list is never set, so the height is 0.
                if (InvitationList == null)
                {
                    return 0;
                }
                // Each entry takes 20 units, so three entries give 60. The value is recomputed on
                // every read from the current list.
                return InvitationList.Count * 20;
            }
        } 

        public bool IsVisibleSendInvitation
        {
            get
            {
                return _isVisibleSendInvitation;
            }
            set
            {
                _isVisibleSendInvitation = value;
                OnPropertyChanged("IsVisibleSendInvitation");
            }
        }

        public bool IsVisibleRecievedInvitation
        {
            get
            {
                return _isVisibleReceivedInvitation;
            }
            set
            {
                _isVisibleReceivedInvitation = value;
                // The name string must match the property name exactly, including its spelling, or
                // bound views will not refresh.
                OnPropertyChanged("IsVisibleRecievedInvitation");
            }
        } 
        public string InvitationEmail
        {
            get
            {
                return _invitationEmail;
            }
            set
            {
                _invitationEmail = value;
                OnPropertyChanged("InvitationEmail");
            }
        }
        public string ButtonTitle
        {
            get
            {
                return _buttonTitle;
            }
            set
            {
                _buttonTitle = value;
                OnPropertyChanged("ButtonTitle");
            }
        }

        public string ConfirmMessage
        {
            get
            {
                return _confirmationMessage;
            }
            set
            {
                _confirmationMessage = value;
                OnPropertyChanged("ConfirmMessage");
            }
        }

        public string ConfirmDescription
        {
            get
            {
                return _confirmationDesc;
            }
            set
            {
                _confirmationDesc = value;
                OnPropertyChanged("ConfirmDescription");
            }
        }

        public string ConfirmBindImage
        {
            get
            {
                return _confirmImage;
            }
            set
            {
                _confirmImage = value;
                OnPropertyChanged("ConfirmBindImage");
            }
        }
    }
}
