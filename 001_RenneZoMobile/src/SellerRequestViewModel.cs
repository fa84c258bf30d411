/*
 * Loads and filters the service requests shown to a seller for one property listing. The
 * constructor seeds empty collections and starts GetData. GetData first loads the user's
 * properties into the picker when the page was opened from "findpro", then fetches requests for
 * the listing ids held in Configuration. GetRequestData rebuilds RequestData newest first and
 * keeps the full result in FilterList, so SearchText can narrow RequestData by name and bring the
 * full list back when cleared. The constructor does not await either load, and the bound views
 * update through property-change notifications as results arrive.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using Acr.UserDialogs;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class SellerRequestViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _searchText;
        private string _selectedProperty;
        private string _propertyId;
        private string _listingId;
        private ObservableCollection<RequestsList> _requestData;
        /// <summary>
        /// Holds the unfiltered request list from the last load; SearchData filters from it and
        /// hands it back to RequestData when the search text is emptied.
        /// </summary>
        private ObservableCollection<RequestsList> FilterList { get; set; }
        private ObservableCollection<PropertyListingDetail> _propertyData;
        private ObservableCollection<string> _propertyPickerList;
        private bool _isVisibleAlertView;
        private bool _isVisibleEmptyView;
        public ICommand AddressPickerCommand { get; private set; }
        private IHomeService HomeService = DependencyService.Get<IHomeService>();
        IPropertyService PropertyService = DependencyService.Get<IPropertyService>();
        private string _fromPage;

        #region Constructor
        /// <summary>
        /// fromPage decides whether the property picker is loaded; a null value throws inside
        /// GetData, where the exception is logged and neither load runs.
        /// </summary>
        public SellerRequestViewModel(string fromPage)
        {
            try
            {
                _fromPage = fromPage;
                AddressPickerCommand = new Command(TapOnAddressPicker);
                PageTitle = LocalizationResources.requests;
                RequestData = new ObservableCollection<RequestsList>();
                PropertyData = new ObservableCollection<PropertyListingDetail>();
                PropertyPickerList = new ObservableCollection<string>();
                PropertyId = Configuration.PropertyId;
                ListingId = Configuration.ListingId;
                // GetData is async void, so the constructor returns before either service call
                // completes, and failures inside it are logged there rather than reaching this
                // catch.
                GetData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private void TapOnAddressPicker(object obj)
        {
            DisplayAlertWithoutTitle(LocalizationResources.propertyDataAlert);
        }

        private async void GetData()
        {
            try
            {
                // The comparison is exact and case-sensitive, so only "findpro" loads the user's
                // properties before the requests.
                if (_fromPage.Equals("findpro"))
                {
                    await GetPropertyData();
                }
                // The ids are read from Configuration again rather than from the PropertyId and
                // ListingId properties set in the constructor, and GetRequestData is not awaited.
                GetRequestData(Configuration.PropertyId, Configuration.ListingId);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async Task GetPropertyData()
        {
            try
            {
                var data = await PropertyService.GetUserProperties(Settings.LoggedInUserId);
                if (data != null)
                {
                    PropertyData = new ObservableCollection<PropertyListingDetail>(data);
                    foreach (var item in data)
                    {
                        if (item != null)
                        {
                            // Appends to the existing picker list without clearing it, skipping
                            // null entries; each entry is the item's SearchResult text.
                            PropertyPickerList.Add(item.SearchResult);
                        }
                    }
                }
                // The alert shows when no properties were loaded; if the service returns null,
                // PropertyData keeps the empty collection from the constructor, so the alert shows
                // then too.
                IsVisibleAlertView = PropertyData != null && PropertyData.Count > 0 ? false : true;
            }
            catch (Exception ex) {
                ex.LogException();
            }
        }

       
        /// <summary>
        /// Public so other code can reload requests for a different property and listing; the
        /// results replace the current contents of RequestData.
        /// </summary>
        public async void GetRequestData(string propertyId, string listingId)
        {
            try
            {
                var data = await HomeService.GetHomeServiceRequests(propertyId, listingId);
                if (data != null)
                {
                    // Clearing only happens when the service returned data; a null result leaves
                    // the previous items in place.
                    RequestData.Clear();
                    // Newest request first; requests with no date sort after all dated ones, since
                    // a null DateTime? compares lower than any value.
                    data = data.OrderByDescending(x=>x.RequestDate).ToList();
                    foreach (var item in data)
                    {
                        // Time is the request date as two-digit month, two-digit day and
                        // four-digit year separated by slashes, and is null when RequestDate is
                        // null.
                        RequestsList itm = new RequestsList
                        {
                            Id = item.HomeServiceId,
                            Name = item.Title,
                            Time = item.RequestDate?.ToString("MM/dd/yyyy"),
                            ServiceDescription = item.Description
                        };

                      
                        if(item.Photos != null && item.Photos.Count > 0)
                        {
                            // Only the first photo is used as the thumbnail; a null or empty first
                            // photo, or no photos at all, falls back to the grey placeholder
                            // image.
                            itm.Image = !string.IsNullOrEmpty(item.Photos[0]) ? item.Photos[0] : "no_profile_gray.png";
                        }
                        else{
                            itm.Image = "no_profile_gray.png";
                        }

                        RequestData.Add(itm);
                    }

                }
                // The empty view shows whenever no requests are listed, including after a null
                // service result on the first load.
                IsVisibleEmptyView = RequestData.Count > 0 ? false : true;
                // FilterList and RequestData now refer to the same collection, so the next search
                // builds a new RequestData from it instead of removing items from the full list.
                FilterList = RequestData;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region Getters and Setters
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        public ObservableCollection<RequestsList> RequestData
        {
            get => _requestData;
            set
            {
                _requestData = value;
                OnPropertyChanged(nameof(RequestData));
            }
        }

        public double ButtonSize
        {
            // Tablets get a fixed size of 160; on other devices the size is a third of the screen
            // width minus 45, e.g. a width of 375 gives 125 - 45 = 80.
            get => Device.Idiom == TargetIdiom.Tablet ? 160 : ScreenSize.ScreenWidth / 3 - 45;
        }

        public double ButtonCornerRadius
        {

            // Half the button size makes the corners fully round; with the 80 above the radius is
            // 40.
            get => ButtonSize / 2;
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                // Every change of the search text filters again at once.
                SearchData();
            }
        }

        private void SearchData()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                // If nothing has been loaded yet, a non-empty search leaves RequestData unchanged.
                if (FilterList != null && FilterList.Count > 0)
                {
                    // Case-insensitive substring match on Name only, and items with a null Name
                    // never match; for example "plumb" matches "Plumbing repair".
                    var list = FilterList.Where(x => x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower())).ToList();
                    RequestData = new ObservableCollection<RequestsList>(list);
                }
            }
            else if (FilterList != null)
            {
                // Restores the full list instance itself rather than a copy.
                RequestData = FilterList;
            }
        }
        public ObservableCollection<PropertyListingDetail> PropertyData
        {
            get => _propertyData;
            set
            {
                _propertyData = value;
                OnPropertyChanged(nameof(PropertyData));
            }
        }

        public ObservableCollection<string> PropertyPickerList
        {
            get => _propertyPickerList;
            set
            {
                _propertyPickerList = value;
                OnPropertyChanged(nameof(PropertyPickerList));
            }
        }

        public string SelectedProperty
        {
            get => _selectedProperty;
            set
            {
                _selectedProperty = value;
                OnPropertyChanged(nameof(SelectedProperty));
            }
        }

        public string PropertyId
        {
            get => _propertyId;
            set
            {
                _propertyId = value;
                OnPropertyChanged(nameof(PropertyId));
            }
        }

        public string ListingId
        {
            get => _listingId;
            set
            {
                _listingId = value;
                OnPropertyChanged(nameof(ListingId));
            }
        }

        public bool IsVisibleAlertView
        {
            get => _isVisibleAlertView;
            set
            {
                _isVisibleAlertView = value;
                OnPropertyChanged(nameof(IsVisibleAlertView));
            }
        }

        public bool IsVisibleEmptyView
        {
            get => _isVisibleEmptyView;
            set
            {
                _isVisibleEmptyView = value;
                OnPropertyChanged(nameof(IsVisibleEmptyView));
            }
        }

        #endregion
    }
}
