/*
 * Shows the saved payment methods as a single-choice list, backed by an UpdatePaymentViewModel.
 * Picking a row unchecks all others and shows or hides the CVV and billing-address sections.
 * Picking the "new" row opens UpdatePaymentPage instead of keeping it checked. A static
 * UpdatePaymentObject event hands back edited payment data and reloads the list. Leaving the zip
 * code entry looks up city and state and fills them in, or clears them and shows an error.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class PaymentCreditCardListPage : CustomPage
    {
        /// <summary>
        /// Shared by the selection handler, the update callback and the zip code lookup.
        /// </summary>
        UpdatePaymentViewModel viewModel;
        public PaymentCreditCardListPage(Payment_DTO paymentData, string type)
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            viewModel = new UpdatePaymentViewModel(paymentData, type);
            BindingContext = viewModel;

            this.SlideMenu = new SellerSlidingPanel();

            listViewPaymentList.ItemSelected += async (sender, e) =>
            {
                // Clearing SelectedItem at the end of this handler raises the event again with
                // null, which stops here; the clearing also lets the same row be tapped again.
                if (e.SelectedItem == null) return;

                var item = (WrappedListItem<PaymentListModel>)e.SelectedItem;
                var selectedChecked = item.IsSingleChecked;
                // Tapping a row that is already checked only clears the list selection.
                if (!selectedChecked)
                {
                    // Select unchecks each wrapped item in place; the new collection is assigned
                    // so the bound list refreshes before the tapped row is checked.
                    var list = viewModel.PaymentListModel.Select(x => { x.IsSingleChecked = false; return x; }).ToList();

                    viewModel.PaymentListModel = new ObservableCollection<WrappedListItem<PaymentListModel>>(list);
                    item.IsSingleChecked = !selectedChecked;

                    if (type.Equals(LocalizationResources.creditCard))
                        stcCvv.IsVisible = !item.Item.IsNew;

                    stcBillingAddress.IsVisible = !item.Item.IsNew;

                    if (item.Item.IsNew)
                    {
                        // The "new" row is unchecked again, so it never stays selected, and the
                        // edit page opens with no existing data.
                        item.IsSingleChecked = false;
                        await Application.Current.MainPage.Navigation.PushAsync(new UpdatePaymentPage(null, type));
                    }
                }
                (sender as ListView).SelectedItem = null;
            };

            // This is a static event, so each constructed page adds its own handler.
            UpdatePaymentViewModel.UpdatePaymentObject += (obj) =>
            {
                viewModel._paymentData = obj;
                viewModel.GetReloadData(false);
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var entry = sender as Entry;
                if (entry != null && entry.ClassId.Equals("zipcode"))
                {
                    var zipCode = entry.Text;

                    if (!string.IsNullOrEmpty(zipCode))
                    {
                        var cityStateKeyValues = await Utility.GetCityStateByZipCode(zipCode);
                        // Null city or state values become empty strings, which the next check
                        // treats as an invalid zip code.
                        var city = cityStateKeyValues["city"] != null ? cityStateKeyValues["city"] : "";
                        var state = cityStateKeyValues["state"] != null ? cityStateKeyValues["state"] : "";

                        if (city == "" || state == "")
                        {
                            this.DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.validzipcode));

                            this.viewModel.City = "";
                            this.viewModel.SelectedState = "";
                            return;
                        }
                        // A city of "failed" marks a lookup error, and the state value holds the
                        // message to show.
                        if (city == "failed")
                        {
                            this.DisplayAlert(state);

                            this.viewModel.City = "";
                            this.viewModel.SelectedState = "";
                            return;
                        }

                        this.viewModel.City = city.ToUpper();
                        this.viewModel.SelectedState = state;

                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception is logged, and City and SelectedState are left unchanged.
                ex.LogException();
            }

        }
        public void DisplayAlert(string alert)
        {
            // The alert is not awaited, so callers continue at once.
            Application.Current.MainPage.DisplayAlert(LocalizationResources.error, alert, LocalizationResources.ok);
        }
    }
}
