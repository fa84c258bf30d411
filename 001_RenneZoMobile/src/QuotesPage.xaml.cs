/*
 * Shows either quotes or invoices in a sortable Syncfusion data grid, choosing which by comparing
 * the title passed to the constructor with localized strings. The constructor takes the view model
 * from the XAML binding context, loads and binds the matching data set, sets the title, heading
 * and bottom tab, and then registers a filter callback. Tapping a row opens a detail page, chosen
 * by the same title comparison. Four header buttons sort the grid by the column named in their
 * ClassId and light one underline through the view model's opacity properties.
 */
using System;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Mobile.AppResources;
using Syncfusion.Data;
using Syncfusion.SfDataGrid.XForms;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuotesPage : CustomPage
    {
        /// <summary>
        /// Comes from the XAML binding context rather than being created here, and is shared by
        /// every handler on the page.
        /// </summary>
        QuotesViewModel viewModel;
        /// <summary>
        /// Kept so Handle_GridTapped can pick the detail page with the same comparison the
        /// constructor used. A title matching neither string makes row taps do nothing.
        /// </summary>
        string _pageTitle= string.Empty;

        public QuotesPage(string pageTitle, string homeserviceId, string listingId, string propertyId)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            _pageTitle = pageTitle;
            this.SlideMenu = new SellerSlidingPanel();
            dataGrid.AllowSorting = true;
            // Works only after InitializeComponent, because MainContent and its binding context
            // are built from the XAML.
            viewModel = MainContent.BindingContext as QuotesViewModel;
            viewModel.SetTabData(homeserviceId, listingId, propertyId);
            // If the title matches neither string, this constructor sets no ItemsSource, title,
            // heading or tab position.
            if (pageTitle.Equals(LocalizationResources.quotes))
            {
                viewModel.GetQuotesData();
                dataGrid.ItemsSource = viewModel.QuotesData;
                viewModel.PageTitle = string.Format(LocalizationResources.quotesPageTitle,LocalizationResources.submitted);
                viewModel.PageHeading = LocalizationResources.quotesDesc;
                // Tab position 0 stands for quotes and 1 for invoices.
                bottomTab.SelectedPosition = 0;
            }
            else if (pageTitle.Equals(LocalizationResources.invoices))
            {
                viewModel.GetInvoiceData();
                dataGrid.ItemsSource = viewModel.InvoicesData;
                viewModel.PageTitle = string.Format(LocalizationResources.invoiceTitle, LocalizationResources.submitted);
                viewModel.PageHeading = LocalizationResources.invoiceDesc;
                bottomTab.SelectedPosition = 1;
            }

            // Until this assignment, the view model has no page method to call when the filter
            // text changes.
            viewModel.filterTextChanged = new QuotesViewModel.FilterChanged(OnFilterChanged);
        }
        void Handle_GridTapped(object sender, Syncfusion.SfDataGrid.XForms.GridTappedEventArgs e)
        {
            // Rows that are not a RequestsList give null here.
            var selectedItem = ((Syncfusion.SfDataGrid.XForms.GridTappedEventArgs)e).RowData as RequestsList;
            if (_pageTitle.Equals(LocalizationResources.quotes))
            {
                Application.Current.MainPage.Navigation.PushAsync(new VendorRequestsDetailPage(selectedItem,LocalizationResources.print));
            }
            else if (_pageTitle.Equals(LocalizationResources.invoices))
            {
                // Copies the row into an invoice model. A null TotalAmount or Tax becomes 0, and
                // TotalAmount fills both ServiceCost and TotalAmount.
                InvoiceDetailsModel invoiceModel = new InvoiceDetailsModel
                {
                    Name = selectedItem.Name,
                    Profile = selectedItem.Image,
                    PhoneNumber = selectedItem.PhoneNumber,
                    ServiceTitle = selectedItem.ServiceTitle,
                    ServiceCost = selectedItem.TotalAmount!=null? Convert.ToDouble(selectedItem.TotalAmount):0,
                    TotalAmount = selectedItem.TotalAmount != null ? Convert.ToDouble(selectedItem.TotalAmount) : 0,
                    StartDate = Convert.ToDateTime(selectedItem.EstimatedStartDate),
                    EndDate = Convert.ToDateTime(selectedItem.EstimatedEndDate),
                    SubmittedDate = Utility.FormatDate(selectedItem.DateSubmitted),
                    ExternalContactEmailId = selectedItem.Mail,
                    ToEmail = selectedItem.Mail,
                    ExternalInvoiceNumber = selectedItem.ExternalInvoiceNumber,
                    InvoiceNumber = selectedItem.InvoiceNumber,
                    Address =  selectedItem.Address,
                    Description  = selectedItem.ServiceDescription,
                    Tax = selectedItem.Tax!=null? Convert.ToDouble(selectedItem.Tax) :0,
                    Status = selectedItem.Status,
                    InvoiceDetails = selectedItem.InvoiceDetails,
                    ProjectName = selectedItem.ProjectName,
                    PaidDate = selectedItem.PaidDate,
                };
                // The current page is handed to the invoice page along with the model.
                Application.Current.MainPage.Navigation.PushAsync(new SellerInvoicePage(invoiceModel, this));
            }
        }
        protected override void OnAppearing()
        {
            // Runs every time the page appears, so the role is set back to seller and the layout
            // is locked to portrait. Any exception here is logged instead of thrown.
            try
            {
                base.OnAppearing();
                Settings.SelectedRole = RenneZo.Models.Roles.SELLER;
                App.SetAppThemeResourse();
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
           
        }
        void Handle_Tapped_Vendor(object sender, EventArgs e)
        {
            Button button = sender as Button;
            // ChangeItemSelection sets all four opacities to 0 first, so setting this one to 1
            // afterwards leaves only this button's underline visible. The same pattern is used in
            // the three handlers below.
            ChangeItemSelection(button.ClassId, viewModel.VendorOpacity);
            viewModel.VendorOpacity = 1;
        }
        void Handle_Tapped_VendorType(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, viewModel.VendorTypeOpacity);
            viewModel.VendorTypeOpacity = 1;
        }
        void Handle_Tapped_DateSubmitted(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, viewModel.DateOpacity);
            viewModel.DateOpacity = 1;
        }
        void Handle_Tapped_Amount(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, viewModel.AmountOpacity);
            viewModel.AmountOpacity = 1;
        }
        void Handle_Tapped(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Sorts by the single column named in text. A column with no current sort starts
        /// Descending, and later taps flip it: Descending, then Ascending, then Descending again.
        /// </summary>
        public void ChangeItemSelection(string text, float IsVisibleLine)
        {
            viewModel.AmountOpacity = 0;
            viewModel.VendorOpacity = 0;
            viewModel.VendorTypeOpacity = 0;
            viewModel.DateOpacity = 0;
            // This default holds when the column is not already among the sort descriptions.
            var listSortDirection = ListSortDirection.Descending;
            foreach (Syncfusion.SfDataGrid.XForms.SortColumnDescription columnDescription in this.dataGrid.SortColumnDescriptions)
            {
                if (columnDescription.ColumnName.Equals(text))
                {
                    if (columnDescription.SortDirection == Syncfusion.Data.ListSortDirection.Ascending)
                        listSortDirection = ListSortDirection.Descending;
                    else
                        listSortDirection = ListSortDirection.Ascending;
                    break;
                }
            }
            // Clearing first means only one column is ever sorted, and any sort on another column
            // is dropped.
            this.dataGrid.SortColumnDescriptions.Clear();
            this.dataGrid.SortColumnDescriptions.Add(new Syncfusion.SfDataGrid.XForms.SortColumnDescription()
            {
                ColumnName = text,
                SortDirection = listSortDirection
            });
        }
        /// <summary>
        /// Called through the view model's delegate. It reapplies the view model's FilterRecords
        /// predicate to the grid's view and does nothing while View is null.
        /// </summary>
        void OnFilterChanged()
        {
            if (this.dataGrid.View != null)
            {
                this.dataGrid.View.Filter = viewModel.FilterRecords;
                this.dataGrid.View.RefreshFilter(false);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Leaving the page clears the stored deep-link model.
            Settings.DeeplinkActivityByRoleModel = null;
        }
    }
}
