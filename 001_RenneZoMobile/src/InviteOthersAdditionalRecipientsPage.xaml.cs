/*
 * Shows the email and mobile recipient lists from a view model built around the passed
 * InviteOthersRecipientsViewModel, with no back button or navigation bar and a SellerSlidingPanel
 * as slide menu. Tapping a label removes the matching entry, shrinks that list's height by 20 and
 * marks the list empty once the height reaches zero.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile {
    
    
    /// <summary>
    ///     Interaction logic for InviteOthersAdditionalRecipientsPage.xaml
    /// </summary>
    public partial class InviteOthersAdditionalRecipientsPage : CustomPage {
        
        /// <summary>
        /// Set once in the constructor and shared by both tap handlers, which edit its lists and
        /// heights.
        /// </summary>
        private InviteOthersAdditionalRecipientsViewModel viewmodel;
        
        public InviteOthersAdditionalRecipientsPage(InviteOthersRecipientsViewModel viewModel) {
                        InitializeComponent();
                        NavigationPage.SetHasBackButton(this, false);
                        NavigationPage.SetHasNavigationBar(this, false);
                        this.viewmodel = new InviteOthersAdditionalRecipientsViewModel(viewModel);
                        this.BindingContext = this.viewmodel;
                        this.SlideMenu = new SellerSlidingPanel();
                        // Clearing the selection raises ItemSelected again with null; the null
                        // check ends that second call so rows only display.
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
        
        private void Handle_Tapped_Email(object sender, System.EventArgs e) {
                        Label view = (Label)sender;

                        // The tapped Label's ClassId is matched against the list entries; a
                        // missing value leaves everything unchanged.
                        if (viewmodel.EmailListSource.Contains(view.ClassId))
                        {
                            viewmodel.EmailListSource.Remove(view.ClassId);
                            // Each entry counts for 20 units of height, so three emails go from 60
                            // to 40.
                            viewmodel.EmailListHeight = viewmodel.EmailListHeight - 20;
                            viewmodel.IsMailDataAvailable = viewmodel.EmailListHeight == 0 ? false : true;
                        }
        }
        
        private void Handle_Tapped_Mobile(object sender, System.EventArgs e) {
                        Label view = (Label)sender;
            
                        if (viewmodel.MobileListSource.Contains(view.ClassId))
                        {
                            viewmodel.MobileListSource.Remove(view.ClassId);
                            viewmodel.MobileListHeight = viewmodel.MobileListHeight - 20;
                            // Availability turns false only when the height is exactly zero, as
                            // for emails.
                            viewmodel.IsMobileDataAvailable = viewmodel.MobileListHeight == 0 ? false : true;
                        }
        }
    }
}
