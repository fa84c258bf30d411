/*
 * Presents one invoice and runs the action behind its main button, choosing both display and
 * behaviour from the runtime type of the caller object passed in. The constructor copies the
 * invoice model into formatted strings, with "N/A" for missing dates and fallbacks for amount, tax
 * and profile picture. The pay command does one of four things: submits the invoice through the
 * vendor invoice service in the create flows, marks it paid and resubmits it from the vendor list,
 * opens the payment page from the invoices list, or saves the on-screen scroll view as an image
 * for quotes. Service results are shown on a confirmation page.
 */
using RenneZo.Mobile.AppResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class SellerInvoiceViewModel : BaseViewModel
    {
        #region
        private string _pageTitle;
        private string _title;
        private string _address;
        private string _vendorName;
        private string _invoiceAmount;
        private string _invoiceNumber;
        private string _startDate;
        private string _endDate;
        private string _name;
        private string _submittedDate;
        private string _paidDate;
        private string _status, _description, _profile, _buttonTitle, _totalAmount;
        private double _tax;
        private bool _isvisibleHeader, _isVisibleContactView;
        private string _projectName, _titleOfService, _externalInvoiceNumber;
        private bool _isVisibleInvoiceLine;

        private List<InvoiceDetail> _invoiceDetails;

        private InvoiceDetailsModel _invoiceModel;
        private ObservableCollection<InvoiceDetail> _invoiceDetailData;
        #endregion
        #region
        public ICommand ContactCommand { get; private set; }
        public ICommand PayInvoiceCommand { get; private set; }
        #endregion
        #region private services objects
        /// <summary>
        /// Resolved once, when the view model is constructed, through DependencyService, and shared
        /// by both submission paths.
        /// </summary>
        private IVendorInvoiceService VendorInvoiceService = DependencyService.Get<IVendorInvoiceService>();

        #endregion
        public SellerInvoiceViewModel(InvoiceDetailsModel invoiceModel, object classType)
        {
            // Stored first because the VendorName choice below and every branch of the pay command
            // test its runtime type.
            _classType = classType;
            _invoiceModel = invoiceModel;

            ContactCommand = new Command(TapOnContactBtn);

            PayInvoiceCommand = new Command(TapOnPayInvoiceBtn);

            #region bind data
            Title = _invoiceModel?.ServiceTitle;
            ExternalInvoiceNumber = _invoiceModel?.ExternalInvoiceNumber;
            // InvoiceAmount and TotalAmount both show moneyUnit plus the formatted total, but only
            // TotalAmount substitutes "0" when the total is null. For example, a total of 1200.5
            // gives moneyUnit + FormatPrice("1200.5", false).
            InvoiceAmount = LocalizationResources.moneyUnit + Utility.FormatPrice(_invoiceModel?.TotalAmount.ToString(), false);
            TotalAmount = string.Format("{0}{1}", LocalizationResources.moneyUnit, _invoiceModel?.TotalAmount == null ? "0" : Utility.FormatPrice(_invoiceModel?.TotalAmount.ToString(), false));
            // Tax is 0 when the model or its tax is null.
            Tax = _invoiceModel?.Tax == null ? 0 : invoiceModel.Tax;


            InvoiceNumber = _invoiceModel?.InvoiceNumber;
            // Each date uses the MM/dd/yyyy pattern when present and shows "N/A" when the model or
            // the date is null.
            StartDate = _invoiceModel?.StartDate == null ? "N/A" : _invoiceModel?.StartDate.Value.ToString("MM/dd/yyyy");
            EndDate = _invoiceModel?.EndDate == null ? "N/A" : _invoiceModel?.EndDate.Value.ToString("MM/dd/yyyy");
            SubmittedDate = _invoiceModel?.SubmittedDate == null ? "N/A" : _invoiceModel?.SubmittedDate.Value.ToString("MM/dd/yyyy");
            PaidDate = _invoiceModel?.PaidDate == null ? "N/A" : _invoiceModel?.PaidDate.Value.ToString("MM/dd/yyyy");
            Status = _invoiceModel?.Status;
            
            // Falls back to a bundled grey placeholder image name when the model has no profile.
            Profile = !string.IsNullOrEmpty(_invoiceModel?.Profile) ? _invoiceModel?.Profile : "no_profile_gray.png";
            // On the vendor invoices list, the vendor name shown is the logged-in user's display
            // name; everywhere else it is the invoice's own Name.
            VendorName = _classType is VendorInvoicesPage ? Settings.LoggedInUserDetails?.DisplayName : _invoiceModel?.Name;
            Name = _invoiceModel?.Name;
            // The title embeds the invoice number through a localized format string; a null number
            // fills the placeholder with an empty value.
            PageTitle = string.Format(LocalizationResources.invoicePageTitle, InvoiceNumber);
            Description = _invoiceModel?.Description;
            Address = _invoiceModel?.Address;
            ProjectName = _invoiceModel?.ProjectName;
            InvoiceDetails = _invoiceModel?.InvoiceDetails;
            // The invoice line section shows only when there is at least one detail line; a null
            // or empty list hides it.
            IsVisibleInvoiceLine = InvoiceDetails != null && InvoiceDetails.Count > 0 ? true : false;

            // Runs after Name was copied, so in the create-invoice flow the Name binding ends up
            // empty while VendorName still holds the model's name.
            if (_classType is CreateInvoiceViewModel)
            {
                Name = string.Empty;
            }
            #endregion 
        }

        #region private methods
        /// <summary>
        /// Passes the page title, vendor name, profile image, and the model's address, phone and
        /// email to the contact page. The push is started without being awaited.
        /// </summary>
        private void TapOnContactBtn(object obj)
        {
            Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage(PageTitle, VendorName, _invoiceModel?.Address, Profile, _invoiceModel?.PhoneNumber, _invoiceModel?.ToEmail));
        }

        /// <summary>
        /// Dispatches on _classType. For a caller of any type not tested here, the tap does
        /// nothing.
        /// </summary>
        private async void TapOnPayInvoiceBtn(object obj)
        {
            if (_classType is CreateInvoiceViewModel || _classType is CreateInvoiceUserViewModel)
            {
                // With no connection, the method returns before building or sending anything.
                if (!Utility.IsInternetAvailable())
                    return;


                // Builds the request from the model and stamps the submission time with the
                // current UTC time. Unlike the paid path below, no Id, tax or paid date is set
                // here.
                VendorInvoiceRequest request = new VendorInvoiceRequest();
                request.ActivityById = _invoiceModel?.ActivityById;
                request.PropertyId = _invoiceModel?.PropertyId;
                request.ListingId = _invoiceModel?.ListingId;
                request.VendorId = _invoiceModel?.VendorId;
                request.PartitionKey = _invoiceModel?.PartitionKey;
                request.ServiceTitle = _invoiceModel?.ServiceTitle;
                request.InvoiceNumber = _invoiceModel?.InvoiceNumber;
                request.ExternalContactName = _invoiceModel?.ExternalContactName;
                request.ExternalContactEmailId = _invoiceModel?.ExternalContactEmailId;
                request.ExternalPropertyAddress = _invoiceModel?.ExternalPropertyAddress;
                request.ExternalInvoiceNumber = _invoiceModel?.ExternalInvoiceNumber;
                request.IsExternalInvoice = _invoiceModel.IsExternalInvoice;
                request.StartDate = _invoiceModel?.StartDate;
                request.EndDate = _invoiceModel?.EndDate;
                request.ServiceCost = _invoiceModel.ServiceCost;
                request.TotalAmount = _invoiceModel.TotalAmount;
                request.Description = _invoiceModel?.Description;
                request.Status = _invoiceModel?.Status;
                request.SubmittedDate = DateTime.UtcNow;
                request.ServiceRequestId = _invoiceModel?.ServiceRequestId;
                request.HomeServiceId = _invoiceModel?.HomeServiceId;
                request.ClientId = _invoiceModel?.ClientId;
                request.InvoiceDetails = _invoiceModel.InvoiceDetails;
                request.ProjectName = _invoiceModel?.ProjectName;
                request.QuoteId = _invoiceModel?.QuoteId;
                request.ClientRole = _invoiceModel?.ClientRole;

                // A non-empty string result counts as success, and an empty or null one as
                // failure. Both outcomes show a ConfirmationPage, which receives _classType in
                // this path.
                var result = await VendorInvoiceService.CreateVendorInvoice(request);

                if (!string.IsNullOrEmpty(result))
                {
                    string message = LocalizationResources.invoiceSubmittedSuccessfully;
                    await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(message, "", true, false, null, true, _classType));
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessageDesc, "", false, false, null, true, _classType));
                }
            }
            else
            {
                if (_classType is InvoicesPage)
                {
                    // From the invoices list, paying is handed to the payment page, with no
                    // invoice data passed.
                    await Application.Current.MainPage.Navigation.PushAsync(new PaymentPage());
                }
                else if (_classType is VendorInvoicesPage)
                {
                    if (!Utility.IsInternetAvailable())
                        return;

                    VendorInvoiceRequest request = new VendorInvoiceRequest();
                    // The paid path carries the model's Id. It copies Title, InvoiceNumber and
                    // Description from this view model's bound properties rather than from the
                    // model.
                    request.Id = _invoiceModel?.Id;
                    request.PropertyId = _invoiceModel?.PropertyId;
                    request.ListingId = _invoiceModel?.ListingId;
                    request.PartitionKey = _invoiceModel?.PartitionKey;
                    request.ClientId = _invoiceModel?.ClientId;
                    request.VendorId = _invoiceModel?.VendorId;
                    request.ServiceRequestId = _invoiceModel?.ServiceRequestId;
                    request.HomeServiceId = _invoiceModel?.HomeServiceId;
                    request.ServiceTitle = Title;
                    request.InvoiceNumber = InvoiceNumber;
                    request.ExternalInvoiceNumber = _invoiceModel?.ExternalInvoiceNumber;
                    request.IsExternalInvoice = _invoiceModel.IsExternalInvoice;
                    request.ExternalContactName = _invoiceModel?.ExternalContactName;
                    request.ExternalContactEmailId = _invoiceModel?.ExternalContactEmailId;
                    request.ExternalPropertyAddress = _invoiceModel?.ExternalPropertyAddress;
                    request.StartDate = _invoiceModel?.StartDate;
                    request.EndDate = _invoiceModel?.EndDate;
                    request.ServiceCost = _invoiceModel.ServiceCost;
                    request.Tax = _invoiceModel.Tax;
                    request.TotalAmount = _invoiceModel.TotalAmount;
                    request.Description = Description;
                    request.SubmittedDate = _invoiceModel?.SubmittedDate;
                    // An existing paid date is kept; otherwise the current UTC time is used. The
                    // status is forced to "Paid" on the next line.
                    request.PaidDate = _invoiceModel.PaidDate != null ? _invoiceModel.PaidDate : DateTime.UtcNow;
                    request.Status = "Paid";
                    request.ActivityById = _invoiceModel?.ActivityById;
                    request.isDeleted = _invoiceModel.isDeleted;
                    request.InvoiceDetails = _invoiceModel.InvoiceDetails;

                    // Uses the same CreateVendorInvoice call as the create path to send the paid
                    // invoice, but its confirmation pages receive null instead of _classType.
                    var result = await VendorInvoiceService.CreateVendorInvoice(request);

                    if (!string.IsNullOrEmpty(result))
                    {
                        string message = LocalizationResources.invoiceSubmittedSuccessfully;
                        await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(message, "", true, false, null, true, null));
                    }
                    else
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessageDesc, "", false, false, null, true, null));
                    }
                }
                else if (_classType is QuotesPage)
                {
                    // In the quotes flow, the command parameter is expected to be the ScrollView
                    // to capture.
                    ScrollView scrollview = obj as ScrollView;
                    if (!await DependencyService.Get<ICommonUtils>().GetWriteExternalStoragePermissionAsync())
                    {
                        //Just adding these lines in case, user STOPS/Revokes the permission given previously.. so we request for permission!
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            // Unsubscribing before subscribing keeps one handler per view model
                            // instance, so repeated taps do not stack up saves.
                            MessagingCenter.Unsubscribe<string>(this, "WriteExternalStoragePermission");
                            MessagingCenter.Subscribe<string>(this, "WriteExternalStoragePermission", async (obj1) =>
                            {
                                // The handler saves the image only when the message payload is
                                // exactly "1"; any other payload leaves the view unsaved.
                                if (!string.IsNullOrEmpty(obj1) && obj1.Equals("1"))
                                {
                                    var savedImage = DependencyService.Get<ICommonUtils>().ConvertToImage(scrollview, scrollview.Width, scrollview.Height, true);
                                    if (savedImage != null)
                                    {
                                        DisplayAlertWithoutTitle(LocalizationResources.imageSaved);
                                    }
                                }
                            }, null);

                        }
                        // Returns whether or not a handler was registered. On platforms other than
                        // Android, a missing permission ends the tap with no capture.
                        return;
                    }
                    // With permission granted, the scroll view is rendered to an image at its full
                    // width and height. A confirmation alert is shown when a result comes back.
                    var scrollImage = DependencyService.Get<ICommonUtils>().ConvertToImage(scrollview, scrollview.Width, scrollview.Height, true);
                    if (scrollImage != null)
                    {
                        DisplayAlertWithoutTitle(LocalizationResources.imageSaved);
                    }

                }
            }
        }
        #endregion
        #region bindable data
        /// <summary>
        /// Each property setter raises OnPropertyChanged with a literal name that must stay equal
        /// to the property name.
        /// </summary>
        public string PageTitle { get { return _pageTitle; } set { _pageTitle = value; OnPropertyChanged("PageTitle"); } }
        public bool IsVisibleHeader { get { return _isvisibleHeader; } set { _isvisibleHeader = value; OnPropertyChanged("IsVisibleHeader"); } }
        public string ButtonTitle { get { return _buttonTitle; } set { _buttonTitle = value; OnPropertyChanged("ButtonTitle"); } }
        public string Title { get { return _title; } set { _title = value; OnPropertyChanged("Title"); } }
        public string Address { get { return _address; } set { _address = value; OnPropertyChanged("Address"); } }
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged("Name"); } }
        public string VendorName { get { return _vendorName; } set { _vendorName = value; OnPropertyChanged("VendorName"); } }
        public string InvoiceAmount { get { return _invoiceAmount; } set { _invoiceAmount = value; OnPropertyChanged("InvoiceAmount"); } }
        public string InvoiceNumber { get { return _invoiceNumber; } set { _invoiceNumber = value; OnPropertyChanged("InvoiceNumber"); } }
        public string StartDate { get { return _startDate; } set { _startDate = value; OnPropertyChanged("StartDate"); } }
        public string EndDate { get { return _endDate; } set { _endDate = value; OnPropertyChanged("EndDate"); } }
        public string SubmittedDate { get { return _submittedDate; } set { _submittedDate = value; OnPropertyChanged("SubmittedDate"); } }
        public string PaidDate { get { return _paidDate; } set { _paidDate = value; OnPropertyChanged("PaidDate"); } }
        public string Description { get { return _description; } set { _description = value; OnPropertyChanged("Description"); } }
        public string Profile { get { return _profile; } set { _profile = value; OnPropertyChanged("Profile"); } }
        public string Status { get { return _status; } set { _status = value; OnPropertyChanged("Status"); } }
        /// <summary>
        /// Tax is kept as a number, unlike the amount fields, which hold display-ready strings.
        /// </summary>
        public double Tax { get { return _tax; } set { _tax = value; OnPropertyChanged("Tax"); } }
        public string TotalAmount { get { return _totalAmount; } set { _totalAmount = value; OnPropertyChanged("TotalAmount"); } }
        public string ProjectName { get { return _projectName; } set { _projectName = value; OnPropertyChanged("ProjectName"); } }

        public List<InvoiceDetail> InvoiceDetails
        {
            get { return _invoiceDetails; }
            set
            {
                _invoiceDetails = value;
                OnPropertyChanged("InvoiceDetails");
            }
        }

        public bool IsVisibleInvoiceLine
        {
            get { return _isVisibleInvoiceLine; }
            set
            {
                _isVisibleInvoiceLine = value;
                OnPropertyChanged("IsVisibleInvoiceLine");
            }
        }
        public string TitleOfService { get { return _titleOfService; } set { _titleOfService = value; OnPropertyChanged("TitleOfService"); } }
        public string ExternalInvoiceNumber { get { return _externalInvoiceNumber; } set { _externalInvoiceNumber = value; OnPropertyChanged("ExternalInvoiceNumber"); } }

        /// <summary>
        /// Holds the caller passed to the constructor. Only its runtime type is inspected, against
        /// the page and view model types tested in the constructor and the pay command.
        /// </summary>
        private object _classType;
        #endregion
    }
}
