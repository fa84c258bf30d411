/*
 * Covers chat, the conversation and user lists, resuming an offer, and vendor quotes and invoices
 * through their view models. Each test signs up its members through AppFixture and seeds messages,
 * offers, quotes and invoices straight through the DependencyService services. It then opens the
 * pages and checks the collections, search filters and alerts the view models expose. Every body
 * runs inside Test, which brackets it with Steps.Begin and Steps.End and hands it an Alerts
 * checker. Other helpers used here, such as Email, Vm, Do, Push, Show, Done and LogIn, are members
 * of this class declared beside the calendar tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using Xunit;

namespace RenneZo.Tests
{
    // Issue 7's view models of chat, offers and quotes (J16, J34, J52).
    public partial class ViewModelTestsB
    {
        // J52: two members exchange messages; each sees the thread oldest first, their own outgoing.
        [Fact]
        public void TwoMembersExchangeMessagesInTheChat()
        {
            Test(alerts =>
            {
            // Anna's address is kept so she can log in again later, after Ben has had his turn.
            var aEmail = Email("anna");
            var anna = AppFixture.SignUp(aEmail);
            AppFixture.LogOut();
            var ben = AppFixture.SignUp(Email("ben"));
            // Ben, now logged in, opens the conversation with Anna's id, and Show waits for the
            // page to settle.
            AppFixture.Run(Utility.GoToUserConvertionPage(new MessageList { CommunicateWithId = anna, Name = "Anna" }));
            Show();
            var vm = Vm<CommunicationChatViewModel>();
            Assert.Empty(vm.ChatMessages);
            // A message of spaces is sent first; the single-item assertion below shows that it was
            // not added to the thread.
            vm.NewMessage = "  ";
            Do(vm.SendCommand);
            vm.NewMessage = "hi";
            Do(vm.SendCommand);
            // A successful send clears the input box.
            Assert.Equal(string.Empty, vm.NewMessage);
            Assert.Equal(new[] { ("hi", MessageType.Outgoing) }, vm.ChatMessages.Select(m => (m.Message, m.MessageType)));

            // Done resets Steps before the second member's session.
            Done();
            LogIn(aEmail);
            // Anna's view of the thread needs only Ben's id.
            AppFixture.Run(Utility.GoToUserConvertionPage(new MessageList { CommunicateWithId = ben }));
            Show();
            var reply = Vm<CommunicationChatViewModel>();
            reply.NewMessage = "hello";
            Do(reply.SendCommand);
            // FillChatMessages reloads the thread, and Pump lets the asynchronous update land
            // before the assertion. Anna sees Ben's "hi" as incoming and her own "hello" as
            // outgoing, and both sides share one ConversationId.
            reply.FillChatMessages();
            AppFixture.Pump();
            Assert.Equal(new[] { ("hi", MessageType.Incoming), ("hello", MessageType.Outgoing) }, reply.ChatMessages.Select(m => (m.Message, m.MessageType)));
            Assert.Equal(vm.ConversationId, reply.ConversationId);

            // A chat page opened with no contact refuses to send, raises emailRecipientAlert and
            // adds nothing.
            Push(new CommunicationChatViewPage(null));
            var none = Vm<CommunicationChatViewModel>();
            none.NewMessage = "hi";
            Do(none.SendCommand);
            alerts.Expect(LocalizationResources.emailRecipientAlert);
            Assert.Empty(none.ChatMessages);
            });
        }

        // J52: the conversation list shows the other member, newest first, filters by name and deletes.
        [Fact]
        public void ConversationsListNewestFirstFilterAndDelete()
        {
            Test(alerts =>
            {
            var names = new List<string>();
            var ids = new List<string>();
            foreach (var name in new[] { "carl", "dora" })
            {
                var email = Email(name);
                ids.Add(AppFixture.SignUp(email));
                // The list shows each member as "Test " plus the local part of their e-mail, which
                // is what these expected names encode.
                names.Add("Test " + email.Split('@')[0]);
                AppFixture.LogOut();
            }
            var me = AppFixture.SignUp(Email("me"));
            Push(new CommunicationPage());
            var vm = Vm<CommunicationViewModel>();
            Assert.True(vm.IsVisibleEmptyView);
            foreach (var id in ids)
            {
                // One message goes from me to each member directly through the service: carl's
                // first, then dora's.
                AppFixture.Run(DependencyService.Get<ICommunicationService>().SaveUserMessages(new List<UserMessage> { new UserMessage { FromUserId = me, ToUserId = id, Message = "to " + id, MessageDateTime = DateTime.UtcNow } }));
            }
            // FillMessageSource reloads from the service, and Pump waits for the result.
            vm.FillMessageSource();
            AppFixture.Pump();
            Assert.False(vm.IsVisibleEmptyView);
            // Newest first, so dora's conversation, saved second, comes before carl's.
            Assert.Equal(new[] { (names[1], ids[1], "to " + ids[1]), (names[0], ids[0], "to " + ids[0]) }, vm.MessageSource.Select(m => (m.Name, m.CommunicateWithId, m.Message)));
            // Searching with carl's name in upper case still finds only him, so the filter ignores
            // case.
            vm.SearchText = names[0].ToUpper();
            var carl = Assert.Single(vm.MessageSource);
            // Deleting carl while the filter shows only him empties the visible list, which brings
            // back the empty view. Clearing the search and reloading from the service both show
            // only dora, so the deletion was stored.
            AppFixture.Run(vm.DeleteConversationItems(carl));
            Assert.True(vm.IsVisibleEmptyView);
            vm.SearchText = string.Empty;
            Assert.Equal(new[] { ids[1] }, vm.MessageSource.Select(m => m.CommunicateWithId));
            vm.FillMessageSource();
            AppFixture.Pump();
            Assert.Equal(new[] { ids[1] }, vm.MessageSource.Select(m => m.CommunicateWithId));
            });
        }

        // J52: a new conversation can start with any agent but oneself.
        [Fact]
        public void UserListOffersTheOtherAgents()
        {
            Test(alerts =>
            {
            var email = Email("agent");
            // Another AGENT is signed up first so the list has someone besides the current user.
            var other = AppFixture.SignUp(email, "AGENT");
            AppFixture.LogOut();
            var me = AppFixture.SignUp(Email("meagent"), "AGENT");
            var vm = (CommunicationUserListViewModel)Push(new CommunicationUserListPage()).BindingContext;
            AppFixture.Pump();
            // The other agent appears once, under the same "Test " display name the chat tests
            // expect.
            Assert.Equal("Test " + email.Split('@')[0], Assert.Single(vm.UserList, u => u.Id == other).Name);
            Assert.DoesNotContain(vm.UserList, u => u.Id == me);
            Assert.All(vm.UserList, u => Assert.Contains("AGENT", u.UserRole));
            });
        }

        // J16: Make offer resumes the pending offer, whose letters and details pages open from it.
        [Fact]
        public void OfferServicesResumeThePendingOffer()
        {
            Test(alerts =>
            {
            var buyer = AppFixture.SignUp(Email("offer"), "BUYER");
            Role(Roles.BUYER);
            var listing = new ForSaleListItem { ListingId = Guid.NewGuid().ToString(), PropertyId = Guid.NewGuid().ToString(), SellerId = Guid.NewGuid().ToString(), Address = "1 Offer Street" };
            // A pending offer for the buyer and listing is uploaded directly, so Make offer finds
            // it instead of starting a new one.
            var pending = AppFixture.Run(DependencyService.Get<IOffersService>().UploadOfferPreApproval(new PartialOfferInputParams { ListingId = listing.ListingId, PropertyId = listing.PropertyId, BuyerId = buyer, SellerId = listing.SellerId, OfferBy = "Buyer" }));
            Do(((ForSaleListingViewModel)Push(new ForSaleViewListingPage(listing)).BindingContext).MakeOfferCommand);
            // Expect requires exactly one alert, the prompt to continue the pending offer.
            alerts.Expect("You have a pending offer for this prompt, do you want to continue with that offer?");
            var vm = Vm<OfferServicesViewModel>();
            // The offer view model holds the pending offer's id and the listing's address.
            Assert.Equal(pending.Id, vm.OffersRequest.Id);
            Assert.Equal(listing.Address, vm.Address);
            Do(vm.PreapprovalCommand);
            Assert.IsType<LetterPageTemplate>(AppFixture.CurrentPage);
            // Popping back to the offer page lets the details command run from it.
            Pop();
            Do(vm.OfferDetailsCommand);
            Assert.IsType<SubmitOfferPage>(AppFixture.CurrentPage);
            });
        }

        // J34: the seller sees the vendors' quotes and invoices of a service request and filters them.
        [Fact]
        public void QuotesAndInvoicesOfARequestFilterByVendorOrService()
        {
            Test(alerts =>
            {
            // Both vendors answer the same service request id, and the quotes page is opened for
            // that id.
            string listingId = Guid.NewGuid().ToString(), propertyId = Guid.NewGuid().ToString(), request = Guid.NewGuid().ToString();
            var vendors = new List<string>();
            foreach (var (name, service) in new[] { ("ann", "Plumbing"), ("bob", "Roofing") })
            {
                var email = Email(name);
                var vendor = AppFixture.SignUp(email, "VENDOR");
                vendors.Add("Test " + email.Split('@')[0]);
                // Each vendor files one quote and one invoice on the request under their own
                // service title, then logs out.
                AppFixture.Run(DependencyService.Get<IVendorService>().CreateVendorQuote(new Quote { VendorId = vendor, ListingId = listingId, PropertyId = propertyId, HomeServiceId = request, ServiceTitle = service, Amount = 250, Details = "fix", SubmittedDate = DateTime.UtcNow, EstimatedStartDate = Day, EstimatedEndDate = Day }));
                AppFixture.Run(DependencyService.Get<IVendorInvoiceService>().CreateVendorInvoice(new VendorInvoiceRequest { VendorId = vendor, ListingId = listingId, PropertyId = propertyId, HomeServiceId = request, ServiceTitle = service, TotalAmount = 250 }));
                AppFixture.LogOut();
            }
            // A third user views the request.
            AppFixture.SignUp(Email("quotes"));
            QuotesViewModel Open(string title, string id)
            {
                var page = Push(new QuotesPage(title, id, listingId, propertyId));
                AppFixture.Pump();
                // The quotes view model is bound to the MainContent layout, not to the page
                // itself, and Pump lets its load finish first.
                return (QuotesViewModel)page.FindByName<StackLayout>("MainContent").BindingContext;
            }
            // An unknown request id yields no quotes, so the empty view shows.
            Assert.True(Open(LocalizationResources.quotes, Guid.NewGuid().ToString()).IsVisibleEmptyView);
            var vm = Open(LocalizationResources.quotes, request);
            Assert.False(vm.IsVisibleEmptyView);
            // Names are sorted before comparing because the order returned is not asserted.
            Assert.Equal(vendors, vm.QuotesData.Select(q => q.Name).OrderBy(n => n));
            // "ROOF" matches bob's "Roofing" service regardless of case, so only bob stays on
            // screen.
            vm.SearchText = "ROOF";
            Assert.Contains(vendors[1], AppFixture.Screen());
            Assert.DoesNotContain(vendors[0], AppFixture.Screen());
            // Substring(5) drops the "Test " prefix, leaving the part from ann's e-mail, which
            // matches ann alone.
            vm.SearchText = vendors[0].Substring(5);
            Assert.Contains(vendors[0], AppFixture.Screen());
            Assert.DoesNotContain(vendors[1], AppFixture.Screen());
            var invoices = Open(LocalizationResources.invoices, request);
            // The invoices view of the same request lists both service titles.
            Assert.Equal(new[] { "Plumbing", "Roofing" }, invoices.InvoicesData.Select(i => i.ServiceTitle).OrderBy(t => t));
            });
        }
    }
}
