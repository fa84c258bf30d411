/*
 * Page for reviewing extra email and mobile recipients. It builds its own view model from the
 * passed recipients view model and binds to it. Tapping a label removes that label's entry from
 * the matching list and shrinks the list height.
 */
using RenneZo.Mobile.AppResources;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEventAdditionalRecipientsPage : CustomPage
    {
        AddEventAdditionalRecipientsViewModel addEventAdditionalRecipientsViewModel;

        public AddEventAdditionalRecipientsPage(AddEventRecipientsViewModel addEventRecipientsViewModel)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            // Wraps the passed view model so this page's bindings see the same recipient data.
            addEventAdditionalRecipientsViewModel = new AddEventAdditionalRecipientsViewModel(addEventRecipientsViewModel);

            BindingContext = addEventAdditionalRecipientsViewModel;
            SlideMenu = new SellerSlidingPanel();

            // Clearing the selection right away stops tapped rows staying highlighted; the reset
            // raises ItemSelected again, which the null check then ignores.
            listMail.ItemSelected += (sender, e) => {
                if (listMail.SelectedItem != null)
                {
                    listMail.SelectedItem = null;
                }
            };

            listMobile.ItemSelected += (sender, e) => {
                if (listMobile.SelectedItem != null)
                {
                    listMobile.SelectedItem = null;
                }
            };
        }

        private void Handle_Tapped_Email(object sender, EventArgs e)
        {
            Label c = sender as Label;
            // The label's ClassId holds the entry text; the entry is removed only if it is in the
            // list.
            if (addEventAdditionalRecipientsViewModel.EmailListSource.Contains(c.ClassId))
            {
                addEventAdditionalRecipientsViewModel.EmailListSource.Remove(c.ClassId);
                addEventAdditionalRecipientsViewModel.EmailListHeight = addEventAdditionalRecipientsViewModel.EmailListHeight - 20;

                // For example, height 40 becomes 20 and the section stays visible; a second
                // removal makes it 0, which hides the email section.
                addEventAdditionalRecipientsViewModel.IsMailDataAvailable = addEventAdditionalRecipientsViewModel.EmailListHeight == 0 ? false : true;
            }
        }

        private void Handle_Tapped_Mobile(object sender, EventArgs e)
        {
            Label c = sender as Label;
            if (addEventAdditionalRecipientsViewModel.MobileListSource.Contains(c.ClassId))
            {
                addEventAdditionalRecipientsViewModel.MobileListSource.Remove(c.ClassId);
                addEventAdditionalRecipientsViewModel.MobileListHeight = addEventAdditionalRecipientsViewModel.MobileListHeight - 20;

                // Same rule as email: the mobile section hides once its height reaches 0.
                addEventAdditionalRecipientsViewModel.IsMobileDataAvailable = addEventAdditionalRecipientsViewModel.MobileListHeight == 0 ? false : true;
            }
        }
    }
}
