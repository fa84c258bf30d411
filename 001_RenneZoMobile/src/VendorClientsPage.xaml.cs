/*
 * Shows a vendor's client list bound to a VendorClientsViewModel, with tap handlers on each
 * client's image. The tapped image's ClassId carries the client Id. Tapping the communication
 * image first checks vendor payment, then opens a conversation with that client. Tapping the
 * calendar image opens a calendar for that Id with the homeowner role.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class VendorClientsPage : CustomPage
    {
        VendorClientsViewModel vendorClientsViewModel;

        public VendorClientsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            vendorClientsViewModel = new VendorClientsViewModel();
            BindingContext = vendorClientsViewModel;
            SlideMenu = new SellerSlidingPanel();

            // Resetting the selection stops rows from staying highlighted; the null check ignores
            // the second ItemSelected event that the reset itself raises.
            listClients.ItemSelected += (sender, e) => {
                if (listClients.SelectedItem != null) {
                    listClients.SelectedItem = null;
                }
            };
        }

        async void Handle_Tapped_Communication(object sender, EventArgs e)
        {
            try
            {
                var image = sender as Image;
                var isVendorPaymentDone = await Utility.IsVendorPaymentDone();
                // An unpaid vendor is sent to the payment page using the stored activity settings,
                // and no conversation opens.
                if (!isVendorPaymentDone)
                {
                    Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, Settings.ActivityByRoleModel.PropertyId, Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                    return;
                }
                // If no client Id matches, model is null and the message is built with null
                // fields.
                var model = vendorClientsViewModel.ClientsList.FirstOrDefault(x => x.Id.Equals(image.ClassId));
                await Utility.GoToUserConvertionPage(new MessageList
                {
                    CommunicateWithId = model?.Id,
                    Name = model?.Name,
                    UserRole = model?.UserRole,
                    Image = model?.Image
                });
            }
            catch (Exception ex)
            {
                // Failures from the awaited calls are logged and not rethrown.
                Extensions.LogException(ex);
            }
        }

        async void Handle_Tapped_Calendar(object sender, EventArgs e)
        {
            var image = sender as Image;
            // Pushes onto the application's main page navigation stack, with no payment check.
            Application.Current.MainPage.Navigation.PushAsync(new CommonCalendarPage(image.ClassId, RenneZo.Models.Roles.HOMEOWNER));

        }
    }
}
