/*
 * Backs a yes/no page where the user chooses whether to order a lockbox. The constructor builds
 * the two options with "yes" preselected, wires the back and next commands, and loads the bottom
 * tab data. When Next is tapped, the code checks connectivity and login, then reads the checked
 * option. If a lockbox is ordered, it also requires agent payment. It then builds a LockBox
 * request and saves it through the prelisting service. Last, it either pops the page (for "no") or
 * pushes a success or failure confirmation page (for "yes").
 */
using RenneZo.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class LockBoxViewModel : BaseViewModel
    {
        #region Private Properties
        private List<WrappedListItem<PrelistingServiceModel>> _lockboxData;
        private string _lockboxContent;
        private string _pageTitle;
        private ObservableCollection<BottomTabModel> _tabData;
        #endregion
        public ICommand BackCommand { private set; get; }
        public ICommand NextCommand { private set; get; }
        #region Service Dependency
        private IPreListingServices PreListingServices
        {
            // The service is resolved again on every access, and MockPreListingServices is used
            // when DependencyService has no registration, so the save call always has an object to
            // call.
            get { return Xamarin.Forms.DependencyService.Get<IPreListingServices>() ?? new MockPreListingServices(); }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// parentTab defaults to None and is only forwarded to BottomTabNavigation.GetSubTabData to
        /// pick the tab set.
        /// </summary>
        public LockBoxViewModel(ParentTab parentTab = ParentTab.None)
        {
            PageTitle = AppResources.LocalizationResources.lockBox;
            LockBoxContent = AppResources.LocalizationResources.lockboxContent;
            LockBoxData = new List<WrappedListItem<PrelistingServiceModel>>();
            // The "yes" entry is added first and starts checked, so a user who taps Next without
            // touching the list orders a lockbox; only this entry has IsLineVisible set.
            LockBoxData.Add(new WrappedListItem<PrelistingServiceModel>
            {
                IsSingleChecked = true,
                Item = new PrelistingServiceModel()
                {
                    ContentLabel = AppResources.LocalizationResources.yes,
                    IsLineVisible = true,

                }
            });
            LockBoxData.Add(new WrappedListItem<PrelistingServiceModel>
            {
                IsSingleChecked = false,
                Item = new PrelistingServiceModel()
                {
                    ContentLabel = AppResources.LocalizationResources.no,
                    IsLineVisible = false
                }
            });
            BackCommand = new Command(TapOnBackButton);
            NextCommand = new Command(TapOnNextButton);
            //Get Bottom Tab data based on the passed Tab name
            TabData = BottomTabNavigation.GetSubTabData(parentTab);
        }
        #endregion
        #region Public Binding Property
        public List<WrappedListItem<PrelistingServiceModel>> LockBoxData
        {
            get { return _lockboxData; }
            set
            {
                SetProperty(ref _lockboxData, value);
            }
        }
        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }
        public string LockBoxContent
        {
            get { return _lockboxContent; }
            set
            {
                _lockboxContent = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region Command Functions
        /// <summary>
        /// Every early return (no internet, not logged in, payment still due) leaves the page in
        /// place without saving anything.
        /// </summary>
        private async void TapOnNextButton(object obj)
        {
            if (!Utility.IsInternetAvailable())
                return;
            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }
            // The first checked entry wins if several are checked; if none is checked, option is
            // null and the choice is treated as "no". The decision compares the label text with
            // the localized "yes" string, so it depends on ContentLabel matching that resource
            // exactly.
            var option = LockBoxData.FirstOrDefault(x => x.IsSingleChecked == true);
            var isOrderSelected = false;
            if (option != null && option.Item.ContentLabel.Equals(AppResources.LocalizationResources.yes))
            {
                isOrderSelected = true;
            }
            // Payment is checked only when ordering; an agent who has not paid is sent to the
            // payment web page and the method returns before any request is built.
            if (isOrderSelected && !await Utility.IsAgentPaymentDone())
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById,
               Settings.ActivityByRoleModel.PropertyId,
               Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }

            var lockboxRequest = new LockBox();
            lockboxRequest.IsOrdered = isOrderSelected;
            // OrderDate is stored as the string form of the current UTC time, while ActivityDate
            // below keeps the DateTime value.
            lockboxRequest.OrderDate = DateTime.UtcNow.ToString();
            lockboxRequest.PropertyId = Configuration.PropertyId;
            lockboxRequest.ListingId = Configuration.ListingId;
            lockboxRequest.OwnerId = Settings.ActivityByRoleModel.OwnerId;
            lockboxRequest.ActivityById = Settings.ActivityByRoleModel.ActivityById;
            lockboxRequest.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
            lockboxRequest.ActivityDate = DateTime.UtcNow;
            // This branch sets the final ids: agents send the property and listing ids held in
            // ActivityByRoleModel, all other roles send the Configuration ids, replacing the
            // values assigned just above.
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                lockboxRequest.PropertyId = Settings.ActivityByRoleModel.PropertyId;
                lockboxRequest.ListingId = Settings.ActivityByRoleModel.ListingId;
            }
            else
            {
                lockboxRequest.PropertyId = Configuration.PropertyId;
                lockboxRequest.ListingId = Configuration.ListingId;
            }
            // The request is saved for both choices; the boolean result only affects navigation
            // when "yes" was chosen.
            var isPreListingSaved = await PreListingServices.SaveLockbox(lockboxRequest);
            var confirmationMessage = isOrderSelected ? AppResources.LocalizationResources.lockboxYesConfirmMsg : AppResources.LocalizationResources.lockboxNoConfirmMsg;
            var confirmationTitle = isOrderSelected ? String.Format(AppResources.LocalizationResources.signageYesConfirmDesc, Settings.UserAddress) : AppResources.LocalizationResources.lockboxNoConfirmDesc;
            // Choosing "no" simply returns to the previous page, whether or not the save
            // succeeded; for "yes" the confirmation page gets this view model, with the title text
            // formatted from Settings.UserAddress.
            if (!isOrderSelected)
                Application.Current.MainPage.Navigation.PopAsync();
            else if (isPreListingSaved)
                Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(confirmationMessage, confirmationTitle, true, false, null, false, this));
            else
                Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(AppResources.LocalizationResources.FailureMessage, AppResources.LocalizationResources.FailureMessageDesc, false, false, null, false, this));
        }
        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set { _tabData = value; OnPropertyChanged(); }
        }
        private void TapOnBackButton(object obj)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }
        #endregion
    }
}
