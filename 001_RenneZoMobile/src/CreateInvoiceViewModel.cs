/*
 * Backs the screen where a vendor invoices a client outside any existing service request, with the
 * client's name, email and property address typed in. The constructor only wires the command and
 * starts an asynchronous fetch of an invoice number, which is prefixed with the display name from
 * the locally stored user profile. The invoice command checks the vendor's payment status and
 * validates the form in a fixed order, alerting at the first failure. It then builds an
 * InvoiceDetailsModel marked as external, taking the property, listing, vendor and partition ids
 * from Configuration and the logged-in user. Line items from TaxItemsData are parsed inside a try
 * block, so a malformed number ends the handler with a single alert, and the finished model goes
 * to SellerInvoicePage together with this view model.
 */
using Newtonsoft.Json;
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
    public class CreateInvoiceViewModel : BaseViewModel
    {
        private ObservableCollection<TaxItems> _taxItemsData;
        private string _unitAmount;
        private string _title;
        private string _quantity;
        private string _projectName;

        private string _clientName;
        private string _clientEmailAddress;
        private string _propertyAddress;
        private string _totalAmount;
        private string _serviceCost;
        private string _titleOfService;
        private string _vendorName;
        private string _invoiceNumber;
        private string _description;
        private DateTime _startDate, _endDate;
        private int _tax;

        private int _itemHeight;
        private bool _isvisibleHeader;
        string _externalInvoiceNumber;

        public ICommand InvoiceCommand { get; private set; }

        private IVendorInvoiceService VendorInvoiceService = DependencyService.Get<IVendorInvoiceService>();

        public CreateInvoiceViewModel()
        {
            InvoiceCommand = new Command(TapOnInvoiceBtn);

            Tax = 0;

            // Not awaited, so InvoiceNumber and VendorName stay unset until the service replies,
            // while the user may already be filling in the form.
            GetInvoiceNumber();
        }

        private async void GetInvoiceNumber()
        {
            var invoiceNumber = await VendorInvoiceService.CreateInvoiceNumber(Settings.LoggedInUserId);
            if (invoiceNumber != null)
            {
                // The stored profile name wins when present. Otherwise VendorName keeps its
                // earlier value, which the constructor never sets; a null name is treated as
                // empty below.
                UserProfileRequest userProfileRequest = SQLClient<UserProfileRequest>.Instance.Get();
                if (userProfileRequest != null)
                {
                    VendorName = userProfileRequest.DisplayName;
                }

                // For a stored name "Blue Sky" and the number 7, this yields "bluesky7".
                string name = (VendorName ?? "").Replace(" ", "").ToLower() + invoiceNumber;
                InvoiceNumber = name;

            }
        }

        public float GetTaxCalculationAmount()
        {
            return 0;
        }

        /// <summary>
        /// Handles the invoice command. The checks cover payment, client name, email presence and
        /// then format, property address, service title, external invoice number, project name,
        /// dates, description and line items, and only the first failure is reported.
        /// </summary>
        private async void TapOnInvoiceBtn(object obj)
        {

            // Payment open

            var isVendorPaymentDone = await Utility.IsVendorPaymentDone();
            if (!isVendorPaymentDone)
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, "", "", Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }


            if (string.IsNullOrEmpty(ClientName))
            {
                DisplayAlert(LocalizationResources.clientName);
                return;
            }

            if (string.IsNullOrEmpty(ClientEmailAddress))
            {
                DisplayAlert(LocalizationResources.clientEmailAddress);
                return;
            }

            // Runs only after the emptiness check, so an empty address gets the required-field
            // alert rather than the format alert.
            if (!Utility.IsValidEmail(ClientEmailAddress))
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.error, LocalizationResources.emailValidation, LocalizationResources.ok);
                return;
            }

            if (string.IsNullOrEmpty(PropertyAddress))
            {
                DisplayAlert(LocalizationResources.clientPropertyAddress);
                return;
            }

            if (string.IsNullOrEmpty(TitleOfService))
            {
                DisplayAlert(LocalizationResources.titleOfService);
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

            if (StartDate.Date < DateTime.Now.Date)
            {
                // This alert inserts the literal "StartDate" into validatevalidField rather than a
                // localized field name.
                Application.Current.MainPage.DisplayAlert(LocalizationResources.error, string.Format(LocalizationResources.validatevalidField, "StartDate"), LocalizationResources.ok);
                return;
            }

            if (EndDate.Date < DateTime.Now.Date)
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.error, string.Format(LocalizationResources.validatevalidField, "EndDate"), LocalizationResources.ok);
                return;
            }

            // A start and end on the same day pass.
            if (StartDate.Date > EndDate.Date)
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.error, LocalizationResources.VendorDateConf, LocalizationResources.ok);
                return;
            }

            if (string.IsNullOrEmpty(Description))
            {
                DisplayAlert(LocalizationResources.description);
                return;
            }

            var invoiceDetails = new InvoiceDetailsModel();

            invoiceDetails.ActivityById = Settings.LoggedInUserId;
            // The property and listing ids come from app-wide Configuration rather than from a
            // request, and the vendor's own id fills both VendorId and PartitionKey.
            invoiceDetails.PropertyId = Configuration.PropertyId;
            invoiceDetails.ListingId = Configuration.ListingId;
            invoiceDetails.VendorId = Settings.LoggedInUserId;
            invoiceDetails.PartitionKey = Settings.LoggedInUserId;
            invoiceDetails.ServiceTitle = TitleOfService;
            invoiceDetails.InvoiceNumber = InvoiceNumber;
            invoiceDetails.ExternalContactName = ClientName;
            invoiceDetails.ExternalContactEmailId = ClientEmailAddress;

            invoiceDetails.ExternalPropertyAddress = PropertyAddress;
            invoiceDetails.ExternalInvoiceNumber = ExternalInvoiceNumber;
            // Marks the invoice as external, consistent with the External* contact fields set
            // above.
            invoiceDetails.IsExternalInvoice = true;
            invoiceDetails.StartDate = StartDate;
            invoiceDetails.EndDate = EndDate;
            // A null TotalAmount converts to 0; in either case the value is replaced by the
            // line-item sum below.
            invoiceDetails.TotalAmount = Convert.ToDouble(TotalAmount);
            invoiceDetails.Description = Description;
            invoiceDetails.SubmittedDate = DateTime.UtcNow;
            invoiceDetails.Status = "Invoiced";
            // Set by GetInvoiceNumber from the stored profile; it stays null if that has not
            // happened and nothing else has assigned it.
            invoiceDetails.Name = VendorName;
            invoiceDetails.ProjectName = ProjectName;

            List<InvoiceDetail> invoiceItems = new List<InvoiceDetail>();
            // The filter catches only FormatException and OverflowException, which Convert raises
            // for malformed or out-of-range numbers.
            try
            {
                foreach (var taxItem in TaxItemsData)
                {
                    InvoiceDetail invoiceDetail = new InvoiceDetail();
                    invoiceDetail.Item = taxItem.Item;
                    // The locale's group separator is stripped as thousands separators, so "1,250"
                    // parses as 1250. A quantity that is not a whole number makes Convert.ToInt32
                    // throw, the alert below is shown and no page is pushed.
                    invoiceDetail.Quantity = Convert.ToInt32(taxItem.Quantity.Replace(NumberFormatInfo.CurrentInfo.NumberGroupSeparator, ""));
                    // Parsed as a double with group separators removed, then narrowed to float.
                    invoiceDetail.UnitCost = (float)Convert.ToDouble(taxItem.UnitCost.Replace(NumberFormatInfo.CurrentInfo.NumberGroupSeparator, ""));
                    // The row total is computed in float; for example, 4 × 2.25 gives 9.
                    invoiceDetail.TotalCost = (float)Convert.ToDouble(invoiceDetail.Quantity * invoiceDetail.UnitCost);
                    invoiceDetail.Tax = (float)Convert.ToDouble(taxItem.Tax);

                    invoiceItems.Add(invoiceDetail);
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                // Awaited, so the handler returns only after the alert is dismissed; any rows
                // already converted are discarded.
                await Application.Current.MainPage.DisplayAlert(LocalizationResources.error, string.Format(LocalizationResources.validatevalidField, "Item"), LocalizationResources.ok);
                return;
            }

            invoiceDetails.InvoiceDetails = invoiceItems;
            // The sum of row TotalCost values with tax excluded; an empty TaxItemsData gives 0.
            invoiceDetails.TotalAmount = invoiceItems.Sum(x => x.TotalCost);

            await Application.Current.MainPage.Navigation.PushAsync(new SellerInvoicePage(invoiceDetails, this));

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
        /// Each property below stores its value and raises a change notification named after the
        /// property.
        /// </summary>
        public string ClientName
        {
            get { return _clientName; }
            set { _clientName = value; OnPropertyChanged("ClientName"); }
        }

        public string ClientEmailAddress
        {
            get { return _clientEmailAddress; }
            set { _clientEmailAddress = value; OnPropertyChanged("ClientEmailAddress"); }
        }

        public string PropertyAddress
        {
            get { return _propertyAddress; }
            set { _propertyAddress = value; OnPropertyChanged("PropertyAddress"); }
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

        /// <summary>
        /// Must be assigned before the invoice command runs, because the handler enumerates it
        /// directly.
        /// </summary>
        public ObservableCollection<TaxItems> TaxItemsData
        {
            get { return _taxItemsData; }
            set { _taxItemsData = value; OnPropertyChanged("TaxItemsData"); }
        }

        /// <summary>
        /// Unlike the other properties, setting ItemHeight raises no change notification.
        /// </summary>
        public int ItemHeight
        {
            get { return _itemHeight; }
            set { _itemHeight = value; }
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
    }

    /// <summary>
    /// One line-item row as typed into the form. Numeric values are kept as strings and parsed only
    /// when either invoice view model builds its invoice.
    /// </summary>
    public class TaxItems
    {
        public int Id { get; set; }
        public string Item { get; set; }
        public string Quantity { get; set; }
        public string UnitCost { get; set; }
        public string Tax { get; set; }
        public string Total { get; set; }
    }
}
