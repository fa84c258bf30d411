/*
 * Drives a yes-or-no question asking whether the owner wants a home inspection. The constructor
 * sets up two single-choice options with yes checked, and sets up bottom tabs for the given parent
 * tab. On Next, a "no" answer from a logged-in user saves a HomeInspection marked as not ordered,
 * then pops the page on success. A failed save opens a confirmation page instead. A "yes" answer
 * opens vendor selection for home inspectors. Back simply pops the navigation stack.
 */
namespace RenneZo.Mobile
{
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using System.Net.Http;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class HomeInspectionViewModel : BaseViewModel
    {
        #region PrivateProperties

        private string _homeInspectionContent;
        private string _pageTitle;
        private ObservableCollection<BottomTabModel> _tabData;
        /// <summary>
        /// Holds exactly the two options built in the constructor. TapOnNextButton acts on the
        /// first one whose IsSingleChecked is true.
        /// </summary>
        private List<WrappedListItem<PrelistingServiceModel>> _homeInspectionData;
        #endregion

        #region Commands

        public ICommand BackCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        #endregion

        #region PublicProperties

        /// <summary>
        /// Falls back to MockPreListingServices when no implementation is registered with
        /// DependencyService.
        /// </summary>
        private IPreListingServices PreListingServices => DependencyService.Get<IPreListingServices>() ?? new MockPreListingServices();

        #endregion

        #region Constructor
        public HomeInspectionViewModel(ParentTab parentTab = ParentTab.None)
        {
            PageTitle = RenneZo.Mobile.AppResources.LocalizationResources.homeInspection;
            HomeInspectionContent = RenneZo.Mobile.AppResources.LocalizationResources.homeInspectionContent;
            HomeInspectionData = new List<WrappedListItem<PrelistingServiceModel>>();
            // Yes starts checked, so pressing Next without changing anything leads to vendor
            // selection.
            HomeInspectionData.Add(new WrappedListItem<PrelistingServiceModel> { IsSingleChecked = true, Item = new PrelistingServiceModel { ContentLabel = RenneZo.Mobile.AppResources.LocalizationResources.yes, IsLineVisible = true } });
            HomeInspectionData.Add(new WrappedListItem<PrelistingServiceModel> { IsSingleChecked = false, Item = new PrelistingServiceModel { ContentLabel = RenneZo.Mobile.AppResources.LocalizationResources.no, IsLineVisible = false } });

            BackCommand = new Command(TapOnBackButton);
            NextCommand = new Command(TapOnNextButton);

            // Bottom tab entries depend on the parentTab passed in, which defaults to
            // ParentTab.None.
            TabData = BottomTabNavigation.GetSubTabData(parentTab);
        }
        #endregion

        #region GetterSetter  

        public List<WrappedListItem<PrelistingServiceModel>> HomeInspectionData
        {
            get
            {
                return _homeInspectionData;
            }

            set
            {
                SetProperty(ref _homeInspectionData, value);
            }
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

        public string HomeInspectionContent
        {
            get
            {
                return _homeInspectionContent;
            }

            set
            {
                _homeInspectionContent = value;
                OnPropertyChanged(nameof(HomeInspectionContent));
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set { _tabData = value; OnPropertyChanged(nameof(TabData)); }
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Sends the user down one of two paths based on the checked option. Options are matched by
        /// comparing their localized label text. The labels set in the constructor must therefore
        /// equal the resource strings compared below. If nothing is checked, neither branch runs.
        /// </summary>
        private async void TapOnNextButton(object obj)
        {
            if (!Utility.IsInternetAvailable())
            {
                return;
            }

            var selectedItem = HomeInspectionData.FirstOrDefault(x => x.IsSingleChecked);

            // Stays false because the save path below runs only for the "no" answer.
            var isOrdered = false;

            if (selectedItem != null && selectedItem.Item.ContentLabel.Equals(RenneZo.Mobile.AppResources.LocalizationResources.no))
            {
                // Login is checked only before saving. The "yes" path opens the vendor page
                // without it.
                if (!Settings.IsLoggedIn)
                {
                    Utility.NonRenneZoUserMsg();
                    return;
                }

                var saveDRequest = new HomeInspection();
                saveDRequest.IsOrdered = isOrdered;
                saveDRequest.OwnerId = Settings.ActivityByRoleModel.OwnerId;
                saveDRequest.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                saveDRequest.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                saveDRequest.ActivityDate = System.DateTime.UtcNow;
                // Agents take property and listing ids from their role model. Other users take
                // them from Configuration. In both cases the partition key is the property id.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
                {
                    saveDRequest.PropertyId = Settings.ActivityByRoleModel.PropertyId;
                    saveDRequest.ListingId = Settings.ActivityByRoleModel.ListingId;
                    saveDRequest.PartitionKey = Settings.ActivityByRoleModel.PropertyId;
                }
                else
                {
                    saveDRequest.PropertyId = Configuration.PropertyId;
                    saveDRequest.ListingId = Configuration.ListingId;
                    saveDRequest.PartitionKey = Configuration.PropertyId;
                }
                // An empty vendor list is sent because no inspector is chosen when the answer is
                // "no".
                saveDRequest.SelectedVendorIds = new List<string>();

                var response = await PreListingServices.SaveHomeInspection(saveDRequest);
                // The service reports success as a bool. Success returns to the previous page, and
                // failure pushes a confirmation page with the localized failure texts.
                if (response)
                {
                    Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                {
                    Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(RenneZo.Mobile.AppResources.LocalizationResources.FailureMessage, RenneZo.Mobile.AppResources.LocalizationResources.FailureMessageDesc, false, false, null, false, this));
                }
            }
            else if (selectedItem != null && selectedItem.Item.ContentLabel.Equals(RenneZo.Mobile.AppResources.LocalizationResources.yes))
            {
                // The request names the "Home Inspector" vendor type and marks the sell flow, and
                // this view model is passed on to the vendor page.
                Application.Current.MainPage.Navigation.PushAsync(new VendorRenneZoPage(new HomeServiceRequest { Type = "Home Inspector", FromPage = "sell" }, this));
            }
        }

        /// <summary>
        /// Pops the current page without saving anything.
        /// </summary>
        private void TapOnBackButton(object obj)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }
        #endregion
    }
}
