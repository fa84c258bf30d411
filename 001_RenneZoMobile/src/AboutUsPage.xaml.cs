/*
 * Sets up the about page without a navigation bar, binds it to a fresh AboutUsViewModel, and gives
 * it a SellerSlidingPanel as its slide menu.
 */
using RenneZo.Mobile.AppResources;
using RenneZo.Mobile.ViewModels;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUsPage : CustomPage
    {
        public AboutUsPage()
        {
            // This runs first so the controls declared in XAML exist before the binding context is
            // set.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new AboutUsViewModel();
            SlideMenu = new SellerSlidingPanel();
        }
    }
}
