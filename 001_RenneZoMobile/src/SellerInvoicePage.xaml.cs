/*
 * Builds an invoice detail page from an invoice model and the object that opened it. The caller's
 * runtime type picks the action button's title, and each invoice detail line is added as a TaxView
 * under sklInvoiceDetail. The page hides the back button and the navigation bar, and it uses a
 * seller sliding panel as its slide menu.
 */
using System;
using System.Runtime.CompilerServices;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Page that shows the details of an invoice.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SellerInvoicePage : CustomPage
    {
        private SellerInvoiceViewModel sellerInvoiceViewModel;
        /// <summary>
        /// Caller object, passed to the view model and type-tested to choose the button title.
        /// </summary>
        private object _classType;
        /// <summary>
        /// Constructor to bind the ID value to this viewmodel.
        /// </summary>
        /// <param name="offerModel">Model that contains the offer's information.</param>
        public SellerInvoicePage(InvoiceDetailsModel offerModel, object clasType)
        {
            InitializeComponent();
            _classType = clasType;
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The view model must exist before ButtonTitle and IsVisibleHeader are set on it
            // below.
            sellerInvoiceViewModel = new SellerInvoiceViewModel(offerModel, _classType);
            BindingContext = sellerInvoiceViewModel;
            SlideMenu = new SellerSlidingPanel();
            // The first matching type wins. A caller of any other type leaves ButtonTitle as the
            // view model set it.
            if (_classType is VendorInvoicesPage)
            {
                sellerInvoiceViewModel.ButtonTitle = LocalizationResources.markAsPaid;
            }

            else if (_classType is InvoicesPage)
            {
                sellerInvoiceViewModel.ButtonTitle = LocalizationResources.payInvoice;
            }

            else if (_classType is CreateInvoiceViewModel || _classType is CreateInvoiceUserViewModel)
            {
                sellerInvoiceViewModel.ButtonTitle = LocalizationResources.generateInvocie;
            }
            else if (_classType is QuotesPage)
            {
                sellerInvoiceViewModel.ButtonTitle = LocalizationResources.print;
            }

            InvoiceDetailsViewBind(offerModel);
        }

        /// <summary>
        /// invoiceDetailsViewBind
        /// </summary>
        /// <param name="offerModel">Model that contains the invoice details.</param>
        private void InvoiceDetailsViewBind(InvoiceDetailsModel offerModel)
        {
            try
            {
                // When offerModel is null, the comparison is false, so no rows are added.
                if (offerModel?.InvoiceDetails.Count > 0)
                {
                    foreach (var invoiceData in offerModel?.InvoiceDetails)
                    {
                        var taxView = new TaxView();
                        taxView.ChangeData(invoiceData);
                        sklInvoiceDetail.Children.Add(taxView);
                    }
                }
                // The header is shown only when there are detail rows; for example, three details
                // give true.
                sellerInvoiceViewModel.IsVisibleHeader = offerModel?.InvoiceDetails.Count != 0;
            }
            catch (Exception ex)
            {
                // Errors while binding are logged rather than thrown, so constructing the page
                // still completes.
                ex.LogException();
            }
        }
    }
}
