/*
 * Shows a list of property listings bound to the given view model. Selecting one copies its
 * address into that view model, pops this page, and then asks the view model to look up property
 * details for that address. Exceptions in construction or selection are logged and not rethrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfLocationListPage : CustomPage
    {
        /// <summary>
        /// Kept so the selection handler writes to the same instance the page binds to.
        /// </summary>
        private ProfLocationViewModel _viewModel;
        public ProfLocationListPage(ProfLocationViewModel viewModel)
        {
            try
            {
                _viewModel = viewModel;
                InitializeComponent();
                NavigationPage.SetHasBackButton(this, true);
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = viewModel;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var search = e.SelectedItem as PropertyListingDetail;
                // A cleared selection or an item of another type does nothing.
                if (search != null)
                {
                    // If Address is null, all four fields become null.
                    _viewModel.Address = search.Address?.StreetAddress;
                    _viewModel.City = search.Address?.City;
                    _viewModel.Zip = search.Address?.ZipCode5;
                    _viewModel.SelectedState = search.Address?.StateProvince;

                    // The pop finishes before the lookup starts, so the lookup runs after this
                    // page has left the stack.
                    await Application.Current.MainPage.Navigation.PopAsync();
                    await _viewModel.GetPropertyDetailsByAddress();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
