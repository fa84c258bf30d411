/*
 * Loads the quotes or the invoices of one service request through IHomeService and turns each into
 * a RequestsList row for a grid. SetTabData must run first: it stores the home service, listing
 * and property ids that GetQuotesData and GetInvoiceData send, and it gives the sub-tabs the same
 * ids. After each load, UpdateView switches between the grid and the empty view according to the
 * row count. The page filters rows with FilterRecords and learns of new search text through
 * filterTextChanged, which the SearchText setter raises.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The quotes or the invoices of one service request of the seller's property, filtered by the
    /// search text.
    /// </summary>
    public class QuotesViewModel : BaseViewModel
    {
        #region Private Variables
        /// <summary>
        /// The four column opacities start at 0 in the constructor, and nothing in this class
        /// changes them.
        /// </summary>
        float _vendorOpacity;
        float _vendorTypeOpacity;
        float _dateOpacity;
        float _amountOpacity;
        string _pageTitle;
        string _pageHeading;
        string _searchText;
        bool _isVisibleData;
        bool _isVisibleEmptyView;
        /// <summary>
        /// Set only by SetTabData. Both loads send these ids, so they are null until it runs.
        /// </summary>
        string _homeServiceId;
        string _listingId;
        string _propertyId;
        ObservableCollection<BottomTabModel> _tabData;
        ObservableCollection<RequestsList> _quotesData;
        ObservableCollection<RequestsList> _invoicesData;
        /// <summary>
        /// Resolved from DependencyService on each access instead of being kept in a field.
        /// </summary>
        IHomeService HomeService => DependencyService.Get<IHomeService>();
        #endregion

        public ICommand BackCommand { get; private set; }

        public QuotesViewModel()
        {
            VendorOpacity = 0f;
            VendorTypeOpacity = 0f;
            DateOpacity = 0f;
            AmountOpacity = 0f;
            // The grid starts visible and the empty view hidden; the first load sets both from the
            // row count.
            IsVisibleData = true;
            // Both collections are created here and afterwards only cleared and refilled within
            // this class, so bindings keep the same instances.
            QuotesData = new ObservableCollection<RequestsList>();
            InvoicesData = new ObservableCollection<RequestsList>();
            BackCommand = new Command(TapOnBackBtn);
        }

        /// <summary>
        /// Keeps the request's ids and hands them to the Quotes and Invoices tabs as
        /// "homeServiceId,listingId,propertyId".
        /// </summary>
        public void SetTabData(string homeServiceId, string listingId, string propertyId)
        {
            _homeServiceId = homeServiceId;
            _listingId = listingId;
            _propertyId = propertyId;
            // TabData can be null, so the tabs are tagged only when the Documents sub-tabs come
            // back.
            TabData = BottomTabNavigation.GetSubTabData(ParentTab.Documents);
            if (TabData != null)
            {
                foreach (var tab in TabData)
                {
                    // Every tab gets the same three ids; for example, h1, l1 and p1 give
                    // "h1,l1,p1".
                    tab.CommandParameter = $"{homeServiceId},{listingId},{propertyId}";
                }
            }
        }

        /// <summary>
        /// Each quote becomes a row with the vendor, the service, the date and the amount.
        /// </summary>
        public async void GetQuotesData()
        {
            // Because the method is async void the caller cannot await it, so failures are caught
            // here and only logged. If the fetch throws, the previous rows stay in place.
            try
            {
                var result = await HomeService.GetQuotesByListingId(_listingId, _propertyId, _homeServiceId);
                // The list is cleared after the await, so the old rows stay visible while the
                // request runs. A null result leaves the list empty.
                QuotesData.Clear();
                if (result != null)
                {
                    foreach (var item in result)
                    {
                        // A missing picture falls back to no_profile_gray.png, and contact and
                        // address parts use ?. so that a quote without them still makes a row. The
                        // quoted slashes in MM'/'d'/'yyyy are literal, so quote dates use /
                        // whatever the culture, with a two-digit month and an unpadded day. The
                        // amount is the float converted to text, passed through FormatPrice and
                        // prefixed with the money unit.
                        QuotesData.Add(new RequestsList
                        {
                            Name = item.DisplayName,
                            Image = string.IsNullOrEmpty(item.ProfilePicUrl) ? "no_profile_gray.png" : item.ProfilePicUrl,
                            PhoneNumber = item.Contact?.Phone,
                            Mail = item.Contact?.Email,
                            ServiceTitle = item.ServiceTitle,
                            ServiceDescription = item.Details,
                            Address = item.Address?.StreetAddress + Environment.NewLine + item.Address?.City + "," + item.Address?.StateProvince + "," + item.Address?.ZipCode5,
                            DateSubmitted = item.QuoteSubmittedDate.ToString("MM'/'d'/'yyyy"),
                            EstimatedStartDate = item.EstimatedStartDate.ToString("MM'/'d'/'yyyy"),
                            EstimatedEndDate = item.EstimatedEndDate.ToString("MM'/'d'/'yyyy"),
                            Amount = LocalizationResources.moneyUnit + Utility.FormatPrice(Convert.ToString(item.Amount)),
                        });
                    }
                }
                // Runs after the list is filled, so the grid or the empty view matches the final
                // count.
                UpdateView(QuotesData);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Each invoice becomes a row with the vendor, the service, the date and the total.
        /// </summary>
        public async void GetInvoiceData()
        {
            try
            {
                var result = await HomeService.GetVendorInvoicesByListingId(_propertyId, _listingId, _homeServiceId);
                InvoicesData.Clear();
                if (result != null)
                {
                    foreach (var item in result)
                    {
                        var invoice = item.VendorInvoice;
                        if (invoice == null)
                        {
                            continue;
                        }
                        // With no client, the name " " trims to empty and the picture falls back
                        // to no_profile_gray.png. The ?. check means ProspectClient.PhotoUrl is
                        // read only when it is non-empty. External invoices take the email and the
                        // address from the invoice instead of from the client. An unquoted / in
                        // MM/dd/yyyy is the current culture's date separator, and a null date
                        // gives a null field. Amount is the formatted total with the money unit,
                        // while TotalAmount and Tax keep the plain converted text.
                        InvoicesData.Add(new RequestsList
                        {
                            Name = $"{item.ProspectClient?.FirstName} {item.ProspectClient?.LastName}".Trim(),
                            Image = string.IsNullOrEmpty(item.ProspectClient?.PhotoUrl) ? "no_profile_gray.png" : item.ProspectClient.PhotoUrl,
                            PhoneNumber = item.ProspectClient?.Contact?.Phone,
                            Mail = invoice.IsExternalInvoice ? invoice.ExternalContactEmailId : item.ProspectClient?.Contact?.Email,
                            ServiceTitle = invoice.ServiceTitle,
                            ServiceDescription = invoice.Description,
                            ProjectName = invoice.ProjectName,
                            Address = invoice.IsExternalInvoice ? invoice.ExternalPropertyAddress : string.Format("{0},{1},{2},{3}", item.ProspectClient?.Address?.StreetAddress, item.ProspectClient?.Address?.City, item.ProspectClient?.Address?.StateProvince, item.ProspectClient?.Address?.ZipCode5),
                            DateSubmitted = invoice.SubmittedDate?.ToString("MM/dd/yyyy"),
                            EstimatedStartDate = invoice.StartDate?.ToString("MM/dd/yyyy"),
                            EstimatedEndDate = invoice.EndDate?.ToString("MM/dd/yyyy"),
                            PaidDate = invoice.PaidDate,
                            Amount = LocalizationResources.moneyUnit + Utility.FormatPrice(Convert.ToString(invoice.TotalAmount)),
                            TotalAmount = Convert.ToString(invoice.TotalAmount),
                            Tax = Convert.ToString(invoice.Tax),
                            Status = invoice.Status,
                            InvoiceNumber = invoice.InvoiceNumber,
                            ExternalInvoiceNumber = invoice.ExternalInvoiceNumber,
                            InvoiceDetails = invoice.InvoiceDetails,
                        });
                    }
                }
                UpdateView(InvoicesData);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Keeps the two flags opposite: a count of 0 hides the grid and shows the empty text, and
        /// any other count does the reverse.
        /// </summary>
        private void UpdateView(ObservableCollection<RequestsList> data)
        {
            IsVisibleData = data.Count > 0;
            IsVisibleEmptyView = data.Count == 0;
        }

        void TapOnBackBtn(object obj)
        {
            // Portrait is locked before popping, so the previous page opens in portrait.
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            // PopAsync is not awaited, so the method returns while navigation is still running.
            Application.Current.MainPage.Navigation.PopAsync();
        }

        #region Filter
        /// <summary>
        /// The page sets this delegate; the SearchText setter raises it so the grid can run
        /// FilterRecords again.
        /// </summary>
        internal FilterChanged filterTextChanged;
        public delegate void FilterChanged();

        /// <summary>
        /// Row filter of the grid: true for every row while the text is empty, otherwise when the
        /// vendor or the service contains the text, ignoring case.
        /// </summary>
        public bool FilterRecords(object o)
        {
            var row = o as RequestsList;
            // Items that are not RequestsList rows are filtered out.
            if (row == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(SearchText))
            {
                return true;
            }
            // The text is lower-cased once and each field is compared in lower case. For example,
            // "ROOF" becomes "roof" and matches a service "Roof Repair". A null field never
            // matches.
            var text = SearchText.ToLower();
            return (row.Name != null && row.Name.ToLower().Contains(text)) || (row.ServiceTitle != null && row.ServiceTitle.ToLower().Contains(text));
        }
        #endregion

        #region Properties
        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public string PageHeading
        {
            get { return _pageHeading; }
            set { SetProperty(ref _pageHeading, value); }
        }

        /// <summary>
        /// This text is shown by the empty view when UpdateView finds no rows.
        /// </summary>
        public string EmptyText => LocalizationResources.noDataAvailable;

        /// <summary>
        /// Tablets get a fixed 160. On other devices a screen width of 360 gives 360 / 3 − 45 = 75.
        /// </summary>
        public double ButtonSize => Device.Idiom == TargetIdiom.Tablet ? 160 : ScreenSize.ScreenWidth / 3 - 45;
        /// <summary>
        /// Half the size, so a button ButtonSize wide and high is round; a size of 75 gives 37.5.
        /// </summary>
        public double ButtonCornerRadius => ButtonSize / 2;

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // The field is set before the delegate runs, so FilterRecords already sees the new
                // text. The property change is raised last.
                _searchText = value;
                filterTextChanged?.Invoke();
                OnPropertyChanged("SearchText");
            }
        }

        public ObservableCollection<RequestsList> QuotesData
        {
            get { return _quotesData; }
            set
            {
                _quotesData = value;
                OnPropertyChanged("QuotesData");
            }
        }

        public ObservableCollection<RequestsList> InvoicesData
        {
            get { return _invoicesData; }
            set
            {
                _invoicesData = value;
                OnPropertyChanged("InvoicesData");
            }
        }

        public bool IsVisibleData
        {
            get { return _isVisibleData; }
            set
            {
                _isVisibleData = value;
                OnPropertyChanged("IsVisibleData");
            }
        }

        public bool IsVisibleEmptyView
        {
            get { return _isVisibleEmptyView; }
            set
            {
                _isVisibleEmptyView = value;
                OnPropertyChanged("IsVisibleEmptyView");
            }
        }

        public float VendorOpacity
        {
            get { return _vendorOpacity; }
            set
            {
                _vendorOpacity = value;
                OnPropertyChanged("VendorOpacity");
            }
        }

        public float VendorTypeOpacity
        {
            get { return _vendorTypeOpacity; }
            set
            {
                _vendorTypeOpacity = value;
                OnPropertyChanged("VendorTypeOpacity");
            }
        }

        public float DateOpacity
        {
            get { return _dateOpacity; }
            set
            {
                _dateOpacity = value;
                OnPropertyChanged("DateOpacity");
            }
        }

        public float AmountOpacity
        {
            get { return _amountOpacity; }
            set
            {
                _amountOpacity = value;
                OnPropertyChanged("AmountOpacity");
            }
        }

        /// <summary>
        /// SetTabData replaces this whole collection and raises the change, so the tab bar binds to
        /// the new tabs.
        /// </summary>
        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
        }
        #endregion
    }
}
