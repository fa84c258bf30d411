/*
 * Carousel item view that, when its binding context becomes a HomeValueCarouselModel, keeps that
 * model's ValueTab in a field.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class ComparableCarouselViewCell : ContentView 
    {
        public ComparableCarouselViewCell()
        {
            InitializeComponent();
        }



        ValueTabModel valueTab;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null or other binding context leaves the earlier valueTab unchanged.
            if (BindingContext is HomeValueCarouselModel)
            {
                var tabmodel = (HomeValueCarouselModel)BindingContext;
                valueTab = tabmodel.ValueTab;
            }
        }
    }
}
