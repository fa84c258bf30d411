using System;
using System.IO;
using System.Linq;
using Android.OS;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using Xunit;
using AndroidPlatform = Xamarin.Forms.Platform.Android.Platform;

namespace RenneZo.Tests
{
    // The device's own content through the host: its gallery, its position, a finger on the map, its contacts; a finger on an entry, a marker, a video.
    [Collection("App")]
    public class DeviceTests : IDisposable
    {
        private readonly AppFixture app;

        public DeviceTests(AppFixture app)
        {
            this.app = app;
            Steps.Begin();
        }

        public void Dispose()
        {
            (AndroidDevice.GalleryFolder, AndroidDevice.Position, AndroidDevice.ContactsFile) = (null, null, null);
            Settings.SelectedDrawData = null;
            Steps.End();
        }

        /// <summary>A listing for sale at the place, in the search index.</summary>
        private void Listing(string word, double lat, double lng) => app.Put("properties", $"{{\"PropertyId\":\"{Guid.NewGuid()}\",\"PropertyListingStatus\":\"ACTIVE\",\"House\":{{\"Price\":300000}},"
            + $"\"Address\":{JobSteps.Address("7 " + word + " Lane", "Portland", "OR", "97201", lat, lng)}}}");

        private static ForSaleMapPage Map((double, double) position)
        {
            AndroidDevice.Position = position;
            var email = Steps.Email("buyer");
            AppFixture.SignUp(email);
            AppFixture.LogOut();
            Steps.LogIn(email);
            Steps.Wait(() => (Settings.Latitude, Settings.Longitude) == position ? "fix" : null);
            Steps.Run(Steps.Start().BuyerCommand);
            return Steps.Top<ForSaleMapPage>();
        }

        // J43: "Pick photo" on the posting page delivers every picture of the device's gallery.
        [Fact]
        public void AGalleryPickDeliversThePicturesOfTheGallery()
        {
            AndroidDevice.GalleryFolder = Directory.CreateTempSubdirectory().FullName;
            var pictures = new[] { "a.jpg", "b.png" }.Select(n => Path.Combine(AndroidDevice.GalleryFolder, n)).ToArray();
            pictures.ToList().ForEach(p => File.WriteAllBytes(p, new byte[] { 1 }));
            Steps.SellerWithHome(Steps.Email("seller"), out _);
            Steps.Run(Steps.Start().HomeOwnerCommand);
            Steps.Push(new PostListingSocialPage(ParentTab.Listing));
            var vm = Steps.Vm<PostListingSocialViewModel>();
            Steps.Run(vm.AddPhotosCommand);
            Steps.Do(() => AndroidPlatform.PressDialogButton(RenneZo.Mobile.AppResources.LocalizationResources.pickPhoto));
            Assert.Equal(pictures, Steps.Wait(() => vm.PhotosVideosSelectedData.Count > 0 ? vm.PhotosVideosSelectedData : null).Select(p => p.ThumbnailUrl));
        }

        // J11: the start page stores the device's position; "Near By" finds the home around it.
        [Fact]
        public void NearBySearchesAroundTheDevicesPosition()
        {
            Listing("Quillfern", 45.524, -122.675);
            var map = Map((45.5231, -122.6765));
            Steps.Tap(Steps.Find<View>(map, v => v.AutomationId == "btnNearBy"));
            var vm = Steps.Vm<ForSaleViewModel>();
            Assert.Contains("QUILLFERN", Steps.Wait(() => vm.HomeListItems.Count == 1 ? vm.HomeListItems[0].Address : null));
        }

        // J11: Draw, then a finger's shape around the middle of the map, searches inside the shape only; the map shown again keeps the found home's marker.
        [Fact]
        public void ADrawnShapeSearchesInsideIt()
        {
            Listing("Brackenrow", 44.0522, -123.0868);
            Listing("Farrowgate", 44.08, -123.087);
            var map = Map((44.052, -123.087));
            Steps.Tap(Steps.Find<View>(map, v => v.AutomationId == "btnDraw"));
            AndroidPlatform.Touch(map.FindByName<MapOverlayView>("mapOverlay"), new Point(100, 240), new Point(260, 240), new Point(260, 400), new Point(100, 400), new Point(100, 250));
            Steps.Settle();
            var vm = Steps.Vm<ForSaleViewModel>();
            Assert.Contains("BRACKENROW", Steps.Wait(() => vm.HomeListItems.Count == 1 ? vm.HomeListItems[0].Address : null));
            // Back from the list, the map shows the shape and the home's marker, which a finger opens.
            Steps.Run(vm.ListCommand);
            Steps.Run(vm.MapCommand);
            var custom = Steps.Top<ForSaleMapPage>().FindByName<CustomMap>("customMap");
            TapAt(custom, custom.Width / 2, custom.Height / 2);
            Assert.Contains("BRACKENROW", vm.CurrentHomeListItem?.Address);
        }

        // J18: a fix that comes when no page listens any more is dropped, not thrown on the main thread (MyLocation.cs:58).
        [Fact]
        public void AFixNoPageListensForIsDropped()
        {
            AndroidDevice.Position = (44.05, -123.09);
            new RenneZo.Droid.MyLocations().ObtainMyLocation();
            AppFixture.Pump();
        }

        // J55: the device's contacts are offered on the invite page.
        [Fact]
        public void TheDevicesContactsAreOfferedToInvite()
        {
            AndroidDevice.ContactsFile = Path.GetTempFileName();
            File.WriteAllText(AndroidDevice.ContactsFile, "BEGIN:VCARD\nFN:Ada Byron\nTEL;TYPE=CELL:4085550101\nEMAIL:ada@example.com\nEND:VCARD\nBEGIN:VCARD\nFN:Bo Lane\nEND:VCARD\n");
            Steps.Push(new SelectRolePage());
            var roles = Steps.Vm<SelecteRoleViewModel>();
            Steps.Wait(() => roles.ContactList.Count == 2 ? "read" : null);
            roles.IsCheckedBuyer = true;
            Steps.Run(roles.AddInviteeCommand);
            var ada = Steps.Vm<CommonInviteViewModel>(Steps.Top<CommonInvitePage>()).ListItems.First();
            Assert.Equal(("Ada Byron", "ada@example.com", "4085550101"), (ada.Name, ada.Email, ada.MobileNumber));
        }

        /// <summary>A finger's tap at the point of the view (in its units).</summary>
        private static void TapAt(VisualElement view, double x, double y) => Steps.Do(() => AndroidPlatform.Touch(view, new Point(x, y), new Point(x, y)));

        // J54: a finger on the open house's To entry focuses it, which opens the time dialog; the time chosen there is the To time.
        [Fact]
        public void TouchingTheToTimeOpensTheDialogThatSetsIt()
        {
            var vm = Steps.OpenHouseForm(DateTime.Today.AddDays(1));
            var page = Steps.Top<OpenHousePropertyPage>();
            vm.FromTime = vm.SelectedDate.AddHours(9);
            var to = page.FindByName<Xamarin.Forms.Entry>("toTimeEntry");
            TapAt(to, 5, 5);
            var columns = Steps.All(page.FindByName<CustomTimePicker>("timeDialog")).OfType<Picker>().ToList();
            (columns[0].SelectedItem, columns[1].SelectedItem, columns[2].SelectedItem) = ("11", "45", "PM");
            Steps.Click(Steps.Find<Xamarin.Forms.Button>(page, b => b.Text == "OK"));
            Assert.Equal("11:45 PM", to.Text);
        }

        // J53: on the add-event form a start after the end, or an end before the start, is refused before it is kept (a "12" in the time too), and so is a pick that makes a saved event's slot.
        [Fact]
        public void AnAddedEventsPickedTimesAreCheckedBeforeTheyAreKept()
        {
            var day = DateTime.Today.AddDays(1);
            var page = Steps.Push(new AddEventPropertyPage(new CalendarAddEventViewModel { SelectedDate = day, FromTime = day.AddHours(9), ToTime = day.AddHours(10) }, new System.Collections.Generic.List<Event_DTO>()));
            var form = Steps.Vm<AddEventPropertyViewModel>(page);
            var shown = (form.FromTimeX, form.ToTimeX);
            string Pick(string entry, string hour, string minute, string half)
            {
                TapAt(page.FindByName<Xamarin.Forms.Entry>(entry), 5, 5);
                var columns = Steps.All(page.FindByName<CustomTimePicker>("timeDialog")).OfType<Picker>().ToList();
                (columns[0].SelectedItem, columns[1].SelectedItem, columns[2].SelectedItem) = (hour, minute, half);
                Steps.Click(Steps.Find<Xamarin.Forms.Button>(page, b => b.Text == "OK"));
                return Steps.Alerts();
            }
            try
            {
                Assert.Contains(LocalizationResources.invalidTime30Interval, Pick("fromTimeEntry", "11", "00", "AM"));
                Assert.Contains(LocalizationResources.invalidTime30Interval, Pick("fromTimeEntry", "12", "30", "PM"));
                Assert.Contains(LocalizationResources.invalidTime30Interval, Pick("toTimeEntry", "8", "12", "AM"));
                Assert.Equal(shown, (form.FromTimeX, form.ToTimeX));
                Settings.LstEvents = new System.Collections.Generic.List<Event_DTO> { new Event_DTO { Event = new Events { EventDate = day, EventStartTime = day.ToString("MM/dd/yyyy") + " 09:00 AM", EventEndTime = day.ToString("MM/dd/yyyy") + " 11:00 AM" } } };
                Assert.Contains(LocalizationResources.invalidTimeFormat, Pick("toTimeEntry", "11", "00", "AM"));
                Assert.Equal("", Pick("toTimeEntry", "10", "30", "AM"));
                Assert.Equal(new TimeSpan(10, 30, 0), form.ToTimeX.TimeOfDay);
            }
            finally
            {
                Settings.LstEvents = null;
            }
        }

        // J11: a finger on a home's marker shows that home's card, and after a second search the map's markers are the new homes'.
        [Fact]
        public void AMarkerOfASecondSearchShowsItsHome()
        {
            Listing("Tidewick", 44.0601, -121.3101);
            Listing("Oceanwick", 44.21, -121.05);
            var map = Map((44.06, -121.31));
            var custom = map.FindByName<CustomMap>("customMap");
            var vm = Steps.Vm<ForSaleViewModel>();
            Steps.Tap(Steps.Find<View>(map, v => v.AutomationId == "btnNearBy"));
            Steps.Wait(() => vm.HomeListItems.Count == 1 ? vm.HomeListItems[0] : null);
            TapAt(custom, custom.Width / 2, custom.Height / 2);
            Assert.Contains("TIDEWICK", vm.CurrentHomeListItem?.Address);
            vm.SearchText = "oceanwick";
            Steps.Run(vm.SearchCommand);
            Steps.Wait(() => vm.HomeListItems.Count == 1 && vm.HomeListItems[0].Address.Contains("OCEANWICK") ? "found" : null);
            TapAt(custom, custom.Width / 2, custom.Height / 2);
            Assert.Contains("OCEANWICK", vm.CurrentHomeListItem.Address);
        }

        // D10: the how-it-works video: a finger on it shows its controller, whose play button plays it, then pauses it; back leaves full screen.
        [Fact]
        public void TheVideosControllerPlaysAndPausesIt()
        {
            Steps.Click(Steps.Find<Xamarin.Forms.Button>(Steps.Push(new HowItWorksPage(true)), b => b.AutomationId == "btnPlay"));
            var player = Steps.Wait(() => Steps.Settle() as ImageVideoViewerPage).FindByName<VideoPlayer>("videoPlayer");
            var states = new System.Collections.Generic.List<PlayerState>();
            player.PlayerStateChanged += (s, e) => states.Add(e.CurrentState);
            TapAt(player, player.Width / 2, player.Height / 2);
            TapAt(player, player.Width / 2, player.Height - 10);
            TapAt(player, player.Width / 2, player.Height - 10);
            Steps.Do(app.Activity.OnBackPressed);
            Assert.Equal(new[] { PlayerState.Playing, PlayerState.Paused }, states);
        }
    }
}
