/*
 * Shows an offer response page on which a seller sends either an acceptance or a rejection, using
 * one shared view model. Each time the page appears, the offer type chosen at construction decides
 * the title, the header, and the send button's text and command. Tapping a letter opens it
 * according to the value stored in the tapped layout's ClassId.
 */
using RenneZo.Models;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferResponsePage : CustomPage
    {
        OfferOverViewViewModel _offerviewViewModel;
        OfferType _offerType;
        /// <summary>
        /// The view model is both kept and used as the binding context, so the title and header set
        /// in UpdateData show up through bindings.
        /// </summary>
        public OfferResponsePage(OfferOverViewViewModel offerviewViewModel, OfferType offerType)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            _offerType = offerType;

            _offerviewViewModel = offerviewViewModel;
            BindingContext = _offerviewViewModel;

            SlideMenu = new SellerSlidingPanel();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the title, header and button are set again after
            // returning from a pushed or modal page.
            UpdateData();
        }

        void UpdateData()
        {
            // Any other OfferType value leaves the button's XAML text and command unchanged.
            switch (_offerType)
            {

                case OfferType.Accept:
                    _offerviewViewModel.PageTitle = string.Format(AppResources.LocalizationResources.offerTitle, AppResources.LocalizationResources.offerAcceptance);
                    _offerviewViewModel.Header = AppResources.LocalizationResources.acceptanceHeader;
                    btnSend.Text = AppResources.LocalizationResources.sendAcceptance;
                    btnSend.Command = _offerviewViewModel.SendAcceptanceCommand;
                    break;
                case OfferType.Reject:
                    _offerviewViewModel.PageTitle = string.Format(AppResources.LocalizationResources.offerTitle, AppResources.LocalizationResources.offerResponse);
                    _offerviewViewModel.Header = AppResources.LocalizationResources.rejectionHeader;
                    btnSend.Text = AppResources.LocalizationResources.sendRejection;
                    btnSend.Command = _offerviewViewModel.SendRejectionCommand;
                    break;
                default:
                    break;
            }
        }

        void Handle_Tapped_BuyerLetter(object sender, System.EventArgs e)
        {

        }

        void Handle_Tapped_DetailLetter(object sender, System.EventArgs e)
        {
            var view = (StackLayout)sender;
            // ClassId holds the letter reference. An empty value or the localized not-available
            // text shows an alert and opens nothing.
            if (string.IsNullOrEmpty(view.ClassId) || view.ClassId.Equals(AppResources.LocalizationResources.notAvailable))
            {
                Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.error, AppResources.LocalizationResources.letterNotAvailable, AppResources.LocalizationResources.ok);
                return;
            }

            // LastIndexOf takes the final dot, so "a.b.jpg" gives ".jpg". A ClassId without a dot
            // gives an empty extension and falls through to the detail page.
            var dotIndex = view.ClassId.LastIndexOf(".");
            var ext = dotIndex >= 0 ? view.ClassId.Substring(dotIndex) : string.Empty;
            if (ext.Equals(".jpg") || ext.Equals(".png") || ext.Equals(".jpeg"))
            {
                Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(FileType.Photo, view.ClassId));
                return;
            }

            // Everything that is not a matching image extension opens in the offer detail page.
            Application.Current.MainPage.Navigation.PushAsync(new BuyerOfferDetailPage(view.ClassId));
        }
    }
}
