/*
 * Seller details screen: each time it appears, it notes whether the user came in as a homeowner,
 * switches any non-agent role to seller and reapplies the theme, then toggles the empty view and
 * rebinds the view model. Tapping the empty view opens a property page, but only for former
 * homeowners.
 */
using System;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SellerDetailsPage : CustomPage
    {
        SellerDetailsViewModel viewModel;
        bool isHomeowner;

        public SellerDetailsPage(ParentTab parentTab = ParentTab.Sell)
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new SellerDetailsViewModel(parentTab);
            BindingContext = viewModel;

            SlideMenu = new SellerSlidingPanel();
        }
        private void ReloadView()
        {
            var property = Settings.PropertyDetail;

            if (Settings.SelectedRole == Roles.AGENT)
            {
                property = Settings.PropertyDetail_Agent;
            }

            // Agents are checked against their own property detail.
            viewModel.IsVisibleEmptyView = (property == null);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Read before the role is overwritten below; when the role is already seller, the
            // earlier value is kept.
            if (Settings.SelectedRole != Roles.SELLER)
            {
                isHomeowner = Settings.SelectedRole == Roles.HOMEOWNER;
            }
            if (Settings.SelectedRole != Roles.AGENT)
            {
                Settings.SelectedRole = Roles.SELLER;
                App.SetAppThemeResourse();
            }

            // Runs after the role change, so the empty-view check uses the updated role.
            ReloadView();
            viewModel.BindData();
        }

        void Handle_Tapped(object sender, System.EventArgs e)
        {
            if (viewModel.IsVisibleEmptyView)
            {
                if (isHomeowner)
                {
                    // The push is not awaited.
                    Application.Current.MainPage.Navigation.PushAsync(new MyPropertyPage(false, ParentTab.Sell), true);
                }
            }
        }
    }
}
