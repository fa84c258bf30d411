/*
 * Code-behind for a seller checklist screen that hides the navigation bar, binds a checklist view
 * model and attaches a slide-out panel. Tapping a row toggles that item's selection and has the
 * view model refresh. Tapping a row's layout opens the activity log for the item's service. The
 * checklist is saved through the view model whenever the page disappears.
 */
using SlideOverKit;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SellerChecklistPage : CustomPage
    {
        SellerChecklistViewModel sellerChecklistViewModel;
        public SellerChecklistPage()
        {
            InitializeComponent();
           NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            sellerChecklistViewModel = new SellerChecklistViewModel();
            BindingContext = sellerChecklistViewModel;
            this.SlideMenu = new SellerSlidingPanel();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs on every disappearance, including when Handle_Tapped pushes the activity log
            // page on top.
            sellerChecklistViewModel?.SaveCheckList();
        }

        private void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var checkList = (e.Item) as CheckListItem;
            // Selection is tracked by each item's IsSelected flag, so the list's own SelectedItem
            // is cleared on every tap.
            if (listView.SelectedItem != null)
            {
                listView.SelectedItem = null;
            }
            checkList.IsSelected = !checkList.IsSelected;
            sellerChecklistViewModel.DataRefreshView(false);
        }

        void Handle_Tapped(object sender, EventArgs e)
        {
            var checkList = (sender as StackLayout).BindingContext as CheckListItem;
            // Navigation goes through the application's main page, not this page's own Navigation.
            if (checkList != null)
                Application.Current.MainPage.Navigation.PushAsync(new ActivitiesLogBySellerCheckListPage(false, Configuration.ListingId, checkList.Service));
        }
    }
}
