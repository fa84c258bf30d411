/*
 * Backs the start page. Each role tile's command first stores a role and a fresh activity model in
 * Settings through SetRole, then pushes that role's start page. The home owner, buyer and find-pro
 * tiles go straight to their pages. The professional tile checks login and the user's VENDOR role,
 * and the job tile stops guests before changing anything. The constructor sets only a placeholder
 * picture, so the user's name and picture appear once UpdateUserData has run. The five tile
 * colours are only stored and announced here.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The start page: role tiles, the tile border colours and the logged-in user's name and
    /// picture. Each tile sets the role the way the slide menu's role list does, then opens that
    /// role's start page.
    /// </summary>
    public class PreRegistrationViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _userName;
        private string _userProfilePic;
        private Color _homeOwnerColor;
        private Color _buyerColor;
        private Color _professionalColor;
        private Color _agentColor;
        private Color _keeXperColor;

        public ICommand HomeOwnerCommand { private set; get; }
        public ICommand BuyerCommand { private set; get; }
        public ICommand ProfessionalsCommand { private set; get; }
        public ICommand FindProCommand { private set; get; }
        public ICommand JobCommand { private set; get; }
        public ICommand UserCommand { private set; get; }

        public PreRegistrationViewModel()
        {
            PageTitle = LocalizationResources.welcometobeekee;
            // The placeholder stays until UpdateUserData finds a picture URL.
            UserProfilePic = "no_profile_gray.png";
            HomeOwnerCommand = new Command(async () =>
            {
                // The role is set before the push, so the new page reads the updated Settings.
                SetRole(Roles.SELLER, false);
                await Application.Current.MainPage.Navigation.PushAsync(new MyPropertyPage(false, ParentTab.HomeOwner), true);
            });
            BuyerCommand = new Command(async () =>
            {
                SetRole(Roles.BUYER, false);
                await Application.Current.MainPage.Navigation.PushAsync(new ForSaleMapPage(null, "", ParentTab.None));
            });
            ProfessionalsCommand = new Command(async () => await TapOnProfessionalBtn());
            FindProCommand = new Command(async () =>
            {
                // Find-pro runs as SELLER with IsFindPro set, which marks the activity model as a
                // find-pro visit.
                SetRole(Roles.SELLER, true);
                await Application.Current.MainPage.Navigation.PushAsync(new HomeServiceSearchPage(HomeServiceType.Professional, ParentTab.Professionals, ServiceType.Services, "findpro"), true);
            });
            JobCommand = new Command(async () =>
            {
                // The current project is the find-professional "Job" tab, which needs a login.
                if (!Settings.IsLoggedIn)
                {
                    // A guest stops here before SetRole, so unlike the professional tile this
                    // leaves the previous role in place.
                    await Utility.NonRenneZoUserMsg();
                    return;
                }
                SetRole(Roles.SELLER, true);
                await Application.Current.MainPage.Navigation.PushAsync(new SellerRequestPage("findpro"));
            });
            UserCommand = new Command(async () => await Application.Current.MainPage.Navigation.PushAsync(new UserProfilePage()));
        }

        /// <summary>
        /// Same role model as the slide menu's role list: owner and actor are the logged-in user,
        /// the property and listing come from Configuration, the saved filter is cleared.
        /// </summary>
        private void SetRole(Roles role, bool isFindPro)
        {
            // Each tile overwrites the role and activity model in Settings; nothing restores the
            // earlier values if the page that follows is left.
            Settings.SelectedRole = role;
            Settings.ActivityByRoleModel = new ActivityByRoleModel()
            {
                OwnerId = Settings.LoggedInUserId,
                ActivityById = Settings.LoggedInUserId,
                PropertyId = Configuration.PropertyId,
                ListingId = Configuration.ListingId,
                ActivityByRole = role,
                IsFindPro = isFindPro
            };
            // Cleared so a saved filter from the previous role is not applied under the new one.
            Settings.SeletedPropertyFilter = null;
            // The theme resources are applied again after the role change.
            App.SetAppThemeResourse();
        }

        /// <summary>
        /// The professional start page needs the VENDOR role; otherwise the role page offers to
        /// join or start a trial.
        /// </summary>
        private async Task TapOnProfessionalBtn()
        {
            // VENDOR is stored before any check, so it remains the role even for a guest or for a
            // user who cancels the alert.
            SetRole(Roles.VENDOR, false);
            if (!Settings.IsLoggedIn)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new HowitWorksRolePage());
            }
            else if (Settings.LoggedInUserDetails.Roles?.Contains(Roles.VENDOR.ToString()) == true)
            {
                // Membership is tested with the enum name as text, for example "VENDOR"; a null
                // role list counts as not being in the role.
                await Application.Current.MainPage.Navigation.PushAsync(new VendorProfessionPage(), true);
            }
            else if (await Application.Current.MainPage.DisplayAlert("", string.Format(LocalizationResources.notInRole, LocalizationResources.professional), LocalizationResources.ok, LocalizationResources.cancel))
            {
                // Only OK leads to the role page; Cancel leaves the user on the start page.
                await Application.Current.MainPage.Navigation.PushAsync(new HowitWorksRolePage());
            }
        }

        /// <summary>
        /// Shows the logged-in user's name and picture.
        /// </summary>
        public void UpdateUserData()
        {
            var user = Settings.LoggedInUserDetails;
            // With no logged-in user, the name and picture shown before stay as they are.
            if (user == null)
                return;
            // The display name is used first; otherwise first and last name are joined with a
            // space, so a missing part leaves a stray space.
            UserName = !string.IsNullOrEmpty(user.DisplayName) ? user.DisplayName : $"{user.FirstName} {user.LastName}";
            // A picture URL is passed through Utility.ValidateURL; without one, the placeholder
            // image is used again.
            UserProfilePic = !string.IsNullOrEmpty(user.ProfilePicUrl) ? Utility.ValidateURL(user.ProfilePicUrl) : "no_profile_gray.png";
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        public string UserProfilePic
        {
            get { return _userProfilePic; }
            set { SetProperty(ref _userProfilePic, value); }
        }

        public Color HomeOwnerColor
        {
            get { return _homeOwnerColor; }
            set { SetProperty(ref _homeOwnerColor, value); }
        }

        public Color BuyerColor
        {
            get { return _buyerColor; }
            set { SetProperty(ref _buyerColor, value); }
        }

        public Color ProfessionalColor
        {
            get { return _professionalColor; }
            set { SetProperty(ref _professionalColor, value); }
        }

        public Color AgentColor
        {
            get { return _agentColor; }
            set { SetProperty(ref _agentColor, value); }
        }

        public Color KeeXperColor
        {
            get { return _keeXperColor; }
            set { SetProperty(ref _keeXperColor, value); }
        }

        public string IconHome => "Logo.png";

        /// <summary>
        /// Two tiles per row on phones.
        /// </summary>
        public double ButtonSize => Device.Idiom == TargetIdiom.Tablet ? 200 : ScreenSize.ScreenWidth / 2 - 40;

        /// <summary>
        /// For example, 155 / 2.5 = 62 for the icon in each tile.
        /// </summary>
        public double ImageSize => ButtonSize / 2.5;

        /// <summary>
        /// For example, 155 / 3 is about 51.7.
        /// </summary>
        public double ProjectImageSize => ButtonSize / 3;
    }
}
