/*
 * Code-behind for a page that shows direct-sales pages in a carousel under three tabs (status,
 * genealogy and payout), each marked by a BoxView line. Tapping a tab highlights its line and
 * moves the carousel to a fixed position. Selecting a carousel item highlights the tab that
 * matches whichever field of the DirectSaleModel is set. Both paths go through
 * ChangePageSelection.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectSalesPage : CustomPage
    {
        private DirectSaleViewModel directSaleViewModel;
        public DirectSalesPage()
        {

            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            directSaleViewModel = new DirectSaleViewModel();
            BindingContext = directSaleViewModel;
            SlideMenu = new SellerSlidingPanel();

            // The carousel items come from the view model's Pages.
            carousel.ItemsSource = directSaleViewModel.Pages;
        }

        void Handle_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            DirectSaleModel model = e.SelectedItem as DirectSaleModel;

            // Checks run in order, so Status wins over Genealogy, and Genealogy over
            // PayoutCarousel; a model with none set leaves the highlight as it was.
            if (model.Status != null)
            {
                ChangePageSelection(statusLine);
            }
            else if (model.Genealogy != null)
            {
                ChangePageSelection(genealogyLine);
            }
            else if (model.PayoutCarousel == true)
            {
                ChangePageSelection(payoutLine);
            }
        }

        void ChangePageSelection(BoxView line)
        {
            // All three lines are cleared first so at most one stays highlighted; passing null
            // clears them all.
            statusLine.BackgroundColor = Color.Transparent;
            genealogyLine.BackgroundColor = Color.Transparent;
            payoutLine.BackgroundColor = Color.Transparent;
            if (line != null)
                line.BackgroundColor = Color.FromHex(AppResources.ColorResources.btnYellowBg);
        }

        void Handle_Tapped_Status(object sender, System.EventArgs e)
        {
            ChangePageSelection(statusLine);
            // Status is position 0, genealogy 1 and payout 2.
            this.carousel.Position = 0;
        }
        void Handle_Tapped_Genealogy(object sender, System.EventArgs e)
        {
            ChangePageSelection(genealogyLine);
            this.carousel.Position = 1;
        }
        void Handle_Tapped_Payout(object sender, System.EventArgs e)
        {
            ChangePageSelection(payoutLine);
            this.carousel.Position = 2;
        }
    }
}
