/*
 * Shows a PDF offer document and lets the user print or sign it. The constructor sets the title,
 * starts loading the PDF stream, wires the commands and starts the check that decides whether the
 * sign button appears. Both async steps are started without being awaited, so PdfDocumentStream
 * and IsSignInVisible arrive later through change notifications. Loading and printing both fall
 * back to Configuration.AgreementsContentUrl when the given URL is null or empty.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class BuyerOfferDetailViewModel : BaseViewModel
    {
        #region - Private variables

        private Stream _pdfDocumentStream;

        private bool _isSignInVisible;
        private string _pageTitle;
        #endregion

        #region - Commands 
        public ICommand PrintCommand { get; private set; }

        public ICommand SignCommand { get; private set; }

        #endregion

        /// <summary>
        /// Resolved on every access; MockUserAcceptanceService is used when DependencyService
        /// returns null.
        /// </summary>
        IUserAcceptanceService UserAcceptanceService => DependencyService.Get<IUserAcceptanceService>() ?? new MockUserAcceptanceService();

        #region - Constructor    
        public BuyerOfferDetailViewModel(string pdfUrl)
        {
            PageTitle = string.Format(LocalizationResources.offerTitle, LocalizationResources.offerDetail);
            // Not awaited, so the constructor returns before the stream is set.
            BindPdf(pdfUrl);
            PrintCommand = new Command(() => TapOnPrintButton(pdfUrl));
            SignCommand = new Command(TapOnSignButton);
            SignInVisibility();
        }
       
        /// <summary>
        /// Downloads the document through ICommonUtils.UrlToStream and publishes the stream for the
        /// bound viewer.
        /// </summary>
        private async Task BindPdf(string pdfUrl)
        {
            Stream stream = await DependencyService.Get<ICommonUtils>().UrlToStream(string.IsNullOrEmpty(pdfUrl) ? Configuration.AgreementsContentUrl : pdfUrl);
            PdfDocumentStream = stream;
        }
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }

            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }
        #endregion

        #region - Properites

        public Stream PdfDocumentStream
        {
            get
            {
                return _pdfDocumentStream;
            }

            set
            {
                _pdfDocumentStream = value;
                OnPropertyChanged("PdfDocumentStream");
            }
        }

       /// <summary>
       /// The sign button is hidden when GetESignContract reports true for the logged-in user, the
       /// configured property and "Contract", and shown otherwise.
       /// </summary>
       private async Task SignInVisibility()
        {
            if (await UserAcceptanceService.GetESignContract(Settings.LoggedInUserId, Configuration.PropertyId,"Contract"))
            {
                IsSignInVisible = false;
            }
            else
            {
                IsSignInVisible = true;
            }

        }

        public bool IsSignInVisible
        {
            get
            {
                return _isSignInVisible;
            }

            set
            {
                _isSignInVisible = value;
                OnPropertyChanged("IsSignInVisible");
            }
        }

        #endregion

        private async void TapOnSignButton()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ESignaturePage());
        }

        /// <summary>
        /// Prints from the same URL choice as BindPdf, passing an empty string as the second
        /// argument.
        /// </summary>
        private async void TapOnPrintButton(string pdfUrl)
        {
            await DependencyService.Get<ICommonUtils>().OpenPrint(string.IsNullOrEmpty(pdfUrl) ? Configuration.AgreementsContentUrl : pdfUrl, "");
        }
    }
}
