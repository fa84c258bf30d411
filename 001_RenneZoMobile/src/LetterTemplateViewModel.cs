/*
 * Drives a page where a buyer uploads, views or deletes one kind of offer letter for a listing:
 * pre-approval, buyer letter or offer letter. The letter type given to the constructor sets the
 * page text and the field name sent to the offer service. Uploads come from the photo gallery,
 * where the image goes through the image resizer first, or from the document picker, where the
 * extension is checked against a fixed list. Both paths end in one service call. The offer record
 * returned by that call replaces the OffersRequest on the shared OfferServicesViewModel, and its
 * Id and letter URLs then drive later view and delete taps.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Keeps one letter type and the listing it belongs to. It reads and replaces the OffersRequest
    /// of the OfferServicesViewModel it was built with, so that object is state shared between this
    /// page and the rest of the offer flow.
    /// </summary>
    public class LetterTemplateViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _letterHeader;
        private string _letterDesc;
        private string _letterFilesAccepted;

        private LetterType _letterType;
        private ForSaleListItem _listItem;
        private OfferServicesViewModel _offerServicesViewModel;

        /// <summary>
        /// Resolved once per instance; both the upload and the delete paths call
        /// UploadOfferPreApproval on this service.
        /// </summary>
        private IOffersService OfferService = DependencyService.Get<IOffersService>();

        /// <summary>
        /// The fields must be set before SetPage runs, because SetPage switches on _letterType.
        /// LetterHeader is the pre-approval header for every letter type; only the title and
        /// description vary.
        /// </summary>
        public LetterTemplateViewModel(OfferServicesViewModel offerServicesViewModel, LetterType letterType, ForSaleListItem listItem)
        {
            _offerServicesViewModel = offerServicesViewModel;
            _letterType = letterType;
            _listItem = listItem;
            SetPage();
            LetterHeader = LocalizationResources.preapprovalLetterHeader;
            // filesAcceptedVales is used as a format string, with filesAcceptedArray filled into
            // it.
            LetterFilesAccepted = string.Format(LocalizationResources.filesAcceptedVales, LocalizationResources.filesAcceptedArray);
            UploadCommand = new Command(TapOnUploadButton);
            ViewCommand = new Command(TapOnViewButton);
            DeleteCommand = new Command(TapOnDeleteButton);
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                SetProperty(ref _pageTitle, value);
            }
        }

        public string LetterHeader
        {
            get
            {
                return _letterHeader;
            }
            set
            {
                _letterHeader = value;
                OnPropertyChanged("LetterHeader");
            }
        }

        public string LetterDesc
        {
            get
            {
                return _letterDesc;
            }
            set
            {
                _letterDesc = value;
                OnPropertyChanged("LetterDesc");
            }
        }

        public string LetterFilesAccepted
        {
            get
            {
                return _letterFilesAccepted;
            }
            set
            {
                _letterFilesAccepted = value;
                OnPropertyChanged("LetterFilesAccepted");
            }
        }

        public ICommand UploadCommand { get; private set; }

        public ICommand ViewCommand { get; private set; }

        public ICommand DeleteCommand { get; private set; }

        /// <summary>
        /// buyerOfferTitle is a format string that receives the letter-specific name. A LetterType
        /// outside the three cases leaves PageTitle and LetterDesc unset.
        /// </summary>
        private void SetPage()
        {
            switch (_letterType)
            {
                case LetterType.PreApproval:
                    PageTitle = string.Format(LocalizationResources.buyerOfferTitle, LocalizationResources.uploadPreapprovalLetter);
                    LetterDesc = LocalizationResources.preapprovalLetterDesc;
                    break;
                case LetterType.BUYER:
                    PageTitle = string.Format(LocalizationResources.buyerOfferTitle, LocalizationResources.buyerLetter);
                    LetterDesc = LocalizationResources.buyerLetterDesc;
                    break;
                case LetterType.Offer:
                    PageTitle = string.Format(LocalizationResources.buyerOfferTitle, LocalizationResources.offerLetter);
                    LetterDesc = LocalizationResources.offerLetterDesc;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Compares the chosen button text with the literals "Photos" and "Documents". Any other
        /// result, such as Cancel, does nothing.
        /// </summary>
        private async void TapOnUploadButton(object obj)
        {
            string action = await Application.Current.MainPage.DisplayActionSheet("Select Option", "Cancel", null, "Photos", "Documents");
            if (action != null)
            {
                if (action.Equals("Photos"))
                {
                    // OpenGallery is not awaited, so this handler finishes while the picker may
                    // still be open. Failures are logged inside OpenGallery.
                    OpenGallery();
                }
                else if (action.Equals("Documents"))
                {
                    // Without write permission, the picker is not opened now. On Android a handler
                    // is registered for the "WriteExternalStoragePermission" message, and it opens
                    // the picker only when the message carries "1". Unsubscribing first stops
                    // repeated taps from stacking handlers. On other platforms the tap simply
                    // ends.
                    if (!await DependencyService.Get<ICommonUtils>().GetWriteExternalStoragePermissionAsync())
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            MessagingCenter.Unsubscribe<string>(this, "WriteExternalStoragePermission");
                            MessagingCenter.Subscribe<string>(this, "WriteExternalStoragePermission", (args) =>
                            {
                                if (!string.IsNullOrEmpty(args) && args.Equals("1"))
                                {
                                    GetFile();
                                }
                            });
                        }
                        return;
                    }
                    GetFile();
                }
            }
        }

        /// <summary>
        /// Initializes the media plugin and alerts when photo picking is unsupported. Otherwise it
        /// hands the picked photo to UploadImage, which ignores a null result. Any exception is
        /// logged and not rethrown.
        /// </summary>
        private async Task OpenGallery()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.photoNotSupported, LocalizationResources.photoPermissionNotGranted, LocalizationResources.ok);
                    return;
                }

                MediaFile file = await CrossMedia.Current.PickPhotoAsync();
                await UploadImage(file);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Copies the photo stream into a byte array and passes it to IImageResizer with 600 and
        /// 600 as arguments. It then uploads the returned bytes tagged with the extension taken
        /// from the file path.
        /// </summary>
        private async Task UploadImage(MediaFile file)
        {
            try
            {
                if (file == null)
                {
                    return;
                }

                using (var stream = file.GetStream())
                {
                    byte[] bytes;
                    using (var ms = new System.IO.MemoryStream())
                    {
                        stream.CopyTo(ms);
                        bytes = ms.ToArray();
                    }
                    byte[] resizedBytes = await DependencyService.Get<IImageResizer>().ResizeImage(bytes, 600, 600);
                    // The extension is everything after the last dot, lower-cased:
                    // "/pics/IMG_01.JPG" gives "jpg". With no dot, LastIndexOf returns -1, so the
                    // start is 0 and the length is Length - (-1) - 1 = Length, giving the whole
                    // path.
                    string fileExtention = file.Path.Substring(file.Path.LastIndexOf(".") + 1, file.Path.Length - file.Path.LastIndexOf(".") - 1).ToLower();
                    await UploadOfferPreApprovalAPI(resizedBytes, fileExtention);
                }
                file.Dispose();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        /// <summary>
        /// Opens the platform file picker; a null result means nothing was picked. Only png, jpg,
        /// jpeg, doc, docx, pdf and gif are uploaded, using the picker's raw bytes without
        /// resizing. Any other extension gets an alert that names it.
        /// </summary>
        private async void GetFile()
        {
            try
            {
                var file = await CrossFilePicker.Current.PickFile().ConfigureAwait(true);
                if (file == null)
                {
                    return;
                }

                // Uses the same after-last-dot rule as UploadImage: "Offer.Letter.PDF" gives
                // "pdf".
                string fileExtention = file.FileName.Substring(file.FileName.LastIndexOf(".") + 1, file.FileName.Length - file.FileName.LastIndexOf(".") - 1).ToLower();
                if (fileExtention.Equals("png") || fileExtention.Equals("jpg") || fileExtention.Equals("jpeg") ||
                    fileExtention.Equals("doc") || fileExtention.Equals("docx") || fileExtention.Equals("pdf") ||
                    fileExtention.Equals("gif"))
                {
                    await UploadOfferPreApprovalAPI(file.DataArray, fileExtention);
                }
                else
                {
                    DisplayAlert(string.Format(LocalizationResources.fileNotSupported, fileExtention));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Builds the request for a buyer's original offer, carrying the listing's property,
        /// listing and seller ids and the logged-in user as buyer. A non-null result becomes the
        /// shared OffersRequest. A null result only shows a failure alert, and exceptions are
        /// logged.
        /// </summary>
        private async Task UploadOfferPreApprovalAPI(byte[] fileArray, string extensionType)
        {
            try
            {
                PartialOfferInputParams inputs = new PartialOfferInputParams();
                inputs.PropertyId = _listItem.PropertyId;
                inputs.ListingId = _listItem.ListingId;
                inputs.DeleteFileName = string.Empty;
                inputs.OfferBy = "Buyer";
                inputs.BuyerAgentId = string.Empty;
                inputs.BuyerId = Settings.LoggedInUserId;
                // A null SellerAgentId is sent as an empty string.
                inputs.SellerAgentId = _listItem.SellerAgentId != null ? _listItem.SellerAgentId : string.Empty;
                inputs.SellerId = _listItem.SellerId;
                inputs.OfferType = "OriginalOffer";
                inputs.File = fileArray;
                // The service receives the extension with a leading dot, so "pdf" becomes ".pdf".
                inputs.FileExtension = "." + extensionType;

                // These names match the OffersRequest properties that TapOnViewButton reads for
                // each letter type. TapOnDeleteButton sends the same names.
                switch (_letterType)
                {
                    case LetterType.PreApproval:
                        inputs.UploadingFileType = "PreApprovedUrl";
                        break;
                    case LetterType.BUYER:
                        inputs.UploadingFileType = "BuyerLetterUrl";
                        break;
                    case LetterType.Offer:
                        inputs.UploadingFileType = "DetailedOfferLetterUrl";
                        break;
                    default:
                        break;
                }

                // When the shared request already has an Id, that Id is sent; otherwise OfferId is
                // empty. In both cases the returned record, including its Id, becomes the shared
                // request used by later uploads, views and deletes.
                if ((_offerServicesViewModel.OffersRequest != null) && (!string.IsNullOrEmpty(_offerServicesViewModel.OffersRequest?.Id)))
                {
                    inputs.OfferId = _offerServicesViewModel.OffersRequest?.Id;
                }
                else
                {
                    inputs.OfferId = string.Empty;
                }

                var result = await OfferService.UploadOfferPreApproval(inputs);
                if (result != null)
                {
                    if (_offerServicesViewModel.OffersRequest == null)
                    {
                        _offerServicesViewModel.OffersRequest = new OffersRequest();
                    }
                    _offerServicesViewModel.OffersRequest = result;
                    // The message formats _letterType directly, so the enum name, for example
                    // "PreApproval", appears in the text.
                    DisplayAlertWithoutTitle(string.Format(LocalizationResources.fileUploadedSuccessfully, _letterType));
                }
                else
                {
                    DisplayAlert(string.Format(LocalizationResources.fileUploadFailed, _letterType));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        /// <summary>
        /// Takes the URL stored for this letter type on the shared request and chooses a viewer by
        /// the extension after its last dot. png, jpg and jpeg open in a modal image viewer, and
        /// doc and docx open in WebDocumentPage. Anything else, such as pdf or gif, opens in
        /// AgreementsPrivacyPage. A missing or empty URL only shows letterNotAvailable.
        /// </summary>
        private void TapOnViewButton(object obj)
        {
            string fileURL = string.Empty;
            switch (_letterType)
            {
                case LetterType.PreApproval:
                    fileURL = _offerServicesViewModel.OffersRequest?.PreApprovedUrl;
                    break;
                case LetterType.BUYER:
                    fileURL = _offerServicesViewModel.OffersRequest?.BuyerLetterUrl;
                    break;
                case LetterType.Offer:
                    fileURL = _offerServicesViewModel.OffersRequest?.DetailedOfferLetterUrl;
                    break;
                default:
                    break;
            }

            if (string.IsNullOrEmpty(fileURL))
            {
                DisplayAlert(LocalizationResources.letterNotAvailable);
                return;
            }

            string fileExtention = fileURL.Substring(fileURL.LastIndexOf(".") + 1, fileURL.Length - fileURL.LastIndexOf(".") - 1).ToLower();
            if (fileExtention.Equals("png") || fileExtention.Equals("jpg") || fileExtention.Equals("jpeg"))
            {
                Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(FileType.Photo, fileURL));
            }
            else if (fileExtention.Equals("doc") || fileExtention.Equals("docx"))
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android the file URL is appended to the Google Docs viewer's embed
                    // address; other platforms load the file URL directly.
                    fileURL = "http://docs.google.com/gview?embedded=true&url=" + fileURL;
                }
                Application.Current.MainPage.Navigation.PushAsync(new WebDocumentPage(_letterType, fileURL));
            }
            else
            {
                Application.Current.MainPage.Navigation.PushAsync(new AgreementsPrivacyPage(this, fileURL,""));
            }
        }

        /// <summary>
        /// Deletion also goes through UploadOfferPreApproval: no File is set, and DeleteFileName
        /// carries the stored URL for this letter type along with the matching UploadingFileType.
        /// Nothing is sent unless the shared request already has an Id.
        /// </summary>
        private async void TapOnDeleteButton(object obj)
        {
            PartialOfferInputParams inputs = new PartialOfferInputParams();

            if ((_offerServicesViewModel.OffersRequest == null) || (string.IsNullOrEmpty(_offerServicesViewModel.OffersRequest.Id)))
            {
                return;
            }
            inputs.OfferId = _offerServicesViewModel.OffersRequest.Id;
            inputs.PropertyId = _listItem.PropertyId;
            inputs.ListingId = _listItem.ListingId;
            switch (_letterType)
            {
                case LetterType.PreApproval:
                    inputs.UploadingFileType = "PreApprovedUrl";
                    inputs.DeleteFileName = _offerServicesViewModel.OffersRequest.PreApprovedUrl;
                    break;
                case LetterType.BUYER:
                    inputs.UploadingFileType = "BuyerLetterUrl";
                    inputs.DeleteFileName = _offerServicesViewModel.OffersRequest.BuyerLetterUrl;
                    break;
                case LetterType.Offer:
                    inputs.UploadingFileType = "DetailedOfferLetterUrl";
                    inputs.DeleteFileName = _offerServicesViewModel.OffersRequest.DetailedOfferLetterUrl;
                    break;
                default:
                    break;
            }

            // A non-null result replaces the shared request, so a later View tap reads whatever
            // URL that record now holds. A null result shows nothing.
            var result = await OfferService.UploadOfferPreApproval(inputs);
            if (result != null)
            {
                _offerServicesViewModel.OffersRequest = result;
                DisplayAlert(string.Format(LocalizationResources.fileDeletedSuccessfully, _letterType));
            }
        }

    }
}
