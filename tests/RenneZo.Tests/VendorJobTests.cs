/*
 * Drives the vendor and KeeXpert (MLM role) screens end to end against the fixture's backend.
 * Helpers set up the actors: RequestFrom signs up a seller with a home and sends a storage request
 * to one vendor, AsVendor logs that vendor in and opens the professionals area, and KeeXpert signs
 * up an MLM user and opens its dashboard. The constructor and Dispose bracket every test with
 * Steps.Begin and Steps.End. Tests seed backend records with app.Put, act through view-model
 * commands or controls, and then check alerts, the current page or records read back with
 * Steps.Stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Button = Xamarin.Forms.Button;

namespace RenneZo.Tests
{
    // Vendor and KeeXpert jobs: profile, prospects and customers, invoices, dashboard, invitations, payout account, payment gates.
    [Collection("App")]
    public class VendorJobTests : IDisposable
    {
        private readonly AppFixture app;

        public VendorJobTests(AppFixture app)
        {
            this.app = app;
            // xUnit builds a new instance for each test and disposes it afterwards, so every test
            // runs between Begin and End.
            Steps.Begin();
        }

        public void Dispose() => Steps.End();

        /// <summary>A seller's request to the vendor, sent as VendorRenneZoPage's Submit sends it; logged out afterwards.</summary>
        private static string RequestFrom(string vendorId, string title)
        {
            var sellerId = Steps.SellerWithHome(Steps.Email("seller"), out var propertyId);
            // SelectedVendorIds holds only the vendor passed in. The listing id is whatever
            // Configuration.ListingId holds at this moment, and the empty ByteFiles list means no
            // files are sent.
            Assert.True(AppFixture.Run(DependencyService.Get<IPreListingServices>().SaveHomeServices(new HomeServiceRequest
            {
                Type = "Storage", Title = title, Description = "Boxes", FromPage = "sell", OwnerId = sellerId, ActivityById = sellerId, ActivityByRole = "SELLER",
                PropertyId = propertyId, ListingId = Configuration.ListingId, SelectedVendorIds = new List<string> { vendorId }, ByteFiles = new List<byte[]>()
            })));
            Steps.Reset();
            return sellerId;
        }

        /// <summary>
        /// Used after RequestFrom, which leaves no one logged in. It logs the vendor in, runs the
        /// start page's ProfessionalsCommand and asserts VendorProfessionPage is on top.
        /// </summary>
        private static void AsVendor(string email)
        {
            Steps.LogIn(email);
            Steps.Run(Steps.Start().ProfessionalsCommand);
            Steps.Top<VendorProfessionPage>();
        }

        /// <summary>
        /// Signs up an MLM user whose payment date is three months back and whose trial expiry is
        /// the one given (null when omitted). The data callback receives the new user's id before
        /// the dashboard opens, so records seeded there already exist when the page loads. Returns
        /// the CyviRa of the dashboard view model's first page.
        /// </summary>
        private static CyviRa KeeXpert(DateTime? trialExpiry = null, Action<string> data = null)
        {
            var id = Steps.SignUp(Steps.Email("mlm"), "MLM", u => u.MLMDetails = new MLMDetail { PaymentDate = DateTime.Today.AddMonths(-3), TrialExpiryDate = trialExpiry });
            data?.Invoke(id);
            Steps.Role(Roles.MLM);
            Steps.Push(new UserDashboardPage(Roles.MLM));
            return Steps.Vm<UserDashboardViewModel>().Pages[0].CyviRa;
        }

        // J44: the profile needs an email; it is saved with the services offered and the located business address.
        [Fact]
        public void TheVendorProfileNeedsAnEmailAndIsSavedWithServices()
        {
            var email = Steps.Email("vendor");
            var id = Steps.SignUp(email, "VENDOR");
            Steps.Run(Steps.Start().ProfessionalsCommand);
            // Seeds the address lookup result. Its latitude of 30.26 is what the final assertion
            // finds in the stored profile.
            app.Put("addresses", "{\"StreetAddress\":\"5 Dock Rd\",\"City\":\"AUSTIN\",\"StateProvince\":\"TX\",\"ZipCode5\":\"78702\",\"Latitude\":30.26,\"Longitude\":-97.71}");
            Steps.Push(new VendorProfilePage());
            var vm = Steps.Vm<VendorProfileViewModel>();
            (vm.BusinessName, vm.BillingAddress, vm.Apt, vm.ZipCode, vm.City, vm.State, vm.Phone, vm.Email) = ("Box Co", "5 Dock Rd", "2", "78702", "AUSTIN", "TX", "4085551234", "");
            vm.SelectedServices = "Storage,Pest Control";
            Steps.Run(vm.SaveCommand);
            // The expected message is validateField filled with the lower-cased emailAddress
            // label.
            Assert.Contains(string.Format(LocalizationResources.validateField, LocalizationResources.emailAddress.ToLower()), Steps.Alerts());
            System.Threading.Thread.Sleep(1100);
            vm.Email = email;
            Steps.Run(vm.SaveCommand);
            Assert.Contains(LocalizationResources.saveSuccessMsg, Steps.Alerts());
            // Profiles are matched on "Id" with a capital I, unlike the lower-case keys of
            // invoices below.
            var saved = Steps.Stored(app, "profiles", p => p.S("Id") == id);
            Assert.Contains("Pest Control", saved.S("VendorDetail.Services"));
            // A latitude beginning "30.2" can only come from the seeded lookup (30.26), because
            // the typed fields carry no coordinates.
            Assert.StartsWith("30.2", saved.S("VendorDetail.BillingAddress.Latitude"));
        }

        // J45: a seller who sent a request is a prospect whose chat icon opens a chat; an invoiced client is a customer.
        [Fact]
        public void ProspectsAndCustomersOfTheVendor()
        {
            var email = Steps.Email("vendor");
            var vendorId = Steps.Vendor(email, "Storage");
            var sellerId = RequestFrom(vendorId, "Shed");
            AsVendor(email);
            Steps.Push(new VendorProspectsPage(ParentTab.Prospects));
            // The lookup is given to Wait, and the ?. lets it run while ProspectsList is still
            // null before loading.
            Steps.Wait(() => Steps.Vm<VendorProspectsViewModel>().ProspectsList?.FirstOrDefault(p => p.Id == sellerId));
            // Taps the communication icon on the seller's row, which should open a chat addressed
            // to that seller.
            Steps.TapIcon("communication.png", sellerId);
            Steps.Top<CommunicationChatViewPage>();
            Assert.Equal(sellerId, Steps.Vm<CommunicationChatViewModel>().ToUserId);
            // The invoice is created straight through IVendorInvoiceService with Status
            // "Invoiced". That makes the seller a client, which the clients list must then show.
            Assert.NotNull(AppFixture.Run(DependencyService.Get<IVendorInvoiceService>().CreateVendorInvoice(new VendorInvoiceRequest { VendorId = vendorId, ClientId = sellerId, ServiceTitle = "Shed", Status = "Invoiced" })));
            Steps.Push(new VendorClientsPage());
            Assert.NotNull(Steps.Wait(() => Steps.Vm<VendorClientsViewModel>().ClientsList?.FirstOrDefault(c => c.Id == sellerId)));
        }

        // J48: a stand-alone invoice checks the client's email, is submitted and listed, then marked paid.
        [Fact]
        public void AStandAloneInvoiceIsSubmittedThenMarkedPaid()
        {
            Steps.SignUp(Steps.Email("vendor"), "VENDOR");
            Steps.Run(Steps.Start().ProfessionalsCommand);
            Steps.Push(new VendorInvoicesPage());
            Steps.Run(Steps.Vm<VendorInvoiceViewModel>().CreateNewInvoiceCommand);
            Steps.Top<CreateInvoicePage>();
            var vm = Steps.Vm<CreateInvoiceViewModel>();
            (vm.ClientName, vm.ClientEmailAddress) = ("Cal", "x");
            Steps.Run(vm.InvoiceCommand);
            Assert.Contains(LocalizationResources.emailValidation, Steps.Alerts());
            (vm.ClientEmailAddress, vm.PropertyAddress, vm.TitleOfService, vm.ExternalInvoiceNumber, vm.ProjectName, vm.Description) = (Steps.Email("cal"), "1 Main", "Gutters", "E-7", "Roof", "Clean");
            (vm.Title, vm.Quantity, vm.UnitAmount) = ("Gutter", "1", "90");
            // The add-items button turns the Title, Quantity and UnitAmount fields into an invoice
            // line. Here that is one "Gutter" line at 1 × 90.
            Steps.Click(Steps.Find<Button>(AppFixture.CurrentPage, b => b.Text == LocalizationResources.addItems));
            Steps.Run(vm.InvoiceCommand);
            Steps.Top<SellerInvoicePage>();
            // On a new invoice, PayInvoiceCommand submits it, and the confirmation text proves the
            // submission.
            Steps.Run(Steps.Vm<SellerInvoiceViewModel>().PayInvoiceCommand);
            Assert.Equal(LocalizationResources.invoiceSubmittedSuccessfully, Steps.Confirmation());

            Steps.Push(new VendorInvoicesPage());
            var invoice = Steps.Wait(() => Steps.Vm<VendorInvoiceViewModel>().InvoiceDataList.FirstOrDefault(i => i.ServiceTitle == "Gutters"));
            Assert.Equal("Invoiced", invoice.Status);
            Steps.TapRow(invoice);
            Steps.Top<SellerInvoicePage>();
            var open = Steps.Vm<SellerInvoiceViewModel>();
            // When the invoice is reopened with status "Invoiced", the same command is titled
            // markAsPaid.
            Assert.Equal(LocalizationResources.markAsPaid, open.ButtonTitle);
            Steps.Run(open.PayInvoiceCommand);
            // Answers the confirmation dialog. Its text is not checked here.
            Steps.Confirmation();
            // Invoices are stored with lower-case keys ("id", "status", "paidDate").
            var paid = Steps.Stored(app, "invoices", i => i.S("id") == invoice.Id);
            Assert.Equal("Paid", paid.S("status"));
            Assert.NotNull(paid.S("paidDate"));
        }

        // J49: the KeeXpert dashboard's genealogy opens direct sales; the previous month shows that month's payouts.
        [Fact]
        public void TheKeeXpertDashboardShowsLastMonthsPayouts()
        {
            // One month back from now. For example, in March the seeded payout has Month "2" with
            // that year, and the expected label is "February".
            var month = DateTime.Now.AddMonths(-1);
            KeeXpert(null, id => app.Put("payouts", $"{{\"UserId\":\"{id}\",\"Month\":\"{month.Month}\",\"Year\":\"{month.Year}\",\"TotalEarned\":\"1234\",\"TotalCommission\":\"56\"}}"));
            Steps.Tap(Steps.Find<RoundButton>(AppFixture.CurrentPage, b => b.AutomationId == "rndBtnGenealogy"));
            Steps.Top<DirectSalesPage>();
            // The payout view is the third page of the direct-sales view model.
            var payout = Steps.Vm<DirectSaleViewModel>().Pages[2].Payout;
            Steps.Run(payout.PreviousCommand);
            Assert.Equal(month.ToString("MMMM"), payout.Month);
            // Wait gets null while TotalEarned is still "$0". Checking only for "234" lets 1234
            // pass whether or not it is formatted, as in "$1,234".
            Assert.Contains("234", Steps.Wait(() => payout.TotalEarned != "$0" ? payout.TotalEarned : null));
        }

        // J50: an invalid email is refused; an added one is reviewed, sent, mailed and shown in the confirmation.
        [Fact]
        public void TheKeeXpertInvitesUsersToTheNetwork()
        {
            KeeXpert();
            Steps.Tap(Steps.Find<RoundButton>(AppFixture.CurrentPage, b => b.AutomationId == "rndBtnInviteUser"));
            Steps.Click(Steps.Find<Button>(Steps.Top<InviteOthersRecipientsPage>(), b => b.AutomationId == "btnAddSelected"));
            Steps.Top<InviteOthersAdditionalRecipientsPage>();
            var vm = Steps.Vm<InviteOthersAdditionalRecipientsViewModel>();
            // "a@" has no domain, so AddEmail refuses it with invalidEmail.
            vm.EmailAddress = "a@";
            Steps.Run(vm.AddEmail);
            Assert.Contains(LocalizationResources.invalidEmail, Steps.Alerts());
            var email = Steps.Email("friend");
            vm.EmailAddress = email;
            Steps.Run(vm.AddEmail);
            // Review and submit run on the same view model after the page changes, so the list
            // that was built carries through to the confirmation.
            Steps.Run(vm.ReviewInvitations);
            Steps.Top<InviteOthersReviewInvitationPage>();
            Steps.Run(vm.SubmitInvitations);
            Steps.Top<InvitationConfirmationPage>();
            Assert.Contains(email, Steps.Vm<InvitationConfirmationViewModel>().InvitationList);
            // The invitation must also appear in the fixture's "outbox" store, addressed to the
            // added email.
            Assert.NotNull(Steps.Stored(app, "outbox", m => m.S("To") == email));
        }

        // J51: a short account number is refused; a bank account is saved as the payout account.
        [Fact]
        public void APayoutBankAccountIsCheckedAndSaved()
        {
            var id = Steps.SignUp(Steps.Email("mlm"), "MLM");
            Steps.Role(Roles.MLM);
            var funding = Steps.Push(new FundingPage());
            // Simulates a tap on the second row (index 1) of the funding list, which opens
            // UpdatePaymentPage.
            Steps.Do(() => funding.FindByName<ListView>("listView").NotifyRowTapped(1, null));
            Steps.Top<UpdatePaymentPage>();
            var vm = Steps.Vm<UpdatePaymentViewModel>();
            (vm.AccountName, vm.AccountNumber, vm.RoutingNumber) = ("Mia", "12", "021000021");
            (vm.BillingAddress, vm.ZipCode, vm.City, vm.SelectedState) = ("5 Dock Rd", "78702", "AUSTIN", "TX");
            Steps.Run(vm.UpdatePaymentCommand);
            // "12" has 2 digits, fewer than the 6 required, so the save is refused.
            Assert.Contains("Account Number cannot be less than 6 digits", Steps.Alerts());
            vm.AccountNumber = "12345678";
            Steps.Run(vm.UpdatePaymentCommand);
            // After a valid save the app returns to FundingPage.
            Steps.Top<FundingPage>();
            Assert.Contains(LocalizationResources.saveSuccessMsg, Steps.Alerts());
            // The account number is stored nested under BankAccountDetails_DTO.
            Assert.Equal("12345678", Steps.Stored(app, "payoutAccounts", p => p.S("UserId") == id).S("BankAccountDetails_DTO.BankAccountNumber"));
        }

        // L03: an expired, unpaid trial stops quoting, new invoices and the genealogy at the web payment page; once paid, back in the app (resume), quoting goes on.
        [Fact]
        public void AnExpiredTrialWithoutPaymentStopsAtThePaymentPage()
        {
            var email = Steps.Email("vendor");
            // A vendor whose expiry is three days before today's UTC date, and for whom no payment
            // is recorded yet.
            var vendorId = Steps.Vendor(email, "Storage", DateTime.UtcNow.Date.AddDays(-3));
            RequestFrom(vendorId, "Loft");
            AsVendor(email);
            Steps.Push(new VendorRequestsPage(ParentTab.Prospects));
            Steps.TapRow(Steps.Wait(() => Steps.Vm<VendorRequestsViewModel>().RequestsList?.FirstOrDefault(r => r.ServiceTitle == "Loft")));
            var request = Steps.Vm<VendorRequestsDetailViewModel>();
            Steps.Run(request.CreateQuotes);
            Assert.Contains("Please complete the payment processing", Steps.Alerts());
            // The last URI opened must be the web registration page for this vendor, with roleId
            // set to the integer value of Roles.VENDOR.
            Assert.Contains($"webregister/existinguser?userId={vendorId}&roleId={(int)Roles.VENDOR}", AndroidPlatformServices.OpenedUris.Last().ToString());
            // The blocked action leaves the app on the same page.
            Assert.IsType<VendorRequestsDetailPage>(AppFixture.CurrentPage);
            Steps.Push(new VendorInvoicesPage());
            Steps.Run(Steps.Vm<VendorInvoiceViewModel>().CreateNewInvoiceCommand);
            Assert.Contains("Please complete the payment processing", Steps.Alerts());
            Assert.IsType<VendorInvoicesPage>(AppFixture.CurrentPage);
            // Records the vendor's sign-up payment so the check made on resume finds it paid.
            app.Put("payments", $"{{\"UserId\":\"{vendorId}\",\"TxnType\":\"VendorSignUp\"}}");
            var device = new Android.App.Instrumentation();
            device.CallActivityOnPause(app.Activity);
            // Pause followed by resume stands for returning from the browser. Afterwards
            // IsOpenWebPage must be cleared.
            Steps.Do(() => device.CallActivityOnResume(app.Activity));
            Assert.False(Settings.IsOpenWebPage);
            // Pops VendorInvoicesPage to get back to the request detail page, whose view model is
            // reused for the second CreateQuotes.
            AppFixture.Run(AppFixture.Navigation.PopAsync());
            Steps.Run(request.CreateQuotes);
            Steps.Top<CreateQuotesPage>();
            // Reset clears the vendor session before a new KeeXpert signs up.
            Steps.Reset();

            // A KeeXpert whose trial ended yesterday. GenealogyCommand is blocked with the same
            // payment message and the app stays on the dashboard.
            Steps.Run(KeeXpert(DateTime.UtcNow.Date.AddDays(-1)).GenealogyCommand);
            Assert.Contains("Please complete the payment processing", Steps.Alerts());
            Assert.IsType<UserDashboardPage>(AppFixture.CurrentPage);
        }
    }
}
