/*
 * Shows agent offers in a Syncfusion data grid and tracks which column-header button is selected.
 * The page unlocks rotation while it is visible and locks back to portrait when it leaves. In
 * landscape the header is hidden and the grid freezes its first four columns; in any other
 * orientation the header returns. Tapping a row opens the overview page for that offer. When the
 * view model's filter text changes, the grid's view re-applies the view model's filter.
 */
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Syncfusion.Data;
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentOfferPage : CustomPage
    {
        /// <summary>
        /// Taken from MainContent's binding context and shared by every handler below.
        /// </summary>
        AgentOfferViewModel agentOfferViewModel;
        /// <summary>
        /// Kept in a field so the exact same delegate instance can be detached later; a new lambda
        /// would not match on removal.
        /// </summary>
        EventHandler<OrientationChangedEventArgs> orientationChangedHandler;

        public AgentOfferPage()
        {                
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            this.SlideMenu = new SellerSlidingPanel();
            // Assumes the XAML sets MainContent's BindingContext to an AgentOfferViewModel,
            // because the next line dereferences it.
            agentOfferViewModel = MainContent.BindingContext as AgentOfferViewModel;
            // The view model calls this back whenever its filter text changes.
            agentOfferViewModel.filterTextChanged = OnFilterChanged;
            orientationChangedHandler = delegate (object sender, OrientationChangedEventArgs e)
            {
                var result = e.Orientation.ToString();           
                // Only these two enum names count as landscape; every other orientation value
                // takes the else branch.
                if (result.Equals("Landscape") || result.Equals("LandscapeFlipped"))
                {
                    headerView.IsVisible = false;                   
                    // Freezing the first four columns keeps them in view while wider landscape
                    // rows scroll sideways, and Star sizing shares the width among the columns.
                    dataGrid.FrozenColumnsCount = 4;                    
                    dataGrid.ColumnSizer = ColumnSizer.Star;
                }
                else
                {                   
                    dataGrid.FrozenColumnsCount = 0;                    
                    headerView.IsVisible = true;
                    // LastColumnFill stretches only the final column to use the remaining portrait
                    // width.
                    dataGrid.ColumnSizer = ColumnSizer.LastColumnFill;
                }
            };
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.UnlockOrientation();
            // Removing before adding keeps repeated appearances from attaching the handler twice,
            // since removing an unattached delegate does nothing.
            CrossDeviceOrientation.Current.OrientationChanged -= orientationChangedHandler;
            CrossDeviceOrientation.Current.OrientationChanged += orientationChangedHandler;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= orientationChangedHandler;
            // Locking to portrait on leaving means pages shown after this one open in portrait.
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
        }
        private void Handle_GridTapped(object sender, GridTappedEventArgs e)
        {
            var record = e.RowData as OfferDetailsModel;
            // Taps whose row data is not an offer record are ignored.
            if (record == null)
                return;
            // Passes the offer id, property id, original-offer flag and the fixed role "Buyer".
            // The push is not awaited.
            Application.Current.MainPage.Navigation.PushAsync(new OfferOverViewPage(record.Id,record.PropertyId,record.IsOriginalOffer,"Buyer"));
        }
        private void Handle_Tapped_Offer(object sender, EventArgs e)
        {                       
            var currentScreenDetails = sender as Button;            
            // Order matters: every opacity is zeroed first, then the tapped one is set to 1. For
            // example, tapping Date after Offer turns Offer from 1 to 0 and Date to 1.
            ChangeItemSelection(currentScreenDetails.ClassId, agentOfferViewModel.OfferOpacity);
            agentOfferViewModel.OfferOpacity = 1;
        }
       
        private void Handle_Tapped_Date(object sender, EventArgs e)
        {   
            var currentScreenDetails = sender as Button;               
            ChangeItemSelection(currentScreenDetails.ClassId, agentOfferViewModel.DateOpacity);
            agentOfferViewModel.DateOpacity = 1;
        }
       
        private void Handle_Tapped_Property(object sender, EventArgs e)
        {               
            var currentScreenDetails = sender as Button;            
            ChangeItemSelection(currentScreenDetails.ClassId, agentOfferViewModel.PropertyOpacity);
            agentOfferViewModel.PropertyOpacity = 1;
        }
       
        private void Handle_Tapped_Client(object sender, EventArgs e)
        {                       
            var currentScreenDetails = sender as Button;          
            ChangeItemSelection(currentScreenDetails.ClassId,agentOfferViewModel.ClientOpacity);
            agentOfferViewModel.ClientOpacity = 1;
        }
     
        private void Handle_Tapped_EscrowPeriod(object sender, EventArgs e)
        {                 
            var currentScreenDetails = sender as Button;                    
            ChangeItemSelection(currentScreenDetails.ClassId, agentOfferViewModel.EscrowPeriodOpacity);
            agentOfferViewModel.EscrowPeriodOpacity = 1;
        }
       
        private void Handle_Tapped_DownPayment(object sender, EventArgs e)
        {                   
            var currentScreenDetails = sender as Button;  
            ChangeItemSelection(currentScreenDetails.ClassId,agentOfferViewModel.DownPaymentOpacity);
            agentOfferViewModel.DownPaymentOpacity = 1;
        }
        private void Handle_Tapped_InitialDepositToEscrow(object sender, EventArgs e)
        {            
            var currentScreenDetails = sender as Button;
            ChangeItemSelection(currentScreenDetails.ClassId, agentOfferViewModel.InitialDepositToEscrowOpacity);
            agentOfferViewModel.InitialDepositToEscrowOpacity = 1;
        } 
        private void Handle_Tapped(object sender, EventArgs e)
        {
            
        }
        void OnFilterChanged()
        {
            
            // View can be null before the grid has data, so filtering is skipped until then.
            if (dataGrid.View != null)
            {
                dataGrid.View.Filter = agentOfferViewModel.FilterRecords;                
                // Assigning the predicate alone does not re-filter; RefreshFilter runs it again
                // over the records.
                dataGrid.View.RefreshFilter();
            }
        }

        /// <summary>
        /// Resets all seven header opacities to 0 so that no header shows as selected until the
        /// caller marks its own.
        /// </summary>
        void ChangeItemSelection(string text,float IsVisibleLine)
        {
            agentOfferViewModel.DateOpacity = 0;
            agentOfferViewModel.OfferOpacity = 0;
            agentOfferViewModel.PropertyOpacity = 0;
            agentOfferViewModel.ClientOpacity = 0;
            agentOfferViewModel.EscrowPeriodOpacity = 0;
            agentOfferViewModel.DownPaymentOpacity = 0;
            agentOfferViewModel.InitialDepositToEscrowOpacity = 0;
        }
    }
}
