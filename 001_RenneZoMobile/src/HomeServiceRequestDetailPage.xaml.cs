/*
 * Seller-side detail page for a home service request: it binds the supplied view model, hides the
 * navigation bar, attaches a seller sliding panel, and on iOS scrolls the request editor into view
 * when it gains focus.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeServiceRequestDetailPage : CustomPage
    {
        private HomeServiceRequestViewModel _serviceRequestViewModel;

        public HomeServiceRequestDetailPage(HomeServiceRequestViewModel serviceRequestViewModel)
        {
            InitializeComponent();
            // An empty title leaves the back button of pages pushed on top of this one without
            // text.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            _serviceRequestViewModel = serviceRequestViewModel;
            BindingContext = _serviceRequestViewModel;
            this.SlideMenu = new SellerSlidingPanel();
        }

        private void Handle_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // The editor's parent must be a StackLayout; the scroll target is half of its Y
                // plus the editor height, so Y 400 and height 120 scroll to 260.
                var stackLayout = requestEditor.Parent as StackLayout;
                var layoutY = stackLayout.Y + requestEditor.Height;
                scrollView.ScrollToAsync(0, layoutY / 2, true);
            }
        }

        protected override void OnAppearing()
        {
            // Each appearance marks the seller role and reapplies the theme; any exception is
            // logged instead of being thrown.
            try
            {
                base.OnAppearing();
                Settings.SelectedRole = RenneZo.Models.Roles.SELLER;
                App.SetAppThemeResourse();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
