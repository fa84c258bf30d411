/*
 * Shows a counter-offer screen bound to a supplied offer view model, with a seller sliding panel
 * as its side menu. Each time the page appears it sets the model's title from localized text.
 * Tapping a letter entry shows an error alert when no letter is present, opens an image viewer for
 * picture files, and otherwise opens a detail page.
 */
using RenneZo.Models;
using SlideOverKit;
using System;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CounterOfferPage : CustomPage
    {

        /// <summary>
        /// The same instance is the binding context, so setting PageTitle in OnAppearing updates
        /// the bound views.
        /// </summary>
        readonly OfferOverViewViewModel _offerviewViewModel;

        public CounterOfferPage(OfferOverViewViewModel offerviewViewModel)
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            _offerviewViewModel = offerviewViewModel;
            BindingContext = _offerviewViewModel;
            SlideMenu = new SellerSlidingPanel();
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, so the title is set again when the user comes back to this
            // page.
            _offerviewViewModel.PageTitle = string.Format(LocalizationResources.offerTitle, LocalizationResources.offerCounter);
            base.OnAppearing();
        }

        private void Handle_Tapped_DetailLetter(object sender, EventArgs e)
        {
            // The cast requires the handler to be attached only to StackLayouts; any other sender
            // throws InvalidCastException.
            StackLayout stackLayout = (StackLayout)sender;
            // ClassId holds the letter's file name, or the localized not-available marker when
            // there is no letter.
            if (string.IsNullOrEmpty(stackLayout.ClassId) || stackLayout.ClassId.Equals(LocalizationResources.notAvailable))
            {
                Application.Current.MainPage.DisplayAlert(
                    LocalizationResources.error,
                    LocalizationResources.letterNotAvailable,
                    LocalizationResources.ok);
            }
            else
            {
                // The extension is taken from the last dot, so "offer.v2.png" gives ".png".
                // A ClassId without a dot gives an empty extension and opens the detail page.
                int dotIndex = stackLayout.ClassId.LastIndexOf(".");
                string fileExtention = dotIndex >= 0 ? stackLayout.ClassId.Substring(dotIndex) : string.Empty;

                // The comparison is case-sensitive, so "scan.JPG" goes to the detail page instead
                // of the image viewer.
                if (fileExtention.Equals(".jpg") || fileExtention.Equals(".png") || fileExtention.Equals(".jpeg"))
                {
                    Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(FileType.Photo, stackLayout.ClassId));
                }
                else
                {
                    Application.Current.MainPage.Navigation.PushAsync(new BuyerOfferDetailPage(stackLayout.ClassId));
                }
            }
        }
    }
}
