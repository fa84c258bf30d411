/*
 * Builds the offer page in code, sharing one view model across the navigation bar, searchable
 * header, data grid and tabs.
 */
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class AgentOfferPage : CustomPage
    {
        private StackLayout MainContent;
        private GradientContentView headerView;
        private SfDataGrid dataGrid;

        private void InitializeComponent()
        {
            var viewModel = new AgentOfferViewModel();

            var buttonStyle = new Style(typeof(Button));
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 35d });
            buttonStyle.Setters.Add(new Setter { Property = Button.FillTextProperty, Value = true });
            buttonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Button.FontAttributesProperty, Value = FontAttributes.Bold });
            buttonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Button.TextColorProperty, Value = new Binding(".", source: AppResources.ColorResources.white) });
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            buttonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Button.FontSizeProperty, Value = 14d });

            Resources = new ResourceDictionary();
            Resources.Add("agentofferViewModel", viewModel);
            Resources.Add("buttonStyle", buttonStyle);

            MainContent = new StackLayout { Spacing = 0d, BindingContext = viewModel };

            var navigationView = new NavigationView { Margin = new Thickness(0d) };
            navigationView.SetBinding(NavigationView.TitleTextProperty, new Binding("PageTitle"));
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
            headerView.Margin = new Thickness(0d);

            var headerGrid = new Grid
            {
                Padding = new Thickness(20d, 10d),
                VerticalOptions = LayoutOptions.Center
            };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7.5, GridUnitType.Star) });

            var offersButton = new RoundButton();
            offersButton.SetValue(Grid.ColumnProperty, 0);
            offersButton.SetBinding(RoundButton.ButtonSizeProperty, new Binding("ButtonSize"));
            offersButton.SetValue(RoundButton.ButtonImageProperty, "ic_Offers.png");
            offersButton.SetDynamicResource(RoundButton.ButtonStrokeProperty, "ButtonStroke");
            offersButton.SetValue(RoundButton.IsTapEnabledProperty, false);
            offersButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            offersButton.SetBinding(RoundButton.ButtonCornerRadiusProperty, new Binding("ButtonCornerRadius"));
            headerGrid.Children.Add(offersButton);

            var titleGrid = new Grid
            {
                RowSpacing = 5d,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            titleGrid.SetValue(Grid.ColumnProperty, 1);
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40d) });

            var headingLabel = new Label { FontSize = new OnIdiom<double> { Phone = 12d, Tablet = 14d } };
            headingLabel.SetValue(Grid.RowProperty, 0);
            headingLabel.SetBinding(Label.TextProperty, new Binding(".", source: AppResources.LocalizationResources.yourOffersHeading));
            headingLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: AppResources.ColorResources.white));
            titleGrid.Children.Add(headingLabel);

            var searchLayout = new StackLayout();
            searchLayout.SetValue(Grid.RowProperty, 1);

            var searchBar = new SearchBar
            {
                WidthRequest = 150d,
                HeightRequest = 35d,
                FontSize = 14d
            };
            searchBar.SetBinding(Xamarin.Forms.SearchBar.TextColorProperty, new Binding(".", source: AppResources.ColorResources.black));
            searchBar.SetBinding(Xamarin.Forms.SearchBar.PlaceholderProperty, new Binding(".", source: AppResources.LocalizationResources.search));
            searchBar.SetBinding(Xamarin.Forms.SearchBar.PlaceholderColorProperty, new Binding(".", source: AppResources.ColorResources.silverText));
            searchBar.SetBinding(Xamarin.Forms.SearchBar.TextProperty, new Binding("SearchText"));
            searchBar.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: AppResources.ColorResources.white));
            searchBar.SetValue(SearchBar.CornerRadiusProperty, Device.RuntimePlatform == Device.Android ? 30 : (Device.RuntimePlatform == Device.iOS ? 10 : 0));
            searchLayout.Children.Add(searchBar);

            titleGrid.Children.Add(searchLayout);
            headerGrid.Children.Add(titleGrid);
            headerView.Content = headerGrid;
            MainContent.Children.Add(headerView);

            dataGrid = new SfDataGrid
            {
                ColumnSizer = ColumnSizer.Star,
                Margin = new Thickness(0d, 0d, 0d, 0d),
                AllowSorting = true,
                AutoGenerateColumns = false,
                GridStyle = new AgentDefaultStyle(),
                VerticalOverScrollMode = Syncfusion.SfDataGrid.XForms.VerticalOverScrollMode.None,
                RowHeight = 80d,
                SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.None,
                HeaderRowHeight = 35d,
                BindingContext = viewModel
            };
            dataGrid.GridTapped += Handle_GridTapped;
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("AgentOfferDataList"));

            dataGrid.Columns.Add(new GridTemplateColumn { HeaderText = "", MappingName = "", HeaderTemplate = new DataTemplate(CreateProfileButtonCell), CellTemplate = new DataTemplate(CreateProfileImageCell) });
            dataGrid.Columns.Add(new GridTemplateColumn { HeaderText = "", MappingName = "Username", HeaderTemplate = new DataTemplate(CreateClientButtonCell), CellTemplate = new DataTemplate(CreateUserCell) });
            dataGrid.Columns.Add(new GridTemplateColumn { HeaderText = "", MappingName = "Title", HeaderTemplate = new DataTemplate(CreatePropertySelectorView), CellTemplate = new DataTemplate(CreateTitleView) });
            dataGrid.Columns.Add(new GridTemplateColumn { HeaderText = "", MappingName = "Date", HeaderTemplate = CreateDateHeaderTemplate(), CellTemplate = CreateDateCellTemplate() });
            dataGrid.Columns.Add(new GridTemplateColumn { HeaderText = "", MappingName = "PurchasePrice", HeaderTemplate = CreateOfferHeaderTemplate(), CellTemplate = new DataTemplate(new PurchasePriceTemplate().LoadDataTemplate) });
            dataGrid.Columns.Add(new GridTemplateColumn { HeaderText = "", MappingName = "EscrowPeriod", HeaderTemplate = new DataTemplate(new EscrowPeriodButtonTemplate { root = this }.LoadDataTemplate), CellTemplate = new DataTemplate(new EscrowPeriodTemplate { root = this }.LoadDataTemplate) });
            dataGrid.Columns.Add(new GridTemplateColumn { HeaderText = "", MappingName = "Down", HeaderTemplate = new DataTemplate(new DownPaymentHeaderTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate), CellTemplate = new DataTemplate(new DownPaymentCellTemplate { root = this }.LoadDataTemplate) });
            dataGrid.Columns.Add(new GridTemplateColumn { HeaderText = "", MappingName = "InitialDepositToEscrow", HeaderTemplate = new DataTemplate(new InitialDepositToEscrowHeaderTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate), CellTemplate = CreateInitialDepositTemplate() });
            MainContent.Children.Add(dataGrid);

            var bottomTabView = new BottomTabView { HeightRequest = 60d };
            bottomTabView.SetValue(BottomTabView.SelectedPositionProperty, 5);
            bottomTabView.SetBinding(BottomTabView.SelectedColorProperty, new Binding(".", source: AppResources.ColorResources.tabselectedcolor));
            bottomTabView.SetBinding(BottomTabView.TabDataProperty, new Binding("TabData"));
            MainContent.Children.Add(bottomTabView);

            Content = MainContent;
        }
    }
}
