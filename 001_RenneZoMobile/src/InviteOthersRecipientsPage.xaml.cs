using System;
using System.Collections.Generic;
using System.Linq;

namespace RenneZo.Mobile
{
    public partial class InviteOthersRecipientsPage : CustomPage
    {
        /// <summary>
        /// Shared by all the tap handlers and handed on to the next page, so the contact selections
        /// made here go with it.
        /// </summary>
        InviteOthersRecipientsViewModel viewModel;
        public InviteOthersRecipientsPage(List<ContactListItemValue> contactList)
        {
            InitializeComponent();
            // Both the back button and the navigation bar are hidden for this page.
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new InviteOthersRecipientsViewModel(contactList);
            this.BindingContext = viewModel;
            SlideMenu = new SellerSlidingPanel();
        }

        /// <summary>
        /// Each tap flips the tapped contact's IsSelected, then clears the list's highlight so the
        /// row shows its own selection state instead.
        /// </summary>
        void Handle_ItemTapped_ContactList(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (contactList.SelectedItem != null)
            {
                var item = (e.Item as ContactListItemValue);
                item.IsSelected = !item.IsSelected;
                contactList.SelectedItem = null;
            }
            if (viewModel.ContactList != null && viewModel.ContactList.Count > 0)
            {
                // ContactList holds groups of contacts, so the selected entries are flattened
                // across all groups. Any selection sets the button to addSelected, none sets it to
                // next. An empty or null list leaves the text unchanged.
                var isSelectedList = viewModel.ContactList.SelectMany(x => x.Where(s => s.IsSelected).Select(o => o.IsSelected)).ToList();
                if (isSelectedList.Count > 0)
                {
                    viewModel.ButtonText = AppResources.LocalizationResources.addSelected;
                }
                else
                    viewModel.ButtonText = AppResources.LocalizationResources.next;
            }
        }
        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                var listView = sender as Xamarin.Forms.ListView;
                if (listView.SelectedItem != null)
                {
                    var item = e.Item;
                    // Finds the first group whose Title starts with the tapped entry's text,
                    // ignoring case, so tapping "b" matches a group titled "B".
                    var list = viewModel.ContactList.FirstOrDefault(x => x.Title.StartsWith(e.Item.ToString(), StringComparison.OrdinalIgnoreCase));
                    if (list != null && list.Count > 0)
                    {
                        if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                        {
                            contactList.ScrollTo(list.FirstOrDefault(), list, Xamarin.Forms.ScrollToPosition.Start, true);
                        }
                        else
                        {
                            // On other platforms the view scrolls by position: the group's index
                            // in ContactList and its first item's index in ListItems.
                            contactList.ScrollToGroup(viewModel.ContactList.IndexOf(list), viewModel.ListItems.IndexOf(list.FirstOrDefault()));
                        }
                    }
                    listView.SelectedItem = null;
                }
            }
            catch (Exception) { }
        }
        void Handle_Tapped_AddSelected(object sender, EventArgs e)
        {
            // The push is not awaited. The same view model is passed on, so the next page sees
            // these selections.
            Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new InviteOthersAdditionalRecipientsPage(viewModel));
        }
    }
}
