/*
 * Hides the navigation bar, builds an OfferServicesViewModel from the given listing view model,
 * list item and offers request, binds the page to it, and attaches a SellerSlidingPanel as the
 * slide menu.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace RenneZo.Mobile
{
    public partial class OfferServicesPage : CustomPage
    {
        #region Private variable declarations
        OfferServicesViewModel offerServiceViewModel;
        ForSaleListingViewModel _forSaleViewModel;
        #endregion

        #region Constructor
        public OfferServicesPage(ForSaleListingViewModel forSaleViewModel, ForSaleListItem listItem, OffersRequest offersRequest)
        {
            // Runs first so the XAML-defined controls exist before the binding context is set.
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            _forSaleViewModel = forSaleViewModel;
            // Receives the same listing view model stored in _forSaleViewModel.
            offerServiceViewModel = new OfferServicesViewModel(_forSaleViewModel, listItem, offersRequest);
            BindingContext = offerServiceViewModel;
            SlideMenu = new SellerSlidingPanel();

        }
        #endregion

    }
}
