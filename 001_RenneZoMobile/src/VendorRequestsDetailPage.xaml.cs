/*
 * Shows the details of one request. The constructor wraps the request in a view model that becomes
 * the binding context. Three tap handlers act as tabs: each swaps the icon images and sets exactly
 * one of the view model's three visibility flags. Another tap opens a conversation built from the
 * stored request, but first sends vendors whose payment check fails to a payment page. A photo tap
 * opens a modal viewer, and errors in these last two handlers are logged, not thrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorRequestsDetailPage : CustomPage
    {
        #region Fields

        VendorRequestsDetailViewModel requestsDetailViewModel;

        /// <summary>
        /// Kept so Handle_Tapped can read the ids, name, role and image of the request after
        /// construction.
        /// </summary>
        RequestsList _requestsList;

        #endregion

        public VendorRequestsDetailPage(RequestsList requestsList, string buttonTitle = "")
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            _requestsList = requestsList;

            requestsDetailViewModel = new VendorRequestsDetailViewModel(requestsList, buttonTitle);

            this.BindingContext = requestsDetailViewModel;

            // The page opens with the message section shown, the same state Handle_Taped_Message
            // produces.
            requestsDetailViewModel.IsVisbleMessage = true;

            this.SlideMenu = new SellerSlidingPanel();

        }


        void Handle_Taped_Message(object sender, EventArgs e)
        {
            imgMessage.Source = "ic_detail_selected.png";
            imgCall.Source = "ic_call.png";
            imgMail.Source = "ic_mail.png";

            // All three tab handlers set every flag, so at most one section is visible at a time.
            requestsDetailViewModel.IsVisbleMessage = true;
            requestsDetailViewModel.IsVisibleMail = false;
            requestsDetailViewModel.IsVisibleCall = false;

        }


        async void Handle_Taped_Email(object sender, EventArgs e)
        {
            imgMail.Source = "ic_mail_selected.png";
            imgCall.Source = "ic_call.png";
            imgMessage.Source = "ic_detail.png";

            requestsDetailViewModel.IsVisibleMail = true;
            requestsDetailViewModel.IsVisbleMessage = false;
            requestsDetailViewModel.IsVisibleCall = false;
        }

        void Handle_Taped_Call(object sender, EventArgs e)
        {
            imgCall.Source = "ic_call_selected.png";
            imgMail.Source = "ic_mail.png";
            imgMessage.Source = "ic_detail.png";

            requestsDetailViewModel.IsVisibleCall = true;
            requestsDetailViewModel.IsVisibleMail = false;
            requestsDetailViewModel.IsVisbleMessage = false;
        }


        async void Handle_Tapped(object sender, EventArgs e)
        {
            try
            {

                if (Settings.SelectedRole == Models.Roles.VENDOR && (!await Utility.IsVendorPaymentDone()))
                {
                    Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById,"","",Settings.ActivityByRoleModel.ActivityByRole);
                    // Returning here means no conversation is opened until payment is done.
                    return;
                }

                MessageList messageList = new MessageList();

                // When the acting role is SELLER the conversation targets the vendor, otherwise
                // the prospect; a null ActivityByRoleModel also falls to the prospect branch.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.SELLER)
                {
                    messageList.CommunicateWithId = _requestsList?.VendorId;
                }
                else
                {
                    messageList.CommunicateWithId = _requestsList?.ProspectId;
                }

                messageList.Name = _requestsList?.Name;
                messageList.UserRole = _requestsList.UserRole;

                messageList.Image = _requestsList?.Image;

                await Utility.GoToUserConvertionPage(messageList);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Handle_Tapped_Photo(object sender, EventArgs e)
        {
            try
            {
                Image tapGest = sender as Image;
                // The tapped image's ClassId is passed on as the identifier of the photo to
                // display.
                Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(Models.FileType.Photo, tapGest.ClassId));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }
}
