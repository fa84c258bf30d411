/*
 * Builds the side menu entries from the sign-in state. BindData runs from the constructor, reads
 * Settings.IsLoggedIn once and replaces ItemList with either the short signed-out menu or the full
 * signed-in menu. It also sets whether the header and footer are shown. Each entry pairs an image
 * file name with a title, and the view follows ItemList, IsVisibleHeader and IsVisibleFooter
 * through the change notices their setters raise.
 */
using System.Collections.ObjectModel;

namespace RenneZo.Mobile
{
    /// <summary>
    /// SellerSlidingPage ViewModel 
    /// </summary>
    public class SellerSlidingViewModel : BaseViewModel
    {
        public SellerSlidingViewModel()
        {
            // The menu is ready as soon as the view model exists. The sign-in state is not watched
            // after that, so BindData must be called again for the menu to follow a later sign-in
            // or sign-out.
            BindData();
        }

        public void BindData()
        {
            // When signed out, the header and footer are hidden and five entries are listed, with
            // the log in entry first.
            if (!Settings.IsLoggedIn)
            {
                IsVisibleHeader = false;
                IsVisibleFooter = false;
                // A new collection is assigned instead of clearing the old one, so the setter's
                // single change notice replaces the whole menu.
                ItemList = new ObservableCollection<SlideModel>
                {
                    new SlideModel{Image="ic_profile_white.png", Title = AppResources.LocalizationResources.logIn,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_home_white.png", Title=AppResources.LocalizationResources.home,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_library_white.png", Title=AppResources.LocalizationResources.libraryFAQ,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_aboutus_white.png", Title=AppResources.LocalizationResources.aboutUs,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_agreements_white.png", Title=AppResources.LocalizationResources.agreementsAndPrivacy,IsVisibleBadgeCount=false},
                };
            }
            else
            {
                // Signed in: header and footer shown, and fifteen entries ending with logout.
                IsVisibleHeader = true;
                IsVisibleFooter = true;
                // Most entries carry a BadgeCount of 3, but every entry sets IsVisibleBadgeCount
                // to false. The calendar title is a literal string rather than a localized
                // resource, and the invite image path points into the Tabs folder.
                ItemList = new ObservableCollection<SlideModel>
                {
                    new SlideModel{Image="ic_home_white.png", Title=AppResources.LocalizationResources.home, IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_profile_white.png", Title = AppResources.LocalizationResources.profile, IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_activity_white.png", Title=AppResources.LocalizationResources.selectRole,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_activityDoc.png", Title=AppResources.LocalizationResources.activity,BadgeCount=3,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_communication_white.png", Title=AppResources.LocalizationResources.communication,BadgeCount=3,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_calender_white.png", Title="DayView-Calendar",BadgeCount=3,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_library_white.png", Title=AppResources.LocalizationResources.libraryFAQ,BadgeCount=3,IsVisibleBadgeCount=false},
                    new SlideModel{Image="Tabs/ic_tab_posthome_inactive.png", Title=AppResources.LocalizationResources.invite,BadgeCount=3,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_aboutus_white.png", Title=AppResources.LocalizationResources.aboutUs,BadgeCount=3,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_mail.png", Title=AppResources.LocalizationResources.contactUs,BadgeCount=3,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_activityDoc.png", Title=AppResources.LocalizationResources.funding,BadgeCount=3,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_profile_white.png", Title=AppResources.LocalizationResources.settings,BadgeCount=3,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_library_white.png", Title=AppResources.LocalizationResources.pricing,BadgeCount=3,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_videoContact.png", Title=AppResources.LocalizationResources.howItWorks,BadgeCount=3,IsVisibleBadgeCount=false},
                    new SlideModel{Image="ic_logout_white.png", Title=AppResources.LocalizationResources.logout,BadgeCount=3,IsVisibleBadgeCount=false}

                };

            }
        }

        #region Properties

        /// <summary>
        /// Entries shown in the sliding panel. Each BindData call replaces them all.
        /// </summary>
        private ObservableCollection<SlideModel> _itemList;
        public ObservableCollection<SlideModel> ItemList
        {
            get { return _itemList; }
            set
            {
                _itemList = value;
                OnPropertyChanged("ItemList");
            }
        }

        /// <summary>
        /// Set to true only when signed in, by BindData.
        /// </summary>
        private bool _isVisibleFooter;
        public bool IsVisibleFooter
        {
            get { return _isVisibleFooter; }
            set
            {
                _isVisibleFooter = value;
                OnPropertyChanged("IsVisibleFooter");
            }
        }


        /// <summary>
        /// Follows the same sign-in rule as IsVisibleFooter.
        /// </summary>
        private bool _isVisibleHeader;
        public bool IsVisibleHeader
        {
            get { return _isVisibleHeader; }
            set
            {
                _isVisibleHeader = value;
                OnPropertyChanged("IsVisibleHeader");
            }
        }

        #endregion Properties
    }
}
