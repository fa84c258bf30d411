/*
 * Backs the home value tab: it fills a form from the cached property detail, shows a
 * high/average/low valuation and the sale history, and on request finds sold comparables and
 * active listings nearby. The constructor restores cached lists and starts HomeValueAPI, which
 * loads the form before fetching, since the history call reads Configuration.ExternalPropertyId
 * that GetHomeDetail sets. The search command validates the form and calls GetLoadAPI, which
 * starts the Azure Search listing query and asks the home value service for comparables. Results
 * go back into Settings so a new instance shows them at once, and the tap commands open pages over
 * this view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using Acr.UserDialogs;
using Xamarin.Forms;

using Microsoft.Azure.Search;
using Microsoft.Azure.Search.Models;
using System.Text;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace RenneZo.Mobile
{
    public class ValueTabModel : BaseViewModel
    {
        #region Private Members
        /// <summary>
        /// Form fields are kept as text because they are bound to entry controls; they are
        /// converted to numbers only when a search or save runs.
        /// </summary>
        private string _address;
        private string _apt;
        private string _city;
        private string _zip;
        private string _selectedState;
        /// <summary>
        /// Radius in miles as typed; a search rejects values above 10 and gives it to
        /// Utility.mileRadiusKM for the geo filter.
        /// </summary>
        private string _mileRadius;
        private string _squareFt;
        private string _bedrooms;
        private string _baths;
        /// <summary>
        /// Look-back in months as typed; the search uses 6 when this is empty, and the listing
        /// filter subtracts it from the current time.
        /// </summary>
        private string _noOfMonths;
        /// <summary>
        /// Holds the price text; a successful save replaces it with the digits-only number that was
        /// sent.
        /// </summary>
        private string _desiredSalePrice;
        private string _pageTitle;
        /// <summary>
        /// Count of map pins as text; TapOnSoldProperty compares it with "0" to decide whether to
        /// open the map page.
        /// </summary>
        private string _soldPropertyNumber;
        private string _activeListingNumber;
        private string _period;
        /// <summary>
        /// Row heights for the bound lists, derived as count * 60 - 5, so three rows give 175 and
        /// an empty list gives -5.
        /// </summary>
        private int _avmListHeight;
        private int _propertyListHeight;
        private bool _isPropertyHistoryVisible;
        private ForSaleListItem _currentHomeListItem;
        private HomeValueListItem _currentHomeItem;
        /// <summary>
        /// Coordinates copied from the cached address in GetHomeDetail; null when that address has
        /// none.
        /// </summary>
        private float? _latitude;
        private float? _longtitude;

        private ObservableCollection<string> _stateList;
        private ObservableCollection<HomeValueListItem> _avmItems;
        private ObservableCollection<HomeValueListItem> _propertyHistoryItems;
        private ObservableCollection<HomeValueListItem> _activeListingItems;
        private ObservableCollection<CustomPin> _mapPins;
        /// <summary>
        /// Azure Search client for the listing index; it is built once in the constructor and
        /// queried by AzurePropertySearch.
        /// </summary>
        private readonly SearchIndexClient indexClient;
        #endregion

        #region Public Commands

        public ICommand SearchCommand { get; private set; }
        public ICommand SoldPropertyCommand { get; private set; }
        public ICommand ActiveListingCommand { get; private set; }

        #endregion

        #region Property Service
        /// <summary>
        /// Both services are looked up through DependencyService on every access, so each call uses
        /// whatever implementation is registered at that moment.
        /// </summary>
        private IHomeValueService HomeValueService => DependencyService.Get<IHomeValueService>();
        private IHomeDetailsService HomeDetailsService => DependencyService.Get<IHomeDetailsService>();
        #endregion
        #region Constructor
        public ValueTabModel()
        {
            // The AVM list height starts at 55 but is recomputed from FillAVMItems a few lines
            // down.
            PageTitle = AppResources.LocalizationResources.propertyValue;
            AVMListHeight = 55;
            PropertyListHeight = 0;

            StateList = new ObservableCollection<string>(Utility.StateList().Select(x => x.Key));
            AVMItems = new ObservableCollection<HomeValueListItem>();
            // Placeholder high, average and low rows show zero amounts until GetFavmValuesAPI
            // replaces them with real values.
            AVMItems = FillAVMItems();
            // Three placeholder rows give 3 * 60 - 5 = 175.
            AVMListHeight = (AVMItems.Count * 60) - 5;
            PropertyHistoryItems = new ObservableCollection<HomeValueListItem>();
            IsPropertyHistoryVisible = false;
            PropertyListHeight = (PropertyHistoryItems.Count * 60) - 5;
            MapPins = new ObservableCollection<CustomPin>();
            ActiveListingItems = new ObservableCollection<HomeValueListItem>();


            // Lists saved by an earlier search are restored here, so the counts below reflect the
            // last results rather than zero.
            if (Settings.ActiveListingData != null)
            {
                var toSave = Settings.ActiveListingData;
                ActiveListingItems = new ObservableCollection<HomeValueListItem>(toSave);
            }

            if (Settings.SoldComparableData != null)
            {
                var pin = Settings.SoldComparableData;
                MapPins = new ObservableCollection<CustomPin>(pin);
            }
            // The counts are taken after the restore, so they match whatever cached pins and
            // listings were found.
            SoldPropertyNumber = MapPins.Count.ToString();
            ActiveListingNumber = ActiveListingItems.Count.ToString();
            SearchCommand = new Command(TapOnSearchButton);
            SoldPropertyCommand = new Command(TapOnSoldProperty);
            ActiveListingCommand = new Command(TapOnActiveListing);

            // Service name, index name and query key all come from Configuration; the same client
            // serves every search this instance runs.
            indexClient = new SearchIndexClient(Configuration.SearchServiceName, Configuration.ListingIndex, new SearchCredentials(Configuration.QueryApiKey));

            // The returned task is not awaited, so the constructor finishes first and the bound
            // properties update as each call completes.
            HomeValueAPI();
        }

        /// <summary>
        /// Fills the form, then fetches the valuation and the history in sequence; the history call
        /// depends on the external id that GetHomeDetail stores.
        /// </summary>
        private async Task HomeValueAPI()
        {
            // Runs first and synchronously, so the address fields and
            // Configuration.ExternalPropertyId are set before either service call reads them.
            GetHomeDetail();
            await GetFavmValuesAPI();
            await GetPropertyHistoryAPI();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Picks the property detail with agent role first, then a searched property, then the
        /// default one, and copies its address, size, rooms and price into the form.
        /// </summary>
        private void GetHomeDetail()
        {
            PropertyListingDetail data = Settings.PropertyDetail;
            if (Settings.PropertyDetailSearch != null)
            {
                data = Settings.PropertyDetailSearch;
            }

            // An agent's detail overrides the other two sources even when it is null, in which
            // case the form is left untouched.
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                data = Settings.PropertyDetail_Agent;
            }
            if (data != null)
            {
                // Stored globally because GetPropertyHistoryAPI and GetLoadAPI read the external
                // id from Configuration rather than from this detail.
                Configuration.ExternalPropertyId = data.ExternalPropertyId;
                if (data.Address != null)
                {
                    Apt = data.Address?.Apt;
                    Address = data.Address?.StreetAddress;
                    Zip = data.Address?.ZipCode5;
                    City = data.Address?.City;
                    Latitude = data.Address.Latitude;
                    Longtitude = data.Address.Longitude;
                    SquareFt = data.House?.FinishedSqFt.ToString();
                    NumberOfBedrooms = data.House?.BedRooms.ToString();
                    NumberOfBaths = data.House?.Baths.ToString();
                    // A state longer than two characters is kept as given; a shorter one is kept
                    // only if it matches a key of Utility.StateList, otherwise the picker gets
                    // null.
                    if (data.Address?.StateProvince?.Length > 2)
                    {
                        SelectedState = data.Address?.StateProvince;
                    }
                    else
                    {
                        SelectedState = Utility.StateList().FirstOrDefault(x => x.Key == data.Address?.StateProvince)?.Key;
                    }
                }
                // The price is copied even when the address is missing, as it sits outside the
                // address check.
                DesiredSalePrice = data.House?.Price.ToString();
            }

            // Logged-in users get a 3-mile radius and a 3-month window as starting values for the
            // search form.
            if (Settings.IsLoggedIn)
            {
                MileRadius = "3";
                NoOfMonths = "3";
            }
        }

        /// <summary>
        /// Saves the desired sale price for the current property and, once the service returns a
        /// non-empty reply, writes the saved number back to the form and the cached detail.
        /// </summary>
        public async void TapOnSaveButton()
        {
            long? salePrice = 0;
            var propertyId = Settings.PropertyDetail?.PropertyId;
            var listingId = Settings.PropertyDetail?.ListingId;
            var externalPropertyID = Settings.PropertyDetail?.PropertyId;


            // An empty price ends the save silently, and a guest only sees the non-member message;
            // neither reaches the service.
            if (string.IsNullOrEmpty(DesiredSalePrice))
            {
                return;
            }
            else if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }
            else
            {
                // Only the digits extracted by Utility.GetDigits are parsed, so the saved value is
                // a plain whole number of currency units.
                salePrice = !string.IsNullOrEmpty(DesiredSalePrice) ? Convert.ToInt64(Utility.GetDigits(DesiredSalePrice)) : 0;

                // Agents save against the property and listing held in their role model instead of
                // the cached property detail.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                {
                    propertyId = Settings.ActivityByRoleModel.PropertyId;
                    listingId = Settings.ActivityByRoleModel.ListingId;
                    externalPropertyID = Settings.ActivityByRoleModel.PropertyId;
                }
                string data = await HomeValueService.SaveHomeValuePrice(
                    "",
                    Settings.ActivityByRoleModel.OwnerId,
                    propertyId,
                    listingId,
                    propertyId,
                    Settings.ActivityByRoleModel.ActivityById,
                    Settings.ActivityByRoleModel.ActivityByRole.ToString(),
                    salePrice
                    , false
                    );
                // A null or empty reply means the save did not succeed, so the form and cached
                // detail keep their old price.
                if (!string.IsNullOrEmpty(data))
                {
                    DesiredSalePrice = salePrice.ToString();
                    PropertyListingDetail propertyListingDetail = Settings.PropertyDetail;
                    if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                    {
                        propertyListingDetail = Settings.PropertyDetail_Agent;
                    }

                    if (propertyListingDetail != null)
                    {
                        // A missing House object is created so that the price has somewhere to be
                        // stored.
                        if (propertyListingDetail.House == null)
                        {
                            propertyListingDetail.House = new SaveHouseRequest();
                        }
                        propertyListingDetail.House.Price = salePrice;
                        Settings.PropertyDetail = propertyListingDetail;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the connection, login, selected property and form values in order, showing a
        /// message and stopping at the first one that fails, then runs the comparable and listing
        /// search.
        /// </summary>
        private async void TapOnSearchButton(object obj)
        {
            try
            {
                if (!Utility.IsInternetAvailable())
                {
                    return;
                }
                if (!Settings.IsLoggedIn)
                {
                    Utility.NonRenneZoUserMsg();
                    return;
                }

                PropertyListingDetail data = Settings.PropertyDetail;
                if (Settings.PropertyDetailSearch != null)
                {
                    data = Settings.PropertyDetailSearch;
                }

                // Uses the same source precedence as GetHomeDetail, so the property being checked
                // is the one shown in the form.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                {
                    data = Settings.PropertyDetail_Agent;
                }
                var propertyId = data?.PropertyId;
                var ListingId = data?.ListingId;

                if (propertyId == null)
                {
                    Utility.NullblePropertyMsg();
                    return;
                }
                if (string.IsNullOrEmpty(MileRadius))
                {
                    DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.mileRadius));
                    return;
                }
                // For example, a radius of "12" is rejected with the limit message, while "10"
                // passes.
                if (!string.IsNullOrEmpty(MileRadius) && Convert.ToInt32(MileRadius) > 10)
                {
                    DisplayAlert(AppResources.LocalizationResources.mileRadiusLmt);
                    return;
                }
                if (string.IsNullOrEmpty(NumberOfBedrooms))
                {
                    DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.numberOfBedrooms));
                    return;
                }
                else if (Utility.IntegerLimit(NumberOfBedrooms))
                {
                    DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.intergerValLmt));
                    return;
                }
                if (string.IsNullOrEmpty(NumberOfBaths))
                {
                    DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.numberOfBaths));
                    return;
                }
                else if (Utility.IntegerLimit(NumberOfBaths))
                {
                    DisplayAlert(string.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.intergerValLmt));
                    return;
                }
                // Empty text becomes 0, except months which becomes 6; text that cannot be parsed
                // throws, and the catch below ends the tap with no message.
                await GetLoadAPI(
                    true,
                    MileRadius != "" ? Convert.ToInt32(MileRadius) : 0, SquareFt != "" ? Convert.ToInt32(SquareFt) : 0, NumberOfBedrooms != "" ?
                                Convert.ToInt32(NumberOfBedrooms) : 0, NumberOfBaths != "" ? Convert.ToInt32(NumberOfBaths) : 0, NoOfMonths != "" ? Convert.ToInt32(NoOfMonths) : 6);
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Chooses the valuation from Settings or the service and shows its high, current and low
        /// values as three formatted rows.
        /// </summary>
        private async Task GetFavmValuesAPI()
        {
            Address address = new Address
            {
                StreetAddress = Address,
                City = City,
                ZipCode5 = Zip,
                StateProvince = SelectedState,
                Longitude = Longtitude,
                Latitude = Latitude
            };
            // A cached valuation for a searched property wins; without it, a searched property
            // triggers a fresh fetch by its external id, and otherwise the default cached
            // valuation is kept.
            FirstAmericanValuation easyValuationModel = Settings.FirstAmericanValuation;
            if (Settings.FirstAmericanValuationSearch != null)
            {
                easyValuationModel = Settings.FirstAmericanValuationSearch;
            }
            else if (Settings.FirstAmericanValuationSearch == null)
            {
                if (Settings.PropertyDetailSearch != null)
                {
                    PropertyListingDetail data = Settings.PropertyDetailSearch;
                    // The second argument is true exactly when a searched property exists, which
                    // is always the case inside this branch.
                    easyValuationModel = await HomeValueService.GetFavmValues(data.ExternalPropertyId, (Settings.PropertyDetailSearch != null) ? true : false, true);
                }
            }
            // When nothing usable was found, the default property's external id is used as a last
            // attempt; if that also yields null the placeholder rows stay.
            if (easyValuationModel == null && Settings.PropertyDetail != null)
            {
                easyValuationModel = await HomeValueService.GetFavmValues(Settings.PropertyDetail.ExternalPropertyId, (Settings.PropertyDetailSearch != null) ? true : false, true);
            }

            if (easyValuationModel != null)
            {
                List<HomeValueListItem> propertyItems = new List<HomeValueListItem>();

                // The last row has IsBorderVisible false, and the three rows give a list height of
                // 175.
                propertyItems.Add(new HomeValueListItem { Name = AppResources.LocalizationResources.high, Money = (AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice((Convert.ToString(easyValuationModel.HighValue)), false)), IsBorderVisible = true });
                propertyItems.Add(new HomeValueListItem { Name = AppResources.LocalizationResources.average, Money = (AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice((Convert.ToString(easyValuationModel.CurrentAvm)), false)), IsBorderVisible = true });
                propertyItems.Add(new HomeValueListItem { Name = AppResources.LocalizationResources.low, Money = (AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice((Convert.ToString(easyValuationModel.LowValue)), false)), IsBorderVisible = false });

                AVMItems = new ObservableCollection<HomeValueListItem>(propertyItems);
                AVMListHeight = (AVMItems.Count * 60) - 5;
            }
        }

        /// <summary>
        /// History is fetched for Configuration.ExternalPropertyId and kept in
        /// Settings.PropertyHistory. A sold entry without a price shows only the money unit
        /// followed by whatever Utility.FormatPrice returns for "".
        /// </summary>
        private async Task GetPropertyHistoryAPI()
        {
            Address address = new Address
            {
                StreetAddress = Address,
                City = City,
                ZipCode5 = Zip,
                StateProvince = SelectedState
            };
            // The fetched history replaces whatever Settings held, including with null, in which
            // case the list below is left as it was.
            Settings.PropertyHistory = await HomeValueService.GetPropertyHistory(Configuration.ExternalPropertyId);
            var propertyHistory = Settings.PropertyHistory;
            if (propertyHistory != null)
            {
                List<HomeValueListItem> propertyItems = new List<HomeValueListItem>();
                foreach (var item in propertyHistory)
                {
                    // Every entry is labelled "Sold" with its date; the price text is the money
                    // unit followed by the formatted price.
                    HomeValueListItem valueListItem = new HomeValueListItem
                    {
                        Name = "Sold",
                        Date = item.SoldDate,
                        Money = AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice(item.SoldPrice.HasValue ? item.SoldPrice.ToString() : "", false)
                    };
                    propertyItems.Add(valueListItem);
                }

                PropertyHistoryItems = new ObservableCollection<HomeValueListItem>(propertyItems);
                // The history section is shown only when at least one entry came back.
                IsPropertyHistoryVisible = (PropertyHistoryItems.Count > 0);
                PropertyListHeight = (PropertyHistoryItems.Count * 60) - 5;
            }
        }
        /// <summary>
        /// Gathers the search inputs and the property address, starts the active-listing search and
        /// asks the home value service for sold comparables, which become map pins.
        /// </summary>
        private async Task GetLoadAPI(bool isSearch,
            int mileRadius = 0, int squareFt = 0, int numberOfBedrooms = 0, int numberOfBaths = 0, int noOfMonths = 0)
        {
            PropertyListingDetail data = Settings.PropertyDetail;
            if (Settings.PropertyDetailSearch != null)
            {
                data = Settings.PropertyDetailSearch;
            }
            // Holds the logged-in user's id, or the owner's id for agents.
            string propertyId = Settings.LoggedInUserId;

            var ListingId = Configuration.ListingId;
            string ExternalPropertyId = Configuration.ExternalPropertyId;
            float? Longitude = data?.Address?.Longitude;
            float? Latitude = data?.Address?.Latitude;
            string StreetAddress = data?.Address.StreetAddress;
            string City = data?.Address?.City;
            string StateProvince = data?.Address?.StateProvince;
            string County = data?.Address?.County;
            string ZipCode5 = data?.Address?.ZipCode5;

            // When not called from the search form, room counts, square feet and months come from
            // the cached house instead of the parameters.
            if (!isSearch)
            {
                squareFt = (int)data?.House?.FinishedSqFt;
                numberOfBedrooms = (int)data?.House?.BedRooms;
                numberOfBaths = (int)data?.House?.Baths;
                noOfMonths = (int)data?.House?.MonthlyHoaDues;
            }

            // For agents the address and the non-search values come from the agent's property
            // detail, overriding what was read above.
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                var agentPropertyId = Settings.ActivityByRoleModel.PropertyId;
                var agentListingId = Settings.ActivityByRoleModel.ListingId;
                Longitude = Settings.PropertyDetail_Agent?.Address?.Longitude;
                Latitude = Settings.PropertyDetail_Agent?.Address?.Latitude;
                StreetAddress = Settings.PropertyDetail_Agent?.Address.StreetAddress;
                City = Settings.PropertyDetail_Agent?.Address?.City;
                StateProvince = Settings.PropertyDetail_Agent?.Address?.StateProvince;
                County = Settings.PropertyDetail_Agent?.Address?.County;
                ZipCode5 = Settings.PropertyDetail_Agent?.Address?.ZipCode5;

                propertyId = Settings.ActivityByRoleModel.OwnerId;

                if (!isSearch)
                {
                    squareFt = (int)Settings.PropertyDetail_Agent?.House?.FinishedSqFt;
                    numberOfBedrooms = (int)Settings.PropertyDetail_Agent?.House?.BedRooms;
                    numberOfBaths = (int)Settings.PropertyDetail_Agent?.House?.Baths;
                    noOfMonths = (int)Settings.PropertyDetail_Agent?.House?.MonthlyHoaDues;
                }
            }

            // The params object is shared by the listing search and the home value call; the
            // listing search may fill in its coordinates.
            HomeValueParams param = new HomeValueParams
            {
                Sqft = (!string.IsNullOrEmpty(SquareFt)) ? Convert.ToInt32(SquareFt) : 0,
                MileRadius = mileRadius,
                ExternalPropertyId = ExternalPropertyId,
                NoOfBaths = numberOfBaths,
                NoOfMonths = noOfMonths,
                NoOfBedRooms = numberOfBedrooms
            };

            param.Address = new Address
            {
                Latitude = Latitude,
                Longitude = Longitude,
                StreetAddress = StreetAddress,
                ZipCode5 = ZipCode5,
                City = City,
                StateProvince = StateProvince,
                County = County
            };
            // Started without awaiting, so the listing query runs alongside the comparable request
            // and updates ActiveListingItems on its own.
            AzurePropertySearch(param);
            var homeValueResponse = await HomeValueService.GetHomeValue(param);

            if (homeValueResponse != null)
            {
                List<CustomPin> mapModelItems = new List<CustomPin>();
                // Pin ids are sequence numbers starting at 1 in the order the service returned the
                // comparables.
                var i = 1;
                if (homeValueResponse.ComparableProperties != null)
                {
                    foreach (var item in homeValueResponse.ComparableProperties)
                    {
                        // A missing sold price gives the label "0"; the address spans two lines,
                        // street first then city, state and zip separated by commas, and the date
                        // is month/day/year without leading zeros.
                        var toAdd = new CustomPin
                        {
                            PropertyId = item.PropertyId,
                            ListingId = item.ListingId,
                            Type = Xamarin.Forms.Maps.PinType.Place,
                            Position = new Xamarin.Forms.Maps.Position(item.ComparableLatitude, item.ComparableLongitude),
                            Label = !string.IsNullOrEmpty(item.ComparableSoldPrice.ToString()) ? Utility.FormatPriceUnit(Convert.ToInt32(item.ComparableSoldPrice)) : "0",
                            Address = string.Format("{0}{1}{2},{3},{4}", item.ComparableAddress?.StreetAddress,
                            System.Environment.NewLine, item.ComparableAddress?.City, item.ComparableAddress?.StateProvince, item.ComparableAddress?.ZipCode5),
                            Price = AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice(item.ComparableSoldPrice.ToString(), false),
                            Date = item.ComparableSoldDate.HasValue ? item.ComparableSoldDate.Value.ToString("M'/'d'/'yyyy") : string.Empty,
                            Items = string.Format(AppResources.LocalizationResources.carouselItemValue, item.ComparableBedRooms ?? 0, item.ComparableBaths ?? 0,
                            item.ComparableArea == null ? "0" : Utility.FormatOthers(item.ComparableArea.Value.ToString())),
                            Id = i.ToString(),
                            Url = AppResources.LocalizationResources.mapUrl
                        };
                        mapModelItems.Add(toAdd);
                        i += 1;
                    }
                }

                // Saved so the next instance of this view model restores the same pins in its
                // constructor.
                Settings.SoldComparableData = mapModelItems;

                MapPins = new ObservableCollection<CustomPin>(mapModelItems);
                SoldPropertyNumber = MapPins.Count.ToString();
                List<HomeValueListItem> propertyItems = new List<HomeValueListItem>();
            }

        }

        /// <summary>
        /// Builds an OData filter for active, non-rental listings with the same bedroom and bath
        /// counts within the radius and listed during the chosen months, queries the index and
        /// shows the hits as listing items.
        /// </summary>
        public async Task AzurePropertySearch(HomeValueParams homeValueParams)
        {
            try
            {
                StringBuilder filter = new StringBuilder();
                // With 3 bedrooms and 2 baths the filter begins "bedRooms eq 3  and baths eq 2 ".
                filter.Append(String.Format("bedRooms eq {0} ", homeValueParams.NoOfBedRooms));
                filter.Append(String.Format(" and baths eq {0} ", homeValueParams.NoOfBaths));

                // Coordinates that are missing or zero are looked up from the text address, and
                // the result is written back into the shared params address.
                if (homeValueParams == null || homeValueParams.Address?.Latitude == null || homeValueParams.Address?.Longitude == null ||
                   homeValueParams.Address?.Latitude == 0 || homeValueParams.Address?.Longitude == 0)
                {
                    var latLong = await Utility.GetLatLongByAddress(homeValueParams?.Address?.StreetAddress + "," +
                                        homeValueParams?.Address?.City + "," +
                                        homeValueParams?.Address?.StateProvince + " " +
                                        homeValueParams?.Address?.ZipCode5);
                    var addressModel = homeValueParams.Address;
                    addressModel.Latitude = (float)latLong["latitude"];
                    addressModel.Longitude = (float)latLong["longitude"];
                    homeValueParams.Address = addressModel;
                }

                // The geography point takes longitude before latitude, and the invariant culture
                // keeps a decimal point in the numbers whatever the device locale.
                filter.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, " and geo.distance(location, geography'POINT({0} {1})') lt {2}",
                    homeValueParams.Address.Longitude, homeValueParams.Address.Latitude, Utility.mileRadiusKM(homeValueParams.MileRadius)));

                // With NoOfMonths 3, only listings whose list date is on or after the moment three
                // months before now pass.
                DateTime time = DateTime.Now;
                time = time.AddMonths(-Convert.ToInt32(homeValueParams.NoOfMonths));

                var dt = time.ToString("yyyy-MM-dd'T'hh:mm:ss'Z'");
                filter.Append(" and listDate ge " + dt);

                // Rows marked 'D' for change, rentals and listings not in ACTIVE status are all
                // excluded.
                filter.Append(" and sourceChangeIndicator ne 'D' ");
                filter.Append(" and isRental ne true ");
                filter.Append(" and propertyListingStatus eq 'ACTIVE'");
                var searchText = "*";

                var filterText = filter.ToString();
                if (!string.IsNullOrEmpty(filterText) && filterText.StartsWith(" and "))
                {
                    filterText = filterText.Substring(5);
                }

                // The "*" search text matches every document, so only the filter decides which
                // listings come back.
                var param = new SearchParameters()
                {
                    QueryType = QueryType.Full,
                    SearchMode = SearchMode.All,
                    Filter = filterText
                };
                DocumentSearchResult<AzureListing> results;
                results = await indexClient.Documents.SearchAsync<AzureListing>(searchText, param);
                // Hits are ordered by search score, highest first.
                results.Results = results.Results.OrderByDescending(list => list.Score).ToList();

                var toChange = new List<HomeValueListItem>();
                foreach (var item in results.Results)
                {
                    var azureObject = item.Document;
                    // Each hit becomes a list item carrying its own map pin, so the listing page
                    // can show the same set on a map.
                    var toReturn = new HomeValueListItem
                    {
                        Id = azureObject.Id,
                        PropertyId = azureObject.PropertyId,
                        ListingId = azureObject.ListingId,
                        ExternalListingId = azureObject.ExternalListingId,
                        Address = string.Format("{0}{1}{2}{3},{4},{5}", azureObject.AddressLine,
                            !string.IsNullOrEmpty(azureObject.Apt) ? " #" + azureObject.Apt : string.Empty, Environment.NewLine,
                        azureObject.City, azureObject.StateProvince, azureObject.ZipCode5),
                        City = azureObject.City,

                        SquareFt = string.Format(AppResources.LocalizationResources.squareFtFormat,
                                                    Utility.FormatPrice(azureObject.finishedSqFt.ToString(), false)),
                        Date = azureObject.listDate,
                        Items = String.Format(AppResources.LocalizationResources.carouselItemValue, azureObject.bedRooms ?? 0, azureObject.baths ?? 0,
                                Utility.FormatPrice(azureObject.finishedSqFt == null ? "0" : azureObject.finishedSqFt.Value.ToString(), false)),
                        Money = AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice(azureObject.price.ToString(), false),
                        Image = string.IsNullOrEmpty(azureObject.mainPicUrl) ? (azureObject.photoUrls != null && azureObject.photoUrls.Count > 0 ?
                            azureObject.photoUrls[0] : "HomePlaceholder.png") : azureObject.mainPicUrl,
                        PhotoUrls = azureObject.photoUrls,
                        MapPin = new CustomPin
                        {
                            Id = azureObject.Id,
                            Type = Xamarin.Forms.Maps.PinType.Place,
                            Position = new Xamarin.Forms.Maps.Position(Convert.ToDouble(azureObject.location?.coordinates.Count > 1 ?
                            azureObject.location?.coordinates[1] : 0), Convert.ToDouble(azureObject.location?.coordinates.Count > 0 ?
                            azureObject.location?.coordinates[0] : 0)),
                            Label = azureObject.price != null ? Utility.FormatPriceUnit(Convert.ToInt32(azureObject.price.Value)) : "0",
                            Url = AppResources.LocalizationResources.mapUrl
                        }
                    };
                    toChange.Add(toReturn);
                }



                // Cached for the constructor to restore, and the count drives TapOnActiveListing.
                Settings.ActiveListingData = toChange;
                ActiveListingItems = new ObservableCollection<HomeValueListItem>(toChange);
                ActiveListingNumber = ActiveListingItems.Count.ToString();
            }
            catch (Exception ex)
            {
                // Any failure, including the address lookup or the query, is logged and leaves the
                // previous listings shown.
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the comparables map page on this view model, or shows a message when the count is
        /// zero.
        /// </summary>
        private void TapOnSoldProperty(object obj)
        {
            if (SoldPropertyNumber == "0")
            {
                DisplayAlertWithoutTitle(AppResources.LocalizationResources.comparableDataAlert);
                return;
            }
            Application.Current.MainPage.Navigation.PushAsync(new HomeValueMapViewPage(this));
        }
        /// <summary>
        /// Opens the active listings page on this view model; an empty or zero count shows a
        /// no-data message instead.
        /// </summary>
        private void TapOnActiveListing(object obj)
        {
            if (string.IsNullOrEmpty(ActiveListingNumber) || ActiveListingNumber == "0")
            {
                DisplayAlertWithoutTitle(AppResources.LocalizationResources.noDataAvailable);
                return;
            }
            Application.Current.MainPage.Navigation.PushAsync(new HomeValueActiveListingPage(this));
        }


        /// <summary>
        /// Returns the three placeholder rows, high, average and low, each with a zero amount, in
        /// the same order and borders as GetFavmValuesAPI uses.
        /// </summary>
        public ObservableCollection<HomeValueListItem> FillAVMItems()
        {
            return new ObservableCollection<HomeValueListItem>
            {
                new HomeValueListItem { Name = AppResources.LocalizationResources.high, Money = string.Format(AppResources.LocalizationResources.moneyValue,"0"), IsBorderVisible = true },
                new HomeValueListItem { Name = AppResources.LocalizationResources.average, Money = string.Format(AppResources.LocalizationResources.moneyValue,"0"), IsBorderVisible = true },
                new HomeValueListItem { Name = AppResources.LocalizationResources.low, Money = string.Format(AppResources.LocalizationResources.moneyValue,"0"), IsBorderVisible = false }
            };
        }
        #endregion

        #region Public Members
        public string PageTitle
        {
            get { return _pageTitle; }
            // Only the title goes through SetProperty; the other setters assign and raise the
            // change notice directly.
            set { SetProperty(ref _pageTitle, value); }
        }
        public string Address
        {
            get { return _address; }
            set { _address = value; OnPropertyChanged(); }
        }
        public string Apt
        {
            get { return _apt; }
            set { _apt = value; OnPropertyChanged(); }
        }
        public string City
        {
            get { return _city; }
            set { _city = value; OnPropertyChanged(); }
        }
        public string Zip
        {
            get { return _zip; }
            set { _zip = value; OnPropertyChanged(); }
        }
        public float? Latitude
        {
            get { return _latitude; }
            set { this._latitude = value; OnPropertyChanged(); }
        }
        public float? Longtitude
        {
            get { return _longtitude; }
            set { this._longtitude = value; OnPropertyChanged(); }
        }
        public ObservableCollection<string> StateList
        {
            get { return _stateList; }
            set { _stateList = value; OnPropertyChanged(); }
        }
        public string SelectedState
        {
            get { return _selectedState; }
            set { _selectedState = value; OnPropertyChanged(); }
        }
        public string MileRadius
        {
            get { return _mileRadius; }
            set { _mileRadius = value; OnPropertyChanged(); }
        }
        public string NoOfMonths
        {
            get { return _noOfMonths; }
            set { _noOfMonths = value; OnPropertyChanged(); }
        }
        public string SquareFt
        {
            get { return _squareFt; }
            set { _squareFt = value; OnPropertyChanged(); }
        }
        public string NumberOfBedrooms
        {
            get { return _bedrooms; }
            set { _bedrooms = value; OnPropertyChanged(); }
        }
        public string NumberOfBaths
        {
            get { return _baths; }
            set { _baths = value; OnPropertyChanged(); }
        }
        public string DesiredSalePrice
        {
            get { return _desiredSalePrice; }
            set { _desiredSalePrice = value; OnPropertyChanged(); }
        }
        public ObservableCollection<HomeValueListItem> AVMItems
        {
            get { return _avmItems; }
            set { _avmItems = value; OnPropertyChanged(); }
        }
        public int AVMListHeight
        {
            get { return _avmListHeight; }
            set { _avmListHeight = value; OnPropertyChanged(); }
        }

        public ObservableCollection<HomeValueListItem> PropertyHistoryItems
        {
            get { return _propertyHistoryItems; }
            set { _propertyHistoryItems = value; OnPropertyChanged(); }
        }
        public int PropertyListHeight
        {
            get { return _propertyListHeight; }
            set { _propertyListHeight = value; OnPropertyChanged(); }
        }
        public ObservableCollection<HomeValueListItem> ActiveListingItems
        {
            get { return _activeListingItems; }
            set { _activeListingItems = value; OnPropertyChanged(); }
        }
        public ObservableCollection<CustomPin> MapPins
        {
            get { return _mapPins; }
            set { _mapPins = value; OnPropertyChanged(); }
        }
        public string SoldPropertyNumber
        {
            get { return _soldPropertyNumber; }
            set { _soldPropertyNumber = value; OnPropertyChanged(); }
        }
        public string ActiveListingNumber
        {
            get { return _activeListingNumber; }
            set { _activeListingNumber = value; OnPropertyChanged(); }
        }
        public bool IsPropertyHistoryVisible
        {
            get { return _isPropertyHistoryVisible; }
            set { _isPropertyHistoryVisible = value; OnPropertyChanged(); }
        }

        public ForSaleListItem CurrentHomeListItem
        {
            get { return _currentHomeListItem; }
            set { _currentHomeListItem = value; OnPropertyChanged(); }
        }
        public HomeValueListItem CurrentHomeItem
        {
            get { return _currentHomeItem; }
            set { _currentHomeItem = value; OnPropertyChanged(); }
        }
        #endregion
    }
}
