/*
 * Builds a page bound to a new view model, gives it a seller sliding panel as its slide menu, and
 * opens the agreements page when tapped.
 */
using System;
using ContentPage = Xamarin.Forms.ContentPage;
using SlideOverKit;

using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Shows the package options available to the homeowner
    /// </summary>
    public partial class PackageOptionsPage : CustomPage
    {
        private PackageOptionsViewModel packageOptionViewModel = null;
        public PackageOptionsPage()
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
        
            packageOptionViewModel = new PackageOptionsViewModel();          
            // The page's bindings resolve against this view model instance.
            BindingContext = packageOptionViewModel;
            SlideMenu = new SellerSlidingPanel();


         }

        private void Handle_Tapped(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns before navigation finishes.
            Application.Current.MainPage.Navigation.PushAsync(new AgreementsPrivacyPage(this, Configuration.AgreementsContentUrl,""));
          
        }
       
    }
}
