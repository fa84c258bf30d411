using RenneZo.Mobile.AppResources;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferPage : CustomPage
    {
        /// <summary>
        /// Builds the offer page in code; the grid and header share one OfferViewModel resource.
        /// </summary>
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
            dataGrid.SetValue(Grid.ColumnSpacingProperty, 10d);
            dataGrid.GridTapped += Handle_GridTapped;
            dataGrid.AutoGenerateColumns = false;
            dataGrid.GridStyle = new DefaultStyle();
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "OfferDataList");
            dataGrid.VerticalOverScrollMode = VerticalOverScrollMode.None;
            dataGrid.RowHeight = 80;
            dataGrid.SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.None;
            dataGrid.HeaderRowHeight = 35;
            dataGrid.BindingContext = Resources["offerViewModel"];

            var column1 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column1.HeaderTemplate = new DataTemplate(new ala { parentValues = new object[] { column1, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            column1.CellTemplate = new DataTemplate(new alb { parentValues = new object[] { column1, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            dataGrid.Columns.Add(column1);

            var column2 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column2.HeaderTemplate = new DataTemplate(new alc { parentValues = new object[] { column2, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            column2.CellTemplate = new DataTemplate(new ald { parentValues = new object[] { column2, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            dataGrid.Columns.Add(column2);

            var column3 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column3.HeaderTemplate = new DataTemplate(new ale { parentValues = new object[] { column3, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            column3.CellTemplate = new DataTemplate(new alf { parentValues = new object[] { column3, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            dataGrid.Columns.Add(column3);

            var column4 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column4.HeaderTemplate = new DataTemplate(new alg { parentValues = new object[] { column4, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            column4.CellTemplate = new DataTemplate(new alh { parentValues = new object[] { column4, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            dataGrid.Columns.Add(column4);

            var column5 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column5.HeaderTemplate = new DataTemplate(new ali { parentValues = new object[] { column5, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            column5.CellTemplate = new DataTemplate(new alj { parentValues = new object[] { column5, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            dataGrid.Columns.Add(column5);

            var column6 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column6.HeaderTemplate = new DataTemplate(new alk { parentValues = new object[] { column6, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            column6.CellTemplate = new DataTemplate(new alm { parentValues = new object[] { column6, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            dataGrid.Columns.Add(column6);

            var column7 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column7.HeaderTemplate = new DataTemplate(new aln { parentValues = new object[] { column7, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            column7.CellTemplate = new DataTemplate(new alo { parentValues = new object[] { column7, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            dataGrid.Columns.Add(column7);

            var column8 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column8.HeaderTemplate = new DataTemplate(new alp { parentValues = new object[] { column8, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            column8.CellTemplate = new DataTemplate(new alq { parentValues = new object[] { column8, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            dataGrid.Columns.Add(column8);

            var column9 = new GridTemplateColumn { HeaderText = "", MappingName = "" };
            column9.HeaderTemplate = new DataTemplate(new alr { parentValues = new object[] { column9, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            column9.CellTemplate = new DataTemplate(new als { parentValues = new object[] { column9, dataGrid, MainContent, this }, root = this }.LoadDataTemplate);
            dataGrid.Columns.Add(column9);

            MainContent.Children.Add(dataGrid);

            bottomTab = new BottomTabView { HeightRequest = 60 };
            bottomTab.SetValue(BottomTabView.SelectedPositionProperty, -1);
            bottomTab.SetBinding(BottomTabView.TabDataProperty, "TabData");
            bottomTab.SetBinding(BottomTabView.SelectedColorProperty, new Binding(".", source: ColorResources.tabselectedcolor));
            MainContent.Children.Add(bottomTab);

            Content = MainContent;
        }
    }
}
