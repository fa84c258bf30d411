/*
 * These tests drive whole user flows through the mobile pages against the shared AppFixture. Each
 * test seeds data, either as JSON through app.Put or through the app's own services via
 * DependencyService. It then signs up and picks a role through Steps, and pushes or navigates to
 * pages. It runs commands and taps, and asserts on view-model state, alert texts, or records read
 * back with Steps.Stored. FaultTests wraps each test in Steps.Begin and Steps.End inside
 * try/finally. JobFaultTests does the same through its constructor and Dispose, which xUnit runs
 * around every test because it builds a new instance per test. Both classes join the "App"
 * collection, so they share one fixture and don't run in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;
using Button = Xamarin.Forms.Button;
using Entry = Xamarin.Forms.Entry;
using Label = Xamarin.Forms.Label;

namespace RenneZo.Tests
{
    // Issue 15's job faults in the shared code, each run through the pages as the program joins them.
    [Collection("App")]
    public class FaultTests
    {
        /// <summary>
        /// This is the collection fixture xUnit injects. The tests use it to seed records with Put,
        /// to read them back through Steps.Stored, and to reach the running Android activity.
        /// </summary>
        private readonly AppFixture app;

        public FaultTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Builds a listing as JSON text with fresh PropertyId and ListingId GUIDs, so every call
        /// makes a distinct home. The doubled braces are literal braces in the interpolated string.
        /// The latitude lets callers place homes near each other, as 40.1 and 40.101 do below.
        /// </summary>
        private static string Home(string street, double lat, string status, string external = "") =>
            $"{{\"PropertyId\":\"{Guid.NewGuid()}\",\"ListingId\":\"{Guid.NewGuid()}\",\"ExternalPropertyId\":\"{external}\",\"PropertyListingStatus\":\"{status}\","
            + $"\"Address\":{JobSteps.Address(street, "AUSTIN", "TX", "78750", lat, -97.8)},\"House\":{{\"Price\":410000}}}}";

        /// <summary>
        /// Seeds one sold record for the external id with SoldPrice 300000. The pages are expected
        /// to show that value formatted as "300,000".
        /// </summary>
        private void History(string external) =>
            app.Put("propertyHistory", $"{{\"ExternalPropertyId\":\"{external}\",\"SoldPrice\":300000,\"SoldDate\":\"2019-05-01T00:00:00Z\"}}");

        // J13: the listing page loads its property history and the active listings nearby, which the map button shows.
        [Fact]
        public void ListingShowsItsHistoryAndTheActiveListingsNearby()
        {
            Steps.Begin();
            try
            {
                // The "N" format gives 32 hex digits without hyphens. This makes the external id
                // unique per run, so the history seeded for it can't be confused with earlier
                // runs.
                var external = "EXT-" + Guid.NewGuid().ToString("N");
                // The text is parsed into a JObject so its generated ids can be read back with S
                // when building the list item below.
                var home = Newtonsoft.Json.Linq.JObject.Parse(Home("1 History Hill", 40.1, "ACTIVE", external));
                app.Put("properties", home.ToString());
                // A second active home a short way north of the first. Together the two account
                // for the expected nearby count of "2" and the two map pins.
                app.Put("properties", Home("2 History Hill", 40.101, "ACTIVE"));
                History(external);
                Steps.SignUp(Steps.Email("buyer"), "BUYER");
                Steps.Role(Roles.BUYER);
                Steps.Push(new ForSaleViewListingPage(new ForSaleListItem { Id = home.S("PropertyId"), PropertyId = home.S("PropertyId"), ListingId = home.S("ListingId") }));
                var listing = Steps.Vm<ForSaleListingViewModel>();
                // Each Wait lambda here yields null while its condition is unmet. This one yields
                // the first history item once it is loaded.
                Assert.Contains("300,000", Steps.Wait(() => listing.PropertyHistoryItems.FirstOrDefault()).Money);
                Steps.Wait(() => listing.ActiveListingNumber == "2" ? listing : null);
                Steps.Run(listing.ActiveListingCommand);
                var nearby = Steps.Top<HomeValueActiveListingPage>();
                // The map button shows the nearby listings' pins.
                Steps.Click(Steps.Find<Button>(nearby, b => (b.Image as FileImageSource)?.File == "ic_map.png"));
                // Two pins are expected, one for each active home seeded above.
                Assert.Equal(2, nearby.FindByName<CustomMap>("customMap").Pins.Count);
            }
            finally
            {
                Steps.End();
            }
        }

        // J21: the value tab shows the home's sale history and saves the desired sale price typed into it.
        [Fact]
        public void HomeValueShowsTheHistoryAndSavesTheDesiredPrice()
        {
            Steps.Begin();
            try
            {
                var external = "EXT-" + Guid.NewGuid().ToString("N");
                History(external);
                var id = Steps.SignUp(Steps.Email("seller"), "SELLER");
                // The seller's property is saved through the service directly with the same
                // external id as the seeded history. That way the value tab can match the sale to
                // this home.
                var saved = AppFixture.Run(DependencyService.Get<IPropertyService>().SaveProperty(new PropertyListingDetail { OwnerId = id, ExternalPropertyId = external,
                    Address = new Address { StreetAddress = "3 Value Row", City = "AUSTIN", StateProvince = "TX", ZipCode5 = "78751" } }));
                // LoadHome takes the seller id and the saved property id before the role is set
                // and the page is pushed.
                Steps.LoadHome(id, saved.PropertyId);
                Steps.Role(Roles.SELLER);
                var page = Steps.Push(new HomeValuePage());
                var value = ((HomeValueViewModel)page.BindingContext).ValueTab;
                Assert.Contains("300,000", Steps.Wait(() => value.PropertyHistoryItems?.FirstOrDefault()).Money);
                // The price is typed with a dollar sign and a comma. The assertions below expect
                // both the view model and the stored record to hold the bare digits "455000".
                Steps.Find<Entry>(page, e => e.AutomationId == "edtDesiredSalePrice").Text = "$455,000";
                Steps.Click(Steps.Find<Button>(page, b => b.AutomationId == "btnSaveDesiredSalePrice"));
                Steps.Wait(() => value.DesiredSalePrice == "455000" ? value : null);
                // Stored picks the record in the "homeValuePrices" set whose propertyId matches
                // and reads its price field.
                Assert.Equal("455000", Steps.Stored(app, "homeValuePrices", p => p.S("propertyId") == saved.PropertyId).S("price"));
            }
            finally
            {
                Steps.End();
            }
        }

        // J22: "Upload Selected Media" works for the seller: with nothing selected it says so.
        [Fact]
        public void SellerUploadAsksToSelectMedia()
        {
            Steps.Begin();
            try
            {
                // SellerWithHome's out value, the property id, isn't needed here, so it is
                // discarded.
                Steps.SellerWithHome(Steps.Email("seller"), out _);
                Steps.Role(Roles.SELLER);
                var tabs = ((UploadPhotosVideosViewModel)Steps.Push(new PhotosVideoSelectionPage(ParentTab.MyHome)).BindingContext).PhotosVideoCarouselData;
                // Nothing in the first carousel tab has been selected, so the upload command is
                // expected only to raise the select-media alert.
                Steps.Run(tabs[0].AllTabViewModel.UploadSelectedCommand);
                Assert.Contains("Please, select atleast one photo (or) video", Steps.Alerts());
            }
            finally
            {
                Steps.End();
            }
        }

        // J27: an offer with no first loan and nothing due at closing is countered; an erased amount counts as 0.
        [Fact]
        public void ACounterOfferWithZeroAmountsIsSent()
        {
            Steps.Begin();
            try
            {
                var sellerId = Steps.SellerWithHome(Steps.Email("seller"), out var propertyId);
                Steps.Role(Roles.SELLER);
                // Price and down payment are both 400000 with Cash financing, so there is no first
                // loan. The test expects this offer to show "$0" due at closing.
                var offerId = AppFixture.Run(DependencyService.Get<IOffersService>().SaveOffer(new OfferDetailsRequest { ListingId = Configuration.ListingId, PropertyId = propertyId,
                    BuyerId = Guid.NewGuid().ToString(), SellerId = sellerId, OfferBy = "Buyer", OfferType = "OriginalOffer", OfferPrice = 400000, EscrowPeriodDays = 21,
                    InitialDepositToEscrow = "$5000", DownPayment = 400000, Financing = "Cash", OfferDateTime = DateTime.UtcNow }));
                var grid = Steps.Find<SfDataGrid>(Steps.Push(new OfferPage()));
                // Skips the first child of the grid's content. It then takes the row StackLayout
                // whose OfferDetailsModel has this offer's id, and yields null until that row
                // appears.
                var row = Steps.Wait(() => (grid.Content as StackLayout)?.Children.Skip(1).Cast<StackLayout>().FirstOrDefault(r => ((OfferDetailsModel)r.BindingContext).Id == offerId));
                // Tapping the row's first child opens the offer overview whose view model is read
                // next.
                Steps.Tap(row.Children[0]);
                var overview = Steps.Vm<OfferOverViewViewModel>();
                // Waiting for PurchasePrice to be set ensures the overview has loaded before its
                // amounts are checked.
                Steps.Wait(() => overview.PurchasePrice);
                Assert.Equal("$0", overview.BalanceDueAtClosing);
                Steps.Run(overview.CounterOfferCommand);
                // The loan amount is erased down to its currency sign. The stored counter offer is
                // expected to carry FirstLoanAmount "0".
                overview.FirstLoanAmount = "$";
                Steps.Run(overview.SendCounterOfferCommand);
                Assert.Contains(LocalizationResources.offerSaveMsg, Steps.Alerts());
                // The counter offer is found by OriginalOfferId pointing back to the seeded offer
                // and by its CounterOffer type.
                Assert.Equal("0", Steps.Stored(app, "offers", o => o.S("OriginalOfferId") == offerId && o.S("OfferType") == "CounterOffer").S("FirstLoanAmount"));
            }
            finally
            {
                Steps.End();
            }
        }

        // J54: "add" in the month view opens the open house form from a quarter hour to a later end, which goes on to the recipients.
        [Fact]
        public void AddedOpenHouseStartsBeforeItEnds()
        {
            Steps.Begin();
            try
            {
                // OpenHouseForm opens the add form for tomorrow and returns its view model.
                var vm = Steps.OpenHouseForm(DateTime.Today.AddDays(1));
                Assert.True(vm.ToTime > vm.FromTime);
                (vm.Subject, vm.AdditionalMessage) = ("Open house", "Come by");
                // Subject and message are filled first. The recipients page is then expected on
                // top after SelectRecipients.
                Steps.Run(vm.SelectRecipients);
                Steps.Top<OpenHouseRecipientsPage>();
            }
            finally
            {
                Steps.End();
            }
        }

        // J28: signed from an offer's document (the role was picked before the home was added), the contract is stored for the
        // property and Sign hides.
        [Fact]
        public void ContractSignedFromAnOfferHidesSign()
        {
            Steps.Begin();
            try
            {
                var id = Steps.SignUp(Steps.Email("seller"), "SELLER");
                Steps.Role(Roles.SELLER);
                // The property gets only a street address and no listing id. The stored contract
                // is still expected to carry Configuration.ListingId.
                var propertyId = AppFixture.Run(DependencyService.Get<IPropertyService>().SaveProperty(new PropertyListingDetail { OwnerId = id, Address = new Address { StreetAddress = "5 Sign St" } })).PropertyId;
                Steps.LoadHome(id, propertyId);
                // The detail page is built with null, as when it is opened from an offer's
                // document rather than a specific offer.
                var document = Steps.Vm<BuyerOfferDetailViewModel>(Steps.Push(new BuyerOfferDetailPage(null)));
                Steps.Run(document.SignCommand);
                Steps.Run(Steps.Vm<ESignatureViewModel>().SubmitCommand);
                Assert.Equal(Configuration.ListingId, Steps.Stored(app, "esign", e => e.S("PropertyId") == propertyId).S("ListingId"));
                // A fresh page instance reloads the signing state. Its lambda yields null while
                // Sign is still visible, so the wait ends only once Sign hides.
                var again = Steps.Vm<BuyerOfferDetailViewModel>(Steps.Push(new BuyerOfferDetailPage(null)));
                Steps.Wait(() => again.IsSignInVisible ? null : again);
            }
            finally
            {
                Steps.End();
            }
        }

        // J52: swiping a conversation and tapping Delete removes it.
        [Fact]
        public void SwipeDeleteRemovesAConversation()
        {
            Steps.Begin();
            try
            {
                var other = Steps.SignUp(Steps.Email("carl"), "SELLER");
                // Reset comes between the two sign-ups. The second user, me, is the one the
                // message is saved from and the conversation page is opened for.
                Steps.Reset();
                var me = Steps.SignUp(Steps.Email("me"), "SELLER");
                // One message from me to other is enough to produce a conversation row keyed by
                // other's id.
                AppFixture.Run(DependencyService.Get<ICommunicationService>().SaveUserMessages(new List<UserMessage> { new UserMessage { FromUserId = me, ToUserId = other, Message = "hi", MessageDateTime = DateTime.UtcNow } }));
                var page = Steps.Push(new CommunicationPage());
                var vm = Steps.Vm<CommunicationViewModel>();
                var row = Steps.Wait(() => vm.MessageSource.FirstOrDefault(m => m.CommunicateWithId == other));
                // Every row carries its own btnDelete, so the button is matched to this row
                // through its BindingContext.
                Steps.Click(Steps.Find<Button>(page, b => b.AutomationId == "btnDelete" && b.BindingContext == row));
                // Checked immediately after the click, with no Wait, so the removal must already
                // show in MessageSource.
                Assert.DoesNotContain(vm.MessageSource, m => m.CommunicateWithId == other);
            }
            finally
            {
                Steps.End();
            }
        }

        // J10: a PropertyDetail link to a listing without photos opens the listing.
        [Fact]
        public void APropertyLinkToAListingWithoutPhotosOpensIt()
        {
            Steps.Begin();
            try
            {
                var home = Newtonsoft.Json.Linq.JObject.Parse(Home("4 Bare Street", 40.2, "ACTIVE"));
                app.Put("properties", home.ToString());
                Steps.SignUp(Steps.Email("buyer"), "BUYER");
                // The link names the PropertyDetail target, with the listing id as param1 and the
                // property id as param2. The seeded home has no photos.
                var link = $"https://public.meltavan.example/?name=PropertyDetail&param1={home.S("ListingId")}&param2={home.S("PropertyId")}";
                // Android Instrumentation hands the VIEW intent to the running activity as a new
                // intent, the way an opened link arrives.
                Steps.Do(() => new Android.App.Instrumentation().CallActivityOnNewIntent(app.Activity, new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(link))));
                // Yields null until the top page is the listing page with its
                // ForSaleListingViewModel bound.
                Steps.Wait(() => Steps.Top<ForSaleViewListingPage>().BindingContext as ForSaleListingViewModel);
                Assert.Equal(home.S("PropertyId"), Steps.Vm<ForSaleListingViewModel>().PropertyId);
            }
            finally
            {
                Steps.End();
            }
        }

        // J05: a new password under 6 characters is refused with a message that names 6.
        [Fact]
        public void AShortNewPasswordIsRefusedWithTheLengthChecked()
        {
            Steps.Begin();
            try
            {
                var vm = Steps.Vm<ForgotPasswordViewModel>(Steps.Push(new ForgotPasswordPage()));
                // The form is put straight into its password stage instead of going through the
                // code request.
                vm.IsPassword = true;
                (vm.VerificationCode, vm.NewPassword, vm.ConfirmPassword) = ("123456", "Ab#1", "Ab#1");
                Steps.Run(vm.ResetPasswordCommand);
                Assert.Contains("at least 6 characters", Steps.Alerts());
            }
            finally
            {
                Steps.End();
            }
        }

        // J51: the payout rows show their names and endings; each opens its own record or form.
        [Fact]
        public void FundingRowsShowAndOpenTheirOwnRecord()
        {
            Steps.Begin();
            try
            {
                var id = Steps.SignUp(Steps.Email("vendor"), "VENDOR");
                Steps.Role(Roles.VENDOR);
                // Only the last four digits of the account number are expected on screen, as the
                // label "xxxx4321".
                AppFixture.Run(DependencyService.Get<IDirectSales>().SaveACHDetails(new Payment_DTO { UserId = id, BankAccountDetails_DTO = new BankAccountDetails_DTO { BankAccountNumber = "000987654321" } }));
                var page = Steps.Push(new FundingPage());
                Steps.Find<Label>(page, l => l.Text == "xxxx4321");
                var list = page.FindByName<ListView>("listView");
                // Row 1 is expected to open the card list, and row 0 the update page with its
                // credit card view visible.
                Steps.Do(() => list.NotifyRowTapped(1));
                Steps.Top<PaymentCreditCardListPage>();
                // Popping back returns to FundingPage, so the second row tap starts from the same
                // list.
                AppFixture.Run(AppFixture.Navigation.PopAsync());
                Steps.Do(() => list.NotifyRowTapped(0));
                Assert.True(Steps.Vm<UpdatePaymentViewModel>(Steps.Top<UpdatePaymentPage>()).IsVisibleCreditCardView);
            }
            finally
            {
                Steps.End();
            }
        }
    }

    // Issue 20's job faults in the shared code, each run from the start as the program joins it.
    [Collection("App")]
    public class JobFaultTests : IDisposable
    {
        private readonly AppFixture app;

        public JobFaultTests(AppFixture app)
        {
            this.app = app;
            Steps.Begin();
        }

        public void Dispose() => Steps.End();

        // J57: Contact on an invoice opened from the seller's quotes page mails the vendor.
        [Fact]
        public void ContactOnASellersInvoiceMailsTheVendor()
        {
            var vendorEmail = Steps.Email("vendor");
            // The vendor is created with the email the outbox record is later matched against.
            var vendorId = Steps.Vendor(vendorEmail, "Storage");
            var sellerId = Steps.SellerWithHome(Steps.Email("seller"), out var propertyId);
            var service = Guid.NewGuid().ToString();
            // The invoice is tied to a fresh service GUID. The quotes page is opened for that same
            // service, listing and property, so its grid shows this invoice.
            Assert.NotEmpty(AppFixture.Run(DependencyService.Get<IVendorInvoiceService>().CreateVendorInvoice(new VendorInvoiceRequest { PropertyId = propertyId, ListingId = Configuration.ListingId,
                PartitionKey = propertyId, ClientId = sellerId, VendorId = vendorId, HomeServiceId = service, ServiceTitle = "Garage", TotalAmount = 250, SubmittedDate = DateTime.UtcNow })));
            var grid = Steps.Find<SfDataGrid>(Steps.Push(new QuotesPage(LocalizationResources.invoices, service, Configuration.ListingId, propertyId)));
            // Taps the first child of the first row after the grid's leading child.
            Steps.Tap(Steps.Wait(() => (grid.Content as StackLayout)?.Children.Skip(1).Cast<StackLayout>().FirstOrDefault()).Children[0]);
            Steps.Run(Steps.Vm<SellerInvoiceViewModel>(Steps.Top<SellerInvoicePage>()).ContactCommand);
            // Pages[1] of the contact view model is the page holding the email form used here.
            var mail = Steps.Vm<ContactUsViewModel>(Steps.Top<ContactUsPage>()).Pages[1].Email;
            (mail.YourName, mail.Message) = ("Garage", "When can you start?");
            Steps.Run(mail.SendMailCommand);
            // The sent mail is looked up in the outbox by the vendor's address, and its body must
            // be the typed message.
            Assert.Equal("When can you start?", Steps.Stored(app, "outbox", m => m.S("To") == vendorEmail).S("Body"));
        }

        // J23: Continue after hiring a photographer returns to the Photos/Video page.
        [Fact]
        public void HiringAPhotographerContinuesBackToPhotosVideo()
        {
            Steps.SellerWithHome(Steps.Email("seller"), out _);
            // The flow starts from the app's start page and goes in through the home owner entry,
            // not by pushing pages directly.
            Steps.Run(Steps.Start().HomeOwnerCommand);
            JoinTests.Tab(Steps.Vm<MyPropertyViewModel>(Steps.Top<MyPropertyPage>()).TabData, LocalizationResources.myhome);
            JoinTests.Tab(Steps.Vm<HomeDetailViewModel>(Steps.Top<HomeDetailPage>()).TabData, LocalizationResources.photoVideo);
            Steps.Run(Steps.Vm<PhotosVideoViewModel>(Steps.Top<PhotosVideoPage>()).NextCommand);
            Steps.Run(Steps.Vm<ConfirmationViewModel>(Steps.Top<ConfirmationPage>()).ContinueCommand);
            // Settle gives the page on top once navigation has finished. The test expects that to
            // be the Photos/Video page again.
            Assert.IsType<PhotosVideoPage>(Steps.Settle());
        }

        // J39: acting for a buyer client, the map and favourites keep the agent's tabs, and a client's Closing tab keeps the AGENT role.
        [Fact]
        public void TheAgentActingForAClientKeepsTheAgentRole()
        {
            JoinTests.AgentWithClient(out var client);
            // The client's Buyer button is found by its ClassId holding the client id and its
            // localized buyer text.
            Steps.Click(Steps.Find<Button>(AppFixture.CurrentPage, b => b.ClassId == client && b.Text == LocalizationResources.buyer));
            JoinTests.Tab(Steps.Vm<ForSaleViewModel>(Steps.Top<ForSaleMapPage>()).TabData, LocalizationResources.favourite);
            JoinTests.Tab(Steps.Vm<FavouriteViewModel>(Steps.Top<FavouritePage>()).TabData, LocalizationResources.manageoffers);
            var offers = Steps.Vm<BuyerOfferViewModel>(Steps.Top<BuyerOfferPage>()).TabData;
            // The Closing tab must be among the offer tabs before it is opened.
            Assert.Contains(LocalizationResources.closing, offers.Select(t => t.Title));
            JoinTests.Tab(offers, LocalizationResources.closing);
            Steps.Top<HomeServiceRequestPage>();
            Steps.Do(() => AppFixture.Run(AppFixture.Navigation.PopAsync()));
            // After leaving the client's Closing tab, the selected role is still expected to be
            // AGENT.
            Assert.Equal(Roles.AGENT, Settings.SelectedRole);
        }

        // J43: Next on the posted listing with "Post to RenneZo" cleared un-posts it.
        [Fact]
        public void ClearingPostToRenneZoUnpostsThePostedListing()
        {
            var value = JoinTests.SellerValuePage();
            var propertyId = Configuration.PropertyId;
            // The listing is posted as active first, so the page starts from a posted state that
            // clearing the box must undo.
            Assert.NotEmpty(AppFixture.Run(DependencyService.Get<IPropertyPosting>().PostProperty(new PropertyPostingRequest { PostingType = Configuration.POSTINGTYPE_RENNEZO,
                PropertyId = propertyId, ListingId = Configuration.ListingId, PartitionKey = propertyId, IsActive = true })));
            JoinTests.Tab(value.TabData, LocalizationResources.details);
            JoinTests.Tab(Steps.Vm<MyPropertyViewModel>(Steps.Top<MyPropertyPage>()).TabData, LocalizationResources.listing);
            // Clicking the Post to RenneZo button clears it, since the listing is already posted.
            Steps.Click(Steps.Find<Button>(Steps.Top<PostListingSocialPage>(), b => b.AutomationId == "btnPostRenneZo"));
            Steps.Run(Steps.Vm<PostListingSocialViewModel>().NextCommand);
            Assert.Equal(LocalizationResources.unpostedPropertyMsg, Steps.Confirmation());
            // The posting's IsActive is read as text, so the boolean false reads back as "False".
            Assert.Equal("False", Steps.Stored(app, "postings", p => p.S("PropertyId") == propertyId).S("IsActive"));
        }

        // J13: Contact Agent on a listing asks first, then mails the listing's agent.
        [Fact]
        public void ContactAgentMailsTheListingsAgent()
        {
            var agentEmail = Steps.Email("agent");
            var agentId = Steps.SignUp(agentEmail, "AGENT");
            Steps.Reset();
            // The home names the agent through AgentId and has no listing id or price.
            var home = new Newtonsoft.Json.Linq.JObject { ["PropertyId"] = Guid.NewGuid().ToString(), ["AgentId"] = agentId, ["PropertyListingStatus"] = "ACTIVE",
                ["Address"] = Newtonsoft.Json.Linq.JObject.Parse(JobSteps.Address("6 Agent Way", "AUSTIN", "TX", "78750", 40.3, -97.8)) };
            app.Put("properties", home.ToString());
            Steps.SignUp(Steps.Email("buyer"), "BUYER");
            Steps.Role(Roles.BUYER);
            var page = Steps.Push(new ForSaleViewListingPage(new ForSaleListItem { Id = home.S("PropertyId"), PropertyId = home.S("PropertyId") }));
            // Contact Agent is tapped only once the view model reports the agent's email.
            Steps.Wait(() => Steps.Vm<ForSaleListingViewModel>().IsAgentEmail ? "shown" : null);
            Steps.Tap(Steps.Find<Label>(page, l => l.AutomationId == "lblContactAgent"));
            Assert.Contains("Are you sure you want to contact Agent", Steps.Alerts());
            // The mail is found by the agent's address, and its subject is expected to name the
            // home's street.
            Assert.Contains("6 Agent Way", Steps.Stored(app, "outbox", m => m.S("To") == agentEmail).S("Subject"));
        }

        // J47: an invoice without a service cost asks for the Service Cost field by name.
        [Fact]
        public void AnInvoiceWithoutAServiceCostAsksForIt()
        {
            Steps.SignUp(Steps.Email("vendor"), "VENDOR");
            Steps.Role(Roles.VENDOR);
            // The request has only a service title. The page is opened in its create-invoice mode.
            Steps.Push(new VendorRequestsDetailPage(new RequestsList { ServiceTitle = "Garage" }, LocalizationResources.createInvoice));
            Steps.Run(Steps.Vm<VendorRequestsDetailViewModel>().CreateQuotes);
            var invoice = Steps.Vm<CreateInvoiceUserViewModel>(Steps.Top<CreateInvoiceUserPage>());
            (invoice.ExternalInvoiceNumber, invoice.ProjectName) = ("EXT-1", "Garage");
            Steps.Run(invoice.InvoiceCommand);
            Assert.Contains("Please enter Service Cost.", Steps.Alerts());
        }

        // Menu: the How it works row opens the role videos page.
        [Fact]
        public void TheMenusHowItWorksRowOpensTheVideos()
        {
            JoinTests.SignUpAndLogIn(Steps.Email("seller"), "SELLER");
            // The menu row is picked by its localized title.
            JoinTests.Menu(LocalizationResources.howItWorks);
            Steps.Top<VideoPageTemplate>();
        }
    }
}
