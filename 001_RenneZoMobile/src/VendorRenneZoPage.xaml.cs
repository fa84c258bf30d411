/*
 * Shows the vendor list for a home service request, with a view model built from that request and
 * a caller-supplied type object as its binding context. Tapping a row opens that item's detail
 * page, and a calendar image opens a calendar for the professional role. A select button toggles a
 * vendor's selection, which updates the submit state and badge count held on the view model. Each
 * time the page appears, the app switches to the seller role and reapplies its theme.
 */
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using SlideOverKit;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorRenneZoPage : CustomPage
    {
        private VendorRenneZoViewModel vendorRenneZoViewModel;
        private object _classType;
        /// <summary>
        /// Initializes a new instance of the <see cref="T:RenneZo.Mobile.VendorRenneZoPage"/> class.
        /// </summary>
        /// <param name="objHomeImprovementRequest">Object home improvement request.</param>
        /// <param name="classType">Class type</param>
        public VendorRenneZoPage(HomeServiceRequest objHomeImprovementRequest, object classType)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            vendorRenneZoViewModel = new VendorRenneZoViewModel(objHomeImprovementRequest,classType);
            BindingContext = vendorRenneZoViewModel;
            SlideMenu = new SellerSlidingPanel();
            // Clearing SelectedItem raises ItemSelected again with null, which the check skips, so
            // rows never stay highlighted.
            listVendor.ItemSelected += (sender, e) =>
                {
                    if (listVendor.SelectedItem != null)
                    {
                        listVendor.SelectedItem = null;
                    }
                };
        }

        void Handle_Tapped_Assign(object sender, EventArgs e)
        {
        }

        void Handle_Tapped_Selected(object sender, EventArgs e)
        {
            // Users who are not logged in get a message, and no selection changes.
            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }

            Button btnSelect = sender as Button;
            // The button's ClassId carries the vendor's Id, which links the tapped button to its
            // list entry.
            var selectedItem = vendorRenneZoViewModel.VendorList.FirstOrDefault(x => x.Id.Equals(btnSelect.ClassId));
            // Vendors whose IsEnabled is true are left unchanged.
            if (selectedItem.IsEnabled)
                return;

            selectedItem.IsSelected = !selectedItem.IsSelected;
            vendorRenneZoViewModel.IsSubmitEnabled = true;
            // Submit stays enabled while any vendor is selected or shows its assign button. For
            // example, deselecting the only selected vendor when no assign buttons are visible
            // turns it off.
            if (vendorRenneZoViewModel.VendorList.Where(x => x.IsSelected || x.IsVisibleAssignBtn).Count() == 0)
                vendorRenneZoViewModel.IsSubmitEnabled = false;
            // The badge counts only selected vendors, not those with assign buttons.
            vendorRenneZoViewModel.BadgeCount = vendorRenneZoViewModel.VendorList.Count(x => x.IsSelected);
        }

        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var vendorDetail = e.Item as HomeValueListItem;
            Application.Current.MainPage.Navigation.PushAsync(new VendorDetailPage(vendorDetail));
        }

        async void Handle_Tapped_Calendar(object sender, EventArgs e)
        {
            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }
            var image = sender as Image;
            // The image's ClassId is passed as the calendar's identifier.
            Application.Current.MainPage.Navigation.PushAsync(new CommonCalendarPage(image.ClassId, Roles.PROFESSIONAL));
        }

        void Handle_Clicked(object sender, EventArgs e)
        {
            // A click that Utility reports as a double click is dropped, so vendor data is not
            // requested twice.
            if (Utility.IsDoubleClick())
            {
                Console.WriteLine("Double Tap");
                return;
            }
            vendorRenneZoViewModel.GetVendorData();
        }

        protected override void OnAppearing()
        {
            try
            {
                // Failures here are logged rather than thrown, so the page still appears.
                base.OnAppearing();
                // Set App color scheme.
                Settings.SelectedRole = Roles.SELLER;
                App.SetAppThemeResourse();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }
}
