/*
 * Builds a page with the back button and navigation bar hidden, binds it to a view model given the
 * page itself, and attaches a sliding panel. It listens app-wide for a list of chosen photo
 * strings and puts the first into the view model's main photo; UpdateImage sets the image control
 * directly.
 */
using RenneZo.Mobile.AppResources;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentBusinessPage : CustomPage, IUpdateImage
    {
        AgentBusinessViewModel viewModel;
        public AgentBusinessPage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new AgentBusinessViewModel(this);
            BindingContext = viewModel;
            SlideMenu = new SellerSlidingPanel();
            // Unsubscribing first stops another instance of this page from leaving a second
            // handler for the same message.
            MessagingCenter.Unsubscribe<App, List<string>>((App)Application.Current, "AgentMeltavanPhoto");
            MessagingCenter.Subscribe<App, List<string>>((App)Application.Current, "AgentMeltavanPhoto", (s, selectedPhotos) =>
            {
                // Setting a bound property updates the UI, so this runs on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    //media
                    if (selectedPhotos != null && selectedPhotos.Count > 0)
                    {
                        // Only the first entry is used; a null or empty list leaves the photo
                        // unchanged.
                        viewModel.MainPhotoUrl = selectedPhotos[0];
                    }
                });
            });

        }

        public void UpdateImage(ImageSource imageSource)
        {
            propertyImage.Source = imageSource;
        }
    }
}
