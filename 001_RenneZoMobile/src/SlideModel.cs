/*
 * Backs one round, tappable slide button with an image, an optional badge count and a click
 * command. IsCalendar and IsNormal act as a pair: the constructor starts the slide as normal, and
 * every assignment to IsCalendar sets IsNormal to its opposite. ButtonSize and ButtonCornerRadius
 * are computed on each read from the device idiom and screen width.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class SlideModel : BaseViewModel
    {
        #region Fields

        int _badgeCount;
        string _image;
        bool _isCalendar;
        bool _isNormal;
        bool _isVisibleBadgeCount;
        ICommand _itemClickCommand;

        #endregion

        #region Constructor
        public SlideModel()
        {
            // Goes through the property so the notification fires; _isCalendar is false by
            // default, so the two flags start out consistent.
            IsNormal = true;
        }
        #endregion

        #region Properties
        public string Image
        {
            get { return _image; }
            set { _image = value; OnPropertyChanged("Image"); }
        }

        public int BadgeCount
        {
            get { return _badgeCount; }
            set { _badgeCount = value; OnPropertyChanged("BadgeCount"); }
        }
        public double ButtonSize
        {
            get
            {
                // Tablets get a fixed 160; on other devices a width of 360 gives 360 / 3 - 40 =
                // 80. No notification is raised for this value, so a later change in screen width
                // is not pushed to bindings.
                return Device.Idiom == TargetIdiom.Tablet ? 160 : (ScreenSize.ScreenWidth / 3) - 40;
            }
        }

        public bool IsCalendar
        {
            get { return _isCalendar; }
            // IsNormal is updated and notified before IsCalendar's own notification. Setting
            // IsNormal directly does not change IsCalendar, so the pair only stays consistent when
            // IsCalendar is used.
            set { _isCalendar = value; IsNormal = !_isCalendar; OnPropertyChanged("IsCalendar"); }
        }

        public bool IsNormal
        {
            get { return _isNormal; }
            set { _isNormal = value; OnPropertyChanged("IsNormal"); }
        }
        public ICommand ItemClickCommand
        {
            get { return _itemClickCommand; }
            // No change notification, so the command should be set before the view binds to it.
            set { _itemClickCommand = value; }
        }

        public double ButtonCornerRadius
        {
            get
            {
                // Half of ButtonSize, e.g. 40 for a size of 80, so a square button of that size is
                // drawn as a circle.
                return ButtonSize / 2;
            }
        }

        public bool IsVisibleBadgeCount
        {
            get { return _isVisibleBadgeCount; }
            set { _isVisibleBadgeCount = value; OnPropertyChanged("IsVisibleBadgeCount"); }
        }

        #endregion
    }
}
