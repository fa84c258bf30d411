/*
 * Shows one line item (name, quantity, unit cost, tax and total) in a row of labels. Callers fill
 * it through one of two ChangeData overloads. The TaxItems overload keeps the item, so a tap can
 * hand it to OnDelete subscribers. The InvoiceDetail overload shows a read-only row instead: white
 * text, no cancel label, and a collapsed sixth column.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaxView : ContentView
    {
        /// <summary>
        /// Set only by the TaxItems overload, so it stays null if only the InvoiceDetail overload
        /// was called.
        /// </summary>
        TaxItems _item;
        public event Action<TaxItems> OnDelete;
        public TaxView()
		{
			InitializeComponent();
		}

        void Handle_Tapped(object sender, System.EventArgs e)
        {
            if (OnDelete != null)
            {
                OnDelete(_item);
            }
        }

        public void ChangeData(TaxItems items)
        {
            _item = items;
            lblTitle.Text = items.Item;
            lblQuantity.Text = Utility.FormatPrice(items.Quantity, false);
            lblUnitAmount.Text = AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice(items.UnitCost, false);
            lblTax.Text = AppResources.LocalizationResources.moneyUnit + items.Tax;
			// Commas are stripped before parsing, e.g. "1,200" and "2.5" give 1200 * 2.5 = 3000; a
			// fractional quantity makes Convert.ToInt32 throw FormatException.
			string total = Convert.ToString( Convert.ToInt32(items.Quantity.Replace(",", "")) * Convert.ToDouble(items.UnitCost.Replace(",", "")));
			lbltotal.Text = AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice(total, false);
		}

        public void ChangeData(InvoiceDetail items)
        {
            lblTitle.Text = items.Item;
            lblQuantity.Text = Utility.FormatPrice(items.Quantity.ToString(), false);
            lblUnitAmount.Text = AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice(items.UnitCost.ToString(), false);
            lblTax.Text = AppResources.LocalizationResources.moneyUnit + items.Tax.ToString();
			lbltotal.Text = AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice(items.TotalCost.ToString(), false);
            lblCancel.IsVisible = false;
            lblTitle.TextColor = Color.White;
            lblQuantity.TextColor = Color.White;
            lblUnitAmount.TextColor = Color.White;
            lblTax.TextColor = Color.White;
            lbltotal.TextColor = Color.White;
            // Index 5 is the sixth column; a zero width collapses it.
            gridLayout.ColumnDefinitions[5].Width = 0;
        }
    }
}
