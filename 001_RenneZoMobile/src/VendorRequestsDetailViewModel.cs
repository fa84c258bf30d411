/*
 * Presents one service request or quote on a detail page and drives the single action button
 * beneath it. The constructor copies display fields from the RequestsList passed in. Depending on
 * which localized button title it receives, it shows either request-style or quote-style fields
 * and title. The same title, kept in btntitle, later decides what the CreateQuotes command does:
 * open the invoice page, check payment before opening the quote page, or save the page as an
 * image. The Call, Email and VendorEmailViewModel helpers are all constructed with this model
 * passed in.
 */
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Vendor requests detail view model.
    /// </summary>
    public class VendorRequestsDetailViewModel : BaseViewModel
    {
        #region Private Variables

        string pageTitle;
        string name;
        string address;
        string titleOfService;
        string clientsDesc;
        string mail;
        string estimatedstartDate;
        string estimatedEndDate;
        string image;
        string dateSubmitted;
        string price;
        string descriptionTitle;
        string buttonTitle;
        bool isVisbleQuoteData;
        bool isVisbleMail;
        bool isVisibleCall;
        bool isVisibleMessage;
        bool isVisiblePhotosView;

        ObservableCollection<PhotoVideoModel> photos;
        /// <summary>
        /// Kept after construction because FillPhotos reads its photo list.
        /// </summary>
        public RequestsList RequestsList;
        Call call;
        Email email;
        /// <summary>
        /// Private copy of the button title read by the command, so a later change to ButtonTitle
        /// alters the label but not what the button does.
        /// </summary>
        string btntitle;
        #endregion

        #region Commands
        /// <summary>
        /// Create Quotes command.
        /// </summary>
        /// <value>The create quotes.</value>
        public ICommand CreateQuotes { get; private set; }
        VendorEmailViewModel vendorEmailModel;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="VendorRequestsDetailViewModel"/> class.
        /// </summary>
        /// <param name="requestsList">Requests list.</param>
        /// <param name="buttonTitle">Button title.</param>
        public VendorRequestsDetailViewModel(RequestsList requestsList, string buttonTitle)
        {
            // buttonTitle must be non-null, since Equals is called on it directly. Only three
            // titles are recognised; any other leaves the description title, quote fields and page
            // title unset.
            btntitle = buttonTitle;
            this.RequestsList = requestsList;
            ButtonTitle = btntitle;
            if (ButtonTitle.Equals(LocalizationResources.createInvoice))
            {
                DescriptionTitle = LocalizationResources.detail;
                IsVisibleQuotesData = true;
                EstimatedEndDate = this.RequestsList?.EstimatedEndDate;
                EstimatedStartDate = this.RequestsList?.EstimatedStartDate;
                Price = Utility.FormatPrice(RequestsList?.Amount);
                // Unlike the lines above, this dereferences RequestsList directly, so both quote
                // branches need a non-null requestsList.
                SubmittedDate = this.RequestsList.DateSubmitted;
                PageTitle = string.Format(LocalizationResources.projectsTitle, LocalizationResources.quotesDetail);
            }
            else if (ButtonTitle.Equals(LocalizationResources.createQuotes))
            {
                DescriptionTitle = LocalizationResources.clientsDescription;
                // Request view: the quote-only fields (dates, price, submitted date) stay hidden
                // and unset.
                IsVisibleQuotesData = false;
                PageTitle = string.Format(LocalizationResources.projectsTitle, LocalizationResources.requestDetails);
            }
            else if (ButtonTitle.Equals(LocalizationResources.print))
            {
                // Print shows the same quote fields as the invoice branch; only the command's
                // action differs.
                PageTitle = string.Format(LocalizationResources.projectsTitle, LocalizationResources.quotesDetail);
                DescriptionTitle = LocalizationResources.detail;
                IsVisibleQuotesData = true;
                EstimatedEndDate = this.RequestsList?.EstimatedEndDate;
                EstimatedStartDate = this.RequestsList?.EstimatedStartDate;
                Price = Utility.FormatPrice(RequestsList?.Amount);
                SubmittedDate = this.RequestsList.DateSubmitted;
            }
            Name = RequestsList?.Name;
            Address = RequestsList?.Address;
            TitleOfService = RequestsList?.ServiceTitle;
            ClientsDescription = RequestsList?.ServiceDescription;
            // A bundled grey placeholder replaces a missing profile image.
            Image = RequestsList?.Image != null ? RequestsList?.Image : "no_profile_gray.png";
            Photos = FillPhotos();
            // Photos is never null here because FillPhotos always returns a collection, empty when
            // the request has no photos.
            IsVisiblePhotosView = Photos.Count > 0 ? true : false;
            CreateQuotes = new Command(TapOnCreateInvoice);
            Call = new Call(this);
            // The email helper's address and phone come from the request; they stay null when the
            // request or its contact fields are missing.
            Email = new Email(null, this);
            Email.Mail = RequestsList?.Mail;
            Email.ContactPhone = RequestsList?.PhoneNumber;
            VendorEmailModel = new VendorEmailViewModel(this);
        }
        /// <summary>
        /// Taps the on create invoice.
        /// </summary>
        /// <param name="obj">Object.</param>
        async void TapOnCreateInvoice(object obj)
        {
            // Dispatches on btntitle with the same three titles as the constructor; any other
            // title does nothing. The command parameter matters only for print, where it must be
            // the page's Grid.
            if (btntitle.Equals(LocalizationResources.createInvoice))
            {
                new Action(() =>
                {
                    Application.Current.MainPage.Navigation.PushAsync(new CreateInvoiceUserPage(this));
                })();
            }
            else if (btntitle.Equals(LocalizationResources.createQuotes))
            {
                // Quote creation is gated on the vendor's payment status. Without payment, the
                // payment web page opens instead, with the activity id and role from Settings and
                // two empty strings.
                if (await Utility.IsVendorPaymentDone())
                {
                    new Action(() =>
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new CreateQuotesPage(this));
                        })();
                }
                else
                {
                    Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, "", "", Settings.ActivityByRoleModel.ActivityByRole);
                }
            }
            else if (btntitle.Equals(LocalizationResources.print))
            {
                var view = obj as Grid;
                // Both named children are looked up through the Grid. The image height adds the
                // header's height to the scroll view's full content height, so the capture covers
                // the whole scrolled content rather than only the visible part.
                var grcvHeaderView = view.FindByName<GradientContentView>("grcvHeaderView");
                var scrollView = view.FindByName<ScrollView>("scrollView");
                if (await DependencyService.Get<ICommonUtils>().GetWriteExternalStoragePermissionAsync())
                {
                    var imageFilePath = DependencyService.Get<ICommonUtils>().ConvertToImage(view, view.Width, grcvHeaderView.Height + scrollView.ContentSize.Height);
                    if (imageFilePath != null)
                    {
                        // Shown only when ConvertToImage returned a path.
                        DisplayAlertWithoutTitle(LocalizationResources.imageSaved);
                    }
                }
                else
                {
                    // When permission is not yet granted, only Android waits for a later answer;
                    // other platforms do nothing further.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // Unsubscribing first keeps a single handler even if print is tapped
                        // repeatedly before permission is decided.
                        MessagingCenter.Unsubscribe<string>(this, "WriteExternalStoragePermission");
                        MessagingCenter.Subscribe<string>(this, "WriteExternalStoragePermission", async (obj1) =>
                        {
                            // Only a message of exactly "1" triggers the capture; any other value,
                            // empty or null, leaves it undone. The handler reuses the Grid and
                            // children found when the button was tapped.
                            if (!string.IsNullOrEmpty(obj1) && obj1.Equals("1"))
                            {
                                var imageFilePath = DependencyService.Get<ICommonUtils>().ConvertToImage(view, view.Width, grcvHeaderView.Height + scrollView.ContentSize.Height);
                                if (imageFilePath != null)
                                {
                                    DisplayAlertWithoutTitle(LocalizationResources.imageSaved);
                                }
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Fills the photos.
        /// </summary>
        /// <returns>The photos.</returns>
        ObservableCollection<PhotoVideoModel> FillPhotos()
        {
            // Turns each photo URL into a photo entry that shows a camera icon with the URL as its
            // thumbnail. It returns an empty collection when RequestsList or its photos are
            // missing.
            ObservableCollection<PhotoVideoModel> photosViewModel = new ObservableCollection<PhotoVideoModel>();
            if (RequestsList != null && RequestsList.Photos != null && RequestsList.Photos.Count > 0)
            {
                foreach (var item in RequestsList.Photos)
                {
                    photosViewModel.Add(new PhotoVideoModel()
                    {
                        FileType = RenneZo.Models.FileType.Photo,
                        PhotoOrVideo = ImageSource.FromFile("ic_camera.png"),
                        ThumbnailUrl = item
                    });
                }
            }
            return photosViewModel;
        }
        #endregion

        #region Public Properties

        public string PageTitle
        {
            get
            {
                return pageTitle;
            }
            set
            {
                SetProperty(ref pageTitle, value);
            }
        }
        public double ButtonSize
        {
            get
            {
                // Tablets use 160; otherwise a third of the screen width minus 45, for example 80
                // for a width of 375.
                return Device.Idiom == TargetIdiom.Tablet ? 160 : ScreenSize.ScreenWidth / 3 - 45;
            }
        }
        public double ButtonCornerRadius
        {
            get
            {
                // Half of ButtonSize, so the square button is drawn round.
                return ButtonSize / 2;
            }
        }
        public string Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
                OnPropertyChanged("Image");
            }
        }
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
                OnPropertyChanged("Address");
            }
        }
        public string TitleOfService
        {
            get
            {
                return titleOfService;
            }
            set
            {
                titleOfService = value;
                OnPropertyChanged("TitleOfService");
            }
        }
        public string ClientsDescription
        {
            get
            {
                return clientsDesc;
            }
            set
            {
                clientsDesc = value;
                OnPropertyChanged("ClientsDescription");
            }
        }
        public string EstimatedStartDate
        {
            get
            {
                return estimatedstartDate;
            }
            set
            {
                estimatedstartDate = value;
                OnPropertyChanged("EstimatedStartDate");
            }
        }
        public string EstimatedEndDate
        {
            get
            {
                return estimatedEndDate;
            }
            set
            {
                estimatedEndDate = value;
                OnPropertyChanged("EstimatedEndDate");
            }
        }
        public string SubmittedDate
        {
            get
            {
                return dateSubmitted;
            }
            set
            {
                dateSubmitted = value;
                OnPropertyChanged("SubmittedDate");
            }
        }
        public string Price
        {
            get
            {
                return price;
            }
            set
            {
                price = value;
                OnPropertyChanged("Price");
            }
        }
        public string DescriptionTitle
        {
            get
            {
                return descriptionTitle;
            }
            set
            {
                descriptionTitle = value;
                OnPropertyChanged("DescriptionTitle");
            }
        }
        public bool IsVisibleQuotesData
        {
            get
            {
                return isVisbleQuoteData;
            }
            set
            {
                isVisbleQuoteData = value;
                OnPropertyChanged("IsVisibleQuotesData");
            }
        }
        public ObservableCollection<PhotoVideoModel> Photos
        {
            get
            {
                return photos;
            }
            set
            {
                photos = value;
                OnPropertyChanged("Photos");
            }
        }
        public bool IsVisiblePhotosView
        {
            get
            {
                return isVisiblePhotosView;
            }
            set
            {
                isVisiblePhotosView = value;
                OnPropertyChanged("IsVisiblePhotosView");
            }
        }
        public bool IsVisibleMail
        {
            get
            {
                return isVisbleMail;
            }
            set
            {
                isVisbleMail = value;
                OnPropertyChanged("IsVisibleMail");
            }
        }
        public bool IsVisibleCall
        {
            get
            {
                return isVisibleCall;
            }
            set
            {
                isVisibleCall = value;
                OnPropertyChanged("IsVisibleCall");
            }
        }
        public bool IsVisbleMessage
        {
            get
            {
                return isVisibleMessage;
            }
            set
            {
                isVisibleMessage = value;
                OnPropertyChanged("IsVisbleMessage");
            }
        }
        public Call Call
        {
            get
            {
                return call;
            }
            set
            {
                call = value;
                OnPropertyChanged("Call");
            }
        }
        public Email Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
                OnPropertyChanged("Email");
            }
        }
        public string Mail
        {
            get
            {
                return mail;
            }
            set
            {
                mail = value;
                OnPropertyChanged("Mail");
            }
        }
        public VendorEmailViewModel VendorEmailModel
        {
            get
            {
                return vendorEmailModel;
            }
            set
            {
                vendorEmailModel = value;
                OnPropertyChanged("VendorEmailModel");
            }
        }
        public string ButtonTitle
        {
            get
            {
                return buttonTitle;
            }
            set
            {
                buttonTitle = value;
                OnPropertyChanged("ButtonTitle");
            }
        }
        #endregion
    }
}
