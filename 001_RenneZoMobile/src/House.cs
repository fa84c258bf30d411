/*
 * The house page of the home details editor. ConvertToHouse fills the text entries from a saved
 * listing. BindObjects writes them back into the listing held in
 * Settings.HomeDetailPropertyListingDetail, which TapOnSaveBtn then sends to the home details
 * service. Counts are stored as int and shown as text, with zero shown as empty. A successful save
 * clears IsModified and moves on to the home value page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// View model of the house page of the home details editor: the house facts as entered text,
    /// loaded from and written back into the listing cached in Settings. IsModified is set by the
    /// page when the user changes a value.
    /// </summary>
    public class House : BaseViewModel
    {
        /// <summary>
        /// Used only to hand over to the property-search flow when a search is active.
        /// </summary>
        private readonly HomeDetailViewModel _viewModel;
        private string _homeType;
        private string _bedRooms;
        private string _fullBaths;
        private string _finishSquareFeet;
        private string _lotSize;
        private string _hoaDues;
        private string _additionalInformation;
        private string _selectedYearBuilt;
        private string _selectedRemodelYear;

        public ICommand SaveCommand { get; private set; }
        public ICommand NextCommand { get; set; }

        private IHomeDetailsService HomeDetailsService => DependencyService.Get<IHomeDetailsService>();

        public House(HomeDetailViewModel viewModel)
        {
            _viewModel = viewModel;
            // For a current year N, Range(1900, N - 1899) yields 1900 through N. Reversing it puts
            // the newest year first.
            YearBuildList = Enumerable.Range(1900, DateTime.Now.Year - 1899).Reverse().Select(x => x.ToString()).ToList();
            // This is a separate copy, so the two pickers do not share one list instance.
            RemodelYearList = YearBuildList.ToList();
            SaveCommand = new Command(TapOnSaveBtn);
        }

        public bool IsModified { get; set; }
        /// <summary>
        /// These plain properties raise no change notifications, so setting them in code does not
        /// refresh bound views.
        /// </summary>
        public string Address { get; set; }
        public string Apt { get; set; }
        public string City { get; set; }
        public string Zip { get; set; }
        public string SelectedState { get; set; }
        public List<string> YearBuildList { get; }
        public List<string> RemodelYearList { get; }
        public string HomeType { get => _homeType; set => SetProperty(ref _homeType, value); }
        public string BedRooms { get => _bedRooms; set => SetProperty(ref _bedRooms, value); }
        public string FullBaths { get => _fullBaths; set => SetProperty(ref _fullBaths, value); }
        public string FinishSquareFeet { get => _finishSquareFeet; set => SetProperty(ref _finishSquareFeet, value); }
        public string LotSize { get => _lotSize; set => SetProperty(ref _lotSize, value); }
        public string HoaDues { get => _hoaDues; set => SetProperty(ref _hoaDues, value); }
        public string AdditionalInformation { get => _additionalInformation; set => SetProperty(ref _additionalInformation, value); }
        public string SelectedYearBuilt { get => _selectedYearBuilt; set => SetProperty(ref _selectedYearBuilt, value); }
        public string SelectedRemodelYear { get => _selectedRemodelYear; set => SetProperty(ref _selectedRemodelYear, value); }

        /// <summary>
        /// Copies the saved house part of a listing into the entries; zero counts show empty.
        /// </summary>
        public void ConvertToHouse(PropertyListingDetail propertyListingDetail)
        {
            var house = propertyListingDetail?.House;
            // Without a house part the entries keep their current values, and IsModified is left
            // as it was.
            if (house == null)
            {
                return;
            }
            HomeType = house.HomeType;
            BedRooms = ToText(house.BedRooms);
            FullBaths = ToText(house.Baths);
            FinishSquareFeet = ToText(house.FinishedSqFt);
            LotSize = ToText(house.LotSize);
            HoaDues = ToText(house.MonthlyHoaDues);
            AdditionalInformation = house.AdditionalInformation;
            SelectedYearBuilt = house.YearBuilt;
            SelectedRemodelYear = house.RemodelYear;
            // Setting the entries above does not touch IsModified, so the loaded state is marked
            // unchanged here.
            IsModified = false;
        }

        /// <summary>
        /// Writes the entries and the acting user into the cached listing and stores it back; the
        /// price is kept. Non-numeric text counts as 0.
        /// </summary>
        public PropertyListingDetail BindObjects()
        {
            // The listing from Settings is changed in place and returned. If it is null, the next
            // line throws, the catch logs the error, and null is returned, which makes
            // TapOnSaveBtn skip the save.
            PropertyListingDetail updatedPropertyListing = Settings.HomeDetailPropertyListingDetail;
            try
            {
                var house = updatedPropertyListing.House ?? new SaveHouseRequest();
                house.HomeType = HomeType;
                house.BedRooms = ToNumber(BedRooms);
                house.Baths = ToNumber(FullBaths);
                house.FinishedSqFt = ToNumber(FinishSquareFeet);
                house.LotSize = ToNumber(LotSize);
                house.MonthlyHoaDues = ToNumber(HoaDues);
                house.AdditionalInformation = AdditionalInformation;
                house.YearBuilt = SelectedYearBuilt;
                house.RemodelYear = SelectedRemodelYear;
                updatedPropertyListing.House = house;
                updatedPropertyListing.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                updatedPropertyListing.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                updatedPropertyListing.OwnerId = Settings.ActivityByRoleModel.OwnerId;
                updatedPropertyListing.ActivityDate = DateTime.UtcNow;
                // Only for the agent role are the listing's property and listing ids replaced by
                // those of the role model.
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
            return updatedPropertyListing;
        }

        private static string ToText(int value) => value == 0 ? string.Empty : value.ToString();

        /// <summary>
        /// The text goes through Utility.GetDigits and then int.TryParse. Null text, unparsable
        /// text, or a value beyond the int range all give 0.
        /// </summary>
        private static int ToNumber(string text) => int.TryParse(Utility.GetDigits(text ?? ""), out var value) ? value : 0;

        /// <summary>
        /// The guards run in order: no internet stops silently, a logged-out user gets a message,
        /// and an active property search hands over to SearchPropertyMYPropPage. Only after all
        /// three pass is the listing built and saved.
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
                // The second argument is true only when the acting role is agent.
                var saveSuccess = await HomeDetailsService.SaveHomeDetails(saveHomeDetailsRequest, Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT);
                // A non-null reply counts as success. IsModified is then cleared, and the alert is
                // awaited before the home value page is inserted.
                if (saveSuccess != null)
                {
                    IsModified = false;
                    await Application.Current.MainPage.DisplayAlert(LocalizationResources.saveSuccessMsg, "", LocalizationResources.ok);
                    Utility.InsertPageBefore(new HomeValuePage(ParentTab.MyHome), true);
                }
                else
                {
                    // On failure IsModified keeps its value and the page stays open.
                    DisplayAlert(LocalizationResources.FailureMessageDesc);
                }
            }
        }
    }
}
