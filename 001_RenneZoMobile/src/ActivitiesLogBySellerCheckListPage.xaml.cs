/*
 * Shows a seller's activity log in a sortable Syncfusion data grid whose view model comes from the
 * binding context of MainContent. The constructor sets the listing and service filters on that
 * view model and loads the data. It also builds an orientation handler that OnAppearing attaches
 * and OnDisappearing removes before locking the screen back to portrait. The four header buttons
 * share ChangeItemSelection, which zeroes every underline opacity, and then each caller sets its
 * own opacity to 1, so only one underline shows.
 */
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Syncfusion.Data;
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class ActivitiesLogBySellerCheckListPage : CustomPage
    {
        ActivitiesLogViewModel activitiesLogViewModel;
        /// <summary>
        /// Kept in a field so the same delegate instance can be removed later, since a newly
        /// written lambda would not match the subscribed one.
        /// </summary>
        EventHandler<OrientationChangedEventArgs> orientationChangedHandler;
        public ActivitiesLogBySellerCheckListPage(bool isSlideMenu, string listingId = "", string service = "")
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasBackButton(this, true);
                NavigationPage.SetHasNavigationBar(this, false);
                SlideMenu = new SellerSlidingPanel();
                dataGrid.AllowSorting = true;
                // If the binding context is not an ActivitiesLogViewModel, this yields null and
                // the next line throws; the catch below logs it, and the page stays without loaded
                // data.
                activitiesLogViewModel = MainContent.BindingContext as ActivitiesLogViewModel;
                activitiesLogViewModel.IsSlideMenu = isSlideMenu;
                activitiesLogViewModel.ListingId = listingId;
                activitiesLogViewModel.Service = service;
                // Runs after ListingId and Service are assigned so the load uses these filters.
                activitiesLogViewModel.GetActivityLogsData();

                // Only built here; it receives no events until OnAppearing subscribes it.
                orientationChangedHandler = (sender, e) => {
                    string orientationStatus = e.Orientation.ToString();
                    // Matches on the enum's name text, so both landscape variants hide the header
                    // and every other orientation shows it.
                    if (orientationStatus.Equals("Landscape") || orientationStatus.Equals("LandscapeFlipped"))
                    {
                        headerView.IsVisible = false;
                        // In landscape the first four grid columns stay pinned while the rest
                        // scroll horizontally.
                        dataGrid.FrozenColumnsCount = 4;

                    }
                    else
                    {
                        dataGrid.FrozenColumnsCount = 0;
                        headerView.IsVisible = true;
                    }

                };
            }
            catch(Exception ex)
            {
                ex.LogException();
            }
        }
        private void Handle_GridTapped(object sender, GridTappedEventArgs e)
        {
            var dataList = e.RowData;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CrossDeviceOrientation.Current.UnlockOrientation();
            // Removing before adding keeps at most one subscription if OnAppearing runs again
            // without OnDisappearing; removing a handler that was not subscribed does nothing.
            CrossDeviceOrientation.Current.OrientationChanged -= orientationChangedHandler;
            CrossDeviceOrientation.Current.OrientationChanged += orientationChangedHandler;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= orientationChangedHandler;
            // Restores the portrait lock after the unlock done in OnAppearing.
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
        }
        void Handle_Tapped_Property(object sender, EventArgs e)
        {
            Button button = sender as Button;
            // The button's ClassId carries the column name to sort by. The order matters:
            // ChangeItemSelection zeroes all four opacities first, then this line shows only the
            // tapped underline.
            ChangeItemSelection(button.ClassId, activitiesLogViewModel.PropertyOpacity);
            activitiesLogViewModel.PropertyOpacity = 1;
        }

        void Handle_Tapped_Date(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, activitiesLogViewModel.DateOpacity);
            activitiesLogViewModel.DateOpacity = 1;
        }

        void Handle_Tapped_Activity(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, activitiesLogViewModel.ActivityOpacity);
            activitiesLogViewModel.ActivityOpacity = 1;
        }

        void Handle_Tapped_Myrole(object sender, EventArgs e)
        {
            Button button = sender as Button;
            ChangeItemSelection(button.ClassId, activitiesLogViewModel.MyroleOpacity);
            activitiesLogViewModel.MyroleOpacity = 1;
        }

        /// <summary>
        /// Clears every header underline, then sorts by the column named text alone. The first
        /// tap on a column sorts descending; a later tap reverses the direction of the first
        /// description with that name.
        /// </summary>
        void ChangeItemSelection(String text, float IsVisibleLine)
        {
            activitiesLogViewModel.DateOpacity = 0;
            activitiesLogViewModel.PropertyOpacity = 0;
            activitiesLogViewModel.ActivityOpacity = 0;
            activitiesLogViewModel.MyroleOpacity = 0;
            // Example: with Date sorted Ascending, tapping Date gives Descending; tapping Property
            // while only Date is sorted finds no match and keeps Descending.
            var direction = ListSortDirection.Descending;
            foreach (var item in dataGrid.SortColumnDescriptions)
            {
                if (item.ColumnName.Equals(text))
                {
                    if (item.SortDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    break;
                }
            }
            // Clearing before adding leaves a single sort description, so earlier columns stop
            // affecting the order.
            dataGrid.SortColumnDescriptions.Clear();
            dataGrid.SortColumnDescriptions.Add(new SortColumnDescription() { ColumnName = text, SortDirection = direction });
        }
        void Handle_Tapped(object sender, EventArgs e)
        {
        }
    }
}
