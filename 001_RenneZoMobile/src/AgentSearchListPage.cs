/*
 * Shows the vendors for a given address, with its view model as binding context and a seller
 * sliding panel as the slide menu. Tapping a vendor opens its detail page, and a button reloads
 * vendor data. Each time the page appears, the role is set to buyer and theme resources are
 * reapplied.
 */
namespace RenneZo.Mobile
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using System;
    using SlideOverKit;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentSearchListPage : CustomPage
    {
        AgentSearchListViewModel viewModel;

        /// <summary>
        /// Any failure here is logged, not rethrown, so the page can end up half built with
        /// viewModel still null.
        /// </summary>
        public AgentSearchListPage(Address address)
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasBackButton(this, true);


                NavigationPage.SetHasNavigationBar(this, false);
                viewModel = new AgentSearchListViewModel(address);
                BindingContext = viewModel;
                SlideMenu = new SellerSlidingPanel();

                listVendor.ItemSelected += (sender, e) =>
                {
                    if (listVendor.SelectedItem != null)
                    {
                        // Clearing the selection raises ItemSelected again, and the null check
                        // stops that second call from doing anything.
                        listVendor.SelectedItem = null;
                    }
                };
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Handle_Clicked(object sender, EventArgs e)
        {
            // A tap that counts as a repeat skips the reload.
            if (Utility.IsDoubleClick())
            {
                System.Console.WriteLine("Double Tap");
                return;
            }
            viewModel.GetVendorData();
        }

        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // The "as" cast gives null for any other item type, and that null goes on to
            // VendorDetailPage.
            var vendor = e.Item as HomeValueListItem;
            // The push uses the app's main page navigation and is not awaited.
            Application.Current.MainPage.Navigation.PushAsync(new VendorDetailPage(vendor));
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Because this runs on every appearance, the role also goes back to buyer when
                // returning from a vendor detail page.
                Settings.SelectedRole = RenneZo.Models.Roles.BUYER;
                App.SetAppThemeResourse();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
