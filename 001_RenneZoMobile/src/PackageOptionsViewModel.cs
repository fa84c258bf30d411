/*
 * Backs a page that shows three package choices, each with a localized title, plus a back command
 * that pops the current page off the navigation stack. Button size and corner radius adapt to
 * tablet or phone screen width.
 */
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class PackageOptionsViewModel : BaseViewModel
    {
        string _pageTitle;
        string _diyTitle;
        string _proTitle;
        string _conciergeTitle;
        #region Commands
        public ICommand BackCommand { get; private set; }

        #endregion
        #region Constructor

        /// <summary>
        /// The titles are set once here from the resources. The page title reuses the my-property
        /// title.
        /// </summary>
        public PackageOptionsViewModel()
        {
            PageTitle = LocalizationResources.mypropertyTitle;
            BackCommand = new Command(TapOnBackBtn);
            DIYTitle = LocalizationResources.HomeXpressDiy;
            ProTitle = LocalizationResources.HomeXpressPro;
            ConciergeTitle = LocalizationResources.HomeXpressConcierge;
        }

        /// <summary>
        /// The pop is started without being awaited.
        /// </summary>
        void TapOnBackBtn(object obj)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }
        #endregion

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        public string DIYTitle
        {
            get
            {
                return _diyTitle;
            }
            set
            {
                _diyTitle = value;
                OnPropertyChanged(nameof(DIYTitle));
            }
        }

        public string ProTitle
        {
            get
            {
                return _proTitle;
            }
            set
            {
                _proTitle = value;
                OnPropertyChanged(nameof(ProTitle));
            }
        }

        public string ConciergeTitle
        {
            get
            {
                return _conciergeTitle;
            }
            set
            {
                _conciergeTitle = value;
                OnPropertyChanged(nameof(ConciergeTitle));
            }
        }

        /// <summary>
        /// 160 on tablets. Elsewhere it is a third of the screen width minus 45, so a width of 375
        /// gives 125 − 45 = 80.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                return ScreenSize.ScreenWidth / 3 - 45;
            }
        }

        /// <summary>
        /// Half the size gives a round button, for example a radius of 40 for a size of 80.
        /// </summary>
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
    }
}
