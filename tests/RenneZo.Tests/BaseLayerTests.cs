using System;
using System.Collections.Generic;
using System.Reflection;
using Plugin.Settings;
using RenneZo.Mobile;
using RenneZo.Models;
using Xamarin.Forms;
using Xunit;

namespace RenneZo.Tests
{
    // The base layer's rules the jobs rest on: Settings across a restart and a logout, the role rule, time rounding, the tap lock.
    [Collection("App")]
    public class BaseLayerTests
    {
        private readonly AppFixture app;

        public BaseLayerTests(AppFixture app)
        {
            this.app = app;
        }

        // J02/J07: role, token and saved user name survive a restart; logging out clears the session but the login form stays prefilled.
        [Fact]
        public void SettingsSurviveARestartAndLogOutKeepsOnlyTheSavedUserName()
        {
            var email = $"kept-{Guid.NewGuid():N}@example.com";
            try
            {
                Settings.SelectedRole = Roles.BUYER;
                Settings.IdToken = "token";
                Settings.UserName = email;
                Settings.RecentSearchAddress = new Address { City = "Austin" };
                Restart();
                Assert.Equal(Roles.BUYER, Settings.SelectedRole);
                Assert.Equal("token", Settings.IdToken);
                Assert.Equal("Austin", Settings.RecentSearchAddress.City);
                AppFixture.LogOut();
                Restart();
                Assert.Equal(Roles.None, Settings.SelectedRole);
                Assert.Equal("", Settings.IdToken);
                Assert.Null(Settings.RecentSearchAddress);
                var login = new LoginViewModel();
                Assert.Equal(email, login.UserName);
                Assert.True(login.IsSelected);
            }
            finally
            {
                Settings.UserName = null;
                AppFixture.LogOut();
            }
        }

        // J03/J07: with no role chosen (None) the first role name of the profile, in any case, becomes the role; the seller's is NONE and goes out as "SELLER"; a chosen role stays.
        [Fact]
        public void TheProfileGivesTheRoleOnlyWhenNoneIsChosen()
        {
            try
            {
                Settings.SelectedRole = Roles.None;
                var id = AppFixture.SignUp($"role-{Guid.NewGuid():N}@example.com", "seller", "AGENT");
                Assert.Equal(Roles.NONE, Settings.SelectedRole);
                Assert.Equal("SELLER", Settings.SelectedRole.ToString());
                Settings.SelectedRole = Roles.AGENT;
                AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(id));
                Assert.Equal(Roles.AGENT, Settings.SelectedRole);
            }
            finally
            {
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
                AppFixture.LogOut();
            }
        }

        // Calendar/open house: a start time moves the end to the next half hour at least 30 minutes later; an exact half hour stays.
        [Fact]
        public void AnEventsEndIsRoundedUpFromItsStart()
        {
            var day = DateTime.Today;
            var before = DateTime.Now;
            var calendar = new CalendarAddEventViewModel();
            Assert.Equal(0, calendar.FromTime.Ticks % TimeSpan.FromMinutes(15).Ticks);
            Assert.InRange(calendar.FromTime, before.AddMinutes(-1), before.AddMinutes(15));
            calendar.ToTime = day.AddHours(9);
            calendar.FromTime = day.AddHours(10).AddMinutes(5);
            Assert.Equal(day.AddHours(11), calendar.ToTime);
            calendar.ToTime = day.AddHours(9);
            calendar.FromTime = day.AddHours(10).AddMinutes(30);
            Assert.Equal(day.AddHours(11), calendar.ToTime);
            Assert.Equal(DateTimeKind.Local, calendar.ToTime.Kind);
        }

        // J03: a second Create tap while the first holds the tap lock is dropped; a lock left held by a validation failure lapses.
        [Fact]
        public void TheTapLockDropsARepeatedTapButLapses()
        {
            var registration = new RegistrationNewViewModel(null, null);
            var focused = new List<RegistrationNewViewModel.EntryView>();
            registration.FocusView += focused.Add;
            registration.CreateCommand.Execute(null);
            registration.CreateCommand.Execute(null);
            Assert.Single(focused);
            System.Threading.Thread.Sleep(1100);
            registration.CreateCommand.Execute(null);
            Assert.Equal(new[] { RegistrationNewViewModel.EntryView.Email, RegistrationNewViewModel.EntryView.Email }, focused);
        }

        /// <summary>A restart of the app: a new settings store reading the file the last one wrote.</summary>
        private static void Restart()
        {
            var lazy = typeof(CrossSettings).GetField("settings", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var fresh = Activator.CreateInstance(typeof(CrossSettings).Assembly.GetType("Plugin.Settings.FileSettings"), true);
            lazy.GetType().GetField("_value", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(lazy, fresh);
        }
    }
}
