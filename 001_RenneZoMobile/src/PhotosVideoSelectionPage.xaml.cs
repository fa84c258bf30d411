/*
 * Shows a page of three tabs (all, photos, videos) over a carousel, bound to an upload view model,
 * with a sliding seller menu. Tab buttons only set the carousel position, and the position handler
 * moves the highlight, so the highlight follows the carousel whether it is tapped or swiped. On
 * reappearing, an upload flag triggers a data refresh.
 */
using SlideOverKit;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotosVideoSelectionPage : CustomPage
    {
        UploadPhotosVideosViewModel photosVideoViewModel;
        public PhotosVideoSelectionPage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            // The view model is kept in a field so OnAppearing can refresh the same instance the
            // bindings use.
            photosVideoViewModel = new UploadPhotosVideosViewModel(parentTab);
            this.BindingContext = photosVideoViewModel;
            SlideMenu = new SellerSlidingPanel();
            // Removing any earlier subscription for this page first keeps one handler registered;
            // the message's bool is used directly as the menu's visibility.
            Xamarin.Forms.MessagingCenter.Unsubscribe<App, bool>(this, "HideSlideMenu");
            Xamarin.Forms.MessagingCenter.Subscribe<App, bool>(this, "HideSlideMenu", (s, hideSlideMenu) =>
            {
                // Messages may arrive off the UI thread, so the visibility change is marshalled to
                // the main thread.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    SlideMenu.IsVisible = hideSlideMenu;
                });
            });
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The flag is cleared before refreshing, so each upload causes one refresh, not one
            // per appearance.
            if (Settings.IsImageUploaded)
            {
                Settings.IsImageUploaded = false;
                this.photosVideoViewModel.RefreshData();
            }
        }

        void Handle_ItemSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            // A position matching no tab leaves the highlight unchanged.
            switch (e.NewValue)
            {
                case ((int)Constants.PhotosVideoTabs.All):
                    ChangePageSection(allLine, btnAll);
                    break;
                case ((int)Constants.PhotosVideoTabs.Photos):
                    ChangePageSection(photosLine, btnPhotos);
                    break;
                case ((int)Constants.PhotosVideoTabs.Videos):
                    ChangePageSection(videosLine, btnVideos);
                    break;
            }

        }

        void Handle_Clicked_All(System.Object sender, System.EventArgs e)
        {
            carousel.Position = (int)Constants.PhotosVideoTabs.All;
        }

        void Handle_Clicked_Photos(System.Object sender, System.EventArgs e)
        {
            carousel.Position = (int)Constants.PhotosVideoTabs.Photos;
        }

        void Handle_Clicked_Videos(System.Object sender, System.EventArgs e)
        {
            carousel.Position = (int)Constants.PhotosVideoTabs.Videos;
        }

        void ChangePageSection(BoxView line, Button btn)
        {
            // All three underlines are cleared first so only the chosen tab stays highlighted.
            allLine.BackgroundColor = Color.Transparent;
            photosLine.BackgroundColor = Color.Transparent;
            videosLine.BackgroundColor = Color.Transparent;
            btn.TextColor = Color.FromHex(AppResources.ColorResources.white);
            if (line != null && btn != null)
            {
                line.BackgroundColor = Color.FromHex(AppResources.ColorResources.btnYellowBg);
                btn.TextColor = Color.FromHex(AppResources.ColorResources.white);
            }
        }
    }
}
