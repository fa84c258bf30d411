/*
 * Shows a detail screen for one list item, with the navigation bar and back button hidden, the
 * item wrapped in a bound view model, and a sliding panel attached.
 */
using RenneZo.Mobile.ViewModels;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class VendorDetailPage : CustomPage
    {
        VendorDetailViewModel viewModel;
        public VendorDetailPage(HomeValueListItem listdata)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The view model is built from the passed item before it becomes the binding context,
            // so the page's bindings resolve against that item's data.
            viewModel = new VendorDetailViewModel(listdata);
            BindingContext = viewModel;
            this.SlideMenu = new SellerSlidingPanel();
        }
    }
}
