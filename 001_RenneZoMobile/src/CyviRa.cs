/*
 * Backs a screen of four icon buttons. It supplies the icon and title arrays, one command per
 * button, and the size values used to draw the buttons. Creating the view model starts loading the
 * device contacts in the background, and once contact permission is granted the list is stored in
 * ContactList and raised through OnPropertyChanged. The invite and genealogy taps first ask
 * Utility whether the payment is done and open the payment web page instead of navigating when it
 * is not. The invite page receives whatever ContactList holds at the moment of the tap.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class CyviRa : BaseViewModel
    {
        private string[] _buttonIcon;
        private string[] _buttonTitle;
        public List<ContactListItemValue> _contactList;

        public ICommand GenealogyCommand { private set; get; }
        public ICommand InviteUsersCommand { private set; get; }
        public ICommand CommissionsPayoutCommand { private set; get; }
        public ICommand NetworkProgressCommmand { private set; get; }
        public CyviRa()
        {
            // Both arrays list the buttons in the same order as the commands below (genealogy,
            // invite, commissions, network), so keep that order aligned when editing either array.
            ButtonIcon = new string[] { "ic_user.png", "ic_invite_guests.png",
                "ic_how_it_works.png", "ic_how_it_works.png" };

            ButtonTitle = new string[]
            {AppResources.LocalizationResources.genealogy,
            AppResources.LocalizationResources.inviteUsers,
            AppResources.LocalizationResources.commissionsPayout,
             AppResources.LocalizationResources.networkProgress
            };

            GenealogyCommand = new Command(TapOnGenealogyBtn);
            InviteUsersCommand = new Command(TapOnInviteUserBtn);
            CommissionsPayoutCommand = new Command(TapOnCommissionPayoutBtn);
            NetworkProgressCommmand = new Command(TapOnNetworkBtn);
            // Not awaited, so the constructor returns while the permission check and contact load
            // continue; ContactList stays null until they finish, and it stays null if permission
            // is refused.
            GetContacts();
        }

        /// <summary>
        /// Tap on My Network Progress button
        /// </summary>
        /// <param name="obj"></param>
        private void TapOnNetworkBtn(object obj)
        {
        }

        /// <summary>
        /// Tap on Commission Payout Button
        /// </summary>
        /// <param name="obj"></param>
        private void TapOnCommissionPayoutBtn(object obj)
        {
        }

        /// <summary>
        /// Tap on InviteUser button
        /// </summary>
        /// <param name="obj"></param>
        private async void TapOnInviteUserBtn(object obj)
        {
            // An unpaid user is sent to the payment web page with the current activity id and
            // role, with empty strings for the two middle arguments, and the invite page is not
            // opened.
            bool paymentResult = await Utility.IsMLMPaymentDone();
            if (!paymentResult)
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, "", "", Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }
            // ContactList can still be null here if loading has not finished or permission was
            // refused.
            await Application.Current.MainPage.Navigation.PushAsync(new InviteOthersRecipientsPage(ContactList));
        }

        /// <summary>
        /// Getting Contact List
        /// </summary>
        /// <returns></returns>
        private async Task GetContacts()
        {
            // If permission is already granted, the contacts load directly. Otherwise
            // Utility.CheckPermissions is asked, and the list loads only when that returns
            // Granted; on refusal ContactList is left as it was.
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Contacts);
            if (status != PermissionStatus.Granted)
            {
                var response = await Utility.CheckPermissions(Permission.Contacts, false);
                if (response == PermissionStatus.Granted)
                {

                    ContactList = await Utility.GetContactList();


                }
            }
            else
            {

                ContactList = await Utility.GetContactList();
            }
        }

        /// <summary>
        /// Tap on Genealogy button
        /// </summary>
        /// <param name="obj"></param>
        private async void TapOnGenealogyBtn(object obj)
        {
            // Applies the same payment gate as the invite button and leads to DirectSalesPage once
            // payment is confirmed.
            bool result = await Utility.IsMLMPaymentDone();
            if (!result)
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, "", "", Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }
            Application.Current.MainPage.Navigation.PushAsync(new DirectSalesPage());
        }

        public string[] ButtonIcon
        {
            get
            {
                return _buttonIcon;
            }
            set
            {
                _buttonIcon = value;
                OnPropertyChanged(nameof(ButtonIcon));
            }
        }
        public string[] ButtonTitle
        {
            get
            {
                return _buttonTitle;
            }
            set
            {
                _buttonTitle = value;
                OnPropertyChanged(nameof(ButtonTitle));
            }
        }

        public double ButtonSize
        {
            get
            {
                // Tablets use a fixed 160. Phones take a third of the screen width less 40, so a
                // width of 375 gives 125 - 40 = 85.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                return (ScreenSize.ScreenWidth / 3) - (40);
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                // Half of ButtonSize, so a button whose width and height both equal ButtonSize is
                // drawn as a circle; a size of 85 gives a radius of 42.5.
                return ButtonSize / 2;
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
                OnPropertyChanged(nameof(ContactList));
            }
        }
    }
}
