/*
 * Shows the end of sign-up with the number of roles the user holds. On Continue it picks the start
 * page from the selected role and records who acts in which role for the current property and
 * listing. It then calls App.SetAppThemeResourse and trims the navigation stack so that the chosen
 * page is placed next to the root.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// End of sign-up. Continue opens the start page of the role the user registered with; the
    /// sign-up pages between the root and this page are dropped.
    /// </summary>
    public class RegistrationCompletedViewModel : BaseViewModel
    {
        private readonly List<string> _roles;

        public ICommand ContinueCommand { private set; get; }

        public RegistrationCompletedViewModel(List<string> roles)
        {
            // A null list counts as no roles, so BuyerCount reads "0".
            _roles = roles ?? new List<string>();
            IconCompleted = "ic_complete_white.png";
            SignupCompletedTitle = LocalizationResources.signupCompleted;
            SignupCompletedDescription = LocalizationResources.signupCompletedDesc;
            BuyerTitle = LocalizationResources.roles;
            BuyerCount = _roles.Count.ToString();
            ContinueCommand = new Command(TapOnContinueBtn);
        }

        private async void TapOnContinueBtn(object obj)
        {
            Page page;
            // The agent page needs the agent role in the user's list as well as the selected role.
            // A selected agent without it falls through to the last branch.
            if (Settings.SelectedRole == Roles.AGENT && _roles.Contains(Roles.AGENT.ToString()))
            {
                page = new AgentProfessionPage();
            }
            else if (Settings.SelectedRole == Roles.BUYER)
            {
                page = new ForSaleMapPage(null, "", ParentTab.None);
            }
            else
            {
                // Reached for any role other than agent or buyer, and for a selected agent missing
                // from the list. The role is set to seller before it is recorded below.
                Settings.SelectedRole = Roles.SELLER;
                page = new MyPropertyPage(false, ParentTab.HomeOwner);
            }
            // Built after the branch, so ActivityByRole holds the final role.
            Settings.ActivityByRoleModel = new ActivityByRoleModel()
            {
                OwnerId = Settings.LoggedInUserId,
                ActivityById = Settings.LoggedInUserId,
                PropertyId = Configuration.PropertyId,
                ListingId = Configuration.ListingId,
                ActivityByRole = Settings.SelectedRole
            };
            App.SetAppThemeResourse();
            var navigation = Application.Current.MainPage.Navigation;
            // A copy of the stack is taken so that removing pages does not change the list being
            // walked. For example, with root, A, B and this page (count 4), B is removed at i = 2
            // and then A at i = 1.
            var stack = navigation.NavigationStack.ToList();
            // Keeps the root and this page; the new page goes between them.
            for (int i = stack.Count - 2; i > 0; i--)
            {
                navigation.RemovePage(stack[i]);
            }
            await Utility.InsertPageBefore(page, true);
        }

        public string IconCompleted { get; private set; }
        public string SignupCompletedTitle { get; private set; }
        public string SignupCompletedDescription { get; private set; }
        public string BuyerTitle { get; private set; }
        public string BuyerCount { get; private set; }
    }
}
