/*
 * Bootstraps the Xamarin.Forms application: the constructor registers licensing and App Center,
 * registers either the mock or the production service set with DependencyService, shows the
 * pre-registration page inside a NavigationPage, then starts loading backend configuration and
 * lookup data in the background. Services are resolved through the private properties, so they
 * only work after that registration has run. HandleDeepLink parses an incoming link and picks a
 * page from its name query value. It may switch the selected role and theme through
 * SetAppThemeResourse, then pushes the page onto the main navigation stack.
 * AzureUserProfileSearchByEmail maps an email to a user id for the calendar link, and the
 * lifecycle overrides refresh the profile on resume and stop video playback when Android sleeps.
 */
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.Azure.Search;
using Microsoft.Azure.Search.Models;
using Newtonsoft.Json;
using Syncfusion.Licensing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class App : Application
    {
        /// <summary>
        /// Read only inside the constructor, so it must be set before App is created; it decides
        /// which of the two service sets gets registered.
        /// </summary>
        public static bool UseMockDataStore = false;
        /// <summary>
        /// Replaced with a new client on every call to AzureUserProfileSearchByEmail.
        /// </summary>
        private SearchIndexClient indexClient;

        /// <summary>
        /// DependencyService.Get returns null when nothing is registered for the interface, so this
        /// property and the next four fall back to a new mock instance; every access repeats the
        /// lookup.
        /// </summary>
        private IDataService DataService => DependencyService.Get<IDataService>() ?? new MockDataService();

        private IUserActivitiesService UserActivitiesService => DependencyService.Get<IUserActivitiesService>() ?? new MockUserActivitiesService();

        private IUtilityService UtilityService => DependencyService.Get<IUtilityService>() ?? new MockUtilityService();

        private IUserService UserService => DependencyService.Get<IUserService>() ?? new MockUserService();

        private IVendorService vendorService => DependencyService.Get<IVendorService>() ?? new MockVendorRequestService();

        /// <summary>
        /// Unlike the properties above, this one and the next two have no fallback and give null if
        /// no implementation is registered.
        /// </summary>
        private ICommunicationService communicationService => DependencyService.Get<ICommunicationService>();

        private IPropertyService PropertyService => DependencyService.Get<IPropertyService>();

        private IHomeDetailsService HomeDetailsService => DependencyService.Get<IHomeDetailsService>();

        public App()
        {
            // Called before InitializeComponent loads the XAML, because Syncfusion requires the
            // licence to be registered before any of its controls are created.
            SyncfusionLicenseProvider.RegisterLicense(Configuration.SyncfusionLicenseKey);
            InitializeComponent();

            DLToolkit.Forms.Controls.FlowListView.Init();

            // Starts App Center with the per-platform keys from Configuration and enables both the
            // Analytics and Crashes modules.
            AppCenter.Start($"ios={Configuration.AppCenterIOSKey};" +
                 "uwp={Your UWP App secret here};" +
                 $"android={Configuration.AppCenterAndroidKey};",
                 typeof(Analytics), typeof(Crashes));

            // Both branches register 29 services, one implementation per service, mock or real;
            // later Get calls resolve to whichever set was registered here.
            if (UseMockDataStore)
            {
                DependencyService.Register<MockDataService>();
                DependencyService.Register<MockUtilityService>();
                DependencyService.Register<MockPreListingServices>();
                DependencyService.Register<MockUserSettingsService>();
                DependencyService.Register<MockUserAcceptanceService>();
                DependencyService.Register<MockUserActivitiesService>();
                DependencyService.Register<MockHomeDetailsService>();
                DependencyService.Register<MockListingServices>();
                DependencyService.Register<MockUserService>();
                DependencyService.Register<MockOffersService>();
                DependencyService.Register<MockHomeValueService>();
                DependencyService.Register<MockPropertyDetailsService>();
                DependencyService.Register<MockPropertyPostingService>();
                DependencyService.Register<MockUserCheckListService>();
                DependencyService.Register<MockProspectClientService>();
                DependencyService.Register<MockUserActivityLogService>();
                DependencyService.Register<MockFavoritesService>();
                DependencyService.Register<MockPropertyFilterService>();
                DependencyService.Register<MockUserAggregateCommissionService>();
                DependencyService.Register<MockInviteOthersService>();
                DependencyService.Register<MockVendorRequestService>();
                DependencyService.Register<MockPropertyCalendarService>();
                DependencyService.Register<MockVendorInvoiceService>();
                DependencyService.Register<MockUserAgentService>();
                DependencyService.Register<MockCommunicationService>();
                DependencyService.Register<MockUserIdentityService>();
                DependencyService.Register<MockHomeService>();
                DependencyService.Register<MockDirectSalesService>();
                DependencyService.Register<MockEventsService>();
            }
            else
            {
                DependencyService.Register<ProdDataService>();
                DependencyService.Register<UtilityService>();
                DependencyService.Register<PreListingServices>();
                DependencyService.Register<UserSettingsService>();
                DependencyService.Register<UserAcceptanceService>();
                DependencyService.Register<UserActivitiesService>();
                DependencyService.Register<HomeDetailsService>();
                DependencyService.Register<ListingServices>();
                DependencyService.Register<UserService>();
                DependencyService.Register<OffersService>();
                DependencyService.Register<HomeValueService>();
                DependencyService.Register<PropertyDetailsService>();
                DependencyService.Register<PropertyPostingService>();
                DependencyService.Register<UserCheckListService>();
                DependencyService.Register<ProspectClientService>();
                DependencyService.Register<UserActivityLogService>();
                DependencyService.Register<FavoritesService>();
                DependencyService.Register<PropertyFilterService>();
                DependencyService.Register<UserAggregateCommissionService>();
                DependencyService.Register<InviteOthersService>();
                DependencyService.Register<VendorRequestService>();
                DependencyService.Register<PropertyCalendarService>();
                DependencyService.Register<VendorInvoiceService>();
                DependencyService.Register<UserAgentService>();
                DependencyService.Register<CommunicationService>();
                DependencyService.Register<UserIdentityService>();
                DependencyService.Register<HomeService>();
                DependencyService.Register<DirectSalesService>();
                DependencyService.Register<EventsService>();
            }

            // HandleDeepLink later pushes its pages onto this NavigationPage root.
            MainPage = new NavigationPage(new PreRegistrationPage());
            // Applies the theme for the role saved from an earlier session; a role with no match
            // gets the default theme.
            SetAppThemeResourse();

            // Get config settings for the app from the backend
            _ = DataService.GetConfigSettings(false).ContinueWith(c =>
            {
                // ContinueWith is used without options, so this runs after GetConfigSettings
                // finishes whether it succeeded or faulted. The eight fetches start together and
                // none is awaited, so their results and any errors are discarded here.
                _ = DataService.GetItems();
                _ = DataService.GetFAQ();
                _ = DataService.GetTestimonial();
                _ = DataService.GetHomeDetailsItems();
                _ = DataService.GetHomeServicesItems();
                _ = DataService.GetUserActivityLogMappingItems();
                _ = DataService.GetExternalEmailTemplates();
                _ = DataService.GetAboutUsLinks();
            });
        }

        /// <summary>
        /// Maps the saved role to a colour palette. PROFESSIONAL reuses the agent palette and
        /// HOMEOWNER reuses the seller palette. Any role not listed, such as None, gets the default
        /// palette. Code that changes Settings.SelectedRole calls this afterwards so the theme
        /// follows the role.
        /// </summary>
        public static void SetAppThemeResourse()
        {
            if (Settings.SelectedRole.Equals(Models.Roles.SELLER))
            {
                RoleThemeColor.SellerThemeColor();
            }
            else if (Settings.SelectedRole.Equals(Models.Roles.BUYER))
            {
                RoleThemeColor.BuyerThemeColor();
            }
            else if (Settings.SelectedRole.Equals(Models.Roles.NEIGHBOR))
            {
                RoleThemeColor.NeighborThemeColor();
            }
            else if (Settings.SelectedRole.Equals(Models.Roles.VENDOR))
            {
                RoleThemeColor.VendorThemeColor();
            }
            else if (Settings.SelectedRole.Equals(Models.Roles.AGENT))
            {
                RoleThemeColor.AgentThemeColor();
            }
            else if (Settings.SelectedRole.Equals(Models.Roles.PROFESSIONAL))
            {
                RoleThemeColor.AgentThemeColor();
            }
            else if (Settings.SelectedRole.Equals(Models.Roles.MLM))
            {
                RoleThemeColor.MLMThemeColor();
            }
            else if (Settings.SelectedRole.Equals(Models.Roles.HOMEOWNER))
            {
                RoleThemeColor.SellerThemeColor();
            }
            else
            {
                RoleThemeColor.DefaultThemeColor();
            }
        }

        /// <summary>
        /// Takes the raw link text. The name query value chooses a branch, and param1 to param4
        /// carry that branch's arguments. Each branch builds at most one page, which is pushed at
        /// the end; returning early or leaving page null shows nothing.
        /// </summary>
        public async Task HandleDeepLink(string deeplinkUrl)
        {
            try
            {
                if (!deeplinkUrl.StartsWith("http"))
                {
                    deeplinkUrl = "http://" + deeplinkUrl;
                }

                Dictionary<string, string> queryStringsByKeys = HttpUtility.ParseQueryString(new Uri(deeplinkUrl));
                // Links without a name value are ignored without any message.
                if (!queryStringsByKeys.ContainsKey("name"))
                {
                    return;
                }

                var action = queryStringsByKeys["name"];

                string param1 = string.Empty, param2 = string.Empty, param3 = string.Empty, param4 = string.Empty;

                // TryGetValue writes null into the out variable when the key is absent, so a
                // missing param ends up null rather than the empty string it was initialised with.
                queryStringsByKeys.TryGetValue("param1", out param1);
                queryStringsByKeys.TryGetValue("param2", out param2);
                queryStringsByKeys.TryGetValue("param3", out param3);
                queryStringsByKeys.TryGetValue("param4", out param4);

                Page page = null;
                // Set only by the two property branches, which are the only actions allowed
                // without sign-in.
                bool isProperty = false;

                // If Home details, go to specific details screen
                if (action == DeeplinkPage.PropertyDetail.ToString())
                {
                    // The property branches switch to the buyer role and theme before loading, so
                    // the listing page opens in buyer colours.
                    Settings.SelectedRole = Models.Roles.BUYER;
                    isProperty = true;
                    SetAppThemeResourse();
                    var propertyDetails = await HomeDetailsService.GetPropertyDetails(param1, param2, param3);
                    try
                    {
                        // If converting the details throws, the exception is swallowed and page
                        // stays null, so nothing is pushed.
                        page = new ForSaleViewListingPage(Utility.ConvertPropertyListingDetailToForSaleListItem(propertyDetails), false);
                    }
                    catch (Exception e)
                    {

                    }
                }
                else if (action == DeeplinkPage.PropertySearch.ToString())
                {
                    isProperty = true;
                    Settings.SelectedRole = Models.Roles.BUYER;
                    SetAppThemeResourse();
                    var viewModel = new ForSaleViewModel(this, ParentTab.None);
                    // param1 holds the search input; the view model runs the search before its
                    // list page is built.
                    await viewModel.DeepLinkSearchButton(param1);
                    page = new ForSaleListPage(viewModel, Settings.SelectedRole.ToString());
                }

                // If user is not signed in, navigate to login
                if (!isProperty && Settings.IsLoggedIn == false)
                {
                    // Signed-out users on any action other than the two property ones are sent to
                    // the pre-registration page instead. The remaining branches hang off this
                    // check in one else-if chain, so they are reached only when the user is signed
                    // in and the action is not a property one.
                    await Utility.GoToPage(typeof(PreRegistrationPage)); //login page
                    return;
                }

                else if (action == DeeplinkPage.Howitworks.ToString())
                {
                    page = new HowItWorksPage(false, Models.AboutType.None);
                }
                else if (action == DeeplinkPage.Calendar.ToString())
                {
                    // The page is created first but only pushed if every check below passes.
                    // param1 is looked up as an email after lowercasing, and param2 is passed to
                    // AcceptEvent.
                    page = new ScheduleDayViewPage();
                    var userId = await AzureUserProfileSearchByEmail(param1?.ToLower());
                    if(!await Utility.LoggedinWithValidUser(userId))
                    {
                        return;
                    }
                    // An empty id means the search found no profile or failed, so no event is
                    // accepted.
                    if (string.IsNullOrEmpty(userId))
                    {
                        return;
                    }
                    // Acceptance is awaited before the push, so the schedule page opens only after
                    // the call completes.
                    await UserActivitiesService.AcceptEvent(param2, userId);
                }
                else if (action == DeeplinkPage.VendorService.ToString())
                {
                    if (!await Utility.LoggedinWithValidUser(param1))
                        return;
                    page = new VendorRequestsPage(ParentTab.None);
                }
                else if (action == DeeplinkPage.Event.ToString())
                {
                    // This branch only validates the user from param2 and builds no page, so
                    // nothing is pushed.
                    if (!await Utility.LoggedinWithValidUser(param2))
                        return;
                }
                else if (action == DeeplinkPage.SellerInvoice.ToString())
                {
                    // Stored in Settings: the signed-in user is both owner and actor, param1 is
                    // the property and param2 the listing, while param3 goes to the page itself.
                    // No user check is made here beyond being signed in.
                    Settings.DeeplinkActivityByRoleModel = new ActivityByRoleModel
                    {
                        ActivityByRole = Models.Roles.SELLER,
                        OwnerId = Settings.LoggedInUserId,
                        ActivityById = Settings.LoggedInUserId,
                        PropertyId = param1,
                        ListingId = param2,
                    };
                    Settings.SelectedRole = Models.Roles.SELLER;
                    SetAppThemeResourse();
                    page = new QuotesPage(AppResources.LocalizationResources.invoices, param3, string.Empty, string.Empty);
                }
                else if (action == DeeplinkPage.SellerQuote.ToString())
                {
                    // Same context as the invoice branch; only the page title resource differs.
                    Settings.DeeplinkActivityByRoleModel = new ActivityByRoleModel
                    {
                        ActivityByRole = Models.Roles.SELLER,
                        OwnerId = Settings.LoggedInUserId,
                        ActivityById = Settings.LoggedInUserId,
                        PropertyId = param1,
                        ListingId = param2,
                    };
                    Settings.SelectedRole = Models.Roles.SELLER;
                    SetAppThemeResourse();
                    page = new QuotesPage(AppResources.LocalizationResources.quotes, param3, string.Empty, string.Empty);
                }
                else if (action == DeeplinkPage.Offer.ToString())
                {
                    if (!await Utility.LoggedinWithValidUser(param3))
                        return;
                    // Here param3 is the owner validated above, and the signed-in user is recorded
                    // as the one acting on the offer.
                    Settings.DeeplinkActivityByRoleModel = new ActivityByRoleModel
                    {
                        ActivityByRole = Models.Roles.SELLER,
                        OwnerId = param3,
                        ActivityById = Settings.LoggedInUserId,
                        PropertyId = param1,
                        ListingId = param2,
                    };
                    Settings.SelectedRole = Models.Roles.SELLER;
                    SetAppThemeResourse();
                    page = new OfferPage(ParentTab.None);
                }
                else if (action == DeeplinkPage.AgentClient.ToString())
                {
                    // param1 must pass the user check before the agent role and the client list
                    // are shown.
                    if (!await Utility.LoggedinWithValidUser(param1))
                        return;
                    Settings.SelectedRole = Models.Roles.AGENT;
                    SetAppThemeResourse();
                    page = new AgentClientsPage();
                }
                else if (action == DeeplinkPage.OfferOverview.ToString())
                {
                    if (Settings.SelectedRole == Models.Roles.BUYER)
                    {
                        Settings.SelectedRole = Roles.BUYER;
                    }
                    else if (Settings.SelectedRole == Models.Roles.AGENT)
                    {
                        Settings.SelectedRole = Roles.AGENT;
                    }
                    else if (Settings.SelectedRole == Models.Roles.SELLER)
                    {
                        Settings.SelectedRole = Roles.SELLER;
                    }
                    SetAppThemeResourse();
                    // param1 and param2 go to the overview page together with the current role
                    // name.
                    page = new OfferOverViewPage(param1, param2, false, Settings.SelectedRole.ToString());
                }
                else if (action == DeeplinkPage.Communication.ToString())
                {
                    if (!await Utility.LoggedinWithValidUser(param2))
                        return;
                    // Conversations are fetched for param2, the validated user. The role is then
                    // reset to None, so the default theme is applied.
                    await communicationService.GetUserConversations(param2);
                    Settings.SelectedRole = Models.Roles.None;
                    SetAppThemeResourse();
                    // Searches the locally stored conversations for the first one whose member
                    // list contains param1, the other party; conversations with no member list are
                    // skipped.
                    var conv = SQLClient<UserConversation>.Instance.GetAll().FirstOrDefault(x => x.Members != null && x.Members.Count(y => y.Id == param1) > 0);
                    if (conv == null)
                    {
                        // With no matching conversation, the chat page opens with no message
                        // context.
                        page = new CommunicationChatViewPage(null);
                    }
                    else
                    {
                        // Builds the chat header from the matched member. The picture falls back
                        // to no_profile_gray.png when the URL is null or empty. UserRole takes the
                        // first role only when the member has two or more roles, and is empty
                        // otherwise. Date is the local date of the last message in MM/dd/yy form.
                        var member = conv.Members.FirstOrDefault(x => x.Id == param1);
                        MessageList obj = new MessageList
                        {
                            CommunicateWithId = member?.Id,
                            Name = member?.Name,
                            Image = member?.ProfilePicUrl == null || string.IsNullOrEmpty(member?.ProfilePicUrl) ? "no_profile_gray.png" : member?.ProfilePicUrl,
                            Members = conv.Members,
                            ConversationId = conv.Id,
                            Message = conv.LastMessage,
                            UserRole = member?.Roles?.Count > 1 ? member?.Roles[0] : string.Empty,
                            Date = conv.LastMessageDateTime.ToLocalTime().Date.ToString("MM/dd/yy")
                        };

                        page = new CommunicationChatViewPage(obj);
                    }
                }
                if (page != null)
                {
                    // The push is not awaited, so HandleDeepLink can return before navigation
                    // finishes, and errors from the push are not caught by the surrounding try.
                    _ = Application.Current.MainPage.Navigation.PushAsync(page);
                }
            }
            catch(Exception ex)
            {
                // Any failure, such as a link the Uri constructor cannot parse, is logged and
                // dropped; the caller never sees an exception.
                ex.LogException();
            }
        }

        /// <summary>
        /// Returns the id of a user profile whose emailId equals the given email, or an empty
        /// string when nothing matches or the search throws. If several profiles match, the loop
        /// keeps the id of the last result returned.
        /// </summary>
        public async Task<string> AzureUserProfileSearchByEmail(string email)
        {
            string userId = "";
            try
            {
                indexClient = new SearchIndexClient(Configuration.SearchServiceName,
                    Configuration.UserProfileIndex, new SearchCredentials(Configuration.QueryApiKey));

                StringBuilder filter = new StringBuilder();
                
                // Builds an OData equality filter. Doubling each single quote keeps the email
                // inside the string literal, so a'b becomes 'a''b'. A null email gives an empty
                // literal.
                filter.Append("emailId eq '" + email?.Replace("'", "''") + "' ");
                var parameter = new SearchParameters()
                {
                    QueryType = QueryType.Full,
                    SearchMode = SearchMode.All,
                    Filter = filter.ToString().StartsWith(" and ") ? filter.ToString().Substring(5) : filter.ToString()
                };

                // The wildcard matches every document, so the filter alone decides the results.
                string text = "*";
                var results = await indexClient.Documents.SearchAsync<AzureUserProfile>(text, parameter);
                foreach (var result in results.Results)
                {
                    userId = result.Document.Id;
                }
            }
            catch(Exception ex)
            {
                ex.LogException();
            }
            return userId;
        }

        public async Task<bool> ShowAppExitPopup()
        {
            // Returns true when the user picks the yes button and false for no.
            return await Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.exitApp, AppResources.LocalizationResources.logoutMsg, AppResources.LocalizationResources.yes, AppResources.LocalizationResources.no);
        }

        /// <summary>
        /// Declared async void, as the lifecycle override requires; an exception from
        /// GetUserProfile is not caught here.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();
            if (Settings.IsLoggedIn && Settings.IsOpenWebPage)
            {
                // The flag is cleared before the fetch so later resumes do not repeat it. The
                // profile is reloaded for the signed-in user and the returned value is discarded.
                Settings.IsOpenWebPage = false;
                _ = await UserService.GetUserProfile(Settings.LoggedInUserId);
            }
        }

        protected override void OnSleep()
        {
            try
            {
                base.OnSleep();
                if (Device.RuntimePlatform == Device.Android)
                {

                    // The top modal page is the last entry of the modal stack. It is null when the
                    // stack is empty, and the type check below then fails without effect.
                    Page currentPage = Current.MainPage.Navigation.ModalStack.AsEnumerable().ToList().LastOrDefault();
                    // An open image or video viewer has its video stopped while the app is in the
                    // background.
                    if (currentPage is ImageVideoViewerPage)
                    {
                        (currentPage as ImageVideoViewerPage).StopVideo();
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors are logged here so OnSleep never throws.
                ex.LogException();
            }
        }
    }
}
