/*
 * Builds two views for an initial deposit column on the offer page and defines a data grid style.
 * CreateInitialDepositTemplate returns a button over a thin yellow bar. The bar's opacity follows
 * InitialDepositeOpacity on the offerViewModel resource. A click on the button goes to
 * Handle_Tapped_InitialDeposite. CreateInitialDepositAmountTemplate returns a centred gray label
 * showing InitialDepositToEscrow. DefaultStyle overrides Syncfusion DataGridStyle hooks for grid
 * lines, header colors, sort indicator images and the selection color.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Mobile.AppResources;
using Acr.UserDialogs;
using System.Web;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.Messaging;
using System.Net.Http;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using FFImageLoading.Forms;

namespace RenneZo.Mobile
{
    public partial class OfferPage : CustomPage
    {
        private View CreateInitialDepositTemplate()
        {
            // Both children share this BindingContext, taken from the page resource
            // "offerViewModel", so the opacity path binding below resolves against that view model
            // and not against the page.
            var layout = new StackLayout
            {
                Spacing = 0,
                BindingContext = FindResource("offerViewModel")
            };

            var initialDepositBtn = new Button
            {
                AutomationId = "btnInitialDeposit",
                ClassId = "InitialDepositToEscrow",
                IsVisible = true,
                Style = (Style)FindResource("buttonStyle"),
                IsAllCaps = false
            };
            // A Binding with a Source and no path binds to the source object itself, so the text
            // is the localized string value and does not follow any view-model property.
            initialDepositBtn.SetBinding(Button.TextProperty, new Binding { Source = LocalizationResources.intialDeposite });
            initialDepositBtn.Clicked += Handle_Tapped_InitialDeposite;
            layout.Children.Add(initialDepositBtn);

            // The negative top margin of 5 pulls the 4-unit bar up under the button so it sits as
            // an underline.
            var inistialDepositeLine = new BoxView
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 4,
                Margin = new Thickness(0, -5, 0, 0)
            };
            // The opacity comes from InitialDepositeOpacity, so the view model can change how
            // visible the underline is without rebuilding the template.
            inistialDepositeLine.SetBinding(VisualElement.OpacityProperty, new Binding("InitialDepositeOpacity"));
            inistialDepositeLine.SetBinding(VisualElement.BackgroundColorProperty, new Binding { Source = ColorResources.btnYellowBg });
            layout.Children.Add(inistialDepositeLine);

            return layout;
        }

        private View CreateInitialDepositAmountTemplate()
        {
            // No BindingContext is set here, unlike the deposit button layout, so
            // InitialDepositToEscrow resolves against whatever context the layout inherits where
            // it is placed.
            var layout = new StackLayout();

            var initialDepositLabel = new Label
            {
                AutomationId = "lblInitialDeposite",
                FontSize = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            initialDepositLabel.SetBinding(Label.TextProperty, new Binding("InitialDepositToEscrow"));
            initialDepositLabel.SetBinding(Label.TextColorProperty, new Binding { Source = ColorResources.grayText });
            layout.Children.Add(initialDepositLabel);

            return layout;
        }
    }

    /// <summary>
    /// Syncfusion SfDataGrid calls these overrides to get line, header, sort indicator and
    /// selection visuals.
    /// </summary>
    public class DefaultStyle : Syncfusion.SfDataGrid.XForms.DataGridStyle
    {
        public override Syncfusion.SfDataGrid.XForms.GridLinesVisibility GetGridLinesVisibility()
        {
            // Both draws horizontal and vertical lines between cells.
            return Syncfusion.SfDataGrid.XForms.GridLinesVisibility.Both;
        }
        /// <summary>
        /// Gets the desired background color of HeaderCell
        /// </summary>
        public override Color GetHeaderBackgroundColor()
        {
            // Looks up "NavigationBarBg" in the application-level resources on every call. The
            // indexer throws if the key is absent, and the cast throws if the entry is not a
            // Color.
            return (Color)Xamarin.Forms.Application.Current.Resources["NavigationBarBg"];
        }
        /// <summary>
        /// Gets the desired text color of HeaderCell
        /// </summary>
        public override Color GetHeaderForegroundColor()
        {
            return Color.White;
        }
        /// <summary>
        /// Gets the desired image which will be displayed in the HeaderCell of the SelectedColumn.
        /// </summary>
        /// <returns>The down image</returns>
        public override ImageSource GetHeaderSortIndicatorDown()
        {
            return ImageSource.FromResource("");
        }

        /// <summary>
        /// Gets the desired image which will be displayed in the HeaderCell of the SelectedColumn.
        /// </summary>
        /// <returns>The up image</returns>
        public override ImageSource GetHeaderSortIndicatorUp()
        {
            return  ImageSource.FromResource("");
        }

        /// <summary>
        /// Gets the desired background color of SelectedCell.
        /// </summary>
        /// <returns></returns>
        public override Color GetSelectionBackgroundColor()
        {
            // With a transparent selection background, selected rows look the same as unselected
            // ones.
            return Color.Transparent;
        }
    }
}
