/*
 * Checks how the app comes up under the Android host: the root page and loaded configuration after
 * MainActivity starts, a web link delivered through OnNewIntent, the back button while a modal
 * page is open, and device services obtained from DependencyService. Every test reads the one
 * AppFixture that xUnit shares across the "App" collection. Tests that change navigation or login
 * put it back: the link test pops to root and logs out, and the modal test wraps its steps in
 * Steps.Begin and Steps.End.
 */
using System.IO;
using RenneZo.Mobile;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace RenneZo.Tests
{
    // The program as Android starts it: MainActivity.OnCreate, then a web link through OnNewIntent.
    [Collection("App")]
    public class StartTests
    {
        /// <summary>
        /// xUnit passes the same collection fixture to every class in the "App" collection and runs
        /// those classes one after another, so state left behind here is seen by the next test.
        /// </summary>
        private readonly AppFixture app;

        public StartTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void StartsFromMainActivityAtPreRegistrationWithTheConfigLoaded()
        {
            Assert.IsType<PreRegistrationPage>(AppFixture.Navigation.RootPage);
            Assert.Contains("Find a Home", AppFixture.Screen());
            // The configured API base must be the fixture backend's URL with "/api/" appended,
            // which shows the configuration in force points at the test backend.
            Assert.Equal(app.Servers.BackendUrl + "/api/", Configuration.ApiBaseUrl);
        }

        [Fact]
        public void AWebLinkReachesHandleDeepLinkThroughOnNewIntent()
        {
            AppFixture.SignUp("link@example.com");
            // The query value name=Howitworks is what should select HowItWorksPage in the
            // assertion below.
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse("https://public.meltavan.example/?name=Howitworks"));
            new Android.App.Instrumentation().CallActivityOnNewIntent(app.Activity, intent);
            AppFixture.Pump();
            Assert.IsType<HowItWorksPage>(AppFixture.CurrentPage);
            // Pop to root and log out so the next test in the collection starts from the root
            // while logged out.
            AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
            AppFixture.LogOut();
        }

        // The host's back button: with a modal page open it closes the modal, not the page under it.
        [Fact]
        public void BackClosesTheOpenModalPage()
        {
            Steps.Begin();
            try
            {
                var page = Steps.Push(new FAQPage());
                Steps.Do(() => AppFixture.Run(AppFixture.Navigation.Navigation.PushModalAsync(new LoginPage())));
                Assert.IsType<LoginPage>(Steps.Settle());
                Steps.Do(app.Activity.OnBackPressed);
                // An empty modal stack together with the same FAQPage instance on top shows that
                // back removed only the modal.
                Assert.Empty(AppFixture.Navigation.Navigation.ModalStack);
                Assert.Same(page, Steps.Settle());
            }
            finally
            {
                // End is in finally so it still runs when an assertion fails.
                Steps.End();
            }
        }

        [Fact]
        public void DeviceServicesResolveThroughDependencyService()
        {
            // The ISQLClient implementation that DependencyService returns opens a connection to
            // the named database file.
            var connection = DependencyService.Get<ISQLClient>().GetConnection("RenneZo_71.db");
            connection.CreateTable<Probe>();
            connection.Insert(new Probe { Name = "kept" });
            // Every inserted row has Name "kept", so First() passes even when rows from earlier
            // runs are still in the file.
            Assert.Equal("kept", connection.Table<Probe>().First().Name);
            // The database path must exist on disk, so the connection is file-backed.
            Assert.True(File.Exists(connection.DatabasePath));
            Assert.NotNull(DependencyService.Get<ICommonUtils>());
            Assert.NotNull(DependencyService.Get<IImageResizer>());
        }

        /// <summary>
        /// Table type used only by this test. SQLite-net maps Id as an auto-increment primary key,
        /// so Insert assigns it.
        /// </summary>
        public class Probe
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public string Name { get; set; }
        }
    }
}
