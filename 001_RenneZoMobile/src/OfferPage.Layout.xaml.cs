/*
 * Builds the offer page's visual tree in code: a navigation bar, a gradient header with an icon, a
 * description and a search box, a nine-column grid of offers, and a bottom tab bar, stacked in one
 * StackLayout. A single OfferViewModel stored in the page resources is the binding context for
 * both the stack and the grid, so names like PageTitle, SearchText, OfferDataList and TabData
 * resolve against it.
 */
using RenneZo.Mobile.AppResources;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class OfferPage : CustomPage
    {
        /// <summary>
        /// These fields are only assigned inside InitializeComponent, so they stay null until it
        /// has run.
        /// </summary>
        private StackLayout MainContent;
        private GradientContentView headerView;
        private SfDataGrid dataGrid;
        private BottomTabView bottomTab;

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("offerViewModel", new OfferViewModel());

            var buttonStyle = new Style(typeof(Button));
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 35d });
            buttonStyle.Setters.Add(new Setter { Property = Button.FillTextProperty, Value = true });
            buttonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Button.FontAttributesProperty, Value = FontAttributes.Bold });
            buttonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Button.TextColorProperty, Value = new Binding(".", source: ColorResources.white) });
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            buttonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Button.FontSizeProperty, Value = 14d });
            Resources.Add("buttonStyle", buttonStyle);
            // Carried over from OfferPage.xaml, like the Profile and Agent columns.
            BackgroundColor = Color.FromHex(ColorResources.grayBg);

            MainContent = new StackLayout { Spacing = 0 };
            MainContent.BindingContext = Resources["offerViewModel"];

            var navigationView = new NavigationView { Margin = new Thickness(0) };
            navigationView.SetBinding(NavigationView.TitleTextProperty, "PageTitle");
            navigationView.SetBinding(NavigationView.LeftButtonCommandProperty, "BackCommand");
            navigationView.SetValue(NavigationView.ShowLeftButtonProperty, true);
            navigationView.SetValue(NavigationView.ShowRightButtonProperty, true);
            navigationView.SetDynamicResource(GradientContentView.StartColorProperty, "NavigationBarBg");
            navigationView.SetDynamicResource(GradientContentView.EndColorProperty, "NavigationBarBg");
            MainContent.Children.Add(navigationView);

            headerView = new GradientContentView();
            headerView.SetValue(GradientContentView.OrientationProperty, GradientOrientation.Vertical);
            headerView.SetValue(GradientContentView.IsHeaderViewProperty, true);
            headerView.SetDynamicResource(GradientContentView.StartColorProperty, "DrawerGradientStart");
            headerView.SetDynamicResource(GradientContentView.EndColorProperty, "DrawerGradientEnd");
            headerView.Margin = new Thickness(0);

            var headerGrid = new Grid { Padding = new Thickness(20, 10), VerticalOptions = LayoutOptions.Center };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7.5, GridUnitType.Star) });

            var offerButton = new RoundButton { AutomationId = "rndBtnOffer" };
            Grid.SetColumn(offerButton, 0);
            offerButton.SetBinding(RoundButton.ButtonSizeProperty, "ButtonSize");
            offerButton.SetValue(RoundButton.ButtonImageProperty, "ic_Offers.png");
            offerButton.SetDynamicResource(RoundButton.ButtonStrokeProperty, "ButtonStroke");
            offerButton.SetValue(RoundButton.IsTapEnabledProperty, false);
            offerButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            offerButton.SetBinding(RoundButton.ButtonCornerRadiusProperty, "ButtonCornerRadius");
            headerGrid.Children.Add(offerButton);

            var descriptionGrid = new Grid { RowSpacing = 5, VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetColumn(descriptionGrid, 1);
            descriptionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            descriptionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var descriptionLabel = new Label { AutomationId = "lblOfferDesc" };
            Grid.SetRow(descriptionLabel, 0);
            descriptionLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(".", source: LocalizationResources.propertyOffersDec));
            descriptionLabel.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding(".", source: ColorResources.white));
            descriptionLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, (double)new OnIdiom<double> { Phone = 12d, Tablet = 14d });
            descriptionGrid.Children.Add(descriptionLabel);

            var searchLayout = new StackLayout();
            Grid.SetRow(searchLayout, 1);

            var searchBar = new SearchBar { AutomationId = "searchBar", WidthRequest = 150, HeightRequest = 35 };
            searchBar.SetBinding(Xamarin.Forms.SearchBar.TextColorProperty, new Binding(".", source: ColorResources.black));
            searchBar.SetBinding(Xamarin.Forms.SearchBar.PlaceholderProperty, new Binding(".", source: LocalizationResources.search));
            searchBar.SetBinding(Xamarin.Forms.SearchBar.PlaceholderColorProperty, new Binding(".", source: ColorResources.silverText));
            searchBar.SetValue(Xamarin.Forms.SearchBar.FontSizeProperty, 14d);
            searchBar.SetBinding(Xamarin.Forms.SearchBar.TextProperty, "SearchText");
            searchBar.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: ColorResources.white));
            searchBar.SetValue(SearchBar.CornerRadiusProperty, (int)new OnPlatform<int> { Android = 30, iOS = 10 });
            searchLayout.Children.Add(searchBar);

            descriptionGrid.Children.Add(searchLayout);
            headerGrid.Children.Add(descriptionGrid);
            headerView.Content = headerGrid;
            MainContent.Children.Add(headerView);

            dataGrid = new SfDataGrid
            {
                AutomationId = "gridOffer",
                ColumnSizer = ColumnSizer.Auto,
                Margin = new Thickness(0, 0, 0, 0),
                AllowSorting = true
            };
            dataGrid.GridTapped += Handle_GridTapped;
            dataGrid.AutoGenerateColumns = false;
            dataGrid.GridStyle = new DefaultStyle();
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "OfferDataList");
            dataGrid.VerticalOverScrollMode = VerticalOverScrollMode.None;
            dataGrid.RowHeight = 80;
            dataGrid.SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.None;
            dataGrid.HeaderRowHeight = 35;
            dataGrid.BindingContext = Resources["offerViewModel"];

            var column1 = new GridTemplateColumn { HeaderText = "", MappingName = "Profile" };
            column1.HeaderTemplate = new DataTemplate(CreateProfileHeader);
            column1.CellTemplate = new DataTemplate(CreateProfileCell);
            dataGrid.Columns.Add(column1);

            var column2 = new GridTemplateColumn { HeaderText = "", MappingName = "Title" };
            column2.HeaderTemplate = CreateHeaderTemplate("agentBtn", "btnAgent", "Title", LocalizationResources.agentBuyer, Handle_Tapped_Agent, 100d, 120d, "agentLine", "AgentOpacity");
            column2.CellTemplate = new DataTemplate(CreateAgentCell);
            dataGrid.Columns.Add(column2);

            var column3 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column3.HeaderTemplate = CreateDateHeaderTemplate();
            column3.CellTemplate = CreateDateCellTemplate();
            dataGrid.Columns.Add(column3);

            var column4 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column4.HeaderTemplate = CreatePriceHeaderTemplate();
            column4.CellTemplate = CreatePriceTemplate();
            dataGrid.Columns.Add(column4);

            var column5 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column5.HeaderTemplate = CreateClosingHeaderTemplate();
            column5.CellTemplate = CreateEscrowPeriodTemplate();
            dataGrid.Columns.Add(column5);

            var column6 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column6.HeaderTemplate = CreateHeaderTemplate("downBtn", "btnDown", "Down", LocalizationResources.downPayment, Handle_Tapped_Down, 120d, 140d, "downLine", "DownOpacity");
            column6.CellTemplate = new DataTemplate(LoadDownLabelTemplate);
            dataGrid.Columns.Add(column6);

            var column7 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column7.HeaderTemplate = CreateHeaderTemplate("preapproveBtn", "btnPreApprove", "PreApproveLetter", LocalizationResources.preapproveLetter, Handle_Tapped_PreApprovedLetter, 130d, 150d, "preapproveLine", "PreApprovedOpacity");
            column7.CellTemplate = CreatePreApproveLetterTemplate();
            dataGrid.Columns.Add(column7);

            var column8 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column8.HeaderTemplate = CreateBuyersButtonTemplate();
            column8.CellTemplate = CreateBuyerLetterTemplate();
            dataGrid.Columns.Add(column8);

            var column9 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column9.HeaderTemplate = new DataTemplate(CreateInitialDepositTemplate);
            column9.CellTemplate = new DataTemplate(CreateInitialDepositAmountTemplate);
            dataGrid.Columns.Add(column9);

            MainContent.Children.Add(dataGrid);

            bottomTab = new BottomTabView { HeightRequest = 60 };
            bottomTab.SetValue(BottomTabView.SelectedPositionProperty, -1);
            bottomTab.SetBinding(BottomTabView.TabDataProperty, "TabData");
            bottomTab.SetBinding(BottomTabView.SelectedColorProperty, new Binding(".", source: ColorResources.tabselectedcolor));
            MainContent.Children.Add(bottomTab);

            Content = MainContent;
        }

        // The Profile and Agent columns, carried over from OfferPage.xaml.
        private object CreateProfileHeader()
        {
            var layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(new Button { StyleId = "profile", AutomationId = "btnProfile", HeightRequest = 30, BackgroundColor = Color.Transparent, WidthRequest = new OnIdiom<double> { Phone = 80 } });
            return layout;
        }

        private object CreateProfileCell()
        {
            // Taps and enabling are both switched off, so the avatar is display-only and a tap
            // falls through to the grid's GridTapped handler.
            var profileButton = new RoundButton { AutomationId = "rndBtnProfile", VerticalOptions = LayoutOptions.CenterAndExpand, IsTapEnabled = false, ButtonCornerRadius = 25, WidthRequest = 70, ButtonSize = 60, ButtonBackground = Color.Transparent, IsEnabled = false };
            profileButton.SetBinding(RoundButton.ButtonImageProperty, "Profile");
            return new StackLayout { Children = { profileButton } };
        }

        private object CreateAgentCell()
        {
            // The widths of 100 on phone and 120 on tablet match the widths passed for the Agent
            // column header, which keeps the cells aligned with their header.
            var grid = new Grid { Padding = new Thickness(5, 0, 5, 0), VerticalOptions = LayoutOptions.Center, ColumnSpacing = 0, RowSpacing = 1, WidthRequest = new OnIdiom<double> { Phone = 100, Tablet = 120 } };
            var textLayout = new StackLayout { VerticalOptions = LayoutOptions.Center, Spacing = 1 };
            var titleLabel = new Label { AutomationId = "lblTitle", FontSize = 15, FontAttributes = FontAttributes.Bold };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: ColorResources.darkGrayText));
            textLayout.Children.Add(titleLabel);
            var subTitleLabel = new Label { AutomationId = "lblSubTitle", FontSize = 12 };
            subTitleLabel.SetBinding(Label.TextProperty, "SubTitle");
            subTitleLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: ColorResources.grayText));
            textLayout.Children.Add(subTitleLabel);
            grid.Children.Add(textLayout);
            return grid;
        }
    }
}
