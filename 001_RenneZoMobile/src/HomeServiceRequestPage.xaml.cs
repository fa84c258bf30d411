/*
 * Builds the page where a user picks a home, real estate, finance, closing or moving service,
 * backed by a view model created from the constructor arguments. The constructor binds the page to
 * that view model, pushes each picker choice into it, and picks the bottom bar tab and heading
 * from the service subtype. On each appearance the role setting is adjusted, the theme is
 * reapplied and any exception is logged.
 */
using RenneZo.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeServiceRequestPage : CustomPage
    {
        /// <summary>
        /// Shared by the constructor and the picker handler, so picker choices land in the same
        /// object the XAML bindings read.
        /// </summary>
        HomeServiceRequestViewModel serviceRequestViewModel;
        public HomeServiceRequestPage(HomeServiceType serviceType, ParentTab parentTab = ParentTab.None, ServiceType serviceSubType = ServiceType.Services, string fromPage = "findpro")
        {
            InitializeComponent();
            // Empty back title and hidden navigation bar leave the page's own layout as the only
            // chrome.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            serviceRequestViewModel = new HomeServiceRequestViewModel(serviceType, parentTab, serviceSubType, fromPage );
            BindingContext = serviceRequestViewModel;
            SlideMenu = new SellerSlidingPanel();
            // The selected item is cast with as, so a non-string item sets SelectedService to null
            // instead of throwing.
            serviceTypePicker.Completed += (sender, e) =>
            {
                var picker = sender as BindablePicker;
                serviceRequestViewModel.SelectedService = picker.SelectedItem as string;
            };

            // Maps the subtype to a bottom tab index and heading: Services 0, RealEstate 1,
            // Finance 2, Closing 4, Moving 5; any other subtype leaves both at their defaults.
            if(serviceSubType == ServiceType.Services)
            {
                bottomView.SelectedPosition = 0;
                serviceRequestViewModel.TypeTitle = AppResources.LocalizationResources.selectHomeService;
            }
            else if (serviceSubType == ServiceType.RealEstate)
            {
                bottomView.SelectedPosition = 1;
                serviceRequestViewModel.TypeTitle = AppResources.LocalizationResources.selectRealEstateService;
            }
            else if (serviceSubType == ServiceType.Finance)
            {
                bottomView.SelectedPosition = 2;
                serviceRequestViewModel.TypeTitle = AppResources.LocalizationResources.selectFinancialService;
            }
            else if (serviceSubType == ServiceType.Closing)
            {
                if(Settings.SelectedRole == Roles.BUYER)
                    bottomView.SelectedPosition = 4;
                else
                    bottomView.SelectedPosition = 4;
                serviceRequestViewModel.TypeTitle = AppResources.LocalizationResources.selectclosingService;
            }
            else if (serviceSubType == ServiceType.Moving)
            {
                if (Settings.SelectedRole == Roles.BUYER)
                    bottomView.SelectedPosition = 5;
                else
                    bottomView.SelectedPosition = 5;
                serviceRequestViewModel.TypeTitle = AppResources.LocalizationResources.selectmovingService;
            }
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Switching to seller on every appearance (an agent keeps the agent role), before
                // re-applying the theme, lets the theme resources follow the seller role.
                if (Settings.SelectedRole != Roles.AGENT)
                    Settings.SelectedRole = Roles.SELLER;
                App.SetAppThemeResourse();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the page still shows even if theme
                // setup fails.
                ex.LogException();
            }
        }
    }
}
