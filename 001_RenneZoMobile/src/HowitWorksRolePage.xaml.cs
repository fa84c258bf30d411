/*
 * Shows a role explanation page whose grid layout depends on login state, and opens a video viewer
 * from a click. The constructor builds the view model, sets it as the binding context and attaches
 * a seller sliding panel. It also subscribes to the app-wide "RefreshRoleAfterPaymentDone"
 * message, which navigates to the pre-registration page once payment for the selected role is
 * confirmed. While the video player's controls are visible, the sliding menu is hidden.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Models;

namespace RenneZo.Mobile
{
    public partial class HowitWorksRolePage : CustomPage
    {
        /// <summary>
        /// Created once in the constructor; Handle_Clicked reads its VideoUrl.
        /// </summary>
        HowitWorksRoleViewModel viewModel;

        public HowitWorksRolePage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new HowitWorksRoleViewModel();
            BindingContext = viewModel;
            SlideMenu = new SellerSlidingPanel();

            if (Settings.IsLoggedIn)
            {
                // Logged-in users get column 0 at full width and column 1 collapsed to zero;
                // otherwise both columns split 5:5 into equal halves.
                layout.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                layout.ColumnDefinitions[1].Width = new GridLength(0);
            }
            else
            {
                layout.ColumnDefinitions[0].Width = new GridLength(5, GridUnitType.Star);
                layout.ColumnDefinitions[1].Width = new GridLength(5, GridUnitType.Star);
            }
            // Unsubscribing first keeps a second construction of this page from adding another
            // handler, which would run the payment check twice per message.
            MessagingCenter.Unsubscribe<App, bool>((App)Xamarin.Forms.Application.Current, "RefreshRoleAfterPaymentDone");
            MessagingCenter.Subscribe<App, bool>((App)Xamarin.Forms.Application.Current, "RefreshRoleAfterPaymentDone", (s, isRefresh) =>
            {
                // Marshalled to the main thread because the handler may navigate.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (isRefresh)
                        {
                            // Both sides are lowercased for a case-insensitive match; null user
                            // details or roles yield null.
                            var role = Settings.LoggedInUserDetails?.Roles?.FirstOrDefault(x => x.ToLower().Equals(Settings.SelectedRole.ToString().ToLower()));

                            if (!string.IsNullOrEmpty(role) && role != null)
                            {
                                bool isPaymentDone = false;

                                // Only AGENT and VENDOR trigger a check; any other role leaves
                                // isPaymentDone false, so nothing navigates.
                                if (Settings.SelectedRole == Roles.AGENT)
                                {
                                    isPaymentDone = await Utility.IsVendorPaymentDone();
                                }

                                else if (Settings.SelectedRole == Roles.VENDOR)
                                {
                                    isPaymentDone = await Utility.IsAgentPaymentDone();
                                }

                                if (isPaymentDone)
                                {
                                    Utility.GoToPage(typeof(PreRegistrationPage));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged and swallowed, so a failed check ends the handler quietly.
                        ex.LogException();
                    }
                });
            });

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            // The returned task is not awaited.
            Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(FileType.Video, (viewModel.VideoUrl)));
        }

        void VideoPlayer_ControlVisiblityChanged(object sender, bool isVisible)
        {
            // Inverse of the player's control visibility.
            SlideMenu.IsVisible = !isVisible;
        }
    }
}
