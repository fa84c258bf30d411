/*
 * View-model item for one photo or video in a selectable list. It keeps the URLs, an image source
 * and a selection flag, and raises change notifications through BaseViewModel's OnPropertyChanged
 * so that bound views refresh. The selection flag drives two computed properties, the check icon
 * and the highlight colour, and the IsSelected setter announces them along with itself.
 */
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class PhotoVideoModel : BaseViewModel
    {
        private string _thumbnailUrl;
        private string _videoUrl;
        private bool _isSelected;
        private FileType _fileType;
        private string _selectedColor;
        private ImageSource _thumbnailSource;
        ImageSource checkImage;
        ImageSource uncheckImage;
        private string _id;

        /// <summary>
        /// Both check icons are loaded once per item, so CheckStatusChanged only swaps between the
        /// two cached sources.
        /// </summary>
        public PhotoVideoModel()
        {
            checkImage = ImageSource.FromFile("ic_photo_checked.png");
            uncheckImage = ImageSource.FromFile("ic_photo_unchecked.png");
        }

        public string ThumbnailUrl
        {
            get { return _thumbnailUrl; }
            set { _thumbnailUrl = value;
                OnPropertyChanged("ThumbnailUrl");
            }
        }

        public ImageSource PlaceHolder
        {
            get
            {
                // Only items whose FileType is Video get the placeholder image, and photos get
                // null. The value is worked out again on every read.
                if (FileType != FileType.Video) return null;
                else return ImageSource.FromFile("placeholder.png");
            }
        }

        public ImageSource ThumbnailSource
        {
            get { return _thumbnailSource;}
            set { 
                
                _thumbnailSource = value;
                OnPropertyChanged("ThumbnailSource");
            }
        }

        /// <summary>
        /// This is a plain auto-property, so unlike the backed properties around it, it raises no
        /// change notification.
        /// </summary>
        public ImageSource PhotoOrVideo {get;set;}

        public FileType FileType 
        { 
            get { return _fileType; } 
            set { 
                _fileType = value;
                OnPropertyChanged("FileType");
            } 
        }

        public bool IsSelected 
        { 
            get { return _isSelected;} 
            set { 
                
                _isSelected = value; 
                OnPropertyChanged("IsSelected");
                // CheckStatusChanged and SelectedColor have no setters, so they must be announced
                // here. Without these calls, a bound check icon and background would keep showing
                // their old values after the selection changes.
                OnPropertyChanged("CheckStatusChanged");
                OnPropertyChanged("SelectedColor");
            }
        }

        public ImageSource CheckStatusChanged
        {
            get { return !IsSelected ? uncheckImage : checkImage; }
        }

        public string VideoUrl 
        { 
            get { return _videoUrl; } 
            set { 
                
                _videoUrl = value;
                OnPropertyChanged("VideoUrl");
            } 
        }

        public bool IsFromServer { get; set; }

        public double Duration { get; set; }

        public string Id 
        { 
            get { return _id; }
            set { 
                
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public byte[] iOSVideoData { get; set; }


        public Color SelectedColor
        {
            get
            {
                // A selected item gets the colour from ColorResources.blueOpacity28, and an
                // unselected item is transparent.
                return IsSelected ? Color.FromHex(ColorResources.blueOpacity28) : Color.Transparent;
            }
        }
    }
}
