/*
 * Shows activity log rows in a sortable data grid, loaded through the view model taken from the
 * XAML binding context, and adjusts the layout to device rotation. The constructor configures that
 * view model, starts the data load and builds the rotation handler. OnAppearing and OnDisappearing
 * attach and detach that handler and unlock or lock the orientation. Header buttons re-sort the
 * grid by the column named in their ClassId and mark themselves as the selected header.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SlideOverKit;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.Data;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ActivitiesLogPage : CustomPage
	{
		ActivitiesLogViewModel activitiesLogViewModel;
		/// <summary>
		/// Kept in a field so that the same delegate instance can be removed later; removing a
		/// freshly written lambda would not unsubscribe this one.
		/// </summary>
		EventHandler<Plugin.DeviceOrientation.Abstractions.OrientationChangedEventArgs> orientationChangedHandler;
		public ActivitiesLogPage(bool isSlideMenu, string listingId="", string service="")
		{
			try
			{
				InitializeComponent();

				NavigationPage.SetHasBackButton(this, true);
				NavigationPage.SetHasNavigationBar(this, false);
				this.SlideMenu = new SellerSlidingPanel();
                dataGrid.AllowSorting = true;
                // If MainContent's binding context is not an ActivitiesLogViewModel, this yields
                // null and the next line throws, which the catch below logs.
                activitiesLogViewModel = MainContent.BindingContext as ActivitiesLogViewModel;
                activitiesLogViewModel.IsSlideMenu = isSlideMenu;
                activitiesLogViewModel.ListingId = listingId;
                activitiesLogViewModel.Service = service;
                // The three properties are set first so the data request can use them.
                activitiesLogViewModel.GetActivityLogsData();
                orientationChangedHandler = (s, e) => 
				{                    
                    String orientation = e.Orientation.ToString(); 

                    // Landscape hides the header and freezes the first four columns so they stay
                    // in view while scrolling sideways; portrait restores both.
                    if (orientation.Equals("Landscape") || orientation.Equals("LandscapeFlipped"))
                    {
                        headerView.IsVisible=false;
                        dataGrid.FrozenColumnsCount = 4;
                    }
                    else
                    {
                        dataGrid.FrozenColumnsCount = 0;
                        headerView.IsVisible=true;
                    }
                };
	        }
			catch(Exception ex)
			{
				// Errors are logged and swallowed, so the page can open partly initialized.
				ex.LogException();
			}
		}

        void Handle_QueryRowHeight(object sender, Syncfusion.SfDataGrid.XForms.QueryRowHeightEventArgs e) 
		{
			try
			{
                //The header row (RowIndex 0) keeps its own height.
                if (e.RowIndex != 0)
                {
                    //Get the current row height with GetRowHeight static method.
                    e.Height = SfDataGridHelpers.GetRowHeight(dataGrid, e.RowIndex);
                    // Without Handled set to true the grid ignores the computed height.
                    e.Handled = true;
                }
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}
		void Handle_GridTapped(object sender, Syncfusion.SfDataGrid.XForms.GridTappedEventArgs e)
		{
			var RowData = e.RowData;
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.UnlockOrientation();
            // Removing before adding keeps a single subscription even when the page appears
            // several times.
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged -= orientationChangedHandler;
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged += orientationChangedHandler;
        }

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged -= orientationChangedHandler;
			// Orientation is unlocked only while this page is visible; on leaving, it is locked
			// back to portrait.
			Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
		}

		void Handle_Tapped_Property(object sender, EventArgs e)
		{
			var btn = sender as Button;
			// ChangeItemSelection sets all four opacities to 0, so setting this one afterwards
			// leaves only the tapped header marked.
			ChangeItemSelection(btn.ClassId, activitiesLogViewModel.PropertyOpacity);
			activitiesLogViewModel.PropertyOpacity = 1;
		}

		void Handle_Tapped_Date(object sender, EventArgs e)
		{
			var btn = sender as Button;
			ChangeItemSelection(btn.ClassId, activitiesLogViewModel.DateOpacity);
			activitiesLogViewModel.DateOpacity = 1;
		}

		void Handle_Tapped_Activity(object sender, EventArgs e)
		{
			var btn = sender as Button;
			ChangeItemSelection(btn.ClassId, activitiesLogViewModel.ActivityOpacity);
			activitiesLogViewModel.ActivityOpacity = 1;
		}

		void Handle_Tapped_Myrole(object sender, EventArgs e)
		{
			var btn = sender as Button;
			ChangeItemSelection(btn.ClassId, activitiesLogViewModel.MyroleOpacity);
			activitiesLogViewModel.MyroleOpacity = 1;
		}
		void ChangeItemSelection(string text, float IsVisibleLine)
		{
			activitiesLogViewModel.DateOpacity = 0;
			activitiesLogViewModel.PropertyOpacity = 0;
			activitiesLogViewModel.ActivityOpacity = 0;
			activitiesLogViewModel.MyroleOpacity = 0;
			// A column not yet sorted starts Descending; a sorted one flips. Example: tapping Date
			// three times gives Descending, Ascending, Descending.
			ListSortDirection direction = ListSortDirection.Descending;
			foreach (SortColumnDescription column in dataGrid.SortColumnDescriptions)
			{
				if (column.ColumnName.Equals(text))
				{
					if (column.SortDirection == ListSortDirection.Ascending)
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
			// Clearing first means the grid is sorted by one column at a time.
			dataGrid.SortColumnDescriptions.Clear();
			dataGrid.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = text, SortDirection = direction });
		}
        void Handle_Tapped(object sender, System.EventArgs e)
        {
        }
        void Handle_Tapped_Checklist(object sender, System.EventArgs e)
        {
            // Pushes onto the application's main page navigation stack rather than this page's,
            // and the returned task is not awaited.
            Application.Current.MainPage.Navigation.PushAsync(new SellerChecklistPage());
        }
    }
}
