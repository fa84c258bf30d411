/*
 * Shows a pricing list bound to PricingViewModel with a seller sliding menu; tapping a group's
 * button collapses every other group and toggles the tapped one.
 */
using SlideOverKit;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PricingPage : CustomPage
    {
        private PricingViewModel pricingViewModel;

        public PricingPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            pricingViewModel = new PricingViewModel();
            BindingContext = pricingViewModel;

            SlideMenu = new SellerSlidingPanel();

            // Setting SelectedItem to null raises ItemSelected again; the null check makes that
            // second call do nothing, so rows never stay highlighted.
            lstPricing.ItemSelected += (sender, e) =>
            {
                if (lstPricing.SelectedItem != null)
                {
                    lstPricing.SelectedItem = null;
                }
            };
        }

        private void Handle_Tapped(object sender, EventArgs e)
        {
            ObservableCollection<PricingGroupModel> currentList = pricingViewModel.ExpandModelList;
            ObservableCollection<PricingGroupModel> fullList = pricingViewModel.AllExpandModelList;

            // The index comes from the displayed list but is applied to the full list; if the
            // group isn't found it is -1, so every group collapses and none toggles.
            int currentIndex = currentList.IndexOf((sender as Button).CommandParameter as PricingGroupModel);

            for (int i = 0; i < fullList.Count; i++)
            {
                if (i != currentIndex)
                {
                    fullList[i].Expandable = false;
                }
            }

            if (currentIndex != -1)
            {
                fullList[currentIndex].Expandable = !fullList[currentIndex].Expandable;
            }

            // Only the full list's flags changed, so the view model must rebuild the displayed
            // list.
            pricingViewModel.UpdateExpandList();
        }
    }
}
