/*
 * Chooses a page title and sign button state from the opener and button title, then loads the PDF
 * into a stream without waiting. Signing stamps the current UTC time on the profile held in
 * settings and saves it through the user service. Only a non-null save result counts as success
 * and hides the button.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A PDF (agreements, copyright or an uploaded letter) in the PDF viewer. The agreements can
    /// be accepted once by a logged-in user; the date is saved on the profile.
    /// </summary>
    public class AgreementsPrivacyViewModel : BaseViewModel
    {
        private Stream _pdfDocumentStream;
        private bool _isSignInVisible;
        private string _pageTitle;

        public ICommand SignCommand { get; private set; }

        /// <summary>
        /// Resolved from the dependency service on every access.
        /// </summary>
        IUserService UserService => DependencyService.Get<IUserService>();

        /// <summary>
        /// btnTitle is "CopyRight" for the copyright text; classType is the opener (a letter
        /// template shows a letter).
        /// </summary>
        public AgreementsPrivacyViewModel(object classType, string documentUrl, string btnTitle)
        {
            bool isLetter = classType is LetterTemplateViewModel;
            // Exact, case-sensitive match.
            bool isCopyRight = btnTitle == "CopyRight";
            if (isLetter)
            {
                PageTitle = string.Format(LocalizationResources.offerTitle, LocalizationResources.offerDetail);
            }
            else
            {
                PageTitle = isCopyRight ? LocalizationResources.copyRight : LocalizationResources.agreementsAndPrivacy;
            }
            // A null LoggedInUserDetails also makes the condition true; signing then returns
            // without doing anything.
            IsSignInVisible = !isLetter && !isCopyRight && Settings.IsLoggedIn && Settings.LoggedInUserDetails?.TermsSignedDate == null;
            SignCommand = new Command(TapOnSignBtn);
            // Not awaited; PdfDocumentStream is set later and raises its change notice then.
            BindPdf(documentUrl);
        }

        private async Task BindPdf(string documentUrl)
        {
            // A null or empty URL falls back to the agreements content URL.
            PdfDocumentStream = await DependencyService.Get<ICommonUtils>().UrlToStream(string.IsNullOrEmpty(documentUrl) ? Configuration.AgreementsContentUrl : documentUrl);
        }

        /// <summary>
        /// async void command handler, so every exception is caught and logged here; when
        /// IsInternetAvailable returns false nothing happens.
        /// </summary>
        private async void TapOnSignBtn(object obj)
        {
            if (!Utility.IsInternetAvailable())
                return;
            try
            {
                UserProfileRequest profile = Settings.LoggedInUserDetails;
                if (profile == null)
                    return;
                profile.TermsSignedDate = DateTime.UtcNow;
                if (await UserService.SaveUserProfile(profile) != null)
                {
                    IsSignInVisible = false;
                    DisplayAlertWithoutTitle(LocalizationResources.saveSuccessMsg);
                }
                else
                {
                    DisplayAlertWithoutTitle(LocalizationResources.FailureMessageDesc);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public Stream PdfDocumentStream
        {
            get { return _pdfDocumentStream; }
            set { SetProperty(ref _pdfDocumentStream, value); }
        }

        public bool IsSignInVisible
        {
            get { return _isSignInVisible; }
            set { SetProperty(ref _isSignInVisible, value); }
        }
    }
}
