using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class InvitorsPage : CustomPage
    {
        private partial class __Xamarin_Forms_Xaml_DataTemplate_Provider
        {
            /// <summary>
            /// Builds one list row per invited person: a vertical stack of five role labels, each
            /// shown only when the bound item's matching flag is true.
            /// </summary>
            internal object LoadDataTemplate()
            {
                StackLayout container = new StackLayout
                {
                    Spacing = 0D
                };
                // Vertical with Spacing 2, so hidden labels collapse and the visible roles stack
                // with no gaps left by the absent ones.
                StackLayout roleRow = new StackLayout
                {
                    Padding = new Thickness(5D, 5D, 0D, 5D),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 2D
                };

                // All five labels share AutomationId "lblRoleFormat", so a UI test looking it up
                // by id cannot tell them apart.
                Label roleOneLabel = new Label
                {
                    AutomationId = "lblRoleFormat",
                    FontSize = 13D,
                    HeightRequest = 30D,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = new OnIdiom<double> { Phone = 120D, Tablet = 140D }
                };
                roleOneLabel.SetBinding(Label.TextProperty, new Binding { Path = "LableRoleOne" });
                // The colour binding has a Source and no Path, so it binds to
                // ColorResources.grayText itself and ignores the row's data; every label gets the
                // same grey.
                roleOneLabel.SetBinding(Label.TextColorProperty, new Binding { Source = ColorResources.grayText });
                // Text and visibility are separate bindings, so a label with text stays hidden
                // while CanHomeOwner is false, and an empty label still takes its 30-unit slot
                // when the flag is true.
                roleOneLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "CanHomeOwner" });
                roleRow.Children.Add(roleOneLabel);

                Label roleTwoLabel = new Label
                {
                    AutomationId = "lblRoleFormat",
                    FontSize = 13D,
                    HeightRequest = 30D,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = new OnIdiom<double> { Phone = 120D, Tablet = 140D }
                };
                roleTwoLabel.SetBinding(Label.TextProperty, new Binding { Path = "LableRoleTwo" });
                roleTwoLabel.SetBinding(Label.TextColorProperty, new Binding { Source = ColorResources.grayText });
                roleTwoLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "CanBuyer" });
                roleRow.Children.Add(roleTwoLabel);

                // The last three labels add Start alignment and CenterAndExpand that the first two
                // lack, so their horizontal placement may differ.
                Label roleThreeLabel = new Label
                {
                    AutomationId = "lblRoleFormat",
                    FontSize = 13D,
                    HeightRequest = 30D,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = new OnIdiom<double> { Phone = 120D, Tablet = 140D }
                };
                roleThreeLabel.SetBinding(Label.TextProperty, new Binding { Path = "LableRoleThree" });
                roleThreeLabel.SetBinding(Label.TextColorProperty, new Binding { Source = ColorResources.grayText });
                roleThreeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "CanProfessional" });
                roleRow.Children.Add(roleThreeLabel);

                Label roleFourLabel = new Label
                {
                    AutomationId = "lblRoleFormat",
                    FontSize = 13D,
                    HeightRequest = 30D,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = new OnIdiom<double> { Phone = 120D, Tablet = 140D }
                };
                roleFourLabel.SetBinding(Label.TextProperty, new Binding { Path = "LableRoleFour" });
                roleFourLabel.SetBinding(Label.TextColorProperty, new Binding { Source = ColorResources.grayText });
                roleFourLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "CanAgent" });
                roleRow.Children.Add(roleFourLabel);

                Label roleFiveLabel = new Label
                {
                    AutomationId = "lblRoleFormat",
                    FontSize = 13D,
                    HeightRequest = 30D,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = new OnIdiom<double> { Phone = 120D, Tablet = 140D }
                };
                roleFiveLabel.SetBinding(Label.TextProperty, new Binding { Path = "LableRoleFive" });
                roleFiveLabel.SetBinding(Label.TextColorProperty, new Binding { Source = ColorResources.grayText });
                // Label five pairs LableRoleFive with CanKeeXpert; the order of these adds sets
                // the order in which the roles appear.
                roleFiveLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "CanKeeXpert" });
                roleRow.Children.Add(roleFiveLabel);

                // The outer container has zero spacing and holds only this row.
                container.Children.Add(roleRow);
                return container;
            }
        }
    }
}
