/*
 * Shows the conversation list through a CommunicationViewModel bound as the page's context, and
 * reloads that list each time the page appears. Tapping a row opens a chat page for its
 * MessageList, and a row button deletes that conversation through the same view model.
 */
using System;
using RenneZo.Mobile.AppResources;
using SlideOverKit;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class CommunicationPage : CustomPage
    {
        CommunicationViewModel communicationViewModel;

        public CommunicationPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            // The page creates one view model and keeps it, so each appearance refills the same
            // instance.
            communicationViewModel = new CommunicationViewModel();
            BindingContext = communicationViewModel;
            SlideMenu = new SellerSlidingPanel();
        }

        void Handle_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            MessageList messageList = e.ItemData as MessageList;
            // The chat page opens only while the list holds a selection, and the selection is
            // cleared before the push.
            if (communicationList.SelectedItem != null)
            {
                communicationList.SelectedItem = null;
                Application.Current.MainPage.Navigation.PushAsync(new CommunicationChatViewPage(messageList));
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            //Fill the data source of communication list 
            communicationViewModel.FillMessageSource();
        }

        private async void Handle_Clicked(object sender, EventArgs e)
        {            
            // The conversation is read from the button's binding context, which is the row item
            // the button was templated with.
            MessageList messageList = (sender as Xamarin.Forms.Button).BindingContext as MessageList;

            await communicationViewModel.DeleteConversationItems(messageList);
        }
    }
}
