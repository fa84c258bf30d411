/*
 * Wires the date picker's selection handler to the page's lifetime. It subscribes
 * OnItemSelected_Date when the page appears, and it unsubscribes and hides the picker when the
 * page disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.Data;
using RenneZo.Mobile.AppResources;
using FFImageLoading.Forms;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitorsPage : CustomPage
    {
        #region OVERRIDE - OnAppearing

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing here and unsubscribing in OnDisappearing keeps repeated navigation from
            // stacking duplicate handlers.
            this.pickerElementsDate.ItemSelected += OnItemSelected_Date;
        }

        #endregion

        #region OVERRIDE - OnDisappear

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.pickerElementsDate.ItemSelected -= OnItemSelected_Date;
            // The picker is hidden on leaving, so it starts closed the next time the page appears.
            this.pickerElementsDate.IsVisible = false;
        }

        #endregion
    }
}
