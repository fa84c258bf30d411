/*
 * Chat page that either opens an existing message list or starts a new chat by searching for a
 * recipient. The constructor creates the view model, binds it, and sets which sections show based
 * on whether a message list was passed. Two view-model events then drive the layout.
 * UpdateAzureList shows or hides the results grid from the search text and the result count.
 * RefreshView scrolls to the newest message. Picking a result copies that profile into the view
 * model and loads its messages, and the clicked handler returns to search mode.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class CommunicationChatViewPage : CustomPage
    {
        CommunicationChatViewModel _communicationChatViewModel;
        public CommunicationChatViewPage(MessageList messageList)
        {
            try
            {
                InitializeComponent();
                Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
                this.azureGrid.IsVisible = false;//Initially this will be false until ic starts searching in azure ad
                _communicationChatViewModel = new CommunicationChatViewModel(messageList);
                BindingContext = _communicationChatViewModel;
                this.SlideMenu = new SellerSlidingPanel();
                // With a message list the main layout is hidden at once; without one the page
                // opens in search mode, with the read-only header and name hidden.
                if (messageList != null)
                {
                    this.stackMainLayout.IsVisible = false;
                }
                else
                {
                    searchBar.IsVisible = true;
                    grdReadOnlyView.IsVisible = false;
                    name.IsVisible = false;
                }

                _communicationChatViewModel.UpdateAzureList += (str) =>
                {
                    // Empty search text hides the grid even if profiles from an earlier search are
                    // still held.
                    if (string.IsNullOrEmpty(str))
                    {
                        azureGrid.IsVisible = false;
                        return;
                    }
                    if (_communicationChatViewModel.AzureUserProfiles.Count > 0)
                    {
                        azureGrid.IsVisible = true;
                    }
                    else
                    {
                        azureGrid.IsVisible = false;
                    }

                };

                _communicationChatViewModel.RefreshView += (obj) =>
                     {
                         try
                         {
                             // Scrolls only when the flag is true and at least one message exists,
                             // since indexing Count - 1 on an empty list would throw; with 5
                             // messages it scrolls to index 4.
                             if (obj && this._communicationChatViewModel.ChatMessages.Count > 0)
                             {
                                 // Scrolling and visibility changes are posted to the main thread,
                                 // where UI elements must be updated.
                                 Device.BeginInvokeOnMainThread(() =>
                                 {
                                     chatList.ScrollTo(_communicationChatViewModel.ChatMessages[_communicationChatViewModel.ChatMessages.Count - 1], ScrollToPosition.End, true);
                                     stackMainLayout.IsVisible = false;
                                     name.IsVisible = true;
                                 });
                             }
                         }
                         catch (System.Exception ex)
                         {
					Extensions.LogException(ex);
                         }
                     };


            }
            catch (System.Exception ex)
            {
			Extensions.LogException(ex);
        }
        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Setting SelectedItem back to null at the end raises this handler again with a
                // null item, and this return ends that second call.
                if (e.SelectedItem == null)
                {
                    return;
                }

                azureGrid.IsVisible = false;
                AzureUserProfile azureUserProfile = e.SelectedItem as AzureUserProfile;
                searchBar.IsVisible = false;
                grdReadOnlyView.IsVisible = true;
                _communicationChatViewModel.ToUserName = azureUserProfile.SearchResult;
                _communicationChatViewModel.ToUserId = azureUserProfile.Id;
                // Roles are joined with commas, so ["Admin","Seller"] becomes "Admin,Seller"; null
                // or empty roles give an empty string.
                _communicationChatViewModel.ToRole = azureUserProfile?.Roles?.Count > 0 ? string.Join(",", azureUserProfile?.Roles) : string.Empty;
                _communicationChatViewModel.ToProfileUrl = azureUserProfile.ProfilePicUrl;
                // Falls back to a bundled placeholder image when the profile has no picture URL.
                _communicationChatViewModel.Image = string.IsNullOrEmpty(azureUserProfile?.ProfilePicUrl) ? "no_profile_gray.png" : azureUserProfile?.ProfilePicUrl;
                _communicationChatViewModel.ToRoles = azureUserProfile?.Roles;
                _communicationChatViewModel.Name = _communicationChatViewModel.ToUserName;
                _communicationChatViewModel.UserRole = _communicationChatViewModel.ToRole;
                _communicationChatViewModel.FillChatMessages();
                ((ListView)sender).SelectedItem = null;
            }
            catch (System.Exception ex)
            {
			Extensions.LogException(ex);
        }
        }

        void Handle_Focused(object sender, FocusEventArgs e)
        {
        }


        void Handle_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // Brings the search bar back so another recipient can be chosen; the results grid
                // stays hidden until the next search update.
                searchBar.IsVisible = true;
                grdReadOnlyView.IsVisible = false;
            }
            catch (System.Exception ex)
            {
			Extensions.LogException(ex);
        }
        }

    }


}
