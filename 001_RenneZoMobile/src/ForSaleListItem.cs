/*
 * A bindable row model for one for-sale listing. Each settable property stores its value in a
 * backing field and then calls OnPropertyChanged with the property's name, so bound views refresh.
 * IsFavorite also notifies FavoriteStatus, a read-only property derived from it that picks one of
 * two heart images. ForSaleListingViewModel copies display fields out of an instance and later
 * writes PhotoUrls, SellerId, SellerAgentId and ExternalPropertyId back into the same instance,
 * which it then hands to the pages it opens.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
	/// <summary>
	/// OnPropertyChanged comes from BaseViewModel. Every setter here calls it after the field is
	/// assigned, so handlers read the new value.
	/// </summary>
	public class ForSaleListItem : BaseViewModel
	{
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
		string _city;
		public string City
		{
			get { return _city; }
			set
			{
				_city = value;
				OnPropertyChanged("City");
				
			}
		}
		/// <summary>
		/// Date is nullable, so rows without a listing date carry null rather than a default date.
		/// </summary>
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
		string _soldDate;
		public string SoldDate
		{
			get { return _soldDate; }
			set
			{
				_soldDate = value;
				OnPropertyChanged("SoldDate");
				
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
		string _zip;
		public string Zip
		{
			get { return _zip; }
			set
			{
				_zip = value;
				OnPropertyChanged("Zip");
				
			}
		}
		string _state;
		public string State
		{
			get { return _state; }
			set
			{
				_state = value;
				OnPropertyChanged("State");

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
		string _companyName;
		public string CompanyName
		{
			get { return _companyName; }
			set
			{
				_companyName = value;
				OnPropertyChanged("CompanyName");
				
			}
		}
		string _licenseNumber;
		public string LicenseNumber
		{
			get { return _licenseNumber; }
			set
			{
				_licenseNumber = value;
				OnPropertyChanged("LicenseNumber");
				
			}
		}
		string _phone;
		public string Phone
		{
			get { return _phone; }
			set
			{
				_phone = value;
				OnPropertyChanged("Phone");
				
			}
		}
		string _email;
		public string Email
		{
			get { return _email; }
			set
			{
				_email = value;
				OnPropertyChanged("Email");
				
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
			}
		}

		/// <summary>
		/// ForSaleListingViewModel.GetAllData fills this from the stored property. Until then it is
		/// null, and property history is only requested once it holds text.
		/// </summary>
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

		string _externalPropertyId;
		public string ExternalPropertyId
		{
			get
			{
				return _externalPropertyId;
			}

			set
			{
				_externalPropertyId = value;
				OnPropertyChanged("ExternalPropertyId");
			}
		}

		/// <summary>
		/// SellerId and SellerAgentId are set by ForSaleListingViewModel.BindData from cached
		/// property details. Pages opened later receive this same instance.
		/// </summary>
		string _sellerId;
		public string SellerId
		{
			get
			{
				return _sellerId;
			}

			set
			{
				_sellerId = value;
				OnPropertyChanged("SellerId");
			}
		}

		string _sellerAgentId;
		public string SellerAgentId
		{
			get
			{
				return _sellerAgentId;
			}

			set
			{
				_sellerAgentId = value;
				OnPropertyChanged("SellerAgentId");
			}
		}

		/// <summary>
		/// The notification string must match the public property name, here FavoriteId, not the
		/// backing field's spelling, or bindings to FavoriteId will not refresh.
		/// </summary>
		string _favouriteId;
		public string FavoriteId
		{
			get
			{
				return _favouriteId;
			}

			set
			{
				_favouriteId = value;
				OnPropertyChanged("FavoriteId");
			}
		}

		string _mainPicUrl;
		public string MainPicUrl
		{
			get
			{
				return _mainPicUrl;
			}

			set
			{
				_mainPicUrl = value;
				OnPropertyChanged("MainPicUrl");
			}
		}

		/// <summary>
		/// Latitude and Longtitude are nullable floats, so a row without coordinates holds null
		/// instead of 0,0.
		/// </summary>
		float? _latitude;
		public float? Latitude
		{
			get
			{
				return _latitude;
			}

			set
			{
				_latitude = value;
				OnPropertyChanged("Latitude");
			}
		}

		float? _longtitude;
		public float? Longtitude
		{
			get
			{
				return _longtitude;
			}

			set
			{
				_longtitude = value;
				OnPropertyChanged("Longtitude");
			}
		}

		/// <summary>
		/// Setting PhotoUrls raises no change notification. ForSaleListingViewModel reads the list
		/// and copies it into its own ImageList in ImageUrlBindData.
		/// </summary>
		public List<string> _photoUrls;

		public List<string> PhotoUrls
		{
			get
			{
				return _photoUrls;
			}

			set
			{
				_photoUrls = value;
			}
		}
		/// <summary>
		/// SearchResult is an auto-property and raises no change notification when set.
		/// </summary>
		public string SearchResult { get; set; }


		CustomPin _mapPin;
		public CustomPin MapPin
		{
			get
			{
				return _mapPin;
			}

			set
			{
				_mapPin = value;
				OnPropertyChanged("MapPin");
			}
		}

		private bool _isFavorite;
		/// <summary>
		/// FavoriteStatus has no setter of its own, so this setter raises its notification too.
		/// Without that, the heart icon would not change when IsFavorite flips.
		/// </summary>
		public bool IsFavorite
		{
			get { return _isFavorite; }
			set
			{
				_isFavorite = value;
				OnPropertyChanged("IsFavorite");
				OnPropertyChanged("FavoriteStatus");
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
		/// Both image sources are created once per item when it is constructed, and FavoriteStatus
		/// returns one of them on every read.
		/// </summary>
		ImageSource selectedImage = ImageSource.FromFile("ic_heart_fill.png"), unselectedImage = ImageSource.FromFile("ic_heart.png");
		public ImageSource FavoriteStatus
		{
			get
			{
				// For example, IsFavorite false returns the outline heart and true returns the
				// filled heart.
				if (!IsFavorite)
					return unselectedImage;

				return selectedImage;
			}

		}
	}
}
