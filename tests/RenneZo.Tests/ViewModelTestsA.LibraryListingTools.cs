/*
 * Exercises the library screens (FAQ, how it works, testimonials) and the listing tools (seller
 * checklist, e-flyer, activity log) through their view models. Each test pushes a page with Steps,
 * takes its BindingContext as the view model, and drives it through named controls, commands or
 * list-row taps. NewListing gives a test fresh property and listing ids in Configuration, so
 * checklist ticks, flyers and activities saved by one test do not leak into another. Where a test
 * changes a global setting it restores it: the e-flyer test resets IsEflyerPreview in a finally
 * block.
 */
using System;
using System.Linq;
using RenneZo.Mobile;
using RenneZo.Models;
using Xamarin.Forms;
using Xunit;
using Button = Xamarin.Forms.Button;
using Entry = Xamarin.Forms.Entry;
using Roles = RenneZo.Models.Roles;
using SearchBar = Xamarin.Forms.SearchBar;

namespace RenneZo.Tests
{
    public partial class ViewModelTestsA
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so the ids are "p" or "l" followed
        /// by 32 hex characters. Both are returned so tests can query what was stored.
        /// </summary>
        private static (string Property, string Listing) NewListing()
        {
            Configuration.PropertyId = "p" + Guid.NewGuid().ToString("N");
            Configuration.ListingId = "l" + Guid.NewGuid().ToString("N");
            return (Configuration.PropertyId, Configuration.ListingId);
        }

        // J56 Library/FAQ (FAQViewModel): fetched when not cached, grouped by first letter, one list per tab, filtered by the search text.
        [Fact]
        public void FAQGroupsTheQuestionsByLetterPerTabAndSearches()
        {
            // Logs out first, so the FAQ is checked as an anonymous user.
            AppFixture.LogOut();
            var page = Steps.Push(new FAQPage());
            var faq = (FAQViewModel)page.BindingContext;
            Assert.Equal(new[] { "A", "C", "E" }, faq.FAQList.Select(g => g.Title));
            Steps.Click(Steps.All(page).OfType<Button>().First(b => b.Text == "FAQ"));
            // Each entry is a group title followed by its item count. For example, "C1" is group C
            // holding one question.
            Assert.Equal(new[] { "C1", "W2" }, faq.FAQList.Select(g => g.Title + g.Count));
            // The search text is upper case yet matches "offer", so the filter ignores case.
            View<SearchBar>(page, "searchBar").Text = "OFFER";
            Assert.Equal("Can I withdraw an offer?", Assert.Single(Assert.Single(faq.FAQList)).Name);
        }

        // J56 how it works (HowItWorksViewModel): one card per category of the role, in order, with CDN addresses; a tap shows that category.
        [Fact]
        public void HowItWorksShowsTheRolesCategoriesFromTheCdn()
        {
            var cdn = Configuration.CdnBaseUrl;
            // With the SELLER role only two categories appear. With Roles.None all six do.
            Settings.SelectedRole = Roles.SELLER;
            var works = (HowItWorksViewModel)Steps.Push(new HowItWorksPage(true)).BindingContext;
            Assert.Equal(new[] { "Pre-Listing", "Listing" }, works.ImageData.Select(c => c.Title));
            // Tapping the second card switches the video and subtitle to the "Listing" category.
            works.ImageData[1].ItemClickCommand.Execute(null);
            Assert.Equal(cdn + "/videos/listing.mp4", works.VideoUrl);
            Assert.Equal("Go live", works.SubTitle);
            Settings.SelectedRole = Roles.None;
            Assert.Equal(6, ((HowItWorksViewModel)Steps.Push(new HowItWorksPage(true)).BindingContext).ImageData.Count);
        }

        // J56 testimonials (TestimonialsViewModel): one card per cached testimonial with CDN addresses; the first shows, a tap shows another.
        [Fact]
        public void TestimonialsShowTheCachedTestimonialsFromTheCdn()
        {
            var cdn = Configuration.CdnBaseUrl;
            // Fetched before the page is pushed, so the cache exists when the view model reads it.
            AppFixture.Run(DependencyService.Get<IDataService>().GetTestimonial());
            var said = (TestimonialsViewModel)Steps.Push(new TestimonialsPage()).BindingContext;
            Assert.Equal(new[] { cdn + "/images/maria.jpg", cdn + "/images/daniel.jpg" }, said.ImageData.Select(c => c.ButtonImage));
            Assert.Equal("Maria Lopez", said.Name);
            said.ImageData[1].ItemClickCommand.Execute(null);
            Assert.Equal("Daniel Kim", said.Name);
            Assert.Equal(cdn + "/videos/daniel.mp4", said.VideoUrl);
        }

        // J29 seller checklist (SellerChecklistViewModel): the seller's items by category; ticks are saved on leaving and come back for the listing.
        [Fact]
        public void SellerChecklistKeepsTheTicksOfTheListing()
        {
            // A new user and a new listing, so no ticks from earlier runs are counted.
            AppFixture.SignUp(NewEmail());
            NewListing();
            var page = Steps.Push(new SellerChecklistPage());
            var list = (SellerChecklistViewModel)page.BindingContext;
            // Each entry is a group title followed by its selected/total count. For example,
            // "Pre-Listing0/5" means none of 5 items is ticked.
            Assert.Equal(new[] { "Pre-Listing0/5", "Listing0/1", "Offers0/1" }, list.CheckList.Select(g => g.Title + g.SelectedCount));
            // Taps item 3 of group 0, the fourth Pre-Listing item, which raises that group to 1/5.
            page.FindByName<ListView>("listView").NotifyRowTapped(0, 3);
            Assert.Equal("1/5", list.CheckList[0].SelectedCount);
            // Leaving the page saves the ticks. A new page for the same listing must show
            // "Signage" as the only selected item.
            Steps.Do(() => AppFixture.Run(AppFixture.Navigation.PopAsync()));
            var again = (SellerChecklistViewModel)Steps.Push(new SellerChecklistPage()).BindingContext;
            Assert.Equal("Signage", again.CheckList[0].Single(i => i.IsSelected).ItemName);
        }

        // J42 e-flyer (EFlyerViewModel): Save needs a login, a headline, a main image and 10-digit phones; the flyer is then stored for the listing.
        [Fact]
        public void EFlyerSaveChecksTheFormThenStoresTheFlyerForTheListing()
        {
            // The finally block resets IsEflyerPreview, so later tests do not start in preview.
            try
            {
                var page = Steps.Push(new EFlyerPage(null, ParentTab.PreListing));
                var flyer = (EFlyerViewModel)page.BindingContext;
                var save = View<Button>(page, "btnSave");
                // The first save runs while logged out with Accept off. Accept is turned back on
                // before signing up.
                Steps.Accept = false;
                Steps.Click(save);
                Assert.EndsWith("Please login first to access this area", Steps.Alerts());
                Steps.Accept = true;
                AppFixture.SignUp(NewEmail());
                var (property, listing) = NewListing();
                Steps.Click(save);
                Assert.EndsWith("Please enter headline.", Steps.Alerts());
                View<Entry>(page, "txtHeadline").Text = "Open house Sunday";
                Steps.Click(save);
                Assert.EndsWith("Select Photo", Steps.Alerts());
                flyer.MainImage = "https://example.com/front.jpg";
                // "408-555" has 6 digits, short of the 10 required, so the save stays on the same
                // page.
                View<Entry>(page, "txtContactnumber").Text = "408-555";
                Steps.Click(save);
                Assert.EndsWith("Please enter a valid contact number.", Steps.Alerts());
                Assert.Same(page, AppFixture.CurrentPage);
                View<Entry>(page, "txtContactnumber").Text = "408-555-0123";
                Steps.Click(save);
                Assert.True(Settings.IsEflyerPreview);
                Assert.IsType<EFlyerCartPage>(AppFixture.CurrentPage);
                // Exactly one flyer is stored for the new listing and property. Its contact number
                // keeps only the digits: "408-555-0123" becomes "4085550123".
                var stored = Assert.Single(AppFixture.Run(DependencyService.Get<IPreListingServices>().GetEFlyerDetails(listing, property)));
                Assert.Equal("Open house Sunday", stored.Headline);
                Assert.Equal("4085550123", stored.ContactNumber);
            }
            finally
            {
                Settings.IsEflyerPreview = false;
            }
        }

        // J29 activity log (ActivitiesLogViewModel): the user's activities newest first; from the checklist, one service's activities on the listing.
        [Fact]
        public void ActivitiesLogListsTheUsersActivitiesNewestFirst()
        {
            AppFixture.LogOut();
            var id = AppFixture.SignUp(NewEmail());
            var (property, listing) = NewListing();
            // Builds one activity record as JSON. PartitionKey holds the property id and ListingId
            // holds the new listing.
            string Log(string service, string name, string date) => $"{{\"UserId\":\"{id}\",\"Service\":\"{service}\",\"ActivityName\":\"{name}\",\"ListingId\":\"{listing}\",\"PartitionKey\":\"{property}\",\"ActivityByRole\":\"SELLER\",\"ActivityDate\":\"{date}\"}}";
            // Two records are seeded, and the lockbox one carries the later date.
            app.Put("activityLog", "[" + Log("savesignage", "Ordered signage", "2024-03-01T10:00:00Z") + "," + Log("savelockbox", "Ordered a lockbox", "2024-05-01T10:00:00Z") + "]");
            // Pushes the page and returns the first element whose BindingContext is an
            // ActivitiesLogViewModel, because the grid may sit inside the page rather than being
            // its own context.
            ActivitiesLogViewModel Grid(Page page) => Steps.All(Steps.Push(page)).Select(e => e.BindingContext).OfType<ActivitiesLogViewModel>().First();
            // Newest first puts the later-dated lockbox activity ahead of signage.
            Assert.Equal(new[] { "Ordered a lockbox", "Ordered signage" }, Grid(new ActivitiesLogPage(true)).ActivityLogList.Select(a => a.Activity));
            // The checklist variant filters by service, so only the "savesignage" activity is
            // left.
            Assert.Equal(new[] { "Ordered signage" }, Grid(new ActivitiesLogBySellerCheckListPage(false, listing, "savesignage")).ActivityLogList.Select(a => a.Activity));
        }
    }
}
