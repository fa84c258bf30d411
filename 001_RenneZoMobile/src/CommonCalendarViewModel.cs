/*
 * Backs a calendar screen with bindable values: a localized title and subtitle, seller and buyer
 * view flags, a selected date, a list height, bottom-tab data and an add-availability command. The
 * hand-written setters raise a change notification on every assignment. Button dimensions are not
 * stored; they are worked out on each read from the device idiom and the screen width.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class CommonCalendarViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _pageSubTitle;

        private double _listHeight;

        private bool _isSellerView;
        private bool _isBuyerView;
     
        private DateTime _selectedDate;

        #region Public properties
        public string PageTitle
        {
            get => _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }
        /// <summary>
        /// Tablets get a fixed 160; on other idioms the size is a third of the screen width less
        /// 40, so a 360-wide screen gives 360 / 3 - 40 = 80.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 160;

				return ScreenSize.ScreenWidth / 3 - 40;
            }
        }

        public string PageSubTitle
        {
            get => _pageSubTitle;
            set => SetProperty(ref _pageSubTitle, value);
        }
        /// <summary>
        /// Half of ButtonSize, which turns a square button into a circle; for the 80 example above
        /// the radius is 40.
        /// </summary>
        public double ButtonCornerRadius
        {
            get
            {
                return (ButtonSize) / 2;
            }
        }
        public double ListHeight
        {
            get => _listHeight;
            set
            {
                _listHeight = value;
                OnPropertyChanged("ListHeight");
            }
        }
        public bool IsSellerView
        {
            get => _isSellerView;
            set
            {
                _isSellerView = value;
                OnPropertyChanged("IsSellerView");
            }
        }
        public bool IsBuyerView
        {
            get => _isBuyerView;
            set
            {
                _isBuyerView = value;
                OnPropertyChanged("IsBuyerView");
            }
        }

        public DateTime SelectedDate
        {
            get => _selectedDate;
            set
            {
                _selectedDate = value;
                OnPropertyChanged("SelectedDate");
            }
        }

        private ObservableCollection<BottomTabModel> _tabData;
        public ObservableCollection<BottomTabModel> TabData
        {
            get => _tabData;
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
        }
        #endregion

        #region Command
        public ICommand AddAvailabilityCommand { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// The title is read from the localized resources at construction, and the command is wired
        /// to the tap handler here so the view can bind to AddAvailabilityCommand.
        /// </summary>
        public CommonCalendarViewModel()
        {
            PageTitle = LocalizationResources.calendar;
            AddAvailabilityCommand = new Command(TapOnAddAvailability);
           
        }
        #endregion

        #region TapEvent
        public void TapOnAddAvailability(object obj)
        {
        }
        #endregion
      
    }
}
