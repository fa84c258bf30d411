/*
 * Loads the vendor invoices of the current listing for display and filters them by a search text.
 * GetInvoiceList picks the property and listing ids, either from the configuration or, for a user
 * acting as agent, from the role model in settings, then rebuilds InvoiceDataList from the service
 * response. SearchText changes are passed to filterTextChanged, which the owner must assign, and
 * FilterRecords is the predicate that decides which invoices stay visible. Layout values such as
 * button size and column header opacities are exposed for binding, and the back command locks
 * portrait orientation before leaving the page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using static RenneZo.Mobile.AppResources.LocalizationResources;

namespace RenneZo.Mobile
{
    public class InvoiceViewModel : BaseViewModel
    {
        ObservableCollection<BottomTabModel> _tabData;
        /// <summary>
        /// Callback type for search text changes; an instance is stored in filterTextChanged.
        /// </summary>
        public delegate void FilterChanged();
        string _pageTitle;
        string _searchText;
        #region services declarations 
        IOffersService OfferService
        {
            get
            {
                return Xamarin.Forms.DependencyService.Get<IOffersService>();
            }
        }
        /// <summary>
        /// Invoked without a null check each time SearchText is set, so it must be assigned before
        /// the first assignment to SearchText.
        /// </summary>
        internal FilterChanged filterTextChanged;
        #endregion
        #region Properties 
        public ICommand BackCommand { get; private set; }
        IVendorInvoiceService VendorInvoiceService
        {
            get
            {
                return DependencyService.Get<IVendorInvoiceService>();
            }
        }

        private string _profile;
        private float _projectsOpacity;
        private float _dateOpacity;
        private float _amountOpacity;
        private float _statusOpacity;

        private ObservableCollection<InvoiceDetailsModel> _invoiceDataList;
        public InvoiceViewModel()
        {
            BackCommand = new Command(TapOnBackBtn);
            PageTitle = LocalizationResources.invoices;
            // All four header opacities start hidden at 0.
            DateOpacity = 0;
            ProjectsOpacity = 0;
            AmountOpacity = 0;
            StatusOpacity = 0;
            InvoiceDataList = new ObservableCollection<InvoiceDetailsModel>();
            TabData = BottomTabNavigation.GetSubTabData(ParentTab.HomeService);
        }
        public async Task GetInvoiceList()
        {
            try
            {
                var listingId = Configuration.ListingId;
                var propertyId = Configuration.PropertyId;
                var userId = Settings.LoggedInUserId;
                // A user acting as agent reads invoices for the listing and property held in the
                // role model; anyone else uses the ones in Configuration.
                if (Settings.ActivityByRoleModel?.ActivityByRole == RenneZo.Models.Roles.AGENT)
                {
                    listingId = Settings.ActivityByRoleModel.ListingId;
                    propertyId = Settings.ActivityByRoleModel.PropertyId;
                    var openHouseOwnerId = Settings.ActivityByRoleModel.OwnerId;
                }
                // Invoices are requested by property and listing; userId is not sent.
                var response = await VendorInvoiceService.GetInvoicesBySeller(propertyId, listingId);

                // The list is cleared only after the await, so old rows stay visible until the
                // response arrives; a null response leaves the list empty.
                InvoiceDataList.Clear();
                if (response != null)
                {
                    // Each response entry is flattened into one InvoiceDetailsModel. With no
                    // prospect client, Name becomes a single space and Address becomes ",,,". A
                    // missing photo falls back to "no_profile_gray.png", and a missing submitted
                    // date gives an empty Date string.
                    for (int i = 0; i < response.Count; i++)
                    {
                        InvoiceDataList.Add(new InvoiceDetailsModel
                        {
                            Id = response[i].VendorInvoice?.Id,
                            Name = response[i].ProspectClient?.FirstName + " " + response[i].ProspectClient?.LastName,
                            Profile = response[i].ProspectClient?.PhotoUrl != null ? response[i].ProspectClient?.PhotoUrl : "no_profile_gray.png",
                            PhoneNumber = response[i].ProspectClient?.Contact?.Phone,
                            Address = $"{response[i].ProspectClient?.Address?.StreetAddress},{response[i].ProspectClient?.Address?.City},{response[i].ProspectClient?.Address?.StateProvince},{response[i].ProspectClient?.Address?.ZipCode5}",
                            Date = response[i].VendorInvoice?.SubmittedDate == null ? "" : response[i].VendorInvoice?.SubmittedDate.Value.ToString("MM/dd/yyyy"),
                            SubmittedDate = response[i].VendorInvoice?.SubmittedDate,
                            StartDate = response[i].VendorInvoice?.StartDate,
                            EndDate = response[i].VendorInvoice?.EndDate,
                            PaidDate = response[i].VendorInvoice?.PaidDate,
                            ServiceTitle = response[i].VendorInvoice?.ServiceTitle,
                            Description = response[i].VendorInvoice?.Description,
                            InvoiceNumber = response[i].VendorInvoice?.InvoiceNumber,
                            Status = response[i].VendorInvoice?.Status,
                            TotalAmount = response[i].VendorInvoice.TotalAmount,
                            PropertyId = response[i].VendorInvoice.PropertyId,
                            ListingId = response[i].VendorInvoice.ListingId,
                            PartitionKey = response[i].VendorInvoice.PartitionKey,
                            ClientId = response[i].VendorInvoice.ClientId,
                            VendorId = response[i].VendorInvoice.VendorId,
                            ServiceRequestId = response[i].VendorInvoice.ServiceRequestId,
                            ExternalInvoiceNumber = response[i].VendorInvoice.ExternalInvoiceNumber,
                            IsExternalInvoice = response[i].VendorInvoice.IsExternalInvoice,
                            ExternalContactName = response[i].VendorInvoice.ExternalContactName,
                            ExternalContactEmailId = response[i].VendorInvoice.ExternalContactEmailId,
                            ExternalPropertyAddress = response[i].VendorInvoice.ExternalPropertyAddress,
                            ServiceCost = response[i].VendorInvoice.ServiceCost,
                            Tax = response[i].VendorInvoice.Tax,
                            ActivityById = response[i].VendorInvoice.ActivityById,
                            InvoiceDetails = response[i].VendorInvoice.InvoiceDetails,
                            isDeleted = response[i].VendorInvoice.isDeleted
                        });
                    }
                }
            }

            catch (Exception ex)
            {
                // Any exception while loading is logged and swallowed; rows added before it remain
                // in the list.
                ex.LogException();
            }
        }
        void TapOnBackBtn(object obj)
        {
            // Orientation is forced back to portrait before popping this page.
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            Application.Current.MainPage.Navigation.PopAsync();
        }
        public ObservableCollection<InvoiceDetailsModel> InvoiceDataList
        {
            get
            {
                return _invoiceDataList;
            }
            set
            {
                _invoiceDataList = value;
                OnPropertyChanged(nameof(InvoiceDataList));
            }
        }


        public string Profile
        {
            get
            {
                return _profile;
            }
            set
            {
                _profile = value;
                OnPropertyChanged(nameof(Profile));
            }
        }





        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
                // The filter callback runs before the change notification, so it sees the new
                // SearchText value.
                OnFilterTextChanged();
                OnPropertyChanged(nameof(SearchText));
            }
        }
        void OnFilterTextChanged()
        {
            filterTextChanged();
        }
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                SetProperty(ref _pageTitle, value);
            }
        }
        public double ButtonSize
        {
            get
            {
                // Tablets get a fixed 160; phones get a third of the screen width less 45, so a
                // 375 wide screen gives 125 - 45 = 80.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                return (ScreenSize.ScreenWidth / 3) - 45;
            }
        }
        public double ButtonCornerRadius
        {
            get
            {
                // Half the button size, so a square button of that size is drawn as a circle: 80
                // gives a radius of 40.
                return ButtonSize / 2;
            }
        }
        public float ProjectsOpacity
        {
            get
            {
                return _projectsOpacity;
            }
            set
            {
                _projectsOpacity = value;
                OnPropertyChanged(nameof(ProjectsOpacity));
            }
        }
        public float DateOpacity
        {
            get
            {
                return _dateOpacity;
            }
            set
            {
                _dateOpacity = value;
                OnPropertyChanged(nameof(DateOpacity));
            }
        }
        public float StatusOpacity
        {
            get
            {
                return _statusOpacity;
            }
            set
            {
                _statusOpacity = value;
                OnPropertyChanged(nameof(StatusOpacity));
            }
        }
        public float AmountOpacity
        {
            get
            {
                return _amountOpacity;
            }
            set
            {
                _amountOpacity = value;
                OnPropertyChanged(nameof(AmountOpacity));
            }
        }
        public ObservableCollection<BottomTabModel> TabData
        {
            get
            {
                return _tabData;
            }
            set
            {
                _tabData = value;
                OnPropertyChanged(nameof(TabData));
            }
        }

        #endregion

        #region search section

        /// <summary>
        /// Used as a filter predicate; any object that is not an InvoiceDetailsModel returns false.
        /// </summary>
        public bool FilterRecords(object o)
        {

            try
            {
                var searchedText = SearchText;
                double number;
                double.TryParse(searchedText, out number);
                var obj = o as InvoiceDetailsModel;
                // An empty search text keeps every invoice. A null SearchText throws inside the
                // try and falls through to false.
                if (obj != null && SearchText.Equals(""))
                {
                    return true;
                }
                // Otherwise this is a case-insensitive substring match on ServiceTitle, so "plumb"
                // keeps "Plumbing Repair"; invoices with no title are dropped.
                if (obj != null && obj.ServiceTitle != null && obj.ServiceTitle.ToLower().Contains(SearchText.ToLower()))
                {
                    return true;
                }

            }
            catch (Exception)
            {
            }

            return false;


        }

        
        #endregion
    }
}
