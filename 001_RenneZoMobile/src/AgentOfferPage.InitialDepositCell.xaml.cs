/*
 * Builds a template whose every cell is a stack layout holding one bold, centered label that shows
 * the bound item's InitialDepositToEscrow value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class AgentOfferPage : CustomPage
    {
        private static DataTemplate CreateInitialDepositTemplate()
        {
            // The factory runs for each cell it creates, so every cell gets its own label and
            // bindings.
            return new DataTemplate(() =>
            {
                // Width is 100 on phones and 120 on tablets.
                var depositLabel = new Label
                {
                    FontSize = 15,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = new OnIdiom<double> { Phone = 100, Tablet = 120 }
                };
                // This path resolves against the cell's BindingContext, the data item.
                depositLabel.SetBinding(Label.TextProperty, "InitialDepositToEscrow");
                // The explicit source with path "." binds the color to that resource value itself,
                // not to a property of the data item.
                depositLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: AppResources.ColorResources.darkGrayText));

                return new StackLayout
                {
                    Children =
                    {
                        depositLabel
                    }
                };
            });
        }
    }
}
