/*
 * Backs a property edit page for the seller role. The constructor binds a view model, wires the
 * state picker and a photo message subscription, and hides a grid row when the page is shown as a
 * bottom tab. Leaving the zip code entry looks up city and state and writes them to the view
 * model, or clears both and shows an alert. The reset button clears two cached search settings
 * before asking the view model to reload property data. The view model is given this page, so it
 * can call back through UpdateImage and DisplayAlert.
 */
using System;
using System.Collections.Generic;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPropertyPage : CustomPage, IUpdateImage
    {
        /// <summary>
        /// Created once per page and also set as the BindingContext, so the handlers write to the
        /// same object the XAML binds to.
        /// </summary>
        MyPropertyViewModel mypropertyViewModel;
        public MyPropertyPage(bool isBottomTab = false, ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            mypropertyViewModel = new MyPropertyViewModel(this, parentTab);
            BindingContext = mypropertyViewModel;

            SlideMenu = new SellerSlidingPanel();

            statePicker.Completed += (sender, e) =>
            {
                var picker = sender as Picker;
                // SelectedIndex is -1 when nothing is chosen. The index is assumed to line up with
                // the order of Utility.StateList(), and the entry's Key is stored rather than the
                // displayed text.
                if (picker.SelectedIndex >= 0)
                {
                    mypropertyViewModel.SelectedState = Utility.StateList()[picker.SelectedIndex].Key;
                }
            };

            // Row 3 collapses to zero height when the page sits in a bottom tab; otherwise it is
            // 60 units tall.
            layoutGrid.RowDefinitions[3].Height = isBottomTab ? new GridLength(0) : new GridLength(60);

            // Unsubscribing first keeps one handler for this message, since each new page would
            // otherwise add another subscription on the App.
            MessagingCenter.Unsubscribe<App, List<string>>((App)Xamarin.Forms.Application.Current, "MyPropertyMeltavanPhoto");

            MessagingCenter.Subscribe<App, List<string>>((App)Xamarin.Forms.Application.Current, "MyPropertyMeltavanPhoto", (s, selectedPhotos) =>
            {
                // Only the first photo in the list is used, and both the bound property and the
                // image are set on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (selectedPhotos != null && selectedPhotos.Count > 0)
                    {
                        mypropertyViewModel.MainPhotoUrl = selectedPhotos[0];
                        propertyImage.Source = ImageSource.FromUri(new Uri(mypropertyViewModel.MainPhotoUrl));
                    }
                });
            });
        }

        async void Handle_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                var txtCtrl = sender as Entry;
                // Only the entry whose ClassId is "zipcode" triggers a lookup, and empty text
                // skips it.
                if (txtCtrl != null && txtCtrl.ClassId.Equals("zipcode"))
                {
                    string zip = txtCtrl.Text;
                    if (!string.IsNullOrEmpty(zip))
                    {
                        var result = await Utility.GetCityStateByZipCode(zip);

                        var city = result["city"] != null ? result["city"] : "";
                        var state = result["state"] != null ? result["state"] : "";

                        // A missing city or state shows the invalid zip alert. A city of "failed"
                        // means the state value holds the message to show. In both cases city and
                        // state are cleared.
                        if (city == "" || state == "")
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.validzipcode));
                            mypropertyViewModel.City = "";
                            mypropertyViewModel.SelectedState = "";
                        }
                        else if (city == "failed")
                        {
                            DisplayAlert(state);
                            mypropertyViewModel.City = "";
                            mypropertyViewModel.SelectedState = "";
                        }
                        else
                        {
                            // City is upper-cased; state is stored as returned.
                            mypropertyViewModel.City = city.ToUpper();
                            mypropertyViewModel.SelectedState = state;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup is logged, and the view model's city and state
                // keep their previous values.
                ex.LogException();
            }
        }

        void Handle_Tapped(object sender, System.EventArgs e)
        {
            Application.Current.MainPage.Navigation.PushAsync(new PackageOptionsPage());
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            Settings.FirstAmericanValuationSearch = null;
            Settings.PropertyDetailSearch = null;
            // Hides the reset button before the reload.
            mypropertyViewModel.IsVisibleResetMyPropertbtn = false;
            mypropertyViewModel.GetPropertyData();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // On every appearance this clears FindProfAddress and, unless the role is agent,
            // switches the role to seller and reapplies the theme.
            Settings.FindProfAddress = null;
            if (Settings.SelectedRole != Roles.AGENT)
            {
                Settings.SelectedRole = Roles.SELLER;
                App.SetAppThemeResourse();
            }
        }

        public void UpdateImage(ImageSource imageSource)
        {
            propertyImage.Source = imageSource;
        }

        public void DisplayAlert(string alert)
        {
            // The returned task is not awaited, so callers continue before the alert is dismissed.
            Application.Current.MainPage.DisplayAlert(LocalizationResources.error, alert, LocalizationResources.ok);
        }
    }
}
