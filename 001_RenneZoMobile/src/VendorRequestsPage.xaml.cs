/*
 * Shows a vendor's service requests in a list bound to a VendorRequestsViewModel; tapping a row
 * opens that request's detail page for creating quotes, and a row's button asks the view model to
 * delete the request.
 */
using System;
using RenneZo.Mobile.AppResources;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorRequestsPage : CustomPage
    {
        #region Private member
        /// <summary>
        /// Created once in the constructor and also used by Handle_Clicked, so deletes go through
        /// the instance the page is bound to.
        /// </summary>
        VendorRequestsViewModel requestsViewModel;
        #endregion

        #region Constructor
        public VendorRequestsPage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasNavigationBar(this, false);
            // parentTab defaults to ParentTab.None and is handed unchanged to the view model.
            requestsViewModel = new VendorRequestsViewModel(parentTab);
            this.BindingContext = requestsViewModel;
            this.SlideMenu = new SellerSlidingPanel();
        }        
        #endregion

        #region Events
        private void Handle_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if(lstRequests.SelectedItem != null)
            {
                var requestList = e.ItemData as RequestsList;
                // Selection is cleared before navigating, so it does not stay set after the detail
                // page opens.
                lstRequests.SelectedItem = null;
                Application.Current.MainPage.Navigation.PushAsync(new VendorRequestsDetailPage(requestList, LocalizationResources.createQuotes));
            }
        }

        private async void Handle_Clicked(object sender, EventArgs e)
        {
            // The button sits inside a list row, so its BindingContext is that row's RequestsList
            // item.
            var requestList = (sender as Button).BindingContext as RequestsList;
            await requestsViewModel.DeleteVendorServiceRequest(requestList);
        }
        #endregion
    }
}
