using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Mobile.AppResources;
using Syncfusion.SfDataGrid.XForms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Inovitor page
    /// </summary>
    public partial class InvitorsPage : CustomPage
    {
        #region init

        /// <summary>
        /// init
        /// </summary>
        public InvitorsPage()
        {
            InitializeComponent();
            this.PageIndex = 9;
            // The base page's "more" action calls this handler.
            MoreClick = MoreClicked;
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
                HeaderText = "",
                MappingName = "",
                HeaderTemplate = new DataTemplate(new ColumnOneHeaderTemplate { root = this }.LoadDataTemplate),
                CellTemplate = new DataTemplate(new ColumnOneCellTemplate { root = this }.LoadDataTemplate)
            });
            dataGrid.Columns.Add(new GridTemplateColumn
            {
                HeaderText = "",
                MappingName = "",
                HeaderTemplate = new DataTemplate(new ColumnTwoHeaderTemplate { root = this }.LoadDataTemplate),
                CellTemplate = new DataTemplate(new ColumnTwoCellTemplate { root = this }.LoadDataTemplate)
            });
            dataGrid.Columns.Add(new GridTemplateColumn
            {
                HeaderText = "",
                MappingName = "",
                HeaderTemplate = new DataTemplate(new ColumnThreeHeaderTemplate { root = this }.LoadDataTemplate),
                CellTemplate = new DataTemplate(new ColumnThreeCellTemplate { root = this }.LoadDataTemplate)
            });
            dataGrid.Columns.Add(new GridTemplateColumn
            {
                HeaderText = "",
                MappingName = "",
                HeaderTemplate = new DataTemplate(new ColumnFourHeaderTemplate { root = this }.LoadDataTemplate),
                CellTemplate = new DataTemplate(new ColumnFourCellTemplate { root = this }.LoadDataTemplate)
            });

            MainContent.Children.Add(dataGrid);
            Content = MainContent;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Binding 
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Null when the binding context is anything other than an InvitorsViewModel, so the
            // handlers below rely on it being set first.
            invitorsViewModel = this.BindingContext as InvitorsViewModel;
        }

        /// <summary>
        /// Page navigation and binding
        /// </summary>

        public void MoreClicked()
        {
            // The timer is stopped before leaving the page so it does not keep running behind the
            // pushed screen.
            invitorsViewModel.StopTimer();
            invitorsViewModel.AddInvitor = true;
            invitorsViewModel.InvitorsName = "";
            invitorsViewModel.InvitorsPhoneNumber = "";
            invitorsViewModel.OrderUrl = "";
            // Stored as text like "05-Mar-2024" for display, while MinDate keeps the DateTime so
            // no earlier date can be picked.
            invitorsViewModel.InvitorDate = System.DateTime.Now.ToString("dd-MMM-yyyy");
            invitorsViewModel.MinDate = System.DateTime.Now;
            // The default value of HorizontalOptionsProperty is cast to int here, so this depends
            // on how that default converts.
            invitorsViewModel.LabelInvitorheading = (int)StackLayout.HorizontalOptionsProperty.DefaultValue;
            invitorsViewModel.LabelInvitorCount = 0;
            invitorsViewModel.BtnMoreText = Helpers.GetLocalizeResource("Save");
            invitorsViewModel.PageTitle = Helpers.GetLocalizeResource("add_invitor");
            invitorsViewModel.DateVisibility = (bool)StackLayout.IsVisibleProperty.DefaultValue;
            // Chained assignment gives all three flags the same default visibility;
            // ButtonVisibility is then set again on the next line.
            invitorsViewModel.ButtonVisibility = invitorsViewModel.LabelHeadingVisibility = invitorsViewModel.LabelInvitorVisibility = (bool)Xamarin.Forms.Grid.IsVisibleProperty.DefaultValue;
            invitorsViewModel.ButtonVisibility = (bool)StackLayout.IsVisibleProperty.DefaultValue;
            invitorsViewModel.EmptyMessageVisibility = invitorsViewModel.DownLoadVisibility = invitorsViewModel.NoInternetMessageVisibility = true;
            invitorsViewModel.IsVisibleSearchBar = (bool)Xamarin.Forms.SearchBar.IsVisibleProperty.DefaultValue;
            Navigation.PushAsync(new NewInvitorPage());
        }
        /// <summary>
        ///  To handle grid tapped and navigate to View Invitor Page
        /// </summary>
        private void Handle_GridTapped(object sender, Syncfusion.SfDataGrid.XForms.GridTappedEventArgs e)
        {
            if (e.RowIndex > 0)
            {
                // Row 0 is the header row, so data row n maps to list index n - 1; the guard above
                // skips header taps.
                var item = invitorsViewModel.MeltaVanInviteDataList[e.RowIndex - 1];
                invitorsViewModel.InvitorsName = item.BeeKeeperToInviteName;
                invitorsViewModel.InvitorsPhoneNumber = item.Comment;
                invitorsViewModel.OrderUrl = item.MeltaVanParticipationToken;
                invitorsViewModel.InvitorDate = item.StartDate;
                invitorsViewModel.InvitorLanguage = item.Language;
                if (invitorsViewModel != null)
                {
                    invitorsViewModel.StopTimer();
                }
                Navigation.PushAsync(new ViewInvitorPage());
            }
        }
        #endregion
    }
}
