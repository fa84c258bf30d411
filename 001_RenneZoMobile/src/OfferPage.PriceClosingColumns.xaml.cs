/*
 * Builds three Xamarin.Forms DataTemplates for OfferPage's price and closing columns: a price cell
 * bound to PurchasePrice, a closing-column header holding a button and an underline bar, and an
 * escrow cell bound to EscrowPeriod. The cells bind against whatever context the hosting control
 * gives each instance. The header instead takes its context from the "offerViewModel" resource, so
 * its underline reads ClosingOpacity from there. Colors and button text come from AppResources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class OfferPage : CustomPage
    {
        DataTemplate CreatePriceTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every use gets
            // its own label and layout.
            return new DataTemplate(() =>
            {
                var priceLabel = new Label
                {
                    AutomationId = "lblPrice",
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = new OnIdiom<double> { Phone = 70d, Tablet = 100d }
                };
                priceLabel.SetBinding(Label.TextProperty, "PurchasePrice");
                // The path "." with an explicit source binds to the resource value itself rather
                // than to a property of the cell's context.
                priceLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: AppResources.ColorResources.darkGrayText));

                var layout = new StackLayout();
                layout.Children.Add(priceLabel);
                return layout;
            });
        }

        DataTemplate CreateClosingHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Spacing = 0d,
                    BindingContext = FindResource("offerViewModel")
                };

                var closingBtn = new Button
                {
                    StyleId = "closingBtn",
                    AutomationId = "btnClosing",
                    ClassId = "EscrowPeriod",
                    Style = (Style)FindResource("buttonStyle"),
                    WidthRequest = new OnIdiom<double> { Phone = 120d, Tablet = 140d }
                };
                closingBtn.SetBinding(Button.TextProperty, new Binding(".", source: AppResources.LocalizationResources.escrowPeriod));
                // Clicking the button and tapping the underline go to two different handlers.
                closingBtn.Clicked += Handle_Tapped_Closing;
                // Keeps the localized text in its own casing instead of upper case.
                closingBtn.SetValue(Button.IsAllCapsProperty, false);
                layout.Children.Add(closingBtn);

                var closingLine = new BoxView
                {
                    StyleId = "closingLine",
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 4d,
                    Margin = new Thickness(0d, -5d, 0d, 0d)
                };
                // The resource's ClosingOpacity sets how visible the underline is.
                closingLine.SetBinding(VisualElement.OpacityProperty, "ClosingOpacity");
                closingLine.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: AppResources.ColorResources.btnYellowBg));
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += Handle_Tapped;
                closingLine.GestureRecognizers.Add(tapGesture);
                layout.Children.Add(closingLine);

                return layout;
            });
        }

        DataTemplate CreateEscrowPeriodTemplate()
        {
            return new DataTemplate(() =>
            {
                var escrowLabel = new Label
                {
                    AutomationId = "lblEscrowPeriod",
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                escrowLabel.SetBinding(Label.TextProperty, "EscrowPeriod");
                escrowLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: AppResources.ColorResources.grayText));

                var layout = new StackLayout();
                layout.Children.Add(escrowLabel);
                return layout;
            });
        }
    }
}
