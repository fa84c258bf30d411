/*
 * Builds offer, invitation, listing and payment pages directly and checks what they render and
 * where their rows and commands lead. Each test saves its data through services resolved from the
 * DependencyService. It then shows the page through the PageDriver helpers and asserts on grids
 * bound to view-model lists, row texts, carousel labels and card input masks. Every finally block
 * pops back to the root page, and logs out where the test signed up, so later tests in the "App"
 * collection start from the same place.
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
using static RenneZo.Tests.PageDriver;

namespace RenneZo.Tests
{
    // The pages built once from their pieces (issue 8): created as their callers create them, grids bound to their view model's list.
    [Collection("App")]
    public class PiecePagesTests
    {
        public PiecePagesTests(AppFixture app)
        {
        }

        /// <summary>
        /// The grid's Content is a StackLayout with one child per row, and the tests pass index 1
        /// for the first offer row. Texts gives the row's visible texts joined by '|', as the
        /// expected strings show.
        /// </summary>
        static string Row(SfDataGrid grid, int index) => Texts(((StackLayout)grid.Content).Children[index]);

        [Fact]
        public void OfferGridsShowASavedOfferAndItsRowOpensTheOverviewCounterAndResponsePages()
        {
            try
            {
                // The user signs up as both seller and agent, so one account can fill SellerId and
                // BuyerAgentId. The Guid keeps the e-mail unique across runs.
                var user = AppFixture.SignUp("tpage-offer-" + Guid.NewGuid() + "@example.com", "SELLER", "AGENT");
                // New listing and property ids mean the offer grid can only find the offer saved
                // below.
                Configuration.ListingId = Guid.NewGuid().ToString();
                Configuration.PropertyId = Guid.NewGuid().ToString();
                Settings.SelectedRole = Roles.SELLER;
                // The activity model gets the same owner, listing and property as Configuration,
                // so the page and the saved offer point at the same listing.
                Settings.ActivityByRoleModel = new ActivityByRoleModel { OwnerId = user, ActivityById = user, ListingId = Configuration.ListingId, PropertyId = Configuration.PropertyId, ActivityByRole = Roles.SELLER };
                // These values give the expected row: 250000 shows as "$250,000", DownPayment 20
                // as "20.00 %", and deposit "5000" as "$5,000".
                var offer = new OfferDetailsRequest { ListingId = Configuration.ListingId, PropertyId = Configuration.PropertyId, SellerId = user, BuyerAgentId = user, OfferType = "OriginalOffer", OfferBy = "BUYER", AgentName = "Ann Agent", OfferDateTime = new DateTime(2024, 3, 5), OfferPrice = 250000, EscrowPeriodDays = 30, DownPayment = 20, InitialDepositToEscrow = "5000", BuyerLetterUrl = "letter.docx", Financing = "Cash" };
                // Run waits for the save to finish, so the offer is stored before the page below
                // is built.
                var id = AppFixture.Run(DependencyService.Get<IOffersService>().SaveOffer(offer));

                var offerPage = new OfferPage(ParentTab.None);
                Show(offerPage);
                var grid = Find<SfDataGrid>(offerPage);
                var offers = ((OfferViewModel)grid.BindingContext).OfferDataList;
                // Assert.Same requires the grid to be bound to the view model's own list instance,
                // not to a copy of its items.
                Assert.Same(offers, grid.ItemsSource);
                // Of the nine columns, only the first two have mapping names; the other seven have
                // empty ones.
                Assert.Equal(new[] { "Profile", "Title", "", "", "", "", "", "", "" }, grid.Columns.Select(c => c.MappingName));
                Assert.Equal("Ann Agent|03/05/2024|$250,000|30|20.00 %|No|Yes|$5,000", Row(grid, 1));

                // Tapping the fourth child of the first offer row opens the overview. Pump runs
                // the queued UI work so the push is finished before CurrentPage is read.
                Tap(((StackLayout)((StackLayout)grid.Content).Children[1]).Children[3]);
                AppFixture.Pump();
                var overview = Assert.IsType<OfferOverViewPage>(AppFixture.CurrentPage);
                Assert.Contains("$250,000", Texts(overview));
                Assert.Contains("Ann Agent", Texts(overview));
                var offerView = (OfferOverViewViewModel)overview.BindingContext;

                // The counter command runs on the overview's view model, which also retitles the
                // page to "Offer - Counter Offer".
                offerView.CounterOfferCommand.Execute(null);
                AppFixture.Pump();
                var counter = Assert.IsType<CounterOfferPage>(AppFixture.CurrentPage);
                Show(counter);
                Assert.Equal("Offer - Counter Offer", offerView.PageTitle);
                Assert.Equal("$250,000", Find<Entry>(counter, "txtPurchasePrice").Text);
                var financing = Find<BindablePicker>(counter, "bpFinanceType");
                // Picker index 1 writes "Cheque" back to the view model's Financing, so the picker
                // is bound both ways.
                financing.SelectedIndex = 1;
                Assert.Equal("Cheque", offerView.Financing);
                Assert.Same(offerView.SendCounterOfferCommand, Find<Button>(counter, "btnSend").Command);

                // The counter page is popped first, so the accept command pushes the response page
                // on top of the overview.
                AppFixture.Run(AppFixture.Navigation.PopAsync());
                offerView.AcceptOfferCommand.Execute(null);
                AppFixture.Pump();
                var response = Assert.IsType<OfferResponsePage>(AppFixture.CurrentPage);
                Show(response);
                var send = Find<Button>(response, "btnSend");
                Assert.Equal(LocalizationResources.sendAcceptance, send.Text);
                Assert.Same(offerView.SendAcceptanceCommand, send.Command);

                // The role is switched to agent before the agent offer page and its view model are
                // built.
                Settings.SelectedRole = Roles.AGENT;
                var agentPage = new AgentOfferPage();
                Show(agentPage);
                var agentGrid = Find<SfDataGrid>(agentPage);
                Assert.Same(((AgentOfferViewModel)agentGrid.BindingContext).AgentOfferDataList, agentGrid.ItemsSource);
                Assert.Equal(8, agentGrid.Columns.Count);
                // The agent grid has its own format: a role column, and down payment as a plain
                // "20" without the percent format.
                Assert.Equal("Ann Agent|AGENT|03/05/2024|$250,000|30|20|$5,000", Row(agentGrid, 1));
            }
            finally
            {
                // Runs even when an assertion fails, so no page or session is left behind for the
                // next test.
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                AppFixture.LogOut();
            }
        }

        [Fact]
        public void InvitorsGridShowsTheHomeownersInvitationsWithTheirRolesAndStatus()
        {
            try
            {
                var email = "tpage-inviter-" + Guid.NewGuid() + "@example.com";
                var user = AppFixture.SignUp(email);
                // Unlike the offer test, this activity model has no listing or property, only
                // owner and actor.
                Settings.ActivityByRoleModel = new ActivityByRoleModel { OwnerId = user, ActivityById = user, ActivityByRole = Roles.SELLER };
                // The invitee has two role entries: "Buyer" with no status and "Agent" with status
                // "Joined".
                var invitee = new MeltaVanInvite { InviterRole = "HomeOwner", InvitedFirstName = "Ivy", InvitedContact = new Contact { Email = "ivy-" + Guid.NewGuid() + "@example.com" }, InvitedDateTime = new DateTime(2024, 3, 5), InviteeStatusDetails = new List<InviteeStatusDetail> { new InviteeStatusDetail { Role = "Buyer" }, new InviteeStatusDetail { Role = "Agent", Status = "Joined" } } };
                AppFixture.Run(DependencyService.Get<IInviteOthers>().SendMeltaVanInvite(new MeltaVanInviteDTO { InvitorUserId = user, InvitorEmail = email, Invitees = new List<MeltaVanInvite> { invitee } }));

                var page = new InvitorsPage();
                Show(page);
                var grid = Find<SfDataGrid>(page);
                Assert.Same(((InvitorsViewModel)grid.BindingContext).MeltaVanInviteDataList, grid.ItemsSource);
                Assert.Equal(new[] { "Name", "Role", "", "" }, grid.Columns.Select(c => c.MappingName));
                // Only the start and end of the row are checked: the first name, then the date and
                // the status "New". The role text in between is not checked.
                Assert.StartsWith("Ivy|", Row(grid, 1));
                Assert.EndsWith("|03/05/2024|New", Row(grid, 1));
            }
            finally
            {
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                AppFixture.LogOut();
            }
        }

        [Fact]
        public void ListingPageShowsItsPhotosCarouselWithThePositionCount()
        {
            try
            {
                var item = new ForSaleListItem { Address = "1 Elm St", City = "Austin", State = "TX", Zip = "78701", PropertyId = Guid.NewGuid().ToString(), ListingId = Guid.NewGuid().ToString(), PhotoUrls = new List<string> { "a.jpg", "b.jpg", "c.jpg" } };
                var page = new ForSaleViewListingPage(item, false);
                Show(page);
                // The carousel is matched by its type name and taken as the last such view in the
                // page tree. Its bindable properties are then read by reflection instead of
                // through its own type.
                var carousel = Tree(page).OfType<View>().Last(v => v.GetType().Name == "CarouselView");
                // Reads the public static BindableProperty field of that name from the carousel
                // type.
                BindableProperty Property(string name) => (BindableProperty)carousel.GetType().GetField(name).GetValue(null);
                Assert.Equal(new[] { "a.jpg", "b.jpg", "c.jpg" }, (IEnumerable<string>)carousel.GetValue(Property("ItemsSourceProperty")));
                // The label shows position + 1 over the photo count, each in two digits: position
                // 0 of 3 gives "01/03".
                Assert.Equal("01/03", Find<Label>(page, "lblimgCount").Text);
                // Moving the carousel to position 1 must update the label to "02/03" through its
                // binding.
                carousel.SetValue(Property("PositionProperty"), 1);
                Assert.Equal("02/03", Find<Label>(page, "lblimgCount").Text);
                Assert.Contains("Austin, TX 78701", Texts(page));
            }
            finally
            {
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
            }
        }

        [Fact]
        public void PaymentCardTypeChoiceSetsTheCardNumberMaskAndSecurityCodeLength()
        {
            try
            {
                var page = new UpdatePaymentPage(null, LocalizationResources.creditCard);
                Show(page);
                var viewModel = (UpdatePaymentViewModel)page.BindingContext;
                var number = Find<Entry>(page, "txtCardNumber");
                // Index 0 of the card-type picker selects American Express, which sets a
                // four-digit security code length.
                Find<BindablePicker>(page, "bpCardType").SelectedIndex = 0;
                Assert.Equal("American Express", viewModel.SelectedCardType);
                Assert.Equal("4", viewModel.CvvLength);
                // Typing a 15-digit number formats it in the 4-6-5 grouping: "3782-822463-10005".
                Type(number, "378282246310005");
                Assert.Equal("3782-822463-10005", viewModel.CardNumber);

                // Index 3 selects a card type with a three-digit security code.
                Find<BindablePicker>(page, "bpCardType").SelectedIndex = 3;
                Assert.Equal("3", viewModel.CvvLength);
                // The entry is cleared first, so the new card type's mask is applied to the number
                // as typed from empty.
                number.Text = "";
                Type(number, "4111111111111111");
                // A 16-digit number gets the 4-4-4-4 grouping in the entry itself.
                Assert.Equal("4111-1111-1111-1111", number.Text);
                Find<BindablePicker>(page, "bpCardExpMonth").SelectedIndex = 2;
                // Month picker index 2 selects the same item as the view model's CardExpMonth[2].
                Assert.Equal(viewModel.CardExpMonth[2], viewModel.SelectedExpMonth);
            }
            finally
            {
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
            }
        }
    }
}
