/*
 * Runs seller journeys end to end against the app fixture's backend. Most tests start from
 * JobSteps helpers that sign up a seller with a saved home, then drive pages through Steps: Push
 * opens a page, Do runs an action and returns the top page, Wait polls until it gets a non-null
 * value, and Top asserts the current page. The checks cover the alerts and screen text shown, plus
 * records read back through the services or the fixture store (app.Get). app.Put seeds records,
 * such as sold homes and valuations, before the page that reads them opens. Each finally calls
 * Steps.Reset so the next test in the "App" collection starts fresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;
using Button = Xamarin.Forms.Button;
using Entry = Xamarin.Forms.Entry;
using ListView = Xamarin.Forms.ListView;

namespace RenneZo.Tests
{
    // Homeowner / seller jobs: the property, its details, value, photos, agents, offers received.
    [Collection("App")]
    public class SellerJobTests
    {
        /// <summary>
        /// The fixture is kept for its Put and Get calls, which seed and read stored records by
        /// collection name.
        /// </summary>
        private readonly AppFixture app;

        public SellerJobTests(AppFixture app)
        {
            this.app = app;
        }

        // J19: an address from the public records is found, saved as the seller's property and geocoded.
        [Fact]
        public void SellerFindsAndSavesTheirProperty()
        {
            try
            {
                // The returned property id must match the ids the save put into Configuration and
                // Settings.PropertyDetail.
                var propertyId = JobSteps.SellerWithHome(app, "Quillfeather");
                Assert.Contains(LocalizationResources.propertySaveMessage, AppFixture.Screen());
                Assert.Equal((propertyId, Settings.PropertyDetail.ListingId), (Configuration.PropertyId, Configuration.ListingId));
                var saved = AppFixture.Run(DependencyService.Get<IPropertyService>().GetPropertyByUserId(Settings.LoggedInUserId, propertyId));
                // The geocoded latitude is a float, so it is rounded to two places (30.27) before
                // the comparison. Street names are compared in upper case.
                Assert.Equal((Settings.LoggedInUserId, "7 QUILLFEATHER LANE", 30.27), (saved.OwnerId, saved.Address.StreetAddress.ToUpper(), Math.Round((double)saved.Address.Latitude, 2)));
                AppFixture.Run(AppFixture.Navigation.PopAsync());
                // Popping the confirmation leaves MyPropertyPage on top, and Settle returns it
                // once pending work is done.
                var page = (MyPropertyPage)Steps.Settle();
                // A blank city must stop the save with the validateField message for city.
                page.FindByName<Entry>("edtCity").Text = "";
                Steps.Do(() => ((MyPropertyViewModel)page.BindingContext).SaveCommand.Execute(null));
                Assert.Contains(string.Format(LocalizationResources.validateField, LocalizationResources.city), Steps.Alerts());
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J20: a house detail changed on the Detail page is saved to the property, then the value page opens.
        [Fact]
        public void HomeDetailsAreSavedThenTheValuePageOpens()
        {
            try
            {
                var propertyId = JobSteps.SellerWithHome(app, "Bramblecote", "78720");
                var page = Steps.Push(new HomeDetailPage());
                // The house view model starts with 3 bedrooms and 1800 sq ft, the values the saved
                // home was given.
                var house = ((HomeDetailViewModel)page.BindingContext)._house;
                Assert.Equal(("3", "1800"), (house.BedRooms, house.FinishSquareFeet));
                (house.BedRooms, house.HomeType) = ("4", "Townhouse");
                // Saving shows saveSuccessMsg and then opens HomeValuePage.
                Steps.Do(() => house.SaveCommand.Execute(null));
                Assert.Contains(LocalizationResources.saveSuccessMsg, Steps.Alerts());
                Steps.Top<HomeValuePage>();
                var saved = AppFixture.Run(DependencyService.Get<IPropertyService>().GetPropertyByUserId(Settings.LoggedInUserId, propertyId));
                // The string "4" is stored as the number 4. The square footage keeps 1800 because
                // it was not edited.
                Assert.Equal((4, "Townhouse", 1800), (saved.House.BedRooms, saved.House.HomeType, saved.House.FinishedSqFt));
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J21: the value page shows the third-party valuation, limits the radius to 10 miles and finds a sold comparable.
        [Fact]
        public void HomeValueShowsTheValuationAndFindsSoldComparables()
        {
            try
            {
                var propertyId = Guid.NewGuid().ToString();
                // The sold comparable is 3 bed / 2 bath, sold for 430000 one month ago, near zip
                // 78721. The later 5-mile, 3-bed, 2-bath search is meant to find it.
                app.Put("soldProperties", $"{{\"PropertyId\":\"{propertyId}\",\"Address\":{JobSteps.Address("9 Comp Court", "AUSTIN", "TX", "78721", 30.275, -97.745)},"
                    + $"\"House\":{{\"BedRooms\":3,\"Baths\":2,\"FinishedSqFt\":1750}},\"SoldPrice\":430000,\"SoldDate\":\"{DateTime.UtcNow.AddMonths(-1):o}\"}}");
                var home = JobSteps.SellerWithHome(app, "Hollowmere", "78721");
                // The valuation record is keyed as "X" + property id. It holds high 480000,
                // current 460000 and low 440000, and AVMItems lists them with the current value at
                // index 1.
                app.Put("favm", $"{{\"ExternalPropertyId\":\"X{home}\",\"HighValue\":480000,\"CurrentAvm\":460000,\"LowValue\":440000}}");
                var value = ((HomeValueViewModel)Steps.Push(new HomeValuePage()).BindingContext).ValueTab;
                // The valuation loads asynchronously, so the test polls until the item with the
                // high value appears.
                Steps.Wait(() => value.AVMItems.FirstOrDefault(i => i.Money.Contains("480,000")));
                Assert.Contains("460,000", value.AVMItems[1].Money);
                // A 12-mile radius is over the 10-mile limit, so the search is refused with
                // mileRadiusLmt.
                value.MileRadius = "12";
                Steps.Do(() => value.SearchCommand.Execute(null));
                Assert.Contains(LocalizationResources.mileRadiusLmt, Steps.Alerts());
                (value.MileRadius, value.NumberOfBedrooms, value.NumberOfBaths) = ("5", "3", "2");
                Steps.Do(() => value.SearchCommand.Execute(null));
                // Polls until exactly one sold home is reported; the lambda returns null to keep
                // waiting.
                Steps.Wait(() => value.SoldPropertyNumber == "1" ? value : null);
                Assert.Contains("430,000", value.MapPins.Single().Price);
                // The sold-property command opens the map view, which Do returns as the new top
                // page.
                Assert.IsType<HomeValueMapViewPage>(Steps.Do(() => value.SoldPropertyCommand.Execute(null)));
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J22 (Upload is out of a seller's reach, see the report): the photo page shows the property's stored photos and video.
        [Fact]
        public void PhotoPageShowsTheStoredPhotosAndVideo()
        {
            try
            {
                var propertyId = JobSteps.SellerWithHome(app, "Lanternfold", "78722");
                var photo = Configuration.FileStorageUrl + "photos-videos/photos/front.jpg";
                AppFixture.Run(DependencyService.Get<IPreListingServices>().SavePhotosVideos(new PhotosAndVideos { OwnerId = Settings.LoggedInUserId, PropertyId = propertyId,
                    ListingId = Settings.PropertyDetail.ListingId, PhotoUrls = new List<string> { photo }, VideoUrls = new List<VideoDetails> { new VideoDetails { VideoUrl = photo + ".mp4", ThumbnailUrl = photo } } }));
                // The carousel data has three tabs: 0 is all media, 1 is photos, 2 is videos.
                var tabs = ((UploadPhotosVideosViewModel)Steps.Push(new PhotosVideoSelectionPage(ParentTab.MyHome)).BindingContext).PhotosVideoCarouselData;
                // The all-media tab loads asynchronously. A count of 2 means the one saved photo
                // and the one saved video have both arrived.
                Steps.Wait(() => tabs[0].AllTabViewModel.PhotosVideosSelectionData.Count == 2 ? tabs : null);
                Assert.Equal(photo, tabs[1].PhotosTabViewModel.PhotosSelectionData.Single().ThumbnailUrl);
                Assert.Equal(photo + ".mp4", tabs[2].VideosTabViewModel.VideosSelectionData.Single().VideoUrl);
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J23 (the page is reached by no code, so it is opened directly): Hire photographer → request stored and confirmed;
        // "upload my own" goes to the photo selection (J22's page).
        [Fact]
        public void HirePhotographerIsConfirmedAndUploadOwnOpensThePhotoPage()
        {
            try
            {
                var propertyId = JobSteps.SellerWithHome(app, "Cindervale", "78723");
                var page = Steps.Push(new PhotosVideoPage());
                var vm = (PhotosVideoViewModel)page.BindingContext;
                // Next runs before any list item is chosen, which takes the hire-photographer path
                // and stores a request for this property.
                Steps.Do(() => vm.NextCommand.Execute(null));
                Assert.Contains(LocalizationResources.photographerRequestMsg, AppFixture.Screen());
                Assert.Contains(propertyId, app.Get("photographer"));
                AppFixture.Run(AppFixture.Navigation.PopAsync());
                // Choosing item 1 (upload my own) makes the same Next command open the photo
                // selection page instead.
                page.FindByName<ListView>("listPhotosVideo").SelectedItem = vm.PhotosVideoData[1];
                Steps.Do(() => vm.NextCommand.Execute(null));
                Steps.Top<PhotosVideoSelectionPage>();
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J24: the seller selects two nearby agents, assigns one (a second assignment is refused) and submits.
        [Fact]
        public void SellerSelectsTwoAgentsAndAssignsOne()
        {
            try
            {
                // Two agents sign up, at latitudes 30.28 and 30.29, with addresses near the
                // seller's zip 78724. Reset ends each agent's session before the next sign-up and
                // before the seller's.
                var agents = new[] { 30.28, 30.29 }.Select(lat =>
                {
                    var id = AppFixture.SignUp(Steps.Email("listagent"), "AGENT");
                    // The profile saved at sign-up is read back from the local SQL store, given an
                    // address, and saved through the user service.
                    var profile = SQLClient<UserProfileRequest>.Instance.Get();
                    profile.Address = new Address { StreetAddress = "1 Agent Alley", City = "Austin", StateProvince = "TX", ZipCode5 = "78724", Latitude = (float)lat, Longitude = -97.74f };
                    AppFixture.Run(DependencyService.Get<IUserService>().SaveUserProfile(profile));
                    Steps.Reset();
                    return id;
                }).ToList();
                JobSteps.SellerWithHome(app, "Kestrelholm", "78724");
                var page = Steps.Push(new EngageAgentPage(EngageAgentType.SELLER));
                var vm = (EngageAgentViewModel)page.BindingContext;
                // Waits until both new agents are in the nearby-agent list, since it loads
                // asynchronously.
                Steps.Wait(() => agents.All(a => vm.AgentList.Any(x => x.Id == a)) ? vm : null);
                // Each row's buttons are told apart by AutomationId, which names the action, and
                // ClassId, which holds the agent id.
                Button Of(string name, string id) => Steps.Find<Button>(page.FindByName<ListView>("listVerification"), b => b.AutomationId == name && b.ClassId == id);
                agents.ForEach(a => Steps.Click(Of("btnSelect", a)));
                Steps.Click(Of("btnAssign", agents[0]));
                // Only one agent may be assigned, so the second assignment is refused with
                // agentsalready.
                Steps.Click(Of("btnAssign", agents[1]));
                Assert.Contains(LocalizationResources.agentsalready, Steps.Alerts());
                // A search that hides the second agent leaves it selected.
                var first = vm.AgentList.First(x => x.Id == agents[0]).Name;
                Steps.Do(() => Steps.Find<RenneZo.Mobile.SearchBar>(page, s => s.AutomationId == "searchBar").Text = first);
                // The name search hides the second agent from the list.
                Assert.DoesNotContain(vm.AgentList, x => x.Id == agents[1]);
                // The submit still sends both selected agents, as the stored SelectedAgentIds
                // below show.
                Steps.Do(() => vm.SubmitCommand.Execute(null));
                Assert.Contains(LocalizationResources.agentAssignMsg, AppFixture.Screen());
                Assert.Equal(agents[0], Settings.PropertyDetail.AgentId);
                var stored = app.Get("userAgents");
                Assert.Contains($"\"AssignedAgentId\":\"{agents[0]}\"", stored);
                // The ids are checked in the order they were selected.
                Assert.Contains($"\"SelectedAgentIds\":[\"{agents[0]}\",\"{agents[1]}\"]", stored);
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J25 (the page is reached by no code, so it is opened directly): my own agent needs a valid e-mail, then is notified.
        [Fact]
        public void OwnAgentIsCheckedThenNotified()
        {
            try
            {
                JobSteps.SellerWithHome(app, "Gorseway", "78725");
                var vm = (EngageAgentListingViewModel)Steps.Push(new EngageAgentListingPage(EngageAgentType.SELLER)).BindingContext;
                // Next opens the own-agent information page, which Do returns as the top page.
                Assert.IsType<EngageAgentInfomationPage>(Steps.Do(() => vm.NextCommand.Execute(null)));
                (vm.Name, vm.EmailAddress, vm.Phone) = ("Own Agent", "own-agent", "512-555-0123");
                Steps.Do(() => vm.OwnAgentNextCommand.Execute(null));
                Assert.Contains(LocalizationResources.emailValidation, Steps.Alerts());
                var email = Steps.Email("own");
                vm.EmailAddress = email;
                Steps.Do(() => vm.OwnAgentNextCommand.Execute(null));
                Assert.Contains(LocalizationResources.agentsuccessfullynotified, AppFixture.Screen());
                // The stored outbox message holds the recipient in upper case, so the test
                // compares against email.ToUpper().
                Assert.Contains("\"To\":\"" + email.ToUpper(), app.Get("outbox"));
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J27: the seller opens the offer received from the grid and counters it; the counter is stored in the thread, and Contact mails the buyer's agent.
        [Fact]
        public void SellerCountersAnOfferFromTheOffersGrid()
        {
            try
            {
                var seller = Steps.Email("seller");
                var agentEmail = Steps.Email("buyeragent");
                // Lists a home for the seller's e-mail. The returned home supplies the listing,
                // property and owner ids used below.
                var home = JobSteps.Listing(app, "Saltmarsh", "78727", seller);
                JobSteps.FindHome("saltmarsh");
                // After Listing and FindHome the logged-in user is the buyer, whose id becomes
                // BuyerId. The agent's e-mail is the address Contact later mails.
                var offerId = AppFixture.Run(DependencyService.Get<IOffersService>().SaveOffer(new OfferDetailsRequest { ListingId = home.ListingId,
                    PropertyId = home.PropertyId, BuyerId = Settings.LoggedInUserId, SellerId = home.OwnerId, OfferBy = "Buyer", OfferType = "OriginalOffer",
                    OfferPrice = 431000, EscrowPeriodDays = 21, InitialDepositToEscrow = "$5000", DownPayment = 86000, FirstLoanAmount = 345000,
                    BalanceDueAtClosing = 81000, Financing = "Cash", OtherTerms = "As is", OfferDateTime = DateTime.UtcNow, AgentEmail = agentEmail }));
                Steps.Reset();
                // Resets the session, logs in as the seller, and saves the home again so the offer
                // grid has the seller's listing.
                JobSteps.LogIn(seller);
                JobSteps.SaveHome("Saltmarsh", "78727");
                var grid = Steps.Find<SfDataGrid>(Steps.Push(new OfferPage()));
                // Skips the first child of the grid content and finds the row whose bound offer
                // has the saved id.
                var row = Steps.Wait(() => (grid.Content as StackLayout)?.Children.Skip(1).Cast<StackLayout>().FirstOrDefault(r => ((OfferDetailsModel)r.BindingContext).Id == offerId));
                var overview = (OfferOverViewViewModel)Steps.Do(() => Steps.Tap(row.Children[0])).BindingContext;
                // The overview fills PurchasePrice asynchronously, so the test waits until it is
                // non-null.
                Steps.Wait(() => overview.PurchasePrice);
                Assert.Contains("431,000", overview.PurchasePrice);
                Assert.IsType<CounterOfferPage>(Steps.Do(() => overview.CounterOfferCommand.Execute(null)));
                // The counter price is entered as "$445,000" and stored as the number 445000.
                overview.PurchasePrice = "$445,000";
                Steps.Do(() => overview.SendCounterOfferCommand.Execute(null));
                Assert.Contains(LocalizationResources.offerSaveMsg, Steps.Alerts());
                // After the send the counter page is closed and the overview is on top again.
                Assert.IsType<OfferOverViewPage>(AppFixture.CurrentPage);
                var thread = AppFixture.Run(DependencyService.Get<IOffersService>().GetOffers(home.ListingId, home.PropertyId, Settings.LoggedInUserId, "SELLER"));
                // The thread must hold a counter offer linked to the original offer by
                // OriginalOfferId and made by SELLER.
                Assert.Contains(thread, o => o.OfferType == "CounterOffer" && o.OfferPrice == 445000 && o.OriginalOfferId == offerId && o.OfferBy == "SELLER");
                Steps.Run(overview.ContactCommand);
                // Contact opens ContactUsPage, and its page at index 1 is the e-mail form.
                var mail = Steps.Vm<ContactUsViewModel>(Steps.Top<ContactUsPage>()).Pages[1].Email;
                (mail.YourName, mail.Message) = ("Saltmarsh", "Is the buyer flexible on escrow?");
                Steps.Run(mail.SendMailCommand);
                // Finds the stored outbox message addressed to the buyer's agent and reads its
                // Body field.
                Assert.Equal("Is the buyer flexible on escrow?", Steps.Stored(app, "outbox", m => m.S("To") == agentEmail).S("Body"));
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J28: the contract document offers Sign until the seller has e-signed it.
        [Fact]
        public void ContractIsSignedOnceThenSignIsHidden()
        {
            try
            {
                JobSteps.SellerWithHome(app, "Ravenscar", "78728");
                // The test returns to the root page and enters the homeowner area from the start
                // page, the way a user would.
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                Steps.Do(() => Steps.Start().HomeOwnerCommand.Execute(null));
                var document = (BuyerOfferDetailViewModel)Steps.Push(new BuyerOfferDetailPage()).BindingContext;
                Assert.True(document.IsSignInVisible);
                // Sign opens the signature page, and its view model is taken from the returned
                // page.
                var sign = (ESignatureViewModel)Steps.Do(() => document.SignCommand.Execute(null)).BindingContext;
                Steps.Do(() => sign.SubmitCommand.Execute(null));
                Assert.Contains("Thank you for using Meltavan.", AppFixture.Screen());
                var again = (BuyerOfferDetailViewModel)Steps.Push(new BuyerOfferDetailPage()).BindingContext;
                // A freshly built document page must hide Sign. The lambda returns null while Sign
                // is still visible, so Wait polls until it is hidden.
                Steps.Wait(() => again.IsSignInVisible ? null : again);
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J29 (the checklist and log view models are in ViewModelTestsA): menu → Activity lists the seller's property save.
        [Fact]
        public void MenuActivityListsTheSellersPropertySave()
        {
            try
            {
                JobSteps.SellerWithHome(app, "Wyvernlea", "78729");
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                var start = (CustomPage)Steps.Settle();
                // Opens the slide menu, whose items include the Activity entry.
                Steps.Do(start.ShowMenu);
                Assert.Contains(LocalizationResources.activity, AppFixture.Screen());
                // Of the elements tagged with the activity text, only the menu row carries a tap
                // recognizer, and that row is tapped.
                Steps.Tap(Steps.Find<StackLayout>(start, r => r.ClassId == LocalizationResources.activity && r.GestureRecognizers.Count > 0));
                // The log view model is taken from whichever element on the log page is bound to
                // it.
                var log = (ActivitiesLogViewModel)Steps.Find<Element>(Steps.Top<ActivitiesLogPage>(), e => e.BindingContext is ActivitiesLogViewModel).BindingContext;
                var row = Steps.Wait(() => log.ActivityLogList.FirstOrDefault());
                // The first log row must be the property save made as SELLER.
                Assert.Equal(("Added or updated a property", "SELLER"), (row.Activity, row.MyRole));
            }
            finally
            {
                Steps.Reset();
            }
        }
    }
}
