/*
 * Backs a vendor's invoice list page. GetInvoiceList fetches invoices for the logged-in user, or
 * for the owner when that user acts as an agent, and maps each one into an InvoiceDetailsModel in
 * InvoiceDataList, which the view binds to. Setting SearchText calls the filterTextChanged
 * delegate, and FilterRecords is the per-item predicate that matches on service title. Two
 * commands handle going back and opening invoice creation, the latter gated by a vendor payment
 * check. The remaining properties supply button sizes and element opacities for binding.
 */
using RenneZo.Mobile.AppResources;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class VendorInvoiceViewModel : BaseViewModel
    {
        #region Private Declarations

        private string _pageTitle;
        private string _searchText;
        private string _profile;
        /// <summary>
        /// Opacities of the projects, date, amount, status and paid-date elements; the constructor
        /// sets all five to 0, and each changes through its property so bindings are notified.
        /// </summary>
        private float _projectsOpacity, _dateOpacity, _amountOpacity, _statusOpacity,_paidDateOpacity;
        private ObservableCollection<InvoiceDetailsModel> _invoiceDataList;
        private ObservableCollection<BottomTabModel> _tabData;

        #endregion
        #region Behaviours
        public ICommand BackCommand { private set; get; }

        public ICommand CreateNewInvoiceCommand { private set; get; }

        #endregion
        #region Services 
        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService on every access rather than kept in a
        /// field.
        /// </summary>
        private IVendorInvoiceService VendorInvoiceService { get { return DependencyService.Get<IVendorInvoiceService>(); } }
        #endregion
        /// <summary>
        /// Assigned from outside this class; SearchText's setter invokes it with no null check, so
        /// it must be set before any search text is assigned.
        /// </summary>
        internal FilterChanged filterTextChanged;

        //Filter changed event method
        private void OnFilterTextChanged()
        {
            filterTextChanged();
        }

        public VendorInvoiceViewModel()
        {
            // Fills the invoiceTitle format string with the submitted resource as its first
            // argument.
            PageTitle = string.Format(LocalizationResources.invoiceTitle, LocalizationResources.submitted);
            PaidDateOpacity = 0;
            DateOpacity = 0;
            ProjectsOpacity = 0;
            AmountOpacity = 0;
            StatusOpacity = 0;
            // Created here so GetInvoiceList can Clear and Add without a null check; the same
            // instance is reused on every refresh.
            InvoiceDataList = new ObservableCollection<InvoiceDetailsModel>();
            BackCommand = new Command(TapOnBackBtn);
            CreateNewInvoiceCommand = new Command(TapOnCreateNewInvoice);
            TabData = BottomTabNavigation.GetTabData(false);
        }

        #region Public Methods

        /// <summary>
        /// Call the api and get the information
        /// </summary>
        /// <returns></returns>
        public async Task GetInvoiceList()
        {
            try
            {
                // Defaults to the logged-in user; when the role model marks the activity as done
                // by an agent, the owner's id is used instead, so an agent sees the owner's
                // invoices.
                var userId = Settings.LoggedInUserId;
                if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
                    userId = Settings.ActivityByRoleModel.OwnerId;
                var dataCollection = await VendorInvoiceService.GetInvoicesbyVendor(userId);
                // The list is cleared only after the service call returns, so if that call throws,
                // the previous items stay and the catch below logs the exception.
                InvoiceDataList.Clear();
                // A null result leaves the list empty rather than counting as an error.
                if (dataCollection != null)
                {
                    for (var i = 0; i < dataCollection.Count; i++)
                    {
                        var invoiceData = dataCollection[i];
                        // Display fields are derived here. Name joins first and last name with a
                        // space, giving a single space when ProspectClient is null. Profile falls
                        // back to no_profile_gray.png. Internal invoices build Address from
                        // street, city, state and ZIP joined by commas, while external ones use
                        // ExternalPropertyAddress. ToEmail likewise picks the client's email or
                        // the external contact. Date and PaidDateStr use MM/dd/yyyy, or N/A when
                        // the date is missing. The rest is copied from VendorInvoice.
                        InvoiceDataList.Add(new InvoiceDetailsModel
                        {
                            Id = invoiceData.VendorInvoice?.Id,
                            Name = invoiceData.ProspectClient?.FirstName + " " + invoiceData.ProspectClient?.LastName,
                            Profile = invoiceData.ProspectClient?.PhotoUrl != null ? invoiceData.ProspectClient?.PhotoUrl : "no_profile_gray.png",
                            Address = !invoiceData.VendorInvoice.IsExternalInvoice ? string.Format("{0},{1},{2},{3}", invoiceData.ProspectClient?.Address?.StreetAddress, invoiceData.ProspectClient?.Address?.City, invoiceData.ProspectClient?.Address?.StateProvince, invoiceData.ProspectClient?.Address?.ZipCode5) : invoiceData.VendorInvoice.ExternalPropertyAddress,
                            PhoneNumber = invoiceData.ProspectClient?.Contact?.Phone,
                            ToEmail = invoiceData.VendorInvoice?.IsExternalInvoice == false ? invoiceData.ProspectClient?.Contact?.Email : invoiceData.VendorInvoice?.ExternalContactEmailId,
                            Date = invoiceData.VendorInvoice?.SubmittedDate == null ? "N/A" : invoiceData.VendorInvoice?.SubmittedDate?.ToString("MM/dd/yyyy"),
                            PaidDateStr = invoiceData.VendorInvoice?.PaidDate == null ? "N/A" : invoiceData.VendorInvoice?.PaidDate?.ToString("MM/dd/yyyy"),
                            SubmittedDate = invoiceData.VendorInvoice?.SubmittedDate,
                            StartDate = invoiceData.VendorInvoice?.StartDate,
                            EndDate = invoiceData.VendorInvoice?.EndDate,
                            PaidDate = invoiceData.VendorInvoice?.PaidDate,
                            ServiceTitle = invoiceData.VendorInvoice?.ServiceTitle,
                            Description = invoiceData.VendorInvoice?.Description,
                            InvoiceNumber = invoiceData.VendorInvoice?.InvoiceNumber,
                            Status = invoiceData.VendorInvoice?.Status,
                            TotalAmount = invoiceData.VendorInvoice.TotalAmount,
                            PropertyId = invoiceData.VendorInvoice.PropertyId,
                            ListingId = invoiceData.VendorInvoice.ListingId,
                            PartitionKey = invoiceData.VendorInvoice.PartitionKey,
                            ClientId = invoiceData.VendorInvoice.ClientId,
                            VendorId = invoiceData.VendorInvoice.VendorId,
                            ServiceRequestId = invoiceData.VendorInvoice.ServiceRequestId,
                            ExternalInvoiceNumber = invoiceData.VendorInvoice.ExternalInvoiceNumber,
                            IsExternalInvoice = invoiceData.VendorInvoice.IsExternalInvoice,
                            ExternalContactName = invoiceData.VendorInvoice.ExternalContactName,
                            ExternalContactEmailId = invoiceData.VendorInvoice.ExternalContactEmailId,
                            ExternalPropertyAddress = invoiceData.VendorInvoice.ExternalPropertyAddress,
                            ServiceCost = invoiceData.VendorInvoice.ServiceCost,
                            Tax = invoiceData.VendorInvoice.Tax,
                            ActivityById = invoiceData.VendorInvoice.ActivityById,
                            isDeleted = invoiceData.VendorInvoice.isDeleted,
                            InvoiceDetails = invoiceData.VendorInvoice.InvoiceDetails,
                            ProjectName = invoiceData.VendorInvoice?.ProjectName
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so callers awaiting this method never see a
                // failure.
                ex.LogException();
            }
        }
        #endregion
        #region Getter Setter

        /// <summary>
        /// Gets or sets the Invoice data list.
        /// </summary>
        /// <value>The invoice data list.</value>
        public ObservableCollection<InvoiceDetailsModel> InvoiceDataList
        {
            // Replacing the collection raises a change notification; GetInvoiceList instead
            // mutates the existing instance, which reports its changes through
            // ObservableCollection.
            set
            {
                _invoiceDataList = value;
                OnPropertyChanged(nameof(InvoiceDataList));
            }
            get
            {
                return _invoiceDataList;
            }

        }
        /// <summary>
        /// Gets or sets the Profile Image
        /// </summary>
        public string Profile
        {
            set
            {
                _profile = value;
                OnPropertyChanged(nameof(Profile));
            }
            get
            {
                return _profile;
            }
        }
        /// <summary>
        /// Gets or sets the search text in the search bar
        /// </summary>
        public string SearchText
        {
            set
            {
                _searchText = value;
                // The callback runs after _searchText is updated, so it sees the new text, and
                // before the property-change notification is raised.
                OnFilterTextChanged();
                OnPropertyChanged(nameof(SearchText));
            }
            get
            {
                return _searchText;
            }
        }
        /// <summary>
        /// Gets or sets the data for bottom tab view.
        /// </summary>
        /// <value>The data.</value>
        public ObservableCollection<BottomTabModel> TabData
        {
            set
            {
                _tabData = value;
                OnPropertyChanged(nameof(TabData));

            }
            get { return _tabData; }
        }
        #endregion

        /// <summary>
        /// Gets or sets the page title.
        /// </summary>
        /// <value>The page title.</value>
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                // Unlike the other properties, this assignment goes through SetProperty from the
                // base class.
                SetProperty(ref _pageTitle, value);
            }
        }

        /// <summary>
        /// Tablets get a fixed 160; other devices get a third of the screen width minus 45, e.g. a
        /// width of 375 gives 125 - 45 = 80.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 160;
                else
                    return ((ScreenSize.ScreenWidth / 3) - 45);
            }
        }

        public double ButtonCornerRadius
        {
            // Half of ButtonSize, e.g. a size of 80 gives a radius of 40.
            get { return ButtonSize / 2; }
        }

        #region private method
        private async void TapOnCreateNewInvoice(object obj)
        {
            // If the vendor payment check fails, the payment web page opens for the acting user's
            // id and role, and navigation to CreateInvoicePage is skipped.
            if (!await Utility.IsVendorPaymentDone())
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, "", "", Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }
            // The push is not awaited, so the handler returns before the page transition
            // completes.
            Application.Current.MainPage.Navigation.PushAsync(new CreateInvoicePage());
        }

        private void TapOnBackBtn(object obj)
        {
            // Locks orientation to portrait before popping, so the page returned to is shown in
            // portrait.
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            Application.Current.MainPage.Navigation.PopAsync();
        }
        #endregion







        /// <summary>
        /// Each setter raises a change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public float ProjectsOpacity
        {
            set
            {
                _projectsOpacity = value;
                OnPropertyChanged(nameof(ProjectsOpacity));
            }
            get
            {
                return _projectsOpacity;
            }
        }

        public float DateOpacity
        {
            set
            {
                _dateOpacity = value;
                OnPropertyChanged(nameof(DateOpacity));
            }
            get
            {
                return _dateOpacity;
            }
        }

        public float PaidDateOpacity
        {
            set
            {
                _paidDateOpacity = value;
                OnPropertyChanged(nameof(PaidDateOpacity));
            }
            get
            {
                return _paidDateOpacity;
            }
        }

        public float StatusOpacity
        {
            set
            {
                _statusOpacity = value;
                OnPropertyChanged(nameof(StatusOpacity));
            }
            get
            {
                return _statusOpacity;
            }
        }

        public float AmountOpacity
        {
            set
            {
                _amountOpacity = value;
                OnPropertyChanged(nameof(AmountOpacity));
            }
            get
            {
                return _amountOpacity;
            }
        }

        /// <summary>
        /// Predicate for a single item. Any InvoiceDetailsModel passes when SearchText is empty.
        /// Otherwise it passes only when its ServiceTitle contains SearchText ignoring case, e.g.
        /// "Roof" matches "roof repair". Non-model objects and null titles return false, and so
        /// does any exception, which is logged first, including the one raised when SearchText is
        /// null.
        /// </summary>
        public bool FilterRecords(object o)
        {
            try
            {
                var pd = o as InvoiceDetailsModel;
                if (pd != null && SearchText.Equals(""))
                {
                    return true;
                }
                else if (pd != null && ((pd.ServiceTitle != null && pd.ServiceTitle.ToLower().Contains(SearchText.ToLower()))))
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return false;
        }
        #region FilterChanged
        /// <summary>
        /// Signature of the callback held in filterTextChanged: no arguments and no result.
        /// </summary>
        public delegate void FilterChanged();
        #endregion
    }
}
