/*
 * Shows a grouped contact list of open-house recipients with an alphabet index list beside it,
 * backed by a recipients view model wrapped around the open-house view model passed in. Tapping a
 * contact toggles its selection and sets the button text to add-selected while any contact is
 * selected, or to next otherwise. Tapping an index letter scrolls the contact list to the first
 * group whose title starts with that letter.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class OpenHouseRecipientsPage : CustomPage
    {
        readonly OpenHouseRecipientsViewModel openHouseViewModel;
        public OpenHouseRecipientsPage(OpenHouseViewModel viewModel)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            openHouseViewModel = new OpenHouseRecipientsViewModel(viewModel);
            BindingContext = openHouseViewModel;

            SlideMenu = new SellerSlidingPanel();
        }

        void Handle_ItemTapped_ContactList(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is only handled while the list reports a selection.
            if (contactList.SelectedItem != null)
            {
                var selectedItem = e.Item as ContactListItemValue;
                selectedItem.IsSelected = !selectedItem.IsSelected;
                // Clearing the selection lets the same row be tapped again to toggle it back.
                contactList.SelectedItem = null;
                if (openHouseViewModel.ContactList != null && openHouseViewModel.ContactList.Count > 0)
                {
                    // Flattens every group and counts the selected contacts; for example, one
                    // selected contact gives 1 and the add-selected text.
                    var selectedCount = openHouseViewModel.ContactList.SelectMany(x => x.Where(s => s.IsSelected)).Where(o => o.IsSelected).ToList().Count;
                    if (selectedCount > 0)
                        openHouseViewModel.ButtonText = AppResources.LocalizationResources.addSelected;
                    else
                        openHouseViewModel.ButtonText = AppResources.LocalizationResources.next;
                }
            }
        }

        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var contactAlphaList = sender as ListView;
                if (contactAlphaList.SelectedItem != null)
                {
                    // The match is a case-insensitive prefix test, so tapping "b" finds a group
                    // titled "B".
                    var group = openHouseViewModel.ContactList.FirstOrDefault(x => x.Title.StartsWith(e.Item.ToString(), StringComparison.OrdinalIgnoreCase));

                    if (group != null && group.Count > 0)
                    {
                        // iOS scrolls by the group's first item; other platforms scroll by group
                        // index and that item's index in ListItems.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            this.contactList.ScrollTo(group.FirstOrDefault(), group, ScrollToPosition.Start, true);
                        }
                        else
                        {
                            this.contactList.ScrollToGroup(openHouseViewModel.ContactList.IndexOf(group), openHouseViewModel.ListItems.IndexOf(group.FirstOrDefault()));
                        }
                    }

                    // Clearing the selection lets the same letter be tapped again.
                    contactAlphaList.SelectedItem = null;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
