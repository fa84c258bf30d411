/*
 * Holds the image and title of one dashboard button and notifies bindings when either changes. The
 * button's size and corner radius are derived from the device idiom and screen width.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class UserDashboardModel : BaseViewModel
    {
        #region Fields

        private string _buttonImage;
        private string _buttonTitle;

        #endregion

        #region Property

        public string ButtonImage
        {
            get { return _buttonImage; }
            set { _buttonImage = value; OnPropertyChanged("ButtonImage"); }
        }

        public string ButtonTitle
        {
            get { return _buttonTitle; }
            set { _buttonTitle = value; OnPropertyChanged("ButtonTitle"); }
        }

        public double ButtonSize
        {
            get
            {
                // Tablets get 160; otherwise a width of 360 gives 360 / 3 - 45 = 75, so the corner
                // radius is 37.5.
                return Device.Idiom == TargetIdiom.Tablet ? 160 : (ScreenSize.ScreenWidth / 3) - 45;
            }
        }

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
