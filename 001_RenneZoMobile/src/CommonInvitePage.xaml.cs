/*
 * Shows a grouped contact list where the user picks people to invite, then moves on to other
 * invite pages. The constructor builds a view model from the given contacts and binds it. Tap
 * handlers toggle a contact's selection and switch the action button's text depending on whether
 * anything is selected. A second list's tap scrolls the contact list to the group whose title
 * matches the tapped text. The same view model instance is passed to every page pushed from here,
 * so those pages share this page's selection state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class CommonInvitePage : CustomPage
    {
        /// <summary>
        /// The view model
        /// </summary>
        CommonInviteViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:RenneZo.Mobile.CommonInvitePage"/> class.
        /// </summary>
        public CommonInvitePage(List<ContactListItemValue> contacts, bool isBottomTab = false,string selectedRole = "",ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new CommonInviteViewModel(contacts);
            BindingContext = viewModel;
            viewModel.SelectedRole = selectedRole;
            SlideMenu = new SellerSlidingPanel();
            // Row 4 gets zero height when isBottomTab is true and 60 units otherwise.
            layoutGrid.RowDefinitions[4].Height = isBottomTab ? new GridLength(0) : new GridLength(60);
        }

        /// <summary>
        /// Handles the item tapped contact list.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        void Handle_ItemTapped_ContactList(object sender, ItemTappedEventArgs e)
        {
            // The toggle runs only while the list reports a selected item, and clearing the
            // selection right away lets the same row be tapped again.
            if (contactList.SelectedItem != null)
            {
                var item = e.Item as ContactListItemValue;
                contactList.SelectedItem = null;
                // A contact with no email is never toggled, and returning here leaves the button
                // text unchanged.
                if (string.IsNullOrEmpty(item?.Email))
                {
                    viewModel.DisplayAlertWithoutTitle(LocalizationResources.emailAlert);
                    return;
                }
                item.IsSelected = !item.IsSelected;
            }

            // A null or empty ContactList leaves the button text as it was.
            if (viewModel.ContactList != null && viewModel.ContactList.Count > 0)
            {
                // Flattens every group to the flags of its selected contacts, and only the count
                // matters: for example, one selected contact in each of two groups gives 2, so the
                // button reads addSelected, while 0 sets it back to next.
                var count = viewModel.ContactList.SelectMany(x => x.Where(s => s.IsSelected).Select(o => o.IsSelected)).ToList();
                if (count.Count > 0)
                {
                    viewModel.ButtonText = LocalizationResources.addSelected;
                    return;
                }
                viewModel.ButtonText = LocalizationResources.next;
            }
        }

        /// <summary>
        /// Handles the item tapped.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Exceptions thrown while locating the group or scrolling are caught and ignored, so a
            // failed jump leaves the list where it was.
            try
            {
                var item = sender as Xamarin.Forms.ListView;
                if (item.SelectedItem != null)
                {
                    var data = e.Item;
                    // Takes the first group whose Title starts with the tapped item's text,
                    // ignoring case; for example, a tapped "b" matches a group titled "B".
                    var contact = viewModel.ContactList.FirstOrDefault(x => x.Title.StartsWith(e.Item.ToString(), StringComparison.OrdinalIgnoreCase));
                    if (contact != null && contact.Count > 0)
                    {
                        // On iOS the list scrolls to the group's first contact; other platforms
                        // scroll by the group's index and that contact's index in ListItems.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            contactList.ScrollTo(contact.FirstOrDefault(), contact, ScrollToPosition.Start, true);
                        }
                        else
                        {
                            contactList.ScrollToGroup(viewModel.ContactList.IndexOf(contact), viewModel.ListItems.IndexOf(contact.FirstOrDefault()));
                        }
                    }
                    item.SelectedItem = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles the clicked invite others.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        void Handle_Clicked_InviteOthers(object sender, System.EventArgs e)
        {
            // The info page receives this page's view model and works on the same data.
            Application.Current.MainPage.Navigation.PushAsync(new CommonInviteInfoPage(this.viewModel));
        }

        /// <summary>
        /// Handles the tapped add selected.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        void Handle_Tapped_AddSelected(object sender, System.EventArgs e)
        {
            // The no-recipient alert can only appear when SelectedInviteOtherData is non-null and
            // empty and the contact list has groups; in every other case the page navigates on.
            if (viewModel.SelectedInviteOtherData != null && viewModel.SelectedInviteOtherData.Count == 0 && viewModel.ContactList != null && viewModel.ContactList.Count > 0)
            {
                var count = viewModel.ContactList.SelectMany(x => x.Where(s => s.IsSelected).Select(o => o.IsSelected)).ToList();
                if (count.Count == 0)
                {
                    viewModel.DisplayAlertWithoutTitle(LocalizationResources.emailRecipientAlert);
                    return;
                }
            }
            // The recipient page gets the shared view model and null as its second argument.
            Application.Current.MainPage.Navigation.PushAsync(new CommonAdditionalRecipientPage(viewModel, null));
        }
    }
}
