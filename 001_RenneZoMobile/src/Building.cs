/*
 * Builds the editable building section of a home detail listing and saves it through
 * IHomeDetailsService. ConvertToBuilding loads a SaveBuildingRequest into lowercased lists and a
 * style string. BindObjects writes those values back into the listing held in Settings, together
 * with the current user's activity data. TapOnSaveBtn is bound to SaveCommand and runs the save.
 * It first checks connectivity, login and any active property search, then calls BindObjects and
 * sends the result. BuildingItems supplies seven labelled rows for display, and the parent
 * HomeDetailViewModel is kept only for the search redirect.
 */
namespace RenneZo.Mobile
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net.Http;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class Building : BaseViewModel
    {
        #region variables
        /// <summary>
        /// Once ConvertToBuilding has run, each list holds lowercased values, and BindObjects hands
        /// these same list objects to the outgoing request.
        /// </summary>
        private List<string> _buildingAmenitiesList;
        private List<string> _exteriorList;
        private List<string> _outdoorAmenitiesList;
        private List<string> _parkingList;
        private List<string> _roofList;
        private List<string> _viewList;
        #endregion
        #region PrivateProperties
        private ObservableCollection<HomeDetailListItem> _buildingItems;
        private string _architecturalStyle;
        private string _selectedValues;
        /// <summary>
        /// Used only in TapOnSaveBtn, to redirect the user while a property search is active.
        /// </summary>
        private HomeDetailViewModel _viewModel;
        #endregion

        #region Commands
        public ICommand SaveCommand { get; private set; }
        public ICommand BackCommand { get; set; }
        #endregion

        #region PublicProperties
        /// <summary>
        /// Looked up from DependencyService on every access; the service is not cached in a field.
        /// </summary>
        private IHomeDetailsService HomeDetailsService => DependencyService.Get<IHomeDetailsService>();
        #endregion
        #region Constructor

        public Building(HomeDetailViewModel viewModel)
        {
            _viewModel = viewModel;
            // SelectedValues is assigned before BuildingItems is built, so every row's Items
            // receives this empty string. Strings are immutable, so later changes to
            // SelectedValues never reach the rows.
            SelectedValues = string.Empty;
            ArchitecturalStyle = string.Empty;
            BuildingAmenitiesList = new List<string>();
            ExteriorList = new List<string>();
            OutdoorAmenitiesList = new List<string>();
            ParkingList = new List<string>();
            RoofList = new List<string>();
            ViewList = new List<string>();

            // Seven rows in a fixed order, each named by a localized resource string. The rows are
            // labels only and are not linked to the lists below.
            BuildingItems = new ObservableCollection<HomeDetailListItem>
            {
                new HomeDetailListItem {Name=RenneZo.Mobile.AppResources.LocalizationResources.buildingAmenities, Items=SelectedValues },
                new HomeDetailListItem {Name=RenneZo.Mobile.AppResources.LocalizationResources.architecturalStyle,  Items=SelectedValues},
                new HomeDetailListItem {Name=RenneZo.Mobile.AppResources.LocalizationResources.exterior, Items=SelectedValues},
                new HomeDetailListItem {Name=RenneZo.Mobile.AppResources.LocalizationResources.outdoorAmenities, Items=SelectedValues},
                new HomeDetailListItem {Name=RenneZo.Mobile.AppResources.LocalizationResources.parking,  Items=SelectedValues},
                new HomeDetailListItem {Name=RenneZo.Mobile.AppResources.LocalizationResources.roof, Items=SelectedValues},
                new HomeDetailListItem {Name=RenneZo.Mobile.AppResources.LocalizationResources.view, Items=SelectedValues}
            };

            SaveCommand = new Command(TapOnSaveBtn);
        }

        #endregion
        #region GetterSetter

        public ObservableCollection<HomeDetailListItem> BuildingItems
        {
            get
            {
                return _buildingItems;
            }

            set
            {
                _buildingItems = value;
                OnPropertyChanged(nameof(BuildingItems));
            }
        }

        public List<string> BuildingAmenitiesList
        {
            get
            {
                return _buildingAmenitiesList;
            }

            set
            {
                _buildingAmenitiesList = value;
                OnPropertyChanged(nameof(BuildingAmenitiesList));
            }
        }

        public string ArchitecturalStyle
        {
            get
            {
                return _architecturalStyle;
            }

            set
            {
                _architecturalStyle = value;
                OnPropertyChanged(nameof(ArchitecturalStyle));
            }
        }

        public List<string> ExteriorList
        {
            get
            {
                return _exteriorList;
            }

            set
            {
                _exteriorList = value;
                OnPropertyChanged(nameof(ExteriorList));
            }
        }

        public List<string> OutdoorAmenitiesList
        {
            get
            {
                return _outdoorAmenitiesList;
            }

            set
            {
                _outdoorAmenitiesList = value;
                OnPropertyChanged(nameof(OutdoorAmenitiesList));
            }
        }

        public List<string> ParkingList
        {
            get
            {
                return _parkingList;
            }

            set
            {
                _parkingList = value;
                OnPropertyChanged(nameof(ParkingList));
            }
        }

        public List<string> RoofList
        {
            get
            {
                return _roofList;
            }

            set
            {
                _roofList = value;
                OnPropertyChanged(nameof(RoofList));
            }
        }

        public List<string> ViewList
        {
            get
            {
                return _viewList;
            }

            set
            {
                _viewList = value;
                OnPropertyChanged(nameof(ViewList));
            }
        }

        public string SelectedValues
        {
            get
            {
                return _selectedValues;
            }

            set
            {
                _selectedValues = value;
                OnPropertyChanged(nameof(SelectedValues));
            }
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Copies a saved building section into this view model and lowercases every value. For
        /// example, BuildingAmenities ["Pool", "Gym"] becomes ["pool", "gym"]. A null request
        /// changes nothing.
        /// </summary>
        public void ConvertToBuilding(SaveBuildingRequest building)
        {
            try
            {
                if (building == null)
                {
                    return;
                }

                // A null section in the request leaves the matching property as it was, so the
                // empty list from the constructor or a value from an earlier call stays in place.
                if (building.BuildingAmenities != null)
                {
                    BuildingAmenitiesList = building.BuildingAmenities.Select(x => x.ToLower()).ToList();
                }

                if (building.ArchitecturalStyle != null)
                {
                    ArchitecturalStyle = building.ArchitecturalStyle.ToLower();
                }

                if (building.Exterior != null)
                {
                    // Exterior, Roof and View drop null or empty entries before lowercasing, so
                    // ["Brick", "", null] becomes ["brick"]. The other three lists are lowercased
                    // entry by entry without filtering.
                    ExteriorList = building.Exterior.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }

                if (building.OutdoorAmenities != null)
                {
                    OutdoorAmenitiesList = building.OutdoorAmenities.Select(x => x.ToLower()).ToList();
                }

                if (building.Parking != null)
                {
                    ParkingList = building.Parking.Select(x => x.ToLower()).ToList();
                }

                if (building.Roof != null)
                {
                    RoofList = building.Roof.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }

                if (building.View != null)
                {
                    ViewList = building.View.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, and properties assigned before it keep
                // their new values.
                Extensions.LogException(ex);
            }
        }

        /// <summary>
        /// Merges the current selections into the listing stored in Settings, writes that listing
        /// back and returns it. The caller sends the result to the save service.
        /// </summary>
        public PropertyListingDetail BindObjects()
        {
            PropertyListingDetail updatedPropertyListing = Settings.HomeDetailPropertyListingDetail;

            try
            {
                // A missing Building section is created here. If the stored listing itself is
                // null, the next assignment throws and the exception is logged. The method then
                // returns null, and TapOnSaveBtn treats null as nothing to save.
                if (updatedPropertyListing?.Building == null)
                {
                    updatedPropertyListing.Building = new SaveBuildingRequest();
                }

                SaveBuildingRequest building = updatedPropertyListing.Building;
                // The request receives references to this view model's lists, not copies, so later
                // edits to these lists also show up in the stored listing.
                building.BuildingAmenities = BuildingAmenitiesList;
                building.ArchitecturalStyle = ArchitecturalStyle;
                building.Exterior = ExteriorList;
                building.OutdoorAmenities = OutdoorAmenitiesList;
                building.Parking = ParkingList;
                building.Roof = RoofList;
                building.View = ViewList;
                updatedPropertyListing.Building = building;

                // Stamps who made the change and when, in UTC, from the role model held in
                // Settings.
                updatedPropertyListing.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                updatedPropertyListing.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                updatedPropertyListing.OwnerId = Settings.ActivityByRoleModel.OwnerId;
                updatedPropertyListing.ActivityDate = DateTime.UtcNow;
                // Only the agent role sets the property and listing ids here. For any other role
                // those fields keep whatever the stored listing already held.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
                {
                    updatedPropertyListing.PropertyId = Settings.ActivityByRoleModel.PropertyId;
                    updatedPropertyListing.ListingId = Settings.ActivityByRoleModel.ListingId;
                }

                // Writes the merged listing back, so other pages reading Settings see the same
                // values.
                Settings.HomeDetailPropertyListingDetail = updatedPropertyListing;
            }
            catch (Exception ex)
            {
                Extensions.LogException(ex);
            }

            return updatedPropertyListing;
        }
        #endregion

        #region PrivateMethods
        /// <summary>
        /// The order of guards matters: no connectivity ends silently, a logged-out user gets a
        /// message, and an active property search redirects. Only when all three pass does it bind
        /// and save. It is async void because it runs from a Command, so its exceptions are not
        /// caught here.
        /// </summary>
        private async void TapOnSaveBtn(object obj)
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

            if (Settings.PropertyDetailSearch != null)
            {
                Utility.SearchPropertyMYPropPage(_viewModel);
                return;
            }

            var saveHomeDetailsRequest = BindObjects();
            if (saveHomeDetailsRequest != null)
            {
                // The flag tells the service whether the caller is an agent. Any non-null result
                // counts as success.
                var saveSuccess = await HomeDetailsService.SaveHomeDetails(saveHomeDetailsRequest, Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT);

                if (saveSuccess != null)
                {
                    await Application.Current.MainPage.DisplayAlert(RenneZo.Mobile.AppResources.LocalizationResources.saveSuccessMsg, "", RenneZo.Mobile.AppResources.LocalizationResources.ok);
                    // Runs only after the user dismisses the success alert, because DisplayAlert
                    // is awaited. It then places a MyHome HomeValuePage before the current page.
                    Utility.InsertPageBefore(new HomeValuePage(ParentTab.MyHome), true);
                }
                else
                {
                    // A null result shows the localized failure description through the base class
                    // alert.
                    DisplayAlert(RenneZo.Mobile.AppResources.LocalizationResources.FailureMessageDesc);
                }
            }
        }
        #endregion
    }
}
