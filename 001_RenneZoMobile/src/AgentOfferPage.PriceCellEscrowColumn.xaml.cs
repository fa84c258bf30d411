/*
 * Builds, in code, the cell layouts for a purchase-price column and an escrow-period column of the
 * offer page. Each LoadDataTemplate call returns a new StackLayout whose children bind to the
 * current binding context. FindResource looks up a keyed resource on the page first, then on the
 * application. The escrow button template needs root set before LoadDataTemplate runs, because it
 * uses root both for resource lookup and for wiring the page's event handlers.
 */
using CarouselView.FormsPlugin.Abstractions;
using RenneZo.Mobile.AppResources;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	public partial class AgentOfferPage : CustomPage
	{
		private static object FindResource(VisualElement owner, string key)
		{
			object value;
			// A key found on the page wins over the same key in application resources.
			if (owner != null && owner.Resources != null && owner.Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			// A missing key throws here instead of returning null, so a misspelled key fails as
			// soon as the template loads.
			throw new KeyNotFoundException(key);
		}

		private sealed partial class PurchasePriceTemplate
		{
			internal object LoadDataTemplate()
			{
				var layout = new StackLayout();
				var label = new Label
				{
					FontSize = 15d,
					FontAttributes = FontAttributes.Bold,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					WidthRequest = new OnIdiom<double> { Phone = 100d, Tablet = 120d }
				};
				// Resolved against each row's binding context. The "." binding below always yields
				// the one fixed color resource.
				label.SetBinding(Label.TextProperty, new Binding("PurchasePrice"));
				label.SetBinding(Label.TextColorProperty, new Binding(".", source: ColorResources.darkGrayText));
				layout.Children.Add(label);
				return layout;
			}
		}

		private sealed class EscrowPeriodButtonTemplate
		{
			internal object[] parentValues;
			internal AgentOfferPage root;

			public EscrowPeriodButtonTemplate()
			{
			}

			internal object LoadDataTemplate()
			{
				var layout = new StackLayout { Spacing = 0d };
				// Replaces the inherited row context with the page view model, so
				// EscrowPeriodOpacity below is read from the view model rather than from a row
				// item.
				layout.BindingContext = FindResource(root, "agentofferViewModel");

				var escrowPeriodBtn = new Button { StyleId = "offerBtn" };
				escrowPeriodBtn.Style = (Style)FindResource(root, "buttonStyle");
				escrowPeriodBtn.ClassId = "EscrowPeriod";
				escrowPeriodBtn.SetBinding(Button.TextProperty, new Binding(".", source: LocalizationResources.escrowPeriod));
				// The button and the underline bar call two different page handlers.
				escrowPeriodBtn.Clicked += root.Handle_Tapped_EscrowPeriod;
				escrowPeriodBtn.SetValue(Button.IsAllCapsProperty, false);
				// 100 on phone and 120 on tablet, the same widths as the value labels, so the
				// header lines up with its column.
				escrowPeriodBtn.WidthRequest = new OnIdiom<double> { Phone = 100d, Tablet = 120d };
				layout.Children.Add(escrowPeriodBtn);

				var escrowPeriodLine = new BoxView
				{
					StyleId = "escrowPeriodLine",
					VerticalOptions = LayoutOptions.EndAndExpand,
					HeightRequest = 4d,
					Margin = new Thickness(0d, -5d, 0d, 0d)
				};
				escrowPeriodLine.SetBinding(VisualElement.OpacityProperty, new Binding("EscrowPeriodOpacity"));
				escrowPeriodLine.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: ColorResources.btnYellowBg));
				var tapGesture = new TapGestureRecognizer();
				tapGesture.Tapped += root.Handle_Tapped;
				escrowPeriodLine.GestureRecognizers.Add(tapGesture);
				layout.Children.Add(escrowPeriodLine);

				return layout;
			}
		}

		private sealed class EscrowPeriodTemplate
		{
			internal object[] parentValues;
			internal AgentOfferPage root;

			public EscrowPeriodTemplate()
			{
			}

			internal object LoadDataTemplate()
			{
				var layout = new StackLayout();
				var label = new Label
				{
					FontSize = 15d,
					FontAttributes = FontAttributes.Bold,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					WidthRequest = new OnIdiom<double> { Phone = 100d, Tablet = 120d }
				};
				// Same layout as the purchase-price cell, bound to EscrowPeriod instead.
				label.SetBinding(Label.TextProperty, new Binding("EscrowPeriod"));
				label.SetBinding(Label.TextColorProperty, new Binding(".", source: ColorResources.darkGrayText));
				layout.Children.Add(label);
				return layout;
			}
		}

		private sealed partial class OfferRowTemplate
		{
			internal object[] parentValues;
			internal AgentOfferPage root;

			public OfferRowTemplate()
			{
			}
		}
	}
}
