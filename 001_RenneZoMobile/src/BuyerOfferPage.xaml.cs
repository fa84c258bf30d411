/*
 * Shows a buyer's offers in a Syncfusion data grid, with header buttons whose marker opacity shows
 * which one was last tapped. The constructor takes the view model from MainContent's binding
 * context, gives it the OnFilterChanged callback and picks the bottom tab from the selected role.
 * OnAppearing then locks the screen to portrait and asks the view model to load offers. Each
 * header tap clears all six marker opacities through ChangeItemSelection and then sets only the
 * tapped one to 1, while a grid row tap opens an offer overview page for that row.
 */
using System;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using RenneZo.Models;
namespace RenneZo.Mobile
{    
    public partial class BuyerOfferPage  : CustomPage
    {   
        #region Fields

        /// <summary>
        /// Set in the constructor from MainContent's BindingContext; every handler except
        /// OnAppearing uses it without a null check.
        /// </summary>
        BuyerOfferViewModel buyerOfferViewModel;

        #endregion
       
        #region Constructor   

        public BuyerOfferPage (ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent ();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            this.SlideMenu = new SellerSlidingPanel();
            
            // The as-cast gives null if the XAML binding context is another type, and the next
            // line would then throw.
            buyerOfferViewModel = MainContent.BindingContext as BuyerOfferViewModel;
            // The view model calls this delegate when the filter text changes, so the page can
            // reapply its filter to the grid.
            buyerOfferViewModel.filterTextChanged = new BuyerOfferViewModel.FilterChanged(OnFilterChanged);
            buyerOfferViewModel.SetBottomTab(parentTab);
            // Agents working in a buyer sub-role get position 2; every other case, including a
            // null ActivityByRoleModel, gets position 3.
            if (Settings.SelectedRole == Roles.AGENT
                    && Settings.ActivityByRoleModel?.SubAgentActivityByRole == Roles.BUYER)
            {
                // To set the agent own offer tab selected
                bottomTab.SelectedPosition = 2;
            }
            else
            {
                // To set the buyer offer tab selected
                bottomTab.SelectedPosition = 3;
            }
        }

        #endregion
        
        #region Events

        /// <summary>
       /// Calls when the page appears.
       /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            // Runs on every appearance, so offers are fetched again when the user comes back from
            // the overview page.
            buyerOfferViewModel?.GetOfferDetail();
        }

        private void Handle_GridTapped(object sender, GridTappedEventArgs e)
        {
            // If RowData is not an OfferDetailsModel, item is null and reading item.Id throws.
            OfferDetailsModel item = e.RowData as OfferDetailsModel;
            Application.Current.MainPage.Navigation.PushAsync(new OfferOverViewPage(item.Id, item.PropertyId, item.IsOriginalOffer, "Buyer"));
        }
        private void Handle_Tapped_Offer(object sender, EventArgs e)
        {
            Button s = sender as Button;
            // The tapped button's current opacity is passed in but ChangeItemSelection never reads
            // it; it zeroes all markers, and the next line then shows only this one.
            ChangeItemSelection(s.ClassId, buyerOfferViewModel.OfferOpacity);
            buyerOfferViewModel.OfferOpacity = 1;
        }
        private void Handle_Tapped_Date(object sender, EventArgs e)
        {
            Button s = sender as Button;
            ChangeItemSelection(s.ClassId, buyerOfferViewModel.DateOpacity);
            buyerOfferViewModel.DateOpacity = 1;
        }
        private void Handle_Tapped_Property(object sender, EventArgs e)
        {
            Button s = sender as Button;
            ChangeItemSelection(s.ClassId, buyerOfferViewModel.PropertyOpacity);
            buyerOfferViewModel.PropertyOpacity = 1;
        }
        private void Handle_Tapped_Closing(object sender, EventArgs e)
        {
            Button s = sender as Button;
            ChangeItemSelection(s.ClassId, buyerOfferViewModel.ClosingOpacity);
            buyerOfferViewModel.ClosingOpacity = 1;
        }
        private void Handle_Tapped_Down(object sender, EventArgs e)
        {
            Button s = sender as Button;
            ChangeItemSelection(s.ClassId, buyerOfferViewModel.DownOpacity);
            buyerOfferViewModel.DownOpacity = 1;
        }
        private void Handle_Tapped_InitialDeposite(object sender, EventArgs e)
        {
            Button s = sender as Button;
            ChangeItemSelection(s.ClassId, buyerOfferViewModel.InitialDepositeOpacity);
            buyerOfferViewModel.InitialDepositeOpacity = 1;
        }
        private void Handle_Tapped(object sender, EventArgs e)
        {
        }
        private void OnFilterChanged()
        {
            // View stays null until the grid has data to show; in that case the filter is skipped
            // and is not applied later by this method.
            if (dataGrid.View != null)
            {
                (dataGrid.View as Syncfusion.Data.ICollectionView).Filter = buyerOfferViewModel.FilterRecords;
                dataGrid.View.RefreshFilter(false);
            }
        }

        /// <summary>
        /// Neither parameter is used; the method only resets the six marker opacities to 0, so the
        /// caller must set its own marker afterwards.
        /// </summary>
        private void ChangeItemSelection(string text, float IsVisibleLine)
        {
            buyerOfferViewModel.DateOpacity = 0;
            buyerOfferViewModel.OfferOpacity = 0;
            buyerOfferViewModel.PropertyOpacity = 0;
            buyerOfferViewModel.DownOpacity = 0;
            buyerOfferViewModel.ClosingOpacity = 0;
            buyerOfferViewModel.InitialDepositeOpacity = 0;
        }
        #endregion
    }
}
