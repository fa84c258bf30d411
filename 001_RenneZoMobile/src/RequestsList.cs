/*
 * Holds the data for one service request or invoice entry so a view can bind to it. Most
 * properties follow one pattern: the setter stores the value in a private backing field and then
 * calls OnPropertyChanged with the property's own name, so bindings hear about the change.
 * PhoneNumber and Mail store their value without any notification. InvoiceDetails, QuoteId,
 * ProjectName and ClientRole are auto-properties that never notify. Amounts, tax and dates are
 * kept as strings, so nothing here parses, formats or checks them. Only PaidDate is typed, and it
 * is nullable.
 */
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class RequestsList : BaseViewModel
    {
        #region Fields

        private string _id;
        private string _name;
        private string _address;
        private string _serviceTitle;
        private string _serviceDescription;
        private string _serviceType;
        private string _time;
        /// <summary>
        /// Backs PropertyId; the field name differs from the property's name, so search for the
        /// property when tracing where it is used.
        /// </summary>
        private string _propertId;
        private string _listingId;
        private string _phoneNumber;
        private string _dateSubmitted;
        private List<string> _photos;
        private string _vendor;
        private string _vendorType;
        private string _totalAmount;
        private string _invoiceNumber;
        /// <summary>
        /// Backs EstimatedStartDate rather than a property named StartDate.
        /// </summary>
        private string _startDate;
        /// <summary>
        /// Backs EstimatedEndDate, in the same way as _startDate.
        /// </summary>
        private string _endDate;
        private string _mail;
        private string _image;
        private string _tax;
        private string _externalInvoiceNumber;
        private string _vendorId;
        private string _partitionKey;
        private string _prospectId;
        private string _serviceDocId;
        private string _status;
        private string _amount;
        private string _userRole;
        /// <summary>
        /// Null means no paid date has been recorded.
        /// </summary>
        private System.DateTime? _paidDate;

        #endregion

        #region Properties

        /// <summary>
        /// Auto-property with no notification: replacing the list is not announced, and
        /// List&lt;T&gt; raises no events when items are added or removed.
        /// </summary>
        public List<InvoiceDetail> InvoiceDetails { get; set; }

        /// <summary>
        /// QuoteId, ProjectName and ClientRole are plain auto-properties, so views bound to them do
        /// not refresh when they change after binding.
        /// </summary>
        public string QuoteId { get; set; }

        public string ProjectName { get; set; }

        public string ClientRole { get; set; }

        /// <summary>
        /// The setter raises the notification on every assignment, even when the new value equals
        /// the old one. The string passed is the property's name, so a rename must change the
        /// literal as well to keep the two matching.
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public string InvoiceNumber
        {
            get
            {
                return _invoiceNumber;
            }
            set
            {
                _invoiceNumber = value;
                OnPropertyChanged("InvoiceNumber");
            }
        }

        /// <summary>
        /// The total is text, so no sum is computed from Amount, Tax or InvoiceDetails; whoever
        /// sets it must keep it consistent with them.
        /// </summary>
        public string TotalAmount
        {
            get
            {
                return _totalAmount;
            }
            set
            {
                _totalAmount = value;
                OnPropertyChanged("TotalAmount");
            }
        }

        public string Vendor
        {
            get
            {
                return _vendor;
            }
            set
            {
                _vendor = value;
                OnPropertyChanged("Vendor");
            }
        }

        public string VendorType
        {
            get
            {
                return _vendorType;
            }
            set
            {
                _vendorType = value;
                OnPropertyChanged("VendorType");
            }
        }

        public string VendorId
        {
            get
            {
                return _vendorId;
            }
            set
            {
                _vendorId = value;
                OnPropertyChanged("VendorId");
            }
        }
        public string PartitionKey
        {
            get
            {
                return _partitionKey;
            }
            set
            {
                _partitionKey = value;
                OnPropertyChanged("PartitionKey");
            }
        }

        public string ProspectId
        {
            get
            {
                return _prospectId;
            }
            set
            {
                _prospectId = value;
                OnPropertyChanged("ProspectId");
            }
        }

        public string ServiceDocId
        {
            get
            {
                return _serviceDocId;
            }
            set
            {
                _serviceDocId = value;
                OnPropertyChanged("ServiceDocId");
            }
        }

        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                OnPropertyChanged("Image");
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }

        public string ServiceTitle
        {
            get
            {
                return _serviceTitle;
            }
            set
            {
                _serviceTitle = value;
                OnPropertyChanged("ServiceTitle");
            }
        }

        public string ServiceDescription
        {
            get
            {
                return _serviceDescription;
            }
            set
            {
                _serviceDescription = value;
                OnPropertyChanged("ServiceDescription");
            }
        }

        public string ServiceType
        {
            get
            {
                return _serviceType;
            }
            set
            {
                _serviceType = value;
                OnPropertyChanged("ServiceType");
            }
        }

        /// <summary>
        /// Only replacing the whole list raises "Photos"; adding to or removing from the existing
        /// List&lt;string&gt; does not notify.
        /// </summary>
        public List<string> Photos
        {
            get
            {
                return _photos;
            }
            set
            {
                _photos = value;
                OnPropertyChanged("Photos");
            }
        }

        public string Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
                OnPropertyChanged("Time");
            }
        }

        /// <summary>
        /// Unlike most properties here, the setter raises no change notification, so a bound view
        /// keeps showing the old number after a change.
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }
            set
            {
                _phoneNumber = value;
            }
        }

        public string PropertyId
        {
            get
            {
                return _propertId;
            }
            set
            {
                _propertId = value;
                OnPropertyChanged("PropertyId");
            }
        }

        public string ListingId
        {
            get
            {
                return _listingId;
            }
            set
            {
                _listingId = value;
                OnPropertyChanged("ListingId");
            }
        }

        /// <summary>
        /// Tax is free text like Amount and TotalAmount, so any arithmetic needs parsing first.
        /// </summary>
        public string Tax
        {
            get
            {
                return _tax;
            }
            set
            {
                _tax = value;
                OnPropertyChanged("Tax");
            }
        }

        public string ExternalInvoiceNumber
        {
            get
            {
                return _externalInvoiceNumber;
            }
            set
            {
                _externalInvoiceNumber = value;
                OnPropertyChanged("ExternalInvoiceNumber");
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Amount is stored separately from TotalAmount, and neither property updates the other.
        /// </summary>
        public string Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }

        /// <summary>
        /// The submission date is kept as already formatted text, so it cannot be sorted or
        /// compared as a date without parsing.
        /// </summary>
        public string DateSubmitted
        {
            get
            {
                return _dateSubmitted;
            }
            set
            {
                _dateSubmitted = value;
                OnPropertyChanged("DateSubmitted");
            }
        }

        /// <summary>
        /// The public name differs from its field, _startDate, and the notification uses the public
        /// name.
        /// </summary>
        public string EstimatedStartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                _startDate = value;
                OnPropertyChanged("EstimatedStartDate");
            }
        }

        public string EstimatedEndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = value;
                OnPropertyChanged("EstimatedEndDate");
            }
        }

        public string UserRole
        {
            get
            {
                return _userRole;
            }
            set
            {
                _userRole = value;
                OnPropertyChanged("UserRole");
            }
        }
        /// <summary>
        /// Like PhoneNumber, Mail is assigned without a change notification.
        /// </summary>
        public string Mail
        {
            get
            {
                return _mail;
            }
            set
            {
                _mail = value;
            }
        }
        /// <summary>
        /// Nullable, so bindings and callers must handle null, for example an invoice that has not
        /// been paid.
        /// </summary>
        public System.DateTime? PaidDate
        {
            get
            {
                return _paidDate;
            }
            set
            {
                _paidDate = value;
                OnPropertyChanged("PaidDate");
            }
        }

        #endregion
    }
}
