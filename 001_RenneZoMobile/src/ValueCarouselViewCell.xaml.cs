/*
 * Code-behind for a carousel cell view. It clears the selection on two lists so rows don't stay
 * highlighted. It takes the ValueTab from a HomeValueCarouselModel binding context and forwards
 * save clicks to it.
 */
using Xamarin.Forms;
using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
    public partial class ValueCarouselViewCell : ContentView
    {
        /// <summary>
        /// This is set in OnBindingContextChanged. It stays null until a HomeValueCarouselModel
        /// context arrives.
        /// </summary>
        private ValueTabModel valueTab;
        public ValueCarouselViewCell()
        {
            InitializeComponent();
            listAVM.ItemSelected += (sender, e) =>
            {
                // Resetting SelectedItem to null raises ItemSelected again, so this check stops
                // the handler from looping.
                if (listAVM.SelectedItem != null)
                {
                    listAVM.SelectedItem = null;
                }
            };

            listPropertyHistory.ItemSelected += (sender, e) =>
            {
                if (listPropertyHistory.SelectedItem != null)
                {
                    listPropertyHistory.SelectedItem = null;
                }
            };
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is HomeValueCarouselModel)
            {
                HomeValueCarouselModel homeValueCarouselModel = (HomeValueCarouselModel)BindingContext;
                valueTab = (homeValueCarouselModel).ValueTab;
            }
        }

        /// <summary>
        /// If no ValueTab has been captured yet, the click does nothing.
        /// </summary>
        void Handle_SaveClicked(object sender, System.EventArgs e) => valueTab?.TapOnSaveButton();
    }
}
