/*
 * Shows a sortable, filterable grid of invitors and lets the user re-send an invitation from a row
 * button. The view model comes from the XAML binding context, and the page reloads its data each
 * time it appears. The constructor hands the view model a callback for filter changes and sizes
 * grid rows by their content. Header buttons highlight one column by clearing all four opacity
 * values and then setting one back to 1; only the date header also re-sorts the grid.
 */
using Microsoft.AppCenter.Analytics;
using SlideOverKit;
using Syncfusion.Data;
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitorsPage : CustomPage
    {
        InvitorsViewModel invitorsViewModel;
        public InvitorsPage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            SlideMenu = new SellerSlidingPanel();

            // The `as` cast gives null if the XAML binding context is another type; the assignment
            // below would then throw.
            invitorsViewModel = MainContent.BindingContext as InvitorsViewModel;

            invitorsViewModel.filterTextChanged = OnFilterChanged;
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            dataGrid.AllowSorting = true;
        }
        void DataGrid_QueryRowHeight(object sender, Syncfusion.SfDataGrid.XForms.QueryRowHeightEventArgs e)
        {
            // Row index 0 is skipped so the header keeps its default height; every other row gets
            // a height measured from its content by the helper.
            if (e.RowIndex != 0)
            {
                e.Height = SfDataGridHelpers.GetRowHeight(dataGrid, e.RowIndex, null);
                e.Handled = true;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            invitorsViewModel?.GetInvitorsData();
        }
        void Handle_GridTapped(object sender, Syncfusion.SfDataGrid.XForms.GridTappedEventArgs e)
        {

        }

        void Handle_Tapped_Name(object sender, System.EventArgs e)
        {
            var button = sender as Button;
            // ChangeItemSelection zeroes every opacity first, so setting this one to 1 afterwards
            // leaves only this header highlighted.
            ChangeItemSelection(button.ClassId, invitorsViewModel.NameOpacity, false);
            invitorsViewModel.NameOpacity = 1;
        }
        void Handle_Tapped_Date(object sender, System.EventArgs e)
        {
            var button = sender as Button;
            ChangeItemSelection(button.ClassId, invitorsViewModel.DateOpacity, true);
            invitorsViewModel.DateOpacity = 1;
        }
        void Handle_Tapped_Role(object sender, System.EventArgs e)
        {
            var button = sender as Button;
            ChangeItemSelection(button.ClassId, invitorsViewModel.RoleOpacity, false);
            invitorsViewModel.RoleOpacity = 1;
        }
        void Handle_Tapped_Status(object sender, System.EventArgs e)
        {
            var button = sender as Button;
            ChangeItemSelection(button.ClassId, invitorsViewModel.StatusOpacity, false);
            invitorsViewModel.StatusOpacity = 1;
        }

        void Handle_Tapped(object sender, System.EventArgs e)
        {
        }
        void OnFilterChanged()
        {
            // The grid's View can be null before it has built its records, so a filter change at
            // that point is dropped; RefreshFilter re-runs FilterRecords over the rows.
            if (dataGrid.View != null)
            {
                dataGrid.View.Filter = invitorsViewModel.FilterRecords;
                dataGrid.View.RefreshFilter();
            }
        }

        void ChangeItemSelection(string text, float IsVisibleLine, bool IsSortData)
        {
            invitorsViewModel.DateOpacity = 0;
            invitorsViewModel.NameOpacity = 0;
            invitorsViewModel.RoleOpacity = 0;
            invitorsViewModel.StatusOpacity = 0;

            if (IsSortData)
            {
                // Descending is the default when the column has no sort yet, so taps go
                // descending, ascending, descending, and so on.
                ListSortDirection listSortDirection = ListSortDirection.Descending;
                foreach (var sortColumn in dataGrid.SortColumnDescriptions)
                {
                    if (sortColumn.ColumnName.Equals(text))
                    {
                        if (sortColumn.SortDirection == ListSortDirection.Ascending)
                        {
                            listSortDirection = ListSortDirection.Descending;
                        }
                        else
                        {
                            listSortDirection = ListSortDirection.Ascending;
                        }
                        break;
                    }
                }
                // Clearing first keeps at most one sort column, so the previous sort is replaced
                // rather than combined.
                dataGrid.SortColumnDescriptions.Clear();
                dataGrid.SortColumnDescriptions.Add(new SortColumnDescription
                {
                    ColumnName = text,
                    SortDirection = listSortDirection
                });
            }
        }

        void Handle_Tapped_StatusReinvite(object sender, System.EventArgs e)
        {
            var button = sender as Button;
            // The label is compared case-insensitively with the localized reinvite text, so only
            // buttons showing that status call InviteUser.
            if(button.Text.ToLower().Equals(AppResources.LocalizationResources.StatusReinvite.ToLower()))
            {
                invitorsViewModel.InviteUser(button.ClassId, button.ButtonClassId);
            }
        }
    }
}
