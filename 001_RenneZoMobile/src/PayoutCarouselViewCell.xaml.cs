/*
 * Keeps the Payout of a DirectSaleModel binding context in a private field, updating it each time
 * the cell's binding context changes.
 */
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayoutCarouselViewCell : ContentView
    {
        Payout _payout;
        public PayoutCarouselViewCell()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null or other binding context fails this check, so _payout keeps whatever value it
            // held before.
            if (BindingContext is DirectSaleModel)
            {
                var directSale = ((DirectSaleModel)BindingContext);
                _payout = directSale.Payout;
            }
        }
    }
}
