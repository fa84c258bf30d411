/*
 * Drives buyer journeys through the real view models and pages, checking each outcome on screen
 * and again through the DependencyService services. JobSteps seeds data, such as a searchable
 * listing or a seller's home, and returns the seeded home's ids. Steps.Do runs a command and hands
 * back the page it opened, and Steps.Wait hands back its lambda's value once that is non-null,
 * because data loads asynchronously. Steps.Alerts gives the text of the alerts shown. Each test
 * uses its own street word and zip so searches match only its own home, and Steps.Reset in finally
 * clears what the test left behind.
 */
using System;
using System.Linq;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using Xunit;
using Button = Xamarin.Forms.Button;
using Label = Xamarin.Forms.Label;
using ListView = Xamarin.Forms.ListView;

namespace RenneZo.Tests
{
    // Buyer jobs: search, filters, a listing, favourites, showings, offers, a buyer's agent.
    [Collection("App")]
    public class BuyerJobTests
    {
        private readonly AppFixture app;

        public BuyerJobTests(AppFixture app)
        {
            this.app = app;
        }

        // J11: typed words suggest the listed home; Search pins it on the map; List shows the same homes.
        [Fact]
        public void SearchSuggestsThenPinsAndListsTheListedHome()
        {
            try
            {
                JobSteps.Listing(app, "Wrenfield", "78711");
                var vm = JobSteps.Map();
                // The lower-case text must still match the upper-case suggestion awaited below.
                vm.SearchText = "wrenfield";
                // Search is pressed only after the suggestion has arrived, so it searches a known
                // result.
                Steps.Wait(() => vm.AzureListings.FirstOrDefault(l => l.SearchResult == "7 WRENFIELD LANE, AUSTIN, 78711, TX"));
                Steps.Do(() => vm.SearchCommand.Execute(null));
                var home = Steps.Wait(() => vm.HomeListItems.SingleOrDefault());
                // Rounding to two decimals compares the pin's place without depending on exact
                // geocoded digits.
                Assert.Equal((30.27, -97.74), (Math.Round(home.MapPin.Position.Latitude, 2), Math.Round(home.MapPin.Position.Longitude, 2)));
                // Money is formatted text, so only the "450" digits are checked.
                Assert.Contains("450", home.Money);
                var list = Steps.Do(() => vm.ListCommand.Execute(null)).FindByName<ListView>("listHome");
                Assert.Contains("7 WRENFIELD LANE", Steps.Find<Label>(list, l => l.Text?.Contains("WRENFIELD") == true).Text);
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J12: a filter that matches nothing says so; a matching one shows the home, is saved, listed and deleted.
        [Fact]
        public void FilterSearchSavesListsAndDeletesTheSearch()
        {
            try
            {
                JobSteps.Listing(app, "Larkmoor", "78712");
                var vm = JobSteps.FindHome("larkmoor");
                var filter = (ForSaleFilterViewModel)Steps.Do(() => vm.FilterCommand.Execute(null)).BindingContext;
                (filter.FilterName, filter.ZipCode, filter.City, filter.SelectedState, filter.MinSelectedBeds) = ("3bd", "78712", "Austin", "TX", "4");
                Steps.Do(() => filter.SearchCommand.Execute(null));
                Assert.Contains(LocalizationResources.filtersearchnotfound, Steps.Alerts());
                filter.MinSelectedBeds = "3";
                Steps.Do(() => filter.SearchCommand.Execute(null));
                // A matching filter search returns to the map page with the result; the failed one
                // above showed an alert instead.
                Steps.Top<ForSaleMapPage>();
                // Address holds several lines; only the first line, trimmed, is the street.
                Assert.Equal("7 LARKMOOR LANE", vm.HomeListItems.Single().Address.Split('\n')[0].Trim());
                Assert.True(vm.IsVisbleSave);
                Steps.Do(() => vm.SaveCommand.Execute(null));
                Assert.Contains(LocalizationResources.saveSuccessMsg, Steps.Alerts());
                // Once a search is saved, the same Filter command opens the saved-search list
                // rather than the filter form, as the type check asserts.
                var list = Steps.Do(() => vm.FilterCommand.Execute(null));
                Assert.IsType<FilterListPage>(list);
                // PropertyFilters is null until the list has loaded, hence the null-conditional
                // inside the wait.
                var saved = Steps.Wait(() => ((ForSaleFilterViewModel)list.BindingContext).PropertyFilters?.SingleOrDefault(f => f.FilterName == "3bd"));
                // The saved filter keeps the minimum beds as a number and the zip as ZipCode5.
                Assert.Equal((3, "78712"), (saved.BedRooms.Min, saved.Address.ZipCode5));
                // The row's swipe-delete button is found by its binding to this filter, so the
                // right row is deleted.
                Steps.Click(Steps.Find<Button>(list, b => b.AutomationId == "btnRightSwipe" && b.BindingContext == saved));
                Assert.Empty(((ForSaleFilterViewModel)list.BindingContext).PropertyFilters);
                // The deletion is checked on the server as well as in the list.
                Assert.Empty(AppFixture.Run(DependencyService.Get<IPropertyFilterService>().GetFilters(Settings.LoggedInUserId, "", false)));
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J13: a listing opened from the list shows its address, price, rooms and the photo counter.
        [Fact]
        public void ListingShowsTheHomeDetails()
        {
            try
            {
                JobSteps.Listing(app, "Thistlebrook", "78713");
                var listing = (ForSaleListingViewModel)JobSteps.OpenListing(JobSteps.FindHome("thistlebrook")).BindingContext;
                // The listing loads asynchronously; PageTitle being set marks it as ready.
                Steps.Wait(() => listing.PageTitle);
                // "01/01" is the photo counter for one picture of one.
                Assert.Equal(("7 THISTLEBROOK LANE", "01/01"), (listing.PageTitle.ToUpper(), listing.ImageCount));
                Assert.Contains("450,000", listing.Money);
                // The rooms line must equal the resource format filled with 3, 2 and "1,800".
                Assert.Equal(string.Format(LocalizationResources.carouselItemValue, 3, 2, "1,800"), listing.Items);
                Assert.Equal("AUSTIN, TX 78713", listing.StateCityZip);
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J14: the heart saves a favourite, shown on Favourites, whose heart removes it; logged out it asks for a login.
        [Fact]
        public void HeartSavesAndRemovesAFavourite()
        {
            try
            {
                JobSteps.Listing(app, "Marrowdale", "78714");
                var vm = JobSteps.FindHome("marrowdale");
                var list = Steps.Do(() => vm.ListCommand.Execute(null));
                // The heart is the row's view with AutomationId "imgFavoriteStatus"; a tap on it
                // marks the home as a favourite.
                Steps.Tap(Steps.Find<View>(list.FindByName<ListView>("listHome"), i => i.AutomationId == "imgFavoriteStatus"));
                Assert.True(vm.HomeListItems.Single().IsFavorite);
                var favourites = Steps.Do(() => vm.FavouriteCommand.Execute(null));
                Assert.IsType<FavouritePage>(favourites);
                var fav = Steps.Wait(() => ((FavouriteViewModel)favourites.BindingContext).FavouriteListItem?.SingleOrDefault());
                Assert.Contains("7 MARROWDALE LANE", fav.Address.ToUpper());
                // The heart is the StackLayout whose ClassId is the favourite's id and that
                // carries a gesture recognizer.
                var heart = Steps.Find<StackLayout>(favourites.FindByName<ListView>("listfavourite"), l => l.ClassId == fav.Id && l.GestureRecognizers.Count > 0);
                Steps.Tap(heart);
                Assert.Empty(((FavouriteViewModel)favourites.BindingContext).FavouriteListItem);
                // The removal is also checked against the favourites service.
                Assert.Empty(AppFixture.Run(DependencyService.Get<IFavoritesService>().GetFavourites(Settings.LoggedInUserId)));
                AppFixture.LogOut();
                // The same heart is tapped after logout to reach the login prompt.
                Steps.Tap(heart);
                Assert.Contains("Please login first", Steps.Alerts());
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J15 (booking itself is in ViewModelTestsB): Request showing on a listing shows the seller's open slot.
        [Fact]
        public void RequestShowingShowsTheSellersOpenSlots()
        {
            try
            {
                JobSteps.SellerWithHome(app, "Fennimore", "78715");
                // SellerWithHome leaves the seller's home in Settings.PropertyDetail, whose ids
                // seed the slot and the posting below.
                var home = Settings.PropertyDetail;
                var start = DateTime.Today.AddDays(1).AddHours(10);
                // One available slot is saved for tomorrow, from 10:00 to 11:00.
                AppFixture.Run(DependencyService.Get<IPropertyCalendar>().SavePropertyCalendar(new PropertyCalendar { ListingId = home.ListingId,
                    PropertyId = home.PropertyId, PartitionKey = home.PropertyId, OwnerId = home.OwnerId, EventDate = start.Date, StartTime = start,
                    EndTime = start.AddHours(1), Status = LocalizationResources.availability }, false));
                // The home is posted active on RenneZo so that the buyer's search below can find
                // it.
                AppFixture.Run(DependencyService.Get<IPropertyPosting>().PostProperty(new PropertyPostingRequest { PostingType = Configuration.POSTINGTYPE_RENNEZO,
                    PropertyId = home.PropertyId, ListingId = home.ListingId, IsActive = true }));
                // Reset separates seeding as the seller from the buyer's search.
                Steps.Reset();
                var listing = (ForSaleListingViewModel)JobSteps.OpenListing(JobSteps.FindHome("fennimore")).BindingContext;
                var calendar = Steps.Do(() => listing.RequestShowingCommand.Execute(null));
                var slots = Steps.Wait(() => calendar.FindByName<SfSchedule>("schedule").DataSource?.Cast<EventSchedule>().ToList());
                // Exactly one slot is shown, under the subject "Request Showing" and at the saved
                // start.
                Assert.Equal(("Request Showing", start), (slots.Single().Subject, slots.Single().StartTime));
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J16: Make offer → offer details → Sign & submit stores the offer; Make offer again is refused.
        [Fact]
        public void BuyerSubmitsAnOfferAndCannotMakeASecond()
        {
            try
            {
                var home = JobSteps.Listing(app, "Oakhurst", "78716");
                var listing = (ForSaleListingViewModel)JobSteps.OpenListing(JobSteps.FindHome("oakhurst")).BindingContext;
                var services = Steps.Do(() => listing.MakeOfferCommand.Execute(null));
                var form = (SubmitOfferViewModel)Steps.Do(() => ((OfferServicesViewModel)services.BindingContext).OfferDetailsCommand.Execute(null)).BindingContext;
                (form.PurchasePrice, form.DownPayment, form.EscrowPeriod, form.InitialDepositToEscrow) = ("440000", "88000", "30", "5000");
                (form.FirstLoanAmount, form.BalanceDueAtClosing, form.AdditionalFinancingTerms, form.OtherTerms) = ("352000", "83000", "None", "As is");
                Steps.Do(() => form.SignSubmitOfferCommand.Execute(null));
                // The first submit has no initial deposit or financing choice and is refused.
                Assert.Contains(LocalizationResources.initialDepositeValidate, Steps.Alerts());
                (form.SelectedInitialDeposit, form.SelectedFinancing) = (form.InitialDepositList[0], form.FinancingList[0]);
                Steps.Do(() => form.SignSubmitOfferCommand.Execute(null));
                Assert.Contains(LocalizationResources.offerSubmittedSuccessfully, Steps.Alerts());
                // The stored offer is read back for this buyer, listing and property with the role
                // "BUYER".
                var offer = AppFixture.Run(DependencyService.Get<IOffersService>().GetOffers(home.ListingId, home.PropertyId, Settings.LoggedInUserId, "BUYER")).Single();
                // The price returns as the number 440000 from the "440000" typed, as an original
                // offer to the listing's owner.
                Assert.Equal((440000d, "OriginalOffer", home.OwnerId), (offer.OfferPrice, offer.OfferType, offer.SellerId));
                // A second Make offer on the same listing is refused while the first is active.
                Steps.Do(() => listing.MakeOfferCommand.Execute(null));
                Assert.Contains("You already have an active offer for this property", Steps.Alerts());
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J17: the buyer's Manage offers grid shows the offer they made.
        [Fact]
        public void BuyersOfferListShowsTheirOffer()
        {
            try
            {
                var home = JobSteps.Listing(app, "Pinegrove", "78717");
                JobSteps.FindHome("pinegrove");
                // The offer is seeded through the service rather than the form; it has no
                // pre-approval letter, which the grid shows as "No".
                AppFixture.Run(DependencyService.Get<IOffersService>().SaveOffer(new OfferDetailsRequest { ListingId = home.ListingId, PropertyId = home.PropertyId,
                    BuyerId = Settings.LoggedInUserId, SellerId = home.OwnerId, OfferBy = "Buyer", OfferType = "OriginalOffer", OfferPrice = 431000,
                    EscrowPeriodDays = 21, DownPayment = 50000, InitialDepositToEscrow = "$5000", OfferDateTime = DateTime.UtcNow }));
                // The view model sits on a child element of BuyerOfferPage, so it is found by the
                // type of its BindingContext.
                var offers = (BuyerOfferViewModel)Steps.Find<Element>(Steps.Push(new BuyerOfferPage()), e => e.BindingContext is BuyerOfferViewModel).BindingContext;
                var row = Steps.Wait(() => offers.BuyerOfferDataList.SingleOrDefault());
                Assert.Equal(("21", "No"), (row.EscrowPeriod, row.PreApproveLetter));
                Assert.Contains("431,000", row.PurchasePrice);
                // The price is checked on screen too, not only in the view model's rows.
                Assert.Contains("431,000", AppFixture.Screen());
            }
            finally
            {
                Steps.Reset();
            }
        }

        // J18: the buyer's Agent tab needs a city; the agent near the address is listed and opens with their contact.
        [Fact]
        public void AgentSearchListsTheAgentNearby()
        {
            try
            {
                var email = Steps.Email("nearagent");
                AppFixture.SignUp(email, "AGENT");
                // The new agent's cached profile is edited and saved back, so the search can match
                // it by address and licence.
                var agent = SQLClient<UserProfileRequest>.Instance.Get();
                agent.Contact.Phone = "5125550100";
                // The agent is placed near the buyer address put into the store below, 30.31 and
                // -97.71.
                agent.Address = new Address { StreetAddress = "3 Gable Way", City = "Austin", StateProvince = "TX", ZipCode5 = "78718", Latitude = 30.30f, Longitude = -97.70f };
                agent.AgentDetail = new AgentDetail { LicenseNumber = "TX-9" };
                AppFixture.Run(DependencyService.Get<IUserService>().SaveUserProfile(agent));
                Steps.Reset();
                app.Put("addresses", JobSteps.Address("40 Buyer Street", "Austin", "TX", "78718", 30.31, -97.71));
                var map = JobSteps.Map();
                var search = (AgentSearchViewModel)Steps.Do(() => map.AgentCommand.Execute(null)).BindingContext;
                // An empty city is refused with the validateField message for the city.
                search.City = "";
                Steps.Do(() => search.SearchCommand.Execute(null));
                Assert.Contains(string.Format(LocalizationResources.validateField, LocalizationResources.city), Steps.Alerts());
                (search.Address, search.City, search.SelectedState, search.Zip) = ("40 Buyer Street", "Austin", "TX", "78718");
                AppFixture.Pump(2000);
                var results = Steps.Do(() => search.SearchCommand.Execute(null));
                // Other agents can match the search, so this agent is found by email.
                var found = Steps.Wait(() => ((AgentSearchListViewModel)results.BindingContext).VendorList.FirstOrDefault(v => v.Email == email));
                Assert.Equal("TX-9", found.LicenseNumber);
                var list = results.FindByName<ListView>("listVendor");
                // A row tap at this agent's index opens the vendor detail page.
                var detail = Steps.Do(() => list.NotifyRowTapped(((AgentSearchListViewModel)results.BindingContext).VendorList.IndexOf(found)));
                // The phone "5125550100" is shown as "512-555-0100".
                Assert.Equal((email, "512-555-0100"), (((VendorDetailViewModel)detail.BindingContext).Email, ((VendorDetailViewModel)detail.BindingContext).Contact));
            }
            finally
            {
                Steps.Reset();
            }
        }
    }
}
