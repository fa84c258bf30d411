/*
 * Backs the screen where a vendor invoices a client for an existing service request. The
 * constructor copies the client's image, name, address, service title and description from the
 * given VendorRequestsDetailViewModel. It then starts an asynchronous request for a new invoice
 * number, which is prefixed with the vendor's name once it arrives. When the invoice command
 * fires, the vendor's payment status is checked first, then the form is validated in a fixed
 * order; each failure shows an alert and ends the handler. A valid form becomes an
 * InvoiceDetailsModel built from the request's ids and the rows in TaxItemsData, and
 * SellerInvoicePage is pushed with that model and this view model.
 */
using RenneZo.Mobile.AppResources;
using Newtonsoft.Json;
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class CreateInvoiceUserViewModel : BaseViewModel
    {
        private string _name;
        private string _address;
        private string _titleOfService;
        private string _vendorName;
        private string _totalAmount;
        private string _serviceCost;
        private string _invoiceNumber;
        private string _description;
        private string _externalInvoiceNumber;
        private bool _isVisibleMail, _isVisibleCall, _isVisibleMessage;
        private string _image;
        private DateTime _startDate, _endDate;
        private int _tax;
        private bool _isvisibleHeader;
        private ObservableCollection<TaxItems> _taxItemsData;
        private string _unitAmount;
        private string _title;
        private string _quantity;
        private string _projectName;

        /// <summary>
        /// Source of the request ids, client details and contact phone, read in the constructor and
        /// again when the invoice is built; the constructor dereferences it directly, so a null
        /// argument throws there.
        /// </summary>
        public VendorRequestsDetailViewModel _requestsDetailViewModel;

        Call _call;
        Email _email;


        public ICommand InvoiceCommand { get; private set; }

        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService when the instance is created, and used
        /// in this class only to obtain the invoice number.
        /// </summary>
        private IVendorInvoiceService VendorInvoiceService = DependencyService.Get<IVendorInvoiceService>();
        public CreateInvoiceUserViewModel(VendorRequestsDetailViewModel requestsDetailViewModel)
        {
            _requestsDetailViewModel = requestsDetailViewModel;
            // Falls back to a bundled grey placeholder when the request has no image; the same
            // fallback is applied again to the invoice's Profile field.
            Image = _requestsDetailViewModel.Image != null ? _requestsDetailViewModel.Image : "no_profile_gray.png";
            Name = _requestsDetailViewModel.Name;
            Address = _requestsDetailViewModel.Address;
            // Null when no logged-in user details are stored, in which case GetInvoiceNumber
            // builds the number with an empty prefix.
            VendorName = Settings.LoggedInUserDetails?.DisplayName;
            TitleOfService = _requestsDetailViewModel.TitleOfService;
            Description = _requestsDetailViewModel.ClientsDescription;
            InvoiceCommand = new Command(TapOnInvoiceBtn);
            Tax = 0;

            // Not awaited: the constructor returns at once and InvoiceNumber stays null until the
            // service answers. VendorName is assigned above, so the prefix can use it.
            GetInvoiceNumber();

            Call = new Call(this, "");
            Email = new Email(null, this);
        }
        /// <summary>
        /// Asks the invoice service for the next number for the logged-in user and stores it with
        /// the vendor-name prefix. A null result leaves InvoiceNumber unchanged.
        /// </summary>
        private async void GetInvoiceNumber()
        {
            var invoiceNumber = await VendorInvoiceService.CreateInvoiceNumber(Settings.LoggedInUserId);
            if (invoiceNumber != null)
            {
                // A null VendorName is treated as empty. Spaces are removed and the name is
                // lower-cased before the number is appended, so "Ab Cd" with 42 gives "abcd42".
                string name = (VendorName ?? "").Replace(" ", "").ToLower() + invoiceNumber;
                InvoiceNumber = name;

            }
        }

        public float GetTaxCalculationAmount()
        {
            return 0;
        }

        /// <summary>
        /// Handles the invoice command. Checks run in this order, and the first failure ends the
        /// handler: vendor payment, external invoice number, project name, start and end dates,
        /// service cost, description, then each line item. Nothing is sent to a service here; the
        /// built model is handed to SellerInvoicePage.
        /// </summary>
        private async void TapOnInvoiceBtn(object obj)
        {
            // Payment open

            var isVendorPaymentDone = await Utility.IsVendorPaymentDone();
            // An unpaid vendor is sent to the payment web page before any field is validated, and
            // the form keeps its input for a later tap.
            if (!isVendorPaymentDone)
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, "", "", Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }


            if (string.IsNullOrEmpty(ExternalInvoiceNumber))
            {
                DisplayAlert(LocalizationResources.externalInvoiceNumber);
                return;
            }

            if (string.IsNullOrEmpty(ProjectName))
            {
                DisplayAlert(LocalizationResources.projectName);
                return;
            }

            // Comparing .Date drops the time of day, so a start date earlier today still passes
            // while yesterday fails.
            if (StartDate.Date < DateTime.Now.Date)
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.error, string.Format(LocalizationResources.validateDate, LocalizationResources.startDate), LocalizationResources.ok);
                return;
            }

            if (EndDate.Date < DateTime.Now.Date)
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.error, string.Format(LocalizationResources.validateDate, LocalizationResources.endDate), LocalizationResources.ok);
                return;
            }

            // Equal start and end dates are allowed; only a start after the end is rejected.
            if (StartDate.Date > EndDate.Date)
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.error, LocalizationResources.VendorDateConf, LocalizationResources.ok);

                return;
            }

            if (string.IsNullOrEmpty(ServiceCost) || !double.TryParse(ServiceCost, out _))
            {
                DisplayAlert(LocalizationResources.serviceCost);
                return;
            }

            if (string.IsNullOrEmpty(Description))
            {
                DisplayAlert(LocalizationResources.description);
                return;
            }

            var invoiceDetails = new InvoiceDetailsModel();

            invoiceDetails.ActivityById = Settings.LoggedInUserId;
            // Each id is read through ?., so a missing RequestsList yields null ids rather than an
            // exception.
            invoiceDetails.PropertyId = _requestsDetailViewModel.RequestsList?.PropertyId;
            invoiceDetails.ListingId = _requestsDetailViewModel.RequestsList?.ListingId;
            invoiceDetails.VendorId = _requestsDetailViewModel.RequestsList?.VendorId;
            invoiceDetails.ServiceRequestId = _requestsDetailViewModel.RequestsList?.Id;
            invoiceDetails.HomeServiceId = _requestsDetailViewModel.RequestsList?.ServiceDocId;
            invoiceDetails.ClientId = _requestsDetailViewModel.RequestsList?.ProspectId;
            invoiceDetails.PartitionKey = _requestsDetailViewModel.RequestsList?.PartitionKey;
            invoiceDetails.ServiceTitle = TitleOfService;
            invoiceDetails.InvoiceNumber = InvoiceNumber;
            invoiceDetails.ExternalInvoiceNumber = ExternalInvoiceNumber;
            invoiceDetails.IsExternalInvoice = false;
            invoiceDetails.StartDate = StartDate;
            invoiceDetails.EndDate = EndDate;
            invoiceDetails.ServiceCost = Convert.ToDouble(ServiceCost);
            invoiceDetails.TotalAmount = Convert.ToDouble(TotalAmount);
            invoiceDetails.Description = Description;
            invoiceDetails.SubmittedDate = DateTime.UtcNow;
            invoiceDetails.Status = "Invoiced";
            invoiceDetails.Profile = _requestsDetailViewModel.Image != null ? _requestsDetailViewModel.Image : "no_profile_gray.png";
            invoiceDetails.Name = _requestsDetailViewModel.Name;
            invoiceDetails.Address = _requestsDetailViewModel.Address;
            // The phone comes from the request view model's Email object and is null when that
            // object is null.
            invoiceDetails.PhoneNumber = _requestsDetailViewModel.Email?.ContactPhone;
            invoiceDetails.ProjectName = ProjectName;
            invoiceDetails.QuoteId = _requestsDetailViewModel.RequestsList?.QuoteId;
            invoiceDetails.ClientRole = _requestsDetailViewModel.RequestsList?.ClientRole;

            List<InvoiceDetail> invoiceItems = new List<InvoiceDetail>();
            // Rows are converted in collection order. A bad row ends the handler, so a partial
            // item list is never pushed.
            foreach (var taxItem in TaxItemsData)
            {
                InvoiceDetail invoiceDetail = new InvoiceDetail();
                invoiceDetail.Item = taxItem.Item;
                // Thousands separators are stripped, so "1,250" parses as 1250. A
                // quantity that is not a whole number fails validation, and the handler
                // ends before any page is pushed.
                if (!int.TryParse(taxItem.Quantity.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, ""), out int quantity) || !double.TryParse(taxItem.UnitCost.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, ""), out double unitCost))
                {
                    DisplayAlert(taxItem.Item);
                    return;
                }
                invoiceDetail.Quantity = quantity;
                // The unit cost is narrowed to float, so digits beyond about seven significant
                // figures are lost.
                invoiceDetail.UnitCost = (float)unitCost;
                // The row total is computed in float; for example, a quantity of 3 and a unit cost
                // of 12.5 give 37.5.
                invoiceDetail.TotalCost = (float)Convert.ToDouble(invoiceDetail.Quantity * invoiceDetail.UnitCost);
                // Tax is converted without the TryParse step used for quantity and unit cost; a
                // null Tax becomes 0. Tax is stored per row but not added to TotalCost.
                invoiceDetail.Tax = (float)Convert.ToDouble(taxItem.Tax);

                invoiceItems.Add(invoiceDetail);
            }

            invoiceDetails.InvoiceDetails = invoiceItems;
            // The total is the plain sum of row TotalCost values with tax excluded: rows of 37.5
            // and 20 give 57.5, and an empty TaxItemsData gives 0.
            invoiceDetails.TotalAmount = invoiceItems.Sum(x => x.TotalCost);

            // PushAsync is not awaited, so the handler returns before navigation completes.
            Application.Current.MainPage.Navigation.PushAsync(new SellerInvoicePage(invoiceDetails, this));
        }

        /// <summary>
        /// Inserts the field name into the localized validateField message and shows it in an error
        /// alert that is not awaited.
        /// </summary>
        public void DisplayAlert(string alert)
        {
            Application.Current.MainPage.DisplayAlert(LocalizationResources.error, string.Format(LocalizationResources.validateField, alert), LocalizationResources.ok);

        }

        /// <summary>
        /// Tablets get a fixed 160. Other devices take a third of the screen width minus 45, so a
        /// width of 360 gives 75.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 160;
                else
                    return ((ScreenSize.ScreenWidth) / 3) - 45;
            }
        }

        /// <summary>
        /// Half of ButtonSize, for example 37.5 when the size is 75.
        /// </summary>
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }

        /// <summary>
        /// Each property below stores its value and raises a change notification under its own
        /// name, which is what bound views react to.
        /// </summary>
        public string Image
        {
            get { return _image; }
            set { _image = value; OnPropertyChanged("Image"); }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }
        public string Address
        {
            get { return _address; }
            set { _address = value; OnPropertyChanged("Address"); }
        }
        public string TitleOfService
        {
            get { return _titleOfService; }
            set { _titleOfService = value; OnPropertyChanged("TitleOfService"); }
        }
        public string VendorName
        {
            get { return _vendorName; }
            set { _vendorName = value; OnPropertyChanged("VendorName"); }
        }

        /// <summary>
        /// Null until GetInvoiceNumber completes, and copied into the invoice as it stands.
        /// </summary>
        public string InvoiceNumber
        {
            get { return _invoiceNumber; }
            set { _invoiceNumber = value; OnPropertyChanged("InvoiceNumber"); }
        }
        public string ServiceCost
        {
            get { return _serviceCost; }
            set { _serviceCost = value; OnPropertyChanged("ServiceCost"); }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }
        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; OnPropertyChanged("StartDate"); }
        }
        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; OnPropertyChanged("EndDate"); }
        }
        public int Tax
        {
            get { return _tax; }
            set { _tax = value; OnPropertyChanged("Tax"); }
        }

        public string TotalAmount
        {
            get { return _totalAmount; }
            set { _totalAmount = value; OnPropertyChanged("TotalAmount"); }
        }
        public string ExternalInvoiceNumber
        {
            get { return _externalInvoiceNumber; }
            set { _externalInvoiceNumber = value; OnPropertyChanged("ExternalInvoiceNumber"); }
        }

        public bool IsVisibleMail
        {
            get { return _isVisibleMail; }
            set { _isVisibleMail = value; OnPropertyChanged("IsVisibleMail"); }
        }

        public bool IsVisibleCall
        {
            get { return _isVisibleCall; }
            set { _isVisibleCall = value; OnPropertyChanged("IsVisibleCall"); }
        }

        /// <summary>
        /// The property and its notification name share this spelling, so bindings must use it as
        /// written.
        /// </summary>
        public bool IsVisbleMessage
        {
            get { return _isVisibleMessage; }
            set { _isVisibleMessage = value; OnPropertyChanged("IsVisbleMessage"); }
        }


        public Call Call
        {
            get { return _call; }
            set { _call = value; OnPropertyChanged("Call"); }
        }

        public Email Email
        {
            get { return _email; }
            set { _email = value; OnPropertyChanged("Email"); }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }
        public string Quantity
        {
            get { return _quantity; }
            set { _quantity = value; OnPropertyChanged("Quantity"); }
        }
        public string UnitAmount
        {
            get { return _unitAmount; }
            set { _unitAmount = value; OnPropertyChanged("UnitAmount"); }
        }

        public string ProjectName
        {
            get { return _projectName; }
            set { _projectName = value; OnPropertyChanged("ProjectName"); }
        }

        public bool IsVisibleHeader
        {
            get { return _isvisibleHeader; }
            set { _isvisibleHeader = value; OnPropertyChanged("IsVisibleHeader"); }
        }

        /// <summary>
        /// Holds the line-item rows. The invoice handler enumerates it directly, so it must be
        /// assigned before the command runs.
        /// </summary>
        public ObservableCollection<TaxItems> TaxItemsData
        {
            get { return _taxItemsData; }
            set { _taxItemsData = value; OnPropertyChanged("TaxItemsData"); }
        }


    }
}
