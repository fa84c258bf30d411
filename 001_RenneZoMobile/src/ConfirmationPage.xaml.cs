/*
 * Shows a confirmation screen with no navigation bar, passing all constructor arguments to a
 * ConfirmationViewModel that becomes the binding context, and attaches a seller sliding panel as
 * the side menu.
 */
using RenneZo.Mobile.AppResources;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Confirmation page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : CustomPage
    {
        ConfirmationViewModel confirmationViewModel;

        public ConfirmationPage(string confirmMessage, string confirmDescription, bool ConfirmImage,
                                bool haveDeliverDate = false, string deliverDate = null, bool isInvoiceConf = false, object classType = null)
        {
            InitializeComponent();

            // The empty title affects the back button on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

			// The arguments are reordered here, so the delivery-date pair comes before
			// ConfirmImage in the view model's parameter list.
			confirmationViewModel = new ConfirmationViewModel(confirmMessage, confirmDescription,
                                                              haveDeliverDate, deliverDate, ConfirmImage, isInvoiceConf, classType);

			BindingContext = confirmationViewModel;

            // SlideMenu is a member inherited through CustomPage.
            SlideMenu = new SellerSlidingPanel();
        }
    }
}
