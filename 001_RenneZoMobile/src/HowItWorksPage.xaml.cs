/*
 * Shows either a role-specific "how it works" overview or about-us content, each as a video with a
 * title, subtitle and description. The constructor builds the view model, makes it the binding
 * context, fills in the starting content with UpdateDefaultData, and then fills the section list
 * and listens for item clicks. Each later selection copies a category's fields into the same
 * view-model properties and scrolls back to the top. The video button opens the current VideoUrl
 * in a modal viewer, and full-screen playback hides the navigation bar and the slide menu.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using SlideOverKit;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using FFImageLoading.Transformations;
using Syncfusion.SfDataGrid.XForms;

namespace RenneZo.Mobile
{
    public partial class HowItWorksPage : CustomPage
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor and used as the BindingContext, so every display property
        /// this page writes here reaches the UI through bindings.
        /// </summary>
        HowItWorksViewModel howItWorksViewModel;
        /// <summary>
        /// Read only when the view model's IsVisible is false. None shows the company text, and any
        /// other value selects the AboutUsList entry with a matching Id.
        /// </summary>
        readonly AboutType _aboutType;

        #endregion

        #region Constructor

        public HowItWorksPage(bool canShowCategories = false, AboutType aboutType = AboutType.None)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            _aboutType = aboutType;

            // The view model gets the flag and the current role, and its IsVisible later decides
            // which branch UpdateDefaultData takes.
            howItWorksViewModel = new HowItWorksViewModel(canShowCategories,Settings.SelectedRole);
            BindingContext = howItWorksViewModel; 
            SlideMenu = new SellerSlidingPanel();

            // Runs after BindingContext is set, so the values it writes show up through the
            // bindings.
            UpdateDefaultData();

            listSection.ItemsSource = howItWorksViewModel.ImageData;
            // Clicks raised by the view model go to ChangeSelectedData through this handler.
            howItWorksViewModel.ItemClick += HowItWorksViewModel_ItemClick;
        }

        #endregion

        #region Overriden Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #endregion

        #region Methods

        void UpdateDefaultData()
        {
            if (howItWorksViewModel.IsVisible)
            {
                howItWorksViewModel.PageTitle = string.Format(LocalizationResources.howItWorksPageTitle, Settings.SelectedRole);

                // The initializer sets Description to the seller text as a default. The chain
                // below replaces it for SELLER, BUYER, VENDOR and AGENT, and any other role keeps
                // the seller text. For example, role BUYER gives appOverviewBuyer.
                CategoryModel category = new CategoryModel()
                {
                    SubTitle = LocalizationResources.howItWorksSubTitle,
                    Description = LocalizationResources.appOverviewSeller,
                    VideoImage = LocalizationResources.appoveriewVideoImage,
                    VideoUrl = LocalizationResources.appoveriewVideoUrl
                };
                if (Settings.SelectedRole == Roles.SELLER)
                {
                    category.Description = LocalizationResources.appOverviewSeller;
                }
                else if (Settings.SelectedRole == Roles.BUYER)
                {
                    category.Description = LocalizationResources.appOverviewBuyer;
                }
                else if (Settings.SelectedRole == Roles.VENDOR)
                {
                    category.Description = LocalizationResources.appOverviewVendor;
                }
                else if (Settings.SelectedRole == Roles.AGENT)
                {
                    category.Description = LocalizationResources.appOverviewAgent;
                }
                category.Title = LocalizationResources.appoveriew;

                UpdateSelectedData(category);
            }
            else
            {
                // In this branch the page's own Title is set, not the view model's PageTitle.
                if (_aboutType == AboutType.None)
                {
                    Title = string.Format(LocalizationResources.aboutUsPageTitle, LocalizationResources.company);
                    howItWorksViewModel.VideoUrl = LocalizationResources.companyVideoUrl;
                    howItWorksViewModel.VideoImage = LocalizationResources.companyVideoImage;
                    howItWorksViewModel.Title = LocalizationResources.companyTitle;
                    howItWorksViewModel.Description = LocalizationResources.companySubTitle;
                    howItWorksViewModel.SubTitle = LocalizationResources.companyDescription;
                }
                else
                {
                    // Takes the first about-us entry whose Id equals _aboutType, searching a list
                    // copy of AboutUsList.
                    var aboutUsObj = StaticData.AboutUs.AboutUsList.ToList().FirstOrDefault(x => x.Id.Equals(_aboutType));

                    // Only AboutUs and Management set PageTitle here. Any other type keeps
                    // whatever PageTitle the view model already holds.
                    if(_aboutType == AboutType.AboutUs)
                    {
                        howItWorksViewModel.PageTitle = string.Format(LocalizationResources.aboutUsPageTitle, aboutUsObj.Title);
                    }
                    else if (_aboutType == AboutType.Management)
                    {
                        howItWorksViewModel.PageTitle = string.Format(LocalizationResources.aboutUsPageTitle, aboutUsObj.Title);
                    }
                    howItWorksViewModel.VideoUrl = aboutUsObj.VideoUrl;
                    howItWorksViewModel.VideoImage = aboutUsObj.VideoImage;
                    howItWorksViewModel.Title = aboutUsObj.Title;
                    howItWorksViewModel.Description = aboutUsObj.Description;
                    howItWorksViewModel.SubTitle = aboutUsObj.SubTitle;
                }
            }
        }

        void Handle_Clicked(object sender, EventArgs e)
        {
            // Reads VideoUrl when the click happens, so the modal plays the most recently selected
            // video.
            Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(FileType.Video, howItWorksViewModel.VideoUrl));
        }

        void HowItWorksViewModel_ItemClick(Category category)
        {
            ChangeSelectedData(category);
        }

        /// <summary>
        /// A Category's CategoryId becomes the displayed Title. If category is null, no fields
        /// change, but the view still scrolls to the top.
        /// </summary>
        void ChangeSelectedData(Category category)
        {
            if(category != null)
            {
                howItWorksViewModel.VideoUrl = category.VideoUrl;
                howItWorksViewModel.VideoImage = category.VideoImage;
                howItWorksViewModel.Title = category.CategoryId;
                howItWorksViewModel.Description = category.Description;
                howItWorksViewModel.SubTitle = category.SubTitle;
            }

            // Starts an animated scroll back to the top without awaiting it.
            scrollView.ScrollToAsync(0, 0, true);
        }

        void VideoPlayer_FullScreenStatusChanged(object sender, bool isFullScreen)
        {
            // Both the navigation bar and the slide menu are hidden while isFullScreen is true and
            // shown again when it turns false.
            navigationView.IsVisible = !isFullScreen;
            SlideMenu.IsVisible = !isFullScreen;
        }

        /// <summary>
        /// Mirrors ChangeSelectedData for a CategoryModel, but takes Title directly instead of
        /// using a category id.
        /// </summary>
        void UpdateSelectedData(CategoryModel selectedItem)
        {
            if (selectedItem != null)
            {
                howItWorksViewModel.VideoUrl = selectedItem.VideoUrl;
                howItWorksViewModel.VideoImage = selectedItem.VideoImage;
                howItWorksViewModel.Title = selectedItem.Title;
                howItWorksViewModel.Description = selectedItem.Description;
                howItWorksViewModel.SubTitle = selectedItem.SubTitle;
            }

            scrollView.ScrollToAsync(0, 0, true);
        }

        #endregion
    }
}
