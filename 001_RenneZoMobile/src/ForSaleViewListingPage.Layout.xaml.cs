/*
 * Builds the page's view tree in code, placing a landscape image carousel and a portrait scrolling
 * listing view in one root grid cell. Text binds by property path to the binding context.
 */
extern alias OldCarouselView;
using FFImageLoading.Forms;
using RenneZo.Mobile.AppResources;
using Microsoft.AppCenter.Analytics;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    // The old package's carousel (Position, PositionSelected), which the base file uses.
    using CarouselView = OldCarouselView::Xamarin.Forms.CarouselView;

    public partial class ForSaleViewListingPage : CustomPage
    {
        private Grid landscapeLayout;
        private CarouselView imageCarouselLandscape;
        private Grid layout;
        private CarouselView imageCarousel;
        private CustomListView listPropertyHistory;
        private Grid gridSoldComparable;

        /// <summary>
        /// The local FromSource binds to a fixed object rather than a path, so colours and
        /// localized captions still flow through bindings. The portrait layout is added last and
        /// draws above the landscape one.
        /// </summary>
        private void InitializeComponent()
        {
            Binding FromSource(object source) => new Binding(".", source: source);

            var entryReadOnlyStyle = new Style(typeof(Entry));
            entryReadOnlyStyle.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            entryReadOnlyStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = FromSource(ColorResources.black) });
            entryReadOnlyStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FromSource(ColorResources.disableEntryColor) });
            var resources = new ResourceDictionary();
            resources.Add("entryReadOnlyStyle", entryReadOnlyStyle);
            Resources = resources;

            SetValue(CustomPage.ShowGradientProperty, true);
            SetDynamicResource(CustomPage.StartColorProperty, "GradientStartBg");
            SetDynamicResource(CustomPage.EndColorProperty, "GradientEndBg");

            var rootGrid = new Grid();

            // Landscape layout
            landscapeLayout = new Grid();
            landscapeLayout.SetBinding(VisualElement.BackgroundColorProperty, FromSource(ColorResources.white));

            imageCarouselLandscape = new CarouselView { AutomationId = "crslImageList" };
            imageCarouselLandscape.SetBinding(CarouselView.ItemsSourceProperty, "ImageList");
            imageCarouselLandscape.ItemTemplate = ImageTemplate;
            landscapeLayout.Children.Add(imageCarouselLandscape);

            var landscapeImageCountLabel = new Label
            {
                AutomationId = "lblImgecount",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(15),
                FontSize = 16,
                FontAttributes = FontAttributes.Bold
            };
            landscapeImageCountLabel.SetBinding(Label.TextProperty, "ImageCount");
            landscapeImageCountLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.white));
            landscapeLayout.Children.Add(landscapeImageCountLabel);
            rootGrid.Children.Add(landscapeLayout);

            // Portrait layout
            layout = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            layout.SetBinding(VisualElement.BackgroundColorProperty, FromSource(ColorResources.white));
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var navigationView = new NavigationView { AutomationId = "nvForsaleListing", Margin = new Thickness(0) };
            Grid.SetRow(navigationView, 0);
            navigationView.SetBinding(NavigationView.TitleTextProperty, "PageTitle");
            navigationView.SetValue(NavigationView.ShowLeftButtonProperty, true);
            navigationView.SetValue(NavigationView.ShowRightButtonProperty, true);
            navigationView.SetDynamicResource(GradientContentView.StartColorProperty, "NavigationBarBg");
            navigationView.SetDynamicResource(GradientContentView.EndColorProperty, "NavigationBarBg");
            layout.Children.Add(navigationView);

            var scrollView = new ScrollView { Margin = new Thickness(0) };
            Grid.SetRow(scrollView, 1);
            var contentStack = new StackLayout { Spacing = 0 };
            contentStack.SetBinding(VisualElement.BackgroundColorProperty, FromSource(ColorResources.white));

            // Image header
            var headerGrid = new Grid { HeightRequest = 180, ColumnSpacing = 0 };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var imageGrid = new Grid();
            Grid.SetColumnSpan(imageGrid, 2);

            imageCarousel = new CarouselView();
            imageCarousel.SetBinding(CarouselView.ItemsSourceProperty, "ImageList");
            imageCarousel.ItemTemplate = TappableImageTemplate;
            imageGrid.Children.Add(imageCarousel);

            var imageCountLabel = new Label
            {
                AutomationId = "lblimgCount",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 7),
                FontSize = 16,
                FontAttributes = FontAttributes.Bold
            };
            imageCountLabel.SetBinding(Label.TextProperty, "ImageCount");
            imageCountLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.white));
            imageGrid.Children.Add(imageCountLabel);

            var logoImage = new Image
            {
                AutomationId = "imgIsRennezoLogo",
                Margin = new Thickness(7),
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            logoImage.SetBinding(VisualElement.IsVisibleProperty, "IsRennezoLogo");
            logoImage.SetValue(CachedImage.SourceProperty, (ImageSource)"ic_rennezo.png");
            logoImage.SetValue(CachedImage.AspectProperty, Aspect.AspectFit);
            imageGrid.Children.Add(logoImage);
            headerGrid.Children.Add(imageGrid);

            var actionStack = new StackLayout { Padding = new Thickness(0, 7, 10, 0), Spacing = 5 };
            Grid.SetColumn(actionStack, 1);

            var favoriteImage = new Image { AutomationId = "imgFavoriteStatus", HeightRequest = 30, WidthRequest = 30 };
            favoriteImage.SetBinding(CachedImage.SourceProperty, "FavoriteStatus");
            var favoriteTap = new TapGestureRecognizer();
            favoriteTap.Tapped += Handle_Tapped_AddFavorite;
            favoriteImage.GestureRecognizers.Add(favoriteTap);
            actionStack.Children.Add(favoriteImage);

            var editImage = new Image { AutomationId = "imgEdit", HeightRequest = 30, WidthRequest = 30, IsVisible = false };
            editImage.SetValue(CachedImage.SourceProperty, (ImageSource)"ic_edit.png");
            actionStack.Children.Add(editImage);
            headerGrid.Children.Add(actionStack);
            contentStack.Children.Add(headerGrid);

            var listingActionStack = new StackLayout { Padding = new Thickness(20, 10, 20, 0), Orientation = StackOrientation.Horizontal };
            var requestShowingButton = new Button { AutomationId = "btnRequestShowing", Text = LocalizationResources.requestShowing, HorizontalOptions = LayoutOptions.FillAndExpand };
            requestShowingButton.SetBinding(Button.CommandProperty, "RequestShowingCommand");
            listingActionStack.Children.Add(requestShowingButton);
            var makeOfferButton = new Button { AutomationId = "btnMakeOffer", Text = "Make Offer", HorizontalOptions = LayoutOptions.FillAndExpand };
            makeOfferButton.SetBinding(Button.CommandProperty, "MakeOfferCommand");
            listingActionStack.Children.Add(makeOfferButton);
            contentStack.Children.Add(listingActionStack);

            // Summary
            var summaryGrid = new Grid { ColumnSpacing = 0 };
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });

            var summaryStack = new StackLayout { Padding = new Thickness(20, 10, 0, 0), Spacing = 0 };
            Grid.SetColumn(summaryStack, 0);

            var addressLabel = new Label { AutomationId = "lblAddress", FontSize = 18, FontAttributes = FontAttributes.Bold };
            addressLabel.SetBinding(Label.TextProperty, "Address");
            addressLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.darkGrayText));
            summaryStack.Children.Add(addressLabel);

            var cityZipLabel = new Label { AutomationId = "lblCityZip", FontSize = 16 };
            cityZipLabel.SetBinding(Label.TextProperty, "StateCityZip");
            cityZipLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            summaryStack.Children.Add(cityZipLabel);

            var moneyLabel = new Label { AutomationId = "lblMoney", Margin = new Thickness(0, 10, 0, 0), FontSize = 16, FontAttributes = FontAttributes.Bold };
            moneyLabel.SetBinding(Label.TextProperty, "Money");
            moneyLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.darkGrayText));
            summaryStack.Children.Add(moneyLabel);

            var itemsLabel = new Label { AutomationId = "lblItems", FontSize = 15, FontAttributes = FontAttributes.Bold };
            itemsLabel.SetBinding(Label.TextProperty, "Items");
            itemsLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.darkGrayText));
            summaryStack.Children.Add(itemsLabel);
            summaryGrid.Children.Add(summaryStack);

            var userNameButton = new RoundButton
            {
                AutomationId = "btnUserName",
                IsEnabled = false,
                Margin = new Thickness(0, 10, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(userNameButton, 1);
            userNameButton.SetBinding(RoundButton.ButtonTitleProperty, "UserName");
            userNameButton.SetBinding(RoundButton.ButtonTitleTextColorProperty, FromSource(ColorResources.darkGrayText));
            userNameButton.SetValue(RoundButton.ButtonSizeProperty, 70);
            userNameButton.SetValue(RoundButton.ButtonCornerRadiusProperty, 35f);
            userNameButton.SetValue(RoundButton.ButtonImagePlaceholderProperty, "no_profile_gray.png");
            userNameButton.SetBinding(RoundButton.ButtonImageProperty, "UserProfile");
            userNameButton.SetBinding(RoundButton.ButtonBackgroundProperty, FromSource(ColorResources.lightGrayBackground));
            summaryGrid.Children.Add(userNameButton);
            contentStack.Children.Add(summaryGrid);

            // Agent details
            var agentGrid = new Grid { Margin = new Thickness(10, 5, 10, 0), RowSpacing = 0 };
            agentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            agentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            agentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            agentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            agentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            agentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var brokerNameLabel = new Label { AutomationId = "lblBrokerName", HorizontalTextAlignment = TextAlignment.End, FontSize = 14, FontAttributes = FontAttributes.Bold };
            Grid.SetRow(brokerNameLabel, 0);
            Grid.SetColumn(brokerNameLabel, 0);
            brokerNameLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.brokerName));
            brokerNameLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            agentGrid.Children.Add(brokerNameLabel);

            var brokerNameDataLabel = new Label { AutomationId = "lblBrokerNameData", FontSize = 14 };
            Grid.SetRow(brokerNameDataLabel, 0);
            Grid.SetColumn(brokerNameDataLabel, 1);
            brokerNameDataLabel.SetBinding(Label.TextProperty, "BrokerName");
            brokerNameDataLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            agentGrid.Children.Add(brokerNameDataLabel);

            var officePhoneLabel = new Label { AutomationId = "lblOfficePhone", HorizontalTextAlignment = TextAlignment.End, FontSize = 14, FontAttributes = FontAttributes.Bold };
            Grid.SetRow(officePhoneLabel, 1);
            Grid.SetColumn(officePhoneLabel, 0);
            officePhoneLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.officePhone));
            officePhoneLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            agentGrid.Children.Add(officePhoneLabel);

            var officePhoneDataLabel = new Label { AutomationId = "lblOfficePhoneData", FontSize = 14 };
            Grid.SetRow(officePhoneDataLabel, 1);
            Grid.SetColumn(officePhoneDataLabel, 1);
            officePhoneDataLabel.SetBinding(Label.TextProperty, "OfficePhone");
            officePhoneDataLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            agentGrid.Children.Add(officePhoneDataLabel);

            var agentEmailLabel = new Label { AutomationId = "lblAgentEmail", HorizontalTextAlignment = TextAlignment.End, FontSize = 14, FontAttributes = FontAttributes.Bold };
            Grid.SetRow(agentEmailLabel, 2);
            Grid.SetColumn(agentEmailLabel, 0);
            agentEmailLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.agentEmail));
            agentEmailLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            agentGrid.Children.Add(agentEmailLabel);

            var agentEmailDataLabel = new Label { AutomationId = "lblAgentEmailData", TextColor = Color.Blue, FontSize = 14 };
            Grid.SetRow(agentEmailDataLabel, 2);
            Grid.SetColumn(agentEmailDataLabel, 1);
            agentEmailDataLabel.SetBinding(Label.TextProperty, "Email");
            agentGrid.Children.Add(agentEmailDataLabel);

            var contactAgentStack = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 10, 20, 0),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(contactAgentStack, 3);
            Grid.SetColumn(contactAgentStack, 0);
            Grid.SetColumnSpan(contactAgentStack, 2);
            contactAgentStack.SetBinding(VisualElement.IsVisibleProperty, "IsAgentEmail");

            var contactAgentLabel = new Label
            {
                AutomationId = "lblContactAgent",
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Color.Blue
            };
            contactAgentLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.contactAgent));
            var contactAgentTap = new TapGestureRecognizer();
            contactAgentTap.Tapped += Handle_Contact_Agent_Clicked;
            contactAgentLabel.GestureRecognizers.Add(contactAgentTap);
            contactAgentStack.Children.Add(contactAgentLabel);

            var contactAgentUnderline = new ContentView
            {
                Margin = new Thickness(0, -3, 0, 0),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            contactAgentUnderline.SetBinding(VisualElement.BackgroundColorProperty, FromSource(ColorResources.blue));
            contactAgentStack.Children.Add(contactAgentUnderline);
            agentGrid.Children.Add(contactAgentStack);
            contentStack.Children.Add(agentGrid);

            // Description
            var descriptionLabel = new Label { AutomationId = "lblDescription", Margin = new Thickness(10), FontSize = 14, FontAttributes = FontAttributes.Bold };
            descriptionLabel.SetBinding(Label.TextProperty, "Description");
            descriptionLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            contentStack.Children.Add(descriptionLabel);

            // Listing link
            var listingUrlGrid = new Grid { Margin = new Thickness(10, 5, 10, 0), RowSpacing = 0 };
            listingUrlGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            listingUrlGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(95) });
            listingUrlGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var listingUrlLabel = new Label { AutomationId = "lblListingUrl", HorizontalTextAlignment = TextAlignment.Start, FontSize = 14, FontAttributes = FontAttributes.Bold };
            Grid.SetRow(listingUrlLabel, 0);
            Grid.SetColumn(listingUrlLabel, 0);
            listingUrlLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.listingUrl));
            listingUrlLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            listingUrlGrid.Children.Add(listingUrlLabel);

            var listingUrlLink = new HyperlinkLabel { AutomationId = "hlblListingUrl", FontSize = 14 };
            Grid.SetRow(listingUrlLink, 0);
            Grid.SetColumn(listingUrlLink, 1);
            listingUrlLink.SetBinding(Label.TextProperty, "ListingUrl");
            listingUrlLink.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            listingUrlGrid.Children.Add(listingUrlLink);
            contentStack.Children.Add(listingUrlGrid);

            // Property history
            var propertyHistoryStack = new StackLayout { Spacing = 0 };
            propertyHistoryStack.SetBinding(VisualElement.IsVisibleProperty, "IsPropertyHistoryVisible");

            var propertyHistoryLabel = new Label { AutomationId = "lblPropertyHistory", Margin = new Thickness(10), VerticalTextAlignment = TextAlignment.Center, FontSize = 16 };
            propertyHistoryLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.propertyHistory));
            propertyHistoryLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            propertyHistoryStack.Children.Add(propertyHistoryLabel);

            listPropertyHistory = new CustomListView
            {
                AutomationId = "lstPropertyHistory",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent
            };
            listPropertyHistory.SetBinding(VisualElement.HeightRequestProperty, "PropertyListHeight");
            listPropertyHistory.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "PropertyHistoryItems");
            listPropertyHistory.SetValue(CustomListView.IsScrollDisabledProperty, true);
            listPropertyHistory.ItemTemplate = PropertyHistoryTemplate;
            propertyHistoryStack.Children.Add(listPropertyHistory);
            contentStack.Children.Add(propertyHistoryStack);

            // Property details (hidden)
            var detailsGrid = new Grid
            {
                Padding = new Thickness(0, 10),
                RowSpacing = 5,
                ColumnSpacing = 5,
                IsVisible = false
            };
            detailsGrid.SetBinding(VisualElement.BackgroundColorProperty, FromSource(ColorResources.lightGrayBackground));
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.7) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var mileRadiusStack = new StackLayout { Padding = new Thickness(10, 0, 0, 0), Orientation = StackOrientation.Horizontal };
            Grid.SetRow(mileRadiusStack, 0);
            Grid.SetColumn(mileRadiusStack, 0);
            var mileRadiusLabel = new Label { AutomationId = "lblmilseRadius", FontSize = 14, VerticalTextAlignment = TextAlignment.Center };
            mileRadiusLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.mileRadius));
            mileRadiusLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.sellerNavigationBar));
            mileRadiusStack.Children.Add(mileRadiusLabel);
            var mileRadiusEntry = new Entry
            {
                AutomationId = "txtMileRadius",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 60,
                Keyboard = Keyboard.Numeric,
                Style = entryReadOnlyStyle
            };
            mileRadiusEntry.SetBinding(Entry.TextProperty, "MileRadius");
            mileRadiusStack.Children.Add(mileRadiusEntry);
            detailsGrid.Children.Add(mileRadiusStack);

            var squareFeetStack = new StackLayout { Padding = new Thickness(0, 0, 10, 0), Orientation = StackOrientation.Horizontal };
            Grid.SetRow(squareFeetStack, 0);
            Grid.SetColumn(squareFeetStack, 1);
            var squareFeetLabel = new Label { AutomationId = "lblFinishSquareFeet", FontSize = 14, VerticalTextAlignment = TextAlignment.Center };
            squareFeetLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.finishSquareFeet));
            squareFeetLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.sellerNavigationBar));
            squareFeetStack.Children.Add(squareFeetLabel);
            var squareFeetEntry = new Entry
            {
                AutomationId = "txtFinishSquareFeet",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 60,
                Keyboard = Keyboard.Numeric,
                Style = entryReadOnlyStyle
            };
            squareFeetEntry.SetBinding(Entry.TextProperty, "SquareFt");
            squareFeetStack.Children.Add(squareFeetEntry);
            detailsGrid.Children.Add(squareFeetStack);

            var detailsSeparator = new BoxView { Margin = new Thickness(20, 0, 0, 0) };
            Grid.SetRow(detailsSeparator, 1);
            Grid.SetColumnSpan(detailsSeparator, 3);
            detailsSeparator.SetBinding(VisualElement.BackgroundColorProperty, FromSource(ColorResources.border));
            detailsGrid.Children.Add(detailsSeparator);

            var bedroomsStack = new StackLayout { Padding = new Thickness(10, 0, 0, 0), Orientation = StackOrientation.Horizontal };
            Grid.SetRow(bedroomsStack, 2);
            Grid.SetColumn(bedroomsStack, 0);
            var bedroomsLabel = new Label { AutomationId = "lblNumberOfBedrooms", FontSize = 14, VerticalTextAlignment = TextAlignment.Center };
            bedroomsLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.numberOfBedrooms));
            bedroomsLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.sellerNavigationBar));
            bedroomsStack.Children.Add(bedroomsLabel);
            var bedroomsEntry = new Entry
            {
                AutomationId = "txtNumberOfBedrooms",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 60,
                Keyboard = Keyboard.Numeric,
                Style = entryReadOnlyStyle
            };
            bedroomsEntry.SetBinding(Entry.TextProperty, "NumberOfBedrooms");
            bedroomsStack.Children.Add(bedroomsEntry);
            detailsGrid.Children.Add(bedroomsStack);

            var bathsStack = new StackLayout { Padding = new Thickness(0, 0, 10, 0), Orientation = StackOrientation.Horizontal };
            Grid.SetRow(bathsStack, 2);
            Grid.SetColumn(bathsStack, 1);
            var bathsLabel = new Label { AutomationId = "lblNumberOfBaths", FontSize = 14, VerticalTextAlignment = TextAlignment.Center };
            bathsLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.numberOfBaths));
            bathsLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.sellerNavigationBar));
            bathsStack.Children.Add(bathsLabel);
            var bathsEntry = new Entry
            {
                AutomationId = "txtNumberOfBaths",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 60,
                Keyboard = Keyboard.Numeric,
                Style = entryReadOnlyStyle
            };
            bathsEntry.SetBinding(Entry.TextProperty, "NumberOfBaths");
            bathsStack.Children.Add(bathsEntry);
            detailsGrid.Children.Add(bathsStack);
            contentStack.Children.Add(detailsGrid);

            var detailsBottomSeparator = new BoxView { IsVisible = false, HeightRequest = 0.7 };
            detailsBottomSeparator.SetBinding(VisualElement.BackgroundColorProperty, FromSource(ColorResources.border));
            contentStack.Children.Add(detailsBottomSeparator);

            // Sold comparables and active listings (hidden)
            gridSoldComparable = new Grid
            {
                RowSpacing = 0,
                IsVisible = false,
                Padding = new Thickness(10, 0),
                ColumnSpacing = 0
            };
            gridSoldComparable.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridSoldComparable.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.7) });
            gridSoldComparable.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridSoldComparable.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridSoldComparable.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridSoldComparable.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

            var soldComparableLabel = new Label
            {
                AutomationId = "lblSoldComparableProperty",
                Margin = new Thickness(0, 20),
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(soldComparableLabel, 0);
            Grid.SetColumn(soldComparableLabel, 0);
            soldComparableLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.soldComparableProperty));
            soldComparableLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            gridSoldComparable.Children.Add(soldComparableLabel);

            var soldPropertyNumberLabel = new Label { AutomationId = "lblSoldPropertyNumber", FontSize = 14, VerticalTextAlignment = TextAlignment.Center };
            Grid.SetRow(soldPropertyNumberLabel, 0);
            Grid.SetColumn(soldPropertyNumberLabel, 1);
            soldPropertyNumberLabel.SetBinding(Label.TextProperty, "SoldPropertyNumber");
            soldPropertyNumberLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.sellerNavigationBar));
            gridSoldComparable.Children.Add(soldPropertyNumberLabel);

            var soldArrowImage = new Image { AutomationId = "imgRightArrow", WidthRequest = 20, HeightRequest = 20, VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(soldArrowImage, 0);
            Grid.SetColumn(soldArrowImage, 2);
            soldArrowImage.SetValue(CachedImage.SourceProperty, (ImageSource)"ic_arrow_right.png");
            gridSoldComparable.Children.Add(soldArrowImage);

            var soldComparableButton = new Button { AutomationId = "btnSoldComparable", BackgroundColor = Color.Transparent };
            Grid.SetRow(soldComparableButton, 0);
            Grid.SetColumnSpan(soldComparableButton, 3);
            soldComparableButton.SetBinding(Button.CommandProperty, "SoldPropertyCommand");
            gridSoldComparable.Children.Add(soldComparableButton);

            var soldSeparator = new BoxView();
            Grid.SetRow(soldSeparator, 1);
            Grid.SetColumnSpan(soldSeparator, 3);
            soldSeparator.SetBinding(VisualElement.BackgroundColorProperty, FromSource(ColorResources.border));
            gridSoldComparable.Children.Add(soldSeparator);

            var activeListingsLabel = new Label
            {
                AutomationId = "lblActiveListings",
                Margin = new Thickness(0, 20),
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(activeListingsLabel, 2);
            Grid.SetColumn(activeListingsLabel, 0);
            activeListingsLabel.SetBinding(Label.TextProperty, FromSource(LocalizationResources.activeListings));
            activeListingsLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.grayText));
            gridSoldComparable.Children.Add(activeListingsLabel);

            var activeListingNumberLabel = new Label { AutomationId = "lblActiveListingNumber", FontSize = 14, VerticalTextAlignment = TextAlignment.Center };
            Grid.SetRow(activeListingNumberLabel, 2);
            Grid.SetColumn(activeListingNumberLabel, 1);
            activeListingNumberLabel.SetBinding(Label.TextProperty, "ActiveListingNumber");
            activeListingNumberLabel.SetBinding(Label.TextColorProperty, FromSource(ColorResources.sellerNavigationBar));
            gridSoldComparable.Children.Add(activeListingNumberLabel);

            var activeArrowImage = new Image { AutomationId = "imgRightArrow", WidthRequest = 20, HeightRequest = 20, VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(activeArrowImage, 2);
            Grid.SetColumn(activeArrowImage, 2);
            activeArrowImage.SetValue(CachedImage.SourceProperty, (ImageSource)"ic_arrow_right.png");
            gridSoldComparable.Children.Add(activeArrowImage);

            var activeListingButton = new Button { AutomationId = "btnActiveListingCommand", BackgroundColor = Color.Transparent };
            Grid.SetRow(activeListingButton, 2);
            Grid.SetColumnSpan(activeListingButton, 3);
            activeListingButton.SetBinding(Button.CommandProperty, "ActiveListingCommand");
            gridSoldComparable.Children.Add(activeListingButton);
            contentStack.Children.Add(gridSoldComparable);

            scrollView.Content = contentStack;
            layout.Children.Add(scrollView);
            rootGrid.Children.Add(layout);
            Content = rootGrid;
        }
    }
}
