/*
 * Drives the app's account, buyer and seller jobs end to end. JobSteps seeds server records
 * through AppFixture.Put, signs users up and walks pages by running view-model commands through
 * Steps. The tests then assert on the page left on top, the alerts shown and the profiles read
 * back from the services. Every test class here is in the App collection and so shares one
 * AppFixture, which means app state carries from step to step. Each test ends in Steps.Reset
 * inside finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Acr.UserDialogs;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using Button = Xamarin.Forms.Button;
using Entry = Xamarin.Forms.Entry;
using Label = Xamarin.Forms.Label;

namespace RenneZo.Tests
{
    // Job steps of the account, buyer and seller tests.
    internal static class JobSteps
    {
        /// <summary>
        /// Builds the JSON address body for AppFixture.Put. The coordinates are written with the
        /// invariant culture, so 30.27 stays 30.27 and not 30,27 under a comma-decimal culture,
        /// which would break the JSON.
        /// </summary>
        public static string Address(string street, string city, string state, string zip, double lat, double lng) =>
            $"{{\"StreetAddress\":\"{street}\",\"City\":\"{city}\",\"StateProvince\":\"{state}\",\"ZipCode5\":\"{zip}\",\"Latitude\":{lat.ToString(CultureInfo.InvariantCulture)},\"Longitude\":{lng.ToString(CultureInfo.InvariantCulture)}}}";

        /// <summary>
        /// Seeds a property at "7 {WORD} LANE", Austin, under a new GUID, signs a seller up and
        /// saves that address through the form, then returns the seeded id.
        /// </summary>
        public static string SellerWithHome(AppFixture app, string word, string zip = "78701", string email = null)
        {
            var propertyId = Guid.NewGuid().ToString();
            app.Put("properties", $"{{\"PropertyId\":\"{propertyId}\",\"ExternalPropertyId\":\"X{propertyId}\",\"Address\":{Address("7 " + word + " LANE", "AUSTIN", "TX", zip, 30.27, -97.74)},"
                + "\"House\":{\"Price\":450000,\"BedRooms\":3,\"Baths\":2,\"FinishedSqFt\":1800}}");
            // The email defaults to a fresh seller address from Steps.Email.
            AppFixture.SignUp(email ?? Steps.Email("seller"));
            SaveHome(word, zip);
            // The typed address is mixed case while the seeded one is upper case, and this assert
            // requires the saved home to be the seeded record.
            Assert.Equal(propertyId, Settings.PropertyDetail.PropertyId);
            return propertyId;
        }

        public static void SaveHome(string word, string zip)
        {
            Steps.Settle();
            // Steps.Do runs the start page's HomeOwnerCommand and gives back a page, used here as
            // the property form.
            var page = (MyPropertyPage)Steps.Do(() => Steps.Start().HomeOwnerCommand.Execute(null));
            page.FindByName<Entry>("edtAddress").Text = "7 " + word + " Lane";
            page.FindByName<Entry>("edtCity").Text = "Austin";
            page.FindByName<Entry>("edtZip").Text = zip;
            // The state is chosen by the index of "TX" in Utility.StateList() rather than by a
            // fixed number.
            page.FindByName<Picker>("statePicker").SelectedIndex = Utility.StateList().ToList().FindIndex(s => s.Key == "TX");
            Steps.Do(() => ((MyPropertyViewModel)page.BindingContext).SaveCommand.Execute(null));
            // The save must end on a ConfirmationPage.
            Steps.Top<ConfirmationPage>();
        }

        /// <summary>
        /// Seeds and saves a seller's home, then posts it as a RenneZo listing straight through
        /// IPropertyPosting, using the detail's own ids and the property id as partition key.
        /// </summary>
        public static PropertyListingDetail Listing(AppFixture app, string word, string zip, string email = null)
        {
            SellerWithHome(app, word, zip, email);
            var home = Settings.PropertyDetail;
            Assert.NotEmpty(AppFixture.Run(DependencyService.Get<IPropertyPosting>().PostProperty(new PropertyPostingRequest { PostingType = Configuration.POSTINGTYPE_RENNEZO,
                PropertyId = home.PropertyId, ListingId = home.ListingId, PartitionKey = home.PropertyId, OwnerId = home.OwnerId, PostingDate = DateTime.UtcNow, IsActive = true })));
            // home is read from Settings before this reset, which is the last step, and is
            // returned after it.
            Steps.Reset();
            return home;
        }

        /// <summary>
        /// Signs in through IUserIdentityService rather than the login page, and requires the
        /// profile under the returned id to load.
        /// </summary>
        public static void LogIn(string email)
        {
            var reply = AppFixture.Run(DependencyService.Get<IUserIdentityService>().UserLogin(new Credentials { UserName = email, Password = AppFixture.Password }));
            Assert.NotNull(AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(reply.id)));
        }

        /// <summary>
        /// Signs up a fresh buyer and opens the for-sale page from the start page's BuyerCommand,
        /// pumping 1500 before handing back its view model.
        /// </summary>
        public static ForSaleViewModel Map()
        {
            AppFixture.SignUp(Steps.Email("buyer"));
            Steps.Settle();
            var vm = (ForSaleViewModel)Steps.Do(() => Steps.Start().BuyerCommand.Execute(null)).BindingContext;
            AppFixture.Pump(1500);
            return vm;
        }

        public static ForSaleViewModel FindHome(string word)
        {
            var vm = Map();
            vm.SearchText = word;
            Steps.Do(() => vm.SearchCommand.Execute(null));
            // Results are matched in upper case, as the seeded address is: "Maple" is looked for
            // as MAPLE inside "7 MAPLE LANE".
            Steps.Wait(() => vm.HomeListItems.FirstOrDefault(h => h.Address.Contains(word.ToUpper())));
            return vm;
        }

        /// <summary>
        /// Switches to the list and taps row 0, so it opens whichever home is first, then expects
        /// the listing page on top.
        /// </summary>
        public static ForSaleViewListingPage OpenListing(ForSaleViewModel vm)
        {
            var list = (ForSaleListPage)Steps.Do(() => vm.ListCommand.Execute(null));
            Steps.Do(() => list.FindByName<ListView>("listHome").NotifyRowTapped(0));
            return Steps.Top<ForSaleViewListingPage>();
        }
    }

    // Account jobs: agent registration, log out, role introduction with the trial gate, profile.
    [Collection("App")]
    public class AccountBuyerSellerJobTests
    {
        /// <summary>
        /// The fixture shared by every test class in the App collection; xUnit runs a collection's
        /// tests one at a time.
        /// </summary>
        private readonly AppFixture app;

        public AccountBuyerSellerJobTests(AppFixture app)
        {
            this.app = app;
        }

        // J04: the licence is required; a complete form geocodes the office (a suite number in its street too) and adds the AGENT role.
        [Fact]
        public void AgentRegistrationRequiresTheLicenceAndSavesTheAgentProfile()
        {
            try
            {
                var id = AppFixture.SignUp(Steps.Email("agent"));
                // Seeds the geocoding record for the office. The form's street later carries "#2",
                // and the saved latitude must still match this 30.26 to two decimals.
                app.Put("addresses", JobSteps.Address("9 Broker Row", "Austin", "TX", "78701", 30.26, -97.75));
                var page = Steps.Push(new AgentRegistrationPage());
                var vm = (AgentRegistrationViewModel)page.BindingContext;
                // The first save, with nothing filled in, must raise an alert naming the licence.
                Steps.Do(() => vm.SaveCommand.Execute(null));
                Assert.Contains(LocalizationResources.license, Steps.Alerts());
                (vm.LicenseNumber, vm.BrokerageFirm, vm.BrokerageLicenseNumber) = ("LIC-77", "Row Realty", "BR-1");
                (vm.CompanyAddress, vm.City, vm.ZipCode, vm.UniqueSellingProposition, vm.BusinessWithYou) = ("9 Broker Row #2", "Austin", "78701", "Local", "Fast");
                // The pickers are set by index; TX here is what AgentDetail.State must hold after
                // the save.
                page.FindByName<Picker>("licencePciker").SelectedIndex = Utility.StateList().ToList().FindIndex(s => s.Key == "TX");
                page.FindByName<Picker>("yearInBusinessPicker").SelectedIndex = 1;
                page.FindByName<Picker>("marketingArealist").SelectedIndex = 0;
                AppFixture.Pump(1000);
                Steps.Do(() => vm.SaveCommand.Execute(null));
                Steps.Top<RegistrationCompletedPage>();
                var saved = AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(id));
                Assert.Contains("AGENT", saved.Roles);
                Assert.Equal(("LIC-77", "TX", "Row Realty"), (saved.AgentDetail.LicenseNumber, saved.AgentDetail.State, saved.AgentDetail.BrokerageFirm));
                Assert.Equal(30.26, saved.Address.Latitude.Value, 2);
            }
            finally
            {
                // Reset runs even when an assert fails, so the next test in the shared fixture
                // starts after it.
                Steps.Reset();
            }
        }

        // J06: Logout on the start page asks first; Yes clears the session and shows the login link.
        [Fact]
        public void LogoutFromTheStartPageAsksThenShowsTheLoginLink()
        {
            try
            {
                var email = Steps.Email("out");
                AppFixture.SignUp(email);
                // The session comes from logging out at the fixture and back in through
                // Steps.LogIn, not from sign-up.
                AppFixture.LogOut();
                Steps.LogIn(email);
                AppFixture.Pump(1000);
                Steps.Settle();
                var start = AppFixture.Navigation.RootPage;
                var label = start.FindByName<Label>("btnLogin");
                Assert.Equal(LocalizationResources.logout, label.Text);
                // PageDriver.Tap only taps. The confirmation dialog must then be the last thing on
                // screen, with Yes before No.
                PageDriver.Tap(label);
                AppFixture.Pump();
                Assert.EndsWith("AlertDialog Title=\"Are you sure you want to logout?\"\n  Button Text=\"" + LocalizationResources.yes + "\"\n  Button Text=\"" + LocalizationResources.no + "\"\n", AppFixture.Screen());
                // Answering No keeps the session and closes the dialog.
                Xamarin.Forms.Platform.Android.Platform.PressDialogButton(LocalizationResources.no);
                AppFixture.Pump();
                Assert.True(Settings.IsLoggedIn);
                Assert.DoesNotContain("AlertDialog", AppFixture.Screen());
                // This second tap goes through Steps.Tap, and the asserts after it need the logout
                // done: signed out, the login link text back, and a new root page.
                Steps.Tap(label);
                Assert.False(Settings.IsLoggedIn);
                Assert.Equal(LocalizationResources.clickHereLogin, Steps.Settle().FindByName<Label>("btnLogin").Text);
                Assert.NotSame(start, AppFixture.Navigation.RootPage);
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J08 with the trial gate (L03): no role → role page → Start trial; an expired unpaid trial is held until a payment is recorded.
        [Fact]
        public void RolePageOffersATrialAndAnExpiredUnpaidTrialIsHeldAtThePaymentGate()
        {
            try
            {
                var id = AppFixture.SignUp(Steps.Email("trial"));
                Steps.Settle();
                // With no role, Professionals shows the not-in-role alert and opens the role page.
                var role = Steps.Do(() => Steps.Start().ProfessionalsCommand.Execute(null));
                Assert.Contains(string.Format(LocalizationResources.notInRole, LocalizationResources.professional), Steps.Alerts());
                Assert.IsType<HowitWorksRolePage>(role);
                Steps.Click(role.FindByName<Button>("btnStartTrail"));
                Steps.Top<NewUserPage>();
                // Gives the locally stored profile the VENDOR role with a trial that ended
                // yesterday (today's UTC date minus one day, so before now at any hour) and saves
                // it to the server.
                var profile = SQLClient<UserProfileRequest>.Instance.Get();
                profile.Roles.Add("VENDOR");
                profile.VendorDetail = new VendorDetail { TrialExpiryDate = DateTime.UtcNow.Date.AddDays(-1) };
                Assert.NotNull(AppFixture.Run(DependencyService.Get<IUserService>().SaveUserProfile(profile)));
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                Steps.Do(() => Steps.Start().ProfessionalsCommand.Execute(null));
                Steps.Top<VendorProfessionPage>();
                var invoices = Steps.Push(new VendorInvoicesPage());
                // The create command comes from whichever element on the invoices page is bound to
                // a VendorInvoiceViewModel.
                var create = ((VendorInvoiceViewModel)Steps.Find<Element>(invoices, e => e.BindingContext is VendorInvoiceViewModel).BindingContext).CreateNewInvoiceCommand;
                // While unpaid, creating an invoice alerts, stays on the invoices page and opens
                // the payment link carrying the user id and the numeric VENDOR role.
                Steps.Do(() => create.Execute(null));
                Assert.Contains("Please complete the payment processing", Steps.Alerts());
                Assert.IsType<VendorInvoicesPage>(AppFixture.CurrentPage);
                Assert.Contains(Xamarin.Forms.Platform.Android.AndroidPlatformServices.OpenedUris, u => u.ToString().Contains("existinguser?userId=" + id + "&roleId=" + (int)Roles.VENDOR));
                // A VendorSignUp payment record for this user lets the same command open the
                // invoice form.
                app.Put("payments", $"{{\"UserId\":\"{id}\",\"TxnType\":\"VendorSignUp\"}}");
                Steps.Do(() => create.Execute(null));
                Steps.Top<CreateInvoicePage>();
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J09: avatar → profile → the new name and phone are saved; an empty first name is refused.
        [Fact]
        public void ProfileEditSavesTheNewName()
        {
            try
            {
                var id = AppFixture.SignUp(Steps.Email("prof"));
                Steps.Settle();
                var page = (UserProfilePage)Steps.Do(() => Steps.Start().UserCommand.Execute(null));
                var form = ((UserProfileViewModel)page.BindingContext).editProfile;
                Assert.True(form._isInEditMode);
                form.FirstName = "Renamed";
                form.Phone = "512-555-0199";
                Steps.Do(() => form.NextCommand.Execute(null));
                Assert.Contains(LocalizationResources.saveSuccessMsg, Steps.Alerts());
                var saved = AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(id));
                // The phone is saved as digits only: 512-555-0199 becomes 5125550199.
                Assert.Equal(("Renamed", "5125550199"), (saved.FirstName, saved.Contact.Phone));
                // An empty first name must be refused with the validation alert, which names the
                // field in lower case.
                form.FirstName = "";
                Steps.Do(() => form.NextCommand.Execute(null));
                Assert.Contains(string.Format(LocalizationResources.validateField, LocalizationResources.firstname.ToLower()), Steps.Alerts());
            }
            finally
            {
                Steps.Reset();
            }
        }
    }
}
