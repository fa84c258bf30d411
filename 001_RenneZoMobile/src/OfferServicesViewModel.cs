/*
 * Backs the buyer's offer hub for one listing. The constructor fills the header and address lines
 * from the list item and wires four commands that push pages. Each pushed page receives this view
 * model, so the letter pages and the submit page all work on the same OffersRequest. Round button
 * sizes are computed from the device idiom and screen width.
 */
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The buyer's offer on a listing: the three letters and the offer details. OffersRequest is
    /// the offer in progress, shared with the letter and submit pages.
    /// </summary>
    public class OfferServicesViewModel : BaseViewModel
    {
        private string _header;
        private string _address;
        private string _stateCityZip;
        private OffersRequest _offersRequest;
        /// <summary>
        /// Kept only to hand on to SubmitOfferPage.
        /// </summary>
        private ForSaleListingViewModel _forSaleViewModel;
        /// <summary>
        /// Handed to each letter page.
        /// </summary>
        private ForSaleListItem _listItem;

        public ICommand PreapprovalCommand { get; private set; }
        public ICommand BuyersLetterCommand { get; private set; }
        public ICommand OfferLetterCommand { get; private set; }
        public ICommand OfferDetailsCommand { get; private set; }

        /// <summary>
        /// offersRequest is a pending offer to continue, or null for a new one.
        /// </summary>
        public OfferServicesViewModel(ForSaleListingViewModel forSaleViewModel, ForSaleListItem listItem, OffersRequest offersRequest)
        {
            _forSaleViewModel = forSaleViewModel;
            _listItem = listItem;
            OffersRequest = offersRequest;
            Header = LocalizationResources.buyersOffer;
            Address = listItem?.Address;
            // With a null listItem, Address is null and StateCityZip becomes two spaces, since
            // each placeholder formats as empty.
            StateCityZip = string.Format("{0} {1} {2}", listItem?.City, listItem?.State, listItem?.Zip);
            // The three letter buttons open the same page type and differ only by the LetterType
            // they pass.
            PreapprovalCommand = new Command((obj) => OpenLetter(LetterType.PreApproval));
            BuyersLetterCommand = new Command((obj) => OpenLetter(LetterType.BUYER));
            OfferLetterCommand = new Command((obj) => OpenLetter(LetterType.Offer));
            OfferDetailsCommand = new Command(TapOnOfferDetails);
        }

        private void OpenLetter(LetterType letterType)
        {
            // The push is not awaited.
            Application.Current.MainPage.Navigation.PushAsync(new LetterPageTemplate(this, letterType, _listItem));
        }

        private void TapOnOfferDetails(object obj)
        {
            Application.Current.MainPage.Navigation.PushAsync(new SubmitOfferPage(this, _forSaleViewModel));
        }

        public OffersRequest OffersRequest
        {
            get { return _offersRequest; }
            // Only replacing the whole object raises a change; setting members inside the current
            // OffersRequest does not notify anything bound here.
            set
            {
                _offersRequest = value;
                OnPropertyChanged(nameof(OffersRequest));
            }
        }

        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }

        public string StateCityZip
        {
            get { return _stateCityZip; }
            set
            {
                _stateCityZip = value;
                OnPropertyChanged(nameof(StateCityZip));
            }
        }

        public string IconPreapprovalLetter => "ic_preapproval_letter.png";
        public string IconBuyersLetter => "ic_buyers_letter.png";
        public string IconOffersLetter => "ic_offer_letter.png";
        public string IconOfferDetail => "ic_offer_detail.png";

        /// <summary>
        /// Recomputed on every read and never raised as a change. A tablet gets a fixed 110. A
        /// phone gets a third of the screen width minus 30, so a 375-wide screen gives 95.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 110;
                }
                return (ScreenSize.ScreenWidth / 3) - 30;
            }
        }

        /// <summary>
        /// Half the size makes each square button a circle.
        /// </summary>
        public double ButtonCornerRadius => ButtonSize / 2.0;

        /// <summary>
        /// A row holds the round buttons plus their titles below them.
        /// </summary>
        public double LayoutSize => ButtonSize + 60;
    }
}
