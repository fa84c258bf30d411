using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RenneZo.Mobile
{
	public partial class AgentOfferPage : CustomPage
	{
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
			internal object[] parentValues;
			internal AgentOfferPage root;
			internal object LoadDataTemplate ()
			{
				StackLayout __frame;
				Button __child;
				BoxView __child2;
				TapGestureRecognizer __child2_tapGestureRecognizer;
				__frame = new StackLayout ();
				INameScope __nameScope = new NameScope ();
				NameScope.SetNameScope (__frame, __nameScope);
				var __styleTarget0 = __child = new Button ();
				NameScope.SetNameScope (__styleTarget0, __nameScope);
				__nameScope.RegisterName ("offerBtn", __child);
				if (__child.StyleId == null)
					__child.StyleId = "offerBtn";
				var __styleTarget2 = __child2 = new BoxView ();
				NameScope.SetNameScope (__styleTarget2, __nameScope);
				__nameScope.RegisterName ("downPaymentLine", __child2);
				if (__child2.StyleId == null)
					__child2.StyleId = "downPaymentLine";
				var __styleTarget3 = __child2_tapGestureRecognizer = new TapGestureRecognizer ();
				NameScope.SetNameScope (__styleTarget3, __nameScope);
				__frame.SetValue (StackLayout.SpacingProperty, 0.0);
				__frame.SetValue (BindableObject.BindingContextProperty, FindStaticResource (new object[] {
					__frame
				}.Concat (parentValues), "agentofferViewModel"));
				__child.SetValue (VisualElement.StyleProperty, FindStaticResource (new object[] {
					__child,
					__frame
				}.Concat (parentValues), "buttonStyle"));
				__child.SetValue (Element.ClassIdProperty, "Down");
				__child.SetBinding (Button.TextProperty, new Binding (".", source: AppResources.LocalizationResources.downPayment));
				__child.Clicked += new EventHandler (root.Handle_Tapped_DownPayment);
				__child.SetValue (Button.IsAllCapsProperty, false);
				__child.SetValue (Button.FillTextProperty, true);
				__child.SetValue (VisualElement.WidthRequestProperty, (double)new OnIdiom<double> {
					Phone = 120,
					Tablet = 140,
				});
				__frame.Children.Add (__child);
				__child2.SetValue (View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
				__child2.SetValue (VisualElement.HeightRequestProperty, 4.0);
				__child2.SetValue (View.MarginProperty, new Thickness (0.0, -5, 0, 0));
				__child2.SetBinding (VisualElement.OpacityProperty, new Binding ("DownPaymentOpacity"));
				__child2.SetBinding (VisualElement.BackgroundColorProperty, new Binding (".", source: AppResources.ColorResources.btnYellowBg));
				__child2_tapGestureRecognizer.Tapped += new EventHandler (root.Handle_Tapped);
				__child2.GestureRecognizers.Add (__child2_tapGestureRecognizer);
				__frame.Children.Add (__child2);
				return __frame;
			}
		}
		private sealed class DownPaymentCellTemplate
		{
			internal object[] parentValues;
			internal AgentOfferPage root;
			public DownPaymentCellTemplate () { }
			internal object LoadDataTemplate ()
			{
				StackLayout __frame;
				Label __child;
				__frame = new StackLayout ();
				INameScope __nameScope = new NameScope ();
				NameScope.SetNameScope (__frame, __nameScope);
				var __styleTarget0 = __child = new Label ();
				NameScope.SetNameScope (__styleTarget0, __nameScope);
				__child.SetBinding (Label.TextProperty, new Binding ("Down"));
				__child.SetValue (Label.FontSizeProperty, 15.0);
				__child.SetValue (Label.FontAttributesProperty, FontAttributes.Bold);
				__child.SetValue (View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
				__child.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
				__child.SetValue (View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
				__child.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				__child.SetBinding (Label.TextColorProperty, new Binding (".", source: AppResources.ColorResources.darkGrayText));
				__child.SetValue (VisualElement.WidthRequestProperty, (double)new OnIdiom<double> {
					Phone = 100,
					Tablet = 120,
				});
				__frame.Children.Add (__child);
				return __frame;
			}
		}
		private sealed class InitialDepositToEscrowHeaderTemplate
		{
			internal object[] parentValues;
			internal AgentOfferPage root;
			public InitialDepositToEscrowHeaderTemplate () { }
			internal object LoadDataTemplate ()
			{
				StackLayout __frame;
				Button __child;
				BoxView __child2;
				TapGestureRecognizer __child2_tapGestureRecognizer;
				__frame = new StackLayout ();
				INameScope __nameScope = new NameScope ();
				NameScope.SetNameScope (__frame, __nameScope);
				var __styleTarget0 = __child = new Button ();
				NameScope.SetNameScope (__styleTarget0, __nameScope);
				__nameScope.RegisterName ("offerBtn", __child);
				if (__child.StyleId == null)
					__child.StyleId = "offerBtn";
				var __styleTarget2 = __child2 = new BoxView ();
				NameScope.SetNameScope (__styleTarget2, __nameScope);
				__nameScope.RegisterName ("initialDepositToEscrowLine", __child2);
				if (__child2.StyleId == null)
					__child2.StyleId = "initialDepositToEscrowLine";
				var __styleTarget3 = __child2_tapGestureRecognizer = new TapGestureRecognizer ();
				NameScope.SetNameScope (__styleTarget3, __nameScope);
				__frame.SetValue (StackLayout.SpacingProperty, 0.0);
				__frame.SetValue (BindableObject.BindingContextProperty, FindStaticResource (new object[] {
					__frame
				}.Concat (parentValues), "agentofferViewModel"));
				__child.SetValue (VisualElement.StyleProperty, FindStaticResource (new object[] {
					__child,
					__frame
				}.Concat (parentValues), "buttonStyle"));
				__child.SetValue (Element.ClassIdProperty, "InitialDepositToEscrow");
				__child.SetBinding (Button.TextProperty, new Binding (".", source: AppResources.LocalizationResources.agentInitialDeposit));
				__child.Clicked += new EventHandler (root.Handle_Tapped_InitialDepositToEscrow);
				__child.SetValue (Button.IsAllCapsProperty, false);
				__child.SetValue (VisualElement.WidthRequestProperty, (double)new OnIdiom<double> {
					Phone = 100,
					Tablet = 120,
				});
				__frame.Children.Add (__child);
				__child2.SetValue (View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
				__child2.SetValue (VisualElement.HeightRequestProperty, 4.0);
				__child2.SetValue (View.MarginProperty, new Thickness (0.0, -5, 0, 0));
				__child2.SetBinding (VisualElement.OpacityProperty, new Binding ("InitialDepositToEscrowOpacity"));
				__child2.SetBinding (VisualElement.BackgroundColorProperty, new Binding (".", source: AppResources.ColorResources.btnYellowBg));
				__child2_tapGestureRecognizer.Tapped += new EventHandler (root.Handle_Tapped);
				__child2.GestureRecognizers.Add (__child2_tapGestureRecognizer);
				__frame.Children.Add (__child2);
				return __frame;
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
