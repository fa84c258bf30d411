/*
 * Shows a user profile screen with a carousel of profile and funding sections, kept in step with
 * two tab buttons whose underline BoxViews mark the active one. The constructor binds a new
 * UserProfileViewModel, feeds its listData to the carousel, and listens for the app-wide
 * "RegistrationMeltavanPhoto" message, whose first photo becomes the edited profile picture.
 * Carousel selection and button clicks both go through ChangePageSection to move the highlight.
 */
using RenneZo.Mobile.AppResources;
using RenneZo.Mobile.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : CustomPage
    {
        UserProfileViewModel userProfileViewModel;
        public UserProfilePage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            userProfileViewModel = new UserProfileViewModel();
            this.BindingContext = userProfileViewModel;
            SlideMenu = new SellerSlidingPanel();
            carousel.ItemsSource = userProfileViewModel.listData;
            carousel.ItemSelected += (sender, e) =>
            {
                var selectedPage = e.SelectedItem as UserProfileCarouselModel;

                // The selected item's contents decide the tab: an item with a ProfileViewModel
                // highlights profile, one with a FundingViewModel highlights funding, and an item
                // with neither leaves the highlight as it was.
                if (selectedPage.ProfileViewModel != null)
                {
                    ChangePageSection(profileLine, profileBtn);
                }
                else if (selectedPage.FundingViewModel != null)
                {
                    ChangePageSection(fundingLine, fundingBtn);
                }
            };

            //Unsubscribe First,
            //because if you open this page again and again, it will subscribe multiple times
            MessagingCenter.Unsubscribe<App, List<string>>((App)Xamarin.Forms.Application.Current, "RegistrationMeltavanPhoto");

            //To subscribe a particular event from a specifice sender.
            MessagingCenter.Subscribe<App, List<String>>((App)Xamarin.Forms.Application.Current, "RegistrationMeltavanPhoto", (s, selectedPhotos) =>
            {
                // The handler updates a bound property that drives the view, so the change is run
                // on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    //here is the list of selected photo(s).
                    //All you need to do is that take the first photo of this list if there is any selected photo.
                    if (null != selectedPhotos && selectedPhotos.Count > 0)
                    {                      
                        userProfileViewModel.editProfile.UserProfilePic = selectedPhotos[0];
                    }
                });
            });
        }

        /// <summary>
        /// Both underlines are cleared first so at most one stays lit; the chosen line is colored
        /// only when both arguments are non-null.
        /// </summary>
        private void ChangePageSection(BoxView line, Button btn)
        {
            profileLine.BackgroundColor = Color.Transparent;
            fundingLine.BackgroundColor = Color.Transparent;
            btn.TextColor = Color.FromHex(ColorResources.white);
            if (line != null && btn != null)
            {
                line.BackgroundColor = Color.FromHex(ColorResources.btnYellowBg);
            }
        }

        void Handle_Profile_Clicked(object sender, EventArgs e)
        {
            // Position 0 is paired with the profile tab, so listData must keep the profile item
            // first.
            carousel.Position = 0;
            ChangePageSection(profileLine, profileBtn);
        }

        void Handle_Funding_Clicked(object sender, EventArgs e)
        {
            // Position 1 is paired with the funding tab, so the funding item must be second in
            // listData.
            carousel.Position = 1;
            ChangePageSection(fundingLine, fundingBtn);
        }
    }
}
