/*
 * Builds the whole offer response screen in code rather than from markup. A two-row page grid
 * holds a navigation bar above a gradient background, and that background holds a scroll view. The
 * scroll view stacks three header labels, a details grid and a send button. In the details grid,
 * caption and value pairs alternate with thin white separator rows, followed by three tappable
 * letter rows and an editor for other terms. Value labels bind by property name to the page's
 * BindingContext, while captions and colors come from static resource classes through source
 * bindings. Containers are filled before they are attached to their parents, and the finished page
 * grid is set as the page content at the very end.
 */
using FFImageLoading.Forms;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	public partial class OfferResponsePage : CustomPage
	{
		/// <summary>
		/// Kept as a field rather than a local, so the send button outlives this method and other
		/// members of this partial class can reach it. It is created at the start of
		/// InitializeComponent but only styled and placed in the tree near the end.
		/// </summary>
		private Button btnSend;

		/// <summary>
		/// Builds the page in a fixed order: resources and the shared style first, then the
		/// navigation bar, the header, the details grid, the letter rows, the editor and the
		/// button. The assembled grid is assigned as Content last. A second call would build a
		/// fresh tree, replace Resources and Content again, and point btnSend at a new button.
		/// </summary>
		private void InitializeComponent ()
		{
			var pageResources = new ResourceDictionary ();
			// The page's resource dictionary is replaced outright, so anything already in
			// Resources is dropped, and this method adds only the label style to it. The dynamic
			// resource keys used below, such as NavigationBarBg, are therefore not in this
			// dictionary and must resolve from ancestors or application resources.
			Resources = pageResources;

			// One Style instance is shared by every caption and value label in the details grid
			// and the letter rows: white, bold, 13-point text, centered vertically so each label
			// sits in the middle of its 40-unit row.
			var labelStyle = new Style (typeof (Label));
			// A Binding with path "." and an explicit source yields the source object itself. The
			// color therefore comes from ColorResources.white and not from the BindingContext. The
			// same pattern supplies every color and localized caption below.
			labelStyle.Setters.Add (new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = new Binding (".", source: ColorResources.white) });
			labelStyle.Setters.Add (new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = 13d });
			labelStyle.Setters.Add (new Setter { Property = Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
			labelStyle.Setters.Add (new Setter { Property = Xamarin.Forms.Label.FontAttributesProperty, Value = FontAttributes.Bold });
			// The style is stored under the key lableStyle and is also assigned directly to each
			// label. A lookup by that key and the direct assignments therefore share one object,
			// and a setter change reaches both.
			pageResources.Add ("lableStyle", labelStyle);

			// Created before the rest of the tree, so the field is non-null from here on, even
			// though its properties are only set when it goes into the send button stack.
			btnSend = new Button ();

			// Page grid: navigation bar on top, scrolling content below
			var pageGrid = new Grid ();
			// Zero row and column spacing keeps the navigation bar flush against the body below
			// it, with no gap showing the page background.
			pageGrid.SetValue (Grid.RowSpacingProperty, 0d);
			pageGrid.SetValue (Grid.ColumnSpacingProperty, 0d);
			// Row 0 takes the navigation bar's own height and row 1 takes all the remaining
			// height, so the scrolling body grows and shrinks with the screen.
			pageGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			pageGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });

			var navigationBar = new NavigationView ();
			navigationBar.SetValue (View.MarginProperty, new Thickness (0));
			navigationBar.SetValue (Grid.RowProperty, 0);
			// PageTitle and the other plain path bindings resolve against the page's
			// BindingContext, which child views inherit. Until a context is set, these properties
			// keep their defaults.
			navigationBar.SetBinding (NavigationView.TitleTextProperty, new Binding ("PageTitle"));
			navigationBar.SetValue (NavigationView.ShowLeftButtonProperty, true);
			navigationBar.SetValue (NavigationView.ShowRightButtonProperty, true);
			// Both gradient ends use the same dynamic resource key, so the bar gets one uniform
			// color. Because the reference is dynamic, the color follows any runtime replacement
			// of that resource; if the key is never found, the property keeps its default.
			navigationBar.SetDynamicResource (GradientContentView.StartColorProperty, "NavigationBarBg");
			navigationBar.SetDynamicResource (GradientContentView.EndColorProperty, "NavigationBarBg");
			pageGrid.Children.Add (navigationBar);

			var bodyGradientView = new GradientContentView ();
			bodyGradientView.SetValue (Grid.RowProperty, 1);
			bodyGradientView.SetValue (GradientContentView.IsHeaderViewProperty, true);
			bodyGradientView.SetValue (GradientContentView.OrientationProperty, GradientOrientation.Vertical);
			// The body behind the scroll view runs top to bottom from the DrawerGradientStart
			// color to the DrawerGradientEnd color. As with the bar, these keys are looked up
			// outside the page dictionary built above.
			bodyGradientView.SetDynamicResource (GradientContentView.StartColorProperty, "DrawerGradientStart");
			bodyGradientView.SetDynamicResource (GradientContentView.EndColorProperty, "DrawerGradientEnd");
			bodyGradientView.SetValue (View.MarginProperty, new Thickness (0));

			// The scroll view becomes the body's content, so the header, details and send button
			// scroll together while the navigation bar in row 0 stays fixed.
			var scrollView = new ScrollView ();
			scrollView.SetValue (Grid.RowProperty, 1);

			// Vertical stack that holds, in order, the header block, the details block and the
			// send button stack.
			var scrollStackLayout = new StackLayout ();

			// Header with title and address
			var headerStackLayout = new StackLayout ();

			// The three header labels don't use the shared style. Each sets its own size, weight
			// and white color and is centered, with side margins that narrow the text block so
			// long lines wrap toward the middle.
			var hLabel = new Label ();
			hLabel.AutomationId = "lblHeader";
			hLabel.SetValue (View.MarginProperty, new Thickness (40, 30, 40, 0));
			hLabel.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
			hLabel.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("Header"));
			hLabel.SetBinding (Xamarin.Forms.Label.TextColorProperty, new Binding (".", source: ColorResources.white));
			hLabel.SetValue (Xamarin.Forms.Label.FontSizeProperty, 23d);
			// IsCapitalProperty is not a Xamarin.Forms.Label property; it belongs to the Label
			// type resolved in this namespace. Among the labels here, only the header sets it.
			hLabel.SetValue (Label.IsCapitalProperty, true);
			hLabel.SetValue (Xamarin.Forms.Label.FontAttributesProperty, FontAttributes.Bold);
			headerStackLayout.Children.Add (hLabel);

			var aLabel = new Label ();
			aLabel.AutomationId = "lblAddress";
			// The address uses 20-unit side margins and a 10-unit gap below the header. It keeps
			// the header's 23-point bold text, so the first two lines read as one heading.
			aLabel.SetValue (View.MarginProperty, new Thickness (20, 10, 20, 0));
			aLabel.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
			aLabel.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("Address"));
			aLabel.SetBinding (Xamarin.Forms.Label.TextColorProperty, new Binding (".", source: ColorResources.white));
			aLabel.SetValue (Xamarin.Forms.Label.FontSizeProperty, 23d);
			aLabel.SetValue (Xamarin.Forms.Label.FontAttributesProperty, FontAttributes.Bold);
			headerStackLayout.Children.Add (aLabel);

			var cLabel = new Label ();
			cLabel.AutomationId = "lblCityStateZip";
			// With no top margin, the city, state and zip line sits directly under the address, in
			// smaller regular-weight 16-point type and with wider 30-unit side margins.
			cLabel.SetValue (View.MarginProperty, new Thickness (30, 0, 30, 0));
			cLabel.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
			cLabel.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("CityStateZip"));
			cLabel.SetBinding (Xamarin.Forms.Label.TextColorProperty, new Binding (".", source: ColorResources.white));
			cLabel.SetValue (Xamarin.Forms.Label.FontSizeProperty, 16d);
			headerStackLayout.Children.Add (cLabel);
			scrollStackLayout.Children.Add (headerStackLayout);

			// Offer details
			var detailsGradientView = new GradientContentView ();
			detailsGradientView.SetValue (GradientContentView.OrientationProperty, GradientOrientation.Vertical);
			detailsGradientView.SetValue (GradientContentView.IsHeaderViewProperty, true);
			// The 10-unit top margin separates the details block from the header. Unlike the body
			// and navigation bar, no gradient colors are set on this view here.
			detailsGradientView.SetValue (View.MarginProperty, new Thickness (0, 10, 0, 0));

			// Details grid of 26 rows with zero row spacing. The even rows 0 to 24 hold 40-unit
			// content, except row 16, which sizes to its content. The odd rows 1 to 23 are 1-unit
			// separator rows, and row 25 holds the editor. Inserting a field means adding two row
			// definitions and shifting every later Grid.Row value by two.
			var parentGrid = new Grid ();
			parentGrid.SetValue (Grid.RowSpacingProperty, 0d);
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			// Row 16 is the only auto-height content row, so multi-line additional financing terms
			// push the rows below down instead of being squeezed into 40 units.
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			// Row 25, the last, gives the other terms editor a fixed 100-unit height, so the
			// editor does not grow with its text.
			parentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (100) });
			// The 6:4 star split gives captions 60% of the width and values 40%. For example, a
			// 360-unit-wide grid yields columns of 216 and 144 units.
			parentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (6, GridUnitType.Star) });
			parentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4, GridUnitType.Star) });

			// Each field is a pair in one row. The caption sits in column 0 with a 20-unit left
			// margin and start alignment; the value sits in column 1 with a 20-unit right margin
			// and end alignment. Captions therefore line up at the left edge and values at the
			// right.
			var purchasePriceCaption = new Label ();
			purchasePriceCaption.SetValue (Grid.RowProperty, 0);
			purchasePriceCaption.SetValue (Grid.ColumnProperty, 0);
			purchasePriceCaption.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			// Caption text comes from LocalizationResources through a source binding, while the
			// value label beside it binds by name to the BindingContext.
			purchasePriceCaption.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.purchasePrice));
			purchasePriceCaption.Style = labelStyle;
			purchasePriceCaption.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			parentGrid.Children.Add (purchasePriceCaption);

			var lblPurchasePrice = new Label ();
			lblPurchasePrice.AutomationId = "lblPurchasePrice";
			lblPurchasePrice.SetValue (Grid.RowProperty, 0);
			lblPurchasePrice.SetValue (Grid.ColumnProperty, 1);
			lblPurchasePrice.SetValue (View.MarginProperty, new Thickness (0, 0, 20, 0));
			// No converter or string format is applied, so the label shows the PurchasePrice value
			// as it converts to text. This holds for every value label in this grid.
			lblPurchasePrice.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("PurchasePrice"));
			lblPurchasePrice.Style = labelStyle;
			lblPurchasePrice.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			parentGrid.Children.Add (lblPurchasePrice);

			// Separators fill the 1-unit odd rows and span both columns. They start 20 units in,
			// matching the caption indent, and run to the right edge. The eleven separators after
			// this one repeat these settings and differ only in their row.
			var separator1 = new BoxView ();
			separator1.SetValue (Grid.RowProperty, 1);
			separator1.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator1.SetValue (Grid.ColumnSpanProperty, 2);
			separator1.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator1.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator1);

			var offerDateCaption = new Label ();
			// Field rows follow the pattern row = 2 × position. Offer date is the second field
			// (position 1), so it lands in row 2; financing, the eighth field, lands in row 14.
			offerDateCaption.SetValue (Grid.RowProperty, 2);
			offerDateCaption.SetValue (Grid.ColumnProperty, 0);
			offerDateCaption.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			offerDateCaption.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.offerDate));
			offerDateCaption.Style = labelStyle;
			offerDateCaption.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			parentGrid.Children.Add (offerDateCaption);

			var lblOfferDate = new Label ();
			lblOfferDate.AutomationId = "lblOfferDate";
			lblOfferDate.SetValue (Grid.RowProperty, 2);
			lblOfferDate.SetValue (Grid.ColumnProperty, 1);
			lblOfferDate.SetValue (View.MarginProperty, new Thickness (0, 0, 20, 0));
			lblOfferDate.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("OfferDate"));
			lblOfferDate.Style = labelStyle;
			lblOfferDate.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			parentGrid.Children.Add (lblOfferDate);

			var separator2 = new BoxView ();
			separator2.SetValue (Grid.RowProperty, 3);
			separator2.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator2.SetValue (Grid.ColumnSpanProperty, 2);
			separator2.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator2.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator2);

			var escrowPeriodCaption = new Label ();
			escrowPeriodCaption.SetValue (Grid.RowProperty, 4);
			escrowPeriodCaption.SetValue (Grid.ColumnProperty, 0);
			escrowPeriodCaption.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			escrowPeriodCaption.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.escrowPeriod));
			escrowPeriodCaption.Style = labelStyle;
			escrowPeriodCaption.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			parentGrid.Children.Add (escrowPeriodCaption);

			var lblEscrowPeriod = new Label ();
			lblEscrowPeriod.AutomationId = "lblEscrowPeriod";
			lblEscrowPeriod.SetValue (Grid.RowProperty, 4);
			lblEscrowPeriod.SetValue (Grid.ColumnProperty, 1);
			lblEscrowPeriod.SetValue (View.MarginProperty, new Thickness (0, 0, 20, 0));
			// EscrowPeriod fills the value column of row 4, between separator rows 3 and 5.
			lblEscrowPeriod.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("EscrowPeriod"));
			lblEscrowPeriod.Style = labelStyle;
			lblEscrowPeriod.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			parentGrid.Children.Add (lblEscrowPeriod);

			var separator3 = new BoxView ();
			separator3.SetValue (Grid.RowProperty, 5);
			separator3.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator3.SetValue (Grid.ColumnSpanProperty, 2);
			separator3.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator3.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator3);

			var escrowDepositCaption = new Label ();
			escrowDepositCaption.SetValue (Grid.RowProperty, 6);
			escrowDepositCaption.SetValue (Grid.ColumnProperty, 0);
			escrowDepositCaption.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			// Row 6 pairs the escrowDeposit caption with the EscrowDeposit value. The caption key
			// and the bound property are separate names that must be renamed together by hand.
			escrowDepositCaption.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.escrowDeposit));
			escrowDepositCaption.Style = labelStyle;
			escrowDepositCaption.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			parentGrid.Children.Add (escrowDepositCaption);

			var lblEscrowDeposit = new Label ();
			lblEscrowDeposit.AutomationId = "lblEscrowDeposit";
			lblEscrowDeposit.SetValue (Grid.RowProperty, 6);
			lblEscrowDeposit.SetValue (Grid.ColumnProperty, 1);
			lblEscrowDeposit.SetValue (View.MarginProperty, new Thickness (0, 0, 20, 0));
			lblEscrowDeposit.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("EscrowDeposit"));
			lblEscrowDeposit.Style = labelStyle;
			lblEscrowDeposit.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			parentGrid.Children.Add (lblEscrowDeposit);

			var separator4 = new BoxView ();
			separator4.SetValue (Grid.RowProperty, 7);
			separator4.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator4.SetValue (Grid.ColumnSpanProperty, 2);
			separator4.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator4.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator4);

			var firstLoanAmountCaption = new Label ();
			firstLoanAmountCaption.SetValue (Grid.RowProperty, 8);
			firstLoanAmountCaption.SetValue (Grid.ColumnProperty, 0);
			firstLoanAmountCaption.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			firstLoanAmountCaption.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.firstLoanAmount));
			firstLoanAmountCaption.Style = labelStyle;
			firstLoanAmountCaption.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			parentGrid.Children.Add (firstLoanAmountCaption);

			var lblFirstLoanAmount = new Label ();
			lblFirstLoanAmount.AutomationId = "lblFirstLoanAmount";
			lblFirstLoanAmount.SetValue (Grid.RowProperty, 8);
			lblFirstLoanAmount.SetValue (Grid.ColumnProperty, 1);
			// Here the margin is set after the binding, unlike the other value labels; the order
			// of these calls does not change the result.
			lblFirstLoanAmount.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("FirstLoanAmount"));
			lblFirstLoanAmount.SetValue (View.MarginProperty, new Thickness (0, 0, 20, 0));
			lblFirstLoanAmount.Style = labelStyle;
			lblFirstLoanAmount.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			parentGrid.Children.Add (lblFirstLoanAmount);

			var separator5 = new BoxView ();
			separator5.SetValue (Grid.RowProperty, 9);
			separator5.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator5.SetValue (Grid.ColumnSpanProperty, 2);
			separator5.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator5.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator5);

			var balanceDueCaption = new Label ();
			balanceDueCaption.SetValue (Grid.RowProperty, 10);
			balanceDueCaption.SetValue (Grid.ColumnProperty, 0);
			balanceDueCaption.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			// The caption key is balanceDueClosing while the value binds BalanceDueAtClosing, so a
			// search for one name won't find the other.
			balanceDueCaption.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.balanceDueClosing));
			balanceDueCaption.Style = labelStyle;
			balanceDueCaption.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			parentGrid.Children.Add (balanceDueCaption);

			var lblBalanceDueAtClosing = new Label ();
			lblBalanceDueAtClosing.AutomationId = "lblBalanceDueAtClosing";
			lblBalanceDueAtClosing.SetValue (Grid.RowProperty, 10);
			lblBalanceDueAtClosing.SetValue (Grid.ColumnProperty, 1);
			lblBalanceDueAtClosing.SetValue (View.MarginProperty, new Thickness (0, 0, 20, 0));
			lblBalanceDueAtClosing.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("BalanceDueAtClosing"));
			lblBalanceDueAtClosing.Style = labelStyle;
			lblBalanceDueAtClosing.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			parentGrid.Children.Add (lblBalanceDueAtClosing);

			var separator6 = new BoxView ();
			separator6.SetValue (Grid.RowProperty, 11);
			separator6.SetValue (Grid.ColumnSpanProperty, 2);
			separator6.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator6.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator6.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator6);

			var downPaymentCaption = new Label ();
			downPaymentCaption.SetValue (Grid.RowProperty, 12);
			downPaymentCaption.SetValue (Grid.ColumnProperty, 0);
			downPaymentCaption.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			downPaymentCaption.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.downPayment));
			downPaymentCaption.Style = labelStyle;
			downPaymentCaption.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			parentGrid.Children.Add (downPaymentCaption);

			var lblDownPayment = new Label ();
			lblDownPayment.AutomationId = "lblDownPayment";
			lblDownPayment.SetValue (Grid.RowProperty, 12);
			lblDownPayment.SetValue (Grid.ColumnProperty, 1);
			lblDownPayment.SetValue (View.MarginProperty, new Thickness (0, 0, 20, 0));
			// DownPayment in row 12, followed by the separator in row 13.
			lblDownPayment.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("DownPayment"));
			lblDownPayment.Style = labelStyle;
			lblDownPayment.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			parentGrid.Children.Add (lblDownPayment);

			var separator7 = new BoxView ();
			separator7.SetValue (Grid.RowProperty, 13);
			separator7.SetValue (Grid.ColumnSpanProperty, 2);
			separator7.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator7.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator7.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator7);

			var financingCaption = new Label ();
			financingCaption.SetValue (Grid.RowProperty, 14);
			financingCaption.SetValue (Grid.ColumnProperty, 0);
			financingCaption.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			financingCaption.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.financing));
			financingCaption.Style = labelStyle;
			financingCaption.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			parentGrid.Children.Add (financingCaption);

			var lblFinancing = new Label ();
			lblFinancing.AutomationId = "lblFinancing";
			lblFinancing.SetValue (Grid.RowProperty, 14);
			lblFinancing.SetValue (Grid.ColumnProperty, 1);
			lblFinancing.SetValue (View.MarginProperty, new Thickness (0, 0, 20, 0));
			// Financing in row 14 is the last fixed-height field before the auto-height additional
			// terms row.
			lblFinancing.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("Financing"));
			lblFinancing.Style = labelStyle;
			lblFinancing.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			parentGrid.Children.Add (lblFinancing);

			var separator8 = new BoxView ();
			separator8.SetValue (Grid.RowProperty, 15);
			separator8.SetValue (Grid.ColumnSpanProperty, 2);
			separator8.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator8.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator8.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator8);

			var additionalTermsCaption = new Label ();
			additionalTermsCaption.SetValue (Grid.RowProperty, 16);
			additionalTermsCaption.SetValue (Grid.ColumnProperty, 0);
			// Unlike the other captions, this one has 10-unit top and bottom margins and top
			// alignment. In the auto-height row 16 it therefore stays level with the first line of
			// a multi-line value instead of centering beside it.
			additionalTermsCaption.SetValue (View.MarginProperty, new Thickness (20, 10, 0, 10));
			// This directly set value overrides the style's center alignment even though the style
			// is assigned afterwards, because locally set values take precedence over style
			// setters.
			additionalTermsCaption.SetValue (Xamarin.Forms.Label.VerticalTextAlignmentProperty, TextAlignment.Start);
			additionalTermsCaption.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.additionalFinancingTerms));
			additionalTermsCaption.Style = labelStyle;
			additionalTermsCaption.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			parentGrid.Children.Add (additionalTermsCaption);

			var lblAdditionalFinancingTerms = new Label ();
			lblAdditionalFinancingTerms.AutomationId = "lblAdditionalFinancingTerms";
			lblAdditionalFinancingTerms.SetValue (Grid.RowProperty, 16);
			lblAdditionalFinancingTerms.SetValue (Grid.ColumnProperty, 1);
			// The 7-unit top and bottom margins give the auto-sized row 16 some height around the
			// value text, including when the text is short or empty.
			lblAdditionalFinancingTerms.SetValue (View.MarginProperty, new Thickness (0, 7, 20, 7));
			lblAdditionalFinancingTerms.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("AdditionalFinancingTerms"));
			lblAdditionalFinancingTerms.Style = labelStyle;
			lblAdditionalFinancingTerms.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			parentGrid.Children.Add (lblAdditionalFinancingTerms);

			var separator9 = new BoxView ();
			separator9.SetValue (Grid.RowProperty, 17);
			separator9.SetValue (Grid.ColumnSpanProperty, 2);
			separator9.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator9.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator9.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator9);

			// Pre-approval letter
			var stackPage1 = new StackLayout ();
			// Each letter row is a horizontal stack spanning both columns with zero spacing. The
			// caption expands from the start, the status label expands toward the end, and a 16 by
			// 16 arrow image closes the row.
			stackPage1.SetValue (StackLayout.SpacingProperty, 0d);
			stackPage1.SetValue (Grid.RowProperty, 18);
			stackPage1.SetValue (Grid.ColumnSpanProperty, 2);
			// ClassId is bound to PreApprovalLetter, so the StackLayout that the tap handler
			// receives as sender carries this row's own value. The buyer's and offer letter rows
			// bind BuyersLetter and OfferLetter the same way.
			stackPage1.SetBinding (Element.ClassIdProperty, new Binding ("PreApprovalLetter"));
			stackPage1.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
			var tappdPreLetter = new TapGestureRecognizer ();
			// All three letter rows subscribe the same Handle_Tapped_DetailLetter handler.
			// Anything that differs per row, such as ClassId, has to be read from the sender.
			tappdPreLetter.Tapped += Handle_Tapped_DetailLetter;
			stackPage1.GestureRecognizers.Add (tappdPreLetter);

			var lblPreApprovalLetter = new Label ();
			lblPreApprovalLetter.AutomationId = "lblPreApprovedLetter";
			lblPreApprovalLetter.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			lblPreApprovalLetter.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.preApprovedLetter));
			lblPreApprovalLetter.Style = labelStyle;
			lblPreApprovalLetter.SetValue (View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
			lblPreApprovalLetter.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			stackPage1.Children.Add (lblPreApprovalLetter);

			var lblPreApprovalLetter1 = new Label ();
			// The middle label shows the CanShowPreApprovalLetter value as text, pushed to the end
			// by EndAndExpand. It has no margin of its own and sits next to the arrow's 10-unit
			// left margin.
			lblPreApprovalLetter1.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("CanShowPreApprovalLetter"));
			lblPreApprovalLetter1.Style = labelStyle;
			lblPreApprovalLetter1.SetValue (View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
			lblPreApprovalLetter1.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			stackPage1.Children.Add (lblPreApprovalLetter1);

			var imgPreApprovalLetter = new Image ();
			imgPreApprovalLetter.AutomationId = "imgPreapprovedLetter";
			imgPreApprovalLetter.SetValue (View.MarginProperty, new Thickness (10, 0, 10, 0));
			// The arrow's source is built from a file name by FFImageLoading's converter, and the
			// same file name is used in all three letter rows.
			imgPreApprovalLetter.SetValue (CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter ().ConvertFromInvariantString ("ic_arrow_right_white.png"));
			imgPreApprovalLetter.SetValue (View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
			imgPreApprovalLetter.SetValue (VisualElement.HeightRequestProperty, 16d);
			imgPreApprovalLetter.SetValue (VisualElement.WidthRequestProperty, 16d);
			stackPage1.Children.Add (imgPreApprovalLetter);
			parentGrid.Children.Add (stackPage1);

			var separator10 = new BoxView ();
			separator10.SetValue (Grid.RowProperty, 19);
			separator10.SetValue (Grid.ColumnSpanProperty, 2);
			separator10.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator10.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator10.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator10);

			// Buyer's letter
			var stackPage2 = new StackLayout ();
			stackPage2.SetValue (StackLayout.SpacingProperty, 0d);
			// Row 20, between separators 19 and 21. This row matches the pre-approval row except
			// for its ClassId and text bindings, caption key and AutomationIds.
			stackPage2.SetValue (Grid.RowProperty, 20);
			stackPage2.SetValue (Grid.ColumnSpanProperty, 2);
			stackPage2.SetBinding (Element.ClassIdProperty, new Binding ("BuyersLetter"));
			stackPage2.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
			var tappdBuyerLetter = new TapGestureRecognizer ();
			tappdBuyerLetter.Tapped += Handle_Tapped_DetailLetter;
			stackPage2.GestureRecognizers.Add (tappdBuyerLetter);

			var lblBuyerLetter = new Label ();
			lblBuyerLetter.AutomationId = "lblBuyerLetter";
			lblBuyerLetter.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			lblBuyerLetter.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.buyersLetter));
			lblBuyerLetter.Style = labelStyle;
			lblBuyerLetter.SetValue (View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
			lblBuyerLetter.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			stackPage2.Children.Add (lblBuyerLetter);

			var lblBuyerLetter1 = new Label ();
			// The status text binds CanShowBuyersLetter, the buyer's counterpart of
			// CanShowPreApprovalLetter above.
			lblBuyerLetter1.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("CanShowBuyersLetter"));
			lblBuyerLetter1.Style = labelStyle;
			lblBuyerLetter1.SetValue (View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
			lblBuyerLetter1.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			stackPage2.Children.Add (lblBuyerLetter1);

			var imgBuyerLetter = new Image ();
			imgBuyerLetter.AutomationId = "imgBuyerLetter";
			imgBuyerLetter.SetValue (View.MarginProperty, new Thickness (10, 0, 10, 0));
			imgBuyerLetter.SetValue (CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter ().ConvertFromInvariantString ("ic_arrow_right_white.png"));
			imgBuyerLetter.SetValue (View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
			imgBuyerLetter.SetValue (VisualElement.HeightRequestProperty, 16d);
			imgBuyerLetter.SetValue (VisualElement.WidthRequestProperty, 16d);
			stackPage2.Children.Add (imgBuyerLetter);
			parentGrid.Children.Add (stackPage2);

			var separator11 = new BoxView ();
			separator11.SetValue (Grid.RowProperty, 21);
			separator11.SetValue (Grid.ColumnSpanProperty, 2);
			separator11.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator11.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator11.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator11);

			// Offer letter
			var stackPage3 = new StackLayout ();
			stackPage3.SetValue (StackLayout.SpacingProperty, 0d);
			// Row 22 is the last of the three tappable rows; its ClassId binds OfferLetter and it
			// uses the same tap handler.
			stackPage3.SetValue (Grid.RowProperty, 22);
			stackPage3.SetValue (Grid.ColumnSpanProperty, 2);
			stackPage3.SetBinding (Element.ClassIdProperty, new Binding ("OfferLetter"));
			stackPage3.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
			var tappdOfferLetter = new TapGestureRecognizer ();
			tappdOfferLetter.Tapped += Handle_Tapped_DetailLetter;
			stackPage3.GestureRecognizers.Add (tappdOfferLetter);

			var lblOfferLetter = new Label ();
			lblOfferLetter.AutomationId = "lblOfferLetter";
			lblOfferLetter.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			lblOfferLetter.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.offerLetter));
			lblOfferLetter.Style = labelStyle;
			lblOfferLetter.SetValue (View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
			lblOfferLetter.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			stackPage3.Children.Add (lblOfferLetter);

			var lblOfferLetter1 = new Label ();
			// The status label binds CanShowOfferLetter and, like the other two status labels,
			// carries no AutomationId.
			lblOfferLetter1.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("CanShowOfferLetter"));
			lblOfferLetter1.Style = labelStyle;
			lblOfferLetter1.SetValue (View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
			lblOfferLetter1.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
			stackPage3.Children.Add (lblOfferLetter1);

			var imgOfferLetter = new Image ();
			imgOfferLetter.AutomationId = "imgOfferLetter";
			imgOfferLetter.SetValue (View.MarginProperty, new Thickness (10, 0, 10, 0));
			imgOfferLetter.SetValue (CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter ().ConvertFromInvariantString ("ic_arrow_right_white.png"));
			imgOfferLetter.SetValue (View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
			imgOfferLetter.SetValue (VisualElement.HeightRequestProperty, 16d);
			imgOfferLetter.SetValue (VisualElement.WidthRequestProperty, 16d);
			stackPage3.Children.Add (imgOfferLetter);
			parentGrid.Children.Add (stackPage3);

			var separator12 = new BoxView ();
			separator12.SetValue (Grid.RowProperty, 23);
			separator12.SetValue (Grid.ColumnSpanProperty, 2);
			separator12.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			separator12.SetValue (VisualElement.HeightRequestProperty, 1d);
			separator12.SetValue (VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
			parentGrid.Children.Add (separator12);

			// Other terms
			var lblOtherTerms = new Label ();
			lblOtherTerms.AutomationId = "lblOtherTerms";
			// Row 24 holds only this caption in column 0; the editor it labels spans the full
			// width of row 25 below.
			lblOtherTerms.SetValue (Grid.RowProperty, 24);
			lblOtherTerms.SetValue (Grid.ColumnProperty, 0);
			lblOtherTerms.SetValue (View.MarginProperty, new Thickness (20, 0, 0, 0));
			lblOtherTerms.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding (".", source: LocalizationResources.otherTerms));
			lblOtherTerms.Style = labelStyle;
			lblOtherTerms.SetValue (Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			parentGrid.Children.Add (lblOtherTerms);

			// OtherTerms is the only text input on this page. Editor.Text binds two-way by
			// default, so text typed here is written back to the OtherTerms property of the
			// BindingContext.
			var txtOtherTerms = new CommanEditor ();
			txtOtherTerms.AutomationId = "edOtherTerms";
			txtOtherTerms.SetValue (Grid.RowProperty, 25);
			txtOtherTerms.SetValue (Grid.ColumnSpanProperty, 2);
			// The 20-unit sides line the editor up with the captions and values above, and the
			// 20-unit bottom margin spaces it from the end of the details block.
			txtOtherTerms.SetValue (View.MarginProperty, new Thickness (20, 0, 20, 20));
			txtOtherTerms.SetValue (Editor.FontSizeProperty, 13d);
			txtOtherTerms.SetBinding (Editor.TextProperty, new Binding ("OtherTerms"));
			// Gray text on a white background, from ColorResources, in contrast to the
			// white-on-gradient labels elsewhere on the page.
			txtOtherTerms.SetBinding (Editor.TextColorProperty, new Binding (".", source: ColorResources.grayText));
			txtOtherTerms.SetValue (CommanEditor.BorderWidthProperty, 1f);
			txtOtherTerms.SetValue (CommanEditor.BorderColorProperty, Xamarin.Forms.Color.Transparent);
			txtOtherTerms.SetBinding (VisualElement.BackgroundColorProperty, new Binding (".", source: ColorResources.white));
			parentGrid.Children.Add (txtOtherTerms);

			// The details grid becomes the gradient view's content only once fully populated, and
			// the block is then appended after the header.
			detailsGradientView.SetValue (ContentView.ContentProperty, parentGrid);
			scrollStackLayout.Children.Add (detailsGradientView);

			// Send button
			var sendButtonStack = new StackLayout ();
			// The stack wrapping the send button is added last to the scroll content, so the
			// button follows the details block.
			sendButtonStack.SetValue (View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
			btnSend.AutomationId = "btnSend";
			// A 20-unit margin on every side, matching the horizontal inset of the captions and
			// separators above, with white bold text on the btnYellowBg color.
			btnSend.SetValue (View.MarginProperty, new Thickness (20));
			btnSend.SetBinding (Xamarin.Forms.Button.TextColorProperty, new Binding (".", source: ColorResources.white));
			btnSend.SetValue (Xamarin.Forms.Button.FontAttributesProperty, FontAttributes.Bold);
			btnSend.SetValue (Xamarin.Forms.Button.BorderRadiusProperty, 20);
			btnSend.SetBinding (VisualElement.BackgroundColorProperty, new Binding (".", source: ColorResources.btnYellowBg));
			sendButtonStack.Children.Add (btnSend);
			scrollStackLayout.Children.Add (sendButtonStack);

			// Assembled from the inside out: the stack goes into the scroll view, the scroll view
			// into the body gradient, and the body into row 1 of the page grid.
			scrollView.Content = scrollStackLayout;
			bodyGradientView.SetValue (ContentView.ContentProperty, scrollView);
			pageGrid.Children.Add (bodyGradientView);
			// Assigning ContentProperty last attaches the complete tree to the page in one step.
			SetValue (ContentPage.ContentProperty, pageGrid);
		}
	}
}
