/*
 * Code-behind for a home-value screen whose carousel switches between value, comparable and
 * agent-verification sections. The constructor builds a HomeValueViewModel, binds it, feeds its
 * listData to the carousel and starts on the value section. Carousel selection and the two header
 * taps then route through ChangePageSection, which moves the yellow underline and sets the button
 * text colour. OnAppearing resets the stored role to seller and reapplies the theme each time the
 * page shows.
 */
using System;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class HomeValuePage : CustomPage
    {
        HomeValueViewModel homeValueViewModel;

        public HomeValuePage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            // The view model keeps the parentTab it was given, and one instance serves as both
            // BindingContext and carousel source.
            homeValueViewModel = new HomeValueViewModel(parentTab);
            this.BindingContext = homeValueViewModel;
            this.SlideMenu = (new SellerSlidingPanel());
            carousel.ItemsSource = homeValueViewModel.listData;
            // Agents get a zero-width second column, which hides it; every other role gets a
            // 5-star share of the width.
            layout.ColumnDefinitions[1].Width = Settings.ActivityByRoleModel?.ActivityByRole == RenneZo.Models.Roles.AGENT ? new GridLength(0) : new GridLength(5, GridUnitType.Star);
            lblHeading.Text = homeValueViewModel.PageSubTitle;
            ChangePageSection(lineValue, btnValue);
            // This reads the role stored before OnAppearing sets SELLER, so it depends on the role
            // from earlier screens.
            if (Settings.SelectedRole == RenneZo.Models.Roles.SELLER && parentTab == ParentTab.MyHome)
            {
                bottomView.SelectedPosition = 1;
            }
            // The handler is attached only after the initial section and heading are set.
            carousel.ItemSelected += Carousel_ItemSelected;
        }

        /// <summary>
        /// Carousels the item selected.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Carousel_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = (e.SelectedItem as HomeValueCarouselModel);
            // Order matters: a ValueTab item goes to the value or comparable section by
            // IsComparableTab, and VerificationTab is checked only when ValueTab is null.
            if (selectedItem.ValueTab != null && !selectedItem.IsComparableTab)
            {
                lblHeading.Text = homeValueViewModel.PageSubTitle;
                searchBar.IsVisible = false;
                ChangePageSection(lineValue, btnValue);

            }
            else if (selectedItem.ValueTab != null && selectedItem.IsComparableTab)
            {
                lblHeading.Text = homeValueViewModel.PageSubTitle;
                searchBar.IsVisible = false;
                ChangePageSection(lineComparable, btnComparable);
            }
            else if (selectedItem.VerificationTab != null)
            {
                searchBar.IsVisible = true;
                // A null line clears both underlines and highlights nothing, while btnValue's text
                // stays white.
                ChangePageSection(null, btnValue);
                GetAgentList();
            }
        }

        void GetAgentList()
        {
            // The agent list loads only while it is null or empty, so returning to the
            // verification tab reuses loaded data.
            if (homeValueViewModel.VerificationTab.VerificationList == null || homeValueViewModel.VerificationTab.VerificationList.Count == 0)
            {
                homeValueViewModel.VerificationTab.LoadUserList();
            }
        }

        /// <summary>
        /// Ons the disappearing.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


        private void ChangePageSection(BoxView line, Button btn)
        {
            // Both underlines are cleared first, so at most one is highlighted after the call.
            lineValue.BackgroundColor = Color.Transparent;
            lineComparable.BackgroundColor = Color.Transparent;
            btn.TextColor = Color.FromHex(ColorResources.white);

            if (line != null && btn != null)
            {
                line.BackgroundColor = Color.FromHex(ColorResources.btnYellowBg);
                btn.TextColor = Color.FromHex(ColorResources.white);
            }
        }
        /// <summary>
        /// Handles home value tapped from CarosalView
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Handle_Tapped_Value(object sender, EventArgs e)
        {
            // Position 0 is the value item and position 1 the comparable item, so these taps rely
            // on listData's order.
            carousel.Position = 0;
            lblHeading.Text = homeValueViewModel.PageSubTitle;
            searchBar.IsVisible = false;
            ChangePageSection(lineValue, btnValue);
        }

        /// <summary>
        /// Handles comparable tapped from CarosalView
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Handle_Tapped_Comparable(object sender, EventArgs e)
        {
            carousel.Position = 1;
            lblHeading.Text = homeValueViewModel.PageSubTitle;
            searchBar.IsVisible = false;
            ChangePageSection(lineComparable, btnComparable);
        }

        /// <summary>
        /// Ons the appearing.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Setting the role on every appearance makes the theme reapplied below follow the
                // seller role.
                Settings.SelectedRole = RenneZo.Models.Roles.SELLER;
                App.SetAppThemeResourse();
            }
            catch (Exception ex)
            {
                // Failures are logged rather than thrown, so the page still appears.
                ex.LogException();
            }
        }
    }
}
