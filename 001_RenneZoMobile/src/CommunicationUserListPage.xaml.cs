/*
 * Lists communication users and opens a chat page for the user whose button is tapped. The
 * constructor hides the navigation bar and sets the view model and slide menu. The click handler
 * finds the user, copies their name, role and image into a MessageList, and pushes the chat page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommunicationUserListPage : CustomPage
    {
        public CommunicationUserListPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            // The click handler casts BindingContext back to this view model type to read its user
            // list.
            BindingContext = new CommunicationUserListViewModel();
            this.SlideMenu = new SellerSlidingPanel();
        }

        private void Handle_Clicked(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // The button's ClassId holds the user id, and the first user whose Id equals it is
            // used.
            var userN = (BindingContext as CommunicationUserListViewModel).UserList
           .FirstOrDefault(x => x.Id.Equals(btn.ClassId));

            var messageList = new MessageList();
            messageList.Name = userN.Name;
            messageList.UserRole = userN.UserRole.ToString();
            messageList.Image = userN.Image;
            Application.Current.MainPage.Navigation.PushAsync(new CommunicationChatViewPage(messageList));
        }
    }
}
