using System;
using System.Linq;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using Xunit;
using Button = Xamarin.Forms.Button;
using Label = Xamarin.Forms.Label;
using ListView = Xamarin.Forms.ListView;
using PreRegistrationPage = RenneZo.Mobile.PreRegistrationPage;

namespace RenneZo.Tests
{
    // Issue 14: every job reached from the start page by taps (menu rows, role list, tabs, buttons).
    [Collection("App")]
    public class JoinTests : IDisposable
    {
        private readonly AppFixture app;

        public JoinTests(AppFixture app)
        {
            this.app = app;
            Steps.Begin();
        }

        public void Dispose() => Steps.End();

        /// <summary>Taps a row of the slide menu of the page on top (and then one of its sub-rows).</summary>
        internal static void Menu(string row, string subRow = null)
        {
            var page = (SlideOverKit.MenuContainerPage)AppFixture.CurrentPage;
            Steps.Do(page.ShowMenu);
            var menu = page.SlideMenu;
            Steps.Tap(Steps.Find<StackLayout>(menu, s => s.ClassId == row && s.GestureRecognizers.Count > 0));
            if (subRow != null)
            {
                Steps.Tap(Steps.Find<StackLayout>(menu, s => s.ClassId == subRow && s.GestureRecognizers.Count > 0));
            }
        }

        /// <summary>A new user who then logs in on the login page (the start page shows their menu).</summary>
        internal static void SignUpAndLogIn(string email, params string[] roles)
        {
            AppFixture.SignUp(email, roles);
            AppFixture.LogOut();
            Steps.LogIn(email);
        }

        internal static void Tab(System.Collections.Generic.IEnumerable<BottomTabModel> tabs, string title) => Steps.Run(tabs.Single(t => t.Title == title).TabCommand);

        /// <summary>A seller with a home: Manage my home → My home → Value.</summary>
        internal static HomeValueViewModel SellerValuePage()
        {
            Steps.SellerWithHome(Steps.Email("seller"), out _);
            Steps.Run(Steps.Start().HomeOwnerCommand);
            Tab(Steps.Vm<MyPropertyViewModel>(Steps.Top<MyPropertyPage>()).TabData, LocalizationResources.myhome);
            Tab(Steps.Vm<HomeDetailViewModel>(Steps.Top<HomeDetailPage>()).TabData, LocalizationResources.value);
            return Steps.Vm<HomeValueViewModel>(Steps.Top<HomeValuePage>());
        }

        /// <summary>A seller with a home: Value → Listing → a RenneZo agent → Next, the agents near the home.</summary>
        internal static EngageAgentPage AgentsNearTheHome()
        {
            Tab(SellerValuePage().TabData, LocalizationResources.listing);
            var page = Steps.Top<EngageAgentListingPage>();
            var choice = Steps.Vm<EngageAgentListingViewModel>();
            page.FindByName<ListView>("listAgent").SelectedItem = choice.AgentData[1];
            Steps.Run(choice.NextCommand);
            return Steps.Top<EngageAgentPage>();
        }

        // J29, item 1: the menu of a page past the start has its rows; Activity, then the checklist header, opens the seller checklist.
        [Fact]
        public void TheMenuOffTheStartOpensActivityAndItsChecklist()
        {
            Steps.SignUp(Steps.Email("seller"), "SELLER");
            Steps.Run(Steps.Start().HomeOwnerCommand);
            Steps.Top<MyPropertyPage>();
            Menu(LocalizationResources.activity);
            var log = Steps.Top<ActivitiesLogPage>();
            Steps.Tap((View)Steps.Find<Label>(log, l => l.AutomationId == "lblSellerChecklist").Parent);
            Steps.Top<SellerChecklistPage>();
        }

        // J51, J09, L07, item 3: the menu's pricing, settings and funding rows open their pages.
        [Fact]
        public void TheMenuOpensPricingSettingsAndFunding()
        {
            SignUpAndLogIn(Steps.Email("seller"), "SELLER");
            Menu(LocalizationResources.pricing);
            Steps.Top<PricingPage>();
            Menu(LocalizationResources.funding);
            Steps.Top<FundingPage>();
            Menu(LocalizationResources.settings);
            Steps.Top<RegistrationPage>();
        }

        // J37, J44, J49, item 2: Select role lists the agent, professional and KeeXpert roles, each opening its dashboard.
        [Fact]
        public void SelectRoleOpensTheAgentVendorAndKeeXpertDashboards()
        {
            SignUpAndLogIn(Steps.Email("pro"), "AGENT", "VENDOR", "MLM");
            foreach (var (role, dashboard) in new[] { (Roles.AGENT, typeof(AgentProfessionPage)), (Roles.VENDOR, typeof(VendorProfessionPage)), (Roles.MLM, typeof(UserDashboardPage)) })
            {
                Menu(LocalizationResources.selectRole, role.ToString());
                Assert.IsType(dashboard, Steps.Settle());
                Steps.Do(() => AppFixture.Run(AppFixture.Navigation.PopToRootAsync()));
            }
        }

        // J04, item 2: a seller choosing the agent role is told so and offered the role's introduction.
        [Fact]
        public void SelectRoleOffersTheIntroductionToAUserWithoutTheRole()
        {
            SignUpAndLogIn(Steps.Email("seller"), "SELLER");
            Menu(LocalizationResources.selectRole, Roles.AGENT.ToString());
            Assert.Contains("You are not AGENT", Steps.Alerts());
            Steps.Top<HowitWorksRolePage>();
        }

        // L05: a vendor whose trial is over and who has not paid gets the free-trial page on choosing the role in the menu; Pay now opens the join page, Back logs out.
        [Fact]
        public void AnExpiredUnpaidTrialShowsTheFreeTrialPage()
        {
            var email = Steps.Email("vendor");
            var id = Steps.Vendor(email, "Storage", DateTime.UtcNow.Date.AddDays(-3));
            Steps.LogIn(email);
            Menu(LocalizationResources.selectRole, Roles.VENDOR.ToString());
            Steps.Top<FreeTrialAlertPage>();
            Steps.Run(Steps.Vm<FreeTrialAlertViewModel>().PayNowCommand);
            Assert.Contains($"ExistingUser?userId={id}&roleId={(int)Roles.VENDOR}", Xamarin.Forms.Platform.Android.AndroidPlatformServices.OpenedUris.Last().ToString());
            Steps.Run(Steps.Vm<FreeTrialAlertViewModel>().BackCommand);
            Steps.Top<PreRegistrationPage>();
            Assert.False(Settings.IsLoggedIn);
        }

        // J33, J35, item 4: the seller's value page shows the SELLER tabs; Home services leads to invoices and the home inspection.
        [Fact]
        public void TheSellersHomeServicesTabOpensInvoicesAndInspection()
        {
            var value = SellerValuePage();
            Assert.Equal(new[] { LocalizationResources.details, LocalizationResources.value, LocalizationResources.homeServices, LocalizationResources.listing, LocalizationResources.manageoffers }, value.TabData.Select(t => t.Title));
            Tab(value.TabData, LocalizationResources.homeServices);
            Tab(Steps.Vm<HomeServiceRequestViewModel>(Steps.Top<HomeServiceRequestPage>()).TabData, LocalizationResources.viewInvoices);
            Tab(Steps.Vm<InvoiceViewModel>(Steps.Top<InvoicesPage>()).TabData, LocalizationResources.homeInspection);
            Steps.Top<HomeInspectionPage>();
        }

        // J24, J25, J26, J54, item 5: Listing asks own or RenneZo agent; the agents page leads to the property calendar and open house.
        [Fact]
        public void TheSellersListingTabLeadsToAgentsCalendarAndOpenHouse()
        {
            var agents = Steps.Vm<EngageAgentViewModel>(AgentsNearTheHome());
            Tab(agents.TabData, LocalizationResources.propertyCalendar);
            Tab(Steps.Vm<PropertyCalendarViewModel>(Steps.Top<PropertyCalendarPage>()).TabData, LocalizationResources.openHouse);
            Steps.Top<OpenHouseEventPage>();
        }

        // Post listing, item 4: the SELLER Details tab shows the Sell tabs, whose Listing posts the home, with the open house beside it.
        [Fact]
        public void TheSellersDetailsTabLeadsToPostingTheListing()
        {
            Tab(SellerValuePage().TabData, LocalizationResources.details);
            Tab(Steps.Vm<MyPropertyViewModel>(Steps.Top<MyPropertyPage>()).TabData, LocalizationResources.listing);
            Assert.Contains(LocalizationResources.openHouse, Steps.Vm<PostListingSocialViewModel>(Steps.Top<PostListingSocialPage>()).TabData.Select(t => t.Title));
        }

        // J27, item 4: the seller's Manage offers tab opens the offers received.
        [Fact]
        public void TheSellersManageOffersTabOpensTheOffers()
        {
            Tab(SellerValuePage().TabData, LocalizationResources.manageoffers);
            Steps.Top<OfferPage>();
        }

        // J25, item 5: the value page's third carousel page is the agents' verification list.
        [Fact]
        public void TheValuePageShowsTheVerificationPage()
        {
            var value = SellerValuePage();
            var carousel = AppFixture.CurrentPage.FindByName<View>("carousel");
            Steps.Do(() => carousel.SetValue((BindableProperty)carousel.GetType().GetField("PositionProperty").GetValue(null), 2));
            Steps.Find<VerificationCarouselViewCell>(carousel);
            Assert.True(AppFixture.CurrentPage.FindByName<View>("searchBar").IsVisible);
            Assert.NotNull(value.VerificationTab.VerificationList);
        }

        // J23, item 5: My home's Photos / Video tab asks hire a photographer or upload.
        [Fact]
        public void ThePhotosVideoTabOffersToHireAPhotographer()
        {
            Steps.SellerWithHome(Steps.Email("seller"), out _);
            Steps.Run(Steps.Start().HomeOwnerCommand);
            Tab(Steps.Vm<MyPropertyViewModel>(Steps.Top<MyPropertyPage>()).TabData, LocalizationResources.myhome);
            Tab(Steps.Vm<HomeDetailViewModel>(Steps.Top<HomeDetailPage>()).TabData, LocalizationResources.photoVideo);
            Assert.Equal(LocalizationResources.hirePhotographer, Steps.Vm<PhotosVideoViewModel>(Steps.Top<PhotosVideoPage>()).PhotosVideoData[0].Item.ContentLabel);
        }

        // L07, item 5: the home header on Manage my home opens the package options.
        [Fact]
        public void TheHomeHeaderOpensThePackageOptions()
        {
            Steps.SignUp(Steps.Email("seller"), "SELLER");
            Steps.Run(Steps.Start().HomeOwnerCommand);
            Steps.Tap((View)Steps.Find<Label>(Steps.Top<MyPropertyPage>(), l => l.AutomationId == "lblHomeSubTitle").Parent);
            Steps.Top<PackageOptionsPage>();
        }

        // J15, J16, item 6: the listing page's Request showing and Make offer buttons open the calendar and the offer services.
        [Fact]
        public void TheListingPageRequestsAShowingAndMakesAnOffer()
        {
            var home = JobSteps.Listing(app, "Quillmere", "78759");
            Steps.SignUp(Steps.Email("buyer"), "BUYER");
            Steps.Run(Steps.Start().BuyerCommand);
            var map = Steps.Vm<ForSaleViewModel>(Steps.Top<ForSaleMapPage>());
            map.SearchText = "quillmere";
            Steps.Wait(() => map.AzureListings.FirstOrDefault(l => l.PropertyId == home.PropertyId));
            Steps.Run(map.SearchCommand);
            Steps.Wait(() => map.HomeListItems.FirstOrDefault(h => h.PropertyId == home.PropertyId));
            Steps.Run(map.ListCommand);
            var list = Steps.Top<ForSaleListPage>().FindByName<ListView>("listHome");
            Steps.Do(() => list.NotifyRowTapped(list.ItemsSource.Cast<ForSaleListItem>().ToList().FindIndex(h => h.PropertyId == home.PropertyId)));
            var listing = Steps.Top<ForSaleViewListingPage>();
            Steps.Click(Steps.Find<Button>(listing, b => b.AutomationId == "btnRequestShowing"));
            Steps.Top<PropertyCalendarPage>();
            AppFixture.Run(AppFixture.Navigation.PopAsync());
            Steps.Click(Steps.Find<Button>(Steps.Top<ForSaleViewListingPage>(), b => b.AutomationId == "btnMakeOffer"));
            Steps.Top<OfferServicesPage>();
        }

        // J17, J18, item 6: the buyer's tabs open their offers, and from there engaging a buyer's agent.
        [Fact]
        public void TheBuyerSeesTheirOffersAndEngagesAnAgent()
        {
            var home = JobSteps.Listing(app, "Quillbrook", "78758");
            Steps.SignUp(Steps.Email("buyer"), "BUYER");
            AppFixture.Run(DependencyService.Get<IOffersService>().SaveOffer(new OfferDetailsRequest { ListingId = home.ListingId, PropertyId = home.PropertyId,
                BuyerId = Settings.LoggedInUserId, SellerId = home.OwnerId, OfferBy = "Buyer", OfferType = "OriginalOffer", OfferPrice = 431000, OfferDateTime = DateTime.UtcNow }));
            Steps.Run(Steps.Start().BuyerCommand);
            Tab(Steps.Vm<ForSaleViewModel>(Steps.Top<ForSaleMapPage>()).TabData, LocalizationResources.manageoffers);
            var offers = Steps.Vm<BuyerOfferViewModel>(Steps.Top<BuyerOfferPage>());
            Assert.Contains("431,000", Steps.Wait(() => offers.BuyerOfferDataList.SingleOrDefault()).PurchasePrice);
            Tab(offers.TabData, LocalizationResources.agent);
            Steps.Top<EngageAgentPage>();
            Assert.Contains(LocalizationResources.manageoffers, Steps.Vm<EngageAgentViewModel>().TabData.Select(t => t.Title));
        }

        // J28, item 7: the offer document page (a letter link of an offer) prints the document and opens the e-signature.
        [Fact]
        public void TheOfferDocumentIsPrintedAndSigned()
        {
            Steps.SignUp(Steps.Email("buyer"), "BUYER");
            var letter = AppFixture.Run(DependencyService.Get<IOffersService>().UploadOfferPreApproval(new PartialOfferInputParams { BuyerId = Settings.LoggedInUserId, OfferBy = "Buyer",
                File = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4 letter"), FileExtension = ".pdf", UploadingFileType = "PreApprovedUrl" })).PreApprovedUrl;
            var page = Steps.Push(new BuyerOfferDetailPage(letter));
            var jobs = Android.Print.PrintManager.Jobs.Count;
            Steps.Click(Steps.Find<Button>(page, b => b.AutomationId == "btnPrint"));
            Steps.Wait(() => Android.Print.PrintManager.Jobs.Count > jobs ? "printed" : null);
            Steps.Click(Steps.Find<Button>(page, b => b.AutomationId == "btnSign" && b.IsVisible));
            Steps.Top<ESignaturePage>();
        }

        /// <summary>An agent logged in as AGENT, with a seller client who assigned them; "client" is the seller's id.</summary>
        internal static void AgentWithClient(out string client)
        {
            var agentEmail = Steps.Email("agent");
            var agentId = Steps.SignUp(agentEmail, "AGENT");
            Steps.Reset();
            client = Steps.SellerWithHome(Steps.Email("seller"), out _);
            Steps.Engage(agentId, true);
            Steps.Reset();
            Steps.LogIn(agentEmail);
            Steps.Role(Roles.AGENT);
            Steps.Push(new AgentClientsPage());
            var id = client;
            Steps.Wait(() => Steps.Vm<AgentClientsViewModel>().ClientsList.FirstOrDefault(c => c.Id == id));
        }

        // J39, item 8: "Buyer" on a client opens the map with the agent-for-buyer tabs, whose Manage offers opens the buyer's offers.
        [Fact]
        public void TheAgentActsForABuyerClient()
        {
            AgentWithClient(out var client);
            Steps.Click(Steps.Find<Button>(AppFixture.CurrentPage, b => b.ClassId == client && b.Text == LocalizationResources.buyer));
            Tab(Steps.Vm<ForSaleViewModel>(Steps.Top<ForSaleMapPage>()).TabData, LocalizationResources.manageoffers);
            Steps.Top<BuyerOfferPage>();
        }

        // J41, item 8: acting for a seller, Pre-listing opens the e-flyer with the pre-listing tabs, whose Signage opens the sign order.
        [Fact]
        public void ThePreListingEFlyerShowsSignageAndLockBox()
        {
            AgentWithClient(out var client);
            Steps.Click(Steps.Find<Button>(AppFixture.CurrentPage, b => b.ClassId == client && b.Text == LocalizationResources.seller));
            Tab(Steps.Vm<SellerDetailsViewModel>(Steps.Top<SellerDetailsPage>()).TabData, LocalizationResources.prelisting);
            var eflyer = Steps.Wait(() => AppFixture.CurrentPage as EFlyerPage ?? (Page)(AppFixture.CurrentPage as EFlyerCartPage));
            var tabs = Steps.All(eflyer).OfType<BottomTabView>().Single().TabData;
            Assert.Contains(LocalizationResources.lockBox, tabs.Select(t => t.Title));
            Tab(tabs, LocalizationResources.signage);
            Steps.Top<SignagePage>();
        }
    }
}
