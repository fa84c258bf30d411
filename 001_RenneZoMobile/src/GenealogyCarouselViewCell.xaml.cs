using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class GenealogyCarouselViewCell : ContentView
    {

        private Genealogy _genealogy;

        public GenealogyCarouselViewCell()
        {
            InitializeComponent();
            MessagingCenter.Unsubscribe<App, TreeNodeItem>(this, "RefreshData");

            // Each "RefreshData" message from App replaces the tree root's binding context with
            // the sent node, overriding whatever OnBindingContextChanged last set.
            MessagingCenter.Subscribe<App, TreeNodeItem>(this, "RefreshData", (s, data) =>
            {
                // The binding is changed on the UI thread because the message may arrive from
                // another thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    DemoTreeRoot.BindingContext = data;
                });
            });
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context type leaves the tree root's context unchanged.
            if(BindingContext is DirectSaleModel)
            {
                DirectSaleModel model = (DirectSaleModel)BindingContext;
                // Genealogy must be non-null, or the next line throws.
                _genealogy = model.Genealogy;

                DemoTreeRoot.BindingContext = _genealogy.Mytree;
            }
        }

        void Handle_Tapped(object sender, System.EventArgs e)
        {
        }

    }
}
