/*
 * Lets the user toggle services in a list bound to a view model, then, on a click, passes the
 * names of the ticked items to SelectedData subscribers and leaves the page. Each time the page
 * appears it asks the view model to bind its data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class ServiceProvidedItemPage : CustomPage
    {
        private ServiceProvidedItemViewModel viewModel;
        public ServiceProvidedItemPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new ServiceProvidedItemViewModel();
            BindingContext = viewModel;
            SlideMenu = new SellerSlidingPanel();
        }
        public event Action<List<string>> SelectedData;
        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (serviceList.SelectedItem != null)
            {
                var data = e.Item as ListItemDetail;
                data.IsSelected = !data.IsSelected;
                // Clearing the selection after toggling lets the same row be tapped again to flip
                // IsSelected back.
                serviceList.SelectedItem = null;
            }

        }
        void Handle_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (viewModel.ServiceData != null && viewModel.ServiceData.Count > 0)
                {
                    // Only ticked items give their ItemName: three items with two ticked yield two
                    // names. A null or empty ServiceData raises no event.
                    var selectedData = viewModel.ServiceData.Where(i => i.IsSelected).Select(i => i.ItemName).ToList();
                    SelectedData?.Invoke(selectedData);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            // The page is popped whether or not the event fired or an exception was logged.
            Application.Current.MainPage.Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel?.BindData();
        }

    }
}
