/*
 * Sets up a seller page whose list of prelisting services acts as a single-choice list: tapping an
 * unchecked row makes it the only checked row. The view model is created first, because both the
 * bindings and the list read from it.
 */
using System.Linq;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeInspectionPage : CustomPage
    {
        private HomeInspectionViewModel inspectionViewModel;
        public HomeInspectionPage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, ""); NavigationPage.SetHasNavigationBar(this, false);
            inspectionViewModel = new HomeInspectionViewModel(parentTab);
            BindingContext = inspectionViewModel;
            SlideMenu = new SellerSlidingPanel();

            listHomeInspection.ItemsSource = inspectionViewModel.HomeInspectionData;

            listHomeInspection.ItemSelected += (sender, e) =>
            {
                // Clearing SelectedItem at the end of the handler raises ItemSelected again with
                // null, which is ignored here.
                if (e.SelectedItem == null)
                    return;

                var vm = inspectionViewModel;
                var selectedItem = (WrappedListItem<PrelistingServiceModel>)e.SelectedItem;
                var isChecked = selectedItem.IsSingleChecked;

                if (!isChecked)
                {
                    // ToList forces the lazy Select to run, so every flag is cleared before the
                    // tapped row is set. Tapping an already checked row changes nothing.
                    vm.HomeInspectionData = vm.HomeInspectionData.Select(x => { x.IsSingleChecked = false; return x; }).ToList();
                    selectedItem.IsSingleChecked = !isChecked;
                }

                ((ListView)sender).SelectedItem = null;
            };
        }
    }
}
