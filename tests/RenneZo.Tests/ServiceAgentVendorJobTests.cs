/*
 * Holds the flow helpers the service tests compose and the tests that use them. The helpers log
 * in, sign up with a role's profile data, give a seller a saved home, set the working role, engage
 * an agent, create a vendor and walk a service request. Each one goes through the same pages or
 * services the app uses, so later steps find the state those pages would leave. ServiceJobTests
 * brackets every test with Steps.Begin in its constructor and Steps.End in Dispose; xUnit builds a
 * new instance per test. Tests switch users with Reset then LogIn, and check outcomes through
 * Alerts, Confirmation and Stored reads of the fixture's collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Newtonsoft.Json.Linq;
using Xunit;
using Button = Xamarin.Forms.Button;
using Label = Xamarin.Forms.Label;
using PreRegistrationPage = RenneZo.Mobile.PreRegistrationPage;

namespace RenneZo.Tests
{
    // The job steps of the service, agent and vendor tests.
    internal static partial class Steps
    {
        /// <summary>Logs in on the login page (the user was logged out).</summary>
        public static void LogIn(string email)
        {
            var vm = (LoginViewModel)Push(new LoginPage()).BindingContext;
            vm.UserName = email;
            vm.PassWord = AppFixture.Password;
            Run(vm.LoginCommand);
            // Login is done only once the settings say logged in and PreRegistrationPage is
            // current. The lambda returns "in" only then, so Wait keeps polling until both hold.
            Wait(() => Settings.IsLoggedIn && AppFixture.CurrentPage is PreRegistrationPage ? "in" : null);
        }

        /// <summary>Signs a user up and adds to the profile what the role's own pages would have saved.</summary>
        public static string SignUp(string email, string role, Action<UserProfileRequest> profile = null)
        {
            var id = AppFixture.SignUp(email, role);
            // The logged-in user's details are given a contact and the optional role data, then
            // saved. The assertion fails if the service returns nothing.
            var user = Settings.LoggedInUserDetails;
            user.Contact = new Contact { Email = email, Phone = "4085551234" };
            profile?.Invoke(user);
            Assert.NotNull(AppFixture.Run(DependencyService.Get<IUserService>().SaveUserProfile(user)));
            Settle();
            return id;
        }

        /// <summary>A seller whose home is saved and loaded (as MyPropertyPage and PreRegistrationPage do).</summary>
        public static string SellerWithHome(string email, out string propertyId)
        {
            var id = SignUp(email, "SELLER");
            // Every seller made here gets this same address.
            var address = new Address { StreetAddress = "9 Elm St", City = "AUSTIN", StateProvince = "TX", ZipCode5 = "78701" };
            var saved = AppFixture.Run(DependencyService.Get<IPropertyService>().SaveProperty(new PropertyListingDetail { OwnerId = id, ActivityById = id, ActivityByRole = "SELLER", Address = address }));
            propertyId = saved.PropertyId;
            // Reads the home back so Settings and Configuration hold the property, as the app's
            // pages would after a save.
            LoadHome(id, propertyId);
            return id;
        }

        public static void LoadHome(string id, string propertyId) =>
            Assert.NotNull(AppFixture.Run(DependencyService.Get<IPropertyService>().GetPropertyByUserId(id, propertyId)));

        /// <summary>The role the user works in, as the slide menu's role switch sets it.</summary>
        public static void Role(Roles role)
        {
            Settings.SelectedRole = role;
            // The activity model takes PropertyId and ListingId from Configuration, so this must
            // run after a home is loaded.
            Settings.ActivityByRoleModel = new ActivityByRoleModel { ActivityByRole = role, OwnerId = Settings.LoggedInUserId, ActivityById = Settings.LoggedInUserId, PropertyId = Configuration.PropertyId, ListingId = Configuration.ListingId };
        }

        /// <summary>A seller with a home opens the open house form for the day from the open house calendar's add.</summary>
        public static OpenHouseViewModel OpenHouseForm(DateTime day)
        {
            SellerWithHome(Email("seller"), out _);
            Role(Roles.SELLER);
            // The open house calendar is pushed under the Listing tab.
            var vm = Vm<OpenHouseViewModel>(Push(new OpenHouseEventPage(ParentTab.Listing)));
            // The date must be set before the add command, which opens the property form for that
            // day.
            vm.SelectedDate = day;
            Run(vm.AddNewEventCommand);
            Top<OpenHousePropertyPage>();
            return vm;
        }

        /// <summary>The logged-in seller picks an agent for the home (and may assign them), as EngageAgentPage does.</summary>
        public static void Engage(string agentId, bool assign) => Assert.NotNull(AppFixture.Run(DependencyService.Get<IUserAgentService>().AgentsVerification(new HomeValueVerificationRequest
        {
            UserId = Settings.LoggedInUserId, PartitionKey = Settings.LoggedInUserId, UserRole = "SELLER", PropertyId = Configuration.PropertyId, ListingId = Configuration.ListingId,
            SelectedAgentIds = new List<string> { agentId }, AssignedAgentId = assign ? agentId : null
        })));

        /// <summary>A vendor offering a service, logged out afterwards.</summary>
        public static string Vendor(string email, string service, DateTime? trialExpiry = null)
        {
            // The vendor offers one service, with an optional trial expiry. Reset logs the vendor
            // out so the caller can sign up the next user.
            var id = SignUp(email, "VENDOR", u => u.VendorDetail = new VendorDetail { BusinessName = "Box Co", Services = new List<string> { service }, TrialExpiryDate = trialExpiry });
            Reset();
            return id;
        }

        /// <summary>The seller's "Find pro" tab up to the vendor list of a new request.</summary>
        public static VendorRenneZoViewModel RequestService(string service, string title)
        {
            Run(Start().HomeOwnerCommand);
            Top<MyPropertyPage>();
            // From the homeowner page, tab index 1 is the find-a-pro tab, which opens the service
            // request page.
            Run(Vm<MyPropertyViewModel>().TabData[1].TabCommand);
            var request = (HomeServiceRequestViewModel)Top<HomeServiceRequestPage>().BindingContext;
            // The service appears in the list only if some vendor offers it, so a vendor must be
            // created before this call.
            Assert.Contains(service, request.ServiceList);
            request.SelectedService = service;
            Run(request.ServiceNextCommand);
            Top<HomeServiceRequestDetailPage>();
            request.TitleOfService = title;
            request.RequestDetail = "Forty boxes";
            Run(request.DetailNextCommand);
            Top<HomeServiceRequestUploadPhotoPage>();
            // Continuing from the photo step without adding photos opens the vendor list for the
            // new request.
            Run(request.UploadSelectedCommand);
            return (VendorRenneZoViewModel)Top<VendorRenneZoPage>().BindingContext;
        }
    }

    // Home services: find a professional, request and quote and invoice, own vendor, inspection, booking, contact.
    [Collection("App")]
    public class ServiceJobTests : IDisposable
    {
        private readonly AppFixture app;

        public ServiceJobTests(AppFixture app)
        {
            this.app = app;
            // Runs before each test, since xUnit creates a new instance of this class per test.
            Steps.Begin();
        }

        public void Dispose() => Steps.End();

        // J30: the city is required; a searched address opens the request page and is kept for the vendor search.
        [Fact]
        public void FindAProfessionalNeedsACityThenOpensTheRequestPage()
        {
            Steps.Run(Steps.Start().FindProCommand);
            Steps.Top<HomeServiceSearchPage>();
            var vm = Steps.Vm<HomeServiceSearchViewModel>();
            vm.Zip = "78701";
            Steps.Pause();
            Steps.Run(vm.SearchCommand);
            // A zip alone is refused with the validateField message for city.
            Assert.Contains(string.Format(LocalizationResources.validateField, LocalizationResources.city), Steps.Alerts());
            vm.City = "AUSTIN";
            vm.SelectedState = "TX";
            Steps.Pause();
            Steps.Run(vm.SearchCommand);
            Steps.Top<HomeServiceRequestPage>();
            // The searched address is kept in Settings.FindProfAddress for the later vendor
            // search.
            Assert.Equal("AUSTIN", Settings.FindProfAddress.City);
        }

        // J31, J46, J34, J47, J35: a request to a picked vendor is quoted and invoiced; the seller sees both, and paying by card sends nothing.
        [Fact]
        public void ASellersRequestIsQuotedAndInvoicedAndTheSellerSeesBoth()
        {
            var vendorEmail = Steps.Email("vendor");
            // The vendor is created first and logged out, so the seller can sign up next.
            var vendorId = Steps.Vendor(vendorEmail, "Storage");
            var sellerEmail = Steps.Email("seller");
            var sellerId = Steps.SellerWithHome(sellerEmail, out var propertyId);
            var vendors = Steps.RequestService("Storage", "Garage");
            var vendor = Steps.Wait(() => vendors.VendorList.FirstOrDefault(v => v.Id == vendorId));
            // The vendor's select button is found by ClassId (the vendor id) and AutomationId
            // "btnSelect".
            Steps.Click(Steps.Find<Button>(AppFixture.CurrentPage, b => b.ClassId == vendorId && b.AutomationId == "btnSelect"));
            Assert.True(vendor.IsSelected);
            Steps.Run(vendors.SubmitCommand);
            Assert.Equal(LocalizationResources.requestSent, Steps.Confirmation());

            Steps.Reset();
            // Switches to the vendor's session to answer the request.
            Steps.LogIn(vendorEmail);
            Steps.Run(Steps.Start().ProfessionalsCommand);
            Steps.Top<VendorProfessionPage>();
            Steps.Push(new VendorRequestsPage(ParentTab.Prospects));
            var requests = Steps.Vm<VendorRequestsViewModel>();
            var request = Steps.Wait(() => requests.RequestsList?.FirstOrDefault(r => r.ServiceTitle == "Garage"));
            Steps.TapRow(request);
            // On a new request, CreateQuotes opens the quote form.
            Steps.Run(Steps.Vm<VendorRequestsDetailViewModel>().CreateQuotes);
            var quote = Steps.Vm<CreateQuotesViewModel>();
            quote.QuoteAmount = "250";
            quote.Details = "Two shelves";
            Steps.Run(quote.SubmiteQuotes);
            Assert.Equal("250", Steps.Vm<QuotesConfirmationViewModel>().Amount);

            Steps.Push(new VendorQuotesPage());
            var quotes = Steps.Vm<VendorQuotesViewModel>();
            Steps.TapRow(Steps.Wait(() => quotes.QuotesData.FirstOrDefault(q => q.ServiceTitle == "Garage")));
            // Opened from the quotes list, the same CreateQuotes command leads to the invoice form
            // instead.
            Steps.Run(Steps.Vm<VendorRequestsDetailViewModel>().CreateQuotes);
            var invoice = Steps.Vm<CreateInvoiceUserViewModel>();
            invoice.ExternalInvoiceNumber = "EXT-1";
            invoice.ProjectName = "Garage";
            invoice.ServiceCost = "250";
            invoice.Title = "Shelf";
            invoice.Quantity = "2";
            invoice.UnitAmount = "125";
            // Add items turns Title, Quantity and UnitAmount into one invoice line: 2 × 125 = 250,
            // the same as ServiceCost.
            Steps.Click(Steps.Find<Button>(AppFixture.CurrentPage, b => b.Text == LocalizationResources.addItems));
            Steps.Run(invoice.InvoiceCommand);
            // On the vendor side, this command sends the invoice, and the confirmation shows
            // invoiceSubmittedSuccessfully.
            Steps.Run(Steps.Vm<SellerInvoiceViewModel>().PayInvoiceCommand);
            Assert.Equal(LocalizationResources.invoiceSubmittedSuccessfully, Steps.Confirmation());

            Steps.Reset();
            Steps.LogIn(sellerEmail);
            // After logging back in, the seller's home is reloaded so the homeowner pages have a
            // property.
            Steps.LoadHome(sellerId, propertyId);
            Steps.Run(Steps.Start().HomeOwnerCommand);
            Steps.Push(new SellerRequestPage("sell"));
            Steps.TapRow(Steps.Wait(() => Steps.Vm<SellerRequestViewModel>().RequestData.FirstOrDefault(r => r.Name == "Garage")));
            Steps.Top<QuotesPage>();
            Assert.Contains("250", Steps.Wait(() => Steps.Vm<QuotesViewModel>().QuotesData.FirstOrDefault())?.Amount);

            Steps.Push(new InvoicesPage());
            var sent = Steps.Wait(() => Steps.Vm<InvoiceViewModel>().InvoiceDataList.FirstOrDefault(i => i.ServiceTitle == "Garage"));
            // The invoice total is 250, the one line's 2 × 125.
            Assert.Equal(250d, sent.TotalAmount);
            Steps.TapRow(sent);
            Steps.Top<SellerInvoicePage>();
            var open = Steps.Vm<SellerInvoiceViewModel>();
            // For the seller the invoice button is titled payInvoice, and the invoice has exactly
            // one line.
            Assert.Equal(LocalizationResources.payInvoice, open.ButtonTitle);
            Assert.Equal("Shelf", Assert.Single(open.InvoiceDetails).Item);
            Steps.Run(open.PayInvoiceCommand);
            Steps.Top<PaymentPage>();
            var card = Steps.Vm<PaymentViewModel>();
            card.SelectedPaymentType = card.PaymentTypeList[0];
            card.FirstName = card.LastName = card.AddressLine1 = card.City = card.ZipCode = card.Country = "A";
            card.SelectedState = "TX";
            // A 15-digit number fails validateCardNumber; the 16-digit number below is accepted.
            card.CardNumber = "411111111111111";
            card.Cvv = "123";
            Steps.Run(card.SavePaymentCommand);
            Assert.Contains(LocalizationResources.validateCardNumber, Steps.Alerts());
            card.CardNumber = "4111111111111111";
            Steps.Run(card.SavePaymentCommand);
            Steps.Top<PreRegistrationPage>();
            // After the card is saved, the stored invoice status is still "Invoiced".
            Assert.Equal("Invoiced", Steps.Stored(app, "invoices", i => i.S("id") == sent.Id).S("status"));
        }

        // J32: my own vendor's email is checked, then the request is mailed to that vendor.
        [Fact]
        public void InviteMyOwnVendorChecksTheEmailAndMailsTheRequest()
        {
            Steps.SellerWithHome(Steps.Email("seller"), out _);
            Steps.Run(Steps.RequestService("Storage", "Attic").InviteVendorCommand);
            Steps.Top<VendorInfomationPage>();
            var own = Steps.Vm<VendorSelectionViewModel>();
            own.Name = "Bob";
            // "bob@" has no domain, so the own-vendor Next is refused with emailValidation.
            own.EmailAddress = "bob@";
            Steps.Run(own.OwnVendorNextCommand);
            Assert.Contains(LocalizationResources.emailValidation, Steps.Alerts());
            own.EmailAddress = Steps.Email("bob");
            Steps.Run(own.OwnVendorNextCommand);
            Assert.Equal(LocalizationResources.requestSent, Steps.Confirmation());
            // The mailed subject is "Service request: " followed by the request title.
            Assert.Equal("Service request: Attic", Steps.Stored(app, "outbox", m => m.S("To") == own.EmailAddress).S("Subject"));
        }

        // J33: "No" saves a declined inspection and closes the page; "Yes" orders it from a chosen inspector.
        [Fact]
        public void AHomeInspectionIsDeclinedOrOrderedFromAnInspector()
        {
            var inspectorId = Steps.Vendor(Steps.Email("inspector"), "Home Inspector");
            Steps.SellerWithHome(Steps.Email("seller"), out var propertyId);
            Steps.Run(Steps.Start().HomeOwnerCommand);
            var page = Steps.Push(new HomeInspectionPage());
            var vm = Steps.Vm<HomeInspectionViewModel>();
            // Item 1 is the "No" choice, which saves a declined inspection and returns to
            // MyPropertyPage.
            page.FindByName<ListView>("listHomeInspection").SelectedItem = vm.HomeInspectionData[1];
            Steps.Run(vm.NextCommand);
            Steps.Top<MyPropertyPage>();
            // S reads the stored flag as text, so a declined inspection shows "False".
            Assert.Equal("False", Steps.Stored(app, "homeInspections", h => h.S("PropertyId") == propertyId).S("IsOrdered"));

            // Next on a new page with nothing selected takes the "Yes" path, which opens the
            // inspector list.
            Steps.Run(Steps.Vm<HomeInspectionViewModel>(Steps.Push(new HomeInspectionPage())).NextCommand);
            var inspectors = Steps.Vm<VendorRenneZoViewModel>();
            Steps.Wait(() => inspectors.VendorList.FirstOrDefault(v => v.Id == inspectorId));
            Steps.Click(Steps.Find<Button>(AppFixture.CurrentPage, b => b.ClassId == inspectorId && b.AutomationId == "btnSelect"));
            Steps.Run(inspectors.SubmitCommand);
            Assert.Equal(LocalizationResources.homeInspectionYesConfirmMsg, Steps.Confirmation());
            var ordered = Steps.Stored(app, "homeInspections", h => h.S("PropertyId") == propertyId);
            Assert.Equal("True", ordered.S("IsOrdered"));
            Assert.Contains(inspectorId, ordered.S("SelectedVendorIds"));
        }

        // J36: a past slot is refused; a future free slot of the vendor is booked with a description; Continue returns to the calendar.
        [Fact]
        public void AnAppointmentIsBookedInAVendorsFutureSlot()
        {
            var vendorId = Steps.Vendor(Steps.Email("vendor"), "Storage");
            // The two slots fall the day before today and tomorrow. Each gets a new id, which is
            // later used to find the stored event.
            var day = DateTime.Today.AddDays(1);
            var slots = new[] { day.AddDays(-2), day }.Select(d => (id: Guid.NewGuid().ToString(), d)).ToList();
            foreach (var (id, d) in slots)
            {
                // Stores each slot as an "Available" event of the vendor, from 10:00 to 11:00 on
                // its day.
                app.Put("events", $"{{\"Id\":\"{id}\",\"EventId\":\"{id}\",\"UserId\":\"{vendorId}\",\"Type\":\"Available\",\"EventDate\":\"{d:yyyy-MM-dd}T00:00:00\",\"StartTime\":\"{d:yyyy-MM-dd}T10:00:00\",\"EndTime\":\"{d:yyyy-MM-dd}T11:00:00\"}}");
            }
            var sellerId = Steps.SellerWithHome(Steps.Email("seller"), out _);
            var vendors = Steps.RequestService("Storage", "Pests");
            Steps.Wait(() => vendors.VendorList.FirstOrDefault(v => v.Id == vendorId));
            // The calendar icon in the vendor's row opens that vendor's calendar.
            Steps.TapIcon("calendar.png", vendorId);
            var schedule = Steps.Top<CommonCalendarPage>().FindByName<Syncfusion.SfSchedule.XForms.SfSchedule>("schedule");
            foreach (var (_, d) in slots)
            {
                // Selects each slot's day and taps its "10:00 Available" entry. The past slot
                // raises the future-date alert; the future one opens the booking page.
                Steps.Do(() => schedule.SelectedDate = d);
                Steps.Pause();
                Steps.Tap(Steps.Find<Label>(schedule, l => l.Text == "10:00 Available"));
            }
            Assert.Contains("Please select future Date and Time", Steps.Alerts());
            Steps.Top<CommonCalendarEventPage>();
            var booking = Steps.Vm<CommonCalendarEventViewmodel>();
            Steps.Run(booking.ScheduleEventCommand);
            // Booking without a description is refused with the description message.
            Assert.Contains(LocalizationResources.description, Steps.Alerts());
            booking.Description = "Termites";
            Steps.Run(booking.ScheduleEventCommand);
            Steps.Top<EventConfirmationPage>();
            // The booked event is the future slot, now marked with the seller's id as
            // BookedUserId.
            Assert.Equal(sellerId, Steps.Stored(app, "events", e => e.S("Id") == slots[1].id).S("BookedUserId"));
            Steps.Run(Steps.Vm<EventConfirmationViewModel>().ContinueCommand);
            Assert.IsType<CommonCalendarPage>(Steps.Settle());
        }

        // J55: invite someone as an agent; the confirmation shows the invite code and "You have invited" lists them.
        [Fact]
        public void InviteOthersSendsACodeAndListsWhomIInvited()
        {
            Steps.SignUp(Steps.Email("seller"), "SELLER");
            Steps.Run(Steps.Start().HomeOwnerCommand);
            Steps.Push(new SelectRolePage());
            var roles = Steps.Vm<SelecteRoleViewModel>();
            Steps.Run(roles.AddInviteeCommand);
            // Adding an invitee with no role ticked is refused with validateselectrole.
            Assert.Contains(LocalizationResources.validateselectrole, Steps.Alerts());
            roles.IsCheckedAgent = true;
            Steps.Run(roles.AddInviteeCommand);
            Steps.Click(Steps.Find<Button>(Steps.Top<CommonInvitePage>(), b => b.AutomationId == "btnInviteOthers"));
            Steps.Top<CommonInviteInfoPage>();
            var info = Steps.Vm<CommonInviteInfoViewModel>();
            info.Firstname = "Ann";
            info.Email = Steps.Email("ann");
            Steps.Run(info.NextCommand);
            Steps.Top<CommonAdditionalRecipientPage>();
            Steps.Run(Steps.Vm<CommonAdditionalRecipientViewModel>().SubmitInvitations);
            Steps.Top<InvitationConfirmationPage>();
            // Finds the stored invite whose InvitedContact text contains the invitee's e-mail, and
            // takes its code.
            var code = Steps.Stored(app, "invites", i => i.S("InvitedContact").Contains(info.Email)).S("InviteCode");
            Assert.Contains(code, Steps.Vm<InvitationConfirmationViewModel>().InvitationList);
            Steps.Push(new InvitorsPage());
            // The invitation list loads asynchronously, so the test waits for the invitee's entry.
            Assert.NotNull(Steps.Wait(() => Steps.Vm<InvitorsViewModel>().MeltaVanInviteDataList.FirstOrDefault(i => i.InvitedContact?.Email == info.Email)));
        }

        // J57: a suggestion needs a subject and is mailed to support; a call asks before dialling.
        [Fact]
        public void ContactUsMailsASuggestionAndAsksBeforeCalling()
        {
            Steps.SignUp(Steps.Email("user"), "SELLER");
            Steps.Push(new SuggestionPage());
            var suggestion = Steps.Vm<SuggestionViewModel>();
            suggestion.Message = "More photos please";
            Steps.Run(suggestion.SendMailCommand);
            // The subject rule is checked first; YourName, set next, is stored as the mail's
            // Subject.
            Assert.Contains(string.Format(LocalizationResources.validateField, LocalizationResources.subject.ToLower()), Steps.Alerts());
            suggestion.YourName = "Photos";
            Steps.Run(suggestion.SendMailCommand);
            Assert.Contains(LocalizationResources.success, Steps.Alerts());
            Assert.Equal("More photos please", Steps.Stored(app, "outbox", m => m.S("Subject") == "Photos").S("Body"));
            // The phone number passed to the page, 4085550000, is shown in the call prompt as
            // 408-555-0000.
            Steps.Push(new ContactUsPage("Contact", "Bob", "", "", "4085550000"));
            // Page 0 of the contact page holds the call action. Placing the call first asks for
            // confirmation.
            Steps.Run(Steps.Vm<ContactUsViewModel>().Pages[0].Call.PlaceCallCommand);
            Assert.Contains("Would you like to call 408-555-0000?", Steps.Alerts());
        }
    }
}
