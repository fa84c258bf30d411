/*
 * Fills a video page's bound view model with a page title, title, subtitle, description, video URL
 * and preview image, and swaps that content when the user taps a video or testimonial item. The
 * constructor creates the view model, makes it the binding context and seeds default content from
 * the page template. It then binds the category list, subscribes to the view model's click events,
 * and sets visibility and the page title from where the page was opened and from
 * `Settings.SelectedRole`. Each tap copies the item's fields into the view model, pauses 100 ms,
 * then scrolls to the top. The play button opens a modal viewer with whatever `VideoUrl` holds at
 * that moment.
 */
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using SlideOverKit;
using Syncfusion.ListView.XForms;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPageTemplate : CustomPage
    {
        #region Private Members
        /// <summary>
        /// Binding context of the page; every visible content change goes through this object's
        /// properties.
        /// </summary>
        private VideoPageViewModel videoViewModel;
        private PageTemplate _template;
        #endregion

        #region Constructor
        public VideoPageTemplate(PageTemplate template, bool canShowCategories = false, bool isOpenFromSlidemenu = false)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            _template = template;

            videoViewModel = new VideoPageViewModel(_template, canShowCategories);
            this.BindingContext = videoViewModel;

            this.SlideMenu = new SellerSlidingPanel();

            // Must run after `videoViewModel` is assigned, because it reads `CategoryData` and
            // writes the view model's properties.
            UpdateDefaultData();

            // The list shows the same `CategoryData` collection that `UpdateDefaultData` may have
            // just drawn its defaults from.
            listCategory.ItemsSource = videoViewModel.CategoryData;

            // The view model raises these events on a tap; the page handles them by replacing the
            // displayed content.
            videoViewModel.VideoItemClick += VideoViewModel_VideoItemClick;
            videoViewModel.TestimonialItemClick += VideoViewModel_TestimonialItemClick;
            // Defaults for the button texts; only the BUYER and HOMEOWNER roles below replace
            // `JoinNowText`.
            videoViewModel.JoinNowText = LocalizationResources.joinNow;
            videoViewModel.RegisterUserText = LocalizationResources.registerUser;

            // From the slide menu, the layout is hidden and the title becomes the video title. The
            // early return skips all role-based titles and keeps `JoinNowText` as `joinNow`.
            if (isOpenFromSlidemenu)
            {
                this.layout.IsVisible = false;
                videoViewModel.PageTitle = LocalizationResources.video;
                return;
            }
            else
            {
                // Otherwise the title bar and category list are hidden, and the role decides the
                // title.
                titleView.IsVisible = false;
                listCategory.IsVisible = false;
            }

            // A role outside these five branches keeps the title set by `UpdateDefaultData`. For
            // example, BUYER formats `howItWorksPageTitle` with `buyer` and sets the button to
            // `btnContinue`.
            if (Settings.SelectedRole == Roles.BUYER)
            {
                videoViewModel.JoinNowText = LocalizationResources.btnContinue;
                videoViewModel.PageTitle = string.Format(LocalizationResources.howItWorksPageTitle, LocalizationResources.buyer);
            }
            else if (Settings.SelectedRole == Roles.HOMEOWNER)
            {
                videoViewModel.JoinNowText = LocalizationResources.btnContinue;
                videoViewModel.PageTitle = string.Format(LocalizationResources.howItWorksPageTitle, LocalizationResources.homeOwner);
            }


            // A separate chain from the one above; these three roles change only the title, so
            // their button keeps `joinNow`.
            if (Settings.SelectedRole == Roles.VENDOR)
            {
                videoViewModel.PageTitle = string.Format(LocalizationResources.howItWorksPageTitle, LocalizationResources.professional);
            }
            else if (Settings.SelectedRole == Roles.AGENT)
            {
                videoViewModel.PageTitle = string.Format(LocalizationResources.howItWorksPageTitle, LocalizationResources.agent);
            }
            else if (Settings.SelectedRole == Roles.MLM)
            {
                videoViewModel.PageTitle = string.Format(LocalizationResources.howItWorksPageTitle, LocalizationResources.mlm);
            }
        }
        #endregion

        #region Override Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        #endregion

        #region Private Methods

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            // Reads `VideoUrl` at tap time, so it plays whichever item was selected last. The push
            // is not awaited.
            App.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(FileType.Video, videoViewModel.VideoUrl));
        }

        private void UpdateDefaultData()
        {
            // Picks the initial content by template; the constructor may later replace
            // `PageTitle`.
            switch (_template)
            {
                case PageTemplate.IndustryTrends:
                    videoViewModel.PageTitle = LocalizationResources.industryTrends;
                   // Passes the first category, or null for an empty list, in which case nothing
                   // is copied and only the scroll runs. The call is not awaited, so the
                   // constructor continues during the delay.
                   UpdateSelectedData(videoViewModel.CategoryData.FirstOrDefault());

                    break;
                // Money always shows the fixed localized app-overview content and video.
                case PageTemplate.Money:
                    videoViewModel.PageTitle = LocalizationResources.moneyManagement;
                    videoViewModel.Title = LocalizationResources.appOverviewDescription;
                    videoViewModel.SubTitle = LocalizationResources.howItWorksSubTitle;
                    videoViewModel.Description = LocalizationResources.appoveriew;
                    videoViewModel.VideoUrl = LocalizationResources.appoveriewVideoUrl;
                    videoViewModel.VideoImage = LocalizationResources.appoveriewVideoImage;
                    break;
                case PageTemplate.Video:
                    // Video shows the first category when one exists. Otherwise it shows the same
                    // overview content as Money, under the video title.
                    if(videoViewModel.CategoryData != null && videoViewModel.CategoryData.Count > 0)
                    {
                        videoViewModel.PageTitle = LocalizationResources.video;
                        videoViewModel.Title = videoViewModel.CategoryData[0].Title;
                        videoViewModel.SubTitle = videoViewModel.CategoryData[0].SubTitle;
                        videoViewModel.Description = videoViewModel.CategoryData[0].Description;
                        videoViewModel.VideoUrl = videoViewModel.CategoryData[0].VideoUrl;
                        videoViewModel.VideoImage = videoViewModel.CategoryData[0].VideoImage;
                    }
                    else
                    {
                        videoViewModel.PageTitle = LocalizationResources.video;
                        videoViewModel.Title = LocalizationResources.appOverviewDescription;
                        videoViewModel.SubTitle = LocalizationResources.howItWorksSubTitle;
                        videoViewModel.Description = LocalizationResources.appoveriew;
                        videoViewModel.VideoUrl = LocalizationResources.appoveriewVideoUrl;
                        videoViewModel.VideoImage = LocalizationResources.appoveriewVideoImage;
                    }
                    break;
                // Any other template leaves the view model's content as it was constructed.
                default:
                    break;
            }
        }

        void VideoViewModel_VideoItemClick(VideoDetail selectedItem)
        {
            ChangeVideoData(selectedItem);
        }

        void VideoViewModel_TestimonialItemClick(ItemDetails selectedItem)
        {
            ChangeTestimonialData(selectedItem);
        }

        /// <summary>
        /// A null item leaves the current content in place, but the page still scrolls to the top.
        /// </summary>
        async void ChangeTestimonialData(ItemDetails selectedItem)
        {
            if (selectedItem != null)
            {
                videoViewModel.VideoUrl = selectedItem.VideoUrl;
                videoViewModel.VideoImage = selectedItem.VideoImage;
                videoViewModel.Title = selectedItem.Title;
                videoViewModel.Description = selectedItem.Description;
                videoViewModel.SubTitle = selectedItem.SubTitle;
            }

            // The scroll waits 100 ms after the property updates; its task is not awaited.
            await Task.Delay(100);
            scrollView.ScrollToAsync(0, 0, true);
        }

        async void ChangeVideoData(VideoDetail selectedItem)
        {
            if (selectedItem != null)
            {
                videoViewModel.VideoUrl = selectedItem.VideoUrl;
                videoViewModel.VideoImage = selectedItem.VideoImage;
                videoViewModel.Title = selectedItem.Title;
                videoViewModel.Description = selectedItem.Description;
                // Video items supply their subtitle from `Caption`, unlike testimonials and
                // categories, which use `SubTitle`.
                videoViewModel.SubTitle = selectedItem.Caption;
            }
            await Task.Delay(100);
            scrollView.ScrollToAsync(0, 0, true);
        }


        /// <summary>
        /// Same copy, pause and scroll sequence for a category, but it returns a `Task` rather than
        /// `void`.
        /// </summary>
        async Task UpdateSelectedData(CategoryModel selectedItem)
        {
            if (selectedItem != null)
            {
                videoViewModel.VideoUrl = selectedItem.VideoUrl;
                videoViewModel.VideoImage = selectedItem.VideoImage;
                videoViewModel.Title = selectedItem.Title;
                videoViewModel.Description = selectedItem.Description;
                videoViewModel.SubTitle = selectedItem.SubTitle;
            }

            await Task.Delay(100);
            scrollView.ScrollToAsync(0, 0, true);
        }
        #endregion
    }
}
