/*
 * The constructor fills ImageData from the cached testimonial record if one exists, or else
 * fetches the testimonials through IDataService first. BindData turns the cached paths into full
 * CDN URLs and adds one TestimonialsModel card per testimonial, each holding a command that raises
 * ItemClick with that testimonial. It then re-raises the size properties, because they depend on
 * the first card. PageTitle and the other scalar properties are never set in this class and only
 * hold what outside code assigns.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Testimonials from the cached testimonial content: the selected one's video and texts, and
    /// one card per testimonial. A card tap raises ItemClick with its testimonial.
    /// </summary>
    public class TestimonialsViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _videoUrl, _videoImage, _description, _subTitle, _name, _companyName;

        public event Action<TestimonialList> ItemClick;

        /// <summary>
        /// The collection instance is created once in the constructor and only ever added to, so
        /// bindings to it stay valid.
        /// </summary>
        public ObservableCollection<TestimonialsModel> ImageData { get; private set; }

        /// <summary>
        /// Resolved through DependencyService on every access rather than stored.
        /// </summary>
        IDataService DataService => DependencyService.Get<IDataService>();

        /// <summary>
        /// The testimonials are the same for every role.
        /// </summary>
        public TestimonialsViewModel(Roles role)
        {
            ImageData = new ObservableCollection<TestimonialsModel>();
            if (SQLClient<Testimonials>.Instance.Get() == null)
            {
                // The constructor cannot await, so it returns with ImageData empty, and the cards
                // are added once the fetch completes.
                LoadData();
            }
            else
            {
                BindData();
            }
        }

        private async Task LoadData()
        {
            await DataService.GetTestimonial();
            // BindData reads the cache again; if the fetch left it empty, no cards are added.
            BindData();
        }

        private void BindData()
        {
            // If there is no cached record, or the record has no list, ImageData is left
            // unchanged.
            var testimonials = SQLClient<Testimonials>.Instance.Get()?.TestimonialList;
            if (testimonials == null)
                return;
            string baseurl = Configuration.CdnBaseUrl;
            foreach (var item in testimonials)
            {
                // The paths are stored relative to the CDN.
                item.VideoUrl = baseurl + item.VideoUrl;
                // Each prefixed path is written back into the testimonial object itself, so the
                // card and the ItemClick argument both carry the full URL.
                item.VideoImage = baseurl + item.VideoImage;
                // A user with no image gets the bundled gray placeholder. Each lambda captures its
                // own loop item, so every card raises ItemClick with its own testimonial.
                ImageData.Add(new TestimonialsModel
                {
                    ButtonImage = string.IsNullOrEmpty(item.UserImage) ? "no_profile_gray.png" : baseurl + item.UserImage,
                    ButtonTitle = item.UserName,
                    Title = item.Header,
                    SubTitle = item.Caption,
                    Description = item.Description,
                    Name = item.UserName,
                    CompanyName = item.UserCompany,
                    VideoUrl = item.VideoUrl,
                    VideoImage = item.VideoImage,
                    ItemClickCommand = new Command(() => ItemClick?.Invoke(item))
                });
            }
            // ListItemSize read ImageData[0] before any card existed, so bindings must be told to
            // read it again now.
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

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string CompanyName
        {
            get { return _companyName; }
            set { SetProperty(ref _companyName, value); }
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
        /// Example: on a tablet, or with no cards, the size is 200. On a phone whose first card has
        /// a ButtonSize of 100, it is 100 + 30 = 130.
        /// </summary>
        public double ListItemSize => Device.Idiom == TargetIdiom.Tablet || ImageData.Count == 0 ? 200 : ImageData[0].ButtonSize + 30;

        /// <summary>
        /// Example: a size of 130 gives a height of 170; a size of 200 gives 240.
        /// </summary>
        public double ListItemHeight => ListItemSize + 40;
    }
}
