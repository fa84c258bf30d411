using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Instrumentation = Android.App.Instrumentation;
using Android.Content;
using RenneZo.Droid;
using RenneZo.Mobile;
using RenneZo.Start;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenneZo.Tests
{
    /// <summary>
    /// The program as the start runs it: the stand-in backend and Azurite on free loopback ports, then
    /// MainActivity created and OnCreate called (Forms.Init of the host stand-in, new App()).
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public Servers Servers { get; }
        public MainActivity Activity { get; }
        public HttpClient Backend { get; }

        public AppFixture()
        {
            Servers = new Servers();
            System.Environment.SetEnvironmentVariable("HOME", Servers.Folder);
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", Servers.Folder);
            Configuration.GetConfigSettingsUrl = Servers.ConfigSettingsUrl;
            Backend = new HttpClient { BaseAddress = new Uri(Servers.BackendUrl) };
            Activity = new MainActivity { Intent = new Intent() };
            new Instrumentation().CallActivityOnCreate(Activity, null);
            Pump();
        }

        public static void Pump(int quietMilliseconds = 700) => Program.Pump(quietMilliseconds);

        /// <summary>Runs the main-thread queue while the task runs, and gives its result.</summary>
        public static T Run<T>(Task<T> task)
        {
            while (!task.IsCompleted)
            {
                Android.OS.Looper.RunPending();
                System.Threading.Thread.Sleep(10);
            }
            Pump(200);
            return task.GetAwaiter().GetResult();
        }

        public static void Run(Task task) => Run(task.ContinueWith(t => { t.GetAwaiter().GetResult(); return true; }));

        public static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

        public static Page CurrentPage => Navigation.CurrentPage;

        public static string Screen() => Xamarin.Forms.Platform.Android.Platform.ScreenTree();

        /// <summary>Puts documents into one of the backend's collections (a test route).</summary>
        public void Put(string collection, string json)
        {
            Backend.PostAsync("/test/" + collection, new StringContent(json, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        }

        public string Get(string collection) => Backend.GetStringAsync("/test/" + collection).Result;

        /// <summary>
        /// Signs a new user up the way RegistrationNewViewModel does (account, then profile), which
        /// leaves them logged in; gives the profile id.
        /// </summary>
        public static string SignUp(string email, params string[] roles)
        {
            var id = Guid.NewGuid().ToString();
            var user = new AppUser { uId = id, partitionKey = id, id = Guid.NewGuid().ToString(), firstName = "Test", lastName = email.Split('@')[0], userName = email, email = email, normalizedUserName = email, normalizedEmail = email };
            Assert.NotNull(Run(DependencyService.Get<IUserIdentityService>().UserRegister(new AppUser_DTO { AppUser = user, Password = Password })));
            var profile = new UserProfileRequest { Id = id, PartitionKey = id, FirstName = user.firstName, LastName = user.lastName, DisplayName = user.firstName + " " + user.lastName, DocType = "UserProfile", Contact = new Contact { Email = email }, Roles = roles.Length == 0 ? new List<string> { "SELLER" } : roles.ToList() };
            Assert.NotNull(Run(DependencyService.Get<IUserService>().SaveUserProfile(profile)));
            return id;
        }

        public const string Password = "Secret#123";

        public static void LogOut() => Utility.ClearAllData();

        public void Dispose()
        {
            Backend.Dispose();
            Servers.Dispose();
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
