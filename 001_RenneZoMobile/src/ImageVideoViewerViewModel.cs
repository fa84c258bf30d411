/*
 * Exposes one media URL to a viewer page, along with IsImage and IsVideo flags that let bindings
 * show either the image view or the video view.
 */
using RenneZo.Models;

namespace RenneZo.Mobile
{
    public class ImageVideoViewerViewModel : BaseViewModel
    {
        #region Global Declaration
        string _imageUrl;
        string _videoUrl;
        bool _isImage;
        bool _isVideo;
        FileType _fileType;
        #endregion

        #region Constructor
        public ImageVideoViewerViewModel(FileType fileType, string url)
        {
            _fileType = fileType;

            // Only Photo and Video are handled: each sets its own flag true and the other false,
            // and fills only the matching URL. Any other FileType leaves both flags false and both
            // URLs null.
            switch (_fileType)
            {
                case FileType.Photo:
                    this.IsVideo = false;
                    this.IsImage = true;
                    this.ImageUrl = url;
                    break;
                case FileType.Video:
                    this.IsImage = false;
                    this.IsVideo = true;
                    this.VideoUrl = url;
                    break;
            }

        }
        #endregion

        #region Public Properties
        public bool IsImage
        {
            get => _isImage;
            set
            {
                _isImage = value;
                OnPropertyChanged("IsImage");
            }
        }
        public bool IsVideo
        {
            get => _isVideo;
            set
            {
                _isVideo = value;
                OnPropertyChanged("IsVideo");
            }
        }

        public string ImageUrl
        {
            get => _imageUrl;
            set
            {
                _imageUrl = value;
                OnPropertyChanged("ImageUrl");
            }
        }

        public string VideoUrl
        {
            get => _videoUrl;
            set
            {
                _videoUrl = value;
                OnPropertyChanged("VideoUrl");
            }
        }
        #endregion
    }
}
