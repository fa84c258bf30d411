/*
 * Loads agents near a given address and lets the user filter them by typed text. The constructor
 * stores the address, sets defaults including a 50-mile radius, and starts GetVendorData without
 * awaiting it, so the lists fill in later. GetVendorData geocodes the address, asks the vendor
 * service for agents, maps each one into a HomeValueListItem in VendorList, and then points
 * FilterList at that same collection. Setting SearchText runs SearchData, which either replaces
 * VendorList with matches taken from FilterList or restores FilterList when the text is empty.
 */
namespace RenneZo.Mobile
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Windows.Input;
    using RenneZo.Mobile.AppResources;
    using Plugin.DeviceOrientation.Abstractions;
    using Syncfusion.SfSchedule.XForms;
    using Xamarin.Forms;

    public class AgentSearchListViewModel : BaseViewModel
    {
        //*****************************************************************************
        //*  Public Properties
        //*******************************************************************************

        private ObservableCollection<HomeValueListItem> _vendorList;
        /// <summary>
        /// The collection the list shows: either the full loaded set (the same instance as
        /// FilterList) or a new collection holding only the search matches.
        /// </summary>
        public ObservableCollection<HomeValueListItem> VendorList
        {
            get
            {
                return _vendorList;
            }
            set
            {
                _vendorList = value;
                this.OnPropertyChanged("VendorList");
            }
        }

        private string _searchText;
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
                this.OnPropertyChanged("SearchText");

                // Filtering reruns on every assignment, so each change bound to SearchText
                // rematches against FilterList.
                SearchData();
            }
        }

        private void SearchData()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                // With search text present but FilterList null or empty, VendorList is left as it
                // was.
                if (FilterList != null && FilterList.Count > 0)
                {
                    // Case-insensitive substring match on Address, City and Name, skipping null
                    // fields; for example "aus" matches City "Austin" because both sides are
                    // lowered before Contains.
                    var result = FilterList.Where(x =>
                       (x.Address != null && x.Address.ToLower().Contains(SearchText.ToLower()))
                       || (x.City != null && x.City.ToLower().Contains(SearchText.ToLower()))
                       || (x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower()))
                       ).ToList();
                    VendorList = new ObservableCollection<HomeValueListItem>(result);
                }
            }
            else
            {
                // Empty or null text restores the full set by sharing the FilterList instance
                // rather than copying it.
                VendorList = FilterList;
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value; this.OnPropertyChanged("PageTitle");
            }
        }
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
            get
            {
                // Half of ButtonSize, so a square button of that size renders as a circle: 80 on
                // tablets, 37.5 for the 360-wide phone example.
                return ButtonSize / 2;
            }
        }

        private bool _isVisibleEmptyView;
        public bool IsVisibleEmptyView
        {
            get { return _isVisibleEmptyView; }
            set
            {
                _isVisibleEmptyView = value;
                this.OnPropertyChanged("IsVisibleEmptyView");
            }
        }


        /// <summary>
        /// Radius in miles, kept as text; GetVendorData turns it into an int before calling the
        /// service.
        /// </summary>
        private string _mileRadius;
        public string MileRadius
        {
            get { return _mileRadius; }
            set
            {
                _mileRadius = value;
                this.OnPropertyChanged("MileRadius");
            }
        }

        private ObservableCollection<HomeValueListItem> _filterList;
        /// <summary>
        /// Holds the full unfiltered result that SearchData matches against.
        /// </summary>
        public ObservableCollection<HomeValueListItem> FilterList
        {
            get
            {
                return _filterList;
            }
            set
            {
                _filterList = value;
                OnPropertyChanged("FilterList");
            }
        }

        /// <summary>
        /// Resolved from DependencyService on each access rather than stored.
        /// </summary>
        private IVendorService VendorService => DependencyService.Get<IVendorService>();

        /// <summary>
        /// The address passed to the constructor; when it is null the search runs with latitude and
        /// longitude both 0.
        /// </summary>
        Address _address;
        //*****************************************************************************
        //*  Constructor
        //*******************************************************************************

        /// <summary>
        /// Constructor
        /// </summary>
        public AgentSearchListViewModel(Address address)
        {
            try
            {
                _address = address;
                PageTitle = LocalizationResources.professional;
                IsVisibleEmptyView = false;
                VendorList = new ObservableCollection<HomeValueListItem>();
                FilterList = new ObservableCollection<HomeValueListItem>();
                MileRadius = "50";
                // GetVendorData is async void, so the constructor returns before any vendors
                // arrive, and failures inside it are caught and logged there rather than here.
                GetVendorData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async void GetVendorData()
        {
            try
            {
                double _latitude = 0;
                double _longitude = 0;
                if (_address != null)
                {
                    // Builds one "street, city state zip" string for geocoding; the result is read
                    // by its "latitude" and "longitude" keys and cast to float before being stored
                    // as double.
                    var latlongData = await Utility.GetLatLongByAddress($"{_address?.StreetAddress}, {_address?.City} {_address?.StateProvince} {_address?.ZipCode5}");
                    _latitude = (float)latlongData["latitude"];
                    _longitude = (float)latlongData["longitude"];
                }

                // Both lists are emptied before refilling; when the two properties point at the
                // same collection, both calls clear that one instance.
                VendorList.Clear();
                FilterList.Clear();

                // An empty radius gives 0; non-numeric text makes Convert.ToInt32 throw, which
                // lands in the catch and leaves the lists cleared.
                int mRadius = !string.IsNullOrEmpty(MileRadius) ? Convert.ToInt32(MileRadius) : 0;
                var result = await VendorService.GetVendors(_latitude, _longitude, mRadius, WebUtility.UrlEncode("Agent"));
                if (result != null)
                {
                    for (int i = 0; i < result.Count; i++)
                    {
                        var item = result[i];
                        if (item != null)
                        {
                            string firstName = item.FirstName != null ? item.FirstName : string.Empty;
                            string lastName = item.LastName != null ? item.LastName : string.Empty;
                            // Each non-null vendor is mapped: the name is first and last joined by
                            // a space, a missing picture falls back to no_profile_gray.png,
                            // services are comma-joined or left as "", and the address puts the
                            // street on one line and city, state and zip comma-separated on the
                            // next.
                            VendorList.Add(new HomeValueListItem
                            {
                                City = item.Address?.City,
                                Name = firstName + " " + lastName,
                                LicenseNumber = item.AgentDetail?.LicenseNumber,
                                Email = item.Contact?.Email,
                                Phone = Utility.FormatPhoneNumber(item.Contact?.Phone),
                                Id = item.Id,
                                Image = item.ProfilePicUrl != null ? item.ProfilePicUrl : "no_profile_gray.png",
                                Items = (item.VendorDetail == null || !(item.VendorDetail?.Services?.Count > 0)) ? "" : string.Join(",", item.VendorDetail?.Services),
                                IsVisibleAssignBtn = false,
                                IsSelectedAssign = false,
                                Address = $"{item.Address?.StreetAddress}{Environment.NewLine}{item.Address?.City},{item.Address?.StateProvince},{item.Address?.ZipCode5}",
                                HourofOperation = item.VendorDetail?.HoursOfOperation != null ? item.VendorDetail?.HoursOfOperation : null,
                                VendorDetail = item.VendorDetail,
                            });
                        }
                    }
                    // FilterList now shares VendorList's instance, so a later empty search returns
                    // to this set.
                    FilterList = VendorList;
                }
                // True when nothing was added, including when the service returned null.
                IsVisibleEmptyView = VendorList.Count == 0 ? true : false;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
