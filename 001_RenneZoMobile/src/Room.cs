/*
 * Moves a property's room part between the listing cached in Settings and five editable
 * properties: four option lists and a basement value. ConvertToRoom fills the properties from a
 * SaveRoomRequest, the page edits them, and the save command builds the request through
 * BindObjects and sends it through IHomeDetailsService. BindObjects both reads and replaces
 * Settings.HomeDetailPropertyListingDetail, so the cached listing already holds the new room part
 * before the server answers. RoomItems only carries the five category names for display; the
 * choices themselves live in the list properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// View model of the rooms page of the home details editor, built like Building: one list per
    /// multi-select category and a single basement value, loaded from and written back into the
    /// listing cached in Settings.
    /// </summary>
    public class Room : BaseViewModel
    {
        /// <summary>
        /// Used only on save, to redirect while a property search is active.
        /// </summary>
        private readonly HomeDetailViewModel _viewModel;
        private List<string> _applianceList;
        private List<string> _floorCoveringList;
        private List<string> _roomsList;
        private List<string> _indoorFeaturesList;
        private string _basement;
        private string _selectedValues;
        private ObservableCollection<HomeDetailListItem> _roomItems;

        public ICommand SaveCommand { get; private set; }
        public ICommand BackCommand { get; set; }
        public ICommand NextCommand { get; set; }

        /// <summary>
        /// Resolved from DependencyService on each access rather than kept in a field.
        /// </summary>
        private IHomeDetailsService HomeDetailsService => DependencyService.Get<IHomeDetailsService>();

        public Room(HomeDetailViewModel viewModel)
        {
            _viewModel = viewModel;
            SelectedValues = string.Empty;
            Basement = string.Empty;
            ApplianceList = new List<string>();
            FloorCoveringList = new List<string>();
            RoomsList = new List<string>();
            IndoorFeaturesList = new List<string>();
            // Each item copies SelectedValues, which is empty at this point; string assignment
            // copies the value, so later changes to SelectedValues don't reach these items.
            RoomItems = new ObservableCollection<HomeDetailListItem>
            {
                new HomeDetailListItem { Name = LocalizationResources.appliances, Items = SelectedValues },
                new HomeDetailListItem { Name = LocalizationResources.basement, Items = SelectedValues },
                new HomeDetailListItem { Name = LocalizationResources.floorCovering, Items = SelectedValues },
                new HomeDetailListItem { Name = LocalizationResources.rooms, Items = SelectedValues },
                new HomeDetailListItem { Name = LocalizationResources.indoorFeatures, Items = SelectedValues }
            };
            // Only SaveCommand is set here; BackCommand and NextCommand stay null unless something
            // outside assigns them.
            SaveCommand = new Command(TapOnSaveBtn);
        }

        public ObservableCollection<HomeDetailListItem> RoomItems { get => _roomItems; set => SetProperty(ref _roomItems, value); }
        public List<string> ApplianceList { get => _applianceList; set => SetProperty(ref _applianceList, value); }
        public List<string> FloorCoveringList { get => _floorCoveringList; set => SetProperty(ref _floorCoveringList, value); }
        public List<string> RoomsList { get => _roomsList; set => SetProperty(ref _roomsList, value); }
        public List<string> IndoorFeaturesList { get => _indoorFeaturesList; set => SetProperty(ref _indoorFeaturesList, value); }
        public string Basement { get => _basement; set => SetProperty(ref _basement, value); }
        public string SelectedValues { get => _selectedValues; set => SetProperty(ref _selectedValues, value); }

        /// <summary>
        /// Copies a saved room part into the editable properties, lower-cased as the options are.
        /// </summary>
        public void ConvertToRoom(SaveRoomRequest room)
        {
            try
            {
                // A null room leaves every property as it is, which is the empty lists and empty
                // basement right after construction.
                if (room == null)
                {
                    return;
                }
                if (room.Appliances != null)
                {
                    // Blank entries are dropped and the rest lower-cased, e.g. ["Dishwasher", "",
                    // null] becomes ["dishwasher"]; the list is replaced, not merged.
                    ApplianceList = room.Appliances.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }
                // A null part leaves that property unchanged, so a partial room overwrites only
                // what it carries.
                if (room.Basement != null)
                {
                    Basement = room.Basement.ToLower();
                }
                if (room.FloorCovering != null)
                {
                    FloorCoveringList = room.FloorCovering.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }
                if (room.Rooms != null)
                {
                    RoomsList = room.Rooms.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }
                if (room.IndoorFeatures != null)
                {
                    IndoorFeaturesList = room.IndoorFeatures.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }
            }
            catch (Exception ex)
            {
                // The exception goes to Extensions.LogException and is not rethrown; properties
                // set before it keep their new values.
                Extensions.LogException(ex);
            }
        }

        /// <summary>
        /// Writes the selections and the acting user into the cached listing and stores it back.
        /// </summary>
        public PropertyListingDetail BindObjects()
        {
            // If the cached listing is null, setting Room throws, the catch handles it and null is
            // returned, which TapOnSaveBtn checks before saving.
            PropertyListingDetail updatedPropertyListing = Settings.HomeDetailPropertyListingDetail;
            try
            {
                // Replaces the whole room part; the request holds the same list objects as this
                // view model, not copies.
                updatedPropertyListing.Room = new SaveRoomRequest
                {
                    Appliances = ApplianceList,
                    Basement = Basement,
                    FloorCovering = FloorCoveringList,
                    Rooms = RoomsList,
                    IndoorFeatures = IndoorFeaturesList
                };
                updatedPropertyListing.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                // The role is sent as its enum name, e.g. Roles.AGENT becomes "AGENT".
                updatedPropertyListing.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                updatedPropertyListing.OwnerId = Settings.ActivityByRoleModel.OwnerId;
                updatedPropertyListing.ActivityDate = DateTime.UtcNow;
                // Only an agent's save takes the property and listing ids from the activity model;
                // for other roles the listing keeps the ids it already has.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
                {
                    updatedPropertyListing.PropertyId = Settings.ActivityByRoleModel.PropertyId;
                    updatedPropertyListing.ListingId = Settings.ActivityByRoleModel.ListingId;
                }
                // Stores the edited listing back before it is sent, so the cache is updated even
                // when the save fails.
                Settings.HomeDetailPropertyListingDetail = updatedPropertyListing;
            }
            catch (Exception ex)
            {
                Extensions.LogException(ex);
            }
            return updatedPropertyListing;
        }

        /// <summary>
        /// async void because Command takes an Action&lt;object&gt;.
        /// </summary>
        private async void TapOnSaveBtn(object obj)
        {
            // Without a connection the tap does nothing here.
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            // A user who is not logged in gets the non-member message, and nothing is saved.
            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }
            // While a property search is set, the tap hands off to
            // Utility.SearchPropertyMYPropPage instead of saving.
            if (Settings.PropertyDetailSearch != null)
            {
                Utility.SearchPropertyMYPropPage(_viewModel);
                return;
            }
            var saveHomeDetailsRequest = BindObjects();
            if (saveHomeDetailsRequest != null)
            {
                // The flag is true only for an agent; a null activity model counts as not an
                // agent.
                var saveSuccess = await HomeDetailsService.SaveHomeDetails(saveHomeDetailsRequest, Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT);
                // Any non-null result counts as success; null counts as failure.
                if (saveSuccess != null)
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.saveSuccessMsg, "", LocalizationResources.ok);
                    // Once the success alert is closed, a HomeValuePage for the My Home tab goes
                    // through Utility.InsertPageBefore.
                    Utility.InsertPageBefore(new HomeValuePage(ParentTab.MyHome), true);
                }
                else
                {
                    // On failure the localized failure text is shown and no navigation happens.
                    DisplayAlert(LocalizationResources.FailureMessageDesc);
                }
            }
        }
    }
}
