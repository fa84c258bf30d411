using System;
using System.Linq;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using Xunit;
using Button = Xamarin.Forms.Button;

namespace RenneZo.Tests
{
    // Agent jobs: business profile, prospects, acting for a client, offers, pre-listing orders, e-flyer mail, posting.
    [Collection("App")]
    public class AgentJobTests : IDisposable
    {
        private readonly AppFixture app;

        public AgentJobTests(AppFixture app)
        {
            this.app = app;
            Steps.Begin();
        }

        public void Dispose() => Steps.End();

        /// <summary>An agent and a seller with a home who picked (or assigned) them; the agent is logged in afterwards.</summary>
        private static string AgentOf(bool assigned, out string sellerId, out string propertyId)
        {
            var agentEmail = Steps.Email("agent");
            var agentId = Steps.SignUp(agentEmail, "AGENT");
            Steps.Reset();
            sellerId = Steps.SellerWithHome(Steps.Email("seller"), out propertyId);
            Steps.Engage(agentId, assigned);
            Steps.Reset();
            Steps.LogIn(agentEmail);
            Steps.Role(Roles.AGENT);
            return agentId;
        }

        /// <summary>The agent taps "Seller" on the client in Customers.</summary>
        private static void ActForSeller(string sellerId)
        {
            Steps.Push(new AgentClientsPage());
            Steps.Wait(() => Steps.Vm<AgentClientsViewModel>().ClientsList.FirstOrDefault(c => c.Id == sellerId));
            Steps.Click(Steps.Find<Button>(AppFixture.CurrentPage, b => b.ClassId == sellerId && b.Text == LocalizationResources.seller));
        }

        // J37: the business profile needs a licence number and is saved with the brokerage details, without a placeholder picture.
        [Fact]
        public void TheAgentsBusinessProfileNeedsALicenceAndIsSaved()
        {
            var id = Steps.SignUp(Steps.Email("agent"), "AGENT");
            Steps.Role(Roles.AGENT);
            Steps.Push(new AgentBusinessPage(ParentTab.MyProfession));
            var vm = Steps.Vm<AgentBusinessViewModel>();
            Steps.Run(vm.SaveCommand);
            Assert.Contains(string.Format(LocalizationResources.validateField, LocalizationResources.license.ToLower()), Steps.Alerts());
            vm.LicenseNumber = "LIC-1";
            vm.SelectedLicenseState = "TX";
            vm.BrokerageFirm = "Oak Realty";
            vm.BrokerageLicenseNumber = "BRK-9";
            vm.SelectedYearsInBusiness = vm.YearsInBusiness[1];
            vm.SelectedMarketingArea = vm.MarketingArea[0];
            vm.UniqueSellingProposition = "Local";
            vm.BusinessWithYou = "Fast";
            Steps.Run(vm.SaveCommand);
            Assert.Contains(LocalizationResources.saveSuccessMsg, Steps.Alerts());
            var stored = Steps.Stored(app, "profiles", p => p.S("Id") == id);
            Assert.Equal("BRK-9", stored.S("AgentDetail.BrokerageLicenseNumber"));
            // Without a picked photo, the placeholder is not stored as the business picture.
            Assert.NotEqual("Home.png", stored.S("AgentDetail.BusinessPicUrl"));
        }

        // J38: a seller who picked the agent is a prospect; the chat icon opens a chat with them.
        [Fact]
        public void AProspectsChatIconOpensAChatWithThem()
        {
            AgentOf(false, out var sellerId, out _);
            Steps.Push(new AgentProspectsPage());
            Steps.Wait(() => Steps.Vm<AgentProspectsViewModel>().ProspectList.FirstOrDefault(p => p.Id == sellerId));
            Steps.TapIcon("communication.png", sellerId);
            Steps.Top<CommunicationChatViewPage>();
            Assert.Equal(sellerId, Steps.Vm<CommunicationChatViewModel>().ToUserId);
        }

        // J39: "Seller" on a client opens the client's home with the agent-for-seller tabs, acting for the client.
        [Fact]
        public void TheAgentActsForASellerClient()
        {
            var agentId = AgentOf(true, out var sellerId, out var propertyId);
            ActForSeller(sellerId);
            Steps.Top<SellerDetailsPage>();
            var acting = Settings.ActivityByRoleModel;
            Assert.Equal((Roles.AGENT, Roles.SELLER, sellerId, agentId, propertyId), (acting.ActivityByRole, acting.SubAgentActivityByRole, acting.OwnerId, acting.ActivityById, acting.PropertyId));
            Assert.Contains(LocalizationResources.prelisting, BottomTabNavigation.GetTabData(true).Select(t => t.Title));
        }

        // J40: an offer on the agent's listing is in the agent's offers grid; a row opens its overview.
        [Fact]
        public void TheAgentSeesOffersOnTheirListingsAndOpensOne()
        {
            var agentEmail = Steps.Email("agent");
            var agentId = Steps.SignUp(agentEmail, "AGENT");
            Steps.Reset();
            var buyerId = Steps.SignUp(Steps.Email("buyer"), "BUYER");
            Assert.NotNull(AppFixture.Run(DependencyService.Get<IOffersService>().SaveOffer(new OfferDetailsRequest
            {
                PropertyId = Guid.NewGuid().ToString(), ListingId = Guid.NewGuid().ToString(), BuyerId = buyerId, SellerAgentId = agentId, OfferBy = "BUYER",
                OfferType = "OriginalOffer", OfferCategory = "Offer", OfferPrice = 412000, OfferDateTime = DateTime.UtcNow, BuyerName = "Bea", InitialDepositToEscrow = "1000"
            })));
            Steps.Reset();
            Steps.LogIn(agentEmail);
            Steps.Role(Roles.AGENT);
            Steps.Push(new AgentOfferPage());
            var offer = Steps.Wait(() => Steps.Vm<AgentOfferViewModel>().AgentOfferDataList.FirstOrDefault(o => o.PurchasePrice.Contains("412,000")));
            Steps.TapRow(offer);
            Steps.Top<OfferOverViewPage>();
        }

        // J41: acting for a seller, "Yes" orders a yard sign for the client's home; "No" to a lockbox is saved and closes the page.
        [Fact]
        public void TheAgentOrdersASignAndDeclinesALockboxForTheClient()
        {
            AgentOf(true, out var sellerId, out var propertyId);
            ActForSeller(sellerId);
            Steps.Top<SellerDetailsPage>();
            Steps.Push(new SignagePage(ParentTab.PreListing));
            Steps.Run(Steps.Vm<SignageViewModel>().NextCommand);
            Assert.Equal(LocalizationResources.signageYesConfirmMsg, Steps.Confirmation());
            Assert.Equal("True", Steps.Stored(app, "signage", d => d.S("PropertyId") == propertyId).S("IsOrdered"));
            var lockbox = Steps.Push(new LockBoxPage(ParentTab.PreListing));
            var vm = Steps.Vm<LockBoxViewModel>();
            lockbox.FindByName<ListView>("listLockbox").SelectedItem = vm.LockBoxData[1];
            Steps.Run(vm.NextCommand);
            Steps.Wait(() => AppFixture.CurrentPage is LockBoxPage ? null : "closed");
            Assert.Equal("False", Steps.Stored(app, "lockbox", d => d.S("PropertyId") == propertyId).S("IsOrdered"));
        }

        // J43: Next posts the home (the listing becomes active); posting it again is refused.
        [Fact]
        public void AListingIsPostedOnceAndAgainIsRefused()
        {
            Steps.SellerWithHome(Steps.Email("seller"), out var propertyId);
            Steps.Run(Steps.Start().HomeOwnerCommand);
            Steps.Push(new PostListingSocialPage(ParentTab.Listing));
            var vm = Steps.Vm<PostListingSocialViewModel>();
            Steps.Run(vm.NextCommand);
            Assert.Equal(LocalizationResources.postedPropertyMsg, Steps.Confirmation());
            Assert.Equal("ACTIVE", Steps.Stored(app, "properties", p => p.S("PropertyId") == propertyId).S("PropertyListingStatus"));
            Assert.True(Settings.IsPostLising);
            AppFixture.Run(AppFixture.Navigation.PopAsync());
            Steps.Run(vm.NextCommand);
            Assert.Contains("Property already Posted", Steps.Alerts());
        }
    }
}
