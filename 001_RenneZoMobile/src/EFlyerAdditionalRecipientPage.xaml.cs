/*
 * Creates a view model for the given e-flyer id and binds the page to it. Tapping an email label
 * removes that address from the view model's list, shrinks the list height and clears the data
 * flag once the height reaches zero.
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
    public partial class EFlyerAdditionalRecipientPage : CustomPage
    {
        private EFlyerAdditionalRecipientViewModel eFlyerrecipientsViewModel;
        public EFlyerAdditionalRecipientPage(string EFlyerId)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            eFlyerrecipientsViewModel = new EFlyerAdditionalRecipientViewModel(EFlyerId);
            BindingContext = eFlyerrecipientsViewModel;
            SlideMenu = new SellerSlidingPanel();

            // Clearing the selection right away keeps rows from staying highlighted, and the null
            // check skips the second ItemSelected event that clearing raises.
            listMail.ItemSelected += (sender, e) => {
                if (listMail.SelectedItem != null)
                {
                    listMail.SelectedItem = null;
                }
            };
        }

        private void Handle_Tapped_Email(object sender, EventArgs e)
        {
            Label lb = sender as Label;
            // The label's ClassId carries the address, so a tap on an address not in the list
            // changes nothing.
            if(eFlyerrecipientsViewModel.EmailListSource.Contains(lb.ClassId))
            {
                eFlyerrecipientsViewModel.EmailListSource.Remove(lb.ClassId);
                // Height drops by 20 per removal, so from 40, two taps reach 0 and the next line
                // marks no mail data.
                eFlyerrecipientsViewModel.EmailListHeight -= 20;
                eFlyerrecipientsViewModel.IsMailDataAvailable = eFlyerrecipientsViewModel.EmailListHeight == 0 ? false : true;
            }
        }
    }
}
