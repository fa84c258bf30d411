/*
 * Sets up the quote-creation page: it hides navigation chrome, binds a CreateQuotesViewModel built
 * from the vendor request details, bounds both date pickers by the request's time and attaches a
 * seller sliding panel.
 */
using SlideOverKit;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Page for Create Quote requested by the user
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateQuotesPage : CustomPage
    {
        CreateQuotesViewModel viewModel;
        public CreateQuotesPage(VendorRequestsDetailViewModel vendorDetailViewModel)
        {
            // Any exception during setup is caught and ignored, so the steps after the failing one
            // are skipped without notice.
            try
            {
                InitializeComponent();
                NavigationPage.SetHasBackButton(this, false);
                NavigationPage.SetHasNavigationBar(this, false);
                viewModel = new CreateQuotesViewModel(vendorDetailViewModel);
                BindingContext = viewModel;

                // If the view model or its RequestsList is null, null reaches Utility.FormatDate.
                startDatePicker.MinimumDate = Utility.FormatDate(vendorDetailViewModel?.RequestsList?.Time);
				endDatePicker.MinimumDate = Utility.FormatDate(vendorDetailViewModel?.RequestsList?.Time);
                startDatePicker.Date = System.DateTime.Now;
                endDatePicker.Date = System.DateTime.Now;
                SlideMenu = new SellerSlidingPanel();
            }
            catch (Exception)
            {
            }
        }
    }
}
