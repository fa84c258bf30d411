/*
 * Drives a three-step request flow: pick a service, enter a title and details, then choose photos
 * and hand a HomeServiceRequest to VendorRenneZoPage. The constructor picks the service list,
 * validation message and heading from the service type and subtype, registers app-wide image
 * handlers, and chooses the bottom tabs. The same instance is passed to the detail, upload and
 * gallery pages, so SelectedService, TitleOfService, RequestDetail and SelectedImage build up
 * across those pages. Incoming images are appended to PhotosSelectionData, while the final request
 * is built from SelectedImage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using Acr.UserDialogs;

using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
	public class HomeServiceRequestViewModel : BaseViewModel
	{
		/// <summary>
		/// Shown as the alert title when no service is picked. Professional sets it, and RealEstate
		/// and Finance override it; for HomeImprovement it keeps its empty initial value.
		/// </summary>
		string validationMessage = string.Empty;
		ObservableCollection<BottomTabModel> _tabData;
		string _pageTitle;
		string _selectedService;
		string _requestDetail;
		string _titleOfService;
		string _typeTitle;
		RenneZo.Models.HomeServiceType _serviceType;
		ServiceType _serviceSubType;
		ObservableCollection<string> _serviceList;
		ObservableCollection<PhotoVideoModel> _photosSelectionData;
		ObservableCollection<PhotoVideoModel> _selectedImage;
		/// <summary>
		/// Running id counter for added photos. It is post-incremented, so the first photo gets
		/// "0".
		/// </summary>
		public int photoId;
		string _fromPage;

		public ICommand BackCommand { private set; get; }

		public ICommand ServiceNextCommand { private set; get; }

		public ICommand DetailNextCommand { private set; get; }

		public ICommand CameraCommand { private set; get; }

		public ICommand UploadSelectedCommand { private set; get; }
		IPreListingServices PreListingServices => DependencyService.Get<IPreListingServices>() ?? new MockPreListingServices();


		/// <summary>
		/// Every argument is stored or acted on here. Professional uses the subtype to pick a list,
		/// and HomeImprovement ignores the subtype. ParentTab and fromPage only decide which bottom
		/// tabs show.
		/// </summary>
		public HomeServiceRequestViewModel(RenneZo.Models.HomeServiceType serviceType, ParentTab parentTab = ParentTab.None, ServiceType serviceSubType = ServiceType.Services, string fromPage = "findpro")
		{
			_serviceType = serviceType;
			_serviceSubType = serviceSubType;
			_fromPage = fromPage;
			PageTitle = LocalizationResources.findProfessional;

			ServiceList = new ObservableCollection<string>();
			// Professional starts with the '|'-split Services list. RealEstate and Finance replace
			// the list and message, and Closing and Moving reload the same Services list. Agent
			// keeps the Services list and sets no TypeTitle.
			if (_serviceType == RenneZo.Models.HomeServiceType.Professional)
			{
				ServiceList = FillProfessionalServicesList();
				validationMessage = LocalizationResources.validateHomeService;
				if (serviceSubType == ServiceType.RealEstate)
				{
					validationMessage = LocalizationResources.validateRealEstate;
					ServiceList = FillProfessionalRealEstateList();
					TypeTitle = LocalizationResources.selectRealEstateService;
				}
				else if (serviceSubType == ServiceType.Finance)
				{
					validationMessage = LocalizationResources.validateFinance;
					ServiceList = FillProfessionalFinanceList();
					TypeTitle = LocalizationResources.selectFinancialService;
				}
				else if (serviceSubType == ServiceType.Closing)
				{
					ServiceList = FillProfessionalServicesList();
					TypeTitle = LocalizationResources.selectclosingService;
				}
				else if (serviceSubType == ServiceType.Moving)
				{
					ServiceList = FillProfessionalServicesList();
					TypeTitle = LocalizationResources.selectmovingService;
				}
				else if (serviceSubType == ServiceType.Agent)
				{
				}
			}
			else if (serviceType == RenneZo.Models.HomeServiceType.HomeImprovement)
				ServiceList = FillHomeImprovementServices();


			PhotosSelectionData = new ObservableCollection<PhotoVideoModel>();
			SelectedImage = new ObservableCollection<PhotoVideoModel>();
			// Created once and captured by both handlers, so every added photo shares this icon
			// source.
			ImageSource imgPhoto = ImageSource.FromFile("ic_camera.png");

			// The subscriber key is the App object, not this view model. Unsubscribing first drops
			// any handler an earlier instance registered, so only the most recently built view
			// model receives images.
			MessagingCenter.Unsubscribe<App, List<string>>((App)Application.Current, "ImagesSelected");
			MessagingCenter.Subscribe<App, List<string>>((App)Application.Current, "ImagesSelected", (s, images) =>
			{
				// PhotosSelectionData feeds the UI, so additions are marshalled to the main
				// thread.
				Device.BeginInvokeOnMainThread(() =>
				{
					for (int i = 0; i < images.Count; i++)
					{
						// Ids continue the shared counter. With photoId at 3 and two images, the
						// ids are "3" and "4", and photoId ends at 5.
						var selectedImages = new PhotoVideoModel { Id = (photoId++).ToString(), ThumbnailUrl = images[i], FileType = Models.FileType.Photo, PhotoOrVideo = imgPhoto };
						PhotosSelectionData.Add(selectedImages);
					}

					UserDialogs.Instance.HideLoading();

				});

			});


			// Same re-registration as above, so a camera photo reaches only the latest instance.
			MessagingCenter.Unsubscribe<App, string>((App)Application.Current, "ImageTaken");
			MessagingCenter.Subscribe<App, string>((App)Application.Current, "ImageTaken", (s, image) =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					var selectedImages = new PhotoVideoModel { Id = (photoId++).ToString(), ThumbnailUrl = image, FileType = Models.FileType.Photo, PhotoOrVideo = imgPhoto };
					PhotosSelectionData.Add(selectedImages);
					// Only the camera path sends HideSlideMenu; gallery selections do not.
					MessagingCenter.Send((App)Application.Current, "HideSlideMenu", true);

					UserDialogs.Instance.HideLoading();

				});

			});

			BackCommand = new Command(TapOnBackButton);
			ServiceNextCommand = new Command(TapOnServiceNextButton);
			DetailNextCommand = new Command(TapOnDetailNextButton);
			CameraCommand = new Command(TapOnGalleryBtn);
			UploadSelectedCommand = new Command(TapOnUploadSelectedBtn);
			// With no parent tab, agents get the main tab set and everyone else gets the
			// HomeService sub tabs. With a parent tab, fromPage "sell" picks the Professionals sub
			// tabs and any other value picks FindProSearch.
			if (parentTab == ParentTab.None)
			{
				if (Settings.SelectedRole == Models.Roles.AGENT)
				{
					TabData = BottomTabNavigation.GetTabData(true);
				}
				else
				{
					TabData = BottomTabNavigation.GetSubTabData(ParentTab.HomeService);
				}
			}
			else
			{
				if (_fromPage.Equals("sell"))
				{
					TabData = BottomTabNavigation.GetSubTabData(ParentTab.Professionals);
				}
				else
				{
					TabData = BottomTabNavigation.GetSubTabData(ParentTab.FindProSearch);
				}
			}


		}

		/// <summary>
		/// Copies the static entries and returns them sorted with the default string comparer.
		/// </summary>
		public ObservableCollection<string> FillProfessionalServices()
		{
			List<string> lst = new List<string>();
			foreach (var item in StaticData.ProfessionalsStaticData)
			{
				lst.Add(item);
			}

			return new ObservableCollection<string>(
				lst.OrderBy(x => x).ToList());
		}

		public ObservableCollection<string> FillHomeImprovementServices()
		{
			List<string> lst = new List<string>();
			foreach (var item in StaticData.HomeImprovementStaticData)
			{
				lst.Add(item);
			}

			return new ObservableCollection<string>(
				lst.OrderBy(x => x).ToList());
		}

		/// <summary>
		/// Reads the stored HomeServiceStaticContent and splits Services on '|'. If the content or
		/// the field is null, the result is empty. "Plumber|Attorney" yields Attorney, Plumber, and
		/// an empty segment such as "A||B" sorts first as an empty entry.
		/// </summary>
		public ObservableCollection<string> FillProfessionalServicesList()
		{
			List<string> lst = new List<string>();
            var content = SQLClient<HomeServiceStaticContent>.Instance.Get();
            var split1 = content?.Services?.Split('|');

            if (split1 != null)
            {
                foreach (var item in split1)
                {
                    lst.Add(item);
                }
            }

			return new ObservableCollection<string>(
				lst.OrderBy(x => x).ToList());
		}

		/// <summary>
		/// Same split-and-sort as the services list, but over the RealEstate field.
		/// </summary>
		public ObservableCollection<string> FillProfessionalRealEstateList()
		{
			List<string> lst = new List<string>();
            var content = SQLClient<HomeServiceStaticContent>.Instance.Get();
            var split1 = content?.RealEstate?.Split('|');

			if (split1 != null)
			{
				foreach (var item in split1)
				{
					lst.Add(item);
				}
			}

			return new ObservableCollection<string>(
				lst.OrderBy(x => x).ToList());
		}

		/// <summary>
		/// Same split-and-sort over the Financial field.
		/// </summary>
		public ObservableCollection<string> FillProfessionalFinanceList()
		{
			List<string> lst = new List<string>();
            var content = SQLClient<HomeServiceStaticContent>.Instance.Get();
            var split1 = content?.Financial?.Split('|');
            if (split1 != null)
            {
                foreach (var item in split1)
                {
                    lst.Add(item);
                }
            }

			return new ObservableCollection<string>(
				lst.OrderBy(x => x).ToList());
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
		public string TypeTitle
		{
			set
			{
				SetProperty(ref _typeTitle, value, "TypeTitle");
			}
			get
			{
				return _typeTitle;
			}
		}

		/// <summary>
		/// On a phone the size is a third of the screen width less 45. A width of 360 gives 120 -
		/// 45 = 75.
		/// </summary>
		public double ButtonSize
		{
			get
			{
				if (Device.Idiom == TargetIdiom.Tablet)
				{
					return 160.0;
				}
				else
				{
					return ScreenSize.ScreenWidth / 3 - 45;
				}
			}
		}

		/// <summary>
		/// Half the size, so a square button renders as a circle.
		/// </summary>
		public double ButtonCornerRadius
		{
			get
			{
				return ButtonSize / 2.0;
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
		public string TitleOfService
		{
			set
			{
				_titleOfService = value;
				OnPropertyChanged("TitleOfService");
			}
			get
			{
				return _titleOfService;
			}
		}

		public string RequestDetail
		{
			set
			{
				_requestDetail = value;
				OnPropertyChanged("RequestDetail");
			}
			get
			{
				return _requestDetail;
			}
		}
		public ObservableCollection<PhotoVideoModel> PhotosSelectionData
		{
			set
			{
				_photosSelectionData = value;
				OnPropertyChanged("PhotosSelectionData");
			}
			get
			{
				return _photosSelectionData;
			}
		}

		public ObservableCollection<PhotoVideoModel> SelectedImage
		{
			set
			{
				_selectedImage = value;
				OnPropertyChanged("SelectedImage");
			}
			get
			{
				return _selectedImage;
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

		/// <summary>
		/// Passing this to the detail page keeps the chosen service on the same instance for the
		/// later request.
		/// </summary>
		void TapOnServiceNextButton(object obj)
		{
			if (string.IsNullOrEmpty(SelectedService))
			{
				App.Current.MainPage.DisplayAlert(validationMessage, "", LocalizationResources.ok);
			}
			else
			{
				Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestDetailPage(this));
			}
		}


		/// <summary>
		/// Title is checked before detail, so only the first missing field is reported.
		/// </summary>
		void TapOnDetailNextButton(object obj)
		{
			if (string.IsNullOrEmpty(TitleOfService))
			{
				App.Current.MainPage.DisplayAlert(LocalizationResources.validateTitleOfService, "", LocalizationResources.ok);
			}
			else if (string.IsNullOrEmpty(RequestDetail))
			{
				App.Current.MainPage.DisplayAlert(LocalizationResources.validateRequestDetail, "", LocalizationResources.ok);
			}
			else
			{
				Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestUploadPhotoPage(this));
			}
		}

		void TapOnBackButton(object obj)
		{
			Application.Current.MainPage.Navigation.PopAsync();
		}

		/// <summary>
		/// No branch matches a null result or the cancel text, so dismissing does nothing. Camera
		/// and gallery picks are not returned here; this view model adds them only through the
		/// ImageTaken and ImagesSelected handlers.
		/// </summary>
		async void TapOnGalleryBtn()
		{
			var result = await App.Current.MainPage.DisplayActionSheet(LocalizationResources.uploadPhoto, LocalizationResources.cancel, null,
							   LocalizationResources.takeNow, LocalizationResources.choosefromGallery, LocalizationResources.meltavanGallery);

			if (result != null)
			{
				if (result.ToString() == LocalizationResources.takeNow)
				{
					Utility.TakePhoto();
				}
				else if (result.ToString() == LocalizationResources.choosefromGallery)
				{
					Utility.OpenGalleryWithRequestPermission();
				}
				else if (result.ToString() == LocalizationResources.meltavanGallery)
				{
					Application.Current.MainPage.Navigation.PushAsync(new MeltavanGalleryPage(this, false));
				}
			}
		}

		/// <summary>
		/// Reads SelectedImage, not PhotosSelectionData. Paths not starting with "http"
		/// (case-insensitive) are read into bytes; http and https URLs, and null paths, go to the
		/// URL list. A local file plus an https link yields one byte array and one URL.
		/// </summary>
		async void TapOnUploadSelectedBtn(object obj)
		{
			var arrayOfByte = new List<byte[]>();
			var arrayofUrl = new List<string>();

			foreach (var item in SelectedImage)
			{
				if (item.ThumbnailUrl != null && !item.ThumbnailUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
				{
					var bytes = DependencyService.Get<IImageResizer>().ReadAllBytes(item.ThumbnailUrl);
					arrayOfByte.Add(bytes);
				}
				else
				{
					arrayofUrl.Add(item.ThumbnailUrl);
				}
				
			}

			// Request fields come from this instance's state plus the role model in Settings.
			HomeServiceRequest request = new HomeServiceRequest
			{
				ByteFiles = arrayOfByte,
				Photos = arrayofUrl.ToArray(),
				Description = RequestDetail,
				Type = SelectedService,
				Title = TitleOfService,
				FromPage = _fromPage,
				ActivityById = Settings.ActivityByRoleModel.ActivityById,
				ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString(),
				OwnerId = Settings.ActivityByRoleModel.OwnerId

			};

			// Agents take property and listing ids from the role model; all other roles use the
			// global Configuration values.
			if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
			{
				request.PropertyId = Settings.ActivityByRoleModel.PropertyId;
				request.ListingId = Settings.ActivityByRoleModel.ListingId;
			}
			else
			{
				request.PropertyId = Configuration.PropertyId;
				request.ListingId = Configuration.ListingId;
			}

			// The request and this view model go to the vendor page together.
			App.Current.MainPage.Navigation.PushAsync(new VendorRenneZoPage(request, this));
		}
	}
}
