/*
 * Lets the user tick the roles to invite people as, then opens CommonInvitePage with the device
 * contacts and those roles joined into one comma-separated string. The constructor starts
 * GetContacts without awaiting it, and ContactList is replaced only when that load finishes. A tap
 * before then passes the empty starting list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Plugin.Permissions;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class SelecteRoleViewModel : BaseViewModel
    {
        #region Declaration
        #region Private variables
        private string _pageTitle;

        /// <summary>
        /// Rebuilt from scratch on every tap, so earlier taps leave nothing behind.
        /// </summary>
        List<string> selectedRole;

        private bool _isCheckedHomeOwner;
        private bool _isCheckedBuyer;
        private bool _isCheckedProfessional;
        private bool _isCheckedAgent;
        private bool _isCheckedKeeXpert;
        #endregion
        public ICommand AddInviteeCommand { get; set; }

        public List<ContactListItemValue> ContactList { get; set; }
        #endregion

        #region Constructor and Commands

        public SelecteRoleViewModel()
        {
            AddInviteeCommand = new Command(TapOnAddInvitee);
            PageTitle = LocalizationResources.selectRole;
            // Starts empty, so ContactList is a usable list even when permission is refused or the
            // load has not finished.
            ContactList = new List<ContactListItemValue>();
            GetContacts();
        }

        /// <summary>
        /// Loads contacts straight away when permission is already granted. Otherwise it asks
        /// through Utility.CheckPermissions and loads only if that returns Granted, so a refusal
        /// leaves the empty list. Being async void, its errors never reach the constructor.
        /// </summary>
        private async void GetContacts()
        {
            if (await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Contacts) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                if (await Utility.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Contacts) == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    ContactList = await Utility.GetContactList();
                }
            }
            else
            {
                ContactList = await Utility.GetContactList();
            }
        }
        private void TapOnAddInvitee(object obj)
        {
            // Roles are added in a fixed order (seller, agent, buyer, mlm, professional), whatever
            // order the boxes were ticked in.
            selectedRole = new List<string>();
            if (IsCheckedHomeowner)
            {
                selectedRole.Add(LocalizationResources.seller);
            }
            if (IsCheckedAgent)
            {
                selectedRole.Add(LocalizationResources.agent);
            }
            if (IsCheckedBuyer)
            {
                selectedRole.Add(LocalizationResources.buyer);
            }

            if (IsCheckedKeeXpert)
            {
                selectedRole.Add(LocalizationResources.mlm);
            }

            if (IsCheckedProfessional)
            {
                selectedRole.Add(LocalizationResources.professional);
            }
            string roles = string.Empty;
            foreach (var item in selectedRole)
            {
                // Appends a comma after every item except the one equal to the last, e.g. items
                // "seller" and "buyer" give "seller,buyer" with no trailing comma.
                roles = roles + (item == selectedRole.LastOrDefault() ? item : item + ",");
            }
            // Nothing ticked leaves roles empty, so the user gets a validation alert and no
            // navigation happens.
            if (string.IsNullOrEmpty(roles))
            {
                DisplayAlert(LocalizationResources.validateselectrole);
                return;
            }
            // The invite page receives the contact list as it stands at tap time.
            Application.Current.MainPage.Navigation.PushAsync(new CommonInvitePage(ContactList, true, roles));
        }
        #endregion

        #region Properties

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        public bool IsCheckedHomeowner
        {
            get => _isCheckedHomeOwner;
            set
            {
                _isCheckedHomeOwner = value;
                OnPropertyChanged(nameof(IsCheckedHomeowner));
            }
        }

        public bool IsCheckedBuyer
        {
            get => _isCheckedBuyer;
            set
            {
                _isCheckedBuyer = value;
                OnPropertyChanged(nameof(IsCheckedBuyer));
            }
        }
        public bool IsCheckedProfessional
        {
            get => _isCheckedProfessional;
            set
            {
                _isCheckedProfessional = value;
                OnPropertyChanged(nameof(IsCheckedProfessional));
            }
        }
        public bool IsCheckedAgent
        {
            get => _isCheckedAgent;
            set
            {
                _isCheckedAgent = value;
                OnPropertyChanged(nameof(IsCheckedAgent));
            }
        }

        public bool IsCheckedKeeXpert
        {
            get => _isCheckedKeeXpert;
            set
            {
                _isCheckedKeeXpert = value;
                OnPropertyChanged(nameof(IsCheckedKeeXpert));
            }
        }

        #endregion
    }
}
