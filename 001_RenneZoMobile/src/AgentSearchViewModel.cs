/*
 * Collects a city, state and optional street and zip for an agent search, then opens the results
 * page. The constructor fills the state picker from the keys of Utility.StateList, wires
 * SearchCommand to TapOnSearchBtn, and pre-fills the fields from Settings.RecentSearchAddress when
 * one is stored. TapOnSearchBtn checks the fields, builds a new Address from them and pushes an
 * AgentSearchListPage for it.
 */
namespace RenneZo.Mobile
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using RenneZo.Mobile.AppResources;
    using Xamarin.Forms;

    public class AgentSearchViewModel : BaseViewModel
    {
        //*****************************************************************************
        //*  Public Properties
        //*******************************************************************************
        public ICommand SearchCommand { get; private set; }

        private string _address;
        public string Address
        {
            get { return _address; }
            set { _address = value; this.OnPropertyChanged("Address"); }
        }

        private string _apt;
        public string Apt
        {
            get { return _apt; }
            set { _apt = value; this.OnPropertyChanged("Apt"); }
        }

        private string _city;
        public string City
        {
            get { return _city; }
            set { _city = value; this.OnPropertyChanged("City"); }
        }

        private string _zip;
        public string Zip
        {
            get { return _zip; }
            set { _zip = value; this.OnPropertyChanged("Zip"); }
        }

        private string _subTitle;
        public string SubTitle
        {
            get { return _subTitle; }
            set { _subTitle = value; this.OnPropertyChanged("SubTitle"); }
        }



        /// <summary>
        /// Must be set before searching; its values come from StateList.
        /// </summary>
        private string _selectedState;
        public string SelectedState
        {
            get { return _selectedState; }
            set
            {
                _selectedState = value;
                this.OnPropertyChanged("SelectedState");
            }
        }

        /// <summary>
        /// Filled with the keys of Utility.StateList, so these are the only values the picker
        /// offers for SelectedState.
        /// </summary>
        private ObservableCollection<string> _stateList;
        public ObservableCollection<string> StateList
        {
            get
            {
                return _stateList;
            }
            set
            {
                _stateList = value; this.OnPropertyChanged("StateList");
            }
        }

        /// <summary>
        /// A fixed size, unlike the list page's width-based one: 80 on tablets, 40 elsewhere.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Tablet)
                    return 80;
                else
                    return 40;
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                SetProperty(ref _pageTitle, value);
            }
        }

        public double ButtonCornerRadius
        {
            // Half of ButtonSize, which makes the button round: 40 on tablets, 20 elsewhere.
            get { return ButtonSize / 2; }
        }

        //*****************************************************************************
        //*  Constructor
        //*******************************************************************************

        public AgentSearchViewModel()
        {
            try
            {
                PageTitle = LocalizationResources.findAgent;

                // Only the keys of the state dictionary are kept for display.
                StateList = new ObservableCollection<string>(Utility.StateList().Select(x => x.Key));

                SearchCommand = new Command(TapOnSearchBtn);

                // When no recent address is stored, the fields stay null and the user types them
                // in.
                var recentAddress = Settings.RecentSearchAddress;
                if (recentAddress != null)
                {
                    Address = recentAddress?.StreetAddress;
                    City = recentAddress?.City;
                    SelectedState = recentAddress?.StateProvince;
                    Zip = recentAddress?.ZipCode5;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        //*****************************************************************************
        //*  Private Methods
        //*******************************************************************************

        void TapOnSearchBtn(object sender)
        {
            try
            {
                // Returns at once when Utility.IsDoubleClick reports true.
                if (Utility.IsDoubleClick())
                    return;
                // When offline the method just returns; no alert is raised here.
                if (!Utility.IsInternetAvailable())
                    return;

                // City is checked before state, so when both are empty only the city message
                // appears; street and zip are optional and may be empty.
                if (string.IsNullOrEmpty(City))
                {
                    DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.city));
                    return;
                }
                else if (string.IsNullOrEmpty(SelectedState))
                {
                    DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.state));
                    return;
                }

                Address address = new Address()
                {
                    City = City,
                    StateProvince = SelectedState,
                    StreetAddress = Address,
                    ZipCode5 = Zip
                };

                // PushAsync is not awaited, so the handler returns once navigation starts; only
                // errors thrown synchronously reach the catch below.
                Application.Current.MainPage.Navigation.PushAsync(new AgentSearchListPage(address), true);
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and the user stays on the form.
                ex.LogException();
            }
        }
    }
}
