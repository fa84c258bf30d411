using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Instrumentation = Android.App.Instrumentation;
using Android.Content;
using RenneZo.Droid;
using RenneZo.Mobile;
using RenneZo.Start;
using Newtonsoft.Json.Linq;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using Button = Xamarin.Forms.Button;
using Dialog = Xamarin.Forms.Platform.Android.Dialog;
using Platform = Xamarin.Forms.Platform.Android.Platform;
using PreRegistrationPage = RenneZo.Mobile.PreRegistrationPage;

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

        /// <summary>Logs out as the start page's Logout does: the data cleared, a new start page shown.</summary>
        public static void LogOut()
        {
            Android.OS.Looper.RunPending();
            Utility.ClearAllData();
            App.SetAppThemeResourse();
            Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
            Pump();
        }

        public void Dispose()
        {
            Backend.Dispose();
            Servers.Dispose();
        }
    }

    /// <summary>
    /// A user's hands and eyes on the device: taps and clicks go to views, lists and grids, the
    /// open alert's button is pressed (OK, or Cancel while Accept is off) and its text kept; the
    /// host does the rest (appearing, dialogs, the main thread).
    /// </summary>
    internal static partial class Steps
    {
        static readonly List<string> alerts = new List<string>();

        /// <summary>Whether an alert is answered with its accept button (else with cancel).</summary>
        public static bool Accept = true;

        public static void Begin()
        {
            Settle();
            Alerts();
        }

        /// <summary>Leaves the app at the start page, logged out.</summary>
        public static void End() => Reset();

        public static string Email(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";

        /// <summary>The alerts shown since the last call (page alerts and the dialog stand-in's).</summary>
        public static string Alerts()
        {
            var dialogs = ((HeadlessUserDialogs)UserDialogs.Instance).Alerts;
            lock (alerts)
            {
                lock (dialogs)
                {
                    var text = string.Join("\n", alerts.Concat(dialogs));
                    alerts.Clear();
                    dialogs.Clear();
                    return text;
                }
            }
        }

        /// <summary>Runs the main queue until it is quiet, pressing the open alerts' buttons; gives the page on top.</summary>
        public static Page Settle()
        {
            AppFixture.Pump(400);
            while (Platform.Dialogs.LastOrDefault() is Dialog dialog && dialog.Kind == "AlertDialog")
            {
                lock (alerts)
                {
                    alerts.Add((dialog.Title + " " + dialog.Message).Trim());
                }
                Platform.PressDialogButton(Accept ? dialog.Buttons[0] : dialog.Buttons.Last());
                AppFixture.Pump(400);
            }
            return Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? AppFixture.CurrentPage;
        }

        public static Page Do(Action act)
        {
            Android.OS.Looper.RunPending();
            act();
            return Settle();
        }

        public static void Run(System.Windows.Input.ICommand command) => Do(() => command.Execute(null));

        public static T Wait<T>(Func<T> find) where T : class
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            T found;
            while ((found = find()) == null && DateTime.UtcNow < end)
            {
                Settle();
            }
            if (found == null)
            {
                Assert.Fail(AppFixture.CurrentPage + " shown, alerts: " + Alerts());
            }
            return found;
        }

        public static T Top<T>() where T : Page => Wait(() => AppFixture.CurrentPage as T);

        /// <summary>The view model of the page on top (bound to the page or to its content).</summary>
        public static T Vm<T>(Page page = null) where T : class => Wait(() => All(page ?? AppFixture.CurrentPage).Select(e => e.BindingContext).OfType<T>().FirstOrDefault());

        /// <summary>The last stored document of a backend collection that matches.</summary>
        public static JObject Stored(AppFixture app, string collection, Func<JObject, bool> match) => JArray.Parse(app.Get(collection)).OfType<JObject>().Last(match);

        /// <summary>A member (a dotted path, any casing) of a stored document, as text.</summary>
        public static string S(this JToken o, string path)
        {
            foreach (var part in path.Split('.'))
            {
                o = (o as JObject)?.GetValue(part, StringComparison.OrdinalIgnoreCase);
            }
            return o?.ToString();
        }

        public static T Push<T>(T page) where T : Page
        {
            Do(() => AppFixture.Run(AppFixture.Navigation.PushAsync(page)));
            return page;
        }

        /// <summary>A repeated tap inside Utility.IsDoubleClick's two seconds is ignored, as on a device.</summary>
        public static void Pause() => System.Threading.Thread.Sleep(2100);

        public static void Tap(View view) => Do(() =>
        {
            foreach (var g in view.GestureRecognizers.OfType<TapGestureRecognizer>())
            {
                g.SendTapped(view);
            }
        });

        public static void Click(Button button) => Do(() => ((IButtonController)button).SendClicked());

        /// <summary>The element and everything under it, list rows included.</summary>
        public static IEnumerable<Element> All(Element e)
        {
            var children = ((IElementController)e).LogicalChildren.AsEnumerable();
            if (e is ListView list)
            {
                children = children.Concat(((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>().Select(c => c.View));
            }
            return new[] { e }.Concat(children.SelectMany(All));
        }

        public static T Find<T>(Element root, Func<T, bool> match = null) where T : class => Wait(() => All(root).OfType<T>().FirstOrDefault(x => match == null || match(x)));

        /// <summary>Taps the row of a list or grid that shows the item.</summary>
        public static void TapRow(object item) => Tap(Find<View>(AppFixture.CurrentPage, v => v.BindingContext == item && v.GestureRecognizers.Count > 0));

        /// <summary>Taps a row's icon (an image file) in the row of the user or item with this id.</summary>
        public static void TapIcon(string file, string id) => Tap(Find<FFImageLoading.Forms.CachedImage>(AppFixture.CurrentPage, i => i.ClassId == id && (i.Source as FileImageSource)?.File == file));

        public static PreRegistrationViewModel Start() => (PreRegistrationViewModel)AppFixture.Navigation.RootPage.BindingContext;

        public static string Confirmation() => ((ConfirmationViewModel)Top<ConfirmationPage>().BindingContext).ConfirmMessage;

        /// <summary>Closes open dialogs (Cancel) and modal pages, goes back to the start page and logs out.</summary>
        public static void Reset()
        {
            Accept = true;
            while (Platform.Dialogs.Count > 0)
            {
                Platform.PressDialogButton(Platform.Dialogs.Last().Buttons.Last());
                AppFixture.Pump(200);
            }
            while (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
            {
                AppFixture.Run(Application.Current.MainPage.Navigation.PopModalAsync());
            }
            AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
            AppFixture.LogOut();
            Settle();
            Settings.SelectedRole = Roles.None;
            Alerts();
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
