/*
 * Shows offers in a Syncfusion data grid whose OfferViewModel comes from MainContent's binding
 * context, and drives sorting, filtering and orientation from that view model. The constructor
 * wires an orientation handler, a filter callback and the bottom tab. OnAppearing subscribes that
 * handler and reloads offers; OnDisappearing removes it and locks to portrait. The column buttons
 * call ChangeItemSelection to clear every indicator and toggle the sort on the button's ClassId
 * column, then light their own indicator. Tapping a row opens that offer's overview page.
 */
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.Data;
using RenneZo.Models;
using SlideOverKit;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferPage : CustomPage
    {
        /// <summary>
        /// Read from MainContent's binding context with an "as" cast and used without a null check,
        /// so that context must be an OfferViewModel before the constructor runs.
        /// </summary>
        private OfferViewModel offerViewModel;
        /// <summary>
        /// Kept in a field so OnDisappearing can remove the same delegate instance that OnAppearing
        /// added; a new lambda would not match and could not be unsubscribed.
        /// </summary>
        private EventHandler<OrientationChangedEventArgs> orientationChangedHandler;

        public OfferPage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            SlideMenu = new SellerSlidingPanel();

            dataGrid.AllowSorting = true;
            offerViewModel = MainContent.BindingContext as OfferViewModel;
            offerViewModel.IsVisibleInitialDeposite = false;
            // Compares the orientation's name, so both "Landscape" and "LandscapeFlipped" hide the
            // header and freeze the first four columns for horizontal scrolling; any other value
            // shows the header and unfreezes all columns.
            orientationChangedHandler = (sender, e) =>
            {
                var response = e.Orientation.ToString();
                if (response.Equals("Landscape") || response.Equals("LandscapeFlipped"))
                {
                    headerView.IsVisible = false;
                    dataGrid.FrozenColumnsCount = 4;
                }
                else
                {
                    dataGrid.FrozenColumnsCount = 0;
                    headerView.IsVisible = true;
                }
            };


            // The view model invokes this callback whenever its filter text changes, which
            // reapplies the grid filter.
            offerViewModel.filterTextChanged = OnFilterChanged;
            offerViewModel.SetBottomTab(parentTab);

            // Agents get bottom tab position 2 and every other role gets position 3.
            if (Settings.SelectedRole == Roles.AGENT)
            {
                bottomTab.SelectedPosition = 2;
            }
            else
            {
                bottomTab.SelectedPosition = 3;
            }
        }

        void Handle_GridTapped(object sender, Syncfusion.SfDataGrid.XForms.GridTappedEventArgs e)
        {
            var data = e.RowData as OfferDetailsModel;
            if (data == null)
                return;

            // Passes the row's offer and property ids with the "SELLER" role string; the push is
            // not awaited.
            Application.Current.MainPage.Navigation.PushAsync(new OfferOverViewPage(data.Id, data.PropertyId, data.IsOriginalOffer, "SELLER"));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CrossDeviceOrientation.Current.UnlockOrientation();
            // Removing before adding keeps exactly one subscription when the page appears more
            // than once, so the handler never runs twice per orientation change.
            CrossDeviceOrientation.Current.OrientationChanged -= orientationChangedHandler;
            CrossDeviceOrientation.Current.OrientationChanged += orientationChangedHandler;
            // Reloads offer details on every appearance, not just the first.
            offerViewModel?.GetOfferDetail();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= orientationChangedHandler;
            // Restores portrait for whatever page comes next, since OnAppearing unlocked rotation.
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            Settings.DeeplinkActivityByRoleModel = null;
        }

        void Handle_Tapped_Agent(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, offerViewModel.AgentOpacity);
            // Set after ChangeItemSelection has zeroed every indicator, so only this column's
            // indicator stays visible.
            offerViewModel.AgentOpacity = 1;

        }
        void Handle_Tapped_Date(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, offerViewModel.DateOpacity);
            offerViewModel.DateOpacity = 1;
        }

        void Handle_Tapped_PurchasePrice(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, offerViewModel.PurchasePriceOpacity);
            offerViewModel.PurchasePriceOpacity = 1;
        }

        void Handle_Tapped_Closing(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, offerViewModel.ClosingOpacity);
            offerViewModel.ClosingOpacity = 1;
        }
        void Handle_Tapped_Down(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, offerViewModel.DownOpacity);
            offerViewModel.DownOpacity = 1;
        }

        void Handle_Tapped_PreApprovedLetter(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, offerViewModel.PreApprovedOpacity);
            offerViewModel.PreApprovedOpacity = 1;
        }
        void Handle_Tapped_BuyersLetter(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, offerViewModel.BuyerOpacity);
            offerViewModel.BuyerOpacity = 1;
        }
        void Handle_Tapped_InitialDeposite(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, offerViewModel.InitialDepositeOpacity);
            offerViewModel.InitialDepositeOpacity = 1;
        }

        /// <summary>
        /// Zeroes every indicator, then replaces the grid sort with one description for the column
        /// named by text, flipping its direction on each tap.
        /// </summary>
        private void ChangeItemSelection(String text, float IsVisibleLine)
        {
            offerViewModel.DateOpacity = 0; offerViewModel.DownOpacity = 0; offerViewModel.AgentOpacity = 0;
            offerViewModel.PurchasePriceOpacity = 0; offerViewModel.BuyerOpacity = 0; offerViewModel.ClosingOpacity = 0; offerViewModel.PreApprovedOpacity = 0;
            offerViewModel.InitialDepositeOpacity = 0;

            // Default for a column not yet sorted, so taps go Descending, then Ascending, then
            // Descending again; an existing Ascending sort on this column flips to Descending and
            // any other direction flips to Ascending.
            ListSortDirection direction = ListSortDirection.Descending;
            foreach (var item in dataGrid.SortColumnDescriptions)
            {
                if (item.ColumnName.Equals(text))
                {
                    if (item.SortDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                        break;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                        break;
                    }
                }
            }

            // Clears the collection before adding, so each tap replaces what is already in
            // SortColumnDescriptions.
            dataGrid.SortColumnDescriptions.Clear();
            // After the clear, the grid is sorted by this one column only.
            dataGrid.SortColumnDescriptions.Add(new SortColumnDescription(
                                   ) { ColumnName = text, SortDirection = direction });

        }

        void Handle_Tapped(object sender, EventArgs e)
        {
        }

        private void OnFilterChanged()
        {
            // When the grid has no view yet, the filter change is ignored until the next time the
            // filter text changes.
            if (dataGrid.View != null)
            {
                dataGrid.View.Filter = offerViewModel.FilterRecords;
                // Assigning the predicate alone does not re-evaluate rows; RefreshFilter applies
                // it to the current records.
                dataGrid.View.RefreshFilter();
            }
        }
    }
}
