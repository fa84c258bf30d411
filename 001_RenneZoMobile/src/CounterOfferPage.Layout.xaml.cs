/*
 * Builds the counter-offer page's view tree in code. A root grid puts a navigation bar above a
 * gradient body, and the body scrolls through the property header labels, a two-column details
 * grid of captioned fields and a send button. Visuals bind either to view-model paths through the
 * BindingContext, such as PurchasePrice, Financing and SendCounterOfferCommand, or through
 * SourceBinding to fixed localized strings and colors. The helper methods each return one element
 * already placed by row and column. InitializeComponent stores the picker and send button in
 * fields and assigns Content last.
 */
using FFImageLoading.Forms;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class CounterOfferPage : CustomPage
    {
        /// <summary>
        /// Both fields stay null until InitializeComponent has run, and only then point at the live
        /// picker and send button.
        /// </summary>
        private BindablePicker financeTypePicker;
        private Button btnSend;

        /// <summary>
        /// The details grid gets 26 fixed-height rows: even rows 0 to 22 hold content, and the
        /// 1-unit odd rows 1 to 23 hold separators. Row 16 is taller (80) for the additional-terms
        /// editor, and rows 24 and 25 (40 and 100) hold the other-terms caption and its full-width
        /// editor.
        /// </summary>
        private void InitializeComponent()
        {
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = SourceBinding(ColorResources.white) });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 13d });
            labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            Resources = new ResourceDictionary();
            Resources.Add("lableStyle", labelStyle);

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var navigationView = new NavigationView
            {
                AutomationId = "nvCounterOffer",
                Margin = new Thickness(0)
            };
            Grid.SetRow(navigationView, 0);
            navigationView.SetBinding(NavigationView.TitleTextProperty, "PageTitle");
            navigationView.SetValue(NavigationView.ShowLeftButtonProperty, true);
            navigationView.SetValue(NavigationView.ShowRightButtonProperty, true);
            navigationView.SetDynamicResource(GradientContentView.StartColorProperty, "NavigationBarBg");
            navigationView.SetDynamicResource(GradientContentView.EndColorProperty, "NavigationBarBg");
            rootGrid.Children.Add(navigationView);

            var backgroundView = new GradientContentView
            {
                AutomationId = "grdView"
            };
            Grid.SetRow(backgroundView, 1);
            backgroundView.SetValue(GradientContentView.IsHeaderViewProperty, true);
            backgroundView.SetValue(GradientContentView.OrientationProperty, GradientOrientation.Vertical);
            backgroundView.SetDynamicResource(GradientContentView.StartColorProperty, "DrawerGradientStart");
            backgroundView.SetDynamicResource(GradientContentView.EndColorProperty, "DrawerGradientEnd");
            backgroundView.Margin = new Thickness(0);

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);

            var contentLayout = new StackLayout();

            var headerLayout = new StackLayout();

            var headerLabel = new Label
            {
                AutomationId = "lblcounterHeader",
                Margin = new Thickness(40, 30, 40, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            headerLabel.SetBinding(Label.TextProperty, SourceBinding(LocalizationResources.counterHeader));
            headerLabel.SetBinding(Label.TextColorProperty, SourceBinding(ColorResources.white));
            headerLabel.FontSize = 23;
            headerLabel.SetValue(Label.IsCapitalProperty, true);
            headerLabel.FontAttributes = FontAttributes.Bold;
            headerLayout.Children.Add(headerLabel);

            var addressLabel = new Label
            {
                AutomationId = "lblAddress",
                Margin = new Thickness(20, 10, 20, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            addressLabel.SetBinding(Label.TextProperty, "Address");
            addressLabel.SetBinding(Label.TextColorProperty, SourceBinding(ColorResources.white));
            addressLabel.FontSize = 23;
            addressLabel.FontAttributes = FontAttributes.Bold;
            headerLayout.Children.Add(addressLabel);

            var cityStateZipLabel = new Label
            {
                AutomationId = "lblCityStateZip",
                Margin = new Thickness(30, 0, 30, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            cityStateZipLabel.SetBinding(Label.TextProperty, "CityStateZip");
            cityStateZipLabel.SetBinding(Label.TextColorProperty, SourceBinding(ColorResources.white));
            cityStateZipLabel.FontSize = 16;
            headerLayout.Children.Add(cityStateZipLabel);

            contentLayout.Children.Add(headerLayout);

            var detailsView = new GradientContentView();
            detailsView.SetValue(GradientContentView.OrientationProperty, GradientOrientation.Vertical);
            detailsView.SetValue(GradientContentView.IsHeaderViewProperty, true);
            detailsView.Margin = new Thickness(0, 10, 0, 0);

            var detailsGrid = new Grid
            {
                RowSpacing = 0
            };
            foreach (var height in new double[] { 45, 1, 45, 1, 45, 1, 45, 1, 45, 1, 45, 1, 45, 1, 45, 1, 80, 1, 45, 1, 45, 1, 45, 1, 40, 100 })
            {
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height) });
            }
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

            detailsGrid.Children.Add(CreateCaptionLabel("lblPurchasePrice", LocalizationResources.purchasePrice, 0, labelStyle));
            detailsGrid.Children.Add(CreateFieldEntry("txtPurchasePrice", "PurchasePrice", 0, true));
            detailsGrid.Children.Add(CreateSeparator(1));

            detailsGrid.Children.Add(CreateCaptionLabel("lbldate", LocalizationResources.offerDate, 2, labelStyle));
            var offerDateLabel = new Label
            {
                AutomationId = "lblOfferDate",
                Margin = new Thickness(0, 0, 20, 0),
                Style = labelStyle,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(offerDateLabel, 2);
            Grid.SetColumn(offerDateLabel, 1);
            offerDateLabel.SetBinding(Label.TextProperty, "OfferDate");
            detailsGrid.Children.Add(offerDateLabel);
            detailsGrid.Children.Add(CreateSeparator(3));

            detailsGrid.Children.Add(CreateCaptionLabel("lblescrowPeriod", LocalizationResources.escrowPeriod, 4, labelStyle));
            detailsGrid.Children.Add(CreateFieldEntry("txtEscrowPeriod", "EscrowPeriod", 4, false));
            detailsGrid.Children.Add(CreateSeparator(5));

            detailsGrid.Children.Add(CreateCaptionLabel("lblescrowDeposit", LocalizationResources.escrowDeposit, 6, labelStyle));
            detailsGrid.Children.Add(CreateFieldEntry("txtescrowDeposit", "EscrowDeposit", 6, true));
            detailsGrid.Children.Add(CreateSeparator(7));

            detailsGrid.Children.Add(CreateCaptionLabel("lblfirstLoanAmount", LocalizationResources.firstLoanAmount, 8, labelStyle));
            detailsGrid.Children.Add(CreateFieldEntry("txtFirstLoanAmount", "FirstLoanAmount", 8, true));
            detailsGrid.Children.Add(CreateSeparator(9));

            detailsGrid.Children.Add(CreateCaptionLabel("lblBalanceClosing", LocalizationResources.balanceDueClosing, 10, labelStyle));
            detailsGrid.Children.Add(CreateFieldEntry("txtBalanceClosing", "BalanceDueAtClosing", 10, true));
            detailsGrid.Children.Add(CreateSeparator(11));

            detailsGrid.Children.Add(CreateCaptionLabel("lblDownPayment", LocalizationResources.downPayment, 12, labelStyle));
            detailsGrid.Children.Add(CreateFieldEntry("txtDownPayment", "DownPayment", 12, false));
            detailsGrid.Children.Add(CreateSeparator(13));

            detailsGrid.Children.Add(CreateCaptionLabel("lblFinancing", LocalizationResources.financing, 14, labelStyle));
            var financingGrid = new Grid
            {
                Margin = new Thickness(0, 5, 20, 5)
            };
            Grid.SetRow(financingGrid, 14);
            Grid.SetColumn(financingGrid, 1);

            var picker = new BindablePicker
            {
                AutomationId = "bpFinanceType"
            };
            picker.SetBinding(BindablePicker.ItemsSourceProperty, "FinancingList");
            picker.SetValue(BindablePicker.FontSizeProperty, 13d);
            picker.SetBinding(Picker.TitleProperty, SourceBinding(LocalizationResources.financing));
            picker.SetBinding(VisualElement.BackgroundColorProperty, SourceBinding(ColorResources.white));
            picker.SetBinding(Picker.TextColorProperty, SourceBinding(ColorResources.grayText));
            picker.SetBinding(BindablePicker.SelectedItemProperty, "Financing");
            financingGrid.Children.Add(picker);

            var downArrowImage = new Image
            {
                AutomationId = "imgDownArrow",
                WidthRequest = 15,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                IsEnabled = false,
                Margin = new Thickness(0, 0, 10, 0)
            };
            downArrowImage.SetValue(CachedImage.SourceProperty, ImageSource.FromFile("Down_arrow.png"));
            financingGrid.Children.Add(downArrowImage);
            detailsGrid.Children.Add(financingGrid);
            detailsGrid.Children.Add(CreateSeparator(15));

            detailsGrid.Children.Add(CreateCaptionLabel("lbladditionalTerms", LocalizationResources.additionalFinancingTerms, 16, labelStyle));
            var additionalTermsEditor = CreateTermsEditor("edAdditionalTerms", "AdditionalFinancingTerms", new Thickness(0, 5, 20, 5));
            Grid.SetRow(additionalTermsEditor, 16);
            Grid.SetColumn(additionalTermsEditor, 1);
            detailsGrid.Children.Add(additionalTermsEditor);
            detailsGrid.Children.Add(CreateSeparator(17));

            detailsGrid.Children.Add(CreateLetterRow(18, "PreApprovalLetter", "lblpreApprowLetter", LocalizationResources.preApprovedLetter, "CanShowPreApprovalLetter", "imgpreApprovedImage", labelStyle));
            detailsGrid.Children.Add(CreateSeparator(19));

            detailsGrid.Children.Add(CreateLetterRow(20, "BuyersLetter", "lblBuyerLetter", LocalizationResources.buyersLetter, "CanShowBuyersLetter", "imgBuyerimage", labelStyle));
            detailsGrid.Children.Add(CreateSeparator(21));

            detailsGrid.Children.Add(CreateLetterRow(22, "OfferLetter", "lblOfferLetter", LocalizationResources.offerLetter, "CanShowOfferLetter", "imgOfferImage", labelStyle));
            detailsGrid.Children.Add(CreateSeparator(23));

            detailsGrid.Children.Add(CreateCaptionLabel("lblOtherTerms", LocalizationResources.otherTerms, 24, labelStyle));
            var otherTermsEditor = CreateTermsEditor("edOtherTerms", "OtherTerms", new Thickness(20, 0, 20, 20));
            Grid.SetRow(otherTermsEditor, 25);
            Grid.SetColumnSpan(otherTermsEditor, 2);
            detailsGrid.Children.Add(otherTermsEditor);

            detailsView.Content = detailsGrid;
            contentLayout.Children.Add(detailsView);

            var buttonLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            var sendButton = new Button
            {
                AutomationId = "btnSend",
                Margin = new Thickness(20),
                FontAttributes = FontAttributes.Bold,
                BorderRadius = 20
            };
            sendButton.SetBinding(Button.TextProperty, SourceBinding(LocalizationResources.sendCounterOffer));
            sendButton.SetBinding(Button.TextColorProperty, SourceBinding(ColorResources.white));
            sendButton.SetBinding(Button.CommandProperty, "SendCounterOfferCommand");
            sendButton.SetBinding(VisualElement.BackgroundColorProperty, SourceBinding(ColorResources.btnYellowBg));
            buttonLayout.Children.Add(sendButton);
            contentLayout.Children.Add(buttonLayout);

            scrollView.Content = contentLayout;
            backgroundView.Content = scrollView;
            rootGrid.Children.Add(backgroundView);

            financeTypePicker = picker;
            btnSend = sendButton;

            Content = rootGrid;
        }

        /// <summary>
        /// Path "." binds to the source object itself and ignores the BindingContext, so a constant
        /// like ColorResources.white can feed a bindable property as a binding.
        /// </summary>
        private static Binding SourceBinding(object source)
        {
            return new Binding(".", source: source);
        }

        /// <summary>
        /// The 20-unit left margin lines caption text up with the separators, which also start 20
        /// units in.
        /// </summary>
        private static Label CreateCaptionLabel(string automationId, string text, int row, Style style)
        {
            var label = new Label
            {
                AutomationId = automationId,
                Margin = new Thickness(20, 0, 0, 0),
                Style = style,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            label.SetBinding(Label.TextProperty, SourceBinding(text));
            return label;
        }

        /// <summary>
        /// The entry sits in column 1, and its Text binds two-way by default to the given
        /// view-model path. Price masking is set only when requested; otherwise the property keeps
        /// its default.
        /// </summary>
        private static Entry CreateFieldEntry(string automationId, string path, int row, bool isPriceMasking)
        {
            var entry = new Entry
            {
                AutomationId = automationId,
                Margin = new Thickness(0, 5, 20, 5),
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(entry, row);
            Grid.SetColumn(entry, 1);
            if (isPriceMasking)
            {
                entry.SetValue(Entry.IsPriceMaskingProperty, true);
            }
            entry.SetBinding(Entry.TextProperty, path);
            entry.SetBinding(Entry.TextColorProperty, SourceBinding(ColorResources.grayText));
            entry.SetBinding(VisualElement.BackgroundColorProperty, SourceBinding(ColorResources.white));
            return entry;
        }

        /// <summary>
        /// The separator spans both columns and is meant for the 1-unit odd rows of the details
        /// grid.
        /// </summary>
        private static BoxView CreateSeparator(int row)
        {
            var separator = new BoxView
            {
                Margin = new Thickness(20, 0, 0, 0),
                HeightRequest = 1,
                BackgroundColor = Color.White
            };
            Grid.SetRow(separator, row);
            Grid.SetColumnSpan(separator, 2);
            return separator;
        }

        /// <summary>
        /// Unlike the other helpers, this one leaves grid placement to the caller, because its two
        /// uses differ (one in column 1, one spanning both columns).
        /// </summary>
        private static CommanEditor CreateTermsEditor(string automationId, string path, Thickness margin)
        {
            var editor = new CommanEditor
            {
                AutomationId = automationId,
                Margin = margin,
                FontSize = 13
            };
            editor.SetBinding(Editor.TextProperty, path);
            editor.SetBinding(Editor.TextColorProperty, SourceBinding(ColorResources.grayText));
            editor.SetValue(CommanEditor.BorderWidthProperty, 1f);
            editor.SetValue(CommanEditor.BorderColorProperty, Color.Transparent);
            editor.SetBinding(VisualElement.BackgroundColorProperty, SourceBinding(ColorResources.white));
            return editor;
        }

        /// <summary>
        /// This is an instance method because it attaches Handle_Tapped_DetailLetter. All three
        /// letter rows share that handler and differ only by their bound ClassId.
        /// </summary>
        private StackLayout CreateLetterRow(int row, string letterPath, string captionAutomationId, string caption, string canShowPath, string imageAutomationId, Style style)
        {
            var letterRow = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 0, 10, 0)
            };
            Grid.SetRow(letterRow, row);
            Grid.SetColumnSpan(letterRow, 2);
            letterRow.SetBinding(Element.ClassIdProperty, letterPath);

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += Handle_Tapped_DetailLetter;
            letterRow.GestureRecognizers.Add(tapGesture);

            var captionLabel = new Label
            {
                AutomationId = captionAutomationId,
                Style = style,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            captionLabel.SetBinding(Label.TextProperty, SourceBinding(caption));
            letterRow.Children.Add(captionLabel);

            var statusLabel = new Label
            {
                Style = style,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            // The same canShowPath value feeds both the status label text and the arrow's
            // IsVisible, so one view-model property controls both.
            statusLabel.SetBinding(Label.TextProperty, canShowPath);
            letterRow.Children.Add(statusLabel);

            var arrowImage = new Image
            {
                AutomationId = imageAutomationId,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 16,
                WidthRequest = 16
            };
            arrowImage.SetValue(CachedImage.SourceProperty, ImageSource.FromFile("ic_arrow_right_white.png"));
            arrowImage.SetBinding(VisualElement.IsVisibleProperty, canShowPath);
            letterRow.Children.Add(arrowImage);

            return letterRow;
        }
    }
}
