/*
 * Exercises the property-calendar, day-calendar event and open-house view models by tapping time
 * cells of the schedule control and running the form commands. Seller signs up a user, saves a
 * property, stores its ids in Settings and Configuration and selects the SELLER role. Times come
 * from Day, which is tomorrow, through At, so the slots used are in the future;
 * DateTime.Today.AddDays(-1) supplies the past date for the refusal checks. Test wraps each body
 * in Steps.Begin and Steps.End, and Done resets Steps when a second user takes over within one
 * test. Alerts.Expect checks that exactly one alert, or none, was raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace RenneZo.Tests
{
    // Issue 7's view models of property calendars, day-calendar events and open houses (J15, J26, J53, J54).
    [Collection("App")]
    public partial class ViewModelTestsB
    {
        /// <summary>
        /// This text is compared with the alert tail each form raises for a past date or time.
        /// </summary>
        private const string Past = "Please select future Date and Time";
        /// <summary>
        /// Tomorrow at midnight, fixed once per run: At(10, 30) is tomorrow at 10:30.
        /// </summary>
        private static readonly DateTime Day = DateTime.Today.AddDays(1);
        /// <summary>
        /// Only the e-flyer test uses the fixture instance, to read the stored events through
        /// app.Get.
        /// </summary>
        private readonly AppFixture app;

        public ViewModelTestsB(AppFixture app)
        {
            this.app = app;
        }

        private static DateTime At(int hour, int minute = 0) => Day.AddHours(hour).AddMinutes(minute);

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID to the name, so each run signs up unused
        /// addresses.
        /// </summary>
        private static string Email(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";

        private static void Show() => Steps.Settle();

        private static T Push<T>(T page) where T : Page => Steps.Push(page);

        private static void Pop() => Steps.Do(() => AppFixture.Run(AppFixture.Navigation.PopAsync()));

        /// <summary>
        /// Waits until the current page's binding context is a T; Assert.IsType fails on null, so a
        /// page that never gets one fails the test.
        /// </summary>
        private static T Vm<T>() where T : class => Assert.IsType<T>(Steps.Wait(() => AppFixture.CurrentPage.BindingContext as T));

        private static void Do(ICommand command) => Steps.Run(command);

        private static void Done() => Steps.Reset();

        /// <summary>
        /// The finally block makes Steps.End run even when an assertion inside body throws.
        /// </summary>
        private static void Test(Action<Alerts> body)
        {
            Steps.Begin();
            try
            {
                body(new Alerts());
            }
            finally
            {
                Steps.End();
            }
        }

        /// <summary>
        /// Sets the role and a matching ActivityByRoleModel in which the logged-in user is both
        /// owner and actor. The property and listing ids are read from Configuration, so those must
        /// be set before this is called.
        /// </summary>
        private static void Role(Roles role)
        {
            Settings.SelectedRole = role;
            Settings.ActivityByRoleModel = new ActivityByRoleModel { ActivityByRole = role, OwnerId = Settings.LoggedInUserId, ActivityById = Settings.LoggedInUserId, PropertyId = Configuration.PropertyId, ListingId = Configuration.ListingId };
        }

        /// <summary>
        /// The order matters: Configuration receives the saved property's ids before Role reads
        /// them.
        /// </summary>
        private static PropertyListingDetail Seller(string name)
        {
            var id = AppFixture.SignUp(Email(name));
            var street = name + " Street";
            // SearchResult is the street, "<name> Street", which the event and open-house forms
            // later show as the address.
            var property = AppFixture.Run(DependencyService.Get<IPropertyService>().SaveProperty(new PropertyListingDetail { OwnerId = id, SearchResult = street, Address = new Address { StreetAddress = street, City = "Austin", StateProvince = "TX", ZipCode5 = "78701" } }));
            Settings.PropertyDetail = property;
            Configuration.PropertyId = property.PropertyId;
            Configuration.ListingId = property.ListingId;
            Role(Roles.SELLER);
            return property;
        }

        private static void LogIn(string email)
        {
            // Logs in through the identity service without the login page and checks that the
            // user's profile can be loaded.
            var login = AppFixture.Run(DependencyService.Get<IUserIdentityService>().UserLogin(new Credentials { UserName = email, Password = AppFixture.Password }));
            Assert.NotNull(AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(login.id)));
        }

        /// <summary>
        /// Forces the day view on the slot's date so each cell under the schedule content stands
        /// for one TimeInterval from midnight. The index is the minutes since midnight divided by
        /// the interval; for 10:00 with an interval of 30 that is 600 / 30 = 20. Single fails
        /// unless the cell has exactly one tap recognizer.
        /// </summary>
        private static void TapSlot(Page page, DateTime at)
        {
            var schedule = page.FindByName<SfSchedule>("schedule");
            schedule.ScheduleView = ScheduleView.DayView;
            schedule.SelectedDate = at.Date;
            var cell = ((StackLayout)schedule.Content).Children[(int)(at.TimeOfDay.TotalMinutes / schedule.TimeInterval)];
            cell.GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(null);
            Show();
        }

        private sealed class Alerts
        {
            /// <summary>
            /// Splits the alert text into lines, dropping empty ones. A null message expects no
            /// alert; any other message expects exactly one, ending with that text.
            /// </summary>
            public void Expect(string message)
            {
                var shown = Steps.Alerts().Split('\n', StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(message == null ? 0 : 1, shown.Length);
                Assert.All(shown, a => Assert.EndsWith(message, a));
            }
        }

        // J26: the slot form refuses a past start and a taken slot; the end follows a later start.
        [Fact]
        public void AddAvailabilitySetsTheSlotOrRefusesAPastOrTakenOne()
        {
            Test(alerts =>
            {
            var property = Seller("avail");
            // A slot saved at 10:00–10:30 makes the 10:00 start taken.
            AppFixture.Run(DependencyService.Get<IPropertyCalendar>().SavePropertyCalendar(new PropertyCalendar { PropertyId = property.PropertyId, ListingId = property.ListingId, PartitionKey = property.PropertyId, Status = LocalizationResources.availability, EventDate = Day, StartTime = At(10), EndTime = At(10, 30) }, false));
            var page = Push(new AddAvailabilityPage(Day));
            var vm = (AddAvailabilityViewModel)page.BindingContext;
            // The end starts before the new start; setting FromTime to 10:00 moves ToTime to
            // 10:30, 30 minutes later.
            vm.ToTime = At(9);
            vm.FromTime = At(10);
            Assert.Equal(At(10, 30).TimeOfDay, vm.ToTime.TimeOfDay);
            Do(vm.SetDateTimeCommand);
            alerts.Expect(LocalizationResources.eventSlotIsNotEmpty);
            // A past date is refused with Past, and the form stays on top.
            vm.SelectedDate = DateTime.Today.AddDays(-1);
            Do(vm.SetDateTimeCommand);
            alerts.Expect(Past);
            Assert.Same(page, AppFixture.CurrentPage);
            vm.SelectedDate = Day;
            // 11:00 is free, so the end follows to 11:30 and the form moves on, carrying the slot
            // and property id in vm.Events.
            vm.FromTime = At(11);
            Do(vm.SetDateTimeCommand);
            Assert.IsType<AddAvailabilityPropertyPage>(AppFixture.CurrentPage);
            Assert.Equal((At(11), At(11, 30), property.PropertyId), (vm.Events.StartTime, vm.Events.EndTime, vm.Events.PropertyId));
            });
        }

        // J26 then J15: the seller saves an availability slot; a buyer books it once.
        [Fact]
        public void SellerSavesAvailabilityAndABuyerBooksItOnce()
        {
            Test(alerts =>
            {
            var property = Seller("slot");
            var sellerId = Settings.LoggedInUserId;
            // Tapping 10:00 on the property calendar opens the availability form for that slot.
            TapSlot(Push(new PropertyCalendarPage()), At(10));
            var vm = Vm<AddAvailabilityPropertyViewModel>();
            Do(vm.AddAvailabilityCommand);
            alerts.Expect(LocalizationResources.selectEvent);
            vm.SelectedEvent = vm.EventList[0];
            // A 15-minute range fails the 30-minute check; a 30-minute range on tomorrow's date is
            // then saved.
            vm.ToTimeX = vm.FromTimeX.AddMinutes(15);
            Do(vm.AddAvailabilityCommand);
            alerts.Expect(LocalizationResources.invalidTime30Interval);
            vm.SelectedDate = DateTime.Today.AddDays(-1);
            Do(vm.AddAvailabilityCommand);
            alerts.Expect(Past);
            vm.SelectedDate = Day;
            vm.ToTimeX = vm.FromTimeX.AddMinutes(30);
            Do(vm.AddAvailabilityCommand);
            Assert.Equal(LocalizationResources.saveSuccessMsg, Vm<ConfirmationViewModel>().ConfirmMessage);
            // Exactly one slot is stored, 10:00–10:30, and its type is requestShowing, which is
            // what EventList[0] gives.
            var slot = Assert.Single(AppFixture.Run(DependencyService.Get<IPropertyCalendar>().GetPropertyCalendarSlots(property.ListingId, property.PropertyId))).propertyCalendar;
            Assert.Equal((At(10), At(10, 30), LocalizationResources.requestShowing), (slot.StartTime, slot.EndTime, slot.Type));

            Done();
            AppFixture.SignUp(Email("buyer"), "BUYER");
            Role(Roles.BUYER);
            var listing = new ForSaleListItem { ListingId = property.ListingId, PropertyId = property.PropertyId, SellerId = sellerId, Address = property.SearchResult };
            // The buyer reaches the same property calendar through the listing's request-showing
            // command.
            Do(((ForSaleListingViewModel)Push(new ForSaleViewListingPage(listing)).BindingContext).RequestShowingCommand);
            var calendar = Assert.IsType<PropertyCalendarPage>(AppFixture.CurrentPage);
            TapSlot(calendar, At(10));
            var booking = Vm<AddAvailabilityPropertyViewModel>();
            Assert.True(booking.IsBuyerView);
            // A start an hour ago is refused even though the slot itself is tomorrow.
            booking.FromTime = DateTime.Now.AddHours(-1);
            Do(booking.ScheduleEventCommand);
            alerts.Expect(Past);
            booking.FromTime = At(10);
            // The first booking shows the confirmation image; booking the same slot again shows
            // none.
            Do(booking.ScheduleEventCommand);
            Assert.True(Vm<EventConfirmationViewModel>().ConfirmImage);
            Pop();
            Do(booking.ScheduleEventCommand);
            Assert.False(Vm<EventConfirmationViewModel>().ConfirmImage);
            });
        }

        /// <summary>
        /// Opens the day calendar and taps 10:00, which opens the add-event form.
        /// </summary>
        private static AddEventPropertyViewModel AddEvent()
        {
            TapSlot(Push(new ScheduleDayViewPage()), At(10));
            return Vm<AddEventPropertyViewModel>();
        }

        // J53: the add-event form lists the user's properties and checks the event before the recipients.
        [Fact]
        public void AddEventListsMyPropertiesAndChecksTheEvent()
        {
            Test(alerts =>
            {
            AppFixture.SignUp(Email("noprop"));
            // A user who owns no property sees the alert view instead of the form.
            Assert.True(AddEvent().IsVisibleAlertView);
            Done();
            var property = Seller("event");
            // An open-house event at 11:00–11:30 makes that range taken for the
            // eventSlotIsNotEmpty check below.
            AppFixture.Run(DependencyService.Get<IUserActivitiesService>().SaveEvent(new Events { UserId = Settings.LoggedInUserId, Type = LocalizationResources.openHouse, EventDate = Day, StartTime = At(11), EndTime = At(11, 30) }));
            var vm = AddEvent();
            Assert.False(vm.IsVisibleAlertView);
            // The property list holds only the seller's one address.
            Assert.Equal(new[] { property.SearchResult }, vm.PropertyAddressList);
            Do(vm.NextCommand);
            alerts.Expect(LocalizationResources.selectEvent);
            vm.SelectedEvent = vm.EventList[1];
            vm.FromTimeX = At(11);
            vm.ToTimeX = At(11, 30);
            Do(vm.NextCommand);
            alerts.Expect(LocalizationResources.eventSlotIsNotEmpty);
            vm.SelectedDate = DateTime.Today.AddDays(-1);
            Do(vm.NextCommand);
            alerts.Expect(Past);
            vm.SelectedDate = Day;
            vm.FromTimeX = At(10);
            vm.ToTimeX = At(10, 30);
            Do(vm.NextCommand);
            Assert.Same(vm, Vm<AddEventRecipientsViewModel>().AddEventPropertyViewModel);
            // The form's Time text reads "10:00 AM - 10:30 AM" for the accepted range.
            Assert.Equal("10:00 AM - 10:30 AM", vm.Time);
            });
        }

        /// <summary>
        /// Picks the first event type and keeps the times from the tapped 10:00 slot, then goes on
        /// to the recipients page.
        /// </summary>
        private static AddEventRecipientsViewModel Recipients()
        {
            var form = AddEvent();
            form.SelectedEvent = form.EventList[0];
            Do(form.NextCommand);
            return Vm<AddEventRecipientsViewModel>();
        }

        // J53: the device has no address book here, so the contact list stays empty under any search; Add selected goes on.
        [Fact]
        public void AddEventRecipientsGoOnToTheAdditionalRecipients()
        {
            Test(alerts =>
            {
            AppFixture.SignUp(Email("contacts"));
            var vm = Recipients();
            Assert.Empty(vm.ContactList);
            vm.SearchText = "a";
            Assert.Empty(vm.ContactList);
            vm.SearchText = string.Empty;
            // Add selected goes on with no contact chosen, and the next page keeps the same view
            // model and title.
            Do(vm.AddSelected);
            var next = Vm<AddEventAdditionalRecipientsViewModel>();
            Assert.Same(vm, next.AddEventRecipientsViewModel);
            Assert.Equal(vm.PageTitle, next.PageTitle);
            });
        }

        // J53: typed e-mails are checked and kept once; the review needs at least one recipient.
        [Fact]
        public void AddEventAdditionalRecipientsCheckTheEmailsBeforeTheReview()
        {
            Test(alerts =>
            {
            AppFixture.SignUp(Email("emails"));
            Do(Recipients().AddSelected);
            var vm = Vm<AddEventAdditionalRecipientsViewModel>();
            // Review with no recipients raises emailRecipientAlert.
            Do(vm.ReviewInvitations);
            alerts.Expect(LocalizationResources.emailRecipientAlert);
            // The cases run in order: blank gives validateField, "friend@" gives invalidEmail, a
            // valid address gives no alert, and that address again gives the duplicate alert. The
            // list ends with one entry.
            foreach (var (email, alert) in new[] { ("", string.Format(LocalizationResources.validateField, LocalizationResources.emailAddress)), ("friend@", LocalizationResources.invalidEmail), ("friend@example.com", null), ("friend@example.com", "Email Address Already Added") })
            {
                vm.EmailAddress = email;
                Do(vm.AddEmail);
                alerts.Expect(alert);
            }
            Assert.Equal(new[] { "friend@example.com" }, vm.EmailListSource);
            Do(vm.ReviewInvitations);
            Assert.IsType<AddEventReviewInvitationPage>(AppFixture.CurrentPage);
            });
        }

        /// <summary>
        /// Tapping 10:00 on the open-house calendar opens the property form with that start.
        /// </summary>
        private static OpenHouseViewModel OpenHouse()
        {
            TapSlot(Push(new OpenHouseEventPage(ParentTab.Listing)), At(10));
            Assert.IsType<OpenHousePropertyPage>(AppFixture.CurrentPage);
            return Vm<OpenHouseViewModel>();
        }

        // J54: an open house needs a subject, a message, a future start and 15 minutes before the recipients.
        [Fact]
        public void OpenHouseChecksTheFormBeforeTheRecipients()
        {
            Test(alerts =>
            {
            Seller("openhouse");
            var vm = OpenHouse();
            Assert.Equal("openhouse Street", vm.Address);
            // The end defaults to 15 minutes after the tapped start: 10:00 to 10:15.
            Assert.Equal((At(10).TimeOfDay, At(10, 15).TimeOfDay), (vm.FromTime.TimeOfDay, vm.ToTime.TimeOfDay));
            // Each change fixes the previous refusal and exposes the next one: no subject, no
            // message, a past date, then 10:00–10:05, which is shorter than 15 minutes.
            var steps = new (Action change, string alert)[]
            {
                (() => { }, string.Format(LocalizationResources.validateField, LocalizationResources.subject)),
                (() => vm.Subject = "Open house", string.Format(LocalizationResources.validateField, LocalizationResources.additionalMessage)),
                (() => (vm.AdditionalMessage, vm.SelectedDate) = ("Come by", DateTime.Today.AddDays(-1)), Past),
                (() => (vm.SelectedDate, vm.ToTime) = (Day, At(10, 5)), LocalizationResources.invalidTimeInterval),
            };
            foreach (var (change, alert) in steps)
            {
                change();
                Do(vm.SelectRecipients);
                alerts.Expect(alert);
            }
            // A 15-minute range passes, and the recipients view model holds this form.
            vm.ToTime = At(10, 15);
            Do(vm.SelectRecipients);
            Assert.Same(vm, Vm<OpenHouseRecipientsViewModel>().OpenHouseModel);
            });
        }

        // J54: with the listing's e-flyer linked, the invitation is saved with the e-flyer.
        [Fact]
        public void OpenHouseRecipientsCarryTheEFlyerLinkToTheInvitation()
        {
            Test(alerts =>
            {
            var property = Seller("eflyer");
            // An e-flyer saved for the listing makes the form start with IsSelected set.
            AppFixture.Run(DependencyService.Get<IPreListingServices>().SaveEFlyerDetails(new EFlyerRequest { EFlyerId = Guid.NewGuid().ToString(), ListingId = property.ListingId, PropertyId = property.PropertyId, Headline = "For sale" }));
            var form = OpenHouse();
            Assert.True(form.IsSelected);
            // The property id in the subject lets the final check find this one event among all
            // those stored.
            form.Subject = "Open house " + property.PropertyId;
            form.AdditionalMessage = "Come by";
            form.ToTime = At(11);
            Do(form.SelectRecipients);
            var vm = Vm<OpenHouseRecipientsViewModel>();
            Assert.True(vm.IsEFlyerEnable);
            Assert.Empty(vm.ContactList);
            Do(vm.AddSelected);
            var next = Vm<OpenHouseAdditionalRecipientsViewModel>();
            Assert.True(next.IsEflyerEnable);
            next.EmailAddress = "guest@example.com";
            Do(next.AddEmail);
            Do(next.SubmitInvitations);
            Assert.Equal(LocalizationResources.openHouseSubmitMsg, Vm<ConfirmationViewModel>().ConfirmMessage);
            // app.Get("events") returns the stored events as JSON; the event with this subject
            // must have IsEflyerLinked whose text is "True".
            Assert.Equal("True", System.Text.Json.Nodes.JsonNode.Parse(app.Get("events")).AsArray().Single(e => (string)e["Subject"] == form.Subject)["IsEflyerLinked"].ToString());
            });
        }
    }
}
