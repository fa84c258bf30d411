/*
 * Drives the for-sale listing screens. It searches an Azure Search listing index, caches the hits
 * in a local table through SQLClient<AzureListing>, and turns the cached rows into ForSaleListItem
 * entries with map pins. Searches by typed text, by radius around a point or by a drawn polygon
 * fill AzureListings or DrawAzureListings; some of them then replace the cached table. After that,
 * BindAzureData reads the table back, applies the favourites loaded by GetFavouriteData and sets
 * HomeListItems, whose setter raises UpdateMap for the map. Views are told to refresh through
 * UpdateAzureList: "FilterClick" after table-replacing searches, an empty string after suggestion
 * searches. The constructor starts this load, builds the search client and picks the bottom tabs
 * by role.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using Microsoft.Azure.Search;
using Microsoft.Azure.Search.Models;
using Plugin.FilePicker.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.PlatformConfiguration;
using Position = Xamarin.Forms.Maps.Position;

namespace RenneZo.Mobile
{
    /// <summary>
    /// View model shared by the list, map and filter pages it opens, which receive this same
    /// instance.
    /// </summary>
    public class ForSaleViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the bindable flags; each setter below writes the field and raises the
        /// change by name without comparing old and new values.
        /// </summary>
        bool _isVisibleSave = false, _isVisibleMapPage = false, _clickedOnFilter=false, _isVisibleDrawView = false;
        string _pageTitle, _searchText, _selectedRole, _azureItemSeletectedText;
        ObservableCollection<ForSaleListItem> _homeListItem;
        ObservableCollection<BottomTabModel> _tabData;
        ForSaleListItem _currentHomeListItem;
        #region Properties
        /// <summary>
        /// Passed on to ForSaleMapPage and ForSaleListPage when the map or list command opens them.
        /// </summary>
        public string SelectedRole
        {
            get { return _selectedRole; }
            set
            {
                _selectedRole = value;
                OnPropertyChanged("SelectedRole");
            }
        }


        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                SetProperty(ref _pageTitle, value, "PageTitle");
            }
        }

        /// <summary>
        /// Text of the suggestion the user picked; the SearchText setter compares against it so
        /// that writing the picked text into the search box does not search again.
        /// AzurePropertySearch sets it back to empty after each non-empty search.
        /// </summary>
        public string AzureItemSeletectedText
        {
            get { return _azureItemSeletectedText; }
            set { SetProperty(ref _azureItemSeletectedText, value,"AzureItemSeletectedText"); }
        }

        /// <summary>
        /// Rebuilt as a whole by BindAzureData rather than edited in place.
        /// </summary>
        public ObservableCollection<ForSaleListItem> HomeListItems
        {
            get { return _homeListItem; }
            set
            {
                _homeListItem = value;

                // UpdateMap is raised only for a non-null, non-empty collection and before the
                // change notice, so an empty result leaves the map as it was; the empty collection
                // set in the constructor raises nothing.
                if (_homeListItem != null && _homeListItem.Count > 0)
                {
                    UpdateMap?.Invoke();
                }

                OnPropertyChanged("HomeListItems");
            }
        }
        public ForSaleListItem CurrentHomeListItem
        {
            get { return _currentHomeListItem; }
            set
            {
                _currentHomeListItem = value;

                 OnPropertyChanged("CurrentHomeListItem");
            }
        }

        /// <summary>
        /// Tablets get a fixed 160; other devices get a third of the screen width minus 30, so a
        /// width of 390 gives 100.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                return ((ScreenSize.ScreenWidth / 3) - 30);
            }
        }
        /// <summary>
        /// Half of ButtonSize, so 50 for the 100 above and 80 on a tablet.
        /// </summary>
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;

            }
        }
        /// <summary>
        /// ButtonSize plus 70, so 170 for the 100 above and 230 on a tablet.
        /// </summary>
        public double LayoutSize
        {
            get { return ButtonSize + 70; }
        }
        /// <summary>
        /// Empty or null text raises UpdateAzureList with an empty string and starts no search.
        /// Other text starts AzurePropertySearch unless it equals AzureItemSeletectedText. That
        /// search runs on by itself, so the change notice here is raised before its results arrive.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                if (string.IsNullOrEmpty(_searchText))
                {
                    UpdateAzureList?.Invoke(string.Empty);
                }
                else if (string.IsNullOrEmpty(AzureItemSeletectedText) || !(AzureItemSeletectedText.Equals(value)))
                {
                    AzurePropertySearch(value);
                }
                OnPropertyChanged("SearchText");
            }
        }

        #region commands
        /// <summary>
        /// All seven commands are created once in the constructor and bound by the pages.
        /// </summary>
        public ICommand MapCommand { get; private set; }
        public ICommand ListCommand { get; private set; }
        public ICommand FilterCommand { get; private set; }
        public ICommand SearchCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }
        public ICommand FavouriteCommand { get; private set; }
        public ICommand AgentCommand { get; private set; }
        #endregion

        /// <summary>
        /// Suggestion and search results; GetAndBindData replaces the collection, while the
        /// searches clear and refill the same instance so bound lists keep their binding.
        /// </summary>
        public ObservableCollection<AzureListing> AzureListings
        {
            get
            {
                return azureListing;
            }
            set
            {
                azureListing = value;
                OnPropertyChanged("AzureListings");
            }
        }

        /// <summary>
        /// Results of the polygon search in AzurePropertySearchforDraw, kept apart from
        /// AzureListings.
        /// </summary>
        public ObservableCollection<AzureListing> DrawAzureListings
        {
            get
            {
                return drawazureListing;
            }
            set
            {
                drawazureListing = value;
                OnPropertyChanged("DrawAzureListings");
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }

        }
        /// <summary>
        /// Cleared after a filter is saved successfully in TapOnSaveButton.
        /// </summary>
        public bool IsVisbleSave
        {
            get { return _isVisibleSave; }
            set
            {
                _isVisibleSave = value;
                OnPropertyChanged("IsVisbleSave");
            }
        }
        /// <summary>
        /// Set to true by the map command and to false by the list command before the page is
        /// inserted.
        /// </summary>
        public bool IsVisibleMapPage
        {
            get { return _isVisibleMapPage; }
            set
            {
                _isVisibleMapPage = value;
                OnPropertyChanged("IsVisibleMapPage");
            }
        }
        /// <summary>
        /// Set to true by the agent, favourites, filter, map and list commands; no code here sets
        /// it back to false.
        /// </summary>
        public bool ClickedOnFilter
        {
            get { return _clickedOnFilter; }
            set
            {
                _clickedOnFilter = value;
                OnPropertyChanged("ClickedOnFilter");
            }
        }
        public bool IsVisibleDrawView
        {
            get { return _isVisibleDrawView; }
            set
            {
                _isVisibleDrawView = value;
                OnPropertyChanged("IsVisibleDrawView");
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Raised from the HomeListItems setter whenever a non-empty list is assigned.
        /// </summary>
        public event Action UpdateMap;
        /// <summary>
        /// Argument is "FilterClick" after searches that replace the cached table or after the
        /// filter flow, and an empty string after suggestion searches or when the search text is
        /// cleared.
        /// </summary>
        public event Action<string> UpdateAzureList;
        /// <summary>
        /// Raised only when a logged-in user taps the filter button, before the saved filters are
        /// fetched.
        /// </summary>
        public event Action FilterIconClicked;
        /// <summary>
        /// The page that created this view model; the search command checks whether it is a
        /// ForSaleMapPage so a drawn area can be cleared.
        /// </summary>
        public object _classId;
        /// <summary>
        /// Services are resolved from DependencyService once, when the instance is built.
        /// </summary>
        IFavoritesService FavoritesService = DependencyService.Get<IFavoritesService>();
        IPropertyFilterService PropertyFilterService = DependencyService.Get<IPropertyFilterService>();
        IListingServices ListingService = DependencyService.Get<IListingServices>();

        /// <summary>
        /// Assigned in the constructor; AzureFullTextSearch uses whichever client is stored here,
        /// while the other searches build a fresh client on each call and store it here.
        /// </summary>
        SearchIndexClient indexClient = null;
        ObservableCollection<AzureListing> azureListing;
        ObservableCollection<AzureListing> drawazureListing;
        /// <summary>
        /// Null until GetFavouriteData finishes; binds and searches that run before then apply no
        /// favourite flags.
        /// </summary>
        List<PropertyViewDetails> favouritesData;
        /// <summary>
        /// GetAndBindData is started before indexClient is assigned and runs on while the
        /// constructor continues; the search it can reach builds its own client.
        /// </summary>
        public ForSaleViewModel(object classId, ParentTab parentTab = ParentTab.None)
        {
            _classId = classId;
            HomeListItems = new ObservableCollection<ForSaleListItem>();

            MapCommand = new Command(TapOnMapButton);
            ListCommand = new Command(TapOnListButton);
            FilterCommand = new Command(TapOnFilterButton);
            SearchCommand = new Command(TapOnSearchButton);
            SaveCommand = new Command(TapOnSaveButton);
            FavouriteCommand = new Command(TapOnFavorites);
            AgentCommand = new Command(TapOnAgentButton);
            AzureListings = new ObservableCollection<AzureListing>();
            DrawAzureListings = new ObservableCollection<AzureListing>();
           GetAndBindData();

        indexClient = new SearchIndexClient(Configuration.SearchServiceName, Configuration.ListingIndex, new SearchCredentials(Configuration.QueryApiKey));


            // With no parent tab the top-level set is used: an agent acting for a buyer gets
            // GetTabData(true), every other case gets GetTabData(false). A parent tab selects its
            // sub-tab set instead.
            if (parentTab == ParentTab.None)
            {
                if (Settings.SelectedRole == Roles.AGENT)
                {
                    if (Settings.ActivityByRoleModel?.SubAgentActivityByRole == Roles.BUYER)
                    {
                        TabData = BottomTabNavigation.GetTabData(true);
                    }
                    else
                    {
                        TabData = BottomTabNavigation.GetTabData(false);
                    }
                }
                else
                {
                    TabData = BottomTabNavigation.GetTabData(false);
                }
            }
            else
            {
                TabData = BottomTabNavigation.GetSubTabData(parentTab);
            }
            // Tab commands are found by localized title, and set only on the tabs the set has.
            foreach (var tab in this.TabData.Where(x => x.Title.Equals(LocalizationResources.favorites)))
            {
                tab.TabCommand = FavouriteCommand;
            }
            foreach (var tab in this.TabData.Where(x => x.Title.Equals(LocalizationResources.agent)))
            {
                tab.TabCommand = AgentCommand;
            }
        }

        /// <summary>
        /// Users who are not logged in get the standard message and no navigation; logged-in users
        /// get AgentSearchPage pushed on the main page's stack.
        /// </summary>
        private void TapOnAgentButton(object obj)
        {
            try
            {
                ClickedOnFilter = true;
                if (!Settings.IsLoggedIn)
                {
                    Utility.NonRenneZoUserMsg();
                    return;
                }
                Application.Current.MainPage.Navigation.PushAsync(new AgentSearchPage(), true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #region Events
        /// <summary>
        /// Opens FavouritePage through Utility.InsertPageBefore for logged-in users; others get the
        /// standard message.
        /// </summary>
        private void TapOnFavorites(object obj)
        {
            try
            {
                ClickedOnFilter = true;
                if (Settings.IsLoggedIn)
                {
                    Utility.InsertPageBefore(new FavouritePage(), true);
                }
                else
                {
                    Utility.NonRenneZoUserMsg();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        #endregion
        #endregion
        #region Methods
        /// <summary>
        /// Favourites are fetched first so BindAzureData can flag them. When a drawn area is stored
        /// in Settings, AzureListings is restored from Settings.PropertySearchList and left as is
        /// if that list is null; otherwise it is filled from the whole cached table.
        /// </summary>
        async Task GetAndBindData()
        {
            await GetFavouriteData();
            await  BindAzureData();
            if (Settings.SelectedDrawData != null)
            {
                var azurePropertySearchLatest = Settings.PropertySearchList;
                if (azurePropertySearchLatest != null)
                    AzureListings = new ObservableCollection<AzureListing>(azurePropertySearchLatest);
            }
            else
            {
                var dataList = SQLClient<AzureListing>.Instance.GetAll();
                AzureListings = new ObservableCollection<AzureListing>(dataList);
            }

        }
        /// <summary>
        /// Stores the result in favouritesData, which BindAzureData, the search commands and
        /// AzureItemClick read.
        /// </summary>
        async Task GetFavouriteData()
        {
            var LoggedInUserId = Settings.LoggedInUserId;

            // An agent working for an owner reads the owner's favourites, so the marks match the
            // account being served. Without an ActivityByRoleModel the user's own favourites are
            // read.
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                LoggedInUserId = Settings.ActivityByRoleModel.OwnerId;
            }

            favouritesData = await FavoritesService.GetFavourites(LoggedInUserId);
        }

        /// <summary>
        /// Rebuilds HomeListItems from the cached table. It clears every favourite flag, reapplies
        /// favouritesData, writes the rows back, then reads the table again so the items reflect
        /// what was stored. Exceptions are logged and HomeListItems keeps its previous value.
        /// </summary>
        public async Task BindAzureData()
        {
            try
            {
                var dataPropertyList = SQLClient<AzureListing>.Instance.GetAll();

                var displayHomeListItem = new List<ForSaleListItem>();

                // Flags are cleared in memory before favouritesData is applied. Both branches then
                // write every row back, so cleared flags are stored as well.
                dataPropertyList.ForEach(x => x.IsFavorite = false);

                if (favouritesData != null && favouritesData.Count > 0)
                {
                    if (favouritesData != null)
                        foreach (var item in favouritesData)
                        {
                            // Favourites are matched by PropertyId, and only the first cached row
                            // with that id is updated.
                            var azureListingData = dataPropertyList.FirstOrDefault(x => x.PropertyId == item.PropertyId);

                            if (azureListingData != null)
                            {
                                // A favourite entry whose IsFavorite is false leaves the flag
                                // false and FavoriteId unchanged.
                                azureListingData.IsFavorite = item.IsFavorite;

                                if (azureListingData.IsFavorite)
                                {
                                    azureListingData.FavoriteId = item.Id;
                                }
                            }
                            SQLClient<AzureListing>.Instance.InsertOrReplace(azureListingData);
                        }
                    // Writing the whole list after the per-row writes stores the cleared flags of
                    // rows that have no favourite entry.
                    SQLClient<AzureListing>.Instance.InsertOrReplaceAll(dataPropertyList);
                }
                else
                {
                    SQLClient<AzureListing>.Instance.InsertOrReplaceAll(dataPropertyList);
                }

                dataPropertyList = SQLClient<AzureListing>.Instance.GetAll();

                // Each cached row becomes one ForSaleListItem, in table order.
                for (int i=0; i < dataPropertyList.Count; i++)
                {
                    var azureListing = dataPropertyList[i];
                    // Only rows with an ExternalListingId are reported through ListHubTracking
                    // with the SEARCH_DISPLAY type, once per bind.
                    if(!string.IsNullOrEmpty(azureListing.ExternalListingId))
                    {
                        ListingService.ListHubTracking(azureListing.ExternalListingId, ListingTrackingType.SEARCH_DISPLAY.ToString(),
                      ListingTrackingType.SEARCH_DISPLAY,"");
                    }
                    // Image falls back from mainPicUrl to the first photo URL, then to
                    // "HomePlaceholder.png". Coordinates are stored longitude first, so index 0
                    // feeds Longtitude and index 1 feeds Latitude, and missing ones become 0; the
                    // pin Position takes latitude first. The Address puts AddressLine and " #Apt"
                    // on one line and City, StateProvince, ZipCode5 on the next. The logo flag is
                    // true whenever ListingId is set.
                    displayHomeListItem.Add(new ForSaleListItem
                    {
                        Id = azureListing.Id,
                        PropertyId = azureListing.PropertyId,
                        ListingId = azureListing.ListingId,
                        ExternalListingId = azureListing.ExternalListingId,
                        Image = string.IsNullOrEmpty(azureListing.mainPicUrl) ? (azureListing.photoUrls != null && azureListing.photoUrls.Count > 0 ? azureListing.photoUrls[0] : "HomePlaceholder.png") : azureListing.mainPicUrl,
                        PhotoUrls = azureListing.photoUrls,
                        MainPicUrl = azureListing.mainPicUrl,
                        Longtitude = (float?)(azureListing.location?.coordinates.Count > 0 ? azureListing.location?.coordinates[0] : 0),
                        Latitude = (float?)(azureListing.location?.coordinates.Count > 1 ? azureListing.location?.coordinates[1] : 0),
                        UserName = "",
                        Money = LocalizationResources.moneyUnit + (azureListing.price == null ? "0" : Utility.FormatPrice(azureListing.price.Value.ToString(), false)),
                        Items = string.Format(LocalizationResources.carouselItemValue, azureListing.bedRooms.HasValue ? azureListing.bedRooms.Value : 0, azureListing.baths == null ? 0 : azureListing.baths.Value, azureListing.finishedSqFt.HasValue ? Utility.FormatOthers(azureListing.finishedSqFt.Value.ToString()) : "0"),
                        Description = LocalizationResources.noDetailAvailable,
                        IsFavorite = azureListing.IsFavorite,
                        Address = String.Format("{0}{1}{2}{3}, {4}, {5}", azureListing.AddressLine, (!String.IsNullOrEmpty(azureListing.Apt)) ? " #" + azureListing.Apt : String.Empty, Environment.NewLine, azureListing.City, azureListing.StateProvince, azureListing.ZipCode5),
                        IsRennezoLogo = (azureListing.ListingId != null ? true : false),
                        FavoriteId = azureListing.FavoriteId,
                        MapPin =
                            new CustomPin
                            {
                                Id = azureListing.Id,
                                Type = PinType.Place,
                                Position = new Position(azureListing.location?.coordinates.Count > 1 ? Convert.ToDouble(azureListing.location?.coordinates[1]) : 0, azureListing.location?.coordinates.Count > 0 ? Convert.ToDouble(azureListing.location?.coordinates[0]) : 0),
                                Label = (azureListing.price == null ? "0" : Utility.FormatPriceUnit(Convert.ToInt32(azureListing.price.Value))),
                                Url = LocalizationResources.mapUrl
                            },
                            SearchResult = azureListing.SearchResult

                    });
                }

                // Assigning a non-empty list here raises UpdateMap through the setter.
                HomeListItems = new ObservableCollection<ForSaleListItem>(displayHomeListItem);
                // An empty cache starts a search around the stored location with
                // Utility.mileRadiusKM(5). If that search finds listings it refills the cache and
                // calls BindAzureData again, which then has rows; if it finds none, nothing is
                // rebound, so this does not repeat.
                if(HomeListItems.Count == 0)
                {
                    await AzurePropertySearchLatLong(Settings.Latitude, Settings.Longitude, Utility.mileRadiusKM(5));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        /// <summary>
        /// Finds active, non-rental listings not marked 'D' inside a drawn polygon and makes them
        /// the whole cached table.
        /// </summary>
        public async Task AzurePropertySearchforDraw(string latLongValue)
        {
            DrawAzureListings.Clear();

            try
            {
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.Append(" sourceChangeIndicator ne \'D\' ");
                queryBuilder.Append(" and isRental ne true ");
                queryBuilder.Append(" and propertyListingStatus eq \'ACTIVE\'");

                // latLongValue is placed inside an OData geography POLYGON literal of
                // longitude-first pairs; each single quote is doubled so it stays inside the
                // quoted literal.
                queryBuilder.Append(" and geo.intersects(location, geography'POLYGON((" + latLongValue?.Replace("'", "''") + "))')");

                string filter = queryBuilder.ToString();
                if (!string.IsNullOrEmpty(filter) && filter.StartsWith(" and "))
                {
                    filter = filter.Substring(5);
                }

                // Full Lucene syntax with All mode; with the "*" query every document matches and
                // only the filter narrows the results.
                SearchParameters searchParameters = new SearchParameters
                {
                    QueryType = QueryType.Full,
                    SearchMode = SearchMode.All,
                    Filter = filter
                };


                indexClient = new SearchIndexClient(Configuration.SearchServiceName, Configuration.ListingIndex, new SearchCredentials(Configuration.QueryApiKey));

                // Hits are ordered by search score, highest first.
                var list = (await indexClient.Documents.SearchAsync<AzureListing>("*", searchParameters)).Results.OrderByDescending(c => c.Score).ToList();

                if (list.Count > 0)
                {
                    DrawAzureListings.Clear();

                    foreach (var result in list)
                    {
                        // SearchResult reads AddressLine, then " #Apt", ", City", ", ZipCode5" and
                        // ", StateProvince", each part only when present; here the zip comes
                        // before the state, unlike the item Address.
                        StringBuilder searchResultValue = new StringBuilder();
                        searchResultValue.Append(result.Document.AddressLine);
                        searchResultValue = !string.IsNullOrEmpty(result.Document.Apt) ? searchResultValue.Append(" #" + result.Document.Apt) : searchResultValue.Append("");
                        searchResultValue = !string.IsNullOrEmpty(result.Document.City) ? searchResultValue.Append(", " + result.Document.City) : searchResultValue.Append("");
                        searchResultValue = !string.IsNullOrEmpty(result.Document.ZipCode5) ? searchResultValue.Append(", " + result.Document.ZipCode5) : searchResultValue.Append("");
                        searchResultValue = !string.IsNullOrEmpty(result.Document.StateProvince) ? searchResultValue.Append(", " + result.Document.StateProvince) : searchResultValue.Append("");
                        AzureListing objListSearch = result.Document;
                        objListSearch.SearchResult = searchResultValue.ToString();
                        DrawAzureListings.Add(objListSearch);
                    }

                    // Only a non-empty result replaces the cache; with no hits DrawAzureListings
                    // stays empty, the cache is kept and no event is raised.
                    SQLClient<AzureListing>.Instance.DeleteAll();
                    SQLClient<AzureListing>.Instance.InsertAll(DrawAzureListings.ToList());
                    BindAzureData();
                    UpdateAzureList?.Invoke("FilterClick");
                }


            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

       /// <summary>
       /// Finds active, non-rental listings not marked 'D' within a radius of a point, stores them
       /// in AzureListings and makes them the whole cached table.
       /// </summary>
       public async Task AzurePropertySearchLatLong(double latitude, double longitude,double mileradius)
        {
            AzureListings.Clear();

            try
            {
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.Append(" sourceChangeIndicator ne \'D\' ");
                queryBuilder.Append(" and isRental ne true ");
                queryBuilder.Append(" and propertyListingStatus eq \'ACTIVE\'");

                // The POINT takes longitude before latitude, and InvariantCulture keeps '.' as the
                // decimal mark so a comma culture cannot split the numbers; longitude -80.5,
                // latitude 40.25 and radius 8 give "geo.distance(location, geography'POINT(-80.5
                // 40.25)') lt 8". geo.distance measures in kilometres.
                queryBuilder.Append(string.Format(CultureInfo.InvariantCulture, " and geo.distance(location, geography'POINT({0} {1})') lt {2}", longitude, latitude, mileradius));

                string filter = queryBuilder.ToString();
                if (!string.IsNullOrEmpty(filter) && filter.StartsWith(" and "))
                {
                    filter = filter.Substring(5);
                }

                SearchParameters searchParameters = new SearchParameters
                {
                    QueryType = QueryType.Full,
                    SearchMode = SearchMode.All,
                    Filter = filter
                };

                indexClient = new SearchIndexClient(Configuration.SearchServiceName, Configuration.ListingIndex, new SearchCredentials(Configuration.QueryApiKey));

                var list = (await indexClient.Documents.SearchAsync<AzureListing>("*", searchParameters)).Results.OrderByDescending(c => c.Score).ToList();

                // With no hits AzureListings stays cleared, the cache is kept and neither
                // BindAzureData nor the event runs.
                if (list.Count > 0)
                {
                    AzureListings.Clear();

                    foreach (var result in list)
                    {
                        StringBuilder searchResultValue = new StringBuilder();
                        searchResultValue.Append(result.Document.AddressLine);
                        searchResultValue = !string.IsNullOrEmpty(result.Document.Apt) ? searchResultValue.Append(" #" + result.Document.Apt) : searchResultValue.Append("");
                        searchResultValue = !string.IsNullOrEmpty(result.Document.City) ? searchResultValue.Append(", " + result.Document.City) : searchResultValue.Append("");
                        searchResultValue = !string.IsNullOrEmpty(result.Document.ZipCode5) ? searchResultValue.Append(", " + result.Document.ZipCode5) : searchResultValue.Append("");
                        searchResultValue = !string.IsNullOrEmpty(result.Document.StateProvince) ? searchResultValue.Append(", " + result.Document.StateProvince) : searchResultValue.Append("");
                        AzureListing objListSearch = result.Document;
                        objListSearch.SearchResult = searchResultValue.ToString();
                        AzureListings.Add(objListSearch);
                    }

                    SQLClient<AzureListing>.Instance.DeleteAll();
                    SQLClient<AzureListing>.Instance.InsertAll(AzureListings.ToList());
                    BindAzureData();
                    UpdateAzureList?.Invoke("FilterClick");
                }


            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        /// <summary>
        /// Fills the suggestion list for typed text without touching the cached table. Empty text
        /// only clears AzureListings and returns.
        /// </summary>
        public async Task AzurePropertySearch(string text)
        {
            AzureListings.Clear();

            try
            {
                if (!string.IsNullOrEmpty(text))
                {
                    StringBuilder queryBuilder = new StringBuilder();
                    queryBuilder.Append(" sourceChangeIndicator ne \'D\' ");
                    queryBuilder.Append(" and isRental ne true ");
                    queryBuilder.Append(" and propertyListingStatus eq \'ACTIVE\'");

                    string filter = queryBuilder.ToString();
                    if (!string.IsNullOrEmpty(filter) && filter.StartsWith(" and "))
                    {
                        filter = filter.Substring(5);
                    }

                    SearchParameters searchParameters = new SearchParameters
                    {
                        QueryType = QueryType.Full,
                        SearchMode = SearchMode.All,
                        Filter = filter
                    };

                    indexClient = new SearchIndexClient(Configuration.SearchServiceName, Configuration.ListingIndex, new SearchCredentials(Configuration.QueryApiKey));

                    // The typed text is sent as a full Lucene query, with the same status filter
                    // as the other searches.
                    var list = (await indexClient.Documents.SearchAsync<AzureListing>(text, searchParameters)).Results.OrderByDescending(c => c.Score).ToList();

                    if (list.Count > 0)
                    {
                        AzureListings.Clear();

                        foreach (var result in list)
                        {
                            StringBuilder searchResultValue = new StringBuilder();
                            searchResultValue.Append(result.Document.AddressLine);
                            searchResultValue = !string.IsNullOrEmpty(result.Document.Apt) ? searchResultValue.Append(" #" + result.Document.Apt) : searchResultValue.Append("");
                            searchResultValue = !string.IsNullOrEmpty(result.Document.City) ? searchResultValue.Append(", " + result.Document.City) : searchResultValue.Append("");
                            searchResultValue = !string.IsNullOrEmpty(result.Document.ZipCode5) ? searchResultValue.Append(", " + result.Document.ZipCode5) : searchResultValue.Append("");
                            searchResultValue = !string.IsNullOrEmpty(result.Document.StateProvince) ? searchResultValue.Append(", " + result.Document.StateProvince) : searchResultValue.Append("");
                            AzureListing objListSearch = result.Document;
                            objListSearch.SearchResult = searchResultValue.ToString();
                            AzureListings.Add(objListSearch);
                        }

                    }
                    else
                    {
                        // With no hits a single placeholder listing carries the "No data Found"
                        // message as its SearchResult; it has no ids, so it is dropped later by
                        // any step that keeps only listings with ListingId or ExternalListingId.
                        AzureListings.Clear();
                        AzureListing objListSearch = new AzureListing();
                        objListSearch.SearchResult = "No data Found for '" + text + "'";
                        AzureListings.Add(objListSearch); 
                    }

                    // Cleared so the next text typed, even if it equals the last pick, searches
                    // again.
                    AzureItemSeletectedText = string.Empty;

                    UpdateAzureList?.Invoke(string.Empty);
                }


            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        /// <summary>
        /// Clearing SearchText first goes through its setter, which raises UpdateAzureList with an
        /// empty string. Logged-in users whose saved filter list is empty get ForSaleFilterPage;
        /// any other result, null included, opens FilterListPage. Guests always get
        /// ForSaleFilterPage. "FilterClick" is raised after the push completes.
        /// </summary>
        async void TapOnFilterButton(object obj)
        {
            try
            {
            ClickedOnFilter = true;

            SearchText = "";
            if (Settings.IsLoggedIn)
            {
            FilterIconClicked?.Invoke();

                //In case of Buyer/Agent/Seller
                var LoggedInUserId = Settings.LoggedInUserId;

                // An agent working for an owner loads the owner's saved filters, as
                // GetFavouriteData does for favourites.
                if(Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                {
                    LoggedInUserId = Settings.ActivityByRoleModel.OwnerId;
                }

                    var loadFilter = await PropertyFilterService.GetFilters(LoggedInUserId, String.Empty);

                    if (loadFilter != null && loadFilter.Count == 0)
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new ForSaleFilterPage(this, 0));
                    }
                    else
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new FilterListPage(this, 0));
                    }
            }
            else
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ForSaleFilterPage(this, 0));
            }
            UpdateAzureList?.Invoke("FilterClick");
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the map page through Utility.InsertPageBefore, passing this view model and
        /// SelectedRole.
        /// </summary>
        private void TapOnMapButton(object obj)
        {
            ClickedOnFilter = true;
            IsVisibleMapPage = true;
            Utility.InsertPageBefore(new ForSaleMapPage(this, SelectedRole), true);
        }
        /// <summary>
        /// Opens the list page the same way as the map command.
        /// </summary>
        private void TapOnListButton(object obj)
        {
            ClickedOnFilter = true;
            IsVisibleMapPage = false;
            Utility.InsertPageBefore(new ForSaleListPage(this, SelectedRole), true);
        }
        /// <summary>
        /// Searches the typed text and makes the matches the cached table. If the search returns
        /// early or finds nothing, AzureListings keeps its earlier contents, and those are what get
        /// stored.
        /// </summary>
        async void TapOnSearchButton(object obj)
        {
            try
            {
                if (string.IsNullOrEmpty(SearchText))
                {
                    return;
                }
                // A drawn area stored in Settings is cleared on the map page before the text
                // search replaces the results.
                if(Settings.SelectedDrawData != null && _classId is ForSaleMapPage)
                {
                    ((ForSaleMapPage)_classId).ClearDrawData();
                }
                await AzureFullTextSearch(SearchText);

                SQLClient<AzureListing>.Instance.DeleteAll();

                // Keeps listings with a ListingId or ExternalListingId and one per PropertyId, the
                // first in score order. This is a deferred query: each FirstOrDefault and ToList
                // re-runs it, but it yields the same AzureListing objects, so flags set below are
                // kept.
                var finalList = AzureListings.Where(x => x.ListingId != null || x.ExternalListingId != null).GroupBy(x => x.PropertyId).Select(x => x.FirstOrDefault());



                if (favouritesData != null)
                {
                    foreach (var item in favouritesData)
                    {
                        var azureListingData = finalList.FirstOrDefault(x => x.PropertyId == item.PropertyId);

                        if (azureListingData != null)
                        {
                            azureListingData.IsFavorite = item.IsFavorite;

                            if (azureListingData.IsFavorite)
                            {
                                azureListingData.FavoriteId = item.Id;
                            }
                        }
                    }
                }

                SQLClient<AzureListing>.Instance.InsertAll(finalList.ToList());

                // GetAndBindData restores AzureListings from this list when
                // Settings.SelectedDrawData is set.
                Settings.PropertySearchList = finalList.ToList();

                BindAzureData();
                UpdateAzureList?.Invoke("FilterClick");
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        /// <summary>
        /// Same steps as the search command for text from a deep link, without the empty-text
        /// check, the drawn-area clearing or the saved PropertySearchList. The parameter hides the
        /// SearchText property, so the passed text is searched.
        /// </summary>
        public async Task DeepLinkSearchButton (string SearchText)
        {
            try
            {

                await AzureFullTextSearch(SearchText);

                SQLClient<AzureListing>.Instance.DeleteAll();

                var finalList = AzureListings.Where(x => x.ListingId != null || x.ExternalListingId != null).GroupBy(x => x.PropertyId).Select(x => x.FirstOrDefault());



                if (favouritesData != null)
                {
                    foreach (var item in favouritesData)
                    {
                        var azureListingData = finalList.FirstOrDefault(x => x.PropertyId == item.PropertyId);

                        if (azureListingData != null)
                        {
                            azureListingData.IsFavorite = item.IsFavorite;

                            if (azureListingData.IsFavorite)
                            {
                                azureListingData.FavoriteId = item.Id;
                            }
                        }
                    }
                }

                SQLClient<AzureListing>.Instance.InsertAll(finalList.ToList());

                BindAzureData();
                UpdateAzureList?.Invoke("FilterClick");
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        /// <summary>
        /// Without internet it returns at once and changes nothing. It uses the shared indexClient
        /// and shows the loading dialog around the query, hiding it again in the catch.
        /// </summary>
        public async Task AzureFullTextSearch(string text)
        {
            try
            {
                if (!Utility.IsInternetAvailable())
                {
                    return;
                }
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.Append(" sourceChangeIndicator ne \'D\' ");
                queryBuilder.Append(" and isRental ne true ");
                queryBuilder.Append(" and propertyListingStatus eq \'ACTIVE\'");

                string filter = queryBuilder.ToString();
                if (!string.IsNullOrEmpty(filter) && filter.StartsWith(" and "))
                {
                    filter = filter.Substring(5);
                }

                SearchParameters searchParameters = new SearchParameters
                {
                    QueryType = QueryType.Full,
                    SearchMode = SearchMode.All,
                    Filter = filter
                };
                UserDialogs.Instance.ShowLoading();
                var list = (await indexClient.Documents.SearchAsync<AzureListing>(text, searchParameters)).Results.OrderByDescending(c => c.Score).ToList();
                UserDialogs.Instance.HideLoading();
                // AzureListings is replaced only when there are hits; unlike AzurePropertySearch,
                // no placeholder is added for none.
                if (list.Count > 0)
                {
                    AzureListings.Clear();

                    foreach (var result in list)
                    {
                        StringBuilder searchResultValue = new StringBuilder();
                        searchResultValue.Append(result.Document.AddressLine);
                        searchResultValue = !string.IsNullOrEmpty(result.Document.Apt) ? searchResultValue.Append(" #" + result.Document.Apt) : searchResultValue.Append("");
                        searchResultValue = !string.IsNullOrEmpty(result.Document.City) ? searchResultValue.Append(", " + result.Document.City) : searchResultValue.Append("");
                        searchResultValue = !string.IsNullOrEmpty(result.Document.ZipCode5) ? searchResultValue.Append(", " + result.Document.ZipCode5) : searchResultValue.Append("");
                        searchResultValue = !string.IsNullOrEmpty(result.Document.StateProvince) ? searchResultValue.Append(", " + result.Document.StateProvince) : searchResultValue.Append("");
                        AzureListing objListSearch = result.Document;
                        objListSearch.SearchResult = searchResultValue.ToString();
                        AzureListings.Add(objListSearch);
                    }
                }


            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ex.LogException();
            }

        }
        /// <summary>
        /// Makes the picked suggestion the only cached and listed item: the table is emptied, the
        /// listing gets its favourite flag and id, it is inserted, and Settings.PropertySearchList
        /// is read back from the table, so it holds this one row. BindAzureData then rebuilds the
        /// items and "FilterClick" is raised.
        /// </summary>
        public void AzureItemClick(AzureListing objAzureListing)
        {

            SQLClient<AzureListing>.Instance.DeleteAll();

            if (favouritesData != null)
            {
                foreach (var item in favouritesData)
                {
                    if (objAzureListing != null && objAzureListing.PropertyId == item.PropertyId)
                    {
                        objAzureListing.IsFavorite = item.IsFavorite;

                        if (objAzureListing.IsFavorite)
                        {
                            objAzureListing.FavoriteId = item.Id;
                        }
                    }
                }
            }

            SQLClient<AzureListing>.Instance.Insert(objAzureListing);

            AzureListings.Clear();

            AzureListings.Add(objAzureListing);

            Settings.PropertySearchList = SQLClient<AzureListing>.Instance.GetAll();

            BindAzureData();

            UpdateAzureList?.Invoke("FilterClick");

        }

        /// <summary>
        /// Offline taps do nothing. A logged-in user saves Settings.SeletedPropertyFilter; a
        /// non-null result clears the stored filter, hides the save button and shows the success
        /// message, while null shows the failure message. Guests get the standard message.
        /// </summary>
        async void TapOnSaveButton(object obj)
        {
            if(!Utility.IsInternetAvailable())
            {
                return;
            }
            if (Settings.IsLoggedIn)
            {
                var result = await PropertyFilterService.SaveAdvancedPropertyFilter(Settings.SeletedPropertyFilter);

                if (result != null)
                {
                    Settings.SeletedPropertyFilter = null;
                    IsVisbleSave = false;
                    await DisplayAlertWithoutTitle(LocalizationResources.saveSuccessMsg);
                }
                else
                {
                    DisplayAlert(LocalizationResources.FailureMessageDesc);
                }
            }
            else
            {
                Utility.NonRenneZoUserMsg();
            }
        }

        #endregion

    }
}
