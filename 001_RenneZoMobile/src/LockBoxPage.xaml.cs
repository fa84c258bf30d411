/*
 * Builds a page that lists lockbox services and lets the user check only one at a time. The
 * constructor creates the view model, binds the page and the list to it, and adds a sliding menu.
 * It then picks which bottom tab is highlighted.
 */
using System.Linq;
using RenneZo.Models;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LockBoxPage : CustomPage
    {
        #region Fields       

        LockBoxViewModel lockboxViewModel;

        #endregion

        #region Constructors

        public LockBoxPage(ParentTab parentTab = ParentTab.None)
		{
			InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            lockboxViewModel = new LockBoxViewModel(parentTab);
            BindingContext = lockboxViewModel;
            SlideMenu = new SellerSlidingPanel();

            listLockbox.ItemsSource = lockboxViewModel.LockBoxData;

            listLockbox.ItemSelected += (sender, e) => {
                // Clearing the selection at the end of this handler raises the event again with
                // null, which this return ignores.
                if (e.SelectedItem == null)
                {
                    return;
                }
                var viewModel = lockboxViewModel;
                var item = (WrappedListItem<PrelistingServiceModel>)e.SelectedItem;
                var newSelectedStatus = item.IsSingleChecked;
                // Tapping an already checked item changes nothing; otherwise every item is
                // unchecked and the tapped one is checked, so if A is checked and B is tapped,
                // only B stays checked.
                if (!newSelectedStatus)
                {
                    viewModel.LockBoxData = viewModel.LockBoxData.Select(x =>
                    {
                        x.IsSingleChecked = false;
                        return x;
                    }).ToList();
                    item.IsSingleChecked = !newSelectedStatus;
                }

                ((ListView)sender).SelectedItem = null;
            };

            // Role is checked before the parent tab, so the parent tab only decides the tab for
            // other roles.
            if (Settings.SelectedRole == Roles.AGENT)
            {
                bottomView.SelectedPosition = 3;
            }
            else if (Settings.SelectedRole == Roles.PUBLIC)
            {
                bottomView.SelectedPosition = 4;
            }
            else if (parentTab == ParentTab.PreListing)
            {
                bottomView.SelectedPosition = 4;
            }
        }

        #endregion
    }
}
