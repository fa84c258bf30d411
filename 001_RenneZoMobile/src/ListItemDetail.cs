/*
 * Represents one selectable row of a detail list. It holds the option text, whether it is
 * selected, whether it is drawn as a radio or a checkbox, and any free-text other value.
 * CheckedStatus turns the selected and radio flags into the image to show, and every setter
 * announces its change so bound views refresh.
 */
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class ListItemDetail : BaseViewModel
    {
        string _itemName;
        string _otherValue;
        bool _isSelected;
        bool _isRadio;
        bool _isEntryVisible;

        ImageSource selectedImage;
        ImageSource unselectedImage;
        ImageSource radioSelectedImage;
        ImageSource radioUnselectedImage;

        /// <summary>
        /// All four images are loaded in each row's constructor; CheckedStatus only chooses among
        /// them.
        /// </summary>
        public ListItemDetail()
        {
            IsRadio = false;
            selectedImage = ImageSource.FromFile("checkbox_selected.png");
            unselectedImage = ImageSource.FromFile("checkbox.png");

            radioSelectedImage = ImageSource.FromFile("ic_radio_selected.png");
            radioUnselectedImage = ImageSource.FromFile("ic_radio_unselected.png");
        }

        public string ItemName
        {
            get { return _itemName; }
            set
            {
                _itemName = value;
                // Equals here is an ordinal, case-sensitive comparison, so the entry field shows
                // only when the name exactly equals the localized other text. ItemName must not be
                // null, since Equals is called on it.
                IsEntryVisible = _itemName.Equals(LocalizationResources.other);
                OnPropertyChanged("ItemName");
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
                // CheckedStatus has no setter, so both IsSelected and IsRadio announce it to make
                // a bound image refresh.
                OnPropertyChanged("CheckedStatus");
            }
        }
        public bool IsRadio
        {
            get { return _isRadio; }
            set
            {
                _isRadio = value;
                OnPropertyChanged("IsRadio");
                OnPropertyChanged("CheckedStatus");
            }
        }

        /// <summary>
        /// Radio rows use the radio image pair and all other rows the checkbox pair. For example,
        /// IsRadio true with IsSelected false returns the ic_radio_unselected.png image.
        /// </summary>
        public ImageSource CheckedStatus
        {
            get
            {
                if (IsRadio)
                {
                    return IsSelected ? radioSelectedImage : radioUnselectedImage;
                }
                else
                {
                    return IsSelected ? selectedImage : unselectedImage;
                }
            }
        }

        public bool IsEntryVisible
        {
            get { return _isEntryVisible; }
            set 
            {
                _isEntryVisible = value;
                OnPropertyChanged("IsEntryVisible");
            }
        }

        public string OtherValue
        {
            get { return _otherValue; }
            set 
            {
                _otherValue = value;
                OnPropertyChanged("OtherValue");
            }
        }
    }
}
