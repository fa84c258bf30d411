using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RenneZo.Mobile
{
	public partial class AgentOfferPage : CustomPage
	{
		/// <summary>
		/// Searches the given elements in order, skipping any that are not a VisualElement, then
		/// the application resources. The first match wins, and a key found nowhere throws
		/// KeyNotFoundException.
		/// </summary>
		private static object FindStaticResource (IEnumerable<object> parents, string key)
		{
			foreach (var parent in parents) {
				var provider = parent as VisualElement;
				if (provider != null && provider.Resources.TryGetValue (key, out var value))
					return value;
			}
			var application = Application.Current;
			if (application != null && application.Resources.TryGetValue (key, out var appValue))
				return appValue;
			throw new KeyNotFoundException ($"StaticResource not found for key {key}");
		}

		private sealed partial class DownPaymentHeaderTemplate
		{
			/// <summary>
			/// Searched after the template's own elements. It must not be null, as Concat would
			/// throw. The page passes itself here.
			/// </summary>
			internal object[] parentValues;
			internal AgentOfferPage root;
			internal object LoadDataTemplate ()
			{
				StackLayout layout;
				Button button;
				BoxView line;
				TapGestureRecognizer lineTap;
				layout = new StackLayout ();
				INameScope nameScope = new NameScope ();
				// Each load gets its own name scope, so every header instance can register
				// "offerBtn" without a clash.
				NameScope.SetNameScope (layout, nameScope);
				button = new Button ();
				NameScope.SetNameScope (button, nameScope);
				nameScope.RegisterName ("offerBtn", button);
				if (button.StyleId == null)
					button.StyleId = "offerBtn";
				line = new BoxView ();
				NameScope.SetNameScope (line, nameScope);
				nameScope.RegisterName ("downPaymentLine", line);
				if (line.StyleId == null)
					line.StyleId = "downPaymentLine";
				lineTap = new TapGestureRecognizer ();
				NameScope.SetNameScope (lineTap, nameScope);
				layout.SetValue (StackLayout.SpacingProperty, 0.0);
				// The header binds to the page view model, so DownPaymentOpacity below reads from
				// it rather than from a grid row.
				layout.SetValue (BindableObject.BindingContextProperty, FindStaticResource (new object[] {
					layout
				}.Concat (parentValues), "agentofferViewModel"));
				button.SetValue (VisualElement.StyleProperty, FindStaticResource (new object[] {
					button,
					layout
				}.Concat (parentValues), "buttonStyle"));
				// Matches this column's MappingName, "Down".
				button.SetValue (Element.ClassIdProperty, "Down");
				button.SetBinding (Button.TextProperty, new Binding (".", source: AppResources.LocalizationResources.downPayment));
				button.Clicked += new EventHandler (root.Handle_Tapped_DownPayment);
				button.SetValue (Button.IsAllCapsProperty, false);
				button.SetValue (Button.FillTextProperty, true);
				// OnIdiom converts to the value for the current idiom: 120 on phones, 140 on
				// tablets.
				button.SetValue (VisualElement.WidthRequestProperty, (double)new OnIdiom<double> {
					Phone = 120,
					Tablet = 140,
				});
				layout.Children.Add (button);
				line.SetValue (View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
				line.SetValue (VisualElement.HeightRequestProperty, 4.0);
				line.SetValue (View.MarginProperty, new Thickness (0.0, -5, 0, 0));
				line.SetBinding (VisualElement.OpacityProperty, new Binding ("DownPaymentOpacity"));
				line.SetBinding (VisualElement.BackgroundColorProperty, new Binding (".", source: AppResources.ColorResources.btnYellowBg));
				// The line uses the shared Handle_Tapped; the button has its own handler.
				lineTap.Tapped += new EventHandler (root.Handle_Tapped);
				line.GestureRecognizers.Add (lineTap);
				layout.Children.Add (line);
				return layout;
			}
		}
		private sealed class DownPaymentCellTemplate
		{
			internal object[] parentValues;
			internal AgentOfferPage root;
			public DownPaymentCellTemplate () { }
			internal object LoadDataTemplate ()
			{
				StackLayout layout;
				Label label;
				layout = new StackLayout ();
				INameScope nameScope = new NameScope ();
				NameScope.SetNameScope (layout, nameScope);
				label = new Label ();
				NameScope.SetNameScope (label, nameScope);
				// Binds "Down" on the row's data, since this cell sets no binding context.
				label.SetBinding (Label.TextProperty, new Binding ("Down"));
				label.SetValue (Label.FontSizeProperty, 15.0);
				label.SetValue (Label.FontAttributesProperty, FontAttributes.Bold);
				label.SetValue (View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
				label.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
				label.SetValue (View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
				label.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				label.SetBinding (Label.TextColorProperty, new Binding (".", source: AppResources.ColorResources.darkGrayText));
				label.SetValue (VisualElement.WidthRequestProperty, (double)new OnIdiom<double> {
					Phone = 100,
					Tablet = 120,
				});
				layout.Children.Add (label);
				return layout;
			}
		}
		/// <summary>
		/// Same shape as the down-payment header, bound to InitialDepositToEscrowOpacity, with
		/// widths of 100 and 120 and FillText left to the style.
		/// </summary>
		private sealed class InitialDepositToEscrowHeaderTemplate
		{
			internal object[] parentValues;
			internal AgentOfferPage root;
			public InitialDepositToEscrowHeaderTemplate () { }
			internal object LoadDataTemplate ()
			{
				StackLayout layout;
				Button button;
				BoxView line;
				TapGestureRecognizer lineTap;
				layout = new StackLayout ();
				INameScope nameScope = new NameScope ();
				NameScope.SetNameScope (layout, nameScope);
				button = new Button ();
				NameScope.SetNameScope (button, nameScope);
				nameScope.RegisterName ("offerBtn", button);
				if (button.StyleId == null)
					button.StyleId = "offerBtn";
				line = new BoxView ();
				NameScope.SetNameScope (line, nameScope);
				nameScope.RegisterName ("initialDepositToEscrowLine", line);
				if (line.StyleId == null)
					line.StyleId = "initialDepositToEscrowLine";
				lineTap = new TapGestureRecognizer ();
				NameScope.SetNameScope (lineTap, nameScope);
				layout.SetValue (StackLayout.SpacingProperty, 0.0);
				layout.SetValue (BindableObject.BindingContextProperty, FindStaticResource (new object[] {
					layout
				}.Concat (parentValues), "agentofferViewModel"));
				button.SetValue (VisualElement.StyleProperty, FindStaticResource (new object[] {
					button,
					layout
				}.Concat (parentValues), "buttonStyle"));
				button.SetValue (Element.ClassIdProperty, "InitialDepositToEscrow");
				button.SetBinding (Button.TextProperty, new Binding (".", source: AppResources.LocalizationResources.agentInitialDeposit));
				button.Clicked += new EventHandler (root.Handle_Tapped_InitialDepositToEscrow);
				button.SetValue (Button.IsAllCapsProperty, false);
				button.SetValue (VisualElement.WidthRequestProperty, (double)new OnIdiom<double> {
					Phone = 100,
					Tablet = 120,
				});
				layout.Children.Add (button);
				line.SetValue (View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
				line.SetValue (VisualElement.HeightRequestProperty, 4.0);
				line.SetValue (View.MarginProperty, new Thickness (0.0, -5, 0, 0));
				line.SetBinding (VisualElement.OpacityProperty, new Binding ("InitialDepositToEscrowOpacity"));
				line.SetBinding (VisualElement.BackgroundColorProperty, new Binding (".", source: AppResources.ColorResources.btnYellowBg));
				lineTap.Tapped += new EventHandler (root.Handle_Tapped);
				line.GestureRecognizers.Add (lineTap);
				layout.Children.Add (line);
				return layout;
			}
		}
		private sealed partial class InitialDepositToEscrowCellTemplate
		{
			internal object[] parentValues;
			internal AgentOfferPage root;
			public InitialDepositToEscrowCellTemplate () { }
		}
	}
}
