/*
 * Builds an invitation review page with no navigation bar, bound to a view model built from the
 * recipients view model and optional event details. It also attaches a seller sliding panel and
 * makes two lists deselect each row as soon as it is tapped.
 */
using System;
using RenneZo.Mobile.AppResources;
using SlideOverKit;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class AddEventReviewInvitationPage : CustomPage
    {
        AddEventReviewInvitationViewModel addEventReviewInvitationPage;
        public AddEventReviewInvitationPage(AddEventAdditionalRecipientsViewModel addEventAdditionalRecipientsViewModel, DateTime? fromTime = null, DateTime? toTime = null, string Address = "", Address addressDetails = null, string Event = "", string SelectedDate = "")
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, true);
            // Every constructor argument is passed on unchanged, so omitted details reach the view
            // model as null or empty strings.
            addEventReviewInvitationPage = new AddEventReviewInvitationViewModel(addEventAdditionalRecipientsViewModel, fromTime, toTime, Address, addressDetails, Event, SelectedDate);
            BindingContext = addEventReviewInvitationPage;
            SlideMenu = new SellerSlidingPanel();

            listMail.ItemSelected += (sender, e) =>
            {
                // Clearing the selection raises ItemSelected again with a null item, and this
                // check stops that second call from clearing it again.
                if (listMail.SelectedItem != null)
                {
                    listMail.SelectedItem = null;
                }
            };
            listMobile.ItemSelected += (sender, e) =>
            {
                if (listMobile.SelectedItem != null)
                {
                    listMobile.SelectedItem = null;
                }
            };
        }
    }
}
