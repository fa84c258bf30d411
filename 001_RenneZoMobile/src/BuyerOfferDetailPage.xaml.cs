/*
 * Shows a PDF offer page whose view model is built from an optional URL, and on a click saves the
 * viewer's document, then shows the saved path in an alert.
 */
using System;
using SlideOverKit;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class BuyerOfferDetailPage : CustomPage
    {
        BuyerOfferDetailViewModel buyerOfferDetailViewModel;

        public BuyerOfferDetailPage(string pdfUrl = null)
        {
            InitializeComponent();

            //set the custom header title manually inside below expression 
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            //Binding the BuyerOfferDetailViewModel
            buyerOfferDetailViewModel = new BuyerOfferDetailViewModel(pdfUrl);
            BindingContext = buyerOfferDetailViewModel;

            //Set menu in SlideMenu
            SlideMenu = new SellerSlidingPanel();
        }

        async void Handle_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // The platform's ICommonUtils service writes the viewer's document stream under a
                // fixed file name and returns the path shown below.
                var SavePath = DependencyService.Get<ICommonUtils>().Save(pdfViewerControl.SaveDocument() as System.IO.MemoryStream, "SavedDocument.pdf");

                var message = "The PDF has been saved to " + SavePath;

                await DisplayAlert("", message, "OK");
            }

            catch (Exception)
            { }
        }
    }
}
