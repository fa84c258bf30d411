/*
 * Shows vendor information bound to a caller-supplied vendor-selection view model, with the
 * navigation bar hidden and a seller sliding panel as its slide menu.
 */
using RenneZo.Mobile.AppResources;
using SlideOverKit;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorInfomationPage : CustomPage
    {
        VendorSelectionViewModel _vendorSelectionViewModel;
        public VendorInfomationPage(VendorSelectionViewModel vendorSelectionViewModel)
        {
            InitializeComponent();
            // An empty title leaves pages pushed from this one with no text beside their back
            // arrow.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            _vendorSelectionViewModel = vendorSelectionViewModel;
            // XAML bindings resolve against the passed-in instance, so state it already holds
            // appears here.
            BindingContext = _vendorSelectionViewModel;
            SlideMenu = new SellerSlidingPanel();
        }
    }
}
