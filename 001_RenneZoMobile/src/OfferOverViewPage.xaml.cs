/*
 * Shows a buyer's offer by binding an OfferOverViewViewModel to the page, adds a seller sliding
 * menu, and opens offer letters when they are tapped. The constructor builds the view model from
 * the offer id, role, property id and original-offer flag. OnAppearing sets the page title each
 * time the page shows. The tap handler reads the letter's location from the tapped StackLayout's
 * ClassId and picks a viewer by its file extension.
 */
using System;
using RenneZo.Mobile.AppResources;
using RenneZo.Mobile.ViewModels;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferOverViewPage : CustomPage
    {
        private OfferOverViewViewModel offerOverViewViewModel;

        public OfferOverViewPage(string offerId, string propertyId, bool isOriginalOffer, string fromRole = "SELLER")
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            offerOverViewViewModel = new OfferOverViewViewModel(offerId, fromRole, propertyId, isOriginalOffer);
            BindingContext = offerOverViewViewModel;
            base.SlideMenu = new SellerSlidingPanel();
        }

        protected override void OnAppearing()
        {
            // The title is rebuilt on every appearance by inserting the buyer's-offer text into
            // the localized title format.
            offerOverViewViewModel.PageTitle = string.Format(LocalizationResources.offerTitle, LocalizationResources.buyersOffer);
            base.OnAppearing();
        }

        void Handle_Tapped_DetailLetter(object sender, EventArgs e)
        {
            var letter = (StackLayout)sender;
            // An empty ClassId, or one equal to the localized not-available text, shows an error
            // alert and opens nothing.
            if (string.IsNullOrEmpty(letter.ClassId) || letter.ClassId.Equals(LocalizationResources.notAvailable))
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.error, LocalizationResources.letterNotAvailable, LocalizationResources.ok);
                return;
            }

            // LastIndexOf takes the final extension, so "scan.v2.png" gives ".png". With no dot
            // the type is empty and falls through to the detail page.
            var dotIndex = letter.ClassId.LastIndexOf(".");
            var fileType = dotIndex >= 0 ? letter.ClassId.Substring(dotIndex) : string.Empty;
            if (fileType.Equals(".jpg") || fileType.Equals(".png") || fileType.Equals(".jpeg"))
            {
                Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(FileType.Photo, letter.ClassId));
            }
            else if (fileType.Equals(".doc") || fileType.Equals(".docx"))
            {
                var letterId = letter.ClassId;
                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android the address is wrapped in an online document-viewer link before
                    // the web page loads it.
                    letterId = "http://docs.google.com/gview?embedded=true&url=" + letter.ClassId;
                }
                Application.Current.MainPage.Navigation.PushAsync(new WebDocumentPage(LetterType.None, letterId));
            }
            else
            {
                // Any other extension, or none, is treated as an offer identifier for the detail
                // page.
                Application.Current.MainPage.Navigation.PushAsync(new BuyerOfferDetailPage(letter.ClassId));
            }
        }
    }
}
