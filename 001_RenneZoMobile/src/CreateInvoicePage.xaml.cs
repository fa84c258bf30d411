/*
 * Builds an invoice page where the user enters line items as a title, quantity and unit amount.
 * Each valid entry becomes a TaxItems record appended to listTax and is shown as a TaxView row in
 * stackLayout. The list and the layout's children are kept in the same order, so one index removes
 * both. After each add or delete, the view model's TaxItemsData is replaced with a copy of the
 * list, and the header is shown only while items exist. Items are removed through a row's OnDelete
 * event or by tapping a label whose ClassId matches an item title.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Interaction logic for CreateInvoicePage.xaml
    /// </summary>
    public partial class CreateInvoicePage : CustomPage
    {
        #region Fields
        /// <summary>
        /// Serves as the page's binding context and holds the entry fields and the bound item
        /// collection.
        /// </summary>
        CreateInvoiceViewModel invoiceViewModel;

        /// <summary>
        /// Must stay index-aligned with stackLayout.Children, because deletes remove the same
        /// position from both.
        /// </summary>
        List<TaxItems> listTax;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateInvoicePage" /> class.
        /// </summary>
        public CreateInvoicePage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            invoiceViewModel = new CreateInvoiceViewModel();
            BindingContext = invoiceViewModel;

            startDatePicker.Date = DateTime.Now;
            endDatePicker.Date = DateTime.Now;
            SlideMenu = new SellerSlidingPanel();
            // No items exist yet, so the header starts hidden.
            invoiceViewModel.ItemHeight = 0;
            invoiceViewModel.IsVisibleHeader = false;
            listTax = new List<TaxItems>();
        }
        #endregion

        #region Events
        /// <summary>
        /// Handles the Clicked event of the Button control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void Handle_Clicked(object sender, EventArgs e)
        {
            // Fields are checked in the order title, quantity, unit amount. The first one that is
            // null or empty raises an alert and adds nothing.
            if (string.IsNullOrEmpty(invoiceViewModel.Title))
            {
                invoiceViewModel.DisplayAlert(AppResources.LocalizationResources.title);
                return;
            }
            else if (string.IsNullOrEmpty(invoiceViewModel.Quantity))
            {
                invoiceViewModel.DisplayAlert(AppResources.LocalizationResources.quantity);
                return;
            }
            else if (string.IsNullOrEmpty(invoiceViewModel.UnitAmount))
            {
                invoiceViewModel.DisplayAlert(AppResources.LocalizationResources.unitAmount);
                return;
            }
            else
            {
                // Tax is stored as text computed at add time, so later edits to the inputs do not
                // change an added item.
                TaxItems itemView = new TaxItems
                {
                    Item = invoiceViewModel.Title,
                    Quantity = invoiceViewModel.Quantity,
                    UnitCost = invoiceViewModel.UnitAmount,
                    Tax = (invoiceViewModel.GetTaxCalculationAmount()).ToString(),
                };

                listTax.Add(itemView);
                itemView.Id = listTax.LastOrDefault().Id + 1;
                var itemviewObject = new TaxView();
                itemviewObject.ChangeData(itemView);
                stackLayout.Children.Add(itemviewObject);

                // Finds the deleted item's position in listTax and removes the view at that same
                // position in stackLayout.
                itemviewObject.OnDelete += (obj) =>
                {
                    var index = listTax.IndexOf(obj);
                    listTax.RemoveAt(index);
                    stackLayout.Children.RemoveAt(index);
                    invoiceViewModel.TaxItemsData = new ObservableCollection<TaxItems>(listTax);
                    invoiceViewModel.IsVisibleHeader = invoiceViewModel.TaxItemsData.Count == 0 ? false : true;
                };

                // A new collection copied from listTax is assigned rather than edited in place.
                invoiceViewModel.TaxItemsData = new ObservableCollection<TaxItems>(listTax);
                invoiceViewModel.IsVisibleHeader = invoiceViewModel.TaxItemsData.Count == 0 ? false : true;
                // Clearing the inputs readies the form for the next item.
                invoiceViewModel.Title = string.Empty;
                invoiceViewModel.Quantity = string.Empty;
                invoiceViewModel.UnitAmount = string.Empty;
            }
        }

        void Handle_Tapped(object sender, EventArgs e)
        {
            var labelValue = sender as Label;
            TaxItems info = null;
            // The loop does not stop at a match, so among items sharing the tapped title the last
            // one is chosen. With no match, info stays null and the guard below skips the list and
            // layout removal.
            foreach (var item in invoiceViewModel.TaxItemsData)
            {
                if (item.Item == labelValue.ClassId)
                {
                    info = item;
                }
            }

            // This removes the item from listTax and stackLayout at the same index, and from the
            // bound collection, so the next add or delete rebuilds TaxItemsData without it.
            var index = listTax.IndexOf(info);
            if (index >= 0)
            {
                listTax.RemoveAt(index);
                stackLayout.Children.RemoveAt(index);
            }
            invoiceViewModel.TaxItemsData.Remove(info);
            invoiceViewModel.IsVisibleHeader = invoiceViewModel.TaxItemsData.Count == 0 ? false : true;
        }
        #endregion
    }
}
