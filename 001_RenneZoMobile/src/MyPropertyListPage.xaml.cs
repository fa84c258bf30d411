/*
 * Lists the user's properties with the injected view model as binding context. Picking a row
 * copies its address into that same view model, closes this page, and then asks the view model to
 * load details for that address.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using RenneZo.Mobile.AppResources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPropertyListPage : CustomPage
    {
        /// <summary>
        /// The same instance serves as BindingContext and as the target of selection writes, so the
        /// page beneath it sees the copied address.
        /// </summary>
        MyPropertyViewModel _mypropertyViewModel;

        public MyPropertyListPage(MyPropertyViewModel mypropertyViewModel)
        {
            _mypropertyViewModel = mypropertyViewModel;
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = mypropertyViewModel;
        }

        async void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Don't do anything if we just de-selected the row.
            if (!(e.SelectedItem is PropertyListingDetail listing)) return;

            // A listing without an Address sets all four fields to null instead of throwing.
            _mypropertyViewModel.Address = listing.Address?.StreetAddress;
            _mypropertyViewModel.City = listing.Address?.City;
            _mypropertyViewModel.Zip = listing.Address?.ZipCode5;
            _mypropertyViewModel.SelectedState = listing.Address?.StateProvince;

            // The page is popped before the details fetch, which reads the fields set above.
            await App.Current.MainPage.Navigation.PopAsync();

            await _mypropertyViewModel.GetPropertyDetailsByAddress();
        }
    }
}
