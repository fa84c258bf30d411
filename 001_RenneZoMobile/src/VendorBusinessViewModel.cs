/*
 * Shows and edits the business-profile text of the signed-in vendor. The constructor sets the
 * title, the save command, the sub-tabs of the MyProfession section and a default photo, then
 * BindData copies the profile text and photo from the locally stored user profile. Saving writes
 * the edited text back into that stored profile object, sends the whole profile through
 * IUserService and reports the outcome in an alert.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class VendorBusinessViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _businessProfile;
        private string _mainPhotoUrl;
        private ObservableCollection<BottomTabModel> _tabData;
        public ICommand SaveCommand { get; private set; }

        /// <summary>
        /// Resolved from the DependencyService on every access rather than kept in a field.
        /// </summary>
        private IUserService UserService => DependencyService.Get<IUserService>();
        public VendorBusinessViewModel()
        {
            PageTitle = LocalizationResources.mybusiness;
            SaveCommand = new Command(TapOnSaveBtn);
            TabData = BottomTabNavigation.GetSubTabData(ParentTab.MyProfession);
            // Shown until BindData finds vendor details; BindData leaves this value in place when
            // the stored profile has no VendorDetail.
            MainPhotoUrl = "Home.png";
            BindData();
        }

        public void BindData()
        {
            var localData = SQLClient<UserProfileRequest>.Instance.Get();
            if (localData?.VendorDetail != null)
            {
                var data = localData.VendorDetail;
                BusinessProfile = data.BusinessProfile;
                // An empty or null stored URL falls back to the same bundled image used as the
                // default.
                MainPhotoUrl = !string.IsNullOrEmpty(data.PhotoUrl) ? Utility.ValidateURL(data.PhotoUrl) : "Home.png";
            }
        }

        private async void TapOnSaveBtn(object obj)
        {
            try
            {
                // With no connection the tap does nothing further, and no alert is raised here.
                if (!Utility.IsInternetAvailable())
                {
                    return;
                }

                if (string.IsNullOrEmpty(BusinessProfile))
                {
                    DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.businessProfile.ToLower()));
                    return;
                }

                // Only BusinessProfile is changed; every other field of the stored profile is sent
                // as it was read. A VendorDetail is created first if the profile has none.
                var localData = SQLClient<UserProfileRequest>.Instance.Get();
                var vendorClient = localData.VendorDetail;
                if (localData.VendorDetail == null)
                {
                    vendorClient = new VendorDetail();
                }
                vendorClient.BusinessProfile = BusinessProfile;
                localData.VendorDetail = vendorClient;

                var userProfile = await UserService.SaveUserProfile(localData);
                // A null result from SaveUserProfile is treated as failure. Any exception is
                // caught below and only logged, with no alert.
                if (userProfile != null)
                {
                    DisplayAlertWithoutTitle(LocalizationResources.saveSuccessMsg);
                }
                else
                {
                    DisplayAlertWithoutTitle(LocalizationResources.FailureMessageDesc);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Public Properties

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        public string BusinessProfile
        {
            get => _businessProfile;
            set
            {
                _businessProfile = value;
                OnPropertyChanged(nameof(BusinessProfile));
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set
            {
                _tabData = value;
                OnPropertyChanged(nameof(TabData));
            }
        }

        public string MainPhotoUrl
        {
            get => _mainPhotoUrl;
            set
            {
                _mainPhotoUrl = value;
                OnPropertyChanged(nameof(MainPhotoUrl));
            }
        }

        #endregion
    }
}
