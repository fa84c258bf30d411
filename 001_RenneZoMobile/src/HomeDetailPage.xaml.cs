/*
 * Shows a four-section carousel bound to the view model's list, with one header and underline per
 * section. Swiping, tapping a header, or a "Next"/"Back" request from the view model moves the
 * carousel. Taps and swipes end in ChangePageSection, which refreshes view-model data for the
 * current position and underlines the chosen header. The tap handlers fix positions 0 to 3 as
 * house, room, utilities and building.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeDetailPage : CustomPage
	{
        /// <summary>
        /// Created in the constructor and used as the binding context; the carousel handlers and
        /// ChangePageSection read it.
        /// </summary>
        HomeDetailViewModel homeDetailViewModel;

		public HomeDetailPage (ParentTab parentTab = ParentTab.None)
		{
			InitializeComponent ();
			
			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasNavigationBar(this, false);

            homeDetailViewModel = new HomeDetailViewModel(parentTab);
            BindingContext = homeDetailViewModel;

            this.SlideMenu = new SellerSlidingPanel();
            // Carousel FromXaml implementation
            carousel.ItemsSource = homeDetailViewModel.listData;

            // The header is chosen by the first non-null of House, Room, Utilities, Building, in
            // that order, so an item with several set highlights the earliest.
            carousel.ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
            {
                HomeDetailCarouselModel obj = e.SelectedItem as HomeDetailCarouselModel;

                if (obj.House != null)
                {
                    ChangePageSection(houseLine, houseBtn);
                }
                else if (obj.Room != null)
                {
                    ChangePageSection(roomLine, roomBtn);
                }
                else if (obj.Utilities != null)
                {
                    ChangePageSection(utilitiesLine, utilitiesBtn);
                }
                else if (obj.Building != null)
                {
                    ChangePageSection(buildingLine, buildingBtn);
                }
            };

            // Viewmodel call back to change page tab
            homeDetailViewModel.ChangePage += pos =>
            {
                // Any other string is ignored; e.g. "Next" at position 1 moves to 2.
                if (pos.Equals("Next"))
                {
                    carousel.Position = carousel.Position + 1;
                }
                else if (pos.Equals("Back"))
                {
                    carousel.Position = carousel.Position - 1;
                }
            };
		}

        void ChangePageSection(BoxView line, Button btn)
        {
            // Uses the carousel's current position, so the tap handlers set Position before
            // calling here.
            homeDetailViewModel.RefreshData(carousel.Position);

            // Every underline is cleared first so only the chosen one stays highlighted.
            houseLine.BackgroundColor = Color.Transparent;
            roomLine.BackgroundColor = Color.Transparent;
            utilitiesLine.BackgroundColor = Color.Transparent;
            buildingLine.BackgroundColor = Color.Transparent;

            btn.TextColor = Color.FromHex(AppResources.ColorResources.white);

            if (line != null && btn != null)
            {
                line.BackgroundColor = Color.FromHex(AppResources.ColorResources.btnYellowBg);
            }
        }

        void Handle_Tapped_House(object sender, System.EventArgs e)
        {
            carousel.Position = 0;
            ChangePageSection(houseLine, houseBtn);
        }

        void Handle_Tapped_Room(object sender, System.EventArgs e)
        {
            carousel.Position = 1;
            ChangePageSection(roomLine, roomBtn);
        }

        void Handle_Tapped_Utilities(object sender, System.EventArgs e)
        {
            carousel.Position = 2;
            ChangePageSection(utilitiesLine, utilitiesBtn);
        }

        void Handle_Tapped_Building(object sender, System.EventArgs e)
        {
            carousel.Position = 3;
            ChangePageSection(buildingLine, buildingBtn);
        }

        void Handle_Tapped(object sender, System.EventArgs e)
        {
            // Pops from the application's main page navigation stack rather than this page's
            // Navigation.
            Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
