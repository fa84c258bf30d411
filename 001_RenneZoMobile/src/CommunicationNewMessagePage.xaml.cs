/*
 * Shows a new-message screen bound to a passed-in CommunicationViewModel, with the navigation bar
 * hidden and a seller sliding panel attached; focusing the search bar opens a user list page
 * instead of accepting typed text.
 */
using SlideOverKit;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommunicationNewMessagePage : CustomPage
    {
        CommunicationViewModel _communicationViewModel;
        public CommunicationNewMessagePage(CommunicationViewModel communicationViewModel)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            _communicationViewModel = communicationViewModel;
            this.BindingContext = communicationViewModel;

            this.SlideMenu = new SellerSlidingPanel();
        }

        void Handle_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // Drops focus so the search bar does not stay active behind the pushed page.
            searchBar.Unfocus();
            // Pushes onto the application's main page navigation stack, not this page's.
            Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new CommunicationUserListPage());
        }
    }
}
