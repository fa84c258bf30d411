/*
 * Drives a seller's screen for building an invoice from a vendor request. The constructor creates
 * a CreateInvoiceUserViewModel from the request detail view model and sets both date pickers to
 * now. Tapping the message, mail or call icon highlights that icon and makes its panel the only
 * one set visible. Each Add click checks title, quantity and unit amount, then appends a TaxItems
 * entry to a page-held list and a matching TaxView to stackLayout, and pushes a new copy of the
 * list to the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
    public partial class CreateInvoiceUserPage : CustomPage
    {
        private CreateInvoiceUserViewModel invoiceViewModel;
        /// <summary>
        /// Page-side record of added items; TaxItemsData is rebuilt from this list after every add
        /// or delete, so item changes must go through it.
        /// </summary>
        private List<TaxItems> listTax;


        public CreateInvoiceUserPage(VendorRequestsDetailViewModel requestsDetailViewModel)
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            invoiceViewModel = new CreateInvoiceUserViewModel(requestsDetailViewModel);
            BindingContext = invoiceViewModel;

            startDatePicker.Date = DateTime.Now;

            endDatePicker.Date = DateTime.Now;

            SlideMenu = (SellerSlidingPanel)new SellerSlidingPanel();

            listTax = new List<TaxItems>();
        }

        //switch icons
        void Handle_Taped_Message(object sender, EventArgs e)
        {
            imgMessage.Source = "ic_detail_selected.png";
            imgCall.Source = "ic_call.png";
            imgMail.Source = "ic_mail.png";

            invoiceViewModel.IsVisbleMessage = true;
            invoiceViewModel.IsVisibleMail = false;
            invoiceViewModel.IsVisibleCall = false;

        }

        void Handle_Taped_Email(object sender, EventArgs e)
        {
            imgMail.Source = "ic_mail_selected.png";
            imgCall.Source = "ic_call.png";
            imgMessage.Source = "ic_detail.png";

            invoiceViewModel.IsVisibleMail = true;
            invoiceViewModel.IsVisbleMessage = false;
            invoiceViewModel.IsVisibleCall = false;
        }

        void Handle_Taped_Call(object sender, EventArgs e)
        {
            imgCall.Source = "ic_call_selected.png";
            imgMail.Source = "ic_mail.png";
            imgMessage.Source = "ic_detail.png";

            invoiceViewModel.IsVisibleCall = true;
            invoiceViewModel.IsVisibleMail = false;
            invoiceViewModel.IsVisbleMessage = false;
        }

        void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            string strDigits = Utility.GetDigits(e.NewTextValue);
            // Empty digit input counts as 0, and the view model's Tax is then added. For example,
            // digits "120" with Tax 15 give 135 before formatting. A digit string beyond Int32
            // range makes Convert.ToInt32 throw.
            var updatedAmount = Convert.ToInt32(string.IsNullOrEmpty(strDigits) ? "0" : strDigits) + invoiceViewModel.Tax;
            invoiceViewModel.TotalAmount = Utility.FormatPrice(Convert.ToString(updatedAmount), false);
        }

        void Handle_Clicked(object sender, EventArgs e)
        {
            // Checks run in order (title, quantity, unit amount); only the first empty field is
            // reported, and nothing is added.
            if(string.IsNullOrEmpty(invoiceViewModel.Title))
            {
                invoiceViewModel.DisplayAlert(LocalizationResources.title);
                return;
            }
            else if (string.IsNullOrEmpty(invoiceViewModel.Quantity))
            {
                invoiceViewModel.DisplayAlert(LocalizationResources.quantity);
                return;
            }
            else if (string.IsNullOrEmpty(invoiceViewModel.UnitAmount))
            {
                invoiceViewModel.DisplayAlert(LocalizationResources.unitAmount);
                return;
            }
            else
            {
                TaxItems taxItem = new TaxItems()
                {
                    Item = invoiceViewModel.Title,
                    Quantity = invoiceViewModel.Quantity,
                    UnitCost = invoiceViewModel.UnitAmount,
                    Tax = invoiceViewModel.GetTaxCalculationAmount().ToString()
                };

                // Id is one more than the last item's Id, or 1 for an empty list. With ids 1, 2
                // and 3, deleting 3 means the next item gets 3 again.
                taxItem.Id = (listTax.LastOrDefault()?.Id ?? 0) + 1;
                listTax.Add(taxItem);
                TaxView taxView = new TaxView();
                taxView.ChangeData(taxItem);
                stackLayout.Children.Add(taxView);

                // The row is found by reference in listTax, and that index is removed from both
                // listTax and stackLayout.Children. This lines up only while stackLayout's
                // children match listTax one for one, in the same order.
                taxView.OnDelete += (obj) =>
                {
                    int index = listTax.IndexOf((TaxItems)obj);
                    listTax.RemoveAt(index);
                    stackLayout.Children.RemoveAt(index);
                    invoiceViewModel.TaxItemsData = new System.Collections.ObjectModel.ObservableCollection<TaxItems>(listTax);
                    invoiceViewModel.IsVisibleHeader = invoiceViewModel.TaxItemsData.Count == 0 ? false : true;
                };

                invoiceViewModel.TaxItemsData = new System.Collections.ObjectModel.ObservableCollection<TaxItems>(listTax);
                // The header stays visible only while at least one item exists, both here and
                // after a delete.
                invoiceViewModel.IsVisibleHeader = invoiceViewModel.TaxItemsData.Count == 0 ? false : true;

                // Clearing the fields readies the form for the next item; clicking again without
                // refilling them stops at the title check.
                invoiceViewModel.Title = string.Empty;
                invoiceViewModel.Quantity = string.Empty;
                invoiceViewModel.UnitAmount = string.Empty;
            }
        }
    }
}
