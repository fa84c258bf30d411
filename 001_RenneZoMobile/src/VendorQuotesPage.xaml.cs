/*
 * Shows vendor quotes in a sortable, filterable data grid on a portrait-locked page with a
 * slide-out menu and no navigation bar. Three header buttons pass their ClassId to
 * ChangeItemSelection as a column name. That method replaces the grid's sort with a single sort on
 * that column and flips its direction. The view model calls back into OnFilterChanged through a
 * delegate to apply its filter again. Tapping a row opens a detail page for that row.
 */
using RenneZo.Mobile.AppResources;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using SlideOverKit;
using Syncfusion.Data;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Vendor Quotes Page.
    /// </summary>
    public partial class VendorQuotesPage : CustomPage
    {
        VendorQuotesViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:RenneZo.Mobile.VendorQuotesPage"/> class.
        /// </summary>
        public VendorQuotesPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The view model comes from the binding context set on MainContent in markup. If that
            // context is not a VendorQuotesViewModel, the cast gives null and the next use of
            // viewModel throws.
            viewModel = MainContent.BindingContext as VendorQuotesViewModel;
            this.SlideMenu = new SellerSlidingPanel();
            dataGrid.AllowSorting = true;
            // Lets the view model make the grid filter again whenever its filter text changes.
            viewModel.filterTextChanged = OnFilterChanged;
        }

        /// <summary>
        /// Subscribes the page events.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
        }

        void Handle_Tapped_Vendor(object sender, System.EventArgs e)
        {
            var value = sender as Button;
            ChangeItemSelection(value.ClassId, viewModel.VendorOpacity);
            // ChangeItemSelection has just set all three opacities to 0, so only the tapped
            // header's indicator ends up visible.
            viewModel.VendorOpacity = 1f;
        }

        void Handle_Tapped(object sender, System.EventArgs e)
        {
        }

        void Handle_Tapped_status(object sender, System.EventArgs e)
        {
            var value = sender as Button;
            ChangeItemSelection(value.ClassId, viewModel.StatusOpacity);
            viewModel.StatusOpacity = 1f;
        }

        void Handle_Tapped_Amount(object sender, System.EventArgs e)
        {
            var value = sender as Button;
            ChangeItemSelection(value.ClassId, viewModel.AmountOpacity);
            viewModel.AmountOpacity = 1f;
        }

        void Handle_GridTapped(object sender, GridTappedEventArgs e)
        {
            RequestsList selected = e.RowData as RequestsList;
            if (selected == null)
                return;
            // The detail page receives these copied fields alongside the original Id and UserRole.
            selected.QuoteId = selected.Id;
            selected.ClientRole = selected.UserRole;
            Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new VendorRequestsDetailPage(selected, LocalizationResources.createInvoice));
        }

        /// <summary>
        /// Changes the column sorting.
        /// </summary>
        /// <param name="text"></param>
        public void ChangeItemSelection(string text, float IsVisibleLine)
        {
            viewModel.AmountOpacity = 0f;
            viewModel.VendorOpacity = 0f;
            viewModel.StatusOpacity = 0f;

            // A column that is not currently sorted starts descending. Example: the first tap on
            // Amount sorts it descending, the second ascending, and the third descending again.
            ListSortDirection direction = ListSortDirection.Descending;
            foreach (SortColumnDescription sortColumn in dataGrid.SortColumnDescriptions)
            {

                if (sortColumn.ColumnName.Equals(text))
                {
                    switch (sortColumn.SortDirection)
                    {
                        case ListSortDirection.Ascending:
                            direction = ListSortDirection.Descending;
                            break;
                        default:
                            direction = ListSortDirection.Ascending;
                            break;

                    }
                    break;
                }
            }
            // Clearing first keeps exactly one sorted column.
            dataGrid.SortColumnDescriptions.Clear();
            dataGrid.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = text, SortDirection = direction });
        }



        /// <summary>
        /// Metohd to filter the grid.
        /// </summary>
        private void OnFilterChanged()
        {
            // The view is null until the grid has a data source, and then no filter is applied.
            if (dataGrid.View != null)
            {
                this.dataGrid.View.Filter = viewModel.FilterRecords;
                this.dataGrid.View.RefreshFilter();
            }


        }
    }
}
