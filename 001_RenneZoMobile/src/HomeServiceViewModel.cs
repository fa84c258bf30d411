/*
 * Home services landing screen with two circular buttons. Each pushes HomeServiceRequestPage with
 * ParentTab.None, ServiceType.Services and "findpro"; they differ only in Professional versus
 * HomeImprovement. Bottom tabs are set for the AGENT and BUYER roles only, so any other role
 * leaves TabData null.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

using RenneZo.Mobile.AppResources;

using RenneZo.Models;

using Xamarin.Forms;

namespace RenneZo.Mobile
{
	public class HomeServiceViewModel : BaseViewModel
	{
		string _pageTitle;
		string _header;
		string _iconHomeImprovement;
		string _iconProfessional;
		ObservableCollection<BottomTabModel> _tabData;

		public ICommand ProfessionalCommand { private set; get; }

		public ICommand HomeImprovementCommand { private set; get; }

		public HomeServiceViewModel()
		{
			PageTitle = LocalizationResources.homeServices;
			Header = LocalizationResources.homeServiceHeader;
			IconHomeImprovement = "ic_home_services.png";
			IconProfessional = "ic_Professionals.png";
			ProfessionalCommand = new Command(TapOnProfessionalButton);
			HomeImprovementCommand = new Command(TapOnHomeImprovementButton);
			// Agents get the agent tab set and buyers the non-agent set; no other role is handled.
			if (Settings.SelectedRole == RenneZo.Models.Roles.AGENT)
			{
				TabData = BottomTabNavigation.GetTabData(true);
			}
			else if (Settings.SelectedRole == RenneZo.Models.Roles.BUYER)
			{
				TabData = BottomTabNavigation.GetTabData(false);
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

		public string Header
		{
			set
			{
				_header = value;
				OnPropertyChanged("Header");
			}
			get
			{
				return _header;
			}
		}

		public string IconHomeImprovement
		{
			set
			{
				_iconHomeImprovement = value;
				OnPropertyChanged("IconHomeImprovement");
			}
			get
			{
				return _iconHomeImprovement;
			}
		}

		public string IconProfessional
		{
			set
			{
				_iconProfessional = value;
				OnPropertyChanged("IconProfessional");
			}
			get
			{
				return _iconProfessional;
			}
		}

		public double ButtonSize
		{
			get
			{
				if (Device.Idiom == TargetIdiom.Tablet)
				{
					return 110;
				}
				else
				{
					// On a 360-wide phone the result is 120 - 30 = 90, making the corner radius 45
					// and LayoutSize 150.
					return (ScreenSize.ScreenWidth / 3) - 30;
				}
			}
		}

		public double ButtonCornerRadius
		{
			get
			{
				return ButtonSize / 2.0;
			}
		}

		/// <summary>
		/// Leaves 60 units beyond the button for the label area around it.
		/// </summary>
		public double LayoutSize
		{
			get
			{
				return ButtonSize + 60;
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

		void TapOnProfessionalButton(object obj)
		{
			Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestPage(RenneZo.Models.HomeServiceType.Professional, ParentTab.None, ServiceType.Services, "findpro"));
		}

		void TapOnHomeImprovementButton(object obj)
		{
			Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestPage(RenneZo.Models.HomeServiceType.HomeImprovement, ParentTab.None, ServiceType.Services, "findpro"));
		}
	}
}
