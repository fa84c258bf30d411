/*
 * Builds a page that hides the navigation bar and back button, binds a new view model, attaches a
 * sliding side menu, and fills the view model from contact lists sent under the "contactList"
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InviteOthersPage : CustomPage
    {
        InviteOthersViewModel inviteOtherViewModel;
        public InviteOthersPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            inviteOtherViewModel = new InviteOthersViewModel();
            BindingContext = inviteOtherViewModel;
            SlideMenu = new SellerSlidingPanel();

            // Removing any earlier subscription by this page before subscribing keeps the handler
            // from being registered twice.
            MessagingCenter.Unsubscribe<List<ContactListItemValue>>(this, "contactList");
            MessagingCenter.Subscribe<List<ContactListItemValue>>(this, "contactList", (contactList) =>
            {
                inviteOtherViewModel.ContactList = contactList;
                // Up to three selected names are kept in list order, so selecting Ann, Bo, Cy and
                // Di shows "Ann, Bo, Cy", and selecting none gives an empty string.
                List<string> selectedContactName = inviteOtherViewModel.ContactList.Where(x => x.IsSelected).Select(x => x.Name).Take(3).ToList();

                inviteOtherViewModel.SelectedContact = string.Join(", ", selectedContactName);
            });

        }
    }
}
