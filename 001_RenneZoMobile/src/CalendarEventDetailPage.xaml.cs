/*
 * Shows the details of one calendar event by copying fields from an Event_DTO into a new
 * CalendarEventDetailViewModel, which becomes the page's binding context. Grid rows for the street
 * address, description and booked user are collapsed to zero height when that data is empty. When
 * the event is null, nothing is copied and no rows are hidden.
 */
using RenneZo.Mobile.AppResources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarEventDetailPage : CustomPage
    {
        CalendarEventDetailViewModel calendarEventDetailViewModel;
        Event_DTO item;
        public CalendarEventDetailPage(Event_DTO item)
        {
            InitializeComponent();
            this.item = item;

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            calendarEventDetailViewModel = new CalendarEventDetailViewModel();
            this.BindingContext = calendarEventDetailViewModel;
            this.SlideMenu = new SellerSlidingPanel();
            // Each step below dereferences item.Event, so the whole block is skipped for a DTO
            // without one.
            if(item.Event != null)
            {
                if(!string.IsNullOrEmpty(item?.Event?.Type))
                    if (item.Event.Type.ToLower().Equals("booked"))
                    {
                            string name = string.Format("{0} {1}",item?.BookedUserFirstName, item?.BookedUserLastName);
                            // Trim removes the space left by a missing first or last name; when
                            // both are null the result is empty, which later hides row 4.
                            calendarEventDetailViewModel.BookedUser = name.Trim();
                    } 

                calendarEventDetailViewModel.EventId = item.Event.Id;
                calendarEventDetailViewModel.Event = item.Event.Type;
                calendarEventDetailViewModel.Date = item.Event.EventDate.ToString("MMMMM dd, yyyy");
                // Produces text such as "9:05 AM - 10:30 AM".
                string ltrStartTimeEndTime = item.Event.StartTime.ToString("h:mm tt").ToUpper()+" - "+item.Event.EndTime.ToString("h:mm tt").ToUpper();

                calendarEventDetailViewModel.Time = ltrStartTimeEndTime;
                 // A null address part leaves an empty slot between its commas rather than
                 // dropping it.
                 calendarEventDetailViewModel.PropertyAddress = string.Format("{0}, {1}, {2}, {3}",
                    item.Event?.AddressDetails?.StreetAddress, 
                    item.Event?.AddressDetails?.City, 
                    item.Event?.AddressDetails?.StateProvince,
                    item.Event?.AddressDetails?.ZipCode5);
                calendarEventDetailViewModel.Id = item.Event.Id;
                calendarEventDetailViewModel.PartitionKey = item.Event.PartitionKey;
                calendarEventDetailViewModel.Description = item.Event.Description;
                if (string.IsNullOrEmpty(item.Event.AddressDetails?.StreetAddress))
                {
                    grdLayout.RowDefinitions[3].Height = 0.0;
                }
                if (string.IsNullOrEmpty(item.Event.Description))
                {
                    // Rows 5 and 6 are both collapsed when there is no description.
                    grdLayout.RowDefinitions[5].Height = 0.0;
                    grdLayout.RowDefinitions[6].Height = 0.0;

                }

                if (string.IsNullOrEmpty(calendarEventDetailViewModel.BookedUser))
                {
                    grdLayout.RowDefinitions[4].Height = 0.0;
                }
            }


        }
    }
}
