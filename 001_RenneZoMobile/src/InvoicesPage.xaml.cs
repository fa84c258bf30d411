/*
 * Shows invoices in a sortable data grid whose layout changes with device orientation. The
 * constructor takes the view model from MainContent's binding context and gives it OnFilterChanged
 * as its filter callback, so changes to the filter text reapply FilterRecords to the grid view.
 * OnAppearing subscribes to orientation changes, unlocks rotation and reloads the invoice list,
 * and OnDisappearing removes that subscription and locks the screen to portrait. Four header
 * buttons share ChangeItemSelection, which replaces the grid's sort with one column named by the
 * tapped button's ClassId. Tapping a row opens a detail page for that invoice.
 */
using System;
using RenneZo.Mobile.AppResources;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using SlideOverKit;
using Syncfusion.Data;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoicesPage : CustomPage
    {

        InvoiceViewModel invoiceViewModel;
        public InvoicesPage()
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            this.SlideMenu = new SellerSlidingPanel();
            dataGrid.AllowSorting = true;
            // Later handlers read and write this same instance that MainContent is bound to.
            invoiceViewModel = MainContent.BindingContext as InvoiceViewModel;

            invoiceViewModel.filterTextChanged = OnFilterChanged;
        }

        private void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
                string orientation = e.Orientation.ToString();
                // The orientation is matched by its enum name. Landscape hides the header, freezes
                // the first four columns and lets the last column fill the width. Any other
                // orientation restores the header, removes the frozen columns and uses star
                // sizing.
                if (orientation.Equals("Landscape") || orientation.Equals("LandscapeFlipped"))
                {
                    headerView.IsVisible = false;
                    dataGrid.FrozenColumnsCount = 4;
                    dataGrid.ColumnSizer = ColumnSizer.LastColumnFill;
                }
                else
                {
                    dataGrid.FrozenColumnsCount = 0;
                    headerView.IsVisible = true;
                    dataGrid.ColumnSizer = ColumnSizer.Star;
                }
        }

        void Handle_GridTapped(object sender, Syncfusion.SfDataGrid.XForms.GridTappedEventArgs e)
        {
            InvoiceDetailsModel invoiceData = e.RowData as InvoiceDetailsModel;
            // The tapped row's data is passed on together with this page.
            Application.Current.MainPage.Navigation.PushAsync(new SellerInvoicePage(invoiceData,this));
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing here and unsubscribing in OnDisappearing attaches the handler only while
            // the page is visible, so it is not added twice when the page appears again.
            CrossDeviceOrientation.Current.OrientationChanged += OnOrientationChanged;
            CrossDeviceOrientation.Current.UnlockOrientation();
            invoiceViewModel?.GetInvoiceList();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= OnOrientationChanged;
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
        }
        void Handle_Tapped_Projects(object sender, EventArgs e)
        {
            var itemName = sender as Button;
            ChangeItemSelection(itemName.ClassId, invoiceViewModel.ProjectsOpacity);
	     // ChangeItemSelection sets all four opacities to 0 first, so setting this one afterwards
	     // leaves only the tapped header marked.
	     invoiceViewModel.ProjectsOpacity = 1;

        }

        void Handle_Tapped_Date(object sender, EventArgs e)
        {
            var itemName = sender as Button;
            ChangeItemSelection(itemName.ClassId, invoiceViewModel.DateOpacity);
            invoiceViewModel.DateOpacity = 1;
        }
        void Handle_Tapped_Status(object sender, EventArgs e)
        {
            var itemName = sender as Button;
            ChangeItemSelection(itemName.ClassId, invoiceViewModel.StatusOpacity);
            invoiceViewModel.StatusOpacity = 1;
        }
        void Handle_Tapped_Amount(object sender, EventArgs e)
        {
            var itemName = sender as Button;
            ChangeItemSelection(itemName.ClassId, invoiceViewModel.AmountOpacity);
            invoiceViewModel.AmountOpacity = 1;
        }

        private void ChangeItemSelection(string text, float IsVisibleLine)
        {
            invoiceViewModel.DateOpacity = 0;
            invoiceViewModel.ProjectsOpacity = 0;
            invoiceViewModel.AmountOpacity = 0;
            invoiceViewModel.StatusOpacity = 0;
            // The tapped column keeps Descending unless it is the column already sorted. Repeated
            // taps on one column therefore sort Descending, then Ascending, then Descending again.
            ListSortDirection direction = ListSortDirection.Descending;
            foreach (var item in dataGrid.SortColumnDescriptions)
            {
                if (item.ColumnName.Equals(text))
                {
                    if (item.SortDirection.Equals(ListSortDirection.Ascending))
                        direction = ListSortDirection.Descending;
                    else
                        direction = ListSortDirection.Ascending;
                    break;
                }
            }
            // Clearing before adding keeps at most one sort description, so sorts on different
            // columns are never combined.
            dataGrid.SortColumnDescriptions.Clear();
            dataGrid.SortColumnDescriptions.Add(new SortColumnDescription
                    {
                        ColumnName = text,
                        SortDirection = direction,
                    });

        }

        void Handle_Tapped(object sender, EventArgs e)
        {
        }

        void OnFilterChanged()
        {
            // When the grid has no view yet, the filter is not applied.
            if (dataGrid.View != null)
            {
                dataGrid.View.Filter = invoiceViewModel.FilterRecords;
                // Existing rows are filtered again only after the predicate has been assigned.
                dataGrid.View.RefreshFilter();
            }
        }

    }

}
