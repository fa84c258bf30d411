/*
 * Edits four multi-select utility categories of a home listing: cooling type, heating type,
 * heating fuel and rooms. ConvertToUtilities loads a saved utilities part into the four lists.
 * BindObjects writes those lists and the acting user into the listing held in Settings.
 * TapOnSaveBtn checks connection, login and search mode, then sends the result of BindObjects to
 * IHomeDetailsService. BindObjects saves only the four lists, so any selection must reach them
 * before saving; UtilitiesItems is not read back.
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
    /// View model of the utilities page of the home details editor, built like Building: one list per
    /// multi-select category and a loaded from and written back into the
    /// listing cached in Settings.
    /// </summary>
    public class Utilities : BaseViewModel
    {
        /// <summary>
        /// Used only to hand to Utility.SearchPropertyMYPropPage when a property search is active.
        /// </summary>
        private readonly HomeDetailViewModel _viewModel;
        private List<string> _coolingTypeList;
        private List<string> _heatingTypeList;
        private List<string> _heatingFuelList;
        private List<string> _roomsList;
        private string _selectedValues;
        private ObservableCollection<HomeDetailListItem> _utilitiesItems;

        public ICommand SaveCommand { get; private set; }
        /// <summary>
        /// BackCommand and NextCommand are never assigned in this class; they stay null unless the
        /// owner sets them.
        /// </summary>
        public ICommand BackCommand { get; set; }
        public ICommand NextCommand { get; set; }

        /// <summary>
        /// Resolved through DependencyService on every access.
        /// </summary>
        private IHomeDetailsService HomeDetailsService => DependencyService.Get<IHomeDetailsService>();

        public Utilities(HomeDetailViewModel viewModel)
        {
            _viewModel = viewModel;
            // SelectedValues is set before the rows are built, so each row's Items starts as the
            // empty string. Items receives the string value, not a binding, so later changes to
            // SelectedValues do not reach the rows.
            SelectedValues = string.Empty;
            CoolingTypeList = new List<string>();
            HeatingTypeList = new List<string>();
            HeatingFuelList = new List<string>();
            RoomsList = new List<string>();
            UtilitiesItems = new ObservableCollection<HomeDetailListItem>
            {
                new HomeDetailListItem { Name = LocalizationResources.coolingType, Items = SelectedValues },
                new HomeDetailListItem { Name = LocalizationResources.heatingType, Items = SelectedValues },
                new HomeDetailListItem { Name = LocalizationResources.heatingFuel, Items = SelectedValues },
                new HomeDetailListItem { Name = LocalizationResources.rooms, Items = SelectedValues }
            };
            // SaveCommand is the only command created here.
            SaveCommand = new Command(TapOnSaveBtn);
        }

        public ObservableCollection<HomeDetailListItem> UtilitiesItems { get => _utilitiesItems; set => SetProperty(ref _utilitiesItems, value); }
        public List<string> CoolingTypeList { get => _coolingTypeList; set => SetProperty(ref _coolingTypeList, value); }
        public List<string> HeatingTypeList { get => _heatingTypeList; set => SetProperty(ref _heatingTypeList, value); }
        public List<string> HeatingFuelList { get => _heatingFuelList; set => SetProperty(ref _heatingFuelList, value); }
        public List<string> RoomsList { get => _roomsList; set => SetProperty(ref _roomsList, value); }
        public string SelectedValues { get => _selectedValues; set => SetProperty(ref _selectedValues, value); }

        /// <summary>
        /// Copies a saved utilities part into the editable properties, lower-cased as the options are.
        /// </summary>
        public void ConvertToUtilities(SaveUtilitiesRequest utilities)
        {
            try
            {
                // A null input leaves all four lists as they were.
                if (utilities == null)
                {
                    return;
                }
                // A null category keeps its current list, which is empty from the constructor.
                // Otherwise the list is replaced. Example: ["Central Air", "", null] becomes
                // ["central air"].
                if (utilities.CoolingType != null)
                {
                    CoolingTypeList = utilities.CoolingType.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }
                if (utilities.HeatingType != null)
                {
                    HeatingTypeList = utilities.HeatingType.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }
                if (utilities.HeatingFuel != null)
                {
                    HeatingFuelList = utilities.HeatingFuel.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }
                if (utilities.Rooms != null)
                {
                    RoomsList = utilities.Rooms.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so any list replaced before the failure
                // keeps its new value.
                Extensions.LogException(ex);
            }
        }

        /// <summary>
        /// Writes the selections and the acting user into the cached listing and stores it back.
        /// </summary>
        public PropertyListingDetail BindObjects()
        {
            // The cached listing is edited in place and then assigned back. If it is null, setting
            // Utilities throws, the exception is logged, and null is returned, which TapOnSaveBtn
            // treats as nothing to save.
            PropertyListingDetail updatedPropertyListing = Settings.HomeDetailPropertyListingDetail;
            try
            {
                // The request holds the view model's own list objects, not copies, so later edits
                // to the lists also change this request.
                updatedPropertyListing.Utilities = new SaveUtilitiesRequest
                {
                    CoolingType = CoolingTypeList,
                    HeatingType = HeatingTypeList,
                    HeatingFuel = HeatingFuelList,
                    Rooms = RoomsList
                };
                // If ActivityByRoleModel is null, this line throws, so the write-back to Settings
                // is skipped, yet the listing is still returned with Utilities already set.
                updatedPropertyListing.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                // The role enum is stored by its name, e.g. "AGENT".
                updatedPropertyListing.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                updatedPropertyListing.OwnerId = Settings.ActivityByRoleModel.OwnerId;
                updatedPropertyListing.ActivityDate = DateTime.UtcNow;
                // Only agents take the property and listing ids from the role model; everyone else
                // keeps the ids already on the cached listing.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
                {
                    updatedPropertyListing.PropertyId = Settings.ActivityByRoleModel.PropertyId;
                    updatedPropertyListing.ListingId = Settings.ActivityByRoleModel.ListingId;
                }
                Settings.HomeDetailPropertyListingDetail = updatedPropertyListing;
            }
            catch (Exception ex)
            {
                Extensions.LogException(ex);
            }
            // Returned even after a caught exception, so the caller may receive a partly updated
            // listing.
            return updatedPropertyListing;
        }

        /// <summary>
        /// async void because it runs as a command handler; exceptions after the first await are
        /// not returned to the caller.
        /// </summary>
        private async void TapOnSaveBtn(object obj)
        {
            // Without a connection it returns without saving anything.
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }
            // While a property search is active, it hands off to the search flow instead of
            // saving.
            if (Settings.PropertyDetailSearch != null)
            {
                Utility.SearchPropertyMYPropPage(_viewModel);
                return;
            }
            var saveHomeDetailsRequest = BindObjects();
            if (saveHomeDetailsRequest != null)
            {
                // The second argument is true only for the AGENT role.
                var saveSuccess = await HomeDetailsService.SaveHomeDetails(saveHomeDetailsRequest, Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT);
                // A null reply counts as a failed save.
                if (saveSuccess != null)
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.saveSuccessMsg, "", LocalizationResources.ok);
                    // Runs only after the success alert is dismissed, and puts a HomeValuePage for
                    // the My Home tab before the current page.
                    Utility.InsertPageBefore(new HomeValuePage(ParentTab.MyHome), true);
                }
                else
                {
                    DisplayAlert(LocalizationResources.FailureMessageDesc);
                }
            }
        }
    }
}
