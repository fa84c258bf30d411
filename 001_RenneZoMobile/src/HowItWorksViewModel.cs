/*
 * Builds the How it works page: a title, video fields and one card per how-it-works category.
 * Categories come from StaticData.StaticContent; when nothing is loaded yet, DataService.GetItems
 * fetches them first. They are filtered by the role given at construction and ordered by
 * ShowSortOrder. Each card's command raises ItemClick with its own category, and the card sizes
 * are notified once the cards exist.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// How it works: a video with its texts, and one card per how-it-works category of the role
    /// (all categories when no role is chosen). A card tap raises ItemClick with its category.
    /// </summary>
    public class HowItWorksViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _videoUrl, _videoImage, _description, _subTitle;
        private bool _isVisible;
        /// <summary>
        /// Roles.None means no filter, so every category gets a card.
        /// </summary>
        private readonly Roles _role;

        public event Action<Category> ItemClick;

        public ObservableCollection<CategoryModel> ImageData { get; private set; }

        IDataService DataService => DependencyService.Get<IDataService>();

        public HowItWorksViewModel(bool canShowCategories, Roles role)
        {
            _role = role;
            IsVisible = canShowCategories;
            PageTitle = AppResources.LocalizationResources.howItWorks;
            ImageData = new ObservableCollection<CategoryModel>();
            // With content already loaded, the cards bind at once. Otherwise they bind after the
            // fetch finishes.
            if (StaticData.StaticContent == null)
            {
                LoadData();
            }
            else
            {
                BindData();
            }
        }

        private async Task LoadData()
        {
            await DataService.GetItems();
            BindData();
        }

        private void BindData()
        {
            // When there are no categories, no card is added, and ListItemSize falls back to 200.
            var categories = StaticData.StaticContent?.HowItWorks?.Categories;
            if (categories == null)
                return;
            foreach (var category in categories.Where(x => _role == Roles.None || x.RoleType == _role).OrderBy(x => x.ShowSortOrder))
            {
                // The paths are stored relative to the CDN; a path prefixed on an earlier visit
                // keeps its prefix.
                category.VideoUrl = Utility.CdnUrl(category.VideoUrl);
                category.VideoImage = Utility.CdnUrl(category.VideoImage);
                // Each card's command captures the category of its own loop pass, so a tap reports
                // that card's category, not the last one.
                ImageData.Add(new CategoryModel
                {
                    ButtonImage = category.IconImageUrl,
                    ButtonTitle = category.CategoryId,
                    Title = category.CategoryId,
                    SubTitle = category.SubTitle,
                    Description = category.Description,
                    VideoUrl = category.VideoUrl,
                    VideoImage = category.VideoImage,
                    ItemClickCommand = new Command(() => ItemClick?.Invoke(category))
                });
            }
            // Both sizes read ImageData, so they are notified only after the cards are added.
            OnPropertyChanged(nameof(ListItemSize));
            OnPropertyChanged(nameof(ListItemHeight));
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string SubTitle
        {
            get { return _subTitle; }
            set { SetProperty(ref _subTitle, value); }
        }

        public string VideoUrl
        {
            get { return _videoUrl; }
            set { SetProperty(ref _videoUrl, value); }
        }

        public string VideoImage
        {
            get { return _videoImage; }
            set { SetProperty(ref _videoImage, value); }
        }

        /// <summary>
        /// Whether the category cards show.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        /// <summary>
        /// On a phone whose first card has a ButtonSize of 80, this gives 110 and ListItemHeight
        /// gives 150.
        /// </summary>
        public double ListItemSize => Device.Idiom == TargetIdiom.Tablet || ImageData == null || ImageData.Count == 0 ? 200 : ImageData[0].ButtonSize + 30;

        public double ListItemHeight => ListItemSize + 40;
    }
}
