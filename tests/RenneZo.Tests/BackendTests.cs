/*
 * Exercises the services that App registers, end to end against the backend and blob storage of
 * the shared AppFixture, and drives pages through the Steps helpers where a result only shows on
 * screen. The earlier tests log in and out through the local LogIn and Done helpers, which call
 * AppFixture.LogOut directly. The later tests wrap their body in Steps.Begin and Steps.End, so old
 * alerts are drained first and the app is reset to the start page even after a failed assertion.
 * Each test makes its own emails, cities or service names from fresh GUIDs, so documents that
 * earlier tests left in the shared backend collections are not picked up by its queries. Results
 * are read back through the same service interfaces, or straight from the backend's test
 * collections with Steps.Stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Mobile.ViewModels;
using RenneZo.Models;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Button = Xamarin.Forms.Button;
using Entry = Xamarin.Forms.Entry;
using Label = Xamarin.Forms.Label;
using ListView = Xamarin.Forms.ListView;
using PreRegistrationPage = RenneZo.Mobile.PreRegistrationPage;

namespace RenneZo.Tests
{
    // Issue 10: the app's own services (as App registers them) against the stand-in backend and Azurite.
    [Collection("App")]
    public class BackendTests
    {
        /// <summary>
        /// The one fixture of the App collection; it gives the backend's test routes (Get, Put) and
        /// the servers' addresses.
        /// </summary>
        private readonly AppFixture app;

        /// <summary>
        /// xUnit passes in the shared AppFixture. Unlike AgentJobTests, nothing is reset here, so
        /// each test cleans up after itself in its finally block.
        /// </summary>
        public BackendTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Resolves the implementation that App registered with DependencyService, so calls go
        /// through the app's own service code.
        /// </summary>
        private static T Service<T>() where T : class => DependencyService.Get<T>();

        private static string Email(string name) => $"{name}-{Guid.NewGuid():N}@example.com";

        /// <summary>
        /// Logs out first so no earlier token or profile is left. It then logs in through the
        /// identity service, and on success fetches the profile by the returned id. A refused login
        /// gives null, and then no profile is fetched.
        /// </summary>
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

        /// <summary>
        /// Pops back to the root page and then logs out. It is called from finally, so it also runs
        /// after a failed assertion.
        /// </summary>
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
                // A second registration with the same email and a different password must be
                // refused, with "already taken" in its first error.
                var again = AppFixture.Run(Service<IUserIdentityService>().UserRegister(new AppUser_DTO { AppUser = new AppUser { email = email, userName = email }, Password = "Other#123" }));
                Assert.False(again.succeeded);
                Assert.Contains("already taken", again.errors[0].description);

                // A wrong password gives no login. Because LogIn logged out first, no token from
                // the sign-up may remain either.
                Assert.Null(LogIn(email, "Wrong#123"));
                Assert.True(string.IsNullOrEmpty(Settings.IdToken));
                var login = LogIn(email);
                Assert.Equal(id, login.id);
                // The token from the login response is the one kept in Settings for later
                // authorised calls.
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
                // The answer contains the email. The code itself is only found in the mail that
                // the backend records in its outbox collection.
                Assert.Contains(email, AppFixture.Run(identity.Forgotpassword(email)));
                // Last picks the newest mail to this address, and it throws if there is none,
                // which fails the test.
                var mail = JArray.Parse(app.Get("outbox")).Last(m => (string)m["To"] == email);
                // The first run of six digits in the body is taken as the code.
                var code = Regex.Match((string)mail["Body"], @"\d{6}").Value;
                // The wrong code is any six digits other than the real one: 000000, or 111111 if
                // the real code happens to be 000000.
                var wrong = code == "000000" ? "111111" : "000000";
                Assert.Equal("Incorrect verification code entered by the user", AppFixture.Run(identity.ResetPassword(email, "New#4567", wrong)));
                // A refused reset must leave the old password working.
                Assert.NotNull(LogIn(email));
                Assert.Equal("Success", AppFixture.Run(identity.ResetPassword(email, "New#4567", code)));
                // After the successful reset, the old password is refused and only the new one
                // logs in.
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
                // A token that the backend never issued makes the next authorised call fail, and
                // the profile call then gives null.
                Settings.IdToken = "unknown-token";
                Assert.Null(AppFixture.Run(Service<IUserService>().GetUserProfile(id)));
                // Pump lets the queued logout and page change run before the checks below.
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
                // The other buyer is signed up before the real buyer. SignUp leaves the last user
                // logged in, so the offer below is saved in the buyer's session.
                var other = AppFixture.SignUp(otherEmail, "BUYER");
                var buyer = AppFixture.SignUp(buyerEmail, "BUYER");
                var offers = Service<IOffersService>();
                var offerId = AppFixture.Run(offers.SaveOffer(new OfferDetailsRequest { ListingId = listingId, PropertyId = propertyId, BuyerId = buyer, SellerId = seller, OfferBy = "BUYER", OfferType = "Offer", OfferPrice = 412000, OfferDateTime = DateTime.UtcNow }));
                Assert.False(string.IsNullOrEmpty(offerId));
                // The buyer reads their own offer back by listing, property and buyer id.
                Assert.Equal(offerId, AppFixture.Run(offers.GetMakeOfferDetails(listingId, propertyId, buyer, "BUYER")).Id);

                LogIn(sellerEmail);
                // As the seller, exactly one offer comes back for this listing and property,
                // carrying the saved buyer, id and price.
                var seen = Assert.Single(AppFixture.Run(offers.GetOffers(listingId, propertyId, seller, "SELLER")));
                Assert.Equal(offerId, seen.Id);
                Assert.Equal(buyer, seen.BuyerId);
                Assert.Equal(412000, seen.OfferPrice);

                LogIn(otherEmail);
                // Another buyer asking with their own id sees no offers.
                Assert.Empty(AppFixture.Run(offers.GetOffers(listingId, propertyId, other, "BUYER")));
            }
            finally
            {
                Done();
            }
        }

        // Find a Home → filter page → Search lists only active listings that match, a minimum year built alone and a maximum HOA fee included.
        [Fact]
        public void TheFilterSearchListsOnlyActiveListingsThatMatch()
        {
            // A random city keeps listings from other runs out of this search.
            var city = "Testburg" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                var owner = AppFixture.SignUp(Email("lister"));
                // Saves a condo with fixed beds, baths, year built and zip in the random city.
                // When post is true, it posts the home as active. hoa defaults to 100. Returns the
                // property id.
                string Listing(long price, bool post, int hoa = 100)
                {
                    var saved = AppFixture.Run(Service<IPropertyService>().SaveProperty(new PropertyListingDetail { OwnerId = owner, Address = new Address { StreetAddress = price + " Main St", City = city, StateProvince = "CA", ZipCode5 = "95014" }, House = new SaveHouseRequest { HomeType = "Condo", Price = price, BedRooms = 3, Baths = 2, YearBuilt = "2005", MonthlyHoaDues = hoa } }));
                    if (post)
                    {
                        Assert.Equal("Posted", AppFixture.Run(Service<IPropertyPosting>().PostProperty(new PropertyPostingRequest { PostingType = "RenneZo", PropertyId = saved.PropertyId, ListingId = saved.ListingId, OwnerId = owner, IsActive = true })));
                    }
                    return saved.PropertyId;
                }
                // Only this home passes every filter: it is posted, 300000 is within $500k, and
                // its dues of 100 are at most 300. The 900000 home is over the price limit, the
                // 400000 home is never posted, and the 350000 home has dues of 500, above the 300
                // limit.
                var match = Listing(300000, true);
                Listing(900000, true);
                Listing(400000, false);
                Listing(350000, true, 500);

                ((PreRegistrationViewModel)AppFixture.Navigation.RootPage.BindingContext).BuyerCommand.Execute(null);
                // Pump runs the navigation that BuyerCommand queued, so the map page is on top
                // before it is checked.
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
                // A year built picked as a minimum only sets no maximum.
                filter.MinSelectedYearBuilt = "2000";
                // A maximum HOA fee beside a home type leaves out the home with higher dues.
                filter.SelectedPropertyType = "Condo";
                filter.SelectedMaxHoaFee = "300";
                filter.SearchCommand.Execute(null);
                AppFixture.Pump();
                // Search goes back to the same map page instance and fills its view model's list
                // instead of pushing a new page.
                Assert.Same(map, AppFixture.CurrentPage);
                Assert.Equal(match, Assert.Single(search.HomeListItems).PropertyId);
                // Saved, then reopened from the list of saved searches, it searches with its HOA limit again.
                search.SaveCommand.Execute(null);
                AppFixture.Pump();
                // Once a search is saved, the filter command opens the list of saved searches
                // rather than the filter page, as the next check shows.
                search.FilterCommand.Execute(null);
                AppFixture.Pump();
                var list = (ForSaleFilterViewModel)Assert.IsType<FilterListPage>(AppFixture.CurrentPage).BindingContext;
                // Wait retries until the list holds exactly one saved filter (SingleOrDefault
                // throws on more). Tapping its row reopens the filled filter page.
                Steps.TapRow(Steps.Wait(() => list.PropertyFilters?.SingleOrDefault()));
                AppFixture.Pump();
                ((ForSaleFilterViewModel)Assert.IsType<ForSaleFilterPage>(AppFixture.CurrentPage).BindingContext).SearchCommand.Execute(null);
                AppFixture.Pump();
                // The same single match shows that the HOA limit and the other criteria survived
                // saving and reloading.
                Assert.Equal(match, Assert.Single(search.HomeListItems).PropertyId);
            }
            finally
            {
                Done();
            }
        }

        // A photo uploaded through the app goes to Azurite (FileStorageUrl from the config) and is served back; a failed upload gives no address.
        [Fact]
        public void APhotoUploadedToAzuriteIsServed()
        {
            try
            {
                var id = AppFixture.SignUp(Email("photo"));
                // 3000 bytes of a fixed pattern, i*7 wrapped to a byte (i = 37 gives 259, stored
                // as 3), so the download can be compared byte for byte.
                var bytes = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
                var users = Service<IUserService>();
                var url = AppFixture.Run(users.UploadPhoto(id, bytes));
                // The address is the blob endpoint, then the userprofile container, then the
                // profile id with .jpg.
                Assert.Equal(app.Servers.BlobUrl + "/userprofile/" + id + ".jpg", url);
                using (var http = new HttpClient())
                {
                    Assert.Equal(bytes, http.GetByteArrayAsync(url).Result);
                }
                // The logged-in profile from SignUp gets the photo address and is saved again.
                var profile = Settings.LoggedInUserDetails;
                profile.ProfilePicUrl = url;
                Assert.NotNull(AppFixture.Run(users.SaveUserProfile(profile)));
                // DownloadPhoto takes only the blob name, which is the id plus .jpg.
                Assert.Equal(bytes, AppFixture.Run(users.DownloadPhoto(id + ".jpg")));
                // A failed upload gives no address.
                var storage = Configuration.FileStorageUrl;
                // A listener bound to port 0 gets a free loopback port. Stopping it right away
                // leaves a port with nothing listening, so the upload's connection is refused.
                var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                closed.Start();
                Configuration.FileStorageUrl = "http://127.0.0.1:" + ((System.Net.IPEndPoint)closed.LocalEndpoint).Port + "/devstoreaccount1";
                closed.Stop();
                try
                {
                    Assert.Null(AppFixture.Run(users.UploadPhoto(id, bytes)));
                }
                finally
                {
                    // Restored in finally, so later tests upload to the working storage again.
                    Configuration.FileStorageUrl = storage;
                }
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
            // Signs up through Steps with a callback that fills in the vendor details before the
            // profile is saved. The billing address carries coordinates that the vendor search is
            // expected to match against.
            var id = Steps.SignUp(Steps.Email("vendor"), "VENDOR", u => u.VendorDetail = new VendorDetail { BusinessName = "Box Co", Services = new List<string> { service },
                BillingAddress = new Address { StreetAddress = "5 Dock Rd", City = "AUSTIN", StateProvince = "TX", ZipCode5 = "78702", Latitude = 30.26f, Longitude = -97.71f } });
            // Reset logs the vendor out, so the caller goes on from the start page.
            Steps.Reset();
            return id;
        }

        // Item 1 (J31, J46): vendors are found near the seller's home by their billing address, and not far away.
        [Fact]
        public void AVendorIsFoundNearItsBillingAddress()
        {
            // Begin settles the app and drains alerts from earlier tests, and End in finally
            // resets it. The tests below follow the same pattern.
            Steps.Begin();
            try
            {
                // A service name unique to this run, so only this vendor can offer it.
                var service = "Gutters" + Guid.NewGuid().ToString("N").Substring(0, 6);
                var vendorId = NearVendor(service);
                var vendors = Service<IVendorService>();
                // A point about a hundredth of a degree from the billing address (30.26, -97.71),
                // with 5 as the radius argument, finds exactly this vendor. A point near 40.7,
                // -74.0 is far away and finds no one.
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
                // Reset logs out, so the link is handled with no session.
                Steps.Reset();
                // The link names the PropertyDetail route, leaves param1 empty and passes the
                // property id as param2. Do runs it and settles the navigation it causes.
                Steps.Do(() => ((App)Application.Current).HandleDeepLink("https://public.example/?name=PropertyDetail&param1=&param2=" + propertyId));
                // The listing page's view model holds the item it opened, and that item must be
                // the property saved above.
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
                // The times are given as 12-hour text with AM/PM, together with the device's
                // current time zone.
                Assert.NotEmpty(AppFixture.Run(events.SaveEvent(new Events { UserId = id, Type = "Showing", EventDate = day, EventStartTime = "02:30 PM", EventEndTime = "03:15 PM",
                    TimeZone = Service<ICommonUtils>().CurrentTimeZone(), MailRecipients = new List<string>() })));
                var saved = Assert.Single(AppFixture.Run(events.GetUserEventsByUser(id, false))).Event;
                // 02:30 PM is 14.5 hours after midnight and 03:15 PM is 15.25 hours, so the stored
                // start and end are the day plus those hours.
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
                // FindByName gets the viewer by its XAML name. SaveDocument gives the loaded
                // document as a stream, and Wait retries while it is still null.
                var viewer = Steps.Push(new AgreementsPrivacyPage(null, Configuration.AgreementsContentUrl, "Agreement")).FindByName<Syncfusion.SfPdfViewer.XForms.SfPdfViewer>("pdfViewerControl");
                var pdf = new StreamReader(Steps.Wait(() => viewer.SaveDocument())).ReadToEnd();
                // A PDF file begins with the %PDF- header, and "/Count 1" in its page tree means a
                // single page.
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
                // Both offers are filed under Configuration.ListingId with the home's property id,
                // and are read back with the same pair.
                var listingId = Configuration.ListingId;
                var buyer = Steps.SignUp(Steps.Email("buyer"), "BUYER");
                var offers = Service<IOffersService>();
                var offer = new OfferDetailsRequest { ListingId = listingId, PropertyId = propertyId, BuyerId = buyer, SellerId = seller, OfferBy = "BUYER", OfferType = "OriginalOffer", OfferPrice = 400000, OfferDateTime = DateTime.UtcNow };
                // Saving gives the offer id, which is put on the request. Saving it again as
                // CounterOffer is read back as a second offer after the first.
                offer.Id = AppFixture.Run(offers.SaveOffer(offer));
                offer.OfferType = "CounterOffer";
                AppFixture.Run(offers.SaveOffer(offer));
                var seen = AppFixture.Run(offers.GetOffers(listingId, propertyId, buyer, "BUYER"));
                // 9 Elm St is the street of the home that SellerWithHome saves, and both offers
                // must carry it.
                Assert.Equal(new[] { "9 Elm St", "9 Elm St" }, seen.Select(o => o.PropertyAddress?.StreetAddress));
                // The category comes back as words: OriginalOffer as "Original Offer" and
                // CounterOffer as "Counter Offer".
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
                // SaveSearchProperty stores a home with only an address. Its property and listing
                // ids tie together the request, the invoice and the quote below.
                var home = AppFixture.Run(Service<IPropertyService>().SaveSearchProperty(new PropertyListingDetail { OwnerId = seller, Address = new Address { StreetAddress = "3 Oak St", City = "AUSTIN", StateProvince = "TX", ZipCode5 = "78701" } }));
                // The request has no files and names this vendor as its only selected vendor.
                Assert.True(AppFixture.Run(Service<IPreListingServices>().SaveHomeServices(new HomeServiceRequest { ByteFiles = new List<byte[]>(), Type = "Roofing", Title = "Leak", OwnerId = seller, PropertyId = home.PropertyId, ListingId = home.ListingId, SelectedVendorIds = new List<string> { vendorId } })));
                // A new view model in findpro mode loads the seller's homes into its picker, each
                // shown as one address line.
                var vm = new SellerRequestViewModel("findpro");
                // The line is street, city, state and zip, with commas after the street and the
                // city.
                Assert.Equal("3 Oak St, AUSTIN, TX 78701", Steps.Wait(() => vm.PropertyPickerList.FirstOrDefault()));
                var request = Assert.Single(AppFixture.Run(Service<IHomeService>().GetHomeServiceRequests(home.PropertyId, home.ListingId)));
                // The five ids that the invoice and the quote share, written as JSON members and
                // put straight into the backend collections.
                var ids = $"\"vendorId\":\"{vendorId}\",\"clientId\":\"{seller}\",\"propertyId\":\"{home.PropertyId}\",\"listingId\":\"{home.ListingId}\",\"homeServiceId\":\"{request.HomeServiceId}\"";
                app.Put("invoices", "{" + ids + ",\"serviceTitle\":\"Leak\",\"totalAmount\":120}");
                app.Put("quotes", "{" + ids + ",\"serviceTitle\":\"Leak\",\"amount\":100}");
                var invoice = Assert.Single(AppFixture.Run(Service<IVendorInvoiceService>().GetInvoicesBySeller(home.PropertyId, home.ListingId))).ProspectClient;
                // The invoice's client entry is the vendor, shown with the billing street given in
                // NearVendor.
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
                // The same list ticks the app vendor on both the service request and the
                // inspection.
                var ticked = new List<string> { vendorId };
                AppFixture.Run(Service<IVendorService>().SaveOwnVendor(new HomeServiceWithOwnVendor { HomeService = new HomeServiceRequest { ByteFiles = new List<byte[]>(), Type = "Home Inspector", Title = "Attic", OwnerId = seller, PropertyId = propertyId, SelectedVendorIds = ticked }, UserOwnVendor = new UserOwnVendor { UserId = seller, Contact = new Contact { Email = own } } }));
                AppFixture.Run(Service<IPreListingServices>().SaveHomeInspectionWithOwnVendor(new HomeInspectionWithOwnVendor { HomeInspection = new HomeInspection { IsOrdered = true, OwnerId = seller, PropertyId = propertyId, SelectedVendorIds = ticked }, UserOwnVendor = new UserOwnVendor { UserId = seller, VendorName = "Ann", Contact = new Contact { Email = own } } }));
                // The vendor receives both, in order: the service under its title and the
                // inspection as "Home Inspection".
                var reached = AppFixture.Run(Service<IVendorService>().GetVendorServiceRequests(vendorId)).Select(r => r.ServiceRequest.ServiceTitle);
                Assert.Equal(new[] { "Attic", "Home Inspection" }, reached);
                Assert.Equal("True", Steps.Stored(app, "homeInspections", h => h.S("PropertyId") == propertyId).S("IsOrdered"));
                // The own vendor is reached by mail, and the body names the home's street.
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
                // An Available slot for the vendor is written straight into the events collection,
                // with Id and EventId set to the same value.
                app.Put("events", $"{{\"Id\":\"{slot}\",\"EventId\":\"{slot}\",\"UserId\":\"{vendorId}\",\"Type\":\"Available\"}}");
                var seller = Steps.SignUp(Steps.Email("seller"), "SELLER");
                var events = Service<IEventsService>();
                // The seller books the slot, and the booking call must answer with something
                // non-empty.
                Assert.NotEmpty(AppFixture.Run(events.BookUserSlot(new UserCalendarSlotEditParams { EventId = slot, EventUserId = vendorId, BookingUserId = seller })));
                Assert.Equal("Booked", Assert.Single(AppFixture.Run(events.GetAvailableSlotsByUser(vendorId))).Event.Type);
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 7 (J51): saving a bank account keeps the stored card; saved payment details are answered back.
        [Fact]
        public void SavingABankAccountKeepsTheCard()
        {
            Steps.Begin();
            try
            {
                var id = Steps.SignUp(Steps.Email("payout"), "MLM");
                var sales = Service<IDirectSales>();
                // The card and the bank account are saved by two separate calls, card first.
                AppFixture.Run(sales.SaveCreditCardDetails(new Payment_DTO { UserId = id, CardDetails_DTO = new CardDetails_DTO { ExpDate = "0331" } }));
                AppFixture.Run(sales.SaveACHDetails(new Payment_DTO { UserId = id, BankAccountDetails_DTO = new BankAccountDetails_DTO { BankAccountNumber = "12345678" } }));
                var stored = AppFixture.Run(sales.GetCreditCardDetails(id, "MLM"));
                // Both come back after the second save: the card's expiry unchanged, and the
                // account number as its last four digits (12345678 gives 5678).
                Assert.Equal(("0331", "5678"), (stored.CardDetails_DTO?.ExpDate, stored.BankAccountDetails_DTO?.BankAccountNumber));
                // Saved payment details answer with the server's record.
                Assert.NotNull(AppFixture.Run(Service<IUserSettingsService>().SavePaymentDetails(id, new PaymentDetailsRequest { FirstName = "Ann" })));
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
                // Only a vendor membership marked as a trial is sent.
                AppFixture.Run(users.SaveUserRegistration(new RegistrationDetail { UserId = id, MembershipDetail = new MembershipDetail { VendorMembershipDetail = new RoleMembershipDetail { IsTrial = true } } }));
                var profile = AppFixture.Run(users.GetUserProfile(id));
                // The trial registration adds VENDOR to the roles of a user who signed up as
                // SELLER.
                Assert.Contains("VENDOR", profile.Roles);
                // The expiry is the UTC date 30 days ahead, compared in UTC.
                Assert.Equal(DateTime.UtcNow.Date.AddDays(30), profile.VendorDetail.TrialExpiryDate?.ToUniversalTime());
                // While the trial runs, the payment check passes.
                Assert.True(AppFixture.Run(Utility.IsVendorPaymentDone()));

                var stored = Steps.Stored(app, "profiles", p => p.S("Id") == id);
                // The stored expiry is set to midnight UTC yesterday, written as ISO text with Z,
                // and put back through the test route.
                stored["VendorDetail"]["TrialExpiryDate"] = DateTime.UtcNow.Date.AddDays(-1).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
                app.Put("profiles", stored.ToString());
                (profile.Roles, profile.VendorDetail) = (new List<string> { "SELLER" }, new VendorDetail { BusinessName = "Box Co" });
                // The profile saved from the app leaves VENDOR out and carries new vendor details.
                // The next read must still list VENDOR.
                AppFixture.Run(users.SaveUserProfile(profile));
                Assert.Contains("VENDOR", AppFixture.Run(users.GetUserProfile(id)).Roles);
                // With the trial over and nothing paid, the payment check now fails.
                Assert.False(AppFixture.Run(Utility.IsVendorPaymentDone()));
            }
            finally
            {
                Steps.End();
            }
        }

        // Issue 21: the answers that left jobs without their result.

        // Items 1, 2 (J18, J36): an agent's slot saved through the app is booked from the engage page's calendar, with the description.
        [Fact]
        public void AnAgentsSavedSlotIsBookedWithTheDescription()
        {
            Steps.Begin();
            try
            {
                var agentId = Steps.SignUp(Steps.Email("agent"), "AGENT");
                // Tomorrow, with a one-hour Available slot saved through the same service the app
                // uses.
                var day = DateTime.Today.AddDays(1);
                AppFixture.Run(Service<IUserActivitiesService>().SaveEvent(new Events { UserId = agentId, Type = "Available", EventDate = day, EventStartTime = "10:00 AM", EventEndTime = "11:00 AM",
                    TimeZone = Service<ICommonUtils>().CurrentTimeZone(), MailRecipients = new List<string>() }));
                // Reset logs the agent out before the seller is made.
                Steps.Reset();
                var seller = Steps.SellerWithHome(Steps.Email("seller"), out _);
                var page = Steps.Push(new EngageAgentPage(EngageAgentType.SELLER));
                // Waits until the agent appears in the engage page's list, so their row and icons
                // exist.
                Steps.Wait(() => ((EngageAgentViewModel)page.BindingContext).AgentList.FirstOrDefault(a => a.Id == agentId));
                // The calendar icon in the agent's row opens that agent's calendar.
                Steps.TapIcon("calendar.png", agentId);
                var schedule = Steps.Top<CommonCalendarPage>().FindByName<SfSchedule>("schedule");
                // The date is set inside Do, so the schedule redraws that day before the label is
                // searched for.
                Steps.Do(() => schedule.SelectedDate = day);
                // The slot is found by its label, which is the start time followed by the slot
                // type.
                Steps.Tap(Steps.Find<Label>(schedule, l => l.Text == "10:00 Available"));
                var booking = Steps.Vm<CommonCalendarEventViewmodel>(Steps.Top<CommonCalendarEventPage>());
                booking.Description = "Tour";
                Steps.Run(booking.ScheduleEventCommand);
                // The agent's last events document is the slot, now showing the seller as booker
                // and the entered description.
                var slot = Steps.Stored(app, "events", e => e.S("UserId") == agentId);
                Assert.Equal((seller, "Tour"), (slot.S("BookedUserId"), slot.S("Description")));
            }
            finally
            {
                Steps.End();
            }
        }

        // Items 6, 7 (J18): "Beverly Hills CA 90210" finds the agent there and not one 350 miles away; the agent's page shows their name and office.
        [Fact]
        public void TheAgentNearAZipIsFoundAndShowsTheirOffice()
        {
            Steps.Begin();
            try
            {
                // Signs up an agent, with a callback that sets an address with coordinates on the
                // profile before it is saved.
                string Agent(string street, string city, string zip, float lat, float lng) => Steps.SignUp(Steps.Email("agent"), "AGENT",
                    u => u.Address = new Address { StreetAddress = street, City = city, StateProvince = "CA", ZipCode5 = zip, Latitude = lat, Longitude = lng });
                // Beverly Hills at 34.07, -118.40. The second agent, at 37.80, -122.41, is the far
                // one.
                var near = Agent("9 Canon Dr", "Beverly Hills", "90210", 34.07f, -118.40f);
                Steps.Reset();
                var far = Agent("5 Bay St", "San Francisco", "94133", 37.80f, -122.41f);
                Steps.Reset();
                // JobSteps.Map gives the map page's view model. Its agent command pushes the
                // search page, whose view model is taken.
                var search = Steps.Vm<AgentSearchViewModel>(Steps.Do(() => JobSteps.Map().AgentCommand.Execute(null)));
                (search.Address, search.City, search.SelectedState, search.Zip) = ("", "Beverly Hills", "CA", "90210");
                var results = Steps.Do(() => search.SearchCommand.Execute(null));
                var list = Steps.Vm<AgentSearchListViewModel>(results);
                // Waits for the near agent in the result list, then checks that the far one is
                // absent.
                var found = Steps.Wait(() => list.VendorList.FirstOrDefault(v => v.Id == near));
                Assert.DoesNotContain(list.VendorList, v => v.Id == far);
                // NotifyRowTapped with the found row's index opens the agent's detail page.
                var detail = Steps.Vm<VendorDetailViewModel>(Steps.Do(() => results.FindByName<ListView>("listVendor").NotifyRowTapped(list.VendorList.IndexOf(found))));
                // The address shows the street on one line, then city, state and zip joined by
                // commas with no spaces.
                Assert.Equal((found.Name, "9 Canon Dr" + Environment.NewLine + "Beverly Hills,CA,90210"), (detail.Name, detail.Address));
            }
            finally
            {
                Steps.End();
            }
        }

        // Issue 24, item 1 (J18): a row of the engage list, reached from the seller's Listing tab, opens the agent's name and office.
        [Fact]
        public void AnEngageListRowOpensTheAgentsNameAndOffice()
        {
            Steps.Begin();
            try
            {
                var agentId = Steps.SignUp(Steps.Email("agent"), "AGENT",
                    u => u.Address = new Address { StreetAddress = "1 Congress Ave", City = "Austin", StateProvince = "TX", ZipCode5 = "78701", Latitude = 30.27f, Longitude = -97.74f });
                Steps.Reset();
                // JoinTests.AgentsNearTheHome reaches the engage page from the seller's Listing
                // tab and returns that page.
                var page = JoinTests.AgentsNearTheHome();
                var agents = Steps.Vm<EngageAgentViewModel>(page);
                var row = Steps.Wait(() => agents.AgentList.FirstOrDefault(a => a.Id == agentId));
                // listVerification is the engage page's list. Tapping the agent's row opens the
                // same detail page as the search.
                var detail = Steps.Vm<VendorDetailViewModel>(Steps.Do(() => page.FindByName<ListView>("listVerification").NotifyRowTapped(agents.AgentList.IndexOf(row))));
                Assert.Equal((row.Name, "1 Congress Ave" + Environment.NewLine + "Austin,TX,78701"), (detail.Name, detail.Address));
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 8 (J51): a saved card reads XXXX-XXXX-XXXX-1111; the stored document keeps the number.
        [Fact]
        public void ASavedCardShowsItsLastFourDigits()
        {
            Steps.Begin();
            try
            {
                var id = Steps.SignUp(Steps.Email("card"), "VENDOR");
                // The vendor role is chosen so the funding pages are shown for a vendor.
                Steps.Role(Roles.VENDOR);
                AppFixture.Run(Service<IDirectSales>().SaveCreditCardDetails(new Payment_DTO { UserId = id, CardDetails_DTO = new CardDetails_DTO { CardNumber = "4111111111111111", ExpDate = "0331" } }));
                // The first row of the funding list opens the list of saved cards.
                var funding = Steps.Push(new FundingPage()).FindByName<ListView>("listView");
                Steps.Do(() => funding.NotifyRowTapped(0));
                // The row title masks the number as three XXXX groups followed by its last four
                // digits, 1111.
                Assert.Equal("Modify Card: XXXX-XXXX-XXXX-1111", Steps.Vm<UpdatePaymentViewModel>(Steps.Top<PaymentCreditCardListPage>()).PaymentListModel[0].Item.Title);
                // Only the display is masked: the stored document keeps the full number.
                Assert.Equal("4111111111111111", Steps.Stored(app, "payoutAccounts", p => p.S("UserId") == id).S("CardDetails_DTO.CardNumber"));
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 10 (J56): About Us → Company, Team and Contact Us open their links.
        [Fact]
        public void AboutUsOpensTheCompanyTeamAndContactLinks()
        {
            Steps.Begin();
            try
            {
                // The links are fetched first, so the About Us commands have addresses to open.
                AppFixture.Run(Service<IDataService>().GetAboutUsLinks());
                var about = Steps.Vm<AboutUsViewModel>(Steps.Push(new AboutUsPage()));
                // Counting the opened addresses first lets Skip keep just the three this test
                // opens, in order.
                var opened = AndroidPlatformServices.OpenedUris.Count;
                foreach (var command in new[] { about.CompanyCommand, about.TeamCommand, about.ContactUsCommand })
                {
                    Steps.Run(command);
                }
                // Only the path of each opened address is compared.
                Assert.Equal(new[] { "/company", "/team", "/contact-us" }, AndroidPlatformServices.OpenedUris.Skip(opened).Select(u => u.AbsolutePath));
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 10 (J08, J49): the KeeXpert role's how-it-works page has its title and text.
        [Fact]
        public void TheKeeXpertHowItWorksPageHasItsTitleAndText()
        {
            Steps.Begin();
            try
            {
                // The MLM role is the one whose how-it-works page is checked.
                Steps.Role(Roles.MLM);
                var works = Steps.Vm<HowitWorksRoleViewModel>(Steps.Push(new HowitWorksRolePage()));
                // Compares the title and the first 13 characters of the text. A null description
                // makes the comparison fail.
                Assert.Equal(("Build your network", "Invite people"), (works.Title, works.Description?.Substring(0, 13)));
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 3 (J54): a scheduled open house shows on the open-house calendar and the day calendar at its times.
        [Fact]
        public void AScheduledOpenHouseShowsOnBothCalendars()
        {
            Steps.Begin();
            try
            {
                var day = DateTime.Today.AddDays(1);
                // Steps.OpenHouseForm opens the open-house form for the day and gives its view
                // model.
                var form = Steps.OpenHouseForm(day);
                (form.Subject, form.AdditionalMessage, form.FromTime, form.ToTime) = ("Open house", "Come by", day.AddHours(14), day.AddHours(15));
                // Recipients take two steps: the selected users are added first, then an extra
                // email address, and then the invitations are sent.
                Steps.Run(form.SelectRecipients);
                Steps.Run(Steps.Vm<OpenHouseRecipientsViewModel>(Steps.Top<OpenHouseRecipientsPage>()).AddSelected);
                var send = Steps.Vm<OpenHouseAdditionalRecipientsViewModel>();
                send.EmailAddress = Steps.Email("guest");
                Steps.Run(send.AddEmail);
                Steps.Run(send.SubmitInvitations);
                Assert.Equal(LocalizationResources.openHouseSubmitMsg, Steps.Confirmation());
                // Each calendar page is pushed in turn, and the 14:00 open house must show on
                // both.
                foreach (var page in new Page[] { new OpenHouseEventPage(ParentTab.Listing), new ScheduleDayViewPage() })
                {
                    var schedule = Steps.Push(page).FindByName<SfSchedule>("schedule");
                    Steps.Do(() => schedule.SelectedDate = day);
                    // Find waits up to 20 seconds and fails the test if the label never appears.
                    Steps.Find<Label>(schedule, l => l.Text == "14:00 " + LocalizationResources.openHouse);
                }
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 4 (J53): an event added with invitees mails them what it is (its type, day and times).
        [Fact]
        public void AnAddedEventsInvitationSaysWhatItIs()
        {
            Steps.Begin();
            try
            {
                Steps.SignUp(Steps.Email("host"), "SELLER");
                var day = DateTime.Today.AddDays(1);
                // The page is built with a calendar view model already set to the day and an empty
                // list of existing events.
                var form = Steps.Vm<AddEventPropertyViewModel>(Steps.Push(new AddEventPropertyPage(new CalendarAddEventViewModel { SelectedDate = day }, new List<Event_DTO>())));
                (form.SelectedEvent, form.SelectedDate, form.FromTimeX, form.ToTimeX) = (form.EventList[0], day, day.AddHours(9), day.AddHours(10));
                Steps.Run(form.NextCommand);
                Steps.Run(Steps.Vm<AddEventRecipientsViewModel>().AddSelected);
                var invite = Steps.Vm<AddEventAdditionalRecipientsViewModel>();
                // The friend's address is kept so the mail can be found below.
                var friend = invite.EmailAddress = Steps.Email("friend");
                Steps.Run(invite.AddEmail);
                Steps.Run(invite.ReviewInvitations);
                Steps.Run(Steps.Vm<AddEventReviewInvitationViewModel>().SubmitInvitations);
                Steps.Top<ConfirmationPage>();
                var mail = Steps.Stored(app, "outbox", m => m.S("To") == friend);
                // The day is written in invariant culture as weekday, month name, day and year, as
                // the mail is expected to show it.
                var when = day.ToString("dddd, MMMM d, yyyy", System.Globalization.CultureInfo.InvariantCulture);
                // The subject is the event type and day, and the body adds the times in 12-hour
                // form, ending with a full stop.
                Assert.Equal((form.EventList[0] + " on " + when, form.EventList[0] + " on " + when + ", 09:00 AM to 10:00 AM."), (mail.S("Subject"), mail.S("Body")));
            }
            finally
            {
                Steps.End();
            }
        }

        // Item 5 (J42): the e-flyer cart's Print prints the flyer's PDF, its stored picture, and Mail goes on to the recipients.
        [Fact]
        public void TheEFlyerCartPrintsAndMailsTheFlyersPdf()
        {
            Steps.Begin();
            try
            {
                Steps.SellerWithHome(Steps.Email("seller"), out _);
                Steps.Role(Roles.SELLER);
                var page = Steps.Push(new EFlyerPage(null, ParentTab.PreListing));
                var flyer = (EFlyerViewModel)page.BindingContext;
                // The headline and contact number are typed into entries found by automation id,
                // as a user would.
                Steps.Find<Entry>(page, e => e.AutomationId == "txtHeadline").Text = "For sale";
                Steps.Find<Entry>(page, e => e.AutomationId == "txtContactnumber").Text = "408-555-0123";
                flyer.MainImage = "https://photos.example/front.jpg";
                // Save opens the cart page for this flyer.
                Steps.Click(Steps.Find<Button>(page, b => b.AutomationId == "btnSave"));
                var cart = Steps.Top<EFlyerCartPage>();
                // Print jobs are counted first, so the wait below sees the new one.
                var jobs = Android.Print.PrintManager.Jobs.Count;
                Steps.Click(Steps.Find<Button>(cart, b => b.AutomationId == "btnPrint"));
                Steps.Wait(() => Android.Print.PrintManager.Jobs.Count > jobs ? "printed" : null);
                // The spooled PDF holds the template picture that the cart stored for this flyer.
                var url = new Uri(Steps.Stored(app, "eflyerTemplates", t => t.S("eFlyerId") == flyer.EFlyerId).S("eFlyerUrl"));
                // The template address's third segment, without its slash, is the stored file's
                // id: for /a/b/ the segments are "/", "a/" and "b/", giving b.
                var stored = Steps.Stored(app, "files", f => f.S("Id") == url.Segments[2].TrimEnd('/'));
                // The file's Data is base64. Decoding it gives the picture whose width and height
                // the PDF must state.
                using var picture = SkiaSharp.SKBitmap.Decode(Convert.FromBase64String(stored.S("Data")));
                // Latin1 maps each byte to one character, so the binary PDF can be matched as
                // text.
                var pdf = File.ReadAllText(Android.Print.PrintManager.Jobs.Last().Document, System.Text.Encoding.Latin1);
                Assert.Matches($@"/Subtype /Image\s*/Width {picture.Width}\s*/Height {picture.Height}", pdf);
                // Mail opens the recipients page, and by then the flyer has an address ending in
                // .pdf.
                Steps.Click(Steps.Find<Button>(cart, b => b.AutomationId == "btnEmail"));
                Steps.Top<EFlyerAdditionalRecipientPage>();
                Assert.EndsWith(".pdf", flyer.EFlyerPdfUrl);
            }
            finally
            {
                Steps.End();
            }
        }
    }
}
