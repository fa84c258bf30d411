/*
 * Builds the invitors page in code. The page has a navigation bar, a gradient header with an icon
 * and a search box, and a sortable data grid of invitations, all bound to one InvitorsViewModel.
 * The view model and a shared button style are put into the page Resources under fixed keys, and
 * the header templates fetch both by those keys. Each grid column pairs a header template with a
 * cell template. The Role and status cells both stack five role slots, shown or hidden by the same
 * five flags on the row item. Taps and clicks go to the page's Handle_ methods.
 */
using System;
using RenneZo.Mobile.AppResources;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class InvitorsPage : CustomPage
    {
        /// <summary>
        /// Root stack that becomes the page Content. Its BindingContext is the view model, so the
        /// navigation bar and header bindings such as PageTitle and SearchText resolve against it.
        /// </summary>
        private StackLayout MainContent;
        /// <summary>
        /// headerView and dataGrid are assigned in InitializeComponent and stay null until it runs.
        /// </summary>
        private GradientContentView headerView;
        private SfDataGrid dataGrid;

        private partial class RoleCellTemplate
        {
            /// <summary>
            /// Passed as the factory for the Role column's DataTemplate, so it builds a fresh label
            /// stack each time the grid needs a cell. The stack's height is 10 plus 30 per visible
            /// label plus 2 between each pair. For example, two visible roles take 10 + 60 + 2 =
            /// 72, which fits within the grid's RowHeight of 80.
            /// </summary>
            internal object LoadDataTemplate()
            {
                StackLayout container = new StackLayout
                {
                    Spacing = 0D
                };
                StackLayout roleRow = new StackLayout
                {
                    Padding = new Thickness(5D, 5D, 0D, 5D),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 2D
                };

                // The width follows the device idiom: 120 on a phone and 140 on a tablet.
                Label roleOneLabel = new Label
                {
                    AutomationId = "lblRoleFormat",
                    FontSize = 13D,
                    HeightRequest = 30D,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = new OnIdiom<double> { Phone = 120D, Tablet = 140D }
                };
                // The text path and the visibility flag below resolve against the row item. A row
                // therefore shows only the roles whose Can flags are true.
                roleOneLabel.SetBinding(Label.TextProperty, new Binding { Path = "LableRoleOne" });
                // A Binding with a Source and no Path yields the source itself, so the colour is
                // the fixed grayText value and not a property of the row.
                roleOneLabel.SetBinding(Label.TextColorProperty, new Binding { Source = ColorResources.grayText });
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
                roleFiveLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "CanKeeXpert" });
                roleRow.Children.Add(roleFiveLabel);

                container.Children.Add(roleRow);
                return container;
            }
        }

        /// <summary>
        /// Builds the page layout
        /// </summary>
        private void InitializeComponent()
        {
            var viewModel = new InvitorsViewModel();

            var buttonStyle = new Style(typeof(Button));
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 35d });
            buttonStyle.Setters.Add(new Setter { Property = Button.FillTextProperty, Value = true });
            buttonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Button.FontAttributesProperty, Value = FontAttributes.Bold });
            buttonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Button.TextColorProperty, Value = new Binding(".", source: ColorResources.white) });
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            buttonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Button.FontSizeProperty, Value = 14d });

            Resources = new ResourceDictionary();
            Resources.Add("invitorsViewModel", viewModel);
            Resources.Add("buttonStyle", buttonStyle);

            // Carried over from InvitorsPage.xaml and InvitorsPage.DateTemplates.xaml.
            Title = LocalizationResources.invitors;
            Padding = new OnPlatform<Thickness> { iOS = new Thickness(0, 20, 0, 0) };

            MainContent = new StackLayout
            {
                Spacing = 0,
                BindingContext = viewModel
            };

            var navigationView = new NavigationView
            {
                AutomationId = "nvPagetitle",
                Margin = new Thickness(0)
            };
            navigationView.SetBinding(NavigationView.TitleTextProperty, new Binding("PageTitle"));
            navigationView.SetValue(NavigationView.ShowLeftButtonProperty, true);
            navigationView.SetValue(NavigationView.ShowRightButtonProperty, true);
            navigationView.SetDynamicResource(GradientContentView.StartColorProperty, "NavigationBarBg");
            navigationView.SetDynamicResource(GradientContentView.EndColorProperty, "NavigationBarBg");
            MainContent.Children.Add(navigationView);

            headerView = new GradientContentView
            {
                AutomationId = "gcvHeaderView",
                Margin = new Thickness(0)
            };
            headerView.SetValue(GradientContentView.OrientationProperty, GradientOrientation.Vertical);
            headerView.SetValue(GradientContentView.IsHeaderViewProperty, true);
            headerView.SetDynamicResource(GradientContentView.StartColorProperty, "DrawerGradientStart");
            headerView.SetDynamicResource(GradientContentView.EndColorProperty, "DrawerGradientEnd");

            var headerGrid = new Xamarin.Forms.Grid
            {
                Padding = new Thickness(20, 10),
                VerticalOptions = LayoutOptions.Center
            };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7.5, GridUnitType.Star) });

            var roundButton = new RoundButton
            {
                AutomationId = "btnRound",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Xamarin.Forms.Grid.SetColumn(roundButton, 0);
            roundButton.SetBinding(RoundButton.ButtonSizeProperty, new Binding("ButtonSize"));
            roundButton.SetValue(RoundButton.ButtonImageProperty, "ic_Offers.png");
            roundButton.SetDynamicResource(RoundButton.ButtonStrokeProperty, "ButtonStroke");
            roundButton.SetValue(RoundButton.IsTapEnabledProperty, false);
            roundButton.SetBinding(RoundButton.ButtonCornerRadiusProperty, new Binding("ButtonCornerRadius"));
            headerGrid.Children.Add(roundButton);

            var contentGrid = new Xamarin.Forms.Grid
            {
                RowSpacing = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Xamarin.Forms.Grid.SetColumn(contentGrid, 1);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var headingLabel = new Label
            {
                AutomationId = "lblInvitorsHeading",
                IsVisible = false,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 14 }
            };
            Xamarin.Forms.Grid.SetRow(headingLabel, 0);
            headingLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(".", source: LocalizationResources.invitors));
            headingLabel.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding(".", source: ColorResources.white));
            contentGrid.Children.Add(headingLabel);

            var searchLayout = new StackLayout();
            Xamarin.Forms.Grid.SetRow(searchLayout, 1);

            var searchBar = new SearchBar
            {
                AutomationId = "sbSearch",
                WidthRequest = 150,
                HeightRequest = 35,
                FontSize = 14
            };
            searchBar.SetBinding(Xamarin.Forms.SearchBar.TextColorProperty, new Binding(".", source: ColorResources.black));
            searchBar.SetBinding(Xamarin.Forms.SearchBar.PlaceholderProperty, new Binding(".", source: LocalizationResources.search));
            searchBar.SetBinding(Xamarin.Forms.SearchBar.PlaceholderColorProperty, new Binding(".", source: ColorResources.silverText));
            searchBar.SetBinding(Xamarin.Forms.SearchBar.TextProperty, new Binding("SearchText"));
            searchBar.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: ColorResources.white));
            searchBar.SetValue(SearchBar.CornerRadiusProperty, (int)new OnPlatform<int> { Android = 30, iOS = 10 });
            searchLayout.Children.Add(searchBar);

            contentGrid.Children.Add(searchLayout);
            headerGrid.Children.Add(contentGrid);
            headerView.Content = headerGrid;
            MainContent.Children.Add(headerView);

            dataGrid = new Syncfusion.SfDataGrid.XForms.SfDataGrid
            {
                AutomationId = "sfdgOfferList",
                ColumnSizer = Syncfusion.SfDataGrid.XForms.ColumnSizer.Star,
                Margin = new Thickness(0, 0, 0, 0),
                AllowSorting = true,
                AutoGenerateColumns = false,
                GridStyle = new InvoiceDefaultStyle(),
                VerticalOverScrollMode = Syncfusion.SfDataGrid.XForms.VerticalOverScrollMode.None,
                RowHeight = 80,
                SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.None,
                HeaderRowHeight = 35,
                BindingContext = viewModel
            };
            dataGrid.GridTapped += Handle_GridTapped;
            dataGrid.SetBinding(Syncfusion.SfDataGrid.XForms.SfDataGrid.ItemsSourceProperty, new Binding("MeltaVanInviteDataList"));

            dataGrid.Columns.Add(new GridTemplateColumn
            {
                HeaderText = "Name",
                MappingName = "Name",
                AllowGroupExpandCollapse = true,
                AllowDragging = true,
                HeaderTemplate = CreateSortHeaderTemplate("nameBtn", "btnName", "Name", LocalizationResources.name, Handle_Tapped_Name, 100, 120, "nameLine", "bvName", "NameOpacity"),
                CellTemplate = CreateCenteredCellTemplate("lblNameFormat", "Name", null)
            });
            dataGrid.Columns.Add(new GridTemplateColumn
            {
                HeaderText = "Role",
                MappingName = "Role",
                HeaderTemplate = CreateSortHeaderTemplate("roleBtn", "btnRole", "Roles", LocalizationResources.infoRole, Handle_Tapped_Role, 120, 140, "roleLine", "bvRole", "RoleOpacity"),
                CellTemplate = new DataTemplate(new RoleCellTemplate().LoadDataTemplate)
            });
            dataGrid.Columns.Add(new GridTemplateColumn
            {
                HeaderText = "",
                MappingName = "",
                HeaderTemplate = CreateSortHeaderTemplate("dateBtn", "btnDate", "Date", LocalizationResources.date, Handle_Tapped_Date, 100, 120, "dateLine", "bvDate", "DateOpacity"),
                CellTemplate = CreateCenteredCellTemplate("lblDateFormat", "Date", "{0:MM/dd/yyyy}")
            });
            dataGrid.Columns.Add(new GridTemplateColumn
            {
                HeaderText = "",
                MappingName = "",
                HeaderTemplate = new DataTemplate(CreateStatusTemplate),
                CellTemplate = CreateStatusButtonsTemplate()
            });

            MainContent.Children.Add(dataGrid);
            Content = MainContent;
        }

        /// <summary>
        /// Creates the template holding the status buttons of an invitor.
        /// </summary>
        /// <returns></returns>
        private DataTemplate CreateStatusButtonsTemplate()
        {
            // The status column's counterpart to RoleCellTemplate. The lambda runs once for each
            // cell the grid creates.
            return new DataTemplate(() =>
            {
                // The padding of 5 at top and bottom, spacing of 2 and 30-high buttons match the
                // Role cell's stack. With the same flags set, both columns therefore stack to the
                // same height.
                var statusLayout = new StackLayout
                {
                    Padding = new Thickness(0, 5, 0, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 2
                };

                // There is one button per role slot, in the same order as the Role cell's labels.
                // Each button takes a Can flag for visibility, a role label, a status text and a
                // border colour path, all on the row item.
                statusLayout.Children.Add(CreateStatusButton("btnStatusOne", "CanHomeOwner", "LableRoleOne", "LableStatusOne", "StatuOneBorderColor"));
                statusLayout.Children.Add(CreateStatusButton("btnStatusTwo", "CanBuyer", "LableRoleTwo", "LableStatusTwo", "StatuTwoBorderColor"));
                statusLayout.Children.Add(CreateStatusButton("btnStatusThree", "CanProfessional", "LableRoleThree", "LableStatusThree", "StatuThreeBorderColor"));
                statusLayout.Children.Add(CreateStatusButton("btnStatusFour", "CanAgent", "LableRoleFour", "LableStatusFour", "StatuFourBorderColor"));
                statusLayout.Children.Add(CreateStatusButton("btnStatusFive", "CanKeeXpert", "LableRoleFive", "LableStatusFive", "StatuFiveBorderColor"));

                // The zero-spacing wrapper mirrors the Role cell's outer container.
                var container = new StackLayout { Spacing = 0 };
                container.Children.Add(statusLayout);
                return container;
            });
        }

        /// <summary>
        /// Creates a status button bound to the given paths.
        /// </summary>
        private Button CreateStatusButton(string name, string visiblePath, string rolePath, string statusPath, string borderColorPath)
        {
            // StyleId and AutomationId both take the given name. The width is 70 on a phone and 90
            // on a tablet.
            var button = new Button
            {
                StyleId = name,
                AutomationId = name,
                FontSize = 14,
                BorderWidth = 1,
                BackgroundColor = Color.Transparent,
                HeightRequest = 30,
                WidthRequest = new OnIdiom<double> { Phone = 70, Tablet = 90 }
            };

            // With no Path, this binds the fixed grayText colour itself.
            button.SetBinding(Button.TextColorProperty, new Binding { Source = ColorResources.grayText });
            button.SetBinding(VisualElement.IsVisibleProperty, new Binding(visiblePath));
            // ClassId carries the row's Id and ButtonClassId carries its role label, so both
            // values travel on the sender to the shared Clicked handler.
            button.SetBinding(Element.ClassIdProperty, new Binding("Id"));
            button.SetBinding(Button.ButtonClassIdProperty, new Binding(rolePath));
            button.SetBinding(Button.TextProperty, new Binding(statusPath));
            button.SetBinding(Button.BorderColorProperty, new Binding(borderColorPath));
            button.SetValue(Button.FillTextProperty, true);
            button.SetValue(Button.IsAllCapsProperty, false);
            // Every status button in every row subscribes this same handler. Only the sender's
            // bound values tell the buttons apart.
            button.Clicked += Handle_Tapped_StatusReinvite;

            return button;
        }

        // The Name, Role and Date headers and the Name and Date cells, carried over from
        // InvitorsPage.xaml and InvitorsPage.DateTemplates.xaml.
        private DataTemplate CreateSortHeaderTemplate(string buttonName, string buttonId, string classId, string text, EventHandler clicked, double phoneWidth, double tabletWidth, string lineName, string lineId, string opacityPath)
        {
            // The returned factory captures the arguments. The Name, Role and Date headers share
            // this code and differ only in names, label text, widths, click handler and the
            // opacity path of their underline.
            return new DataTemplate(() =>
            {
                // The keys "invitorsViewModel" and "buttonStyle" are the ones InitializeComponent
                // adds to Resources. Setting BindingContext explicitly makes the underline's
                // opacity path resolve against the view model rather than a row item.
                var layout = new StackLayout { Spacing = 0, BindingContext = LookupStaticResource("invitorsViewModel") };
                var button = new Button { StyleId = buttonName, AutomationId = buttonId, Style = (Style)LookupStaticResource("buttonStyle"), ClassId = classId, IsAllCaps = false, WidthRequest = new OnIdiom<double> { Phone = phoneWidth, Tablet = tabletWidth } };
                // Binding "." with the text as its source shows the given localized string
                // unchanged.
                button.SetBinding(Button.TextProperty, new Binding(".", source: text));
                button.Clicked += clicked;
                layout.Children.Add(button);
                // This is a 4-high bar. Its top margin of -5 pulls it up by 5 units toward the
                // button.
                var line = new BoxView { StyleId = lineName, AutomationId = lineId, VerticalOptions = LayoutOptions.EndAndExpand, HeightRequest = 4, Margin = new Thickness(0, -5, 0, 0) };
                // Opacity comes from the view model property named by opacityPath, for example
                // NameOpacity for the Name header.
                line.SetBinding(VisualElement.OpacityProperty, opacityPath);
                line.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: ColorResources.btnYellowBg));
                // Tapping the bar goes to Handle_Tapped, which is separate from the click handler
                // passed in for the button.
                var tap = new TapGestureRecognizer();
                tap.Tapped += Handle_Tapped;
                line.GestureRecognizers.Add(tap);
                layout.Children.Add(line);
                return layout;
            });
        }

        /// <summary>
        /// Builds the Name and Date cells as one centred label bound to path on the row item. With
        /// a null stringFormat, as for Name, the value is shown as is. The Date column passes
        /// "{0:MM/dd/yyyy}", which gives a two-digit month and day and a four-digit year separated
        /// by slashes.
        /// </summary>
        private DataTemplate CreateCenteredCellTemplate(string automationId, string path, string stringFormat)
        {
            return new DataTemplate(() =>
            {
                // The width of 100 on a phone and 120 on a tablet matches the header widths passed
                // for the Name and Date columns.
                var label = new Label { AutomationId = automationId, FontSize = 15, HorizontalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, WidthRequest = new OnIdiom<double> { Phone = 100, Tablet = 120 } };
                label.SetBinding(Label.TextProperty, path, stringFormat: stringFormat);
                label.SetBinding(Label.TextColorProperty, new Binding(".", source: ColorResources.grayText));
                // The label is wrapped in a StackLayout, as the Role and status cells are.
                return new StackLayout { Children = { label } };
            });
        }
    }
}
