/*
 * Shows a vendor's list of prospects and lets the vendor open a conversation or a calendar with
 * one of them. The constructor builds the view model from the parent tab, binds it and attaches a
 * seller sliding menu. Both tap handlers first check that the vendor's payment is done. If it is
 * not, they open the payment web page from the current activity settings and stop. Otherwise the
 * tapped image's ClassId picks the prospect, and any exception is logged.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class VendorProspectsPage : CustomPage
    {
        private VendorProspectsViewModel vendorProspectsViewModel;

        public VendorProspectsPage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            vendorProspectsViewModel = new VendorProspectsViewModel(parentTab);
            this.BindingContext = vendorProspectsViewModel;

            this.SlideMenu = new SellerSlidingPanel();
            // Clearing the selection stops a row from staying highlighted. Clearing it raises
            // ItemSelected again with null, which the check ignores.
            listClients.ItemSelected += (sender, e) => { if (listClients.SelectedItem != null) { listClients.SelectedItem = null; } };


        }

        async void Handle_Tapped_Communication(object sender, EventArgs e)
        {
            try
            {
                Image img = sender as Image;
                bool isSubscribe = await Utility.IsVendorPaymentDone();
                if (!isSubscribe)
                {
                    Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, Settings.ActivityByRoleModel.PropertyId, Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                    return;
                }
                // ClassId holds the prospect Id. With no match, item is null and the message
                // fields become null, with UserRole set to an empty string.
                var item = vendorProspectsViewModel.ProspectsList.FirstOrDefault(x => x.Id.Equals(img.ClassId));


                MessageList messageListObj = new MessageList()
                {
                    CommunicateWithId = item?.Id,
                    Name = item?.Name,
                    UserRole = item?.UserRole == null ? "" : item?.UserRole.ToLower(),
                    Image = item?.Image
                };

                await Utility.GoToUserConvertionPage(messageListObj);
            }
            catch (Exception exception)
            {
                // A sender that is not an Image ends up here as a null dereference, so the tap is
                // only logged.
                exception.LogException();
            }
        }
        async void Handle_Tapped_Calendar(object sender, EventArgs e)
        {
            try
            {
            Image img = sender as Image;
            var isSubscribe = await Utility.IsVendorPaymentDone();
            if (!isSubscribe)
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, Settings.ActivityByRoleModel.PropertyId, Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }
            // The image's ClassId is passed together with the homeowner role.
            Application.Current.MainPage.Navigation.PushAsync(new CommonCalendarPage(img.ClassId, RenneZo.Models.Roles.HOMEOWNER));
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
    }
}
