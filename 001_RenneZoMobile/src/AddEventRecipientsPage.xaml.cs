/*
 * Lets the user pick event recipients from a grouped contact list by toggling each tapped contact,
 * and jump to a contact group by tapping an index entry. The constructor builds the recipients
 * view model from the passed property view model and binds it. The tap handlers then read and
 * update that view model's groups.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using FFImageLoading.Forms;
using Syncfusion.Data;
using Plugin.DeviceOrientation;
using Device = Xamarin.Forms.Device;

namespace RenneZo.Mobile
{
    public partial class AddEventRecipientsPage : CustomPage
    {
        AddEventRecipientsViewModel addEventRecipientsViewModel;
        private AddEventPropertyViewModel _addEventPropertyViewModel;
        public AddEventRecipientsPage(AddEventPropertyViewModel addEventPropertyViewModel)
        {
            InitializeComponent();
            _addEventPropertyViewModel = addEventPropertyViewModel;
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            addEventRecipientsViewModel = new AddEventRecipientsViewModel(addEventPropertyViewModel);
            this.BindingContext = addEventRecipientsViewModel;
            this.SlideMenu = new RenneZo.Mobile.SellerSlidingPanel();

        }
        void Handle_ItemTapped_ContactList(object sender, ItemTappedEventArgs e)
        {
            // Acts only when the list reports a selection; clearing SelectedItem afterwards lets
            // the same row be tapped again to toggle it back.
            if (contactList.SelectedItem != null)
            {
                var item = e.Item as ContactListItemValue;
                item.IsSelected = !item.IsSelected;
                contactList.SelectedItem = null;
            }
        }
        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var lstView = sender as ListView;
                if (lstView.SelectedItem != null)
                {
                    // Takes the first group whose title starts with the tapped entry's text,
                    // ignoring case, so tapping "b" matches a group titled "B".
                    var group = addEventRecipientsViewModel.ContactList.FirstOrDefault(x => x.Title.StartsWith(e.Item.ToString(), StringComparison.OrdinalIgnoreCase));
                    if (group != null && group.Count > 0)
                    {
                        // On iOS, scrolls to the group's first item; elsewhere, passes
                        // ScrollToGroup the group's index and that item's index in ListItems.
                        if (Device.RuntimePlatform == "iOS")
                        {
                            contactList.ScrollTo(group.FirstOrDefault(), group, ScrollToPosition.MakeVisible, true);
                        }
                        else
                        {
                            contactList.ScrollToGroup(addEventRecipientsViewModel.ContactList.IndexOf(group), addEventRecipientsViewModel.ListItems.IndexOf(group.FirstOrDefault()));
                        }
                    }
                    // Clearing the selection lets the same index entry be tapped again.
                    lstView.SelectedItem = null;
                }
            }
            catch (Exception ex)
            { }
        }
    }
}
