/*
 * Collects a location before opening the professional request screen. The constructor stores the
 * type, subtype, parent tab and source page to forward later, fills the state picker, and builds
 * the address-choice rows. It also pre-fills the fields from the saved property. TapOnSearchBtn
 * requires a city and state, saves the entered address to Settings.FindProfAddress, and pushes
 * HomeServiceRequestPage. Both routines log any exception instead of letting it escape.
 */
using System;
using System.Linq;

using Acr.UserDialogs;

using RenneZo.Mobile.AppResources;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Xamarin.Forms;

namespace RenneZo.Mobile
{
	public class HomeServiceSearchViewModel : BaseViewModel
	{
		ObservableCollection<BottomTabModel> _tabData;
		RenneZo.Models.HomeServiceType _serviceType;
		ServiceType _serviceSubType;
		ParentTab _parentTab;
		string _address;
		string _apt;
		string _city;
		string _zip;
		string _subTitle;
		string _selectedState;
		string _pageTitle;
		string _selectedService;
		ObservableCollection<string> _stateList;
		ObservableCollection<string> _serviceList;
		string _fromPage;
		List<WrappedListItem<PrelistingServiceModel>> _listData;

		public ICommand SearchCommand { private set; get; }


		/// <summary>
		/// If anything here throws, the rest of the setup is skipped and only logged, so later
		/// fields may stay null.
		/// </summary>
		public HomeServiceSearchViewModel(RenneZo.Models.HomeServiceType serviceType, ParentTab parentTab = ParentTab.None, ServiceType serviceSubType = ServiceType.Services, string fromPage = "findpro")
		{
            try
            {
                _fromPage = fromPage;
                _serviceType = serviceType;
                _serviceSubType = serviceSubType;
                _parentTab = parentTab;
                PageTitle = LocalizationResources.findPro;
                SubTitle = LocalizationResources.mypropertySubTitle;

                // The picker shows only the keys of the state map.
                StateList = new ObservableCollection<string>(Utility.StateList().Select(x => x.Key));

                SearchCommand = new Command(TapOnSearchBtn);
                TabData = BottomTabNavigation.GetSubTabData(ParentTab.FindPro);
				ListData = new List<WrappedListItem<PrelistingServiceModel>>();

				// Logged-in users see two rows, with the home address preselected. Others get a
				// single, preselected "search new address" row.
				if (Settings.IsLoggedIn)
				{
					ListData.Add(new WrappedListItem<PrelistingServiceModel>
					{
						IsSingleChecked = true,
						Item = new PrelistingServiceModel()
						{
							ContentLabel = LocalizationResources.homeAddress,
							IsLineVisible = true,
						}
					});

					ListData.Add(new WrappedListItem<PrelistingServiceModel>
					{
						IsSingleChecked = false,
						Item = new PrelistingServiceModel()
						{
							ContentLabel = LocalizationResources.searchNewAddresss,
							IsLineVisible = false,
						}
					});
				}
				else
				{
					ListData.Add(new WrappedListItem<PrelistingServiceModel>
					{
						IsSingleChecked = true,
						Item = new PrelistingServiceModel()
						{
							ContentLabel = LocalizationResources.searchNewAddresss,
							IsLineVisible = false,
						}
					});
				}

                // Pre-fills from the saved property. Each part may still end up null through the
                // null-conditional chain.
                var addressDetails = Settings.PropertyDetail;
                if (addressDetails != null)
                {
                    Address = addressDetails?.Address?.StreetAddress;
                    City = addressDetails?.Address?.City;
                    SelectedState = addressDetails?.Address?.StateProvince;
                    Zip = addressDetails?.Address?.ZipCode5;
                }
			}
			catch (Exception ex)
            {
                ex.LogException();
            }
		}

		void TapOnSearchBtn(object obj)
		{
            try
            {
                // Repeated taps inside the double-click window are ignored.
                if (Utility.IsDoubleClick())
                    return;

                // With no connection the method just returns; no alert is raised from this code.
                if (!Utility.IsInternetAvailable())
                    return;

                // Only city and state are required; street and zip may be empty.
                if (string.IsNullOrEmpty(City))
                {
                    DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.city));
                    return;
                }

                if (string.IsNullOrEmpty(SelectedState))
                {
                    DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.state));
                    return;
                }

                Settings.FindProfAddress = new Address
                {
                    City = City,
                    StateProvince = SelectedState,
                    StreetAddress = Address,
                    ZipCode5 = Zip
                };

                // Forwards the constructor's arguments so the request page builds the matching
                // service list and tabs.
                var pg = new HomeServiceRequestPage(_serviceType, _parentTab, _serviceSubType, _fromPage);

                Application.Current.MainPage.Navigation.PushAsync(pg, true);
            }
            catch(Exception ex)
            {
                ex.LogException();
            }
		}

		public string Address
		{
			set
			{
				_address = value;
				OnPropertyChanged("Address");
			}
			get
			{
				return _address;
			}
		}

		public string Apt
		{
			set
			{
				_apt = value;
				OnPropertyChanged("Apt");
			}
			get
			{
				return _apt;
			}
		}

		public string City
		{
			set
			{
				_city = value;
				OnPropertyChanged("City");
			}
			get
			{
				return _city;
			}
		}

		public string Zip
		{
			set
			{
				_zip = value;
				OnPropertyChanged("Zip");
			}
			get
			{
				return _zip;
			}
		}

		public string SubTitle
		{
			set
			{
				_subTitle = value;
				OnPropertyChanged("SubTitle");
			}
			get
			{
				return _subTitle;
			}
		}

		public ObservableCollection<string> StateList
		{
			set
			{
				_stateList = value;
				OnPropertyChanged("StateList");
			}
			get
			{
				return _stateList;
			}
		}

		public ObservableCollection<string> ServiceList
		{
			set
			{
				_serviceList = value;
				OnPropertyChanged("ServiceList");
			}
			get
			{
				return _serviceList;
			}
		}

		/// <summary>
		/// Fixed sizes, so the corner radius is 40 on tablets and 20 elsewhere.
		/// </summary>
		public double ButtonSize
		{
			get
			{
				if (Device.Idiom == TargetIdiom.Tablet)
				{
					return 80;
				}
				else
				{
					return 40;
				}
			}
		}

		public string PageTitle
		{
			set
			{
				SetProperty(ref _pageTitle, value, "PageTitle");
			}
			get
			{
				return _pageTitle;
			}
		}

		public double ButtonCornerRadius
		{
			get
			{
				return ButtonSize / 2.0;
			}
		}

		public ObservableCollection<BottomTabModel> TabData
		{
			set
			{
				_tabData = value;
				OnPropertyChanged("TabData");
			}
			get
			{
				return _tabData;
			}
		}

		public string SelectedState
		{
			set
			{
				_selectedState = value;
				OnPropertyChanged("SelectedState");
			}
			get
			{
				return _selectedState;
			}
		}

		public string SelectedService
		{
			set
			{
				_selectedService = value;
				OnPropertyChanged("SelectedService");
			}
			get
			{
				return _selectedService;
			}
		}

		public List<WrappedListItem<PrelistingServiceModel>> ListData
		{
			set
			{
				_listData = value;
				OnPropertyChanged("ListData");
			}
			get
			{
				return _listData;
			}
		}


	}
}
