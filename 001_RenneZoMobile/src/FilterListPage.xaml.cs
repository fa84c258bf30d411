/*
 * Lists saved property filters for the for-sale listings, bound to a filter view model built from
 * the caller's ForSaleViewModel. Tapping a row selects it and opens ForSaleFilterPage with the
 * same view models and pin count, a row button deletes that filter, and the list is fetched again
 * on each appearance.
 */
using System;
using RenneZo.Mobile.AppResources;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterListPage : CustomPage
    {
        ForSaleFilterViewModel _forSaleFilterViewModel;
        ForSaleViewModel _forSaleViewModel;
        int _mapPins;

        public FilterListPage(ForSaleViewModel forSaleViewModel, int mapPins)
        {
            InitializeComponent();
            _forSaleViewModel = forSaleViewModel;
            _mapPins = mapPins;
            // One instance is shared with ForSaleFilterPage, so the selection made here is what
            // that page sees.
            _forSaleFilterViewModel = new ForSaleFilterViewModel(forSaleViewModel);
            BindingContext = _forSaleFilterViewModel;
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
        }

        void Handle_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            PropertyFilter item = e.ItemData as PropertyFilter;
            // Set before the push so the next page can read it.
            _forSaleFilterViewModel.SelectedPropertyFilter = item;
            Application.Current.MainPage.Navigation.PushAsync(new ForSaleFilterPage(_forSaleViewModel, _mapPins, _forSaleFilterViewModel));
        }

        async void Handle_Clicked(object sender, EventArgs e)
        {
            // The button's BindingContext is its row's filter.
            PropertyFilter item = (sender as Button).BindingContext as PropertyFilter;
            await _forSaleFilterViewModel.DeletePropertyFilterRequest(item);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including the return from ForSaleFilterPage, so the list
            // is fetched again.
            _forSaleFilterViewModel.GetFilterAPI();
        }
    }
}
