/*
 * Builds the payment update page in code rather than XAML: two entry styles, a navigation bar, and
 * a scrolling form grid holding payment type, credit card, bank account and billing address fields
 * and an update button. The helper factories below create each control, place it with Grid
 * attached properties and bind it. Bindings given a plain path string resolve against the page's
 * BindingContext, which is not set here. SourceBinding instead pins a binding to a fixed resource
 * value. The credit card and bank account sections share form row 1, so which one shows depends
 * only on their bound visibility flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using RenneZo.Mobile.ViewModels;
using Microsoft.AppCenter.Crashes;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class UpdatePaymentPage : CustomPage
    {
        #region Layout

        /// <summary>
        /// References to the card controls built in InitializeComponent; they stay null until it
        /// has run.
        /// </summary>
        private BindablePicker cardTypePicker;
        private Entry txtCardNumber;
        private EntryBehaviour txtCardEntryMask;
        private Entry txtCvv;
        private BindablePicker expMonthPicker;
        private BindablePicker expYearPicker;

        /// <summary>
        /// Builds the page: payment type, credit card or bank account details, billing address and the update button
        /// </summary>
        private void InitializeComponent()
        {
            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = SourceBinding(ColorResources.grayText) });
            entryStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            entryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = SourceBinding(ColorResources.white) });

            var entryReadOnlyStyle = new Style(typeof(Entry));
            entryReadOnlyStyle.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            entryReadOnlyStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = SourceBinding(ColorResources.white) });
            entryReadOnlyStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 45d });
            entryReadOnlyStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = SourceBinding(ColorResources.whiteOpacity30) });

            Resources = new ResourceDictionary
            {
                { "entryStyle", entryStyle },
                { "entryReadOnlyStyle", entryReadOnlyStyle }
            };

            // Navigation bar
            var navigationView = new NavigationView { Margin = new Thickness(0) };
            Grid.SetRow(navigationView, 0);
            navigationView.SetBinding(NavigationView.TitleTextProperty, SourceBinding(LocalizationResources.moneyManagementTitle));
            navigationView.SetValue(NavigationView.ShowLeftButtonProperty, true);
            navigationView.SetValue(NavigationView.ShowRightButtonProperty, true);
            navigationView.SetDynamicResource(GradientContentView.StartColorProperty, "NavigationBarBg");
            navigationView.SetDynamicResource(GradientContentView.EndColorProperty, "NavigationBarBg");

            var formGrid = CreateFormGrid(GridLength.Auto, GridLength.Auto, new GridLength(30), new GridLength(25), new GridLength(40), new GridLength(25), new GridLength(40), new GridLength(25), new GridLength(40), new GridLength(80), new GridLength(40));
            formGrid.Padding = new Thickness(0, 10, 0, 0);
            formGrid.SetBinding(VisualElement.BackgroundColorProperty, SourceBinding(ColorResources.lightGrayBackground));

            // Payment type
            var paymentTypeGrid = CreateFormGrid(new GridLength(25), new GridLength(40), new GridLength(10));
            paymentTypeGrid.Children.Add(CreateFieldLabel("lblPaymentType", LocalizationResources.paymentType, 0, 0, 4, new Thickness(20, 0, 0, 0), false));
            cardTypePicker = CreatePicker("bpCardType", "CardTypeList", "SelectedCardType", LocalizationResources.selectCardType);
            paymentTypeGrid.Children.Add(CreatePickerHolder(cardTypePicker, 1, 0, 4, new Thickness(20, 0, 20, 0)));
            paymentTypeGrid.Children.Add(CreateSeparator(2));
            formGrid.Children.Add(CreateSectionView(paymentTypeGrid, 0, "IsVisibleCreditCardView"));

            // Credit card
            var creditCardGrid = CreateFormGrid(new GridLength(25), new GridLength(40), new GridLength(25), new GridLength(40), new GridLength(25), new GridLength(40));
            creditCardGrid.Children.Add(CreateFieldLabel("lblName", LocalizationResources.yourName, 0, 0, 4, new Thickness(20, 0, 0, 0), true));

            var firstNameEntry = CreateEntry("txtName", entryStyle, "FirstName");
            firstNameEntry.SetBinding(Entry.PlaceholderProperty, SourceBinding(LocalizationResources.first));
            creditCardGrid.Children.Add(CreateEntryHolder(firstNameEntry, 1, 0, 2, new Thickness(20, 0, 5, 0)));

            var lastNameEntry = CreateEntry("txtLastName", entryStyle, "LastName");
            lastNameEntry.SetBinding(Entry.PlaceholderProperty, SourceBinding(LocalizationResources.last));
            creditCardGrid.Children.Add(CreateEntryHolder(lastNameEntry, 1, 2, 2, new Thickness(5, 0, 20, 0)));

            creditCardGrid.Children.Add(CreateFieldLabel("lblCardNumber", LocalizationResources.cardNumber, 2, 0, 3, new Thickness(20, 0, 5, 0), true));
            creditCardGrid.Children.Add(CreateFieldLabel("lblCvv", LocalizationResources.cvv, 2, 3, 1, new Thickness(5, 0, 20, 0), true));

            txtCardNumber = new Entry { AutomationId = "txtCardNumber", Style = entryStyle, Keyboard = Keyboard.Numeric };
            txtCardNumber.SetBinding(Entry.PlaceholderProperty, SourceBinding(LocalizationResources.cardNumberEx));
            txtCardNumber.SetBinding(Entry.TextProperty, "CardNumber", BindingMode.TwoWay);
            txtCardEntryMask = new EntryBehaviour { Mask = "####-####-####-####" };
            txtCardNumber.Behaviors.Add(txtCardEntryMask);
            creditCardGrid.Children.Add(CreateEntryHolder(txtCardNumber, 3, 0, 3, new Thickness(20, 0, 5, 0)));

            txtCvv = new Entry { AutomationId = "txtCvv", Style = entryStyle, Keyboard = Keyboard.Numeric, IsPassword = true };
            txtCvv.SetBinding(Entry.MaxLengthProperty, "CvvLength");
            txtCvv.SetBinding(Entry.PlaceholderProperty, SourceBinding(LocalizationResources.cvvNumberEx));
            txtCvv.SetBinding(Entry.TextProperty, "Cvv");
            creditCardGrid.Children.Add(CreateEntryHolder(txtCvv, 3, 3, 1, new Thickness(5, 0, 20, 0)));

            creditCardGrid.Children.Add(CreateFieldLabel("lblExpirationDate", LocalizationResources.expirationDate, 4, 0, 4, new Thickness(20, 0, 20, 0), true));

            expMonthPicker = CreatePicker("bpCardExpMonth", "CardExpMonth", "SelectedExpMonth", LocalizationResources.selectMonth);
            creditCardGrid.Children.Add(CreatePickerHolder(expMonthPicker, 5, 0, 2, new Thickness(20, 0, 5, 0)));

            expYearPicker = CreatePicker("bpCardExpYear", "CardExpYear", "SelectedExpYear", LocalizationResources.selectYear);
            creditCardGrid.Children.Add(CreatePickerHolder(expYearPicker, 5, 2, 2, new Thickness(5, 0, 20, 0)));

            formGrid.Children.Add(CreateSectionView(creditCardGrid, 1, "IsVisibleCreditCardView"));

            // Bank account
            var achGrid = CreateFormGrid(new GridLength(25), new GridLength(40), new GridLength(25), new GridLength(40), new GridLength(25), new GridLength(40));
            achGrid.Children.Add(CreateFieldLabel("lblAccountName", LocalizationResources.accountName, 0, 0, 4, new Thickness(20, 0, 20, 0), true));
            achGrid.Children.Add(CreateEntryHolder(CreateEntry("txtAccountName", entryStyle, "AccountName"), 1, 0, 4, new Thickness(20, 0, 20, 0)));

            achGrid.Children.Add(CreateFieldLabel("lblAccountName", LocalizationResources.accountNumber, 2, 0, 4, new Thickness(20, 0, 20, 0), true));
            var accountNumberEntry = CreateEntry("txtAccountNumber", entryStyle, "AccountNumber");
            accountNumberEntry.Keyboard = Keyboard.Numeric;
            achGrid.Children.Add(CreateEntryHolder(accountNumberEntry, 3, 0, 4, new Thickness(20, 0, 20, 0)));

            achGrid.Children.Add(CreateFieldLabel("lblRountingNumber", LocalizationResources.routingNumber, 4, 0, 4, new Thickness(20, 0, 20, 0), true));
            var routingNumberEntry = CreateEntry("txtRoutingNumber", entryStyle, "RoutingNumber");
            routingNumberEntry.Keyboard = Keyboard.Numeric;
            achGrid.Children.Add(CreateEntryHolder(routingNumberEntry, 5, 0, 4, new Thickness(20, 0, 20, 0)));

            formGrid.Children.Add(CreateSectionView(achGrid, 1, "IsVisibleACHView"));

            formGrid.Children.Add(CreateSeparator(2));

            // Billing address
            formGrid.Children.Add(CreateFieldLabel("lblBillingAddress", LocalizationResources.billingAddress, 3, 0, 4, new Thickness(20, 0, 20, 0), true));
            formGrid.Children.Add(CreateEntryHolder(CreateEntry("txtBillingAddress", entryStyle, "BillingAddress"), 4, 0, 4, new Thickness(20, 0, 20, 0)));

            formGrid.Children.Add(CreateFieldLabel("lblZipCode", LocalizationResources.zipCode, 5, 0, 2, new Thickness(20, 0, 5, 0), true));
            formGrid.Children.Add(CreateFieldLabel("lblState", LocalizationResources.state, 5, 2, 2, new Thickness(5, 0, 20, 0), true));

            var zipCodeEntry = CreateEntry("txtZipCode", entryStyle, "ZipCode");
            zipCodeEntry.ClassId = "zipcode";
            zipCodeEntry.Keyboard = Keyboard.Numeric;
            zipCodeEntry.SetValue(Entry.MaxLengthProperty, 5);
            zipCodeEntry.Unfocused += Handle_Unfocused;
            formGrid.Children.Add(CreateEntryHolder(zipCodeEntry, 6, 0, 2, new Thickness(20, 0, 5, 0)));

            var stateEntry = CreateEntry("txtState", entryStyle, "SelectedState");
            stateEntry.Margin = new Thickness(5, 0, 20, 0);
            Grid.SetRow(stateEntry, 6);
            Grid.SetColumn(stateEntry, 2);
            Grid.SetColumnSpan(stateEntry, 2);
            formGrid.Children.Add(stateEntry);

            formGrid.Children.Add(CreateFieldLabel("lblCity", LocalizationResources.city, 7, 0, 2, new Thickness(20, 0, 5, 0), true));
            formGrid.Children.Add(CreateEntryHolder(CreateEntry("txtCity", entryStyle, "City"), 8, 0, 2, new Thickness(20, 0, 5, 0)));

            // Update button
            var updatePaymentButton = new Button
            {
                AutomationId = "btnUpdatePayment",
                HeightRequest = 45,
                FontSize = 18,
                FontAttributes = FontAttributes.Bold
            };
            updatePaymentButton.SetValue(Button.BorderRadiusProperty, 20);
            updatePaymentButton.SetBinding(Button.TextProperty, SourceBinding(LocalizationResources.updatePayment));
            updatePaymentButton.SetBinding(Button.CommandProperty, "UpdatePaymentCommand");
            updatePaymentButton.SetBinding(Button.TextColorProperty, SourceBinding(ColorResources.white));
            updatePaymentButton.SetBinding(VisualElement.BackgroundColorProperty, SourceBinding(ColorResources.btnYellowBg));

            var buttonHolder = new StackLayout
            {
                Margin = new Thickness(20, 0, 20, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(buttonHolder, 9);
            Grid.SetColumnSpan(buttonHolder, 4);
            buttonHolder.Children.Add(updatePaymentButton);
            formGrid.Children.Add(buttonHolder);

            var scrollView = new ScrollView { Content = formGrid };
            Grid.SetRow(scrollView, 1);

            var rootGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.Children.Add(navigationView);
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        /// <summary>
        /// The path "." with an explicit source binds to the source object itself and ignores
        /// BindingContext. For example, SourceBinding(ColorResources.white) always yields that
        /// colour value, whatever view model is attached.
        /// </summary>
        private static Binding SourceBinding(object source)
        {
            return new Binding(".", source: source);
        }

        /// <summary>
        /// Adds one row per argument, in the order given, so the position of each height matches
        /// the row indexes callers pass. Every grid gets four columns of 2.5 star each, which means
        /// equal quarters. A span of 2 starting at column 2 therefore covers the right half.
        /// </summary>
        private static Grid CreateFormGrid(params GridLength[] rowHeights)
        {
            var grid = new Grid();
            foreach (var rowHeight in rowHeights)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = rowHeight });
            }
            // The column count of 4 matches the column spans of 4 that the section, separator and
            // full-width fields use.
            for (int column = 0; column < 4; column++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
            }
            return grid;
        }

        /// <summary>
        /// The section spans all four columns and shows or hides with the property at
        /// visibilityPath on the binding context.
        /// </summary>
        private static StackLayout CreateSectionView(View content, int row, string visibilityPath)
        {
            var section = new StackLayout();
            Grid.SetRow(section, row);
            Grid.SetColumnSpan(section, 4);
            section.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            section.Children.Add(content);
            return section;
        }

        private static Label CreateFieldLabel(string automationId, string text, int row, int column, int columnSpan, Thickness margin, bool isMandatory)
        {
            var label = new Label
            {
                AutomationId = automationId,
                Margin = margin,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 14
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            Grid.SetColumnSpan(label, columnSpan);
            // When isMandatory is false the property is left at its default instead of being set
            // to false.
            if (isMandatory)
            {
                label.SetValue(Label.IsMandatoryProperty, true);
            }
            label.SetBinding(Label.TextProperty, SourceBinding(text));
            label.SetBinding(Label.TextColorProperty, SourceBinding(ColorResources.grayText));
            return label;
        }

        /// <summary>
        /// Entry.Text binds two-way by default, so typed text goes back to the property at
        /// textPath.
        /// </summary>
        private static Entry CreateEntry(string automationId, Style style, string textPath)
        {
            var entry = new Entry { AutomationId = automationId, Style = style };
            entry.SetBinding(Entry.TextProperty, textPath);
            return entry;
        }

        /// <summary>
        /// Wraps the entry in a StackLayout so the margin and grid placement go on the holder, not
        /// on the entry.
        /// </summary>
        private static StackLayout CreateEntryHolder(Entry entry, int row, int column, int columnSpan, Thickness margin)
        {
            var holder = new StackLayout { Margin = margin };
            Grid.SetRow(holder, row);
            Grid.SetColumn(holder, column);
            Grid.SetColumnSpan(holder, columnSpan);
            holder.Children.Add(entry);
            return holder;
        }

        private static BindablePicker CreatePicker(string automationId, string itemsSourcePath, string selectedItemPath, string title)
        {
            var picker = new BindablePicker
            {
                AutomationId = automationId,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40
            };
            // The items come from itemsSourcePath and the selection from selectedItemPath, both on
            // the binding context. The title and colours come from fixed resources.
            picker.SetBinding(BindablePicker.ItemsSourceProperty, itemsSourcePath);
            picker.SetBinding(BindablePicker.SelectedItemProperty, selectedItemPath);
            picker.SetBinding(Picker.TitleProperty, SourceBinding(title));
            picker.SetBinding(VisualElement.BackgroundColorProperty, SourceBinding(ColorResources.white));
            picker.SetBinding(Picker.TextColorProperty, SourceBinding(ColorResources.grayText));
            return picker;
        }

        /// <summary>
        /// Using a Grid lets the picker and the arrow share one cell, so the arrow sits on top of
        /// the right end of the picker.
        /// </summary>
        private static Grid CreatePickerHolder(BindablePicker picker, int row, int column, int columnSpan, Thickness margin)
        {
            var holder = new Grid { Margin = margin };
            Grid.SetRow(holder, row);
            Grid.SetColumn(holder, column);
            Grid.SetColumnSpan(holder, columnSpan);
            holder.Children.Add(picker);
            holder.Children.Add(CreateDropDownArrow());
            return holder;
        }

        private static Image CreateDropDownArrow()
        {
            var arrow = new Image
            {
                WidthRequest = 15,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                IsEnabled = false,
                Margin = new Thickness(0, 0, 10, 0)
            };
            arrow.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, ImageSource.FromFile("Down_arrow.png"));
            return arrow;
        }

        /// <summary>
        /// A 1-unit BoxView centred in its row draws a grey line across all four columns.
        /// </summary>
        private static StackLayout CreateSeparator(int row)
        {
            var separatorLine = new BoxView { HeightRequest = 1 };
            separatorLine.SetBinding(VisualElement.BackgroundColorProperty, SourceBinding(ColorResources.gray));

            var separator = new StackLayout { VerticalOptions = LayoutOptions.Center };
            Grid.SetRow(separator, row);
            Grid.SetColumnSpan(separator, 4);
            separator.Children.Add(separatorLine);
            return separator;
        }

        #endregion
    }
}
