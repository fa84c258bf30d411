/*
 * Drives the sign-in, sign-up, role, profile, end-of-sign-up, agreement and payment screens the
 * way a user would: it types into entries, clicks buttons, taps labels and runs bound commands. It
 * then checks the alerts raised, the Settings values, the navigation stack and the profile stored
 * through the services. All tests share the AppFixture of the "App" collection, and xUnit runs
 * tests of one collection one at a time. A fresh address from NewEmail keeps each sign-up from
 * colliding with accounts made earlier. xUnit builds a new instance for each test and disposes it
 * afterwards, so the constructor and Dispose bracket every test with Steps.Begin and Steps.End.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile;
using Roles = RenneZo.Models.Roles;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using Button = Xamarin.Forms.Button;
using Entry = Xamarin.Forms.Entry;
using Label = Xamarin.Forms.Label;

namespace RenneZo.Tests
{
    // Issue 7's view models: the rule of the job each carries, through the page that shows it.
    [Collection("App")]
    public partial class ViewModelTestsA : IDisposable
    {
        /// <summary>
        /// Only the sign-up test reads this field, to press the back button through its Activity;
        /// every other test reaches the app through AppFixture's static members.
        /// </summary>
        private readonly AppFixture app;

        public ViewModelTestsA(AppFixture app)
        {
            this.app = app;
            Steps.Begin();
        }

        public void Dispose() => Steps.End();

        private static string NewEmail() => "vma" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";

        /// <summary>
        /// Searches every element under root from Steps.All by AutomationId, unlike FindByName,
        /// which looks up the XAML name. First throws when nothing matches, which fails the test.
        /// </summary>
        private static T View<T>(Element root, string automationId) where T : Element => Steps.All(root).OfType<T>().First(v => v.AutomationId == automationId);

        // J02 log in (LoginViewModel): empty fields and a wrong password are refused; the right one logs in at a new root.
        [Fact]
        public void LoginRefusesEmptyFieldsAndAWrongPasswordThenLogsIn()
        {
            // Signing up and then logging out leaves an account with the fixture's known password
            // and nobody logged in.
            var email = NewEmail();
            AppFixture.SignUp(email);
            AppFixture.LogOut();
            // The root's login control is a Label, so it is tapped rather than clicked.
            Steps.Tap(AppFixture.Navigation.RootPage.FindByName<Label>("btnLogin"));
            var page = Assert.IsType<LoginPage>(AppFixture.CurrentPage);
            var user = View<Entry>(page, "txtUserName");
            var password = View<Entry>(page, "txtPwd");
            var login = View<Button>(page, "btnLogin");
            // A blank user name sent with a valid password isolates the user-name check.
            user.Text = "";
            password.Text = AppFixture.Password;
            Steps.Click(login);
            // Only the tail of the alert text has to match, so the check holds for the message
            // raised by this click.
            Assert.EndsWith("Please enter username.", Steps.Alerts());
            user.Text = email;
            password.Text = "";
            Steps.Click(login);
            Assert.EndsWith("Please enter password.", Steps.Alerts());
            // A non-empty but wrong password reaches the credential check; the alert, the
            // logged-out state and the unchanged page instance together show that the login was
            // refused.
            password.Text = "Wrong#123";
            Steps.Click(login);
            Assert.EndsWith("Invalid username or password.", Steps.Alerts());
            Assert.False(Settings.IsLoggedIn);
            Assert.Same(page, AppFixture.CurrentPage);
            password.Text = AppFixture.Password;
            Steps.Click(login);
            Assert.True(Settings.IsLoggedIn);
            Assert.Equal(email, Settings.LoggedInUserDetails.Contact.Email);
            // After a successful login the stack holds exactly one page, the role chooser, so the
            // login pages are gone rather than left beneath it.
            Assert.IsType<PreRegistrationPage>(Assert.Single(AppFixture.Navigation.Navigation.NavigationStack));
        }

        // J03 sign-up (NewUserViewModel): a wrong invite code or a short phone is refused; a sent invite's code opens the form filled from it, also for an invite by name only.
        [Fact]
        public void NewUserLooksUpTheInviteBeforeTheRegistrationForm()
        {
            var invited = NewEmail();
            // An inviter must be logged in because Settings.LoggedInUserId becomes the
            // InvitorUserId of both invites.
            AppFixture.SignUp(NewEmail());
            var invitee = new MeltaVanInvite { InvitedFirstName = "Ina", InvitedLastName = "Vited", InvitedContact = new Contact { Email = invited } };
            // SendMeltaVanInvite returns the invite code, and AppFixture.Run waits for the task to
            // finish.
            var code = AppFixture.Run(DependencyService.Get<IInviteOthers>().SendMeltaVanInvite(new MeltaVanInviteDTO { InvitorUserId = Settings.LoggedInUserId, Invitees = new List<MeltaVanInvite> { invitee } }));
            // This second invite has names but no contact, so it covers the lookup of a name-only
            // invite.
            var byName = new MeltaVanInvite { InvitedFirstName = "Nia", InvitedLastName = "Named" };
            var nameCode = AppFixture.Run(DependencyService.Get<IInviteOthers>().SendMeltaVanInvite(new MeltaVanInviteDTO { InvitorUserId = Settings.LoggedInUserId, Invitees = new List<MeltaVanInvite> { byName } }));
            AppFixture.LogOut();
            // Nobody is logged in here, so the sign-up link is reached from a freshly pushed login
            // page.
            var login = Steps.Push(new LoginPage());
            Steps.Tap(View<Label>(login, "lblSignUpNow"));
            var page = Assert.IsType<NewUserPage>(AppFixture.CurrentPage);
            page.FindByName<Entry>("authCode").Text = "NOSUCH";
            Steps.Click(View<Button>(page, "btnNext"));
            Assert.EndsWith("Please enter a valid invite code.", Steps.Alerts());
            // With imCheck tapped, a six-digit phone is what triggers the next refusal, and the
            // same page stays on top.
            Steps.Tap(page.FindByName<View>("imCheck"));
            page.FindByName<Entry>("txtPhone").Text = "408555";
            Steps.Click(View<Button>(page, "btnNext"));
            Assert.EndsWith("Please enter a valid phone number.", Steps.Alerts());
            Assert.Same(page, AppFixture.CurrentPage);
            // The phone is cleared first so that only the valid code is checked on this attempt.
            page.FindByName<Entry>("txtPhone").Text = "";
            page.FindByName<Entry>("authCode").Text = code;
            Steps.Click(View<Button>(page, "btnNext"));
            var form = (RegistrationNewViewModel)Assert.IsType<RegistrationNewPage>(AppFixture.CurrentPage).BindingContext;
            Assert.Equal(invited, form.Email);
            Assert.Equal("Ina", form.FirstName);
            // Going back returns to the same NewUserPage, whose entries are reused for the
            // name-only code.
            Steps.Do(app.Activity.OnBackPressed);
            page.FindByName<Entry>("authCode").Text = nameCode;
            Steps.Click(View<Button>(page, "btnNext"));
            Assert.Equal("Nia", ((RegistrationNewViewModel)Assert.IsType<RegistrationNewPage>(AppFixture.CurrentPage).BindingContext).FirstName);
        }

        // J07 choose a role (PreRegistrationViewModel): a tile sets the role and opens its start page; Professional needs the VENDOR role.
        [Fact]
        public void RoleTilesSetTheRoleAndOpenItsStartPage()
        {
            // The root page's binding context is the role chooser, and the tile commands run on it
            // directly.
            var tiles = (PreRegistrationViewModel)AppFixture.Navigation.RootPage.BindingContext;
            Steps.Run(tiles.BuyerCommand);
            Assert.Equal(Roles.BUYER, Settings.SelectedRole);
            Assert.IsType<ForSaleMapPage>(AppFixture.CurrentPage);
            // Popping to the root between tiles makes each command start from the same stack.
            AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
            // Before any sign-up in this test, the Professionals tile sets VENDOR and opens the
            // how-it-works page.
            Steps.Run(tiles.ProfessionalsCommand);
            Assert.Equal(Roles.VENDOR, Settings.SelectedRole);
            Assert.IsType<HowitWorksRolePage>(AppFixture.CurrentPage);
            AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
            // A user signed up without the VENDOR role gets the "not Professional" alert and stays
            // on the how-it-works page.
            var seller = AppFixture.SignUp(NewEmail());
            Steps.Run(tiles.ProfessionalsCommand);
            Assert.EndsWith("You are not Professional", Steps.Alerts());
            Assert.IsType<HowitWorksRolePage>(AppFixture.CurrentPage);
            AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
            AppFixture.LogOut();
            // Signing up with "VENDOR" returns the new user id, which must become the owner in
            // ActivityByRoleModel.
            var vendor = AppFixture.SignUp(NewEmail(), "VENDOR");
            Steps.Run(tiles.ProfessionalsCommand);
            Assert.IsType<VendorProfessionPage>(AppFixture.CurrentPage);
            Assert.Equal(vendor, Settings.ActivityByRoleModel.OwnerId);
            Assert.Equal(Roles.VENDOR, Settings.ActivityByRoleModel.ActivityByRole);
        }

        // J09 edit my profile (RegistrationViewModel): the form shows the profile; a short phone is refused; Save stores the changes.
        [Fact]
        public void RegistrationEditsTheStoredProfile()
        {
            var email = NewEmail();
            var id = AppFixture.SignUp(email);
            var page = Steps.Push(new RegistrationPage(true));
            var form = (RegistrationViewModel)page.BindingContext;
            Assert.Equal(email, form.Email);
            View<Entry>(page, "txtFirstname").Text = "Renamed";
            // "408-555" holds only six digits, so Next refuses it and nothing is saved.
            View<Entry>(page, "txtPhone").Text = "408-555";
            Steps.Run(form.NextCommand);
            Assert.EndsWith("Please enter a valid phone number.", Steps.Alerts());
            View<Entry>(page, "txtPhone").Text = "408-555-0199";
            Steps.Run(form.NextCommand);
            Assert.EndsWith("Saved successfully.", Steps.Alerts());
            var saved = AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(id));
            Assert.Equal("Renamed", saved.FirstName);
            // The stored phone keeps only the digits: "408-555-0199" is saved as "4085550199".
            Assert.Equal("4085550199", saved.Contact.Phone);
        }

        // J03 end of sign-up (RegistrationCompletedViewModel): Continue opens the role's start page right above the root; AGENT not held falls back to SELLER.
        [Fact]
        public void RegistrationCompletedContinuesToTheRoleStartPage()
        {
            // The user holds SELLER and BUYER, so AGENT, picked in the second case, is a role the
            // user does not hold.
            AppFixture.SignUp(NewEmail(), "SELLER", "BUYER");
            // The cases are BUYER, which opens ForSaleMapPage, and AGENT, which opens
            // MyPropertyPage and leaves SelectedRole at SELLER.
            foreach (var (role, start) in new[] { (Roles.BUYER, typeof(ForSaleMapPage)), (Roles.AGENT, typeof(MyPropertyPage)) })
            {
                Settings.SelectedRole = role;
                // NewUserPage is pushed under the completed page so the stack check can show that
                // Continue removes the sign-up pages, leaving only the root and the start page.
                Steps.Push(new NewUserPage("newuser"));
                var page = Steps.Push(new RegistrationCompletedPage(new List<string> { "SELLER", "BUYER" }));
                Steps.Run(((RegistrationCompletedViewModel)page.BindingContext).ContinueCommand);
                Assert.Equal(new[] { typeof(PreRegistrationPage), start }, AppFixture.Navigation.Navigation.NavigationStack.Select(p => p.GetType()));
                Assert.Equal(role == Roles.AGENT ? Roles.SELLER : role, Settings.SelectedRole);
                // Popping to the root resets the stack for the next case.
                AppFixture.Run(AppFixture.Navigation.PopToRootAsync());
            }
        }

        // J56 agreements (AgreementsPrivacyViewModel): only a logged-in user who has not signed may sign; signing saves the date on the profile.
        [Fact]
        public void AgreementsAreSignedOnceByALoggedInUser()
        {
            var root = AppFixture.Navigation.RootPage;
            // Pushes an agreements page for the given content URL and title above the root and
            // returns its view model.
            AgreementsPrivacyViewModel Open(string url, string title) => (AgreementsPrivacyViewModel)Steps.Push(new AgreementsPrivacyPage(root, url, title)).BindingContext;
            Assert.False(Open(Configuration.AgreementsContentUrl, "Agreement").IsSignInVisible);
            var id = AppFixture.SignUp(NewEmail());
            Assert.False(Open(Configuration.CopyrightContentUrl, "CopyRight").IsSignInVisible);
            var agreements = Open(Configuration.AgreementsContentUrl, "Agreement");
            Assert.True(agreements.IsSignInVisible);
            Steps.Run(agreements.SignCommand);
            Assert.EndsWith("Saved successfully.", Steps.Alerts());
            // After signing, the button hides on this page, the profile gets a TermsSignedDate,
            // and a newly opened agreements page also hides it.
            Assert.False(agreements.IsSignInVisible);
            Assert.NotNull(AppFixture.Run(DependencyService.Get<IUserService>().GetUserProfile(id)).TermsSignedDate);
            Assert.False(Open(Configuration.AgreementsContentUrl, "Agreement").IsSignInVisible);
        }

        // J51 payment methods (FundingViewModel): the saved card's and account's last four digits show on their rows.
        [Fact]
        public void FundingShowsTheEndingsOfTheSavedCardAndAccount()
        {
            AppFixture.LogOut();
            var id = AppFixture.SignUp(NewEmail());
            var sales = DependencyService.Get<IDirectSales>();
            // One DTO carries both methods: the card is saved first, then the same object gets the
            // bank account and is saved again as ACH.
            var payment = new Payment_DTO { UserId = id, CardDetails_DTO = new CardDetails_DTO { CardNumber = "4111111111111234" } };
            AppFixture.Run(sales.SaveCreditCardDetails(payment));
            payment.BankAccountDetails_DTO = new BankAccountDetails_DTO { BankAccountNumber = "000987654321" };
            AppFixture.Run(sales.SaveACHDetails(payment));
            var page = Steps.Push(new FundingPage());
            var rows = ((FundingViewModel)page.BindingContext).PaymentData;
            // Each row puts its kind in NameOnCard and a masked ending in CardType:
            // "4111111111111234" ends in "1234", shown as "xxxx1234", and "000987654321" ends in
            // "4321", shown as "xxxx4321". The card row comes before the ACH row.
            Assert.Equal(new[] { "Credit Card", "ACH" }, rows.Select(r => r.NameOnCard));
            Assert.Equal(new[] { "xxxx1234", "xxxx4321" }, rows.Select(r => r.CardType));
        }
    }
}
