/*
 * Builds, in code, the templates for the offer list: two sortable header cells and a date cell.
 * The date and price headers come from one builder that makes a button with an underline bar
 * beneath it, registers both in a fresh name scope and binds them to the view model found under
 * "offerViewModel". The bar's opacity follows a view-model property. Resource lookups try page
 * resources first, then application resources, and throw when neither has the key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZo.Mobile;
using RenneZo.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms.Internals;

namespace RenneZo.Mobile
{
	public partial class OfferPage : CustomPage
	{
		DataTemplate CreateDateHeaderTemplate()
		{
			return CreateHeaderTemplate("dateBtn", "btnDate", "Date", AppResources.LocalizationResources.date,
				Handle_Tapped_Date, 100d, 120d, "dateLine", "DateOpacity");
		}

		DataTemplate CreatePriceHeaderTemplate()
		{
			return CreateHeaderTemplate("priceBtn", "btnPrice", "PurchasePrice", AppResources.LocalizationResources.purchasePrice,
				Handle_Tapped_PurchasePrice, 120d, 140d, "priceLine", "PurchasePriceOpacity");
		}

		/// <summary>
		/// Each call to the returned template builds a new header, so the date header gets widths
		/// of 100 on phones and 120 on tablets, and the price header gets 140 on tablets.
		/// </summary>
		DataTemplate CreateHeaderTemplate(string buttonName, string automationId, string classId, string text,
			EventHandler clicked, double phoneWidth, double tabletWidth, string lineName, string opacityPath)
		{
			return new DataTemplate(() =>
			{
				var layout = new StackLayout { Spacing = 0d };
				// A new scope for each instance lets repeated headers register the same names
				// without clashing.
				INameScope nameScope = new NameScope();
				NameScope.SetNameScope(layout, nameScope);
				// This lookup runs on every instance and throws KeyNotFoundException if the view
				// model resource is absent.
				layout.BindingContext = GetStaticResource("offerViewModel");

				var button = new Button
				{
					StyleId = buttonName,
					AutomationId = automationId,
					Style = (Style)GetStaticResource("buttonStyle"),
					ClassId = classId
				};
				NameScope.SetNameScope(button, nameScope);
				nameScope.RegisterName(buttonName, button);
				// With path "." and a fixed source, the button shows the localized string passed
				// in as text.
				button.SetBinding(Button.TextProperty, new Binding(".", source: text));
				button.Clicked += clicked;
				button.SetValue(Button.IsAllCapsProperty, false);
				button.WidthRequest = new OnIdiom<double> { Phone = phoneWidth, Tablet = tabletWidth };
				layout.Children.Add(button);

				var line = new BoxView
				{
					StyleId = lineName,
					VerticalOptions = LayoutOptions.EndAndExpand,
					HeightRequest = 4d,
					Margin = new Thickness(0d, -5d, 0d, 0d)
				};
				NameScope.SetNameScope(line, nameScope);
				nameScope.RegisterName(lineName, line);
				line.SetBinding(VisualElement.OpacityProperty, opacityPath);
				line.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: AppResources.ColorResources.btnYellowBg));
				var tapGesture = new TapGestureRecognizer();
				// Taps on the bar go to the shared Handle_Tapped, not to the header's own clicked
				// handler.
				tapGesture.Tapped += Handle_Tapped;
				line.GestureRecognizers.Add(tapGesture);
				layout.Children.Add(line);

				return layout;
			});
		}

		DataTemplate CreateDateCellTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new StackLayout();
				var dateLabel = new Label { AutomationId = "lblDate" };
				// Month and day are zero-padded, so the label always has the form MM/dd/yyyy.
				dateLabel.SetBinding(Label.TextProperty, "Date", stringFormat: "{0:MM/dd/yyyy}");
				dateLabel.FontSize = 15d;
				dateLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
				dateLabel.HorizontalTextAlignment = TextAlignment.Center;
				dateLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				dateLabel.VerticalTextAlignment = TextAlignment.Center;
				dateLabel.SetBinding(Label.TextColorProperty, new Binding(".", source: AppResources.ColorResources.grayText));
				dateLabel.WidthRequest = new OnIdiom<double> { Phone = 100d, Tablet = 120d };
				layout.Children.Add(dateLabel);
				return layout;
			});
		}

		object GetStaticResource(string key)
		{
			object value;
			// Page resources win over application resources that have the same key.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out value))
				return value;
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
