/*
 * Shows the extra email and mobile recipients of an invite and lets the user remove them by
 * tapping. The constructor builds the page's view model from the shared invite view model and sets
 * it as the binding context. Email taps remove the matching entry from the page list and from the
 * shared invite data; mobile taps remove only from the page list.
 */
using SlideOverKit;
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonAdditionalRecipientPage : CustomPage
    {
        #region Private Members

        /// <summary>
        /// Shared with the page view model; email removals are mirrored into its
        /// SelectedInviteOtherData.
        /// </summary>
        private CommonInviteViewModel _inviteviewModel;
        private CommonAdditionalRecipientViewModel viewModel;
        private CommonInviteInfoPage commonInviteInfoPage;

        #endregion

        #region Constructor

        public CommonAdditionalRecipientPage(CommonInviteViewModel inviteviewModel, InviteModel inviteModel = null)
        {
            _inviteviewModel = inviteviewModel;
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new CommonAdditionalRecipientViewModel(inviteviewModel, inviteModel);
            this.BindingContext = viewModel;
            this.SlideMenu = new SellerSlidingPanel();

            // Clearing the selection keeps rows from staying highlighted; the null check ignores
            // the second ItemSelected raised by that reset.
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
        #endregion

        #region Private Methods

        void Handle_Tapped_Email(object sender, EventArgs e)
        {
           
            Label label = sender as Label;
            InviteModel selectedProp = null;

            // Entries are matched by the tapped label's ClassId against EmailAddress; if several
            // match, the last one is used.
            foreach (var item in viewModel.EmailListSource)
            {
                if (item.EmailAddress == label.ClassId)
                    selectedProp = item;
            }
            // The removed email must also leave the shared invite data, otherwise the invite would
            // still include it.
            if (_inviteviewModel !=  null && _inviteviewModel.SelectedInviteOtherData != null && _inviteviewModel.SelectedInviteOtherData.Count > 0)
            {
                InviteModel tempProp = null;
                foreach (var item in _inviteviewModel.SelectedInviteOtherData)
                {
                    if (item.EmailAddress == label.ClassId)
                        tempProp = item;
                }
                _inviteviewModel.SelectedInviteOtherData.Remove(tempProp);
            }

            viewModel.EmailListSource.Remove(selectedProp);
            if (viewModel.EmailListSource.Count == 0) viewModel.IsMailDataAvailable = false;
        }

        void Handle_Tapped_Mobile(object sender, EventArgs e)
        {
            Label label = sender as Label;

            if (viewModel.MobileListSource.Contains(label.ClassId))
            {
                viewModel.MobileListSource.Remove(label.ClassId);
                // Each removal shrinks the list by 20, so from 60 three taps reach 0 and hide the
                // mobile section.
                viewModel.MobileListHeight = viewModel.MobileListHeight - 20;
                viewModel.IsMobileDataAvailable = viewModel.MobileListHeight == 0 ? false : true;
            }
        }

        void Handle_Tapped_Info(object sender, EventArgs e)
        {
      
        }

        #endregion
    }
}
