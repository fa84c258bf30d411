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
    // The device around the user: awaits resume on the main queue, page alerts show, the top page appears; shared job steps.
    internal static class JobSteps
    {
        static readonly List<string> alerts = new List<string>();
        static Page shown;
        static SynchronizationContext before;
        public static bool Accept = true;

        sealed class MainThread : SynchronizationContext
        {
            static readonly Android.OS.Handler handler = new Android.OS.Handler(Android.OS.Looper.MainLooper);

            public override void Post(SendOrPostCallback d, object state) => handler.Post(() => d(state));
        }

        static void OnMainThread()
        {
            if (!(SynchronizationContext.Current is MainThread))
            {
                before = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(new MainThread());
            }
        }

        static JobSteps()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, (p, a) =>
            {
                lock (alerts)
                {
                    alerts.Add((a.Title + " " + a.Message).Trim());
                }
                a.SetResult(Accept);
            });
        }

        public static string Email(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";

        public static string Alerts()
        {
            var dialogs = ((HeadlessUserDialogs)UserDialogs.Instance).Alerts;
            lock (alerts)
            {
                lock (dialogs)
                {
                    var text = string.Join("\n", alerts.Concat(dialogs));
                    alerts.Clear();
                    dialogs.Clear();
                    return text;
                }
            }
        }

        public static Page Settle()
        {
            OnMainThread();
            for (var i = 0; i < 10; i++)
            {
                var main = Application.Current.MainPage;
                foreach (var p in new[] { main }.Concat(main.Navigation.NavigationStack).Concat(main.Navigation.ModalStack))
                {
                    p.IsPlatformEnabled = true;
                }
                AppFixture.Pump(400);
                var current = main.Navigation.ModalStack.LastOrDefault() ?? AppFixture.CurrentPage;
                if (current == shown)
                {
                    break;
                }
                shown?.SendDisappearing();
                shown = current;
                current.SendAppearing();
            }
            return shown;
        }

        public static Page Do(Action act)
        {
            OnMainThread();
            act();
            return Settle();
        }

        public static T Wait<T>(Func<T> find) where T : class
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            T found;
            while ((found = find()) == null && DateTime.UtcNow < end)
            {
                Settle();
            }
            Assert.True(found != null, AppFixture.CurrentPage + " shown, alerts: " + Alerts());
            return found;
        }

        public static T Top<T>() where T : Page => Wait(() => AppFixture.CurrentPage as T);

        public static Page Push(Page page) => Do(() => AppFixture.Run(AppFixture.Navigation.PushAsync(page)));

        public static PreRegistrationViewModel Start() => (PreRegistrationViewModel)AppFixture.Navigation.RootPage.BindingContext;

        public static void Tap(View view)
        {
            OnMainThread();
            foreach (var g in view.GestureRecognizers.OfType<TapGestureRecognizer>())
            {
                g.SendTapped(view);
            }
            Settle();
        }

        public static void Click(Button button) => Do(() => ((IButtonController)button).SendClicked());

        public static IEnumerable<Element> All(Element e)
        {
            var children = ((IElementController)e).LogicalChildren.AsEnumerable();
            if (e is ListView list)
            {
                children = children.Concat(((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>().Select(c => c.View));
            }
            return new[] { e }.Concat(children.SelectMany(All));
        }

        public static T Find<T>(Element root, Func<T, bool> match = null) => All(root).OfType<T>().First(x => match == null || match(x));

        public static void Reset()
        {
            Accept = true;
            while (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
            {
                AppFixture.Run(Application.Current.MainPage.Navigation.PopModalAsync());
            }
            AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
            Settle();
            AppFixture.LogOut();
            Settings.SelectedRole = Roles.None;
            shown?.SendDisappearing();
            shown = null;
            Alerts();
            SynchronizationContext.SetSynchronizationContext(before);
        }

        public static string Address(string street, string city, string state, string zip, double lat, double lng) =>
            $"{{\"StreetAddress\":\"{street}\",\"City\":\"{city}\",\"StateProvince\":\"{state}\",\"ZipCode5\":\"{zip}\",\"Latitude\":{lat.ToString(CultureInfo.InvariantCulture)},\"Longitude\":{lng.ToString(CultureInfo.InvariantCulture)}}}";

        public static string SellerWithHome(AppFixture app, string word, string zip = "78701", string email = null)
        {
            var propertyId = Guid.NewGuid().ToString();
            app.Put("properties", $"{{\"PropertyId\":\"{propertyId}\",\"ExternalPropertyId\":\"X{propertyId}\",\"Address\":{Address("7 " + word + " LANE", "AUSTIN", "TX", zip, 30.27, -97.74)},"
                + "\"House\":{\"Price\":450000,\"BedRooms\":3,\"Baths\":2,\"FinishedSqFt\":1800}}");
            AppFixture.SignUp(email ?? Email("seller"));
            SaveHome(word, zip);
            Assert.Equal(propertyId, Settings.PropertyDetail.PropertyId);
            return propertyId;
        }

        public static void SaveHome(string word, string zip)
        {
            Settle();
            var page = (MyPropertyPage)Do(() => Start().HomeOwnerCommand.Execute(null));
            page.FindByName<Entry>("edtAddress").Text = "7 " + word + " Lane";
            page.FindByName<Entry>("edtCity").Text = "Austin";
            page.FindByName<Entry>("edtZip").Text = zip;
            page.FindByName<Picker>("statePicker").SelectedIndex = Utility.StateList().ToList().FindIndex(s => s.Key == "TX");
            Do(() => ((MyPropertyViewModel)page.BindingContext).SaveCommand.Execute(null));
            Top<ConfirmationPage>();
        }

        public static PropertyListingDetail Listing(AppFixture app, string word, string zip, string email = null)
        {
            SellerWithHome(app, word, zip, email);
            var home = Settings.PropertyDetail;
            Assert.NotEmpty(AppFixture.Run(DependencyService.Get<IPropertyPosting>().PostProperty(new PropertyPostingRequest { PostingType = Configuration.POSTINGTYPE_RENNEZO,
                PropertyId = home.PropertyId, ListingId = home.ListingId, PartitionKey = home.PropertyId, OwnerId = home.OwnerId, PostingDate = DateTime.UtcNow, IsActive = true })));
            Reset();
            return home;
        }

        public static void LogIn(string email)
        {
            var reply = AppFixture.Run(DependencyService.Get<IUserIdentityService>().UserLogin(new Credentials { UserName = email, Password = AppFixture.Password }));
            Assert.NotNull(AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(reply.id)));
        }

        public static ForSaleViewModel Map()
        {
            AppFixture.SignUp(Email("buyer"));
            Settle();
            var vm = (ForSaleViewModel)Do(() => Start().BuyerCommand.Execute(null)).BindingContext;
            AppFixture.Pump(1500);
            return vm;
        }

        public static ForSaleViewModel FindHome(string word)
        {
            var vm = Map();
            vm.SearchText = word;
            Do(() => vm.SearchCommand.Execute(null));
            Wait(() => vm.HomeListItems.FirstOrDefault(h => h.Address.Contains(word.ToUpper())));
            return vm;
        }

        public static ForSaleViewListingPage OpenListing(ForSaleViewModel vm)
        {
            var list = (ForSaleListPage)Do(() => vm.ListCommand.Execute(null));
            Do(() => list.FindByName<ListView>("listHome").NotifyRowTapped(0));
            return Top<ForSaleViewListingPage>();
        }
    }

    // Account jobs: agent registration, log out, role introduction with the trial gate, profile.
    [Collection("App")]
    public class AccountBuyerSellerJobTests
    {
        private readonly AppFixture app;

        public AccountBuyerSellerJobTests(AppFixture app)
        {
            this.app = app;
        }

        // J04: the licence is required; a complete form geocodes the office and adds the AGENT role.
        [Fact]
        public void AgentRegistrationRequiresTheLicenceAndSavesTheAgentProfile()
        {
            try
            {
                var id = AppFixture.SignUp(JobSteps.Email("agent"));
                app.Put("addresses", JobSteps.Address("9 Broker Row", "Austin", "TX", "78701", 30.26, -97.75));
                var page = JobSteps.Push(new AgentRegistrationPage());
                var vm = (AgentRegistrationViewModel)page.BindingContext;
                JobSteps.Do(() => vm.SaveCommand.Execute(null));
                Assert.Contains(LocalizationResources.license, JobSteps.Alerts());
                (vm.LicenseNumber, vm.BrokerageFirm, vm.BrokerageLicenseNumber) = ("LIC-77", "Row Realty", "BR-1");
                (vm.CompanyAddress, vm.City, vm.ZipCode, vm.UniqueSellingProposition, vm.BusinessWithYou) = ("9 Broker Row", "Austin", "78701", "Local", "Fast");
                page.FindByName<Picker>("licencePciker").SelectedIndex = Utility.StateList().ToList().FindIndex(s => s.Key == "TX");
                page.FindByName<Picker>("yearInBusinessPicker").SelectedIndex = 1;
                page.FindByName<Picker>("marketingArealist").SelectedIndex = 0;
                AppFixture.Pump(1000);
                JobSteps.Do(() => vm.SaveCommand.Execute(null));
                JobSteps.Top<RegistrationCompletedPage>();
                var saved = AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(id));
                Assert.Contains("AGENT", saved.Roles);
                Assert.Equal(("LIC-77", "TX", "Row Realty"), (saved.AgentDetail.LicenseNumber, saved.AgentDetail.State, saved.AgentDetail.BrokerageFirm));
                Assert.Equal(30.26, saved.Address.Latitude.Value, 2);
            }
            finally
            {
                JobSteps.Reset();
            }
        }

        // J06: Logout on the start page asks first; Yes clears the session and shows the login link.
        [Fact]
        public void LogoutFromTheStartPageAsksThenShowsTheLoginLink()
        {
            try
            {
                AppFixture.SignUp(JobSteps.Email("out"));
                var start = JobSteps.Settle();
                var label = start.FindByName<Label>("btnLogin");
                Assert.Equal(LocalizationResources.logout, label.Text);
                JobSteps.Accept = false;
                JobSteps.Tap(label);
                Assert.Contains("Are you sure you want to logout?", JobSteps.Alerts());
                Assert.True(Settings.IsLoggedIn);
                JobSteps.Accept = true;
                JobSteps.Tap(label);
                Assert.False(Settings.IsLoggedIn);
                Assert.Equal(LocalizationResources.clickHereLogin, JobSteps.Settle().FindByName<Label>("btnLogin").Text);
                Assert.NotSame(start, AppFixture.Navigation.RootPage);
            }
            finally
            {
                JobSteps.Reset();
            }
        }

        // J08 with the trial gate (L03): no role → role page → Start trial; an expired unpaid trial is held until a payment is recorded.
        [Fact]
        public void RolePageOffersATrialAndAnExpiredUnpaidTrialIsHeldAtThePaymentGate()
        {
            try
            {
                var id = AppFixture.SignUp(JobSteps.Email("trial"));
                JobSteps.Settle();
                var role = JobSteps.Do(() => JobSteps.Start().ProfessionalsCommand.Execute(null));
                Assert.Contains(string.Format(LocalizationResources.notInRole, LocalizationResources.professional), JobSteps.Alerts());
                Assert.IsType<HowitWorksRolePage>(role);
                JobSteps.Click(role.FindByName<Button>("btnStartTrail"));
                JobSteps.Top<NewUserPage>();
                var profile = SQLClient<UserProfileRequest>.Instance.Get();
                profile.Roles.Add("VENDOR");
                profile.VendorDetail = new VendorDetail { TrialExpiryDate = DateTime.UtcNow.Date.AddDays(-1) };
                Assert.NotNull(AppFixture.Run(DependencyService.Get<IUserService>().SaveUserProfile(profile)));
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                JobSteps.Do(() => JobSteps.Start().ProfessionalsCommand.Execute(null));
                JobSteps.Top<VendorProfessionPage>();
                var invoices = JobSteps.Push(new VendorInvoicesPage());
                var create = ((VendorInvoiceViewModel)JobSteps.Find<Element>(invoices, e => e.BindingContext is VendorInvoiceViewModel).BindingContext).CreateNewInvoiceCommand;
                JobSteps.Do(() => create.Execute(null));
                Assert.Contains("Please complete the payment processing", JobSteps.Alerts());
                Assert.IsType<VendorInvoicesPage>(AppFixture.CurrentPage);
                Assert.Contains(Xamarin.Forms.Platform.Android.AndroidPlatformServices.OpenedUris, u => u.ToString().Contains("existinguser?userId=" + id + "&roleId=" + (int)Roles.VENDOR));
                app.Put("payments", $"{{\"UserId\":\"{id}\",\"TxnType\":\"VendorSignUp\"}}");
                JobSteps.Do(() => create.Execute(null));
                JobSteps.Top<CreateInvoicePage>();
            }
            finally
            {
                JobSteps.Reset();
            }
        }

        // J09: avatar → profile → the new name and phone are saved; an empty first name is refused.
        [Fact]
        public void ProfileEditSavesTheNewName()
        {
            try
            {
                var id = AppFixture.SignUp(JobSteps.Email("prof"));
                JobSteps.Settle();
                var page = (UserProfilePage)JobSteps.Do(() => JobSteps.Start().UserCommand.Execute(null));
                var form = ((UserProfileViewModel)page.BindingContext).editProfile;
                Assert.True(form._isInEditMode);
                form.FirstName = "Renamed";
                form.Phone = "512-555-0199";
                JobSteps.Do(() => form.NextCommand.Execute(null));
                Assert.Contains(LocalizationResources.saveSuccessMsg, JobSteps.Alerts());
                var saved = AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(id));
                Assert.Equal(("Renamed", "5125550199"), (saved.FirstName, saved.Contact.Phone));
                form.FirstName = "";
                JobSteps.Do(() => form.NextCommand.Execute(null));
                Assert.Contains(string.Format(LocalizationResources.validateField, LocalizationResources.firstname.ToLower()), JobSteps.Alerts());
            }
            finally
            {
                JobSteps.Reset();
            }
        }
    }
}
