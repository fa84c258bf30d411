/*
 * Shows a seller's requests for a chosen property and lets the seller open the quotes for any
 * request. The constructor builds the view model from fromPage, binds it and wires the property
 * picker. Picking a property stores its property and listing ids and reloads the requests. Tapping
 * a request opens its quotes using those stored ids. Each time the page appears, the role is set
 * to seller and the theme is reapplied.
 */
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using System;
using System.Linq;
using Xamarin.Forms;
using Syncfusion.ListView.XForms;
using SlideOverKit;

namespace RenneZo.Mobile
{
    public partial class SellerRequestPage : CustomPage
    {
        #region Constructor
        SellerRequestViewModel viewModel;
        public SellerRequestPage(string fromPage)
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasBackButton(this, false);
                NavigationPage.SetHasNavigationBar(this, false);
                viewModel = new SellerRequestViewModel(fromPage);
                BindingContext = viewModel;
                SlideMenu = new SellerSlidingPanel();
                // Completed fires when the picker closes, so the request list is reloaded only
                // after a choice is confirmed.
                propertyPicker.Completed += (sender, e) =>
                {
                    try
                    {
                        var propertypicker = sender as Xamarin.Forms.Picker;
                        // A SelectedIndex of -1 means nothing was chosen, so the current data is
                        // kept.
                        if (propertypicker.SelectedIndex >= 0)
                        {
                            viewModel.SelectedProperty = viewModel.PropertyPickerList[propertypicker.SelectedIndex];
                            viewModel.SearchText = string.Empty;
                            // The match ignores case, so "Main St" matches "main st"; if nothing
                            // matches, obj is null, reading its ids throws, and the outer catch
                            // logs the error.
                            var obj = viewModel.PropertyData.FirstOrDefault(x => x.SearchResult.ToLower().Equals(viewModel.SelectedProperty.ToLower()));
                            viewModel.PropertyId = obj.PropertyId;
                            viewModel.ListingId = obj.ListingId;
                            viewModel.GetRequestData(obj.PropertyId, obj.ListingId);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                };
                // Row 1 collapses to zero height only when fromPage is exactly "sell"; any other
                // value keeps it at 60.
                gridLayout.RowDefinitions[1].Height = fromPage.Equals("sell") ? new GridLength(0) : new GridLength(60);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        void Handle_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            var list = e.ItemData as RequestsList;
            // These ids come from the last property picked, so they are whatever the view model
            // started with until a property is chosen.
            Application.Current.MainPage.Navigation.PushAsync(new QuotesPage(LocalizationResources.quotes, list.Id,viewModel.ListingId,viewModel.PropertyId));
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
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
