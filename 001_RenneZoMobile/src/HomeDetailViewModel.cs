/*
 * Shows a property's details as a four-page carousel of house, room, utilities and building
 * sections that share this view model. On construction it picks the property from Settings and
 * fills each section from it. It also wires the sections' next and back commands to the ChangePage
 * event, which the view handles to move the carousel. RefreshData rebinds sections when the
 * carousel position changes. The page back button offers to save unsaved house edits before
 * leaving.
 */
using RenneZo.Mobile.AppResources;
using System;
using System.Linq;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZo.Models;

namespace RenneZo.Mobile
{
    public class HomeDetailViewModel : BaseViewModel
    {
        #region Variables
        /// <summary>
        /// One carousel item per section in page order (house, room, utilities, building); each
        /// item sets only its own section.
        /// </summary>
        public ObservableCollection<HomeDetailCarouselModel> listData;

        /// <summary>
        /// Expression-bodied, so the service is looked up on every access rather than stored.
        /// </summary>
        private IHomeDetailsService HomeDetailsService => DependencyService.Get<IHomeDetailsService>();

        private string _searchText;
        private string _pageTitle;
        private string _pageSubTitle;
        public HomeDetailsRequest objHomeDetailsRequest;
        public House _house;
        public Room _room;
        private ObservableCollection<BottomTabModel> _tabData;
        public Utilities _utilities;
        public Building _building;



        #endregion

        #region Commands
        public ICommand BackBtnCommand { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Sections are built with a reference to this view model before the carousel items and
        /// commands are wired.
        /// </summary>
        public HomeDetailViewModel(ParentTab parentTab = ParentTab.None)
        {
            PageTitle = LocalizationResources.propertyDetail;

            _house = new House(this);
            _room = new Room(this);
            _utilities = new Utilities(this);
            _building = new Building(this);

            listData = new ObservableCollection<HomeDetailCarouselModel>
            {
                new HomeDetailCarouselModel
                {
                    House = _house
                },
                new HomeDetailCarouselModel
                {
                     Room = _room
                },
                new HomeDetailCarouselModel
                {
                     Utilities = _utilities
                },
                new HomeDetailCarouselModel
                {
                     Building = _building
                }
            };
            // Only house lacks a back command and only building lacks a next command, matching the
            // first and last pages.
            _house.NextCommand = new Command(TapOnNextBtn);
            _room.NextCommand = new Command(TapOnNextBtn);
            _room.BackCommand = new Command(TapOnBackBtn);
            _utilities.BackCommand = new Command(TapOnBackBtn);
            _utilities.NextCommand = new Command(TapOnNextBtn);
            _building.BackCommand = new Command(TapOnBackBtn);
            BackBtnCommand = new Command(TapOnPageBackBtn);
            // Cleared before loading, so RefreshData binds nothing until other code sets it again.
            Settings.HomeDetailPropertyListingDetail = null;
            GetHomeDetail();

            // Without a parent tab, the bottom bar defaults to the My Home sub-tabs.
            if (parentTab == ParentTab.None)
            {
                parentTab = ParentTab.MyHome;
            }
            TabData = BottomTabNavigation.GetSubTabData(parentTab);
        }
        #endregion
        #region Events
        /// <summary>
        /// Raised with "Next" or "Back"; nothing happens when no handler is attached.
        /// </summary>
        public event Action<string> ChangePage;
        #endregion
        #region Methods
        /// <summary>
        /// Binds every section up to and including the given page, e.g. position 2 binds house,
        /// room and utilities; positions outside 0 to 3, or a null listing detail, bind nothing.
        /// </summary>
        public void RefreshData(int position)
        {
            if (Settings.HomeDetailPropertyListingDetail != null)
            {
                if (position == 0)
                {
                    _house.BindObjects();
                }
                else if (position == 1)
                {
                    _house.BindObjects();
                    _room.BindObjects();
                }
                else if (position == 2)
                {
                    _house.BindObjects();
                    _room.BindObjects();
                    _utilities.BindObjects();
                }
                else if (position == 3)
                {
                    _house.BindObjects();
                    _room.BindObjects();
                    _utilities.BindObjects();
                    _building.BindObjects();
                }
            }
        }

        private void TapOnNextBtn(object obj)
        {
            ChangePage?.Invoke("Next");
        }

        private void TapOnBackBtn(object obj)
        {
            ChangePage?.Invoke("Back");
        }

        private async void TapOnPageBackBtn(object obj)
        {
            // Only the house section's IsModified is checked; choosing yes runs the house save
            // command without popping here, and choosing no leaves without saving.
            if (_house.IsModified)
            {
                var result = await Application.Current.MainPage.DisplayAlert("", LocalizationResources.saveChangesAlert, LocalizationResources.yes, LocalizationResources.no);

                if (result)
                {
                    _house.SaveCommand.Execute(null);
                }
                else
                {
                    Application.Current.MainPage.Navigation.PopAsync();
                }
            }
            else
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
        }

        #region Api's
        public void GetHomeDetail()
        {
            // Source order: the property detail, replaced by the search result when present, then
            // replaced by the agent's property when the activity role is agent, even if that one
            // is null.
            var data = Settings.PropertyDetail;
            if (Settings.PropertyDetailSearch != null)
            {
                data = Settings.PropertyDetailSearch;
            }

            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                data = Settings.PropertyDetail_Agent;
            }

            if (data != null)
            {
                if (data.Address != null)
                {
                    _house.Apt = data.Address?.Apt;
                    _house.Address = data.Address?.StreetAddress;
                    _house.Zip = data.Address?.ZipCode5;
                    _house.City = data.Address?.City;
                    // Keeps the key of the state list entry matching the address state.
                    _house.SelectedState = Utility.StateList().FirstOrDefault(x => x.Key == data.Address?.StateProvince).Key;

                }


                // Subtitle puts the street on the first line and city, state and ZIP joined by
                // commas on the second.
                PageSubTitle = string.Format("{0}{1}{2},{3},{4}", data.Address?.StreetAddress, Environment.NewLine, data.Address?.City, data.Address?.StateProvince, data.Address?.ZipCode5);
                GetHomeDetailsByAddressInfo();
            }

        }

        /// <summary>
        /// Chooses the listing with the same order as GetHomeDetail. It hands the whole listing to
        /// the house section, and its building, room and utilities parts to their own sections.
        /// </summary>
        async void GetHomeDetailsByAddressInfo()
        {
            objHomeDetailsRequest = new HomeDetailsRequest();



            objHomeDetailsRequest.PropertyListingDetail = Settings.PropertyDetail;
            if (Settings.PropertyDetailSearch != null)
            {
                objHomeDetailsRequest.PropertyListingDetail = Settings.PropertyDetailSearch;
            }

            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                objHomeDetailsRequest.PropertyListingDetail = Settings.PropertyDetail_Agent;
            }

            if (objHomeDetailsRequest != null && objHomeDetailsRequest.PropertyListingDetail != null)
            {
                // House bind
                _house.ConvertToHouse(objHomeDetailsRequest.PropertyListingDetail);
                // Building bind
                _building.ConvertToBuilding(objHomeDetailsRequest.PropertyListingDetail.Building);

                // Room bind
                _room.ConvertToRoom(objHomeDetailsRequest.PropertyListingDetail.Room);

                //Utilities bind
                _utilities.ConvertToUtilities(objHomeDetailsRequest.PropertyListingDetail.Utilities);
            }
        }

        #endregion

        #endregion
        #region Properties/Bindings
        public string PageTitle { get => _pageTitle; set => SetProperty(ref _pageTitle, value); }
        public string PageSubTitle { get => _pageSubTitle; set => SetProperty(ref _pageSubTitle, value); }
        /// <summary>
        /// Tablets use a fixed 160; phones use a third of the width minus 45, e.g. 390 wide gives
        /// 85, with a corner radius of 42.5.
        /// </summary>
        public double ButtonSize { get { return Device.Idiom == TargetIdiom.Tablet ? 160 : (ScreenSize.ScreenWidth / 3 - 45); } }
        public double ButtonCornerRadius { get { return ButtonSize / 2; } }
        public string SearchText { get { return this._searchText; } set { _searchText = value; OnPropertyChanged("SearchText"); } }
        public ObservableCollection<BottomTabModel> TabData { get { return _tabData; } set { _tabData = value; OnPropertyChanged("TabData"); } }
        #endregion
    }

    /// <summary>
    /// Carousel item wrapper; each instance in listData fills one of the four section properties
    /// and leaves the others null.
    /// </summary>
    public class HomeDetailCarouselModel : BaseViewModel
    {
        #region Variables
        private House _house;
        private Room _room;
        private Utilities _utilities;
        private Building _building;
        private bool _isTest;
        #endregion

        #region Properties/Bindings
        public House House { get { return _house; } set { _house = value; OnPropertyChanged("House"); } }
        public Room Room { get { return _room; } set { _room = value; OnPropertyChanged("Room"); } }
        public Utilities Utilities { get { return _utilities; } set { _utilities = value; OnPropertyChanged("Utilities"); } }
        public Building Building { get { return _building; } set { _building = value; OnPropertyChanged("Building"); } }
        public bool IsTest { get => _isTest; set { _isTest = value; OnPropertyChanged("IsTest"); } }
        #endregion
    }
}
