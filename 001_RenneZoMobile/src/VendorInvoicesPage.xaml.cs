/*
 * Code-behind for a vendor invoice list shown in a Syncfusion data grid. The constructor takes the
 * view model from MainContent's binding context and registers OnFilterChanged as its filter
 * callback. Each header button handler calls ChangeItemSelection, which zeroes all five opacity
 * values and re-sorts the grid by the button's ClassId; the handler then sets its own opacity to
 * 1. Tapping a row opens that invoice's detail page, and each appearance locks portrait and
 * reloads the list.
 */
using System;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SlideOverKit;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorInvoicesPage : CustomPage
    {
        private VendorInvoiceViewModel invoiceViewModel;
        public VendorInvoicesPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            SlideMenu = new SellerSlidingPanel();
            dataGrid.AllowSorting = true;
            // The next statement dereferences this result, so MainContent's binding context must
            // already be a VendorInvoiceViewModel when the constructor runs.
            invoiceViewModel = MainContent.BindingContext as VendorInvoiceViewModel;
            invoiceViewModel.filterTextChanged = new VendorInvoiceViewModel.FilterChanged(OnFilterChanged);
        }

        void Handle_GridTapped(object sender, GridTappedEventArgs e)
        {
            var tappedRowRecord = e.RowData as InvoiceDetailsModel;
            // The current page instance is passed to the detail page together with the tapped row.
            Application.Current.MainPage.Navigation.PushAsync(new SellerInvoicePage(tappedRowRecord, this));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            // Runs on every appearance, including a return from the detail page, so the list is
            // fetched again each time.
            invoiceViewModel?.GetInvoiceList();
        }

        void Handle_Tapped_Projects(object sender, System.EventArgs e)
        {
            var btn = sender as Button;
            ChangeItemSelection(btn.ClassId, invoiceViewModel.ProjectsOpacity);
            invoiceViewModel.ProjectsOpacity = 1;
        }

        void Handle_Tapped_Date(object sender, System.EventArgs e)
        {
            var btn = sender as Button;
            ChangeItemSelection(btn.ClassId, invoiceViewModel.DateOpacity);
            invoiceViewModel.DateOpacity = 1;
        }

        void Handle_Tapped_PaidDate(object sender, System.EventArgs e)
        {
            var btn = sender as Button;
            ChangeItemSelection(btn.ClassId, invoiceViewModel.PaidDateOpacity);
            invoiceViewModel.PaidDateOpacity = 1;
        }

        void Handle_Tapped_Status(object sender, System.EventArgs e)
        {
            var btn = sender as Button;
            ChangeItemSelection(btn.ClassId, invoiceViewModel.StatusOpacity);
            invoiceViewModel.StatusOpacity = 1;
        }

        void Handle_Tapped_Amount(object sender, System.EventArgs e)
        {
            var btn = sender as Button;
            ChangeItemSelection(btn.ClassId, invoiceViewModel.AmountOpacity);
            invoiceViewModel.AmountOpacity = 1;
        }

        /// <summary>
        /// The text argument is a grid column name taken from the button's ClassId.
        /// </summary>
        void ChangeItemSelection(string text, float IsVisibleLine)
        {
            invoiceViewModel.DateOpacity = 0;
            invoiceViewModel.PaidDateOpacity = 0;
            invoiceViewModel.ProjectsOpacity = 0;
            invoiceViewModel.AmountOpacity = 0;
            invoiceViewModel.StatusOpacity = 0;
            // A column that is not the current sort column starts Descending.
            var sorteoption = Syncfusion.Data.ListSortDirection.Descending;

            foreach (var item in dataGrid.SortColumnDescriptions)
            {
                if (item.ColumnName.Equals(text))
                {
                    // Tapping the same column flips its direction: Descending becomes Ascending
                    // and Ascending becomes Descending.
                    if (item.SortDirection == Syncfusion.Data.ListSortDirection.Descending)
                    {
                        sorteoption = Syncfusion.Data.ListSortDirection.Ascending;
                    }
                    else
                    {
                        sorteoption = Syncfusion.Data.ListSortDirection.Descending;
                    }
                    break;
                }
            }

            // Clearing first leaves exactly one sort column, so the grid never sorts by more than
            // one column.
            dataGrid.SortColumnDescriptions.Clear();
            dataGrid.SortColumnDescriptions.Add(new SortColumnDescription
            {
                ColumnName = text,
                SortDirection = sorteoption
            });
        }

        void Handle_Tapped(object sender, System.EventArgs e)
        {
        }

        void OnFilterChanged()
        {
            // The grid's View can be null before the grid has built it; in that case the filter
            // change is skipped.
            if (dataGrid.View != null)
            {
                // FilterRecords becomes the row predicate, and RefreshFilter re-applies it to
                // every row.
                dataGrid.View.Filter = invoiceViewModel.FilterRecords;
                dataGrid.View.RefreshFilter();
            }
        }
    }
}
