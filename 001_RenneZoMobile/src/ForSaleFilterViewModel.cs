/*
 * Backs the for-sale search filter screen. It holds each filter choice as a bindable property and
 * fills the picker lists from localized resource strings split on commas or pipes. On search it
 * validates the choices, packs them into a PropertyFilter and turns that into an OData filter for
 * the listing search index, then hands the results to the shared ForSaleViewModel. A saved
 * PropertyFilter placed in SelectedPropertyFilter is copied back into the properties only when
 * BindData runs, because the setter does not do it. A search also writes the chosen filter and the
 * result list to Settings, replaces the local listing table when results arrive, and opens the map
 * or list page according to the parent view model's IsVisibleMapPage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Microsoft.Azure.Search;
using Microsoft.Azure.Search.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// View model shared by the filter page and the amenities page; TapOnAmenities passes this same
    /// instance to FilterAmenitiesPage, so choices made there land in the same properties the
    /// search reads.
    /// </summary>
    public class ForSaleFilterViewModel : BaseViewModel
    {
        #region Properties & Fields
        /// <summary>
        /// Resolved through DependencyService on every access, unlike PropertyFilterService below,
        /// which is resolved once when the instance is created.
        /// </summary>
        IPropertyService PropertyService => DependencyService.Get<IPropertyService>();
        /// <summary>
        /// Field initializer, so the service is looked up before the constructor body runs; every
        /// save, delete and fetch of saved filters goes through this one instance.
        /// </summary>
        readonly IPropertyFilterService PropertyFilterService = DependencyService.Get<IPropertyFilterService>();

        /// <summary>
        /// Backing fields for the bound properties. Selected values are kept as the display strings
        /// shown in the pickers and are parsed to numbers only when TapOnSearchBtn builds the
        /// request.
        /// </summary>
        bool _isForeclosureSelected;
        string _pageTitle;
        string _address;
        string _mileRadius;
        string _priceText;
        string _filterName;
        string _id;
        string _minSelectedPrice;
        string _maxSelectedPrice;
        string _minSelectedBeds;
        string _maxSelectedBeds;
        string _minSelectedBaths;
        string _maxSelectedBaths;
        string _minSelectedSqFt;
        string _maxSelectedSqFt;
        string _minSelectedLotSize;
        string _maxSelectedLotSize;
        string _minSelectedYearBuilt;
        string _maxSelectedYearBuilt;
        string _selectedPropertyType;
        string _selectedMaxHoaFee;
        string _selectedListingStatus;
        string _selectedTimeOnMarketType;
        string _selectedTimeOnMarketNumber;
        string _selectedSortBy;
        string _selectedBasementType;
        string _minSelectedParkingSpaces;
        string _maxSelectedParkingSpaces;
        string _selectedBuildingStoriesType;
        string _selectedBuildingStoriesNumber;
        /// <summary>
        /// Numeric slider value behind MileRadius; its setter also rewrites the MileRadius text.
        /// </summary>
        double _mileRadiusValue;
        string _city;
        string _selectedState;
        string _zipCode;
        /// <summary>
        /// Saved filter being edited. A null value means a new filter, which turns on the
        /// duplicate-name check in TapOnSearchBtn and makes GetFilterData load the saved list.
        /// </summary>
        PropertyFilter _selectedPropertyFilter;
        bool _isFireplaceSelected;
        bool _isWaterfrontSelected;
        bool _isParkingSelected;
        bool _isViewSelected;
        bool _isPoolSelected;
        bool _isPorchSelected;
        /// <summary>
        /// The two checkbox images are loaded once in the constructor and shared by every
        /// *CheckedStatus property, which picks one of them from its bool.
        /// </summary>
        ImageSource selectedImage;
        ImageSource unselectedImage;
        /// <summary>
        /// Option lists bound to the pickers. Several hold the same content, since the beds
        /// resource fills beds, baths, parking spaces and building-stories numbers.
        /// </summary>
        ObservableCollection<PropertyFilter> _propertyFilters;
        ObservableCollection<string> _minPrice;
        ObservableCollection<string> _maxPrice;
        ObservableCollection<string> _minBeds;
        ObservableCollection<string> _maxBeds;
        ObservableCollection<string> _minBaths;
        ObservableCollection<string> _maxBaths;
        ObservableCollection<string> _minSqFt;
        ObservableCollection<string> _maxSqFt;
        ObservableCollection<string> _minLotSize;
        ObservableCollection<string> _maxLotSize;
        ObservableCollection<string> _minYearBuilt;
        ObservableCollection<string> _maxYearBuilt;
        ObservableCollection<string> _propertyType;
        ObservableCollection<string> _maxHoaFee;
        ObservableCollection<string> _listingStatus;
        ObservableCollection<string> _timeOnMarketType;
        ObservableCollection<string> _timeOnMarketNumber;
        ObservableCollection<string> _sortBy;
        ObservableCollection<string> _basementType;
        ObservableCollection<string> _minParkingSpaces;
        ObservableCollection<string> _maxParkingSpaces;
        ObservableCollection<string> _buildingStoriesType;
        ObservableCollection<string> _buildingStoriesNumber;
        ObservableCollection<string> _stateList;
        /// <summary>
        /// Search client for the listing index, created at the end of the constructor and used only
        /// by GetAdvancePropertyFilter.
        /// </summary>
        SearchIndexClient indexClient;
        /// <summary>
        /// Parent view model that receives the search results and decides which results page to
        /// open.
        /// </summary>
        ForSaleViewModel _forSaleViewModel;
        /// <summary>
        /// Raised at the end of TapOnResetBtn so a view can move its slider back after
        /// MileRadiusValue is reset to 1.
        /// </summary>
        public event Action ResetSliderValue;
        #endregion
        #region Inner Class
        #endregion

        #region Constructor
        /// <summary>
        /// Order matters here: the checkbox images are loaded before the bool properties are set so
        /// that the CheckedStatus getters have images to return, and the option lists are filled
        /// before BindData copies a saved filter's values in.
        /// </summary>
        public ForSaleFilterViewModel(ForSaleViewModel forSaleViewModel)
        {
            _forSaleViewModel = forSaleViewModel;
            // Both images come from bundled files and are reused for the foreclosure checkbox and
            // every amenity checkbox.
            selectedImage = ImageSource.FromFile("checkbox_selected.png");
            unselectedImage = ImageSource.FromFile("checkbox.png");

            PageTitle = Mobile.AppResources.LocalizationResources.filter;
            // Goes through the property setter, which also fills the MileRadius label text from
            // the localized miles format.
            MileRadiusValue = 1;
            Pricetext = string.Format(Mobile.AppResources.LocalizationResources.priceText, Mobile.AppResources.LocalizationResources.price);
            IsForeclosureSelected = false;
            IsFireplaceSelected = false;
            IsWaterfrontSelected = false;
            IsParkingSelected = false;
            IsViewSelected = false;
            IsPoolSelected = false;
            IsPorchSelected = false;
            // FillMaxPrices and FillMaxSqFt assign their own properties rather than returning a
            // list, because they are also called again later with a start index.
            MinPrice = FillMinPrices();
            FillMaxPrices();
            // Beds, baths, parking spaces and building-stories numbers all get separate
            // collections from the same bedsArray resource, so trimming one picker's list later
            // leaves the others untouched.
            MinBeds = FillBeds();
            MaxBeds = FillBeds();
            MinBaths = FillBeds();
            MaxBaths = FillBeds();
            MinSqFt = FillMinSqFt();
            FillMaxSqFt();
            MinLotSize = FillMinLotSize();
            MaxLotSize = FillMaxLotSize();
            MinYearBuilt = FillYearBuilt();
            MaxYearBuilt = FillYearBuilt();
            PropertyType = FillPropertyTypes();
            MaxHoaFee = FillMaxHoaFee();
            TimeOnMarketType = FillTimeOnMarketType();
            TimeOnMarketNumber = FillTimeOnMarketNumber();
            SortBy = FillSortBy();
            // Only the keys of Utility.StateList() become picker entries; the chosen key is what
            // ends up in Address.StateProvince.
            StateList = new ObservableCollection<string>(Utility.StateList().Select(x => x.Key));
            ResetCommand = new Command(TapOnResetBtn);
            SearchCommand = new Command(TapOnSearchBtn);
            ForclosureCommand = new Command(TapOnForclosure);
            AmenitiesCommand = new Command(TapOnAmenities);
            BasementType = FillBasementType();
            MinParkingSpaces = FillBeds();
            MaxParkingSpaces = FillBeds();
            // Building stories reuse the time-on-market type options, which is why
            // GetAdvancePropertyFilter compares both against the first entry of
            // timeOnMarketTypeArray to choose between le and ge.
            BuildingStoriesType = FillTimeOnMarketType();
            BuildingStoriesNumber = FillBeds();
            FireplaceCommand = new Command(TapOnFireplace);
            WaterfrontCommand = new Command(TapOnWaterfront);
            ParkingCommand = new Command(TapOnParking);
            ViewCommand = new Command(TapOnView);
            PoolCommand = new Command(TapOnPool);
            PorchCommand = new Command(TapOnPorch);
            FilterCommand = new Command(TapOnFilterButton);
            // The listing-status resource is split on '|' rather than ',', like the basement
            // resource further down.
            ListingStatus = new ObservableCollection<string>();
            foreach (var item in Mobile.AppResources.LocalizationResources.listingStatusArray.Split('|'))
            {
                ListingStatus.Add(item);
            }

            // BindData runs here and once more inside GetFilterData. GetFilterData contains no
            // await, so it runs to completion inside the constructor even though its Task is not
            // awaited.
            BindData();
            GetFilterData();
            // Created last, after the saved-filter data is loaded; no search can start before the
            // constructor finishes, so the client is always set by then.
            indexClient = new SearchIndexClient(Configuration.SearchServiceName, Configuration.ListingIndex, new SearchCredentials(Configuration.QueryApiKey));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reloads the saved filter list from the local SQL store only when no filter is selected,
        /// then re-applies BindData; when a filter is selected the existing PropertyFilters
        /// collection is kept.
        /// </summary>
        public async Task GetFilterData()
        {
            // The stored list is needed for the duplicate-name check in TapOnSearchBtn, which runs
            // only for a new filter, that is when SelectedPropertyFilter is null.
            if (SelectedPropertyFilter == null)
            {
                var filterItem = SQLClient<PropertyFilter>.Instance.GetAll();
                PropertyFilters = new ObservableCollection<PropertyFilter>(filterItem);
            }
            BindData();
        }

        /// <summary>
        /// Refreshes saved filters from the server and then rebuilds PropertyFilters from the local
        /// store, so it relies on GetFilters having written its results into the SQL table before
        /// it returns.
        /// </summary>
        public async Task GetFilterAPI()
        {
            var loggedInUserId = Settings.LoggedInUserId;
            // For a user whose role activity is AGENT the filters belong to the owner, so the
            // owner's id replaces the logged-in id; any other role, or a null role model, keeps
            // the logged-in id.
            if (Settings.ActivityByRoleModel?.ActivityByRole == RenneZo.Models.Roles.AGENT)
            {
                loggedInUserId = Settings.ActivityByRoleModel.OwnerId;
            }
            // The result is not used directly; the list is read back from the SQL store on the
            // next line.
            await PropertyFilterService.GetFilters(loggedInUserId, string.Empty,false);
            var filterItem = SQLClient<PropertyFilter>.Instance.GetAll();
            PropertyFilters = new ObservableCollection<PropertyFilter>(filterItem);


        }

        /// <summary>
        /// Copies a saved filter into the bound properties. Each block runs only if its part of the
        /// filter is non-null, so missing parts leave the current values as they are; with no
        /// selected filter nothing changes.
        /// </summary>
        public void BindData()
        {
            if (SelectedPropertyFilter != null)
            {
                var selectedItem = SelectedPropertyFilter;
                // Id is carried back into the request by TapOnSearchBtn, so editing a saved filter
                // keeps its identity.
                if (selectedItem.Id != null)
                    Id = selectedItem.Id;

                if (selectedItem.FilterName != null)
                    FilterName = selectedItem.FilterName;

                // Inside this block selectedItem.Address is already known to be non-null; the
                // street address is copied separately from city, zip and state.
                if (selectedItem.Address != null)
                {
                    Address = selectedItem.Address.StreetAddress;
                    City = selectedItem?.Address?.City;
                    ZipCode = selectedItem?.Address?.ZipCode5;
                    SelectedState = selectedItem?.Address?.StateProvince;
                }
                if (selectedItem.MileRadius != null)
                {
                    MileRadiusValue = Convert.ToDouble(selectedItem.MileRadius);
                    // Sets the label again after the MileRadiusValue setter has already done so,
                    // this time formatting the double itself rather than the "0"-formatted string,
                    // so the text shown is what this line produces.
                    MileRadius = string.Format(Mobile.AppResources.LocalizationResources.milesValue, MileRadiusValue);
                }

                // Prices are turned back into the picker's display form so that TapOnSearchBtn can
                // parse them again: a "$" prefix, a number, then a unit letter.
                if (selectedItem.Price != null)
                {
                    var minPrice = selectedItem.Price.Min != null ? Utility.FormatPriceUnit((long)selectedItem.Price.Min) : "0";
                    // Only text containing an upper-case "K" is lower-cased; for a formatted value
                    // of "500K" this gives "500k", and the next line makes it "$500k". A null Min
                    // becomes "0" and then "$0".
                    minPrice = minPrice.Contains("K") ? minPrice.ToLower() : minPrice;
                    // The "$" is added only when missing, so a formatted value that already
                    // carries one is left alone.
                    MinSelectedPrice = !string.IsNullOrEmpty(minPrice) && minPrice.Contains("$") ? minPrice : "$" + minPrice;
                    var maxPrice = selectedItem.Price.Max != null ? Utility.FormatPriceUnit((long)selectedItem.Price.Max) : "0";
                    maxPrice = maxPrice.Contains("K") ? maxPrice.ToLower() : maxPrice;
                    MaxSelectedPrice = !string.IsNullOrEmpty(maxPrice) && maxPrice.Contains("$") ? maxPrice : "$" + maxPrice;

                }
                // Min and Max are turned into text with ToString, so a null bound becomes an empty
                // string, which Convert.ToInt32 would not parse later.
                if (selectedItem.BedRooms != null)
                {
                    MinSelectedBeds = selectedItem.BedRooms.Min.ToString();
                    MaxSelectedBeds = selectedItem.BedRooms.Max.ToString();
                }
                if (selectedItem.BathRooms != null)
                {
                    MinSelectedBaths = selectedItem.BathRooms.Min.ToString();
                    MaxSelectedBaths = selectedItem.BathRooms.Max.ToString();
                }
                if (selectedItem.HomeSizeSqFt != null)
                {
                    MinSelectedSqFt = selectedItem.HomeSizeSqFt.Min.ToString();
                    MaxSelectedSqFt = selectedItem.HomeSizeSqFt.Max.ToString();
                }
                if (selectedItem.LotSize != null)
                {
                    MinSelectedLotSize = selectedItem.LotSize.Min.ToString();
                    MaxSelectedLotSize = selectedItem.LotSize.Max.ToString();
                }
                if (selectedItem.YearBuilt != null)
                {
                    MinSelectedYearBuilt = selectedItem.YearBuilt.Min.ToString();
                    MaxSelectedYearBuilt = selectedItem.YearBuilt.Max.ToString();
                }

                // These four assignments run for every saved filter, not only when the value is
                // non-null, so a saved filter without them clears the current choice.
                SelectedPropertyType = selectedItem.PropertyType;
                // MaxHoaFee is written as its number, so the picker shows it only if the HOA
                // resource list holds the same plain text.
                SelectedMaxHoaFee = selectedItem.MaxHoaFee.ToString();
                SelectedListingStatus = selectedItem.ListingStatus;
                SelectedSortBy = selectedItem.SortBy;
                if (selectedItem.TimeOnMarket != null)
                {
                    SelectedTimeOnMarketType = selectedItem.TimeOnMarket.Type;
                    // " Days" is appended here and removed again in TapOnSearchBtn before
                    // Convert.ToInt32; a saved Number of 30 becomes "30 Days" and later 30 again.
                    SelectedTimeOnMarketNumber = selectedItem.TimeOnMarket.Number + " Days";
                }
                // Waterfront is not copied back from the saved amenities, so IsWaterfrontSelected
                // keeps its current value when a filter is loaded.
                if (selectedItem.Amenities != null)
                {
                    IsFireplaceSelected = selectedItem.Amenities.Fireplace;
                    IsParkingSelected = selectedItem.Amenities.Parking;
                    IsViewSelected = selectedItem.Amenities.View;
                    IsPoolSelected = selectedItem.Amenities.Pool;
                    IsPorchSelected = selectedItem.Amenities.Porch;
                    SelectedBasementType = selectedItem.Amenities.BasementType;
                    // Parking spaces and building stories are nested under Amenities, so they are
                    // restored only when Amenities itself is present.
                    if (selectedItem.Amenities.ParkingSpaces != null)
                    {
                        MinSelectedParkingSpaces = selectedItem.Amenities.ParkingSpaces.Min.ToString();
                        MaxSelectedParkingSpaces = selectedItem.Amenities.ParkingSpaces.Max.ToString();
                    }
                    if (selectedItem.Amenities.BuildingStories != null)
                    {
                        SelectedBuildingStoriesType = selectedItem.Amenities.BuildingStories.Type;
                        SelectedBuildingStoriesNumber = selectedItem.Amenities.BuildingStories.Number.ToString();
                    }
                }
            }

        }

        /// <summary>
        /// Without a connection this does nothing and shows no message. On a successful delete the
        /// filter leaves the bound list; otherwise the localized failure text is shown.
        /// </summary>
        public async Task DeletePropertyFilterRequest(PropertyFilter propertyFilter)
        {
            // The delete is always sent with the logged-in user's id, not the owner id that
            // GetFilterAPI uses for agents.
            if (Utility.IsInternetAvailable())
            {
                var userId = Settings.LoggedInUserId;
                var isDeleted = await PropertyFilterService.DeletePropertyFilter(propertyFilter.Id, userId);

                // Only the in-memory PropertyFilters collection is changed here; whatever the
                // service does to the local store is outside this method.
                if (isDeleted)
                    PropertyFilters.Remove(propertyFilter);
                else
                    DisplayAlert(Mobile.AppResources.LocalizationResources.FailureMessageDesc);

            }
        }

        #region Command Methods

        /// <summary>
        /// Validates the form, builds a PropertyFilter from the selected display strings, saves it
        /// to Settings and runs the index search. Exceptions from any step are caught and dropped,
        /// so the command then ends without a message.
        /// </summary>
        async void TapOnSearchBtn(object obj)
        {
         
            try
            {
                // Checks run in a fixed order: name, duplicate name, zip, city, state. The first
                // failure shows one alert and stops the search.
                if (string.IsNullOrEmpty(FilterName))
                {
                    DisplayAlert(string.Format(Mobile.AppResources.LocalizationResources.validateField, Mobile.AppResources.LocalizationResources.searchName));
                    return;
                }
                // The duplicate-name check applies only to a new filter; an edited saved filter
                // may keep its own name. The comparison lower-cases both sides, so "Home" and
                // "home" count as the same name.
                if (SelectedPropertyFilter == null)
                {
                    if (PropertyFilters != null && PropertyFilters.Count > 0)
                    {
                        // Any stored filter with a null FilterName would throw on ToLower here,
                        // and the outer catch would end the search silently.
                        if (PropertyFilters.Count(x => x.FilterName.ToLower().Equals(FilterName.ToLower())) > 0)
                        {
                            DisplayAlert(Mobile.AppResources.LocalizationResources.searchNamenotexists);
                            return;
                        }
                    }
                }

                // A street address is optional, but zip, city and state are all required, since
                // they feed both the geocoding query and the exact-match clauses.
                if (string.IsNullOrEmpty(ZipCode))
                {
                    DisplayAlert(string.Format(Mobile.AppResources.LocalizationResources.validateField, Mobile.AppResources.LocalizationResources.zip));
                    return;
                }
                if (string.IsNullOrEmpty(City))
                {
                    DisplayAlert(string.Format(Mobile.AppResources.LocalizationResources.validateField, Mobile.AppResources.LocalizationResources.city));
                    return;
                }
                if (string.IsNullOrEmpty(SelectedState))
                {
                    DisplayAlert(string.Format(Mobile.AppResources.LocalizationResources.validateField, Mobile.AppResources.LocalizationResources.state));
                    return;
                }
                // Id is copied from the form, so a search started from a loaded saved filter
                // carries that filter's id into Settings.
                var filterRequest = new PropertyFilter();
                filterRequest.Id = Id;
                filterRequest.FilterName = FilterName;
                filterRequest.Address = new Address()
                {
                    StreetAddress = Address,
                    City = City,
                    StateProvince = SelectedState,
                    ZipCode5 = ZipCode
                };
                // Convert.ToInt32 on a double rounds halves to the even number, so a slider value
                // of 2.5 becomes 2 and 3.5 becomes 4.
                filterRequest.MileRadius = Convert.ToInt32(MileRadiusValue);
                var price = new PriceMinMax();
                // "No min" and an empty value leave price.Min unset, and GetAdvancePropertyFilter
                // adds no lower price clause for a null Min.
                if (!string.IsNullOrEmpty(MinSelectedPrice) && !MinSelectedPrice.Equals("No min"))
                {
                    // Drops the first character ("$") and the last (the unit letter); "$500k" has
                    // length 5, so Substring(1, 3) gives "500", and the next line gives 500 × 1000
                    // = 500000.
                    var minSelectedPrice = MinSelectedPrice.Substring(1, MinSelectedPrice.Length - 2);
                    // Only a "k" or "M" suffix, in either case, yields a value; for "$1.5M" the
                    // number part "1.5" gives 1500000. Text ending in anything else leaves Min
                    // unset.
                    if (MinSelectedPrice.EndsWith("k", StringComparison.OrdinalIgnoreCase))
                        price.Min = Convert.ToDouble(minSelectedPrice) * 1000;
                    else if (MinSelectedPrice.EndsWith("M", StringComparison.OrdinalIgnoreCase))
                        price.Min = Convert.ToDouble(minSelectedPrice) * 1000000;
                }
                if (!string.IsNullOrEmpty(MaxSelectedPrice) && !MaxSelectedPrice.Equals("No max"))
                {
                    var maxSelectedPrice = MaxSelectedPrice.Substring(1, MaxSelectedPrice.Length - 2);
                    if (MaxSelectedPrice.EndsWith("k", StringComparison.OrdinalIgnoreCase))
                        price.Max = Convert.ToDouble(maxSelectedPrice) * 1000;
                    else if (MaxSelectedPrice.EndsWith("M", StringComparison.OrdinalIgnoreCase))
                        price.Max = Convert.ToDouble(maxSelectedPrice) * 1000000;
                }
                filterRequest.Price = price;
                // A null or empty bed or bath choice converts to 0 through Convert.ToInt32, and
                // GetAdvancePropertyFilter skips 0 bounds, so an untouched picker adds no clause.
                filterRequest.BedRooms = new MinMaxFilter()
                {
                    Min = Convert.ToInt32(MinSelectedBeds),
                    Max = Convert.ToInt32(MaxSelectedBeds)
                };
                filterRequest.BathRooms = new MinMaxFilter()
                {
                    Min = Convert.ToInt32(MinSelectedBaths),
                    Max = Convert.ToInt32(MaxSelectedBaths)
                };
                // Square footage uses "No min"/"No max" entries, so unset bounds stay null here
                // instead of 0, and the search checks them only for null.
                var homeSizeSqFt = new MinMaxFilter();
                if (!string.IsNullOrEmpty(MinSelectedSqFt) && !MinSelectedSqFt.Equals("No min"))
                {
                    homeSizeSqFt.Min = Convert.ToInt32(MinSelectedSqFt);
                }
                if (!string.IsNullOrEmpty(MaxSelectedSqFt) && !MaxSelectedSqFt.Equals("No max"))
                {
                    homeSizeSqFt.Max = Convert.ToInt32(MaxSelectedSqFt);
                }
                filterRequest.HomeSizeSqFt = homeSizeSqFt;
                // Lot size and year built follow the beds rule: null converts to 0, and the search
                // leaves out 0 bounds.
                filterRequest.LotSize = new MinMaxFilter()
                {
                    Min = Convert.ToInt32(MinSelectedLotSize),
                    Max = Convert.ToInt32(MaxSelectedLotSize)
                };
                filterRequest.YearBuilt = new MinMaxFilter()
                {
                    Min = Convert.ToInt32(MinSelectedYearBuilt),
                    Max = Convert.ToInt32(MaxSelectedYearBuilt)
                };
                filterRequest.PropertyType = SelectedPropertyType;
                // A null choice gives 0, which GetAdvancePropertyFilter treats as no HOA limit.
                filterRequest.MaxHoaFee = Convert.ToInt32(SelectedMaxHoaFee);
                filterRequest.ForeClosures = IsForeclosureSelected;
                filterRequest.ListingStatus = SelectedListingStatus;
                filterRequest.SortBy = SelectedSortBy;
                // The number is parsed after removing " Days", so "30 Days" gives 30; a null
                // choice is passed as null and Convert.ToInt32 returns 0, which adds no listDate
                // clause.
                filterRequest.TimeOnMarket = new LessThanMoreThanFilter()
                {
                    Type = SelectedTimeOnMarketType,
                    Number = Convert.ToInt32(SelectedTimeOnMarketNumber != null ? SelectedTimeOnMarketNumber.Replace(" Days", "").Trim() : null)
                };
                // Null parking and building-stories choices are mapped to 0 explicitly; the search
                // then skips those bounds and the stories clause.
                filterRequest.Amenities = new AmenitiesFilter()
                {
                    Fireplace = IsFireplaceSelected,
                    Waterfront = IsWaterfrontSelected,
                    Parking = IsParkingSelected,
                    View = IsViewSelected,
                    Pool = IsPoolSelected,
                    Porch = IsPorchSelected,
                    BasementType = SelectedBasementType,
                    BuildingStories = new LessThanMoreThanFilter()
                    {
                        Type = SelectedBuildingStoriesType,
                        Number = SelectedBuildingStoriesNumber == null ? 0 : Convert.ToInt32(SelectedBuildingStoriesNumber)
                    },
                    ParkingSpaces = new MinMaxFilter()
                    {
                        Min = MinSelectedParkingSpaces == null ? 0 : Convert.ToInt32(MinSelectedParkingSpaces),
                        Max = MaxSelectedParkingSpaces == null ? 0 : Convert.ToInt32(MaxSelectedParkingSpaces)
                    }
                };
                // The request is always tagged with the logged-in user's id, including for agents.
                filterRequest.UserId = Settings.LoggedInUserId;
                // Stored before the search runs; GetAdvancePropertyFilter sets it back to null
                // when no listing matches, and TapOnFilterButton reopens the filter page from it.
                Settings.SeletedPropertyFilter = filterRequest;
                // A drawn map area is cleared only when drawing data exists and the parent's
                // _classId is a ForSaleMapPage, so the new filter search replaces the drawn-area
                // search.
                if (Settings.SelectedDrawData != null)
                {
                    if (_forSaleViewModel._classId is ForSaleMapPage)
                    {
                        (_forSaleViewModel._classId as ForSaleMapPage).ClearDrawData();
                    }
                }
                // The loading dialog wraps the search; HideLoading is reached only when
                // GetAdvancePropertyFilter returns normally.
                UserDialogs.Instance.ShowLoading();
                await GetAdvancePropertyFilter(filterRequest);
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends the filter to the server when a connection is available; a non-null result shows
        /// the success text and null shows the failure text. Offline it does nothing.
        /// </summary>
        private async Task SaveAdvanceFilterAsync(PropertyFilter propertyFilter)
        {
            if (Utility.IsInternetAvailable())
            {
                var result = await PropertyFilterService.SaveAdvancedPropertyFilter(propertyFilter);
                if (result != null)
                {
                    await DisplayAlertWithoutTitle(Mobile.AppResources.LocalizationResources.saveSuccessMsg);
                }
                else
                {
                    DisplayAlert(Mobile.AppResources.LocalizationResources.FailureMessageDesc);
                }
            }
        }

        /// <summary>
        /// Doubles single quotes, the escape for a quote inside an OData string literal, so
        /// "O'Neil" becomes "O''Neil"; null stays null.
        /// </summary>
        static string EscapeFilterValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Builds an OData filter string from the request, runs a match-all search on the listing
        /// index, stores the hits in the parent view model, Settings and the local table, maps them
        /// to list and map items, then opens a results page or shows the not-found alert.
        /// </summary>
        private async Task GetAdvancePropertyFilter(PropertyFilter propertyFilter)
        {
            try
            {
                var filter = new StringBuilder();
                if (propertyFilter != null)
                {
                    // Property type is the only clause written without a leading " and "; every
                    // later clause assumes something may come before it.
                    if (!string.IsNullOrEmpty(propertyFilter.PropertyType))
                    {
                        filter.Append($"homeType eq '{EscapeFilterValue(propertyFilter.PropertyType)}' ");
                    }
                    // 0 means no HOA limit, so only a positive choice adds the le clause on
                    // monthlyHoaDues.
                    if (propertyFilter?.MaxHoaFee != null && propertyFilter.MaxHoaFee != 0)
                    {
                        filter.Append($" and monthlyHoaDues le {propertyFilter.MaxHoaFee} ");
                    }
                    // Status values are upper-cased before comparison, so index values are assumed
                    // to be stored in upper case, as with the address fields below.
                    if (!string.IsNullOrEmpty(propertyFilter.ListingStatus))
                    {
                        filter.Append($" and propertyListingStatus eq '{EscapeFilterValue(propertyFilter.ListingStatus.ToUpper())}' ");
                    }

                    // The radius search is chosen only when the radius is above 0 and a street
                    // address was entered; otherwise the exact address, city and zip clauses are
                    // used instead. The two are never combined.
                    if (propertyFilter.MileRadius != null && propertyFilter.MileRadius > 0 && !string.IsNullOrEmpty(propertyFilter?.Address?.StreetAddress))
                    {
                        // Coordinates are looked up only when either one is null or 0; stored
                        // coordinates on a saved filter are reused as they are.
                        if (propertyFilter?.Address?.Longitude == null || propertyFilter?.Address?.Latitude == null || propertyFilter?.Address?.Latitude == 0 || propertyFilter?.Address?.Longitude == 0)
                        {
                            var address = propertyFilter.Address;
                            // The lookup text comes from the view model's Address, City,
                            // SelectedState and ZipCode properties, which TapOnSearchBtn copied
                            // into the request, not from propertyFilter.Address.
                            var geolocation = await Utility.GetLatLongByAddress($"{Address}, {City} {SelectedState} {ZipCode}");
                            address.Latitude = (float)geolocation["latitude"];
                            address.Longitude = (float)geolocation["longitude"];
                            propertyFilter.Address = address;
                        }

                        // FormattableString.Invariant writes the numbers with "." as the decimal
                        // mark whatever the device culture. POINT takes longitude before latitude,
                        // and the distance limit is the value Utility.mileRadiusKM returns for the
                        // radius.
                        filter.Append(FormattableString.Invariant($" and geo.distance(location, geography'POINT({propertyFilter.Address.Longitude} {propertyFilter.Address.Latitude})') lt {Utility.mileRadiusKM(propertyFilter.MileRadius)}"));
                    }
                    else
                    {
                        // Each non-empty part adds its own eq clause, upper-cased apart from the
                        // zip; state is never part of the filter.
                        if (!string.IsNullOrEmpty(propertyFilter?.Address?.StreetAddress))
                        {
                            filter.Append($" and addressLine eq '{EscapeFilterValue(propertyFilter?.Address?.StreetAddress.ToUpper())}' ");
                        }
                        if (!string.IsNullOrEmpty(propertyFilter?.Address?.City))
                        {
                            filter.Append($" and city eq '{EscapeFilterValue(propertyFilter?.Address?.City.ToUpper())}' ");
                        }
                        if (!string.IsNullOrEmpty(propertyFilter?.Address?.ZipCode5))
                        {
                            filter.Append($" and zipCode5 eq '{EscapeFilterValue(propertyFilter?.Address?.ZipCode5)}' ");
                        }
                    }

                    // Price bounds are checked only for null, not for 0, so a "$0" minimum from
                    // BindData still adds "price ge 0".
                    if (propertyFilter.Price != null && propertyFilter?.Price?.Min != null)
                    {
                        filter.Append($" and price ge {propertyFilter?.Price?.Min}");
                    }
                    if (propertyFilter.Price != null && propertyFilter?.Price?.Max != null)
                    {
                        filter.Append($" and price le {propertyFilter?.Price?.Max}");
                    }
                    // A bed or bath bound of 0 adds nothing, so a minimum of 2 with an unset
                    // maximum gives only "bedRooms ge 2".
                    if (propertyFilter.BedRooms != null && propertyFilter?.BedRooms?.Min != null && propertyFilter?.BedRooms?.Min != 0)
                    {
                        filter.Append($" and bedRooms ge {propertyFilter?.BedRooms?.Min}");
                    }
                    if (propertyFilter.BedRooms != null && propertyFilter?.BedRooms?.Max != null && propertyFilter?.BedRooms?.Max != 0)
                    {
                        filter.Append($" and bedRooms le {propertyFilter?.BedRooms?.Max}");
                    }
                    if (propertyFilter.BathRooms != null && propertyFilter?.BathRooms?.Min != null && propertyFilter?.BathRooms?.Min != 0)
                    {
                        filter.Append($" and baths ge {propertyFilter?.BathRooms?.Min}");
                    }
                    if (propertyFilter.BathRooms != null && propertyFilter?.BathRooms?.Max != null && propertyFilter?.BathRooms?.Max != 0)
                    {
                        filter.Append($" and baths le {propertyFilter?.BathRooms?.Max}");
                    }
                    // The square-foot bounds stay null for "No min"/"No max", so no 0 check is
                    // needed here.
                    if (propertyFilter.HomeSizeSqFt != null && propertyFilter?.HomeSizeSqFt?.Min != null)
                    {
                        filter.Append($" and finishedSqFt ge {propertyFilter?.HomeSizeSqFt?.Min} ");
                    }
                    if (propertyFilter.HomeSizeSqFt != null && propertyFilter?.HomeSizeSqFt?.Max != null)
                    {
                        filter.Append($" and finishedSqFt le {propertyFilter?.HomeSizeSqFt?.Max}  ");
                    }
                    if (propertyFilter.LotSize != null && propertyFilter?.LotSize?.Min != null && propertyFilter?.LotSize?.Min != 0)
                    {
                        filter.Append($" and lotSizeSqFt ge {propertyFilter?.LotSize?.Min}");
                    }
                    if (propertyFilter.LotSize != null && propertyFilter?.LotSize?.Max != null && propertyFilter?.LotSize?.Max != 0)
                    {
                        filter.Append($" and lotSizeSqFt le {propertyFilter?.LotSize?.Max} ");
                    }
                    // Each year bound adds its own clause, and a bound of 0, meaning never picked,
                    // adds none.
                    if (propertyFilter.YearBuilt != null && propertyFilter?.YearBuilt?.Min != null && propertyFilter?.YearBuilt?.Max != null)
                    {
                        if (propertyFilter?.YearBuilt?.Min != 0)
                            filter.Append($" and yearBuilt ge {propertyFilter?.YearBuilt?.Min} ");
                        if (propertyFilter?.YearBuilt?.Max != 0)
                            filter.Append($" and yearBuilt le {propertyFilter?.YearBuilt?.Max}  ");
                    }
                    
                    // Time on market is turned into a listDate bound. With Number 30 the bound is
                    // now minus 30 days, and the first type option selects le, which keeps
                    // listings dated on or before that moment; any other type selects ge.
                    if (propertyFilter.TimeOnMarket != null)
                    {
                        if (!string.IsNullOrEmpty(propertyFilter?.TimeOnMarket?.Type))
                        {
                            if (propertyFilter?.TimeOnMarket?.Number != null && propertyFilter?.TimeOnMarket?.Number != 0)
                            {
                                // The date comes from the device's local clock and is written with
                                // a literal 'Z' suffix by the format string.
                                var dtDate = DateTime.Now;
                                dtDate = dtDate.AddDays(-Convert.ToInt32(propertyFilter.TimeOnMarket?.Number));
                                string exportStartDate = dtDate.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
                                // Compared against the first comma-separated entry of
                                // timeOnMarketTypeArray, the same list that fills the
                                // TimeOnMarketType picker; Type is known to be non-empty here, so
                                // flag has a value.
                                var flag = propertyFilter?.TimeOnMarket?.Type.Equals(Mobile.AppResources.LocalizationResources.timeOnMarketTypeArray.Split(',')[0]);
                                string operation = flag.Value ? "le" : "ge";
                                filter.Append($" and listDate {operation} {exportStartDate} ");
                            }
                        }
                    }
                    // Fireplace, waterfront and basement type are collected on the request but add
                    // no clause to the filter.
                    if (propertyFilter?.Amenities != null)
                    {
                        // parking/any() and view/any() match listings whose collection field has
                        // at least one entry.
                        if (propertyFilter?.Amenities?.Parking == true)
                            filter.Append($" and parking/any() ");
                        // Parking spaces follow the same rule as year built: each bound adds its
                        // own clause, unless it is 0.
                        if (propertyFilter?.Amenities?.ParkingSpaces != null && propertyFilter?.Amenities?.ParkingSpaces?.Min != null && propertyFilter?.Amenities?.ParkingSpaces?.Max != null)
                        {
                            if (propertyFilter?.Amenities?.ParkingSpaces?.Min != 0)
                                filter.Append($" and totalParkingSpaces ge {propertyFilter.Amenities?.ParkingSpaces.Min} ");
                            if (propertyFilter?.Amenities?.ParkingSpaces?.Max != 0)
                                filter.Append($" and totalParkingSpaces le {propertyFilter.Amenities?.ParkingSpaces.Max} ");
                        }

                        // Building stories reuse the time-on-market rule: the first type option
                        // gives le, any other gives ge, and a Number of 0 adds no clause.
                        if (propertyFilter.Amenities?.BuildingStories != null)
                        {
                            if (!string.IsNullOrEmpty(propertyFilter?.Amenities?.BuildingStories?.Type))
                            {
                                if (propertyFilter?.Amenities?.BuildingStories?.Number != 0)
                                {
                                    var flag = propertyFilter?.Amenities?.BuildingStories?.Type.Equals(Mobile.AppResources.LocalizationResources.timeOnMarketTypeArray.Split(',')[0]);
                                    string operation = flag.Value ? "le" : "ge";
                                    filter.Append($" and numberOfStories {operation} {propertyFilter?.Amenities?.BuildingStories?.Number}  ");
                                }
                            }
                        }

                        if (propertyFilter?.Amenities?.View == true)
                            filter.Append($" and view/any() ");
                        // Pool and porch each need their exact tag inside outdoorAmenities; both
                        // selected means both must be present.
                        if (propertyFilter?.Amenities?.Pool == true)
                            filter.Append($" and outdoorAmenities/any(t: t eq 'Pool') ");
                        if (propertyFilter?.Amenities?.Porch == true)
                        {
                            filter.Append($" and outdoorAmenities/any(t: t eq 'Porch') ");
                        }
                    }
                }
                // Shares its name with the AzureListing type, so the list is reached through this
                // local variable and the type through its full name below.
                var AzureListing = new List<AzureListing>();
                try
                {
                    // A full query in all-terms mode with "*" as the search text matches every
                    // document, so the filter string alone decides the results.
                    var sp = new SearchParameters()
                    {
                        QueryType = QueryType.Full,
                        SearchMode = SearchMode.All
                    };
                    // Listings not marked 'D' and non-rentals are required on every search;
                    // active listings only are required when no listing status was picked.
                    filter.Append($" and sourceChangeIndicator ne 'D' ");
                    filter.Append($" and isRental ne true ");
                    // An explicit listing status replaces this ACTIVE default, since the status
                    // clause was already added above.
                    if (string.IsNullOrEmpty(propertyFilter?.ListingStatus))
                        filter.Append($" and propertyListingStatus eq 'ACTIVE'");
                    var odataFilter = filter.ToString();
                    // Every clause after the first is written with a leading " and ". Stripping
                    // the first five characters removes that joiner when no earlier clause came
                    // before it. Because the fixed clauses above are always appended, the
                    // string is never empty here.
                    if (!string.IsNullOrEmpty(odataFilter) && odataFilter.StartsWith(" and "))
                    {
                        odataFilter = odataFilter.Substring(5);
                    }
                    sp.Filter = odataFilter;
                    // Only the first page the service returns is read; the results are copied into
                    // the local list one document at a time.
                    var results = await indexClient.Documents.SearchAsync<RenneZo.Mobile.AzureListing>("*", sp);

                    foreach (var doc in results.Results)
                    {
                        AzureListing az_list = doc.Document;
                        AzureListing.Add(az_list);
                    }

                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
                // Shared state is replaced only when something was found, so an empty search keeps
                // the previous results in Settings and in the local table.
                if (AzureListing != null && AzureListing.Count > 0)
                {
                    _forSaleViewModel.AzureListings = new ObservableCollection<AzureListing>(AzureListing);
                    Settings.PropertySearchList = AzureListing;

                    // The local listing table is emptied and refilled, so it always holds the
                    // latest non-empty result set rather than a merge.
                    SQLClient<RenneZo.Mobile.AzureListing>.Instance.DeleteAll();
                    SQLClient<RenneZo.Mobile.AzureListing>.Instance.InsertAll(AzureListing);
                }


                // Each hit becomes a list item with a map pin. The image falls back from
                // mainPicUrl to the first photo URL to "Home.png". Coordinates are read as
                // [longitude, latitude], so Position gets index 1 first. Missing coordinates or
                // counts become 0.
                var homeListItem = new List<ForSaleListItem>();
                for (int i = 0; i < AzureListing.Count; i++)
                {
                    var singleValue = AzureListing[i];
                    homeListItem.Add(new ForSaleListItem()
                    {
                        Id = singleValue.Id,
                        PropertyId = singleValue.PropertyId,
                        ListingId = singleValue.ListingId,
                        ExternalListingId = singleValue.ExternalListingId,
                        Image = string.IsNullOrEmpty(singleValue.mainPicUrl) ? (singleValue.photoUrls != null && singleValue.photoUrls.Count > 0) ? singleValue.photoUrls[0] : "Home.png" : singleValue.mainPicUrl,
                        Longtitude = singleValue.location?.coordinates.Count > 0 ? (float?)singleValue.location?.coordinates[0] : 0,
                        Latitude = singleValue.location?.coordinates.Count > 1 ? (float?)singleValue.location?.coordinates[1] : 0,
                        UserName = "",
                        Money = singleValue.price != null ? Utility.FormatPrice(singleValue.price.ToString(), false) : "0",
                        Items = string.Format(Mobile.AppResources.LocalizationResources.carouselItemValue, singleValue.bedRooms == null ? 0 : singleValue.bedRooms, singleValue.baths == null ? 0 : singleValue.baths, singleValue.finishedSqFt != null ? Utility.FormatOthers(singleValue.finishedSqFt.Value.ToString()) : "0"),
                        Description = Mobile.AppResources.LocalizationResources.noDetailAvailable,
                        IsFavorite = singleValue.IsFavorite,
                        Address = string.Format("{0}{1}{2}{3},{4},{5}", singleValue.AddressLine, !String.IsNullOrEmpty(singleValue.Apt) ? " #" + singleValue.Apt : string.Empty, System.Environment.NewLine, singleValue.City, singleValue.StateProvince, singleValue.ZipCode5),
                        City = singleValue.City,
                        State = singleValue.StateProvince,
                        Zip = singleValue.ZipCode5,
                        MapPin = new CustomPin
                        {
                            Id = singleValue.Id,
                            Position = new Xamarin.Forms.Maps.Position(singleValue.location?.coordinates.Count > 1 ? Convert.ToDouble(singleValue.location?.coordinates[1]) : 0, singleValue.location?.coordinates.Count > 0 ? Convert.ToDouble(singleValue.location?.coordinates[0]) : 0),
                            Label = singleValue.price != null ? Utility.FormatPriceUnit(Convert.ToInt32(singleValue.price.Value)) : "",
                            Type = Xamarin.Forms.Maps.PinType.Place,
                            Url = Mobile.AppResources.LocalizationResources.mapUrl
                        }
                    });
                }

                // HomeListItems is replaced even with an empty list, so the results page is
                // cleared when nothing matches.
                if (_forSaleViewModel != null)
                {
                    _forSaleViewModel.HomeListItems = new ObservableCollection<ForSaleListItem>(homeListItem);

                }
                // The page to open follows the parent's IsVisibleMapPage, so a search started from
                // the map view returns to the map.
                if (homeListItem.Count > 0)
                {
                    if (_forSaleViewModel.IsVisibleMapPage)
                        Utility.GoToPage(typeof(ForSaleMapPage));
                    else
                        Utility.GoToPage(typeof(ForSaleListPage));
                }
                else
                {
                    // Clearing the stored filter means the next filter button tap opens a blank
                    // filter page instead of reloading this one.
                    Settings.SeletedPropertyFilter = null;
                    DisplayAlert(Mobile.AppResources.LocalizationResources.filtersearchnotfound);
                }
                filter = null;
                AzureListing = null;
            }
            catch (Exception e)
            {
                e.LogException();
                UserDialogs.Instance.ShowLoading(); 
            }

        }


        /// <summary>
        /// Setting the property also raises CheckedStatus, so the checkbox image updates with each
        /// toggle.
        /// </summary>
        void TapOnForclosure(object obj)
        {
            IsForeclosureSelected = !IsForeclosureSelected;
        }

        /// <summary>
        /// Puts every choice back to its default. Text fields become empty strings while numeric
        /// choices become null, which TapOnSearchBtn converts to 0 or leaves unset. Id and
        /// SelectedPropertyFilter are kept, so a reset saved filter keeps its identity.
        /// </summary>
        void TapOnResetBtn(object obj)
        {
            IsForeclosureSelected = false;
            Address = string.Empty;
            City = string.Empty;
            ZipCode = string.Empty;
            SelectedState = string.Empty;
            MinSelectedPrice = null;
            MaxSelectedPrice = null;
            MinSelectedBeds = null;
            MaxSelectedBeds = null;
            MinSelectedBaths = null;
            MaxSelectedBaths = null;
            MinSelectedSqFt = null;
            MaxSelectedSqFt = null;
            MinSelectedLotSize = null;
            MaxSelectedLotSize = null;
            MinSelectedYearBuilt = null;
            MaxSelectedYearBuilt = null;
            SelectedPropertyType = string.Empty;
            SelectedMaxHoaFee = null;
            SelectedListingStatus = string.Empty;
            SelectedTimeOnMarketType = string.Empty;
            SelectedTimeOnMarketNumber = null;
            SelectedSortBy = string.Empty;
            IsFireplaceSelected = false;
            IsWaterfrontSelected = false;
            IsParkingSelected = false;
            IsViewSelected = false;
            IsPoolSelected = false;
            IsPorchSelected = false;
            SelectedBasementType = string.Empty;
            MinSelectedParkingSpaces = null;
            MaxSelectedParkingSpaces = null;
            SelectedBuildingStoriesType = string.Empty;
            SelectedBuildingStoriesNumber = null;
            FilterName = string.Empty;
            // The MileRadiusValue setter already writes the label; the next line writes it again
            // with the unformatted double.
            MileRadiusValue = 1;
            MileRadius = string.Format(Mobile.AppResources.LocalizationResources.milesValue, MileRadiusValue);
            // Raised last, after all values are back to their defaults.
            ResetSliderValue?.Invoke();
        }

        /// <summary>
        /// Opens the amenities page on the same instance, so the amenity properties and commands
        /// bound there share state with this screen.
        /// </summary>
        void TapOnAmenities(object obj)
        {
            Application.Current.MainPage.Navigation.PushAsync(new FilterAmenitiesPage(this));
        }

        void TapOnFireplace(object obj)
        {
            IsFireplaceSelected = !IsFireplaceSelected;
        }
        void TapOnWaterfront(object obj)
        {
            IsWaterfrontSelected = !IsWaterfrontSelected;
        }
        void TapOnParking(object obj)
        {
            IsParkingSelected = !IsParkingSelected;
        }
        void TapOnView(object obj)
        {
            IsViewSelected = !IsViewSelected;
        }
        void TapOnPool(object obj)
        {
            IsPoolSelected = !IsPoolSelected;
        }
        void TapOnPorch(object obj)
        {
            IsPorchSelected = !IsPorchSelected;
        }



        /// <summary>
        /// This command will launch view for filter screen
        /// </summary>
        /// <param name="obj"></param>
        private async void TapOnFilterButton(object obj)
        {
            
            // With no stored filter a new filter page is opened without a view model. Otherwise
            // the stored filter becomes SelectedPropertyFilter and this instance is passed along,
            // so the page can bind the previous choices.
            if (Settings.SeletedPropertyFilter == null)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ForSaleFilterPage(_forSaleViewModel, 0,null)); 
            }
            else {
                // The setter only raises change notification; BindData still has to run for the
                // stored values to reach the form properties.
                SelectedPropertyFilter = Settings.SeletedPropertyFilter;
                Application.Current.MainPage.Navigation.PushAsync(new ForSaleFilterPage(_forSaleViewModel, 0, this));  
                
            }
        }
        #endregion
        #endregion

        #region General Purpose Methods
        /// <summary>
        /// "No min" is added first, so picker index n maps to priceArray[n - 1]; TapOnSearchBtn
        /// treats "No min" as no lower bound.
        /// </summary>
        public ObservableCollection<string> FillMinPrices()
        {
            var minPrice = new ObservableCollection<string>();
            var priceArray = Mobile.AppResources.LocalizationResources.priceArray.Split(',');
            minPrice.Add("No min");
            foreach (var item in priceArray)
            {
                minPrice.Add(item);
            }
            return minPrice;
        }

        /// <summary>
        /// Rebuilds MaxPrice starting at the price picked as minimum. index is a MinPrice picker
        /// position: 3 starts at priceArray[2], the same price, while -1 (no argument) and 0 ("No
        /// min") give the full list. "No max" always stays first.
        /// </summary>
        public void FillMaxPrices(int index = -1)
        {
            var maxPrice = new ObservableCollection<string>();
            var priceArray = Mobile.AppResources.LocalizationResources.priceArray.Split(',');
            maxPrice.Add("No max");
            // For index -1, i is -2; both that case and index 0, where i is -1, are reset to 0, so
            // the loop never starts below the array.
            int i = index - 1;
            if (index == -1 || i == -1)
            {
                i = 0;
            }
            for (int ctr = i; ctr < priceArray.Length; ctr++)
            {
                maxPrice.Add(priceArray[ctr]);
            }
            MaxPrice = maxPrice;
        }

        /// <summary>
        /// Returns the beds entries from position index onwards; the default 0 gives the whole
        /// list. Beds, baths, parking and stories all read this one resource.
        /// </summary>
        public ObservableCollection<string> FillBeds(int index = 0)
        {
            var bedsBaths = new ObservableCollection<string>();
            var bedsArray = Mobile.AppResources.LocalizationResources.bedsArray.Split(',');

            for (int ctr = index; ctr < bedsArray.Length; ctr++)
            {
                bedsBaths.Add(bedsArray[ctr]);
            }
            return bedsBaths;
        }

        /// <summary>
        /// Property types are copied as they are; the chosen text is used unchanged in the homeType
        /// eq clause.
        /// </summary>
        public ObservableCollection<string> FillPropertyTypes()
        {
            var propertyName = new ObservableCollection<string>();
            var propertyTypeArray = Mobile.AppResources.LocalizationResources.propertyTypeArray.Split(',');
            foreach (var item in propertyTypeArray)
            {
                propertyName.Add(item);
            }
            return propertyName;
        }

        /// <summary>
        /// Built like FillMinPrices, with "No min" at position 0 so the picker positions line up
        /// with FillMaxSqFt's index rule.
        /// </summary>
        public ObservableCollection<string> FillMinSqFt()
        {
            var minSqFt = new ObservableCollection<string>();
            var sqFtArray = Mobile.AppResources.LocalizationResources.sqFtArray.Split(',');
            minSqFt.Add("No min");
            foreach (var item in sqFtArray)
            {
                minSqFt.Add(item);
            }
            return minSqFt;
        }

        /// <summary>
        /// Mirrors FillMaxPrices for square footage: -1 and 0 give the full list, any other n
        /// starts at sqFtArray[n - 1], and "No max" stays first.
        /// </summary>
        public void FillMaxSqFt(int index = -1)
        {
            var maxSqFt = new ObservableCollection<string>();
            var sqFtArray = Mobile.AppResources.LocalizationResources.sqFtArray.Split(',');
            maxSqFt.Add("No max");
            int i = index - 1;
            if (index == -1 || i == -1)
            {
                i = 0;
            }
            for (int ctr = i; ctr < sqFtArray.Length; ctr++)
            {
                maxSqFt.Add(sqFtArray[ctr]);
            }
            MaxSqFt = maxSqFt;
        }

        /// <summary>
        /// Minimum and maximum lot sizes come from two separate resources and have no "No min"/"No
        /// max" entries, so an unset choice is null and becomes 0 on search.
        /// </summary>
        public ObservableCollection<string> FillMinLotSize()
        {
            var minLotSize = new ObservableCollection<string>();
            var minLotSizeArray = Mobile.AppResources.LocalizationResources.minLotSizeArray.Split(',');
            foreach (var item in minLotSizeArray)
            {
                minLotSize.Add(item);
            }
            return minLotSize;
        }

        public ObservableCollection<string> FillMaxLotSize()
        {
            var maxLotSize = new ObservableCollection<string>();
            var maxLotSizeArray = Mobile.AppResources.LocalizationResources.maxLotSizeArray.Split(',');
            foreach (var item in maxLotSizeArray)
            {
                maxLotSize.Add(item);
            }
            return maxLotSize;
        }

        /// <summary>
        /// The chosen HOA text is later parsed with Convert.ToInt32, so entries have to be plain
        /// integer text for a search to succeed.
        /// </summary>
        public ObservableCollection<string> FillMaxHoaFee()
        {
            var maxHoaFee = new ObservableCollection<string>();
            var maxHoaFeeArray = Mobile.AppResources.LocalizationResources.maxHoaFeeArray.Split(',');
            foreach (var item in maxHoaFeeArray)
            {
                maxHoaFee.Add(item);
            }
            return maxHoaFee;
        }

        /// <summary>
        /// Each number is placed in the localized timeOnMarketNumberValue format; TapOnSearchBtn
        /// removes only " Days" before parsing, so other wording in that format would fail to
        /// convert.
        /// </summary>
        public ObservableCollection<string> FillTimeOnMarketNumber()
        {
            var timeOnMarketNumber = new ObservableCollection<string>();
            foreach (var item in Mobile.AppResources.LocalizationResources.timeOnMarketNumberArray.Split(','))
            {
                timeOnMarketNumber.Add(string.Format(Mobile.AppResources.LocalizationResources.timeOnMarketNumberValue, item));
            }
            return timeOnMarketNumber;
        }

        /// <summary>
        /// The order of these entries matters, since the first entry selects le for time on market
        /// and building stories in the search.
        /// </summary>
        public ObservableCollection<string> FillTimeOnMarketType()
        {
            var timeOnMarketType = new ObservableCollection<string>();
            foreach (var item in Mobile.AppResources.LocalizationResources.timeOnMarketTypeArray.Split(','))
            {
                timeOnMarketType.Add(item);
            }
            return timeOnMarketType;
        }

        public ObservableCollection<string> FillSortBy()
        {
            var sortBy = new ObservableCollection<string>();
            foreach (var item in Mobile.AppResources.LocalizationResources.sortByArray.Split(','))
            {
                sortBy.Add(item);
            }
            return sortBy;
        }

        /// <summary>
        /// Lists years from the current year back to 1900, newest first. With index -1 all are
        /// returned; otherwise only the first index + 1, so index 2 gives the current year and the
        /// two before it.
        /// </summary>
        public ObservableCollection<string> FillYearBuilt(int index = -1)
        {
            var year = new ObservableCollection<string>();
            // 1900 is the earliest year offered; the range holds current year - 1900 + 1 entries,
            // so the current year is included.
            var start = new DateTime(1900, 01, 01);
            int time = DateTime.Now.Year - start.Year;
            // Each year is produced by adding 0, 1, 2 … years to the start date, formatted as four
            // digits and then reversed so the picker opens on the newest year.
            var getYears = Enumerable.Range(0, time + 1).Select(start.AddYears).Select(y => y.ToString("yyyy")).ToList().AsEnumerable().Reverse();
            if (index == -1)
            {
                foreach (var item in getYears)
                {
                    year.Add(item);
                }
            }
            else {
                // index must be below the number of years, or ToList()[i] throws; each pass
                // rebuilds the list from the deferred sequence.
                for (int i = 0; i <= index; i++)
                {
                    year.Add(getYears.ToList()[i]);
                }
            }
            return year;
        }

        /// <summary>
        /// The basement resource is split on '|' like listing status; the chosen text is stored in
        /// Amenities.BasementType but adds no search clause.
        /// </summary>
        public ObservableCollection<string> FillBasementType()
        {
            var basementType = new ObservableCollection<string>();
            foreach (var item in Mobile.AppResources.LocalizationResources.BasementArray.Split('|'))
            {
                basementType.Add(item);
            }
            return basementType;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Uses the base SetProperty helper; the other properties assign their field and raise the
        /// change by name themselves.
        /// </summary>
        public string PageTitle { get { return _pageTitle; } set { SetProperty(ref _pageTitle, value); } }
        /// <summary>
        /// The setter does not call BindData; whoever sets it has to bind afterwards, as the
        /// constructor and GetFilterData do.
        /// </summary>
        public PropertyFilter SelectedPropertyFilter { get { return _selectedPropertyFilter; } set { _selectedPropertyFilter = value; OnPropertyChanged("SelectedPropertyFilter"); } }
        public ObservableCollection<PropertyFilter> PropertyFilters { get { return _propertyFilters; } set { _propertyFilters = value; OnPropertyChanged("PropertyFilters"); } }
        public string Id { get { return _id; } set { _id = value; OnPropertyChanged("Id"); } }
        public string FilterName { get { return _filterName; } set { _filterName = value; OnPropertyChanged("FilterName"); } }
        public string Address { get { return _address; } set { _address = value; OnPropertyChanged("Address"); } }
        public string MileRadius { get { return _mileRadius; } set { _mileRadius = value; OnPropertyChanged("MileRadius"); } }
        /// <summary>
        /// Also raises CheckedStatus, whose getter depends on this value and has no setter of its
        /// own.
        /// </summary>
        public bool IsForeclosureSelected { get { return _isForeclosureSelected; } set { _isForeclosureSelected = value; OnPropertyChanged("IsForeclosureSelected"); OnPropertyChanged("CheckedStatus"); } }
        /// <summary>
        /// Computed from IsForeclosureSelected, returning one of the two shared images; it relies
        /// on the setter above for change notification.
        /// </summary>
        public ImageSource CheckedStatus { get { return IsForeclosureSelected ? selectedImage : unselectedImage; } }
        public string MinSelectedPrice { get { return _minSelectedPrice; } set { _minSelectedPrice = value; OnPropertyChanged("MinSelectedPrice"); } }
        public string MaxSelectedPrice { get { return _maxSelectedPrice; } set { _maxSelectedPrice = value; OnPropertyChanged("MaxSelectedPrice"); } }
        public string MinSelectedBeds { get { return _minSelectedBeds; } set { _minSelectedBeds = value; OnPropertyChanged("MinSelectedBeds"); } }
        public string Pricetext { get { return _priceText; } set { _priceText = value; OnPropertyChanged("Pricetext"); } }
        public string MaxSelectedBeds { get { return _maxSelectedBeds; } set { _maxSelectedBeds = value; OnPropertyChanged("MaxSelectedBeds"); } }
        public string MinSelectedBaths { get { return _minSelectedBaths; } set { _minSelectedBaths = value; OnPropertyChanged("MinSelectedBaths"); } }
        public string MaxSelectedBaths { get { return _maxSelectedBaths; } set { _maxSelectedBaths = value; OnPropertyChanged("MaxSelectedBaths"); } }
        public string MinSelectedSqFt { get { return _minSelectedSqFt; } set { _minSelectedSqFt = value; OnPropertyChanged("MinSelectedSqFt"); } }
        public string MaxSelectedSqFt { get { return _maxSelectedSqFt; } set { _maxSelectedSqFt = value; OnPropertyChanged("MaxSelectedSqFt"); } }
        public string MinSelectedLotSize { get { return _minSelectedLotSize; } set { _minSelectedLotSize = value; OnPropertyChanged("MinSelectedLotSize"); } }
        public string MaxSelectedLotSize { get { return _maxSelectedLotSize; } set { _maxSelectedLotSize = value; OnPropertyChanged("MaxSelectedLotSize"); } }
        public string MinSelectedYearBuilt { get { return _minSelectedYearBuilt; } set { _minSelectedYearBuilt = value; OnPropertyChanged("MinSelectedYearBuilt"); } }
        public string MaxSelectedYearBuilt { get { return _maxSelectedYearBuilt; } set { _maxSelectedYearBuilt = value; OnPropertyChanged("MaxSelectedYearBuilt"); } }
        public string SelectedPropertyType { get { return _selectedPropertyType; } set { _selectedPropertyType = value; OnPropertyChanged("SelectedPropertyType"); } }
        public string SelectedMaxHoaFee { get { return _selectedMaxHoaFee; } set { _selectedMaxHoaFee = value; OnPropertyChanged("SelectedMaxHoaFee"); } }
        public string SelectedListingStatus { get { return _selectedListingStatus; } set { _selectedListingStatus = value; OnPropertyChanged("SelectedListingStatus"); } }
        public string SelectedTimeOnMarketType { get { return _selectedTimeOnMarketType; } set { _selectedTimeOnMarketType = value; OnPropertyChanged("SelectedTimeOnMarketType"); } }
        public string SelectedTimeOnMarketNumber { get { return _selectedTimeOnMarketNumber; } set { _selectedTimeOnMarketNumber = value; OnPropertyChanged("SelectedTimeOnMarketNumber"); } }
        public string SelectedSortBy { get { return _selectedSortBy; } set { _selectedSortBy = value; OnPropertyChanged("SelectedSortBy"); } }
        public ObservableCollection<string> MinPrice { get { return _minPrice; } set { _minPrice = value; OnPropertyChanged("MinPrice"); } }
        public ObservableCollection<string> MaxPrice { get { return _maxPrice; } set { _maxPrice = value; OnPropertyChanged("MaxPrice"); } }
        public ObservableCollection<string> MinBeds { get { return _minBeds; } set { _minBeds = value; OnPropertyChanged("MinBeds"); } }
        public ObservableCollection<string> MaxBeds { get { return _maxBeds; } set { _maxBeds = value; OnPropertyChanged("MaxBeds"); } }
        public ObservableCollection<string> MinBaths { get { return _minBaths; } set { _minBaths = value; OnPropertyChanged("MinBaths"); } }
        public ObservableCollection<string> MaxBaths { get { return _maxBaths; } set { _maxBaths = value; OnPropertyChanged("MaxBaths"); } }
        public ObservableCollection<string> MinSqFt { get { return _minSqFt; } set { _minSqFt = value; OnPropertyChanged("MinSqFt"); } }
        public ObservableCollection<string> MaxSqFt { get { return _maxSqFt; } set { _maxSqFt = value; OnPropertyChanged("MaxSqFt"); } }
        public ObservableCollection<string> MinLotSize { get { return _minLotSize; } set { _minLotSize = value; OnPropertyChanged("MinLotSize"); } }
        public ObservableCollection<string> MaxLotSize { get { return _maxLotSize; } set { _maxLotSize = value; OnPropertyChanged("MaxLotSize"); } }
        public ObservableCollection<string> MinYearBuilt { get { return _minYearBuilt; } set { _minYearBuilt = value; OnPropertyChanged("MinYearBuilt"); } }
        public ObservableCollection<string> MaxYearBuilt { get { return _maxYearBuilt; } set { _maxYearBuilt = value; OnPropertyChanged("MaxYearBuilt"); } }
        public ObservableCollection<string> PropertyType { get { return _propertyType; } set { _propertyType = value; OnPropertyChanged("PropertyType"); } }
        public ObservableCollection<string> MaxHoaFee { get { return _maxHoaFee; } set { _maxHoaFee = value; OnPropertyChanged("MaxHoaFee"); } }
        public ObservableCollection<string> ListingStatus { get { return _listingStatus; } set { _listingStatus = value; OnPropertyChanged("ListingStatus"); } }
        public ObservableCollection<string> TimeOnMarketType { get { return _timeOnMarketType; } set { _timeOnMarketType = value; OnPropertyChanged("TimeOnMarketType"); } }
        public ObservableCollection<string> TimeOnMarketNumber { get { return _timeOnMarketNumber; } set { _timeOnMarketNumber = value; OnPropertyChanged("TimeOnMarketNumber"); } }
        public ObservableCollection<string> SortBy { get { return _sortBy; } set { _sortBy = value; OnPropertyChanged("SortBy"); } }
        public ICommand ResetCommand { get; private set; }
        public ICommand ForclosureCommand { get; private set; }
        public ICommand AmenitiesCommand { get; private set; }
        public ICommand SearchCommand { get; private set; }


        /// <summary>
        /// Each amenity bool raises its own *CheckedStatus name too, so the matching image getter
        /// below is read again.
        /// </summary>
        public bool IsFireplaceSelected { get { return _isFireplaceSelected; } set { _isFireplaceSelected = value; OnPropertyChanged("IsFireplaceSelected"); OnPropertyChanged("FireplaceCheckedStatus"); } }
        public ImageSource FireplaceCheckedStatus { get { return IsFireplaceSelected ? selectedImage : unselectedImage; } }
        public bool IsWaterfrontSelected { get { return _isWaterfrontSelected; } set { _isWaterfrontSelected = value; OnPropertyChanged("IsWaterfrontSelected"); OnPropertyChanged("WaterfrontCheckedStatus"); } }
        public ImageSource WaterfrontCheckedStatus { get { return IsWaterfrontSelected ? selectedImage : unselectedImage; } }
        public bool IsParkingSelected { get { return _isParkingSelected; } set { _isParkingSelected = value; OnPropertyChanged("IsParkingSelected"); OnPropertyChanged("ParkingCheckedStatus"); } }
        public ImageSource ParkingCheckedStatus { get { return IsParkingSelected ? selectedImage : unselectedImage; } }
        public bool IsViewSelected { get { return _isViewSelected; } set { _isViewSelected = value; OnPropertyChanged("IsViewSelected"); OnPropertyChanged("ViewCheckedStatus"); } }
        public ImageSource ViewCheckedStatus { get { return IsViewSelected ? selectedImage : unselectedImage; } }
        public bool IsPoolSelected { get { return _isPoolSelected; } set { _isPoolSelected = value; OnPropertyChanged("IsPoolSelected"); OnPropertyChanged("PoolCheckedStatus"); } }
        public ImageSource PoolCheckedStatus { get { return IsPoolSelected ? selectedImage : unselectedImage; } }
        public bool IsPorchSelected { get { return _isPorchSelected; } set { _isPorchSelected = value; OnPropertyChanged("IsPorchSelected"); OnPropertyChanged("PorchCheckedStatus"); } }
        public ImageSource PorchCheckedStatus { get { return IsPorchSelected ? selectedImage : unselectedImage; } }

        public string SelectedBasementType { get { return _selectedBasementType; } set { _selectedBasementType = value; OnPropertyChanged("SelectedBasementType"); } }
        public string MinSelectedParkingSpaces { get { return _minSelectedParkingSpaces; } set { _minSelectedParkingSpaces = value; OnPropertyChanged("MinSelectedParkingSpaces"); } }
        public string MaxSelectedParkingSpaces { get { return _maxSelectedParkingSpaces; } set { _maxSelectedParkingSpaces = value; OnPropertyChanged("MaxSelectedParkingSpaces"); } }
        public string SelectedBuildingStoriesType { get { return _selectedBuildingStoriesType; } set { _selectedBuildingStoriesType = value; OnPropertyChanged("SelectedBuildingStoriesType"); } }
        public string SelectedBuildingStoriesNumber { get { return _selectedBuildingStoriesNumber; } set { _selectedBuildingStoriesNumber = value; OnPropertyChanged("SelectedBuildingStoriesNumber"); } }
        public ObservableCollection<string> BasementType { get { return _basementType; } set { _basementType = value; OnPropertyChanged("BasementType"); } }
        public ObservableCollection<string> MinParkingSpaces { get { return _minParkingSpaces; } set { _minParkingSpaces = value; OnPropertyChanged("MinParkingSpaces"); } }
        public ObservableCollection<string> MaxParkingSpaces { get { return _maxParkingSpaces; } set { _maxParkingSpaces = value; OnPropertyChanged("MaxParkingSpaces"); } }
        public ObservableCollection<string> BuildingStoriesType { get { return _buildingStoriesType; } set { _buildingStoriesType = value; OnPropertyChanged("BuildingStoriesType"); } }
        public ObservableCollection<string> BuildingStoriesNumber { get { return _buildingStoriesNumber; } set { _buildingStoriesNumber = value; OnPropertyChanged("BuildingStoriesNumber"); } }

        public ICommand FireplaceCommand { get; private set; }
        public ICommand WaterfrontCommand { get; private set; }
        public ICommand ParkingCommand { get; private set; }
        public ICommand ViewCommand { get; private set; }
        public ICommand PoolCommand { get; private set; }
        public ICommand PorchCommand { get; private set; }
        public ICommand FilterCommand { get; private set; }
        #endregion

        /// <summary>
        /// Keeps the MileRadius label in step with the slider, formatting the value with "0" so 2.6
        /// shows as 3; notification for MileRadiusValue itself is raised after the label.
        /// </summary>
        public double MileRadiusValue { get { return _mileRadiusValue; } set { _mileRadiusValue = value; MileRadius = string.Format(Mobile.AppResources.LocalizationResources.milesValue, _mileRadiusValue.ToString("0")); OnPropertyChanged("MileRadiusValue"); } }
        public string City { get { return _city; } set { _city = value; OnPropertyChanged("City"); } }
        public string ZipCode { get { return _zipCode; } set { _zipCode = value; OnPropertyChanged("ZipCode"); } }
        public string SelectedState { get { return _selectedState; } set { _selectedState = value; OnPropertyChanged("SelectedState"); } }
        /// <summary>
        /// Filled once in the constructor from the keys of Utility.StateList(); TapOnSearchBtn
        /// requires a non-empty SelectedState before searching.
        /// </summary>
        public ObservableCollection<string> StateList
        {
            get { return _stateList; }
            set { _stateList = value; OnPropertyChanged("StateList"); }
        }




    }
}
