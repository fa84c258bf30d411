using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using RenneZo.Mobile;
using Xamarin.Forms;
using Xunit;

namespace RenneZo.Tests
{
    // Issue 10: the app's own services (as App registers them) against the stand-in backend and Azurite.
    [Collection("App")]
    public class BackendTests
    {
        private readonly AppFixture app;

        public BackendTests(AppFixture app)
        {
            this.app = app;
        }

        private static T Service<T>() where T : class => DependencyService.Get<T>();

        private static string Email(string name) => $"{name}-{Guid.NewGuid():N}@example.com";

        private static LoginResponse LogIn(string email, string password = AppFixture.Password)
        {
            AppFixture.LogOut();
            var login = AppFixture.Run(Service<IUserIdentityService>().UserLogin(new Credentials { UserName = email, Password = password }));
            if (login != null)
            {
                AppFixture.Run(Service<IUserService>().GetUserProfile(login.id));
            }
            return login;
        }

        private static void Done()
        {
            AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
            AppFixture.LogOut();
        }

        // Register (unique email), log in with the right and a wrong password, read the profile back.
        [Fact]
        public void RegisterLogInAndReadTheProfileBack()
        {
            var email = Email("login");
            try
            {
                var id = AppFixture.SignUp(email);
                var again = AppFixture.Run(Service<IUserIdentityService>().UserRegister(new AppUser_DTO { AppUser = new AppUser { email = email, userName = email }, Password = "Other#123" }));
                Assert.False(again.succeeded);
                Assert.Contains("already taken", again.errors[0].description);

                Assert.Null(LogIn(email, "Wrong#123"));
                Assert.True(string.IsNullOrEmpty(Settings.IdToken));
                var login = LogIn(email);
                Assert.Equal(id, login.id);
                Assert.Equal(login.auth_token, Settings.IdToken);
                Assert.True(Settings.IsLoggedIn);
                Assert.Equal(id, Settings.LoggedInUserId);
                Assert.Equal(email, Settings.LoggedInUserDetails.Contact.Email);
            }
            finally
            {
                Done();
            }
        }

        // Forgot password puts a code in the outbox; reset password refuses a wrong code and takes the right one.
        [Fact]
        public void ForgotPasswordMailsACodeThatResetPasswordChecks()
        {
            var email = Email("reset");
            try
            {
                AppFixture.SignUp(email);
                AppFixture.LogOut();
                var identity = Service<IUserIdentityService>();
                Assert.Contains(email, AppFixture.Run(identity.Forgotpassword(email)));
                var mail = JArray.Parse(app.Get("outbox")).Last(m => (string)m["To"] == email);
                var code = Regex.Match((string)mail["Body"], @"\d{6}").Value;
                var wrong = code == "000000" ? "111111" : "000000";
                Assert.Equal("Incorrect verification code entered by the user", AppFixture.Run(identity.ResetPassword(email, "New#4567", wrong)));
                Assert.NotNull(LogIn(email));
                Assert.Equal("Success", AppFixture.Run(identity.ResetPassword(email, "New#4567", code)));
                Assert.Null(LogIn(email));
                Assert.NotNull(LogIn(email, "New#4567"));
            }
            finally
            {
                Done();
            }
        }

        // A 401 on an authorised call (unknown token) logs the app out to PreRegistrationPage.
        [Fact]
        public void AnUnknownTokenGets401AndLogsOut()
        {
            try
            {
                var id = AppFixture.SignUp(Email("expired"));
                Settings.IdToken = "unknown-token";
                Assert.Null(AppFixture.Run(Service<IUserService>().GetUserProfile(id)));
                AppFixture.Pump();
                Assert.False(Settings.IsLoggedIn);
                Assert.IsType<PreRegistrationPage>(AppFixture.Navigation.RootPage);
            }
            finally
            {
                Done();
            }
        }

        // An offer saved by a buyer is read back by the seller's role, not by another buyer.
        [Fact]
        public void AnOfferSavedByABuyerIsReadBackByTheSeller()
        {
            var sellerEmail = Email("seller");
            var buyerEmail = Email("buyer");
            var otherEmail = Email("other");
            var listingId = Guid.NewGuid().ToString();
            var propertyId = Guid.NewGuid().ToString();
            try
            {
                var seller = AppFixture.SignUp(sellerEmail);
                var other = AppFixture.SignUp(otherEmail, "BUYER");
                var buyer = AppFixture.SignUp(buyerEmail, "BUYER");
                var offers = Service<IOffersService>();
                var offerId = AppFixture.Run(offers.SaveOffer(new OfferDetailsRequest { ListingId = listingId, PropertyId = propertyId, BuyerId = buyer, SellerId = seller, OfferBy = "BUYER", OfferType = "Offer", OfferPrice = 412000, OfferDateTime = DateTime.UtcNow }));
                Assert.False(string.IsNullOrEmpty(offerId));
                Assert.Equal(offerId, AppFixture.Run(offers.GetMakeOfferDetails(listingId, propertyId, buyer, "BUYER")).Id);

                LogIn(sellerEmail);
                var seen = Assert.Single(AppFixture.Run(offers.GetOffers(listingId, propertyId, seller, "SELLER")));
                Assert.Equal(offerId, seen.Id);
                Assert.Equal(buyer, seen.BuyerId);
                Assert.Equal(412000, seen.OfferPrice);

                LogIn(otherEmail);
                Assert.Empty(AppFixture.Run(offers.GetOffers(listingId, propertyId, other, "BUYER")));
            }
            finally
            {
                Done();
            }
        }

        // Find a Home → filter page → Search lists only active listings that match.
        [Fact]
        public void TheFilterSearchListsOnlyActiveListingsThatMatch()
        {
            var city = "Testburg" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                var owner = AppFixture.SignUp(Email("lister"));
                string Listing(long price, bool post)
                {
                    var saved = AppFixture.Run(Service<IPropertyService>().SaveProperty(new PropertyListingDetail { OwnerId = owner, Address = new Address { StreetAddress = price + " Main St", City = city, StateProvince = "CA", ZipCode5 = "95014" }, House = new SaveHouseRequest { Price = price, BedRooms = 3, Baths = 2 } }));
                    if (post)
                    {
                        Assert.Equal("Posted", AppFixture.Run(Service<IPropertyPosting>().PostProperty(new PropertyPostingRequest { PostingType = "RenneZo", PropertyId = saved.PropertyId, ListingId = saved.ListingId, OwnerId = owner, IsActive = true })));
                    }
                    return saved.PropertyId;
                }
                var match = Listing(300000, true);
                Listing(900000, true);
                Listing(400000, false);

                ((PreRegistrationViewModel)AppFixture.Navigation.RootPage.BindingContext).BuyerCommand.Execute(null);
                AppFixture.Pump();
                var map = Assert.IsType<ForSaleMapPage>(AppFixture.CurrentPage);
                var search = (ForSaleViewModel)map.BindingContext;
                search.FilterCommand.Execute(null);
                AppFixture.Pump();
                var filter = (ForSaleFilterViewModel)Assert.IsType<ForSaleFilterPage>(AppFixture.CurrentPage).BindingContext;
                filter.FilterName = "Mine";
                filter.City = city;
                filter.ZipCode = "95014";
                filter.SelectedState = "CA";
                filter.MaxSelectedPrice = "$500k";
                filter.SearchCommand.Execute(null);
                AppFixture.Pump();
                Assert.Same(map, AppFixture.CurrentPage);
                Assert.Equal(match, Assert.Single(search.HomeListItems).PropertyId);
            }
            finally
            {
                Done();
            }
        }

        // A photo uploaded through the app goes to Azurite (FileStorageUrl from the config) and is served back.
        [Fact]
        public void APhotoUploadedToAzuriteIsServed()
        {
            try
            {
                var id = AppFixture.SignUp(Email("photo"));
                var bytes = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
                var users = Service<IUserService>();
                var url = AppFixture.Run(users.UploadPhoto(id, bytes));
                Assert.Equal(app.Servers.BlobUrl + "/userprofile/" + id + ".jpg", url);
                using (var http = new HttpClient())
                {
                    Assert.Equal(bytes, http.GetByteArrayAsync(url).Result);
                }
                var profile = Settings.LoggedInUserDetails;
                profile.ProfilePicUrl = url;
                Assert.NotNull(AppFixture.Run(users.SaveUserProfile(profile)));
                Assert.Equal(bytes, AppFixture.Run(users.DownloadPhoto(id + ".jpg")));
            }
            finally
            {
                Done();
            }
        }

        // Issue 16: the routes the jobs stopped at.

        /// <summary>A vendor offering a service from a located billing address (as VendorProfileViewModel saves it), logged out.</summary>
        private static string NearVendor(string service)
        {
            var id = Steps.SignUp(Steps.Email("vendor"), "VENDOR", u => u.VendorDetail = new VendorDetail { BusinessName = "Box Co", Services = new List<string> { service },
                BillingAddress = new Address { StreetAddress = "5 Dock Rd", City = "AUSTIN", StateProvince = "TX", ZipCode5 = "78702", Latitude = 30.26f, Longitude = -97.71f } });
            Steps.Reset();
            return id;
        }

        // Item 1 (J31, J46): vendors are found near the seller's home by their billing address, and not far away.
        [Fact]
        public void AVendorIsFoundNearItsBillingAddress()
        {
            Steps.Begin();
            try
            {
                var service = "Gutters" + Guid.NewGuid().ToString("N").Substring(0, 6);
                var vendorId = NearVendor(service);
                var vendors = Service<IVendorService>();
                Assert.Equal(vendorId, Assert.Single(AppFixture.Run(vendors.GetVendors(30.27, -97.72, 5, service))).Id);
                Assert.Empty(AppFixture.Run(vendors.GetVendors(40.7, -74.0, 5, service)));
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 2 (J10): logged out, a PropertyDetail link opens the listing.
        [Fact]
        public void ALoggedOutPropertyLinkOpensTheListing()
        {
            Steps.Begin();
            try
            {
                var owner = Steps.SignUp(Steps.Email("seller"), "SELLER");
                var propertyId = AppFixture.Run(Service<IPropertyService>().SaveProperty(new PropertyListingDetail { OwnerId = owner, Address = new Address { StreetAddress = "4 Elm St", City = "AUSTIN", StateProvince = "TX", ZipCode5 = "78701" },
                    House = new SaveHouseRequest { Price = 300000 }, PhotosUrls = new List<string> { "https://photos.example/4.jpg" } })).PropertyId;
                Steps.Reset();
                Steps.Do(() => ((App)Application.Current).HandleDeepLink("https://public.example/?name=PropertyDetail&param1=&param2=" + propertyId));
                Assert.Equal(propertyId, Steps.Vm<ForSaleListingViewModel>(Steps.Top<ForSaleViewListingPage>())._listItem.PropertyId);
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 3 (J53): an event saved with its day, "hh:mm tt" times and time zone comes back at those times.
        [Fact]
        public void ASavedEventComesBackAtItsTimes()
        {
            Steps.Begin();
            try
            {
                var id = Steps.SignUp(Steps.Email("day"), "SELLER");
                var day = DateTime.Today.AddDays(2);
                var events = Service<IUserActivitiesService>();
                Assert.NotEmpty(AppFixture.Run(events.SaveEvent(new Events { UserId = id, Type = "Showing", EventDate = day, EventStartTime = "02:30 PM", EventEndTime = "03:15 PM",
                    TimeZone = Service<ICommonUtils>().CurrentTimeZone(), MailRecipients = new List<string>() })));
                var saved = Assert.Single(AppFixture.Run(events.GetUserEventsByUser(id, false))).Event;
                Assert.Equal((day.AddHours(14.5), day.AddHours(15.25)), (saved.StartTime, saved.EndTime));
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 4 (J56, D08): the Agreements page gets a one-page PDF from the CDN.
        [Fact]
        public void TheAgreementsPageGetsAPdf()
        {
            Steps.Begin();
            try
            {
                var viewer = Steps.Push(new AgreementsPrivacyPage(null, Configuration.AgreementsContentUrl, "Agreement")).FindByName<Syncfusion.SfPdfViewer.XForms.SfPdfViewer>("pdfViewerControl");
                var pdf = new StreamReader(Steps.Wait(() => viewer.SaveDocument())).ReadToEnd();
                Assert.StartsWith("%PDF-", pdf);
                Assert.Contains("/Count 1", pdf);
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 5 (J17): the buyer's offers carry the property's address, and a counter-offer its category.
        [Fact]
        public void TheBuyersOffersCarryTheAddressAndCategory()
        {
            Steps.Begin();
            try
            {
                var seller = Steps.SellerWithHome(Steps.Email("seller"), out var propertyId);
                var listingId = Configuration.ListingId;
                var buyer = Steps.SignUp(Steps.Email("buyer"), "BUYER");
                var offers = Service<IOffersService>();
                var offer = new OfferDetailsRequest { ListingId = listingId, PropertyId = propertyId, BuyerId = buyer, SellerId = seller, OfferBy = "BUYER", OfferType = "OriginalOffer", OfferPrice = 400000, OfferDateTime = DateTime.UtcNow };
                offer.Id = AppFixture.Run(offers.SaveOffer(offer));
                offer.OfferType = "CounterOffer";
                AppFixture.Run(offers.SaveOffer(offer));
                var seen = AppFixture.Run(offers.GetOffers(listingId, propertyId, buyer, "BUYER"));
                Assert.Equal(new[] { "9 Elm St", "9 Elm St" }, seen.Select(o => o.PropertyAddress?.StreetAddress));
                Assert.Equal(new[] { "Original Offer", "Counter Offer" }, seen.Select(o => o.OfferCategory));
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 6 (J31 → J34, J35): a Find-a-Professional request is under Current Project; its invoices and quotes show the vendor.
        [Fact]
        public void AFindAProfessionalRequestShowsWithTheVendorsInvoicesAndQuotes()
        {
            Steps.Begin();
            try
            {
                var vendorId = NearVendor("Roofing");
                var seller = Steps.SignUp(Steps.Email("seller"), "SELLER");
                var home = AppFixture.Run(Service<IPropertyService>().SaveSearchProperty(new PropertyListingDetail { OwnerId = seller, Address = new Address { StreetAddress = "3 Oak St", City = "AUSTIN", StateProvince = "TX", ZipCode5 = "78701" } }));
                Assert.True(AppFixture.Run(Service<IPreListingServices>().SaveHomeServices(new HomeServiceRequest { ByteFiles = new List<byte[]>(), Type = "Roofing", Title = "Leak", OwnerId = seller, PropertyId = home.PropertyId, ListingId = home.ListingId, SelectedVendorIds = new List<string> { vendorId } })));
                var vm = new SellerRequestViewModel("findpro");
                Assert.Equal("3 Oak St, AUSTIN, TX 78701", Steps.Wait(() => vm.PropertyPickerList.FirstOrDefault()));
                var request = Assert.Single(AppFixture.Run(Service<IHomeService>().GetHomeServiceRequests(home.PropertyId, home.ListingId)));
                var ids = $"\"vendorId\":\"{vendorId}\",\"clientId\":\"{seller}\",\"propertyId\":\"{home.PropertyId}\",\"listingId\":\"{home.ListingId}\",\"homeServiceId\":\"{request.HomeServiceId}\"";
                app.Put("invoices", "{" + ids + ",\"serviceTitle\":\"Leak\",\"totalAmount\":120}");
                app.Put("quotes", "{" + ids + ",\"serviceTitle\":\"Leak\",\"amount\":100}");
                var invoice = Assert.Single(AppFixture.Run(Service<IVendorInvoiceService>().GetInvoicesBySeller(home.PropertyId, home.ListingId))).ProspectClient;
                Assert.Equal((vendorId, "5 Dock Rd"), (invoice.UserId, invoice.Address.StreetAddress));
                var quote = Assert.Single(AppFixture.Run(Service<IHomeService>().GetQuotesByListingId(home.ListingId, home.PropertyId, request.HomeServiceId)));
                Assert.Equal("5 Dock Rd", quote.Address.StreetAddress);
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 6 (J32, J33): a request or inspection sent to an own vendor also reaches the app vendors ticked beside it.
        [Fact]
        public void AnOwnVendorsRequestAlsoReachesTheTickedVendors()
        {
            Steps.Begin();
            try
            {
                var vendorId = NearVendor("Home Inspector");
                var seller = Steps.SellerWithHome(Steps.Email("seller"), out var propertyId);
                var own = Steps.Email("own");
                var ticked = new List<string> { vendorId };
                AppFixture.Run(Service<IVendorService>().SaveOwnVendor(new HomeServiceWithOwnVendor { HomeService = new HomeServiceRequest { ByteFiles = new List<byte[]>(), Type = "Home Inspector", Title = "Attic", OwnerId = seller, PropertyId = propertyId, SelectedVendorIds = ticked }, UserOwnVendor = new UserOwnVendor { UserId = seller, Contact = new Contact { Email = own } } }));
                AppFixture.Run(Service<IPreListingServices>().SaveHomeInspectionWithOwnVendor(new HomeInspectionWithOwnVendor { HomeInspection = new HomeInspection { IsOrdered = true, OwnerId = seller, PropertyId = propertyId, SelectedVendorIds = ticked }, UserOwnVendor = new UserOwnVendor { UserId = seller, VendorName = "Ann", Contact = new Contact { Email = own } } }));
                var reached = AppFixture.Run(Service<IVendorService>().GetVendorServiceRequests(vendorId)).Select(r => r.ServiceRequest.ServiceTitle);
                Assert.Equal(new[] { "Attic", "Home Inspection" }, reached);
                Assert.Equal("True", Steps.Stored(app, "homeInspections", h => h.S("PropertyId") == propertyId).S("IsOrdered"));
                Assert.Contains("home inspection of 9 Elm St", Steps.Stored(app, "outbox", m => m.S("To") == own).S("Body"));
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 6 (J36): a booked slot comes back booked.
        [Fact]
        public void ABookedSlotComesBackBooked()
        {
            Steps.Begin();
            try
            {
                var vendorId = NearVendor("Storage");
                var slot = Guid.NewGuid().ToString();
                app.Put("events", $"{{\"Id\":\"{slot}\",\"EventId\":\"{slot}\",\"UserId\":\"{vendorId}\",\"Type\":\"Available\"}}");
                var seller = Steps.SignUp(Steps.Email("seller"), "SELLER");
                var events = Service<IEventsService>();
                Assert.NotEmpty(AppFixture.Run(events.BookUserSlot(new UserCalendarSlotEditParams { EventId = slot, EventUserId = vendorId, BookingUserId = seller })));
                Assert.Equal("Booked", Assert.Single(AppFixture.Run(events.GetAvailableSlotsByUser(vendorId))).Event.Type);
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 7 (J51): saving a bank account keeps the stored card.
        [Fact]
        public void SavingABankAccountKeepsTheCard()
        {
            Steps.Begin();
            try
            {
                var id = Steps.SignUp(Steps.Email("payout"), "MLM");
                var sales = Service<IDirectSales>();
                AppFixture.Run(sales.SaveCreditCardDetails(new Payment_DTO { UserId = id, CardDetails_DTO = new CardDetails_DTO { ExpDate = "0331" } }));
                AppFixture.Run(sales.SaveACHDetails(new Payment_DTO { UserId = id, BankAccountDetails_DTO = new BankAccountDetails_DTO { BankAccountNumber = "12345678" } }));
                var stored = AppFixture.Run(sales.GetCreditCardDetails(id, "MLM"));
                Assert.Equal(("0331", "12345678"), (stored.CardDetails_DTO?.ExpDate, stored.BankAccountDetails_DTO?.BankAccountNumber));
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 8 (J08, L03): a trial registration gives the role until the fixed trial date; an expired unpaid trial stays stopped after a profile save.
        [Fact]
        public void ATrialRegistrationGivesTheRoleUntilItsDate()
        {
            Steps.Begin();
            try
            {
                var id = Steps.SignUp(Steps.Email("trial"), "SELLER");
                var users = Service<IUserService>();
                AppFixture.Run(users.SaveUserRegistration(new RegistrationDetail { UserId = id, MembershipDetail = new MembershipDetail { VendorMembershipDetail = new RoleMembershipDetail { IsTrial = true } } }));
                var profile = AppFixture.Run(users.GetUserProfile(id));
                Assert.Contains("VENDOR", profile.Roles);
                Assert.Equal(DateTime.UtcNow.Date.AddDays(30), profile.VendorDetail.TrialExpiryDate?.ToUniversalTime());
                Assert.True(AppFixture.Run(Utility.IsVendorPaymentDone()));

                var stored = Steps.Stored(app, "profiles", p => p.S("Id") == id);
                stored["VendorDetail"]["TrialExpiryDate"] = DateTime.UtcNow.Date.AddDays(-1).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
                app.Put("profiles", stored.ToString());
                (profile.Roles, profile.VendorDetail) = (new List<string> { "SELLER" }, new VendorDetail { BusinessName = "Box Co" });
                AppFixture.Run(users.SaveUserProfile(profile));
                Assert.Contains("VENDOR", AppFixture.Run(users.GetUserProfile(id)).Roles);
                Assert.False(AppFixture.Run(Utility.IsVendorPaymentDone()));
            }
            finally
            {
                Steps.End();
            }
        }
    }
}
