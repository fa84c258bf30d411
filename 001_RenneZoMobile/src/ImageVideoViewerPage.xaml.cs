using System;

using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class ImageVideoViewerPage : ContentPage
    {
        ImageVideoViewerViewModel viewerViewModel;
        public ImageVideoViewerPage(RenneZo.Models.FileType fileType, string url)
        {
            // A failure while building the XAML layout is logged rather than thrown, so
            // construction continues and the binding context is still set.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            // Clears the back-button label and hides the navigation bar, leaving
            // Handle_Tapped_Back as the page's own way to close.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            

            // The file type and URL go to the view model, which becomes the binding source for the
            // XAML.
            viewerViewModel = new ImageVideoViewerViewModel(fileType, url);
            BindingContext = viewerViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Attached on each appearance and detached in OnDisappearing, so repeated appearances
            // don't stack duplicate subscriptions.
            videoPlayer.PlayerStateChanged += VideoPlayer_PlayerStateChanged;



        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            videoPlayer.PlayerStateChanged -= VideoPlayer_PlayerStateChanged;
        }

        void Handle_Clicked(object sender, EventArgs e)
        {
        }

        private void Handle_Tapped_Back(object sender, EventArgs e)
        {
            // Stops playback first, then locks the device to portrait and pops whichever modal
            // page is on top of the main page's stack.
            videoPlayer.Stop();
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            Application.Current.MainPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Lets other code stop or start the player without reaching into the page's XAML fields.
        /// </summary>
        public void StopVideo()
        {
            videoPlayer.Stop();
        }
        public void PlayVieo()
        {
            videoPlayer.Play();
        }

        void  VideoPlayer_PlayerStateChanged(object sender, PlayerStateChangedEventArgs e)
        {
            switch (e.CurrentState)
            {
                case PlayerState.Idle:
             
                    break;
                case PlayerState.Initialized:
                    break;
                case PlayerState.Playing:
                    break;
                case PlayerState.Paused:
                    break;
                case PlayerState.Completed:
                    break;
                case PlayerState.Error:
                    break;
            }

        }
    }
}
