/*
 * Shows the details of one calendar entry: the constructor builds a view model from the given item
 * and title, binds the page to it, attaches a seller sliding menu, and collapses grid rows that
 * would be empty.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Mobile.AppResources;
using Syncfusion.SfCalendar.XForms;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PropertyCalendarDetailPage : CustomPage
    {
        PropertyCalendarDetailViewModel calendarEventDetailViewModel;
        PropertyCalendar_DTO item;

        public PropertyCalendarDetailPage(PropertyCalendar_DTO item, string pageTitle = "")
        {
            InitializeComponent();
            this.item = item;
            NavigationPage.SetHasBackButton(this, true);
            // The back button flag is set, but the navigation bar itself is hidden.
            NavigationPage.SetHasNavigationBar(this, false);

            calendarEventDetailViewModel = new PropertyCalendarDetailViewModel(item, pageTitle);
            this.BindingContext = calendarEventDetailViewModel;

            SlideMenu = new SellerSlidingPanel();

            if (item != null)
            {
                if(string.IsNullOrEmpty(item.propertyCalendar?.Description))
                {
                    // A height of 0 collapses row 4 when there is no description; this runs only
                    // for a non-null item.
                    gridLayout.RowDefinitions[4].Height = new GridLength(0);
                }
            }

            if (string.IsNullOrEmpty(calendarEventDetailViewModel.BookedUser))
            {
                // Row 5 collapses whenever the view model's BookedUser is null or empty, even when
                // item is null.
                gridLayout.RowDefinitions[5].Height = new GridLength(0);
            }
        }
    }
}
