/*
 * Backs a Xamarin.Forms page that lists additional open-house recipients' email addresses and
 * mobile numbers. It wraps the passed recipients view model in its own view model and binds the
 * page to that. Tapping a label removes its entry. Each removal shrinks the matching list height
 * by 20 and sets the availability flag from that height.
 */
using System;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenHouseAdditionalRecipientsPage : CustomPage
    {
        /// <summary>
        /// Bound to the page; both tap handlers change its lists, heights and flags directly.
        /// </summary>
        OpenHouseAdditionalRecipientsViewModel openHouseViewModel;
        OpenHouseRecipientsViewModel _recipientsViewModel;
        public OpenHouseAdditionalRecipientsPage(OpenHouseRecipientsViewModel recipientsViewModel)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            openHouseViewModel = new OpenHouseAdditionalRecipientsViewModel(recipientsViewModel);
            BindingContext = openHouseViewModel;
            _recipientsViewModel = recipientsViewModel;
            this.SlideMenu = new SellerSlidingPanel();
            // Clearing the selection keeps rows from staying highlighted; setting it to null
            // raises ItemSelected again, and the null check ends that second call.
            listMail.ItemSelected += (sender, e) =>
            {
                if (this.listMail.SelectedItem != null)
                {
                    this.listMail.SelectedItem = null;
                }
            };
            listMobile.ItemSelected += (sender, e) =>
            {
                if (this.listMobile.SelectedItem != null)
                {
                    this.listMobile.SelectedItem = null;
                }
            };
        }

        void Handle_Tapped_Email(object sender, EventArgs e)
        {
            // The tapped label's ClassId holds the exact string to remove from the list.
            var button = sender as Label;
            if (openHouseViewModel.EmailListSource.Contains(button.ClassId))
            {
                openHouseViewModel.EmailListSource.Remove(button.ClassId);
                // Each row counts as 20 units of height: with two emails the height goes 40, then
                // 20, then 0, and at 0 the email section is marked unavailable.
                openHouseViewModel.EmailListHeight = openHouseViewModel.EmailListHeight - 20;
                openHouseViewModel.IsMailDataAvailable = openHouseViewModel.EmailListHeight == 0 ? false : true;
            }
        }

        void Handle_Tapped_Mobile(object sender, EventArgs e)
        {
            var button = sender as Label;
            if (openHouseViewModel.MobileListSource.Contains(button.ClassId))
            {
                openHouseViewModel.MobileListSource.Remove(button.ClassId);
                // Uses the same 20-per-row rule as the email handler.
                openHouseViewModel.MobileListHeight = openHouseViewModel.MobileListHeight - 20;
                openHouseViewModel.IsMobileDataAvailable = openHouseViewModel.MobileListHeight == 0 ? false : true;
            }
        }

    }
}
