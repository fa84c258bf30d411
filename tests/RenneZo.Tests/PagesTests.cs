/*
 * Drives six pages the way their callers reach them: through a view-model command or by building
 * the page and pushing it. It then types into the native Entry controls, sets pickers, switches
 * and sliders, and taps gesture recognizers, and checks that view-model properties, alerts and
 * navigation follow. PageDriver holds the shared helpers: Tree walks the logical tree, Find and
 * Texts read it, and Type and Tap imitate user input. The tests share the static AppFixture state
 * (CurrentPage, Navigation, Settings), so each one puts it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using Xunit;
using Button = Xamarin.Forms.Button;
using Entry = Xamarin.Forms.Entry;
using Label = Xamarin.Forms.Label;
using static RenneZo.Tests.PageDriver;
using AndroidPlatform = Xamarin.Forms.Platform.Android.Platform;

namespace RenneZo.Tests
{
    // The six pages that got their XAML (issue 6), created as their callers create them, and the own controls' rules they rest on.
    [Collection("App")]
    public class PagesTests
    {
        /// <summary>
        /// Taking the AppFixture lets xUnit hand over the App collection's shared fixture; the
        /// instance is not kept because the tests use AppFixture's static members.
        /// </summary>
        public PagesTests(AppFixture app)
        {
        }

        [Fact]
        public void FilterPageFromTheSearchPageWritesItsControlsIntoTheFilterViewModel()
        {
            try
            {
                ((PreRegistrationViewModel)AppFixture.Navigation.RootPage.BindingContext).BuyerCommand.Execute(null);
                // Pump runs after each command so that the page the command pushes is on top
                // before CurrentPage is read.
                AppFixture.Pump();
                ((ForSaleViewModel)AppFixture.CurrentPage.BindingContext).FilterCommand.Execute(null);
                AppFixture.Pump();
                var page = Assert.IsType<ForSaleFilterPage>(AppFixture.CurrentPage);
                var filter = (ForSaleFilterViewModel)page.BindingContext;

                // Type goes through the native control, so FilterName changing proves the Entry's
                // binding carries typed text into the view model.
                Type(Find<Entry>(page, "txtFilterName"), "Near school");
                Assert.Equal("Near school", filter.FilterName);
                page.FindByName<BindablePicker>("statePicker").SelectedIndex = 3;
                Assert.Equal(Utility.StateList()[3].Key, filter.SelectedState);
                page.FindByName<BindablePicker>("minBedsPicker").SelectedIndex = 2;
                Assert.Equal(filter.MinBeds[2], filter.MinSelectedBeds);
                // Choosing the third minimum (index 2) limits the maximum choices to that value
                // and the ones after it.
                Assert.Equal(filter.MinBeds.Skip(2), filter.MaxBeds);
                // The radius starts at 1; moving the slider to 5 updates both the value and the
                // label text taken from MileRadius.
                Assert.Equal(1, filter.MileRadiusValue);
                page.FindByName<Slider>("slider").Value = 5;
                Assert.Equal(5, filter.MileRadiusValue);
                Assert.Equal(filter.MileRadius, Find<Label>(page, "lblMileRadius").Text);
            }
            finally
            {
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                AppFixture.LogOut();
            }
        }

        [Fact]
        public void InvoiceFormAddsMaskedItemsAndReviewsThemOnTheSellerInvoicePage()
        {
            // Begin here is paired with End in the finally block, so the steps context closes even
            // when an assertion fails.
            Steps.Begin();
            try
            {
                // A Guid in the address makes every run sign up a new user.
                AppFixture.SignUp("tpage-vendor-" + Guid.NewGuid() + "@example.com", "VENDOR");
                Settings.SelectedRole = Roles.VENDOR;
                var request = new RequestsList { Name = "Carl Client", ServiceTitle = "Painting", DateSubmitted = "03/05/2024", Amount = "100" };
                var detail = new VendorRequestsDetailPage(request, LocalizationResources.createInvoice);
                Show(detail);
                ((VendorRequestsDetailViewModel)detail.BindingContext).CreateQuotes.Execute(null);
                AppFixture.Pump();
                var page = Assert.IsType<CreateInvoiceUserPage>(AppFixture.CurrentPage);
                var invoice = (CreateInvoiceUserViewModel)page.BindingContext;
                Assert.Contains("Carl Client", Texts(page));

                var add = Find<Button>(page, "btnAddItems");
                // With an empty title the click only raises the validation alert, whose text ends
                // with validateField formatted with the title name.
                Steps.Click(add);
                Assert.EndsWith(string.Format(LocalizationResources.validateField, LocalizationResources.title), Steps.Alerts());
                Type(Find<Entry>(page, "txtTitle"), "Paint");
                Type(Find<Entry>(page, "txtQuantity"), "1200");
                Type(Find<Entry>(page, "txtUnitAmount"), "15");
                // Typing 1200 shows up in the view model as "1,200", with a group separator.
                Assert.Equal("1,200", invoice.Quantity);
                ((IButtonController)add).SendClicked();
                var items = page.FindByName<StackLayout>("stackLayout");
                // The new row reads title, quantity, unit price, a $0 column and the total: 1,200
                // × $15 = $18,000.
                Assert.Equal("Paint|1,200|$15|$0|$18,000|[ X ]", Texts(items.Children.Single()));
                // Adding an item clears the title, quantity and unit amount fields, so their
                // concatenation is empty.
                Assert.Equal("", invoice.Title + invoice.Quantity + invoice.UnitAmount);
                Assert.True(invoice.IsVisibleHeader);
                Type(Find<Entry>(page, "txtServiceCost"), "2500");
                Assert.Equal("2,500", invoice.TotalAmount);

                // The mail image hides the invoice scroll view and the message image shows it
                // again.
                Tap(page.FindByName<View>("imgMail"));
                Assert.False(Find<ScrollView>(page, "scrInvoice").IsVisible);
                Tap(page.FindByName<View>("imgMessage"));
                Assert.True(Find<ScrollView>(page, "scrInvoice").IsVisible);

                Type(Find<Entry>(page, "txtExternalInvoiceNumber"), "77");
                Type(Find<Entry>(page, "txtProjectName"), "Kitchen");
                invoice.Description = "Walls";
                invoice.InvoiceCommand.Execute(null);
                AppFixture.Pump();
                var review = Assert.IsType<SellerInvoicePage>(AppFixture.CurrentPage);
                Assert.Equal(LocalizationResources.generateInvocie, Find<Button>(review, "btnPayInvoice").Text);
                Assert.StartsWith("Paint|1,200|$15|$0|$18,000", Texts(review.FindByName<StackLayout>("sklInvoiceDetail")));
                Assert.Contains("Kitchen", Texts(review));
                Assert.Equal("$18,000", Find<Label>(review, "lblTotalAmount").Text);
            }
            finally
            {
                Steps.End();
            }
        }

        [Fact]
        public void VendorProfileChecksTheChosenClosingTimeAndItsTabsNavigate()
        {
            // The headless dialogs record every alert, and the count taken before a pick isolates
            // the alerts that pick raises.
            var dialogs = (Acr.UserDialogs.HeadlessUserDialogs)Acr.UserDialogs.UserDialogs.Instance;
            try
            {
                AppFixture.SignUp("tpage-pro-" + Guid.NewGuid() + "@example.com", "VENDOR");
                Settings.SelectedRole = Roles.VENDOR;
                var page = new VendorProfilePage();
                Show(page);
                var profile = (VendorProfileViewModel)page.BindingContext;
                Find<Switch>(page, "swMonday").IsToggled = true;
                Assert.True(profile.IsMondayOn);
                var alertCount = dialogs.Alerts.Count;
                // An 8:00 AM closing time is rejected with the error alert, and MondayToTime keeps
                // its earlier 5:00 PM value.
                PickTime(page, "txtMondayToTime", "8", "00", "AM");
                Assert.Equal(LocalizationResources.error + ": " + LocalizationResources.invalidTimeFormat, dialogs.Alerts.Skip(alertCount).Single());
                Assert.Equal("5:00 PM", profile.MondayToTime);
                PickTime(page, "txtMondayToTime", "6", "30", "PM");
                Assert.Equal("6:30 PM", profile.MondayToTime);
                Assert.Equal("6:30 PM", Find<Entry>(page, "txtMondayToTime").Text);

                var tabs = Find<BottomTabView>(page, "btvTab");
                Assert.Equal(LocalizationResources.myprofile + "|" + LocalizationResources.mybusiness, string.Join("|", Texts(tabs).Split('|').Take(2)));
                Tap(Tree(tabs).OfType<Label>().First(l => l.Text == LocalizationResources.mybusiness));
                AppFixture.Pump();
                Assert.IsType<VendorBusinessPage>(AppFixture.CurrentPage);
                // The business tab replaces the profile page on the navigation stack rather than
                // pushing over it.
                Assert.DoesNotContain(page, AppFixture.Navigation.Navigation.NavigationStack);
            }
            finally
            {
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                AppFixture.LogOut();
            }
        }

        /// <summary>
        /// Focusing the Entry from the renderer side opens timeDialog. The dialog's three Pickers,
        /// in tree order, take time[0], time[1] and time[2] (hour, minute, AM/PM), then OK confirms
        /// and the Entry is unfocused. Fewer than three strings throws.
        /// </summary>
        static void PickTime(Page page, string entryId, params string[] time)
        {
            ((IElementController)Find<Entry>(page, entryId)).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            var dialog = page.FindByName<CustomTimePicker>("timeDialog");
            Assert.True(dialog.IsOpen);
            var columns = Tree(dialog).OfType<Picker>().ToList();
            for (int i = 0; i < 3; i++)
            {
                columns[i].SelectedItem = time[i];
            }
            ((IButtonController)Tree(dialog).OfType<Button>().Single(b => b.Text == "OK")).SendClicked();
            ((IElementController)Find<Entry>(page, entryId)).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        [Fact]
        public void PackageOptionsShowTheThreePackagesAndOpenTheAgreements()
        {
            try
            {
                var page = new PackageOptionsPage();
                Show(page);
                Assert.Contains("HomeXpress DIY|HomeXpress Pro|HomeXpress Concierge", Texts(page));
                // Tap climbs from the RoundButton to the nearest element that has a tap
                // recognizer.
                Tap(Find<RoundButton>(page, "rndBtnPro"));
                AppFixture.Pump();
                Assert.IsType<AgreementsPrivacyPage>(AppFixture.CurrentPage);
            }
            finally
            {
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
            }
        }
    }

    // Drives pages as a user does (typing, taps); a shown page is pushed.
    internal static class PageDriver
    {
        public static void Show(Page page)
        {
            // A page already on top is not pushed a second time.
            if (AppFixture.CurrentPage != page)
            {
                Steps.Push(page);
            }
        }

        /// <summary>
        /// Walks the tree depth-first in pre-order and lazily: first the element, then each logical
        /// child's subtree in turn.
        /// </summary>
        public static IEnumerable<Element> Tree(Element element) => new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Tree));

        /// <summary>
        /// Returns the first match in Tree order, and a null id matches any element of type T.
        /// First throws when nothing matches.
        /// </summary>
        public static T Find<T>(Element root, string automationId = null) where T : VisualElement => Tree(root).OfType<T>().First(v => automationId == null || v.AutomationId == automationId);

        /// <summary>
        /// Joins the non-empty texts of visible Labels and Buttons with '|', so a row yields
        /// strings like "Paint|1,200|$15".
        /// </summary>
        public static string Texts(Element root) => string.Join("|", Tree(root).Where(e => Visible(e)).Select(e => (e as Label)?.Text ?? (e as Button)?.Text).Where(t => !string.IsNullOrEmpty(t)));

        /// <summary>
        /// An element counts as visible only if it and every VisualElement above it are visible.
        /// Non-visual elements pass through, and the recursion stops at a null parent.
        /// </summary>
        static bool Visible(Element e) => e == null || (!(e is VisualElement v) || v.IsVisible) && Visible(e.Parent);

        public static void Type(Entry entry, string text)
        {
            // Needs the page to be shown so the Entry has an Android renderer.
            var field = ((Xamarin.Forms.Platform.Android.EntryRenderer)AndroidPlatform.GetRenderer(entry)).Control;
            foreach (var key in text)
            {
                // Adding one character at a time sends each change through the renderer into
                // Entry.Text and its bindings, as typing would. Existing text is appended to, not
                // cleared.
                field.Text += key;
            }
        }

        public static void Tap(View view)
        {
            // Climbs from the view through its parents to the first View that is not
            // InputTransparent and has a TapGestureRecognizer. If there is none, nothing happens.
            for (var e = (Element)view; e != null; e = e.Parent)
            {
                if (e is View v && !v.InputTransparent && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(v);
                    return;
                }
            }
        }
    }
}
