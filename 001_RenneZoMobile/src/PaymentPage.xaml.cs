/*
 * Builds the payment screen: binds a new PaymentViewModel, hides the navigation bar, sets a
 * SellerSlidingPanel as slide menu and defaults the date to today locally. Picker Completed
 * handlers copy each choice into the view model by index.
 */
using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class PaymentPage : CustomPage
    {
        PaymentViewModel paymentViewModel;
        public PaymentPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            paymentViewModel = new PaymentViewModel();
            BindingContext = paymentViewModel;
            SlideMenu = new SellerSlidingPanel();
            datepicker.Date = DateTime.UtcNow.ToLocalTime();


            stateTypePicker.Completed += (sender, e) => {
                var picker = sender as Picker;
                // An index of -1 means no selection, so the view model keeps its previous value.
                if (picker.SelectedIndex >= 0)
                {
                    // Stores the Key at the picker's index in Utility.StateList(), so the picker
                    // items must be in the same order as that list.
                    paymentViewModel.SelectedState = Utility.StateList()[picker.SelectedIndex].Key;
                }
            };
            paymentTypePicker.Completed += (sender, e) => {
                var picker = sender as Picker;
                if (picker.SelectedIndex >= 0)
                {
                    paymentViewModel.SelectedPaymentType = paymentViewModel.PaymentTypeList[picker.SelectedIndex];
                }
            };
        }
    }
}
