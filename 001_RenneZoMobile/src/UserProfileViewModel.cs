/*
 * Prepares the user profile page. The constructor sets the page title to the localized profile
 * text and creates one RegistrationViewModel. It then wraps that view model in listData, a
 * one-entry carousel list whose model can hold a profile view model and a funding view model.
 * ButtonSize and ButtonCornerRadius size round buttons from the screen width.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using static RenneZo.Mobile.AppResources.LocalizationResources;

namespace RenneZo.Mobile
{
    /// <summary>
    /// UserProfilePage ViewModel 
    /// </summary>
    public class UserProfileViewModel : BaseViewModel
    {
        /// <summary>
        /// This is a public field, so assigning a new collection raises no change notice; only
        /// changes to its contents notify.
        /// </summary>
        public ObservableCollection<UserProfileCarouselModel> listData;
        public UserProfileViewModel()
        {
            PageTitle = profile;
            editProfile = new RegistrationViewModel(null, true);
            new FundingViewModel();
            // Only ProfileViewModel is set on the single entry, so its FundingViewModel stays
            // null.
            listData = new ObservableCollection<UserProfileCarouselModel>
            {
                new UserProfileCarouselModel{ProfileViewModel=editProfile}
            };
        }
        #region Properties
        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public RegistrationViewModel editProfile;

        #endregion Properties

        public double ButtonSize
        {
            get
            {
                // Tablets get 160. Otherwise the size is a third of the screen width minus 45, so
                // a width of 360 gives 75 and a corner radius of 37.5.
                return Device.Idiom == TargetIdiom.Tablet ? 160 : ((ScreenSize.ScreenWidth) / 3) - 45;
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }


    }

    /// <summary>
    /// Profile Model (Profile/Funding)
    /// </summary>
    public class UserProfileCarouselModel : BaseViewModel
    {
        private RegistrationViewModel _profileViewModel;
        public RegistrationViewModel ProfileViewModel
        {
            get { return _profileViewModel; }
            set
            {
                _profileViewModel = value;
                OnPropertyChanged("ProfileViewModel");
            }
        }

        private FundingViewModel _fundingViewModel;
        public FundingViewModel FundingViewModel
        {
            get { return _fundingViewModel; }
            set
            {
                _fundingViewModel = value;
                OnPropertyChanged("FundingViewModel");
            }
        }
    }
}
