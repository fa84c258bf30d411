/*
 * Shows signage services in a list where tapping an unchecked item makes it the only
 * single-checked one, like a radio group. The highlighted bottom bar entry depends on the current
 * role, then on the opening tab.
 */
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Syncfusion.ListView.XForms;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignagePage : CustomPage
    {
        private SignageViewModel signageViewModel;

        public SignagePage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            signageViewModel = new SignageViewModel(parentTab);
            BindingContext = signageViewModel;
            SlideMenu = new SellerSlidingPanel();

            listSignage.ItemsSource = signageViewModel.SignageData;

            // The handler clears the selection when done, so the same row can be tapped again; the
            // null check skips the event that clearing raises.
            listSignage.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null)
                    return;

                var signageViewModel = this.signageViewModel;

                var wSignageService = (WrappedListItem<PrelistingServiceModel>)e.SelectedItem;
                var wIsSingleChecked = wSignageService.IsSingleChecked;

                // Tapping an item that is already checked changes nothing, so it cannot be
                // unchecked here.
                if (!wIsSingleChecked)
                {
                    // Each item object is modified in place, so rows already shown lose their
                    // check.
                    signageViewModel.SignageData = signageViewModel.SignageData.Select(x =>
                    {
                        x.IsSingleChecked = false;
                        return x;
                    }).ToList();

                    var wSelSignagedService = wSignageService;
                    wSelSignagedService.IsSingleChecked = !wIsSingleChecked;
                }

                ((ListView)sender).SelectedItem = null;
            };

            // Role checks come first, so an agent opened from pre-listing still gets position 2.
            if (Settings.SelectedRole == Roles.AGENT)
                bottomView.SelectedPosition = 2;
            else if (Settings.SelectedRole == Roles.NONE)
                bottomView.SelectedPosition = 5;
            else if (parentTab == ParentTab.PreListing)
                bottomView.SelectedPosition = 5;

        }
    }
}
