/*
 * Sets up a Xamarin.Forms page without a navigation bar, binds it to a fresh HomeServiceViewModel,
 * and gives it a seller sliding panel as its slide menu.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeServicePage : CustomPage
    {
        HomeServiceViewModel homeServiceViewModel;
        public HomeServicePage()
        {
            InitializeComponent();
            // An empty title leaves pages pushed from here showing only the back arrow, with no
            // text.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            homeServiceViewModel = new HomeServiceViewModel();
            this.BindingContext = homeServiceViewModel;
            this.SlideMenu = new SellerSlidingPanel();
        }
    }
}
