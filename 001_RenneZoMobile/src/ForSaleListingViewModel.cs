/*
 * Backs the detail page for one for-sale listing. The constructor copies display fields from a
 * ForSaleListItem, fills the photo carousel, and binds any cached PropertyDetailsRequest found
 * through SQLClient. It then starts GetAllData, which refreshes the details, looks up the stored
 * property for its ExternalPropertyId, loads sale history, and fetches comparable sold and active
 * listings. The four commands check those results or the listing id before pushing a page. They
 * pass this view model and the shared _listItem, which BindData and GetAllData write back into.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using System.Windows.Input;
using RenneZo.Models;

namespace RenneZo.Mobile
{
	public class ForSaleListingViewModel : BaseViewModel
	{
		string _pageTitle;
		public string PageTitle
		{

			get
			{
				return _pageTitle;
			}

			set
			{
				SetProperty(ref _pageTitle, value);
			}

		}

		/// <summary>
		/// On desktop the size is fixed at 160. Otherwise it is a third of the screen width minus
		/// 40: a 390-wide screen gives 130 - 40 = 90.
		/// </summary>
		public double ButtonSize
		{
			get
			{
				if (Device.Idiom == TargetIdiom.Desktop)
					return 160;
				else
					return ScreenSize.ScreenWidth / 3 - 40;
			}
		} 

		/// <summary>
		/// Half the size makes the button a circle, so a 90 button gets a 45 radius.
		/// </summary>
		public double ButtonCornerRadius
		{
			get
			{
				return ButtonSize / 2;
			}
		}

		public ICommand RequestShowingCommand { get; private set; }
		public ICommand MakeOfferCommand { get; private set; }
		public ICommand SoldPropertyCommand { get; private set; }
		public ICommand ActiveListingCommand { get; private set; }


		/// <summary>
		/// HomeDetailsService and HomeValueService are looked up from DependencyService on every
		/// access. OffersService is resolved once, when the instance is created.
		/// </summary>
		private IHomeDetailsService HomeDetailsService => DependencyService.Get<IHomeDetailsService>();
		private IHomeValueService HomeValueService => DependencyService.Get<IHomeValueService>();
		private IOffersService OffersService = DependencyService.Get<IOffersService>();

		string _activeListingNumber;
		public string ActiveListingNumber
		{
			get { return _activeListingNumber; }
			set
			{
				_activeListingNumber = value;
				OnPropertyChanged("ActiveListingNumber");
			}
		}

		string _soldPropertyNumber;
		public string SoldPropertyNumber
		{
			get { return _soldPropertyNumber; }
			set
			{
				_soldPropertyNumber = value;
				OnPropertyChanged("SoldPropertyNumber");
			}
		}

		ForSaleListItem _currentHomeListItem;
		public ForSaleListItem CurrentHomeListItem
		{
			get { return _currentHomeListItem; }
			set
			{
				_currentHomeListItem = value;
				OnPropertyChanged("CurrentHomeListItem");
			}
		}

		string _mileRadius;
		public string MileRadius
		{
			get { return _mileRadius; }
			set
			{
				_mileRadius = value;
				OnPropertyChanged("MileRadius");
			}
		}

		string _noOfMonths;
		public string NoOfMonths
		{
			get { return _noOfMonths; }
			set
			{
				_noOfMonths = value;
				OnPropertyChanged("NoOfMonths");
			}
		}

		string _squareFt;
		public string SquareFt
		{
			get { return _squareFt; }
			set
			{
				_squareFt = value;
				OnPropertyChanged("SquareFt");
			}
		}

		string _bedrooms;
		public string NumberOfBedrooms
		{
			get { return _bedrooms; }
			set
			{
				_bedrooms = value;
				OnPropertyChanged("NumberOfBedrooms");
			}
		}
		string _baths;
		public string NumberOfBaths
		{
			get { return _baths; }
			set
			{
				_baths = value;
				OnPropertyChanged("NumberOfBaths");
			}
		}

		string _image;
		public string Image
		{
			get { return _image; }
			set
			{
				_image = value;
				OnPropertyChanged("Image");
			}
		}
		string _userName;
		public string UserName
		{
			get { return _userName; }
			set
			{
				_userName = value;
				OnPropertyChanged("UserName");

			}
		}
		/// <summary>
		/// Setting Email also recomputes IsAgentEmail. It is true only for a non-empty email while
		/// IsRennezoLogo is false.
		/// </summary>
		string _email;
		public string Email
		{
			get
			{
				return _email;
			}
			set
			{
				_email = value;

				// IsAgentEmail is computed only here, so IsRennezoLogo must already hold its
				// final value when Email is set. Changing IsRennezoLogo later leaves IsAgentEmail
				// as it was.
				if (!string.IsNullOrEmpty(_email) && !IsRennezoLogo)
				{
					IsAgentEmail = true;
				}
				else
				{
					IsAgentEmail = false;
				}
				OnPropertyChanged("Email");
			}
		}

		private bool _isAgentEmail;
		public bool IsAgentEmail
		{
			get
			{
				return _isAgentEmail;
			}
			set
			{
				_isAgentEmail = value;
				OnPropertyChanged("IsAgentEmail");
			}
		}

		string _brokerName;
		public string BrokerName
		{
			get
			{
				return _brokerName;
			}
			set
			{
				_brokerName = value;
				OnPropertyChanged("BrokerName");

			}
		}
		string _officePhone;
		public string OfficePhone
		{
			get
			{
				return _officePhone;
			}
			set
			{
				_officePhone = value;
				OnPropertyChanged("OfficePhone");

			}
		}


		string _description;
		public string Description
		{
			get { return _description; }
			set
			{
				_description = value;
				OnPropertyChanged("Description");

			}
		}

		string _listingUrl;
		public string ListingUrl
		{
			get
			{
				return _listingUrl;
			}
			set
			{
				_listingUrl = value;
				OnPropertyChanged("ListingUrl");

			}
		}
		DateTime? _date;
		public DateTime? Date
		{
			get { return _date; }
			set
			{
				_date = value;
				OnPropertyChanged("Date");
			}
		}
		string _userProfile;
		public string UserProfile
		{
			get { return _userProfile; }
			set
			{
				_userProfile = value;
				OnPropertyChanged("UserProfile");
			}
		}
		string _money;
		public string Money
		{
			get { return _money; }
			set
			{
				_money = value;
				OnPropertyChanged("Money");

			}
		}
		string _address;
		public string Address
		{
			get { return _address; }
			set
			{
				_address = value;
				OnPropertyChanged("Address");
			}
		}
		string _items;
		public string Items
		{
			get { return _items; }
			set
			{
				_items = value;
				OnPropertyChanged("Items");
			}
		}
		string _stateCityZip;
		public string StateCityZip
		{
			get { return _stateCityZip; }
			set
			{
				_stateCityZip = value;
				OnPropertyChanged("StateCityZip");
			}
		}
		private bool _isEditVisible;

		public bool IsEditVisible
		{
			get { return _isEditVisible; }
			set
			{
				_isEditVisible = value;
				OnPropertyChanged("IsEditVisible");
			}
		}

		/// <summary>
		/// FavoriteStatus is derived from IsFavorite and has no setter, so this setter raises both
		/// notifications.
		/// </summary>
		private bool _isFavorite;
		public bool IsFavorite
		{
			get { return _isFavorite; }
			set {
				_isFavorite = value;
				OnPropertyChanged("IsFavorite");
				OnPropertyChanged("FavoriteStatus");
			}
		}

		ImageSource selectedImage = ImageSource.FromFile("ic_heart_fill.png"), unselectedImage = ImageSource.FromFile("ic_heart.png");
		public ImageSource FavoriteStatus
		{
			get {
				if (!IsFavorite)
					return unselectedImage;

				return selectedImage;
			}
					
		}

		string _propertyId;
		public string PropertyId
		{
			get
			{
				return _propertyId;
			}

			set
			{
				_propertyId = value;
				OnPropertyChanged("PropertyId");
			}
		}

		string _listingId;
		public string ListingId
		{
			get
			{
				return _listingId;
			}

			set
			{
				_listingId = value;
				OnPropertyChanged("ListingId");
				OnPropertyChanged("IsNotListed");
			}
		}

		string _favoriteId;
		public string FavoriteId
		{
			get
			{
				return _favoriteId;
			}

			set
			{
				_favoriteId = value;
				OnPropertyChanged("FavoriteId");
			}
		}

		string _id;
		public string Id
		{
			get
			{
				return _id;
			}

			set
			{
				_id = value;
				OnPropertyChanged("Id");
			}
		}

		string _externalListingId;
		public string ExternalListingId
		{
			get
			{
				return _externalListingId;
			}

			set
			{
				_externalListingId = value;
				OnPropertyChanged("ExternalListingId");
			}
		}

		/// <summary>
		/// ActiveListingItems and SoldComparableProperties are replaced with new collections in
		/// BindHomeValueData, not edited in place. The property setters therefore raise the change
		/// that bound lists need.
		/// </summary>
		private ObservableCollection<HomeValueListItem> _activeListingItems;

		public ObservableCollection<HomeValueListItem> ActiveListingItems
		{
			get { return _activeListingItems; }
			set
			{
				_activeListingItems = value;
				OnPropertyChanged("ActiveListingItems");
			}
		}

		private ObservableCollection<CustomPin> _soldComparableProperty;

		public ObservableCollection<CustomPin> SoldComparableProperties
		{
			get { return _soldComparableProperty; }
			set
			{
				_soldComparableProperty = value;
				OnPropertyChanged("SoldComparableProperties");
			}
		}



		private ObservableCollection<string> _imageList;
		public ObservableCollection<string> ImageList
		{
			get { return _imageList; }
			set
			{
				_imageList = value;
				OnPropertyChanged("ImageList");

			}
		}

		/// <summary>
		/// ImageCount holds the carousel position text, such as "01/05". It is empty when only the
		/// placeholder image is shown.
		/// </summary>
		private string _imageCount;
		public string ImageCount
		{
			get { return _imageCount; }
			set
			{
				_imageCount = value;
				OnPropertyChanged("ImageCount");
			}
		}

		/// <summary>
		/// This instance is shared with the pages opened from the commands. BindData and GetAllData
		/// write photos, seller ids and the external property id back into it.
		/// </summary>
		public ForSaleListItem _listItem;

		/// <summary>
		/// Order matters. IsRennezoLogo is set before BindData assigns Email. The cached row is
		/// bound synchronously, and the service refresh runs afterwards without being awaited.
		/// </summary>
		public ForSaleListingViewModel(ForSaleListItem listItem)
		{
			_listItem = listItem;

			IsEditVisible = false;
			
			PageTitle = _listItem.Address;

			Image = _listItem.Image;
			FavoriteId = _listItem.FavoriteId;


			Id = _listItem.Id;
			// This starts as a two-line label. BindData replaces it with the bare agent name only
			// when the cached details list at least one agent.
			UserName = "Selling Agent" + Environment.NewLine + _listItem.UserName;
			Description = _listItem.Description;
			Address = _listItem.Address;


			Date = _listItem.Date;
			Money = _listItem.Money;
			Items = _listItem.Items;
			IsFavorite = _listItem.IsFavorite;
			PropertyId = _listItem.PropertyId;
			ListingId = _listItem.ListingId;

			// This is true for any non-null ListingId, including an empty string. It must be set
			// before BindData runs, because the Email setter reads it.
			IsRennezoLogo = _listItem.ListingId == null ? false : true;

			ExternalListingId = _listItem.ExternalListingId;

			// The combined line is built when any of the three parts has text. For example, City
			// "Austin", an empty State and Zip "78701" give "Austin,  78701", with two spaces.
			if (!string.IsNullOrEmpty(_listItem.City) || !string.IsNullOrEmpty(_listItem.State) || !string.IsNullOrEmpty(_listItem.Zip))
			{
				StateCityZip = _listItem.City + ", " + _listItem.State + " " + _listItem.Zip;
			}

			RequestShowingCommand = new Command(TapOnrequestShowing);
			MakeOfferCommand = new Command(TapOnMakeOffer);
			SoldPropertyCommand = new Command(TapOnSoldProperty);
			ActiveListingCommand = new Command(TapOnActiveListing);
			UserProfile = "no_profile_gray.png";
			PropertyHistoryItems = new ObservableCollection<HomeValueListItem>();
			IsPropertyHistoryVisible = false;
			// With the empty collection this gives 0 * 60 - 5 = -5. The list stays hidden anyway
			// because IsPropertyHistoryVisible is false.
			PropertyListHeight = (PropertyHistoryItems.Count * 60) - 5;


			// ImageUrlBindData runs first so the carousel shows the search photos or a
			// placeholder. BindData may then replace them with cached photos.
			ImageUrlBindData();
			BindData();
			GetAllData();
		}

		/// <summary>
		/// The steps run in order because GetPropertyHistoryAPI reads the ExternalPropertyId
		/// written just before it. Any exception is logged and skips the remaining steps, while
		/// values already bound stay as they are.
		/// </summary>
		private async Task GetAllData()
		{
			try
			{
				await GetPropertyDetails();
				// A listing from the search carries no ExternalPropertyId; the stored property does.
				var property = await DependencyService.Get<IPropertyService>().GetPropertyById(null, PropertyId);
				_listItem.ExternalPropertyId = property?.ExternalPropertyId;
				await GetPropertyHistoryAPI();
				// The radius and month count are fixed at 3. If the property lookup returned null,
				// both Address and ExternalPropertyId are passed as null.
				BindHomeValueData(await HomeValueService.GetHomeValue(new HomeValueParams { Address = property?.Address, ExternalPropertyId = _listItem.ExternalPropertyId, MileRadius = 3, NoOfMonths = 3 }));
			}
			catch (Exception e)
			{
				e.LogException();
			}
		}

		/// <summary>
		/// Five photos give "01/05", because the "00" format pads the count to two digits. With no
		/// photos, or with no list item, the carousel gets one placeholder entry and no count.
		/// BindData calls this again after it copies cached photos into _listItem.
		/// </summary>
		public void ImageUrlBindData()
		{
			if (_listItem != null)
			{

				if (_listItem.PhotoUrls?.Count > 0)
				{
					ImageList = new ObservableCollection<string>(_listItem.PhotoUrls);
					ImageCount = "01/" + ImageList?.Count.ToString("00");
				}


				else
				{
					List<string> photolist = new List<string>();
					photolist.Add(AppResources.LocalizationResources.HomePlaceholder);
					ImageList = new ObservableCollection<string>(photolist);
					ImageCount = string.Empty;
				}
			}
			else
			{
				List<string> photolist = new List<string>();
				photolist.Add(AppResources.LocalizationResources.HomePlaceholder);
				ImageList = new ObservableCollection<string>(photolist);
				ImageCount = string.Empty;
			}

		}
		/// <summary>
		/// Gets the property history API.
		/// </summary>
		/// <returns>The property history API.</returns>
		private async Task GetPropertyHistoryAPI()
		{
			var address = new Address()
			{
				StreetAddress = _listItem?.Address,
				City = _listItem?.City,
				ZipCode5 = _listItem?.Zip,
				StateProvince = _listItem?.State,
			};

			// Without an ExternalPropertyId no history is requested. PropertyHistoryItems then
			// keeps the constructor's empty collection and stays hidden.
			if (!string.IsNullOrEmpty(_listItem.ExternalPropertyId))
			{
				var propertyHistory = await HomeValueService.GetPropertyHistory(_listItem.ExternalPropertyId);

				if (propertyHistory != null)
				{
					List<HomeValueListItem> list = new List<HomeValueListItem>();
					foreach (var report in propertyHistory)
					{
						// Each history report becomes a "Sold" row. A missing SoldPrice passes an
						// empty string to FormatPrice, so the money text rests on what FormatPrice
						// does with that input.
						var homeValueListItem = new HomeValueListItem()
						{
							Name = "Sold",
							Date = report.SoldDate,
							Money = AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice(report.SoldPrice.HasValue? report.SoldPrice.ToString():"", false),
						};

						list.Add(homeValueListItem);
					}

					PropertyHistoryItems = new ObservableCollection<HomeValueListItem>(list);
					IsPropertyHistoryVisible = PropertyHistoryItems.Count > 0;
					// Each row counts as 60 units, minus 5 overall, so three rows give 175.
					PropertyListHeight = (PropertyHistoryItems.Count * 60) - 5;
				}

			}
		}
		private bool _isRennezoLogo;

		public bool IsRennezoLogo
		{
			get { return _isRennezoLogo; }
			set
			{
				_isRennezoLogo = value;
				OnPropertyChanged("IsRennezoLogo");
			}
		}

		/// <summary>
		/// This returns true when ListingId has text. The ListingId setter raises its change.
		/// TapOnrequestShowing and TapOnMakeOffer go ahead only when this is true.
		/// </summary>
		public bool IsNotListed
		{
			get
			{
				return !string.IsNullOrEmpty(ListingId);
			}
		}

		private bool _isPropertyHistoryVisible;
		public bool IsPropertyHistoryVisible
		{

			get
			{
				return _isPropertyHistoryVisible;
			}

			set
			{
				_isPropertyHistoryVisible = value;
				OnPropertyChanged("IsPropertyHistoryVisible");
			}
		}


		private ObservableCollection<HomeValueListItem> _propertyHistoryItems;
		public ObservableCollection<HomeValueListItem> PropertyHistoryItems
		{

			get
			{
				return _propertyHistoryItems;
			}

			set
			{
				_propertyHistoryItems = value;
				OnPropertyChanged("PropertyHistoryItems");
			}
		}

		private int _propertyListHeight;

		public int PropertyListHeight
		{

			get
			{
				return _propertyListHeight;
			}

			set
			{
				_propertyListHeight = value;
				OnPropertyChanged("PropertyListHeight");
			}
		}
		/// <summary>
		/// The service call's result is not read here. BindData rereads the cached
		/// PropertyDetailsRequest, so new data shows only if it reached that cache.
		/// </summary>
		private async Task GetPropertyDetails()
		{

			await HomeDetailsService.GetPropertyDetails(_listItem.ListingId, _listItem.PropertyId, _listItem.ExternalListingId);

			var loggedInUserId = Settings.LoggedInUserId;
			var listingId = Configuration.ListingId;

			if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
			{
				var ownerId = Settings.ActivityByRoleModel.OwnerId;
				var agentOwnListingId = Settings.ActivityByRoleModel.ListingId;
			}


			BindData();
		}

		/// <summary>
		/// The cached row must match both ListingId and PropertyId, and the first match wins. When
		/// none matches, nothing on the view model changes. The constructor sets both ids before
		/// the first call.
		/// </summary>
		private void BindData()
		{
			var request = SQLClient<PropertyDetailsRequest>.Instance.GetAll().FirstOrDefault(x => x.ListingId == ListingId && x.PropertyId == PropertyId); ;

			if (request != null)
			{
				PageTitle = request.Address?.StreetAddress;
				Image = "HomePlaceholder.png";


				// Only the first agent in AgentDetails is shown. A missing profile picture falls
				// back to the gray placeholder.
				if (request.AgentDetails != null && request.AgentDetails.Count > 0)
				{
					UserProfile = string.IsNullOrEmpty(request.AgentDetails[0].ProfilePicUrl) ? "no_profile_gray.png" : request.AgentDetails[0].ProfilePicUrl;
					UserName = request.AgentDetails.Count > 0 ? request.AgentDetails[0].Name : "";
					// Email is assigned after IsRennezoLogo has been set in the constructor, so
					// IsAgentEmail comes out from the final logo flag.
					Email = request.AgentDetails.Count > 0 ? request.AgentDetails[0].Email : "";
					BrokerName = request.AgentDetails.Count > 0 ? request.AgentDetails[0].BrokerName : "";
					OfficePhone = request.AgentDetails.Count > 0 ? request.AgentDetails[0].OfficePhone : "";
				}

				Description = request.AdditionalInfo;
				ListingUrl = request.ListingUrl;

				Address = request.Address?.StreetAddress;
				Money = AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice(request.Price, false);
				NumberOfBedrooms = request.BedRooms;
				// SquareFt must be set before Items, because the Items text is formatted from this
				// already formatted value. Missing square footage shows as "0".
				SquareFt = request.FinishedSqFt != null ? Utility.FormatOthers(request.FinishedSqFt.ToString()) : "0";
				NumberOfBaths = request.Baths;

				Items = string.Format(AppResources.LocalizationResources.carouselItemValue, request.BedRooms, request.Baths, SquareFt);

				if (request.Address != null)
				{
					if (!string.IsNullOrEmpty(request.Address.City) || !string.IsNullOrEmpty(request.Address.StateProvince) || !string.IsNullOrEmpty(request.Address.ZipCode5))
					{
						StateCityZip = request.Address?.City + ", " + request.Address?.StateProvince + " " + request.Address?.ZipCode5;
					}
				}
				// Cached photos replace the list item's PhotoUrls, and the carousel is rebuilt,
				// which resets the count to "01/NN".
				if(request.Photos!=null && request.Photos.Count>0)
				{
					_listItem.PhotoUrls = request.Photos;
					ImageUrlBindData();
				}
				// RecentSearchAddress is overwritten on every successful bind with the cached
				// street, city, state and zip.
				Settings.RecentSearchAddress = new Address
				{
					StreetAddress = request.Address?.StreetAddress,
					City = request.Address?.City,
					StateProvince = request.Address?.StateProvince,
					ZipCode5 = request.Address?.ZipCode5,
				};

				// These ids are written into the shared list item so that the pages opened from
				// the commands can read them.
				_listItem.SellerId = request.SellerId;
				_listItem.SellerAgentId = request.SellerAgentId;
			}
		}


		private void BindHomeValueData(HomeValueRequest homeValue)
		{
			// Both collections are reset to empty first. A null homeValue therefore yields counts
			// of "0", and the tap handlers show the no-data alert.
			SoldComparableProperties = new ObservableCollection<CustomPin>();
			ActiveListingItems = new ObservableCollection<HomeValueListItem>();

			if (homeValue != null)
			{
				//for Active
				var activeList = new List<HomeValueListItem>();
				foreach (var comparable in homeValue.ActiveListings)
				{
					var item = new HomeValueListItem
					{
						Address = comparable.ListingAddress,
						City = comparable.ListingArea,
						Date = comparable.ListingDate,
						Money = Utility.FormatPrice(comparable.ListingPrice, false),
						Image = "Home.png"
					};

					activeList.Add(item);
				}

				ActiveListingItems = new ObservableCollection<HomeValueListItem>(activeList);

				//for sold
				var comparableList = new List<CustomPin>();
				foreach (var comparable in homeValue.ComparableProperties)
				{
					var pin = new CustomPin
					{
						Type = PinType.Place,
						Position = new Position(comparable.ComparableLatitude, comparable.ComparableLongitude),
						Label = comparable.ComparableDistance,
						Address = comparable.ComparableAddress.StreetAddress
					};

					pin.Price = AppResources.LocalizationResources.moneyUnit + Utility.FormatPrice(comparable.ComparableSoldPrice.ToString(), false);
					// Quoting the slashes keeps a literal '/' whatever the current culture's date
					// separator is. Month and day carry no leading zero. A missing sold date
					// leaves the text empty.
					pin.Date = comparable.ComparableSoldDate.HasValue ? comparable.ComparableSoldDate.Value.ToString("M'/'d'/'yyyy") : string.Empty;
					pin.Items = string.Format(AppResources.LocalizationResources.carouselItem2Value, comparable.ComparableBedRooms, comparable.ComparableBaths);
					// Every pin gets the same Id and Url, read from the localization resources.
					pin.Id = AppResources.LocalizationResources.mapId;
					pin.Url = AppResources.LocalizationResources.mapUrl;

					comparableList.Add(pin);
				}

				SoldComparableProperties = new ObservableCollection<CustomPin>(comparableList);


			}

			// The counts are stored as strings, and the tap handlers compare them against "0".
			SoldPropertyNumber = SoldComparableProperties.Count.ToString();
			ActiveListingNumber = ActiveListingItems.Count.ToString();
		}
		void TapOnSoldProperty(object obj)
		{
			// Before GetAllData finishes, SoldPropertyNumber is still null, so a tap shows the
			// no-data alert. The map page receives this view model and reads
			// SoldComparableProperties from it.
			if (SoldPropertyNumber == "0" || string.IsNullOrEmpty(SoldPropertyNumber))
			{
				DisplayAlertWithoutTitle(AppResources.LocalizationResources.noDataAvailable);
				return;
			}
			Application.Current.MainPage.Navigation.PushAsync(new HomeValueMapViewPage(this));
		}

		void TapOnActiveListing(object obj)
		{
			if (string.IsNullOrEmpty(ActiveListingNumber) || ActiveListingNumber == "0")
			{
				DisplayAlertWithoutTitle(AppResources.LocalizationResources.noDataAvailable);
				return;
			}
			
			Application.Current.MainPage.Navigation.PushAsync(new HomeValueActiveListingPage(this));
		}

		/// <summary>
		/// A showing can be requested only when IsNotListed is true. The calendar page receives the
		/// shared list item, including any seller ids BindData wrote back.
		/// </summary>
		void TapOnrequestShowing(object obj)
		{
			if (!IsNotListed)
			{
				DisplayAlert(AppResources.LocalizationResources.listingIsNotInRequestShowing);
				return;
			}

			Application.Current.MainPage.Navigation.PushAsync(new PropertyCalendarPage(_listItem, ParentTab.None));

		}
		async void TapOnMakeOffer(object obj)
		{
			if (!IsNotListed)
			{
				DisplayAlert(AppResources.LocalizationResources.listingIsNotInMakeanoffer);
				return;
			}

			// The seller agent id is the logged-in user, or the owner id when the current role is
			// AGENT.
			var sellerAgentId = Settings.LoggedInUserId;
			if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
			{
				sellerAgentId = Settings.ActivityByRoleModel?.OwnerId;
			}

			var offerDetail = await OffersService.GetMakeOfferDetails(_listItem.ListingId, _listItem.PropertyId, sellerAgentId, "Buyer".ToUpper(), true);
			// If the offer service returns null, the tap does nothing. A pending offer asks
			// whether to continue: yes opens the offer page with that offer, and no just returns.
			if (offerDetail != null)
			{
				var offerStatus = offerDetail.OfferStatus?.ToLower();
				var offerType = offerDetail.OfferType?.ToLower() ?? string.Empty;

				if (offerStatus != null && offerStatus.Equals("pending"))
				{
					var confirmPending = await DisplayAlertWithStatus("You have a pending offer for this prompt, do you want to continue with that offer?");
					if (confirmPending)
					{
						Application.Current.MainPage.Navigation.PushAsync(new OfferServicesPage(this, _listItem, offerDetail));
					}
					return;
				}
				else if (offerStatus != null && offerStatus.Equals("submitted"))
				{
					if (offerType.Equals("acceptance"))
					{
						await DisplayAlertWithoutTitle("You already have an accepted offer on this property and cannot make an other offer");
					}
					else if (offerType.Equals("originaloffer") || offerType.Equals("counteroffer"))
					{
						await DisplayAlertWithoutTitle("You already have an active offer for this property");
					}
					else if (offerType.Equals("rejection"))
					{
						Application.Current.MainPage.Navigation.PushAsync(new OfferServicesPage(this, _listItem, null));
					}

					return;
				}




				// Any other status, including a null one, opens the offer page with no existing
				// offer.
				Application.Current.MainPage.Navigation.PushAsync(new OfferServicesPage(this, _listItem, null));
			}

		}

	}
}
