/*
 * Sets up a dashboard page whose layout and theme depend on the user's role. The constructor loads
 * the XAML, binds a new view model, attaches a sliding seller panel as the slide menu, feeds the
 * carousel from the view model's pages and sizes the main grid rows from the stored role. The
 * top-bar click opens that slide menu. SetAppThemeResourse applies a role's color theme and then
 * saves the role in Settings.
 */
using SlideOverKit;
using RenneZo.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserDashboardPage : CustomPage
    {
        // -------------------------------------------------
        // ---------------- Core Variables -----------------
        // -------------------------------------------------
        UserDashboardViewModel userDashboardViewModel;
        /// <summary>
        /// Assigned to SlideMenu in the constructor, so it is the panel that ShowMenu opens.
        /// </summary>
        SellerSlidingPanel sellerSlidingPanel;

        // -------------------------------------------------
        // ---------------- Variables ----------------------
        // -------------------------------------------------
        Roles _selectedTab;

        // -------------------------------------------------
        // --------------- Page Loader -----------------------
        // -------------------------------------------------
        public UserDashboardPage(Roles selectedTab = Roles.SELLER)
        {
            // Must run first, because carousel and layoutMainGrid are created from the XAML here
            // and used below.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // ---For Initialze Variable
            _selectedTab = selectedTab;
            userDashboardViewModel = new UserDashboardViewModel();
            BindingContext = userDashboardViewModel;
            sellerSlidingPanel = new SellerSlidingPanel();
            SlideMenu = sellerSlidingPanel;
            // ---Assigning Pages ----
            carousel.ItemsSource = userDashboardViewModel.Pages;

            // The row sizes come from Settings.SelectedRole, not from selectedTab. For
            // PROFESSIONAL, rows are 2* and 8*, which splits the height 20% and 80%. For other
            // roles, row 0 fits its content (Auto) and row 1 fills the rest.
            layoutMainGrid.RowDefinitions[0].Height = Settings.SelectedRole == Roles.PROFESSIONAL ? new GridLength(2, GridUnitType.Star) : new GridLength(1, GridUnitType.Auto); layoutMainGrid.RowDefinitions[1].Height = Settings.SelectedRole == Roles.PROFESSIONAL ? new GridLength(8, GridUnitType.Star) : new GridLength(1, GridUnitType.Star);
        }

        // -------------------------------------------------
        // -----------Top Bar Click-------------------------
        // -------------------------------------------------

        void Handle_Clicked(object sender, EventArgs e)
        {
            ShowMenu();
        }

        void SetAppThemeResourse(Roles role)
        {
            // PROFESSIONAL and any role not listed fall through to the default theme.
            switch (role)
            {
                case Roles.AGENT:
                    RoleThemeColor.AgentThemeColor();
                    break;
                case Roles.BUYER:
                    RoleThemeColor.BuyerThemeColor();
                    break;
                case Roles.SELLER:
                    RoleThemeColor.SellerThemeColor();
                    break;
                case Roles.VENDOR:
                    RoleThemeColor.VendorThemeColor();
                    break;
                default:
                    RoleThemeColor.DefaultThemeColor();
                    break;
            }

            // The role is saved after its theme is applied, and page constructors read it later to
            // size the grid rows.
            Settings.SelectedRole = role;
        }
    }
}
