/*
 * Asks the user whether to order signage for a listing and saves that choice through the
 * pre-listing service. The constructor builds a two-option list with "yes" checked first.
 * TapOnNextButton reads which option is checked and checks internet and login, plus agent payment
 * when the answer is "yes". It then builds a Signage record from Configuration and
 * Settings.ActivityByRoleModel and saves it. After saving, "no" returns to the previous page while
 * "yes" opens a confirmation or failure page; BackCommand only pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using System.Collections.ObjectModel;

namespace RenneZo.Mobile
{
    public class SignageViewModel : BaseViewModel
    {
        private List<WrappedListItem<PrelistingServiceModel>> _signageData;
        private string _signageContent;
        private string _pageTitle;
        private ObservableCollection<BottomTabModel> _tabData;
        /// <summary>
        /// Resolved on every access; when no implementation is registered with DependencyService
        /// the mock service is used instead.
        /// </summary>
        private IPreListingServices PreListingServices => DependencyService.Get<IPreListingServices>() ?? new MockPreListingServices();
        public ICommand BackCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        public SignageViewModel(ParentTab parentTab = ParentTab.None)
        {
            PageTitle = LocalizationResources.signage;
            SignageContent = LocalizationResources.signageContent;
            // The two options form a single-choice list; the first, "yes", starts checked and is
            // the only one whose separator line is visible.
            SignageData = new List<WrappedListItem<PrelistingServiceModel>>()
            {
                new WrappedListItem<PrelistingServiceModel>()
                {
                    IsSingleChecked = true, Item = new PrelistingServiceModel()
                    {
                        ContentLabel = LocalizationResources.yes,
                        IsLineVisible = true
                    }
                },
                new WrappedListItem<PrelistingServiceModel>()
                {
                    IsSingleChecked = false,
                    Item = new PrelistingServiceModel()
                    {
                        ContentLabel = LocalizationResources.no,
                        IsLineVisible = false
                    }
                },
            };
            BackCommand = new Command((obj) => { TapOnBackButton(obj); });
            NextCommand = new Command((obj) => { TapOnNextButton(obj); });
            TabData = BottomTabNavigation.GetSubTabData(parentTab);
        }

        #region Getters and Setters
        public List<WrappedListItem<PrelistingServiceModel>> SignageData
        {
            get => _signageData;
            set => SetProperty(ref _signageData, value);
        }

        public string PageTitle
        {
            get => _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }

        public string SignageContent
        {
            get => _signageContent;
            set
            {
                _signageContent = value;
                OnPropertyChanged(nameof(SignageContent));
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get => _tabData;
            set
            {
                _tabData = value;
                OnPropertyChanged(nameof(TabData));
            }
        }
        #endregion

        /// <summary>
        /// async void command handler: nothing happens when there is no internet connection, and
        /// exceptions are not caught here.
        /// </summary>
        private async void TapOnNextButton(object obj)
        {
            if (Utility.IsInternetAvailable())
            {
                if (!Settings.IsLoggedIn)
                {
                    Utility.NonRenneZoUserMsg();
                    return;
                }
                // The choice is matched by comparing the checked item's label with the localized
                // "yes" text; with no checked item the order counts as not selected.
                var orderSelected = SignageData.FirstOrDefault(x => x.IsSingleChecked == true);
                bool isOrderSelected = false;
                if (orderSelected != null && orderSelected.Item.ContentLabel.Equals(LocalizationResources.yes))
                {
                    isOrderSelected = true;
                }

                // Ordering needs the agent payment to be done first; otherwise the payment web
                // page opens with the role model's ids and nothing is saved.
                if (isOrderSelected && !await Utility.IsAgentPaymentDone())
                {
                    Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, Settings.ActivityByRoleModel.PropertyId, 
                                               Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                    return;
                }

                Signage signage = new Signage();
                signage.IsOrdered = isOrderSelected;
                // OrderDate is the current UTC time as a string in the current culture's format,
                // while ActivityDate keeps it as a DateTime.
                signage.OrderDate = DateTime.UtcNow.ToString();
                signage.PropertyId = Configuration.PropertyId;
                signage.ListingId = Configuration.ListingId;
                signage.OwnerId = Settings.ActivityByRoleModel.OwnerId;
                signage.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                signage.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                signage.ActivityDate = DateTime.UtcNow;

                // Agents save against the property and listing in their role model; everyone else
                // keeps the Configuration ids assigned above.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                {
                    signage.PropertyId = Settings.ActivityByRoleModel.PropertyId;
                    signage.ListingId = Settings.ActivityByRoleModel.ListingId;
                }
                else
                {
                    signage.PropertyId = Configuration.PropertyId;
                    signage.ListingId = Configuration.ListingId;
                }

                var result = await PreListingServices.SaveSignage(signage);

                // Declining returns to the previous page whatever the save result, and the
                // navigation call is not awaited.
                if (!isOrderSelected)
                {
                    Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                {
                    if (result)
                    {
                        // In this branch isOrderSelected is true, so the "yes" message and the
                        // description formatted with Settings.UserAddress are the ones used.
                        var confirmMsg = isOrderSelected == true ? LocalizationResources.signageYesConfirmMsg : LocalizationResources.signageNoConfirmMsg;
                        var confirmDesc = isOrderSelected == true ? string.Format(LocalizationResources.signageYesConfirmDesc, Settings.UserAddress) : LocalizationResources.signageNoConfirmDesc;
                        // The view model itself is handed to the confirmation page.
                        Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(confirmMsg, confirmDesc, true, false, null, false, this));
                    }
                    else
                    {
                        Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false, false, null, false, this));
                    }
                }
            }
        }

        private void TapOnBackButton(object obj)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
