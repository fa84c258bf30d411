/*
 * Builds the header and cell templates for a date column and a purchase-price column on the agent
 * offer page. Each header is a button stacked over a thin bar. The bar's opacity binds to a
 * view-model property, and the view model is looked up first in page resources, then in
 * application resources. Tapping the button runs the column-specific handler, while tapping the
 * bar runs the shared Handle_Tapped.
 */
using System;
using RenneZo.Mobile.AppResources;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class AgentOfferPage : CustomPage
    {
        private DataTemplate CreateDateHeaderTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own views and its own handler subscriptions.
            return new DataTemplate(() => CreateHeader("dateBtn", "dateLine", "Date", LocalizationResources.date, Handle_Tapped_Date, "DateOpacity"));
        }

        private DataTemplate CreateDateCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();

                var dateLabel = new Label
                {
                    FontSize = 15d,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = new OnIdiom<double> { Phone = 100d, Tablet = 120d }
                };
                // "Date" resolves against the row item's binding context and is shown as
                // zero-padded month/day/four-digit year.
                dateLabel.SetBinding(Label.TextProperty, new Binding("Date", stringFormat: "{0:MM/dd/yyyy}"));
                // With the source set to the color and the path ".", the colour itself is bound,
                // so the text colour is constant rather than taken from the row.
                dateLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: ColorResources.grayText));

                layout.Children.Add(dateLabel);
                return layout;
            });
        }

        private DataTemplate CreateOfferHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeader("offerBtn", "offerLine", "PurchasePrice", LocalizationResources.purchasePrice, Handle_Tapped_Offer, "OfferOpacity"));
        }

        private View CreateHeader(string buttonName, string lineName, string classId, string text, EventHandler clicked, string opacityPath)
        {
            var layout = new StackLayout
            {
                Spacing = 0d,
                BindingContext = FindResource("agentofferViewModel")
            };

            var headerButton = new Button
            {
                StyleId = buttonName,
                Style = (Style)FindResource("buttonStyle"),
                ClassId = classId,
                WidthRequest = new OnIdiom<double> { Phone = 100d, Tablet = 120d }
            };
            headerButton.SetBinding(Button.TextProperty, new Binding(".", source: text));
            headerButton.Clicked += clicked;
            headerButton.SetValue(Button.IsAllCapsProperty, false);
            layout.Children.Add(headerButton);

            var underline = new BoxView
            {
                StyleId = lineName,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 4d,
                Margin = new Thickness(0d, -5d, 0d, 0d)
            };
            underline.SetBinding(VisualElement.OpacityProperty, new Binding(opacityPath));
            underline.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: ColorResources.btnYellowBg));

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += Handle_Tapped;
            underline.GestureRecognizers.Add(tapGesture);
            layout.Children.Add(underline);

            return layout;
        }

        private object FindResource(string key)
        {
            object value;
            // Page resources take precedence over application resources; null is returned when
            // neither holds the key.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
