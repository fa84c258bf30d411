/*
 * Shows a filter page bound to the caller's for-sale filter view model, with a seller sliding
 * panel and no navigation bar; finishing the parking picker stores a value derived from its
 * selected index.
 */
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class FilterAmenitiesPage : CustomPage
    {
        ForSaleFilterViewModel _forSaleViewModel;

        public FilterAmenitiesPage(ForSaleFilterViewModel forSaleViewModel)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            _forSaleViewModel = forSaleViewModel;
            BindingContext = _forSaleViewModel;
            SlideMenu = new SellerSlidingPanel();

            minParkingSpacesPicker.Completed += (sender, e) =>
            {
                var c = sender as Picker;
                // SelectedIndex is -1 when nothing is chosen, so the view model is left unchanged.
                if (c.SelectedIndex >= 0)
                {
                    _forSaleViewModel.MaxParkingSpaces = _forSaleViewModel.FillBeds(c.SelectedIndex);
                }
            };
        }
    }
}
