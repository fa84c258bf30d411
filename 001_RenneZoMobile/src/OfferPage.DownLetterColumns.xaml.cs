/*
 * Builds the views for the offer page's letter and down-payment columns. Two label templates share
 * one centered-label factory, the buyers button template adds an underline bar, and the down label
 * is built directly as a view. FindResource supplies the view model and button style, checking the
 * page's resources before the application's.
 */
using Xamarin.Forms;
using FFImageLoading.Transformations;

#region Azure
using Microsoft.Azure.Search;
using Microsoft.Azure.Search.Models;
using Microsoft.WindowsAzure.Storage;
#endregion
using Xamarin.Forms.Xaml;
using RenneZo.Mobile.AppResources;
using Syncfusion.SfPdfViewer.XForms;

namespace RenneZo.Mobile
{
    public partial class OfferPage : CustomPage
    {
        private DataTemplate CreatePreApproveLetterTemplate()
        {
            return CreateCenteredLabelTemplate("lblPreApprove", "PreApproveLetter");
        }

        private DataTemplate CreateBuyerLetterTemplate()
        {
            return CreateCenteredLabelTemplate("lblBuyerLetter", "BuyerLetter");
        }

        /// <summary>
        /// The label text binds to path on the row's binding context. The color binds to "." with
        /// ColorResources.grayText as the source, so the color is that resource value itself and
        /// not a row property.
        /// </summary>
        private DataTemplate CreateCenteredLabelTemplate(string automationId, string path)
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    AutomationId = automationId,
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Xamarin.Forms.Label.TextProperty, path);
                label.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding(".", source: ColorResources.grayText));

                var layout = new StackLayout();
                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateBuyersButtonTemplate()
        {
            return new DataTemplate(() =>
            {
                // BindingContext comes from FindResource, so it is null when "offerViewModel" is
                // in neither dictionary. BuyerOpacity then has nothing to resolve against.
                var layout = new StackLayout
                {
                    Spacing = 0,
                    BindingContext = FindResource("offerViewModel")
                };

                var buyersBtn = new Button
                {
                    StyleId = "buyersBtn",
                    AutomationId = "btnBuyerLetter",
                    ClassId = "BuyerLetter",
                    Style = (Style)FindResource("buttonStyle")
                };
                buyersBtn.SetBinding(Xamarin.Forms.Button.TextProperty, new Binding(".", source: LocalizationResources.buyerLetter));
                buyersBtn.Clicked += Handle_Tapped_BuyersLetter;
                buyersBtn.SetValue(Button.IsAllCapsProperty, false);
                // OnIdiom picks 120 on phones and 140 on tablets. Other idioms get the default, 0.
                buyersBtn.WidthRequest = new OnIdiom<double> { Phone = 120d, Tablet = 140d };
                layout.Children.Add(buyersBtn);

                var buyersLine = new BoxView
                {
                    StyleId = "buyersLine",
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 4d,
                    Margin = new Thickness(0d, -5d, 0d, 0d)
                };
                buyersLine.SetBinding(VisualElement.OpacityProperty, "BuyerOpacity");
                buyersLine.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: ColorResources.btnYellowBg));
                var tap = new TapGestureRecognizer();
                // Tapping the bar runs Handle_Tapped, which is not the Handle_Tapped_BuyersLetter
                // handler the button's click runs.
                tap.Tapped += Handle_Tapped;
                buyersLine.GestureRecognizers.Add(tap);
                layout.Children.Add(buyersLine);

                return layout;
            });
        }

        /// <summary>
        /// Returns a single built view rather than a DataTemplate, so each call creates a new
        /// label.
        /// </summary>
        private object LoadDownLabelTemplate()
        {
            var layout = new StackLayout();

            var lblDown = new Label
            {
                AutomationId = "lblDown",
                FontSize = 15d,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // "{0:N} %" uses the current culture's number format, two decimals by default. A Down
            // of 20 shows "20.00 %" under en-US.
            lblDown.SetBinding(Label.TextProperty, new Binding("Down", stringFormat: "{0:N} %"));
            lblDown.SetBinding(Label.TextColorProperty, new Binding(".", source: ColorResources.grayText));
            layout.Children.Add(lblDown);

            return layout;
        }

        private object FindResource(string key)
        {
            // Page resources take precedence over application resources with the same key. The
            // method returns null if neither dictionary has the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
