/*
 * Holds a for-sale search filter screen whose controls are bound to a ForSaleFilterViewModel. The
 * constructor either builds a new view model from the given ForSaleViewModel or reuses the passed
 * filter after calling BindData on it. It then hooks picker Completed events that hand the chosen
 * index to the view model, and sets the mile-radius slider. Leaving the zip code entry looks up
 * city and state and copies them into the view model, or shows an alert. Exceptions in the
 * constructor and the zip lookup are logged and not rethrown.
 */
using CarouselView.FormsPlugin.Abstractions;
using RenneZo.Mobile.AppResources;
using Newtonsoft.Json;
using System;
using Syncfusion.ListView.XForms;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class ForSaleFilterPage : CustomPage
    {

        ForSaleFilterViewModel forSaleFilterViewModel;
        int _mapPins;
        /// <summary>
        /// Starts true so that Handle_ValueChanged ignores the first ValueChanged after
        /// construction, which is the one raised when the constructor assigns slider.Value.
        /// </summary>
        bool isSlideMaxValueCall;
        public ForSaleFilterPage(ForSaleViewModel forSaleViewModel, int mapPins, ForSaleFilterViewModel forSaleFilter = null)
        {
            try
            {
                InitializeComponent();

                Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
                isSlideMaxValueCall = true;
                _mapPins = mapPins;
                if (forSaleFilter == null)
                {
                    forSaleFilterViewModel = new ForSaleFilterViewModel(forSaleViewModel);
                }
                else
                {
                    forSaleFilterViewModel = forSaleFilter;
                    forSaleFilterViewModel.BindData();
                }

                this.BindingContext = forSaleFilterViewModel;
                this.SlideMenu = new SellerSlidingPanel();
                // The index is passed even when it is -1 (nothing selected), unlike the beds,
                // baths and state pickers below, which guard against it.
                minPricePicker.Completed += (sender, e) =>
                {
                    Xamarin.Forms.Picker picker = sender as Xamarin.Forms.Picker;
                    forSaleFilterViewModel.FillMaxPrices(picker.SelectedIndex);
                };

                minBedsPicker.Completed += (sender, e) =>
                {
                    Xamarin.Forms.Picker picker = sender as Xamarin.Forms.Picker;
                    // SelectedIndex is -1 when no item is chosen, so MaxBeds is only set for a
                    // real selection.
                    if (picker.SelectedIndex >= 0)
                        forSaleFilterViewModel.MaxBeds = forSaleFilterViewModel.FillBeds(picker.SelectedIndex);
                };

                minBathsPicker.Completed += (sender, e) =>
                {
                    Xamarin.Forms.Picker picker = sender as Xamarin.Forms.Picker;
                    // Baths use the same guard and also derive MaxBaths through FillBeds.
                    if (picker.SelectedIndex >= 0)
                        forSaleFilterViewModel.MaxBaths = forSaleFilterViewModel.FillBeds(picker.SelectedIndex);
                };

                minSqFtPicker.Completed += (sender, e) =>
                {
                    Xamarin.Forms.Picker picker = sender as Xamarin.Forms.Picker;
                    forSaleFilterViewModel.FillMaxSqFt(picker.SelectedIndex);
                };

                minYearBuiltPicker.Completed += (sender, e) =>
                {
                    Xamarin.Forms.Picker picker = sender as Xamarin.Forms.Picker;
                    forSaleFilterViewModel.MaxYearBuilt = forSaleFilterViewModel.FillYearBuilt(picker.SelectedIndex);
                };

                // The radius comes from the saved filter's MileRadius when present. Otherwise it
                // falls back to 1 mile and also formats the MileRadius label, which the
                // saved-value branch leaves as the view model already has it.
                if (forSaleFilterViewModel.SelectedPropertyFilter != null)
                {
                    if (forSaleFilterViewModel.SelectedPropertyFilter.MileRadius != null)
                    {
                        forSaleFilterViewModel.MileRadiusValue = Convert.ToDouble(forSaleFilterViewModel.SelectedPropertyFilter.MileRadius);
                        slider.Value = forSaleFilterViewModel.MileRadiusValue;
                    }
                    else
                    {
                        forSaleFilterViewModel.MileRadiusValue = 1;
                        forSaleFilterViewModel.MileRadius = string.Format(LocalizationResources.milesValue, forSaleFilterViewModel.MileRadiusValue);
                        slider.Value = 1;
                    }
                }
                else
                {
                    forSaleFilterViewModel.MileRadiusValue = 1;
                    forSaleFilterViewModel.MileRadius = string.Format(LocalizationResources.milesValue, forSaleFilterViewModel.MileRadiusValue);
                    slider.Value = 1;
                }

                // Lets the view model put the slider back to 1; that change reaches
                // Handle_ValueChanged like a user move unless the first-call flag is still set.
                forSaleFilterViewModel.ResetSliderValue += () =>
                {
                    slider.Value = 1;
                };

                statePicker.Completed += (sender, e) =>
                {
                    Xamarin.Forms.Picker picker = sender as Xamarin.Forms.Picker;
                    // Assumes the picker items are in the same order as Utility.StateList(); the
                    // Key of the entry at that index is stored, not the display text.
                    if (picker.SelectedIndex >= 0)
                        forSaleFilterViewModel.SelectedState = Utility.StateList()[picker.SelectedIndex].Key;
                };
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        private void Handle_ValueChanged(object sender, Xamarin.Forms.ValueChangedEventArgs args)
        {

            // Skips exactly one call and clears the flag, so every later slider change updates
            // MileRadiusValue.
            if (isSlideMaxValueCall)
            {
                isSlideMaxValueCall = false;
                return;
            }

            var newValue = args.NewValue;
            forSaleFilterViewModel.MileRadiusValue = newValue;
        }

        async void Handle_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {

            try
            {

                Entry entry = sender as Entry;
                // ClassId tells the zip code entry apart from any other entry sharing this
                // handler; other entries are ignored.
                if (entry != null && entry.ClassId.Equals("zipcode"))
                {
                    var zipCode = entry.Text;
                    if (!String.IsNullOrEmpty(zipCode))
                    {
                        var dic = await Utility.GetCityStateByZipCode(zipCode);
                        // Null dictionary values become empty strings so the checks below can
                        // compare against "".
                        var city = dic["city"] != null ? dic["city"] : "";
                        var state = dic["state"] != null ? dic["state"] : "";

                        // A missing city or state is treated as an invalid zip: a validation alert
                        // is shown and both fields are cleared.
                        if (city == "" || state == "")
                        {
                            DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.validzipcode));
                            forSaleFilterViewModel.City = "";
                            forSaleFilterViewModel.SelectedState = "";
                        }
                        else if (city == "failed")
                        {
                            // When the lookup reports "failed" as the city, the state value holds
                            // the message to show.
                            DisplayAlert(state);
                            forSaleFilterViewModel.City = "";
                            forSaleFilterViewModel.SelectedState = "";
                        }
                        else
                        {
                            // The city is stored upper-cased; the state is stored as returned.
                            forSaleFilterViewModel.City = city.ToUpper();
                            forSaleFilterViewModel.SelectedState = state;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Shows the alert on the application's main page rather than on this page; the returned
        /// task is not awaited, so callers continue at once.
        /// </summary>
        public void DisplayAlert(string alert)
        {
            Xamarin.Forms.Application.Current.MainPage.DisplayAlert(LocalizationResources.error, alert, LocalizationResources.ok);
        }
    }
}
