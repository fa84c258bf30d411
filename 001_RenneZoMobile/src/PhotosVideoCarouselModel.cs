/*
 * Groups the all, photos and videos tab view models for one carousel page and sizes its round
 * buttons. The three tab models are assigned from outside this class and start out null; each
 * assignment raises PropertyChanged.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class PhotosVideoCarouselModel : BaseViewModel
    {
        #region --PrivateFields--
        private AllTabViewModel _allTabViewModel;
        private PhotosTabViewModel _photosTabViewModel;
        private VideosTabViewModel _videosTabViewModel;
        #endregion

        #region --publicfields--
        public AllTabViewModel AllTabViewModel
        {
            get
            {
                return _allTabViewModel;
            }

            set
            {
                _allTabViewModel = value;
                OnPropertyChanged(nameof(AllTabViewModel));
            }
        }

        public PhotosTabViewModel PhotosTabViewModel
        {
            get
            {
                return _photosTabViewModel;
            }

            set
            {
                _photosTabViewModel = value;
                OnPropertyChanged(nameof(PhotosTabViewModel));
            }
        }

        public VideosTabViewModel VideosTabViewModel
        {
            get
            {
                return _videosTabViewModel;
            }

            set
            {
                _videosTabViewModel = value;
                OnPropertyChanged(nameof(VideosTabViewModel));
            }
        }

        /// <summary>
        /// Tablets use a fixed 160. Other devices use a third of ScreenWidth minus 45, so a width
        /// of 360 gives 75, which is 15 less than the direct-sales buttons.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 160;
                return ((ScreenSize.ScreenWidth) / 3) - 45;
            }
        }
        /// <summary>
        /// Half the size, so a square button of that size is drawn as a circle. With the 75
        /// example, the radius is 37.5.
        /// </summary>
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
        #endregion

    }
}
