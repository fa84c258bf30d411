using System;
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
    }
}
