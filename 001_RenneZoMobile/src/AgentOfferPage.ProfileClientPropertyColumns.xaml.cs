/*
 * Builds the agent offer page's views in code rather than in XAML. Two selector views are each a
 * button above a 4-unit yellow bar: one labelled client, one labelled property. Row cells show a
 * bold name with a smaller gray second line, a transparent profile button, or a round profile
 * image. The selectors take their binding context from the "agentofferViewModel" resource, so each
 * bar's opacity follows ClientOpacity or PropertyOpacity. The row cells set no context and bind
 * Username, Role, Title, SubTitle or Profile from the context they inherit. Widths differ on phone
 * and tablet through OnIdiom.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class AgentOfferPage : CustomPage
    {
        /// <summary>
        /// Returns the client selector: the localized client button with a bar under it whose
        /// opacity comes from the view model's ClientOpacity.
        /// </summary>
        private object CreateClientButtonCell()
        {
            // Children inherit this context, but only the bar's ClientOpacity binding uses it; the
            // other bindings name their own source.
            var stackLayout = new StackLayout()
            {
                Spacing = 0,
                BindingContext = FindResource("agentofferViewModel")
            };

            var clientBtn = new Button()
            {
                StyleId = "propertyBtn",
                Style = FindResource("buttonStyle") as Style,
                ClassId = "Username",
                WidthRequest = new OnIdiom<double>()
                {
                    Phone = 120,
                    Tablet = 150
                }
            };
            // Path "." with an explicit source binds the resource value itself rather than a
            // property of it, so the text tracks the localization resource.
            clientBtn.SetBinding(Button.TextProperty, new Binding(".", source: AppResources.LocalizationResources.client));
            // Clicking the button runs Handle_Tapped_Client, while tapping the bar below runs the
            // shared Handle_Tapped, so the two parts of one cell reach different handlers.
            clientBtn.Clicked += Handle_Tapped_Client;
            // Turning IsAllCaps off keeps the localized text's own casing instead of the
            // platform's uppercase button style.
            clientBtn.SetValue(Button.IsAllCapsProperty, false);
            stackLayout.Children.Add(clientBtn);

            var boxView = new BoxView()
            {
                StyleId = "clientLine",
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 4,
                Margin = new Thickness(0, -5, 0, 0)
            };
            boxView.SetBinding(VisualElement.OpacityProperty, new Binding("ClientOpacity"));
            boxView.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: AppResources.ColorResources.btnYellowBg));
            var tgClient = new TapGestureRecognizer();
            tgClient.Tapped += Handle_Tapped;
            boxView.GestureRecognizers.Add(tgClient);
            stackLayout.Children.Add(boxView);

            return stackLayout;
        }

        /// <summary>
        /// Row cell showing Username in bold 15 above Role in 12, both read from whatever binding
        /// context the cell inherits.
        /// </summary>
        private object CreateUserCell()
        {
            var grid = new Grid()
            {
                RowSpacing = 1,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(5, 0),
                WidthRequest = new OnIdiom<double>()
                {
                    Phone = 120,
                    Tablet = 140
                }
            };

            var stackName = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 1
            };
            // The grid defines no rows, so row 0 is its single implicit row and the stack fills
            // it.
            Grid.SetRow(stackName, 0);

            var userLabel = new Label()
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 15
            };
            userLabel.SetBinding(Label.TextProperty, new Binding("Username"));
            userLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: AppResources.ColorResources.darkGrayText));
            stackName.Children.Add(userLabel);

            var roleLabel = new Label()
            {
                FontSize = 12
            };
            roleLabel.SetBinding(Label.TextProperty, new Binding("Role"));
            roleLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: AppResources.ColorResources.grayText));
            stackName.Children.Add(roleLabel);

            grid.Children.Add(stackName);
            return grid;
        }

        /// <summary>
        /// Holds a 30-unit-high transparent button with no text, binding or click handler. Only the
        /// phone idiom gets a width.
        /// </summary>
        private object CreateProfileButtonCell()
        {
            var stackLayout = new StackLayout()
            {
                Spacing = 0
            };
            var profile = new Button()
            {
                StyleId = "profile",
                HeightRequest = 30,
                BackgroundColor = Color.Transparent,
                WidthRequest = new OnIdiom<double>()
                {
                    Phone = 80
                }
            };
            stackLayout.Children.Add(profile);
            return stackLayout;
        }

        /// <summary>
        /// Shows the Profile image in a round button. Both IsEnabled and IsTapEnabled are off, so
        /// it only displays and takes no taps.
        /// </summary>
        private object CreateProfileImageCell()
        {
            var stackLayout = new StackLayout();
            var roundButton = new RoundButton()
            {
                WidthRequest = 70,
                Margin = new Thickness(0, 30, 0, 0),
                ButtonSize = 60,
                IsEnabled = false,
                ButtonImagePlaceholder = "no_profile_gray.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsTapEnabled = false,
                ButtonCornerRadius = 25f
            };
            roundButton.SetBinding(RoundButton.ButtonImageProperty, new Binding("Profile"));
            stackLayout.Children.Add(roundButton);
            return stackLayout;
        }

        /// <summary>
        /// Same layout as the client selector, but with ClassId "Title", the property label,
        /// Handle_Tapped_Property on click, and PropertyOpacity driving the bar.
        /// </summary>
        View CreatePropertySelectorView()
        {
            var selectorLayout = new StackLayout { Spacing = 0 };
            selectorLayout.BindingContext = FindResource("agentofferViewModel");

            var propertyBtn = new Button();
            propertyBtn.SetBinding(Button.TextProperty, new Binding(".", source: AppResources.LocalizationResources.property));
            propertyBtn.Style = (Style)FindResource("buttonStyle");
            propertyBtn.ClassId = "Title";
            propertyBtn.Clicked += Handle_Tapped_Property;
            propertyBtn.SetValue(Button.IsAllCapsProperty, false);
            propertyBtn.WidthRequest = new OnIdiom<double> { Phone = 120, Tablet = 150 };
            selectorLayout.Children.Add(propertyBtn);

            var propertyLine = new BoxView
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 4,
                Margin = new Thickness(0, -5, 0, 0)
            };
            // The string overload of SetBinding is the same as passing new
            // Binding("PropertyOpacity"), resolved against the view model context set above.
            propertyLine.SetBinding(BoxView.OpacityProperty, "PropertyOpacity");
            propertyLine.SetBinding(BoxView.BackgroundColorProperty, new Binding(".", source: AppResources.ColorResources.btnYellowBg));
            var lineTap = new TapGestureRecognizer();
            lineTap.Tapped += Handle_Tapped;
            propertyLine.GestureRecognizers.Add(lineTap);
            selectorLayout.Children.Add(propertyLine);

            return selectorLayout;
        }

        /// <summary>
        /// Same structure and sizes as CreateUserCell, but the two labels bind Title and SubTitle
        /// instead of Username and Role.
        /// </summary>
        View CreateTitleView()
        {
            var titleGrid = new Grid
            {
                RowSpacing = 1,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(5, 0),
                WidthRequest = new OnIdiom<double> { Phone = 120, Tablet = 140 }
            };

            var textLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 1
            };
            Grid.SetRow(textLayout, 0);

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.FontAttributes = FontAttributes.Bold;
            titleLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: AppResources.ColorResources.darkGrayText));
            titleLabel.FontSize = 15;
            textLayout.Children.Add(titleLabel);

            var subTitleLabel = new Label();
            subTitleLabel.FontSize = 12;
            subTitleLabel.SetBinding(Label.TextProperty, "SubTitle");
            subTitleLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: AppResources.ColorResources.grayText));
            textLayout.Children.Add(subTitleLabel);

            titleGrid.Children.Add(textLayout);
            return titleGrid;
        }
    }
}
