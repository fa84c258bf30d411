/*
 * Drives a home-service search screen whose state lives in a HomeServiceSearchViewModel that it
 * creates and binds. The constructor hides the navigation bar and wires two handlers. The state
 * picker copies a state key into the view model. The lockbox list keeps a single checked option
 * and fills or clears the address fields to match. When the zip entry loses focus,
 * Handle_Unfocused looks up city and state for that zip and writes them to the view model, or
 * shows an alert and blanks them. Exceptions in each handler are logged and not rethrown.
 */
using System;
using System.Linq;
using Syncfusion.SfSchedule.XForms;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Plugin.Media;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;

namespace RenneZo.Mobile
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class HomeServiceSearchPage : CustomPage
    {
        #region Constructor
        HomeServiceSearchViewModel viewModel;

        public HomeServiceSearchPage(Models.HomeServiceType serviceType, ParentTab parentTab = ParentTab.None, ServiceType serviceSubType = ServiceType.Services,string fromPage="findpro")
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, "");
                NavigationPage.SetHasNavigationBar(this, false);
                viewModel = new HomeServiceSearchViewModel(serviceType, parentTab, serviceSubType,fromPage);
                BindingContext = viewModel;
                SlideMenu = new SellerSlidingPanel();
			
                statePicker.Completed += (sender, e) =>
                  {
                      var picker = sender as Picker;
                      if (picker.SelectedIndex >= 0)
                      {
                          // The picker's index is used directly into Utility.StateList(), so the
                          // picker items must be in the same order as that list; the stored value
                          // is the entry's Key, not its display text.
                          viewModel.SelectedState = Utility.StateList()[picker.SelectedIndex].Key;
                      }
                  };

                listLockbox.ItemSelected += (sender, e) =>
                {
                    try
                    {
                        // Setting SelectedItem to null at the end of this handler raises
                        // ItemSelected again with a null item, and this return ends that second
                        // call.
                        if (e.SelectedItem == null)
                            return;

                        var item = (WrappedListItem<PrelistingServiceModel>)e.SelectedItem;
                        // Records the checked state before anything changes, so the toggle below
                        // acts on what the user tapped.
                        bool checkItem = item.IsSingleChecked;
                        // Only the home-address option prefills from the saved property details,
                        // and if those are null the fields keep their current values; every other
                        // option clears all four fields.
                        if (item.Item.ContentLabel.Equals(AppResources.LocalizationResources.homeAddress))
                        {
                            var propertyDetail = Settings.PropertyDetail;
                            if (propertyDetail != null)
                            {
                                // Setting address prefillment
                                viewModel.Address = propertyDetail?.Address?.StreetAddress;
                                viewModel.City = propertyDetail?.Address?.City;
                                viewModel.SelectedState = propertyDetail?.Address?.StateProvince;
                                viewModel.Zip = propertyDetail?.Address?.ZipCode5;
                            }
                        }
                        else
                        {
                            viewModel.Address = string.Empty;
                            viewModel.City = string.Empty;
                            viewModel.SelectedState = string.Empty;
                            viewModel.Zip = string.Empty;
                        }

                        // Tapping an option that is already checked leaves the checks as they are;
                        // otherwise every item is unchecked, ListData is replaced by a new list
                        // and then the tapped item is checked.
                        if (!checkItem)
                        {
                            viewModel.ListData = viewModel.ListData.Select(x =>
                             {
                                 x.IsSingleChecked = false;
                                 return x;
                             }).ToList();
                            item.IsSingleChecked = !checkItem;
                        }

                        ((ListView)sender).SelectedItem = null;
                    }catch(Exception ex)
                    {
                        ex.LogException();
                    }
                };
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region Function
        async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var txtZipCode = sender as Entry;
                // Only entries whose ClassId is "zipcode" trigger a lookup, and an empty zip does
                // nothing.
                if (txtZipCode != null && txtZipCode.ClassId.Equals("zipcode"))
                {
                    var zip = txtZipCode.Text;
                    if (!string.IsNullOrEmpty(zip))
                    {
                        Dictionary<string, string> data = await Utility.GetCityStateByZipCode(zip);
                        // A missing "city" or "state" key throws and ends in the catch below; a
                        // null value becomes "", which fails the next check.
                        var city = data["city"] != null ? data["city"] : "";
                        var state = data["state"] != null ? data["state"] : "";
                        if (city == "" || state == "")
                        {
                            DisplayAlert(String.Format(AppResources.LocalizationResources.validateField, AppResources.LocalizationResources.validzipcode));
                            viewModel.City = "";
                            viewModel.SelectedState = "";
                            return;
                        }

                        // A city of "failed" marks a failed lookup, and the state slot then holds
                        // the message shown to the user.
                        if (city == "failed")
                        {
                            DisplayAlert(state);
                            viewModel.City = "";
                            viewModel.SelectedState = "";
                            return;
                        }
                        // The city is stored in upper case and the state as returned.
                        viewModel.City = city.ToUpper();
                        viewModel.SelectedState = state;
                    }
                }
            }
            catch(Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Shows a one-button error dialog on the application's main page; it is not awaited, so
        /// callers continue at once.
        /// </summary>
        public void DisplayAlert(string alert)
        {
            Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.error, alert, AppResources.LocalizationResources.ok);
        }
        #endregion
    }
}
