/*
 * Runs the user and favourites services against a loopback HTTP listener whose status and body
 * each step sets, then checks the returned object, the session flag, the main page and the
 * navigation root. The listener also records the Authorization header of the last request it
 * served. It points Configuration.ApiBaseUrl at itself until disposed, so it is always created
 * with using inside the try block. Each finally pops to the root and logs out, so the next test in
 * the "App" collection does not inherit this test's session.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using RenneZo.Mobile;
using Xamarin.Forms;
using Xunit;

namespace RenneZo.Tests
{
    // BaseService's reply rules every job rests on (read on 200, default otherwise, logout on 401 or "AuthenticationFailed"), and the profile cache.
    [Collection("App")]
    public class BaseServiceTests
    {
        private readonly AppFixture app;

        public BaseServiceTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void AGetIsReadOn200GivesNullOnOtherStatusesAndLogsOutOnAnAuthenticationFailedBody()
        {
            var id = Guid.NewGuid().ToString();
            var users = DependencyService.Get<IUserService>();
            try
            {
                // A using declaration here is disposed at the end of the try block, before finally
                // runs, so ApiBaseUrl is back to its old value when PopToRoot and LogOut run.
                using var backend = new Listener();
                backend.Reply(200, Profile(id));
                Assert.Equal("Ann", AppFixture.Run(users.GetUserProfile(id)).FirstName);
                Assert.True(Settings.IsLoggedIn);
                backend.Reply(500, Profile(id));
                Assert.Null(AppFixture.Run(users.GetUserProfile(id)));
                Assert.True(Settings.IsLoggedIn);
                // The page is captured so the test can show that the logout replaced MainPage, not
                // just cleared Settings.
                var page = Application.Current.MainPage;
                // The status is 200 but the body carries the failure message, so the logout must
                // come from reading the body and not from the status code.
                backend.Reply(200, "{\"Message\":\"AuthenticationFailed\"}");
                Assert.Null(AppFixture.Run(users.GetUserProfile(id)));
                Assert.False(Settings.IsLoggedIn);
                Assert.NotSame(page, Application.Current.MainPage);
                Assert.IsType<PreRegistrationPage>(AppFixture.Navigation.RootPage);
            }
            finally
            {
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                AppFixture.LogOut();
            }
        }

        [Fact]
        public void ASignedInPostIsReadOn200GivesNullOnOtherStatusesAndLogsOutOn401()
        {
            var id = Guid.NewGuid().ToString();
            var favorites = DependencyService.Get<IFavoritesService>();
            // One body serves the 200, 500 and 401 steps, so only the status changes between them.
            const string saved = "{\"Id\":\"fav-1\",\"PropertyId\":\"P1\"}";
            try
            {
                using var backend = new Listener();
                backend.Reply(200, Profile(id));
                AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(id));
                // The token embeds this run's id, so the header check proves this request carried
                // this token with a "Bearer " prefix.
                Settings.IdToken = "token-" + id;
                backend.Reply(200, saved);
                Assert.Equal("fav-1", AppFixture.Run(favorites.SaveFavourite(new Favorites { PropertyId = "P1" })).Id);
                Assert.Equal("Bearer token-" + id, backend.Authorization);
                backend.Reply(500, saved);
                Assert.Null(AppFixture.Run(favorites.SaveFavourite(new Favorites { PropertyId = "P1" })));
                Assert.True(Settings.IsLoggedIn);
                var page = Application.Current.MainPage;
                // An empty body with 401 is enough: the status alone ends the session.
                backend.Reply(401, "");
                Assert.Null(AppFixture.Run(favorites.SaveFavourite(new Favorites { PropertyId = "P1" })));
                Assert.False(Settings.IsLoggedIn);
                // Logout leaves IdToken as an empty string, not null.
                Assert.Equal("", Settings.IdToken);
                Assert.NotSame(page, Application.Current.MainPage);
                Assert.IsType<PreRegistrationPage>(AppFixture.Navigation.RootPage);
            }
            finally
            {
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                AppFixture.LogOut();
            }
        }

        // J02: after logging in, GetUserProfile stores the profile in SQLite, where IsLoggedIn and the nested parts are read back.
        [Fact]
        public void GetUserProfileCachesTheProfileThroughSqlClient()
        {
            var email = $"cache-{Guid.NewGuid():N}@example.com";
            try
            {
                var id = AppFixture.SignUp(email, "BUYER");
                AppFixture.LogOut();
                // The cached profile is gone after logout, so the later read can only come from
                // the GetUserProfile call below.
                Assert.Null(SQLClient<UserProfileRequest>.Instance.Get());
                Assert.NotNull(AppFixture.Run(DependencyService.Get<IUserIdentityService>().UserLogin(new Credentials { UserName = email, Password = AppFixture.Password })));
                AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(id));
                var cached = SQLClient<UserProfileRequest>.Instance.Get();
                Assert.Equal(id, cached.Id);
                Assert.True(Settings.IsLoggedIn);
                Assert.Equal(email, cached.Contact.Email);
                Assert.Equal(new[] { "BUYER" }, cached.Roles);
                // A BUYER-only profile comes back from SQLite with no seller details.
                Assert.Null(cached.SellerDetails);
            }
            finally
            {
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                AppFixture.LogOut();
            }
        }

        /// <summary>
        /// The JSON is built by concatenation without escaping, so the id must need none; a Guid
        /// string qualifies. The id fills both Id and PartitionKey.
        /// </summary>
        private static string Profile(string id) =>
            "{\"Id\":\"" + id + "\",\"PartitionKey\":\"" + id + "\",\"FirstName\":\"Ann\",\"LastName\":\"Lee\",\"Roles\":[\"BUYER\"],\"Contact\":{\"Email\":\"ann@example.com\"}}";

        /// <summary>A loopback backend that gives every request the reply last set; ApiBaseUrl points at it while it lives.</summary>
        private sealed class Listener : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// The old base URL is captured at field initialisation, before the constructor
            /// overwrites it, so Dispose can restore it.
            /// </summary>
            private readonly string apiBaseUrl = Configuration.ApiBaseUrl;
            /// <summary>
            /// These are volatile because Reply writes them on the test thread while Serve reads
            /// them on whatever thread its continuation runs on.
            /// </summary>
            private volatile int status;
            private volatile string body;

            public string Authorization { get; private set; }

            public Listener()
            {
                // Binding port 0 lets the OS choose a free port. The probe is stopped so that
                // HttpListener can claim the same port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                // HttpListener prefixes must end with a slash; "/api/" also becomes the services'
                // base URL.
                var prefix = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/api/";
                probe.Stop();
                listener.Prefixes.Add(prefix);
                listener.Start();
                // Serve runs without being awaited; its loop keeps answering until the listener
                // closes.
                _ = Serve();
                // ApiBaseUrl is switched only after the listener has started, so no request is
                // sent before it can be answered.
                Configuration.ApiBaseUrl = prefix;
            }

            public void Reply(int status, string body)
            {
                this.status = status;
                this.body = body;
            }

            private async Task Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        // Closing the listener makes the pending GetContextAsync throw; the catch
                        // turns that into the loop's exit.
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    // This is overwritten on every request, so it reflects only the most recent
                    // call.
                    Authorization = context.Request.Headers["Authorization"];
                    var bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    await context.Response.OutputStream.WriteAsync(bytes);
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                // The URL is restored before closing, so later calls do not go to a dead port.
                Configuration.ApiBaseUrl = apiBaseUrl;
                listener.Close();
            }
        }
    }
}
