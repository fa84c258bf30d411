/*
 * Backs the first invite page: it sets the title, creates an empty email list and loads the device
 * contacts into ContactList once the contacts permission is granted. The permission is checked
 * first and requested only when not already granted. If it is still refused, ContactList stays
 * null. The send command checks that a note was entered and raises an alert when it is missing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class InviteOthersViewModel : BaseViewModel
    {
        #region Fields

        string _pageTitle;
        string _notes;
        string _selctedContact;
        System.Collections.ObjectModel.ObservableCollection<string> _emailList;
        System.Collections.ObjectModel.ObservableCollection<string> _mobileList;
        /// <summary>
        /// Backing field of ContactList, filled by GetContacts.
        /// </summary>
        public List<ContactListItemValue> _contactList;
        public List<ContactListItemValue> contactLists;
        #endregion

        #region Commands

        public ICommand SendInvitationCommand { get; private set; }

        public ICommand ContactCommand { get; private set; }

        #endregion

        #region Constructor

        public InviteOthersViewModel()
        {
            SendInvitationCommand = new Command(TapOnSendInvitationBtn);
            ContactCommand = new Command(TapOnContactView);
            PageTitle = AppResources.LocalizationResources.inviteUsers;
            EmailList = new System.Collections.ObjectModel.ObservableCollection<string>();
            // Not awaited, so the constructor returns before the permission check and contact
            // loading finish.
            GetContacts();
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
        public string Note
        {
            get
            {
                return _notes;
            }
            set
            {
                _notes = value;
                OnPropertyChanged("Note");
            }
        }

        public string SelectedContact
        {
            get
            {
                return _selctedContact;
            }
            set
            {
                _selctedContact = value;
                OnPropertyChanged("SelectedContact");
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> EmailList
        {
            get
            {
                return _emailList;
            }
            set
            {
                _emailList = value;
                OnPropertyChanged("EmailList");
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> MobileList
        {
            get
            {
                return _mobileList;
            }
            set
            {
                _mobileList = value;
                OnPropertyChanged("MobileList");
            }
        }

        public List<ContactListItemValue> ContactList
        {
            get
            {
                return _contactList;
            }
            set
            {
                _contactList = value;
                OnPropertyChanged("ContactList");
            }
        }

        /// <summary>
        /// 160 on tablets, otherwise a third of the screen width minus 30; for a width of 375 this
        /// gives 95.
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
                    return (ScreenSize.ScreenWidth / 3) - 30;
                }
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Any status other than Granted leads to Utility.CheckPermissions, and contacts load only
        /// if that call returns Granted.
        /// </summary>
        async Task GetContacts()
        {

            var isPermissiongranted = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Contacts);
            if (isPermissiongranted != PermissionStatus.Granted)
            {
                var permisionCheck = await Utility.CheckPermissions(Permission.Contacts, false);
                if (permisionCheck == PermissionStatus.Granted)
                {
                    ContactList = await Utility.GetContactList();
                }
            }
            else
            {
                ContactList = await Utility.GetContactList();
            }
        }
        #endregion

        #region Events

        void TapOnContactView(object obj)
        {
        }

        /// <summary>
        /// Shows the validation alert with the localized notes field name when Note is null or
        /// empty.
        /// </summary>
        void TapOnSendInvitationBtn(object obj)
        {
            if (string.IsNullOrEmpty(Note))
            {
                DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.notes));
            }

        }

        #endregion
    }
}
