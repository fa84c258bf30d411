/*
 * Keeps the app's session state in two stores and exposes both through static accessors. Settings
 * reads and writes scalar values and JSON-serialized objects in the cross-platform key/value store
 * from CrossSettings. It keeps some photo, video and event lists only in memory, and it reads the
 * signed-in user from the local database. DataBase lazily opens one SQLite connection through a
 * platform service, creates a table for each registered model type, and guards the connection with
 * one shared lock object. SQLClient<T> is a per-type singleton. Each of its calls takes that same
 * lock and goes through DataBase.Instance, so it keeps working after the connection is closed and
 * reopened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using RenneZo.Models;
using Plugin.Messaging;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
	/// <summary>
	/// Each JSON-backed property here deserializes a fresh object on every get. Changing a returned
	/// object's fields therefore saves nothing until the object is assigned back through the
	/// setter.
	/// </summary>
	public static class Settings
	{
		static ISettings AppSettings
		{
			get
			{
				// CrossSettings.Current is read on every access, so every property goes straight
				// to the platform store with no in-process cache.
				return CrossSettings.Current;
			}
		}

		#region Setting Constants
		/// <summary>
		/// These key strings are the names that values are stored under on the device. Renaming one
		/// makes existing stored values unreachable, and the property then falls back to its
		/// default.
		/// </summary>
		private const string RolesKey = "roles_key";
		private static readonly int RolesDefault = -1;
		private const string IdTokenKey = "idToken_key";
		private static readonly string IdTokenDefault = string.Empty;
		private const string LatitudeKey = "latitude_key";
		private static readonly double LatitudeDefault = 0.0;
		private const string LongitudeKey = "longitude_key";
		private static readonly double LongitudeDefault = 0.0;
		private const string PropertyKey = "property_key";
		private const string PropertySearchKey = "property_search_key";
		private const string PropertyAgentKey = "property_agent_key";
		private const string SeletedAgentKey = "seletedagent_key";
		private const string SeletedPropertyFilterKey = "seletedpropertyfilter_key";
		private const string IsPostListingKey = "isPostListing_key";
		private static readonly bool IsPostListingDefault = false;
		private const string ActivityByRoleModelKey = "activityByRoleModel_key";
		private const string DeeplinkActivityByRoleModelKey = "deeplink_activityByRoleModel_key";
		private const string IsOpenWebPageKey = "isopenwebpage_key";
		private static readonly bool IsOpenWebPageDefault = false;
		private const string PhotosAndVideosKey = "photosandvideos_key";
		private const string VendorPhotosAndVideosKey = "vendorphotosandvideos_key";
		private const string IsLocalPropertyImageKey = "localpropertyimage_key";
		private static readonly string LocalPropertyImageDefault = null;
		private const string FirstAmericanValuationKey = "firstamericanvaluation_key";
		private const string SearchFirstAmericanValuationKey = "searchfirstamericanvaluation_key";
		private const string PropertyHistoryKey = "propertyhistory_key";
		private const string ActiveListingKey = "activeListing_key";
		private const string SoldComparableKey = "soldComparable_key";
		private const string IsEflyerPreviewKey = "iseflyerpreview_key";
		private static readonly bool IsEflyerPreviewDefault = false;
		private const string JwtIdKey = "jwtId_key";
		private static readonly string JwtIdDefault = string.Empty;
		private const string expiresinKey = "expiresin_Key";
		private static readonly long expiresinDefault = default(long);
		private const string HomedetailPropertyListingDetailKey = "homedetailpropertylistingdetail_key";
		/// <summary>
		/// These lists live only in static fields, not in the settings store, so they are lost when
		/// the process ends.
		/// </summary>
		private static List<PhotoVideoModel> _selectedPhotoVideoModel;
		private static List<PhotoVideoModel> _vendorSelectPhotoVideoModel;
		private static List<PhotoVideoModel> _deletedPhotoVideoModel;
		private static List<PhotoVideoModel> _vendorDeletedPhotoVideoModel;
		private static List<Event_DTO> _lstEvents;
		private const string IsImageUploadingProcessKey = "isimageuploadingprocess_key";
		private static readonly bool IsImageUploadingProcessKeyDefault = false;
		private const string UserNameKey = "userName_key";
		private static readonly string UserNameDefault = string.Empty;
		private const string PasswordKey = "passWord_key";
		private static readonly string PasswordDefault = string.Empty;
		private const string OpenHouseScheduleKey = "openhouseSchedule_key";
		private static readonly int OpenHouseScheduleDefault = (int)ScheduleView.DayView;
		private const string AppointmentScheduleKey = "appointmentSchedule_key";
		private static readonly int AppointmentScheduleDefault = (int)ScheduleView.DayView;
		private const string CommonScheduleKey = "commonSchedule_key";
		private static readonly int CommonScheduleDefault = (int)ScheduleView.DayView;
		private const string SelectedDrawKey = "selectedDraw_key";
		private const string FindProAddressKey = "findproaddress_key";
		private const string RecentSearchAddressKey = "recentsearchaddress_key";
		private const string PropertySearchListKey = "propertysearch_key";
		#endregion

		public static Roles SelectedRole
		{
			get
			{
				// Roles are stored as an int. With nothing saved, -1 is cast to Roles and yields
				// the value -1 whether or not a member has that value.
				return (Roles)AppSettings.GetValueOrDefault(RolesKey, RolesDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(RolesKey, (int)value);
			}
		}


		public static string IdToken
		{
			get
			{
				return AppSettings.GetValueOrDefault(IdTokenKey, IdTokenDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(IdTokenKey, value);
			}
		}

		/// <summary>
		/// Gets whether or not user is logged in.
		/// </summary>
		public static bool IsLoggedIn
		{
			get
			{
				// A missing row, a null Id or an empty Id all count as logged out. A database
				// error also yields false, because Get logs the error and returns null.
				var user = SQLClient<UserProfileRequest>.Instance.Get();
				if (user != null && !string.IsNullOrEmpty(user.Id))
					return true;

				return false;
			}
		}

		/// <summary>
		/// Gets UserID
		/// </summary>
		public static string LoggedInUserId
		{
			get
			{
				// Returns the stored Id unchanged, which may be null when the row exists without
				// an Id. Only a missing row gives an empty string.
				var user = SQLClient<UserProfileRequest>.Instance.Get();
				if (user != null)
					return user.Id;

				return string.Empty;
			}
		}

		/// <summary>
		/// Gets UserProfile Details
		/// </summary>
		public static UserProfileRequest LoggedInUserDetails
		{
			get { return SQLClient<UserProfileRequest>.Instance.Get(); }
		}

		public static string UserAddress
		{
			get
			{
				// Agent activity reads the agent listing instead of the seller listing. Example:
				// street "1 Main St", city "Springfield", state "IL" and ZIP "62701" give "1 Main
				// St,Springfield IL 62701". A listing with a null Address gives a comma followed
				// by two spaces rather than an empty string.
				var property = PropertyDetail;
				if (ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
					property = PropertyDetail_Agent;
				if (property != null)
					return $"{property.Address?.StreetAddress},{property.Address?.City} {property.Address?.StateProvince} {property.Address?.ZipCode5}";
				return string.Empty;
			}
		}

		public static List<PhotoVideoModel> SelectedPhotoVideoModel
		{
			get
			{
				// The list is created lazily on first read, so callers never receive null.
				// Assigning null makes the next read start a new empty list. The other in-memory
				// list properties follow the same pattern.
				if (_selectedPhotoVideoModel == null)
					_selectedPhotoVideoModel = new List<PhotoVideoModel>();
				return _selectedPhotoVideoModel;
			}
			set { _selectedPhotoVideoModel = value; }
		}

		public static List<PhotoVideoModel> VendorSelectedPhotoVideoModel
		{
			get
			{
				if (_vendorSelectPhotoVideoModel == null)
					_vendorSelectPhotoVideoModel = new List<PhotoVideoModel>();
				return _vendorSelectPhotoVideoModel;
			}
			set { _vendorSelectPhotoVideoModel = value; }
		}

		public static List<PhotoVideoModel> DeletedPhotoVideoModel
		{
			get
			{
				if (_deletedPhotoVideoModel == null)
					_deletedPhotoVideoModel = new List<PhotoVideoModel>();
				return _deletedPhotoVideoModel;
			}
			set { _deletedPhotoVideoModel = value; }
		}

		public static List<PhotoVideoModel> VendorDeletedPhotoVideoModel
		{
			get
			{
				if (_vendorDeletedPhotoVideoModel == null)
					_vendorDeletedPhotoVideoModel = new List<PhotoVideoModel>();
				return _vendorDeletedPhotoVideoModel;
			}
			set { _vendorDeletedPhotoVideoModel = value; }
		}

		public static double Latitude
		{
			get
			{
				// Zero is returned until a value is saved, so an unset position reads as 0,0.
				return AppSettings.GetValueOrDefault(LatitudeKey, LatitudeDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(LatitudeKey, value);
			}
		}

		public static double Longitude
		{
			get
			{
				return AppSettings.GetValueOrDefault(LongitudeKey, LongitudeDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(LongitudeKey, value);
			}
		}

		public static PropertyListingDetail PropertyDetail
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(PropertyKey, string.Empty);
				// An absent or empty value means nothing is stored and gives null. Assigning null
				// stores the JSON text "null", which is not empty and deserializes back to null.
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<PropertyListingDetail>(jsonProperty);
			}
			set
			{
				// The cached history is cleared before the new property is saved, so history
				// stored for the previous property does not carry over. PropertyDetailSearch does
				// the same. The clear writes the text "null", which PropertyHistory reads back as
				// null.
				PropertyHistory = null;
				AppSettings.AddOrUpdateValue(PropertyKey, Newtonsoft.Json.JsonConvert.SerializeObject(value));
			}
		}

		public static PropertyListingDetail PropertyDetailSearch
		{
			get
			{

				var jsonProperty = AppSettings.GetValueOrDefault(PropertySearchKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<PropertyListingDetail>(jsonProperty);

			}
			set
			{
				PropertyHistory = null;
				AppSettings.AddOrUpdateValue(PropertySearchKey, Newtonsoft.Json.JsonConvert.SerializeObject(value));
			}
		}

		public static PropertyListingDetail_Agent PropertyDetail_Agent
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(PropertyAgentKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<PropertyListingDetail_Agent>(jsonProperty);
			}
			set
			{
				// Unlike the two non-agent property setters, this one leaves PropertyHistory
				// untouched.
				AppSettings.AddOrUpdateValue(PropertyAgentKey, Newtonsoft.Json.JsonConvert.SerializeObject(value));
			}
		}

		public static List<Event_DTO> LstEvents
		{
			get
			{
				if (_lstEvents == null)
					_lstEvents = new List<Event_DTO>();
				return _lstEvents;
			}
			set { _lstEvents = value; }
		}

		public static bool IsAgentRole
		{
			get
			{
				var user = SQLClient<UserProfileRequest>.Instance.Get();
				if (user != null && user.Roles != null)
				{
					// Role strings must match the enum member's name exactly and case-sensitively,
					// so a lower-case "agent" entry does not count.
					var result = user.Roles.Where(x => x == Roles.AGENT.ToString()).ToList();
					if (result != null && result.Count > 0)
						return true;
				}
				return false;
			}
		}

		public static bool IsVendorRole
		{
			get
			{
				return true;
			}
		}

		public static bool IsPostLising
		{
			get { return AppSettings.GetValueOrDefault(IsPostListingKey, IsPostListingDefault); }
			set { AppSettings.AddOrUpdateValue(IsPostListingKey, value); }
		}

		public static ActivityByRoleModel ActivityByRoleModel
		{
			get
			{
				var jsonData = AppSettings.GetValueOrDefault(ActivityByRoleModelKey, string.Empty);
				// With nothing stored, this builds a default seller context from the logged-in
				// user and Configuration's listing and property ids. The default is not saved, so
				// each read builds a new one, and LoggedInUserId queries the database twice per
				// call.
				if (string.IsNullOrEmpty(jsonData))
					return new ActivityByRoleModel() { ActivityByRole = Roles.SELLER, OwnerId = LoggedInUserId, ActivityById = LoggedInUserId, ListingId = Configuration.ListingId, PropertyId = Configuration.PropertyId };
				return Newtonsoft.Json.JsonConvert.DeserializeObject<ActivityByRoleModel>(jsonData);
			}
			set
			{
				AppSettings.AddOrUpdateValue(ActivityByRoleModelKey, Newtonsoft.Json.JsonConvert.SerializeObject(value));
			}
		}

		public static HomeValueListItem SeletedAgentDetails
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(SeletedAgentKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<HomeValueListItem>(jsonProperty);
			}
			set { AppSettings.AddOrUpdateValue(SeletedAgentKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

		public static PropertyFilter SeletedPropertyFilter
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(SeletedPropertyFilterKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<PropertyFilter>(jsonProperty);
			}
			set { AppSettings.AddOrUpdateValue(SeletedPropertyFilterKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

		public static bool IsOpenWebPage
		{
			get { return AppSettings.GetValueOrDefault(IsOpenWebPageKey, IsOpenWebPageDefault); }
			set { AppSettings.AddOrUpdateValue(IsOpenWebPageKey, value); }
		}

		public static PhotosAndVideos PhotosAndVideos
		{
			get
			{
				var json = AppSettings.GetValueOrDefault(PhotosAndVideosKey, string.Empty);
				if (!string.IsNullOrEmpty(json))
					return Newtonsoft.Json.JsonConvert.DeserializeObject<PhotosAndVideos>(json);

				return null;
			}
			set { AppSettings.AddOrUpdateValue(PhotosAndVideosKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

		public static VendorPhotosAndVideos VendorPhotosAndVideos
		{
			get
			{
				var json = AppSettings.GetValueOrDefault(VendorPhotosAndVideosKey, string.Empty);
				if (!string.IsNullOrEmpty(json))
					return Newtonsoft.Json.JsonConvert.DeserializeObject<VendorPhotosAndVideos>(json);

				return null;
			}
			set { AppSettings.AddOrUpdateValue(VendorPhotosAndVideosKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

		public static string LocalPropertyImage
		{
			// Defaults to null rather than an empty string, so callers must handle null until a
			// path has been saved.
			get { return AppSettings.GetValueOrDefault(IsLocalPropertyImageKey, LocalPropertyImageDefault); }
			set { AppSettings.AddOrUpdateValue(IsLocalPropertyImageKey, value); }
		}

		public static FirstAmericanValuation FirstAmericanValuation
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(FirstAmericanValuationKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<FirstAmericanValuation>(jsonProperty);
			}
			set { AppSettings.AddOrUpdateValue(FirstAmericanValuationKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

		public static FirstAmericanValuation FirstAmericanValuationSearch
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(SearchFirstAmericanValuationKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<FirstAmericanValuation>(jsonProperty);
			}
			set { AppSettings.AddOrUpdateValue(SearchFirstAmericanValuationKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

		public static List<PropertyHistory> PropertyHistory
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(PropertyHistoryKey, string.Empty);
				// Returns null both when nothing is stored and when the stored JSON is "null", as
				// happens after a property change.
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<List<PropertyHistory>>(jsonProperty);
			}
			set { AppSettings.AddOrUpdateValue(PropertyHistoryKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

		public static List<HomeValueListItem> ActiveListingData
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(ActiveListingKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<List<HomeValueListItem>>(jsonProperty);
			}
			set { AppSettings.AddOrUpdateValue(ActiveListingKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

		public static List<CustomPin> SoldComparableData
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(SoldComparableKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<List<CustomPin>>(jsonProperty);
			}
			set { AppSettings.AddOrUpdateValue(SoldComparableKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

		public static bool IsEflyerPreview
		{
			get { return AppSettings.GetValueOrDefault(IsEflyerPreviewKey, IsEflyerPreviewDefault); }
			set { AppSettings.AddOrUpdateValue(IsEflyerPreviewKey, value); }
		}

		public static string JwTId
		{
			get
			{
				return AppSettings.GetValueOrDefault(JwtIdKey, JwtIdDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(JwtIdKey, value);
			}
		}
		public static long ExpireIn
		{
			get
			{
				// Returns 0 until an expiry value has been stored.
				return AppSettings.GetValueOrDefault(expiresinKey, expiresinDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(expiresinKey, value);
			}
		}

		public static string DeviceId
		{
			get
			{
				// Resolved through DependencyService on every read, so this needs a platform
				// registration of ICommonUtils; the ID itself comes from that implementation.
				return DependencyService.Get<ICommonUtils>().DeviceID();
			}
		}

		public static PropertyListingDetail HomeDetailPropertyListingDetail
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(HomedetailPropertyListingDetailKey, string.Empty);
				// An empty string is the "not set" marker. The fallback reads the first listing
				// row from the local database; for agent activity it reads the first
				// PropertyListingDetail_Agent row instead, which the assignment shows is
				// assignable to PropertyListingDetail.
				if (string.IsNullOrEmpty(jsonProperty))
				{
					var propertyListingDetail = SQLClient<PropertyListingDetail>.Instance.Get();
					if (ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
						propertyListingDetail = SQLClient<PropertyListingDetail_Agent>.Instance.Get();

					return propertyListingDetail;
				}
				return Newtonsoft.Json.JsonConvert.DeserializeObject<PropertyListingDetail>(jsonProperty);
			}
			set
			{
				// Null is stored as an empty string rather than "null", so the getter's database
				// fallback takes over again.
				if (value == null)
					AppSettings.AddOrUpdateValue(HomedetailPropertyListingDetailKey, string.Empty);
				else
					AppSettings.AddOrUpdateValue(HomedetailPropertyListingDetailKey, Newtonsoft.Json.JsonConvert.SerializeObject(value));
			}
		}

		public static ActivityByRoleModel DeeplinkActivityByRoleModel
		{
			get
			{
				var jsonData = AppSettings.GetValueOrDefault(DeeplinkActivityByRoleModelKey, string.Empty);
				// Builds the same default as ActivityByRoleModel, but the value is stored under
				// its own key, so a deep-link context does not overwrite the regular one.
				if (string.IsNullOrEmpty(jsonData))
					return new ActivityByRoleModel() { ActivityByRole = Roles.SELLER, OwnerId = LoggedInUserId, ActivityById = LoggedInUserId, ListingId = Configuration.ListingId, PropertyId = Configuration.PropertyId };
				return Newtonsoft.Json.JsonConvert.DeserializeObject<ActivityByRoleModel>(jsonData);
			}
			set
			{
				AppSettings.AddOrUpdateValue(DeeplinkActivityByRoleModelKey, Newtonsoft.Json.JsonConvert.SerializeObject(value));
			}
		}

		public static bool IsImageUploaded
		{
			get { return AppSettings.GetValueOrDefault(IsImageUploadingProcessKey, IsImageUploadingProcessKeyDefault); }
			set { AppSettings.AddOrUpdateValue(IsImageUploadingProcessKey, value); }
		}


		public static string UserName
		{
			get
			{
				return AppSettings.GetValueOrDefault(UserNameKey, UserNameDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(UserNameKey, value);
			}
		}

		public static string Password
		{
			get
			{
				return AppSettings.GetValueOrDefault(PasswordKey, PasswordDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(PasswordKey, value);
			}
		}

		public static ScheduleView OpenHouseScheduleView
		{
			get
			{
				// Schedule views are stored as ints and cast back. With nothing saved, each of the
				// three views starts in DayView.
				return (ScheduleView)AppSettings.GetValueOrDefault(OpenHouseScheduleKey, OpenHouseScheduleDefault);
			}
			set { AppSettings.AddOrUpdateValue(OpenHouseScheduleKey, (int)value); }
		}
	
		public static ScheduleView AppointmentScheduleView
		{
			get
			{
				return (ScheduleView)AppSettings.GetValueOrDefault(AppointmentScheduleKey, AppointmentScheduleDefault);
			}
			set { AppSettings.AddOrUpdateValue(AppointmentScheduleKey, (int)value); }
		}

		public static ScheduleView CommonScheduleView
		{
			get
			{
				return (ScheduleView)AppSettings.GetValueOrDefault(CommonScheduleKey, CommonScheduleDefault);
			}
			set { AppSettings.AddOrUpdateValue(CommonScheduleKey, (int)value); }
		}

		public static List<GeoLocation> SelectedDrawData
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(SelectedDrawKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<List<GeoLocation>>(jsonProperty);
			}
			set { AppSettings.AddOrUpdateValue(SelectedDrawKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}


		public static Address FindProfAddress
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(FindProAddressKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<Address>(jsonProperty);
			}
			set { AppSettings.AddOrUpdateValue(FindProAddressKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

		public static Address RecentSearchAddress
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(RecentSearchAddressKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<Address>(jsonProperty);
			}
			set { AppSettings.AddOrUpdateValue(RecentSearchAddressKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

		public static List<AzureListing> PropertySearchList
		{
			get
			{
				var jsonProperty = AppSettings.GetValueOrDefault(PropertySearchListKey, string.Empty);
				if (string.IsNullOrEmpty(jsonProperty))
					return null;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<List<AzureListing>>(jsonProperty);
			}
			set { AppSettings.AddOrUpdateValue(PropertySearchListKey, Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
		}

	}

	/// <summary>
	/// SQLlite DataBase Client Class.
	/// </summary>
	public class DataBase
	{
		/// <summary>
		/// One lock object serializes every use of the shared connection, including singleton
		/// creation in DataBase and in each SQLClient&lt;T&gt;. Monitor locks are reentrant, so
		/// DataBase.Instance may first be created while a SQLClient method already holds this lock
		/// on the same thread.
		/// </summary>
		public static object SyncObject = new object();
		public SQLiteConnection Conn;
		/// <summary>
		/// Each type listed here gets a table in CreateDB and is cleared by DeleteAllDbData. A
		/// model used through SQLClient&lt;T&gt; but missing from this list gets its table only
		/// when InsertOrReplaceAll meets a missing-table error.
		/// </summary>
		static Type[] DatabaseTypes = new Type[]
		{
			typeof(ConfigSettings),
			typeof (StaticContent), 
			typeof(FAQ),
			typeof(UserProfileRequest), 
			typeof(UserProfile), 
			typeof (Testimonials),
			typeof (HomeDetailsStaticContent),
			typeof (HomeServiceStaticContent),
			typeof (OfferDetailsRequest),
			typeof (Event_DTO),
			typeof (PropertyListingDetail), 
			typeof (PropertyDetailsRequest),
			typeof (PropertyFilter),
			typeof (PropertyFavorites_DTO),
			typeof (UserChecklist),
			typeof (UserActivityLogResponse),
			typeof (UserActivityLogStaticContent),
			typeof (AzureListing),
			typeof(PropertyListingDetail_Agent),
			typeof(UserConversation),
			typeof (AboutUsLinks),
			typeof (EmailTemplate)
		};

		/// <summary>
		/// volatile lets the unlocked null check in Instance see an instance published by another
		/// thread.
		/// </summary>
		static volatile DataBase _instance;

		public static DataBase Instance
		{
			get
			{
				// Double-checked locking: the outer check skips the lock once the instance exists.
				// The inner check stops two threads that both saw null from each opening a
				// connection.
				if (_instance == null)
				{
					lock (SyncObject)
					{
						if (_instance == null)
						{
							_instance = new DataBase();
						}
					}
				}
				return _instance;
			}
		}

		public DataBase()
		{
			try
			{
				// The file name selects the database file on the device, so a different name opens
				// a separate, empty database. If opening or table creation throws, the error is
				// only logged and the instance still exists, possibly with a null Conn.
				Conn = DependencyService.Get<ISQLClient>().GetConnection("RenneZo_71.db");
				CreateDB();
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}

		/// <summary>
		/// Runs in transaction.
		/// </summary>
		/// <param name="action">The action.</param>
		public void RunInTransaction(System.Action action)
		{
			lock (SyncObject)
			{
				// The lock is held for the whole action, so other threads wait until the
				// transaction ends. SQLClient calls made inside the action run on the same thread
				// and re-enter the lock without blocking.
				Conn.RunInTransaction(action);
			}
		}

		/// <summary>
		/// Delete All DB Data
		/// Use this wisely, since it will wipe out your local data, 
		/// but maintain all tables structure.
		/// </summary>
		public void DeleteAllDbData()
		{
			try
			{
				lock (SyncObject)
				{
					foreach (var type in DatabaseTypes)
					{
						// StaticContent is kept and every other listed table is emptied. The SQL
						// uses the class name as the table name. A failure on one table is logged
						// and the loop moves on to the next.
						if (type.Name.Equals("StaticContent"))
							continue;
						try
						{
							Conn.Execute($"Delete from {type.Name}");
						}
						catch (Exception ex)
						{
							ex.LogException();
						}
					}
				}
			}
			catch (Exception exception)
			{
				exception.LogException();
			}
		}

		/// <summary>
		/// Creates all Tables within SqlLite DataBase.
		/// </summary>
		public void CreateDB()
		{
			try
			{
				lock (SyncObject)
				{
					foreach (var type in DatabaseTypes)
					{
						// SQLite-net's CreateTable only creates a table that does not exist yet,
						// so running this at every start is harmless. An exception ends the loop,
						// so types after the failing one get no table here.
						Conn.CreateTable(type);
					}
				}
			}
			catch (Exception ex)
			{
				ex.LogException();
			}

		}

		/// <summary>
		/// Closes the SQLLite connection.
		/// </summary>
		public void CloseConnection()
		{
			lock (SyncObject)
			{
				// After closing, the next read of DataBase.Instance opens a new connection and
				// runs CreateDB again.
				Conn.Close();
				Conn.Dispose();
				Conn = null;
			}
			_instance = null;
		}

	}


	/// <summary>
	/// SQLite Client Class.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class SQLClient<T> where T : new()
	{
		/// <summary>
		/// There is one instance per type argument, because static fields of a generic class are
		/// separate for each closed type. The instance holds no state, and every call reaches the
		/// connection through DataBase.Instance.
		/// </summary>
		private static volatile SQLClient<T> _instance;

		public static SQLClient<T> Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (DataBase.SyncObject)
					{
						if (_instance == null)
						{
							_instance = new SQLClient<T>();
						}
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Inserts the specified entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		public int Insert(T entity)
		{
			// Insert, InsertOrReplace, Update, DeleteAll and DeleteById catch no exceptions, so
			// SQLite errors reach the caller, unlike the read methods below.
			lock (DataBase.SyncObject)
				return DataBase.Instance.Conn.Insert(entity);
		}

		/// <summary>
		/// Inserts the or replace.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		public int InsertOrReplace(T entity)
		{
			lock (DataBase.SyncObject)
				return DataBase.Instance.Conn.InsertOrReplace(entity);
		}

		/// <summary>
		/// Inserts the or replace all.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public void InsertOrReplaceAll(List<T> entity)
		{
			try
			{
				// The lock is taken per item, so other threads can interleave between rows and the
				// batch is not atomic.
				foreach (var item in entity)
				{
					lock (DataBase.SyncObject)
						DataBase.Instance.Conn.InsertOrReplace(item);
				}
			}
			catch (SQLiteException ex)
			{
				// On a missing table, this creates the table and writes the whole list again; rows
				// written before the failure are replaced by primary key. Any other
				// SQLiteException ends the method, leaving later items unwritten.
				if (IsNoSuchTable(ex))
				{
					lock (DataBase.SyncObject)
					{
						DataBase.Instance.Conn.CreateTable<T>();
						foreach (var item in entity)
							DataBase.Instance.Conn.InsertOrReplace(item);
					}
				}
			}
			catch (Exception ex)
			{
				// Non-SQLite exceptions, such as the one from a null list, are logged together
				// with the operation name.
				ex.LogException("InsertOrReplace", ex.ToString());
			}
		}

		/// <summary>
		/// Determines whether [is no such table] [the specified ex].
		/// </summary>
		/// <param name="ex">The ex.</param>
		/// <returns></returns>
		private bool IsNoSuchTable(SQLiteException ex)
		{
			// Detection relies on SQLite's error text containing "no such table:"; a message in
			// any other wording is not recognised.
			if (ex.Message.Contains("no such table:"))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Updates the specified entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		public int Update(T entity)
		{
			lock (DataBase.SyncObject)
				return DataBase.Instance.Conn.Update(entity);
		}

		/// <summary>
		/// Inserts all.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public void InsertAll(List<T> entity)
		{
			lock (DataBase.SyncObject)
			{
				try
				{
					// Passing true runs the insert in one transaction, so on an error none of the
					// list's rows are kept. The error is logged, not rethrown.
					DataBase.Instance.Conn.InsertAll(entity, true);
				}
				catch (Exception ex)
				{
					ex.LogException();
				}
			}
		}

		/// <summary>
		/// Deletes all.
		/// </summary>
		public void DeleteAll()
		{
			lock (DataBase.SyncObject)
				DataBase.Instance.Conn.DeleteAll<T>();
		}

		/// <summary>
		/// Deletes the row with the given id.
		/// </summary>
		public void DeleteById(string Id)
		{
			lock (DataBase.SyncObject)
				DataBase.Instance.Conn.Delete<T>(Id);
		}
		public List<T> GetAll()
		{
			try
			{
				// Reads the whole table into a list inside the lock. On an error it logs and
				// returns an empty list, so a failure looks like an empty table.
				lock (DataBase.SyncObject)
					return DataBase.Instance.Conn.Table<T>().ToList();
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
			return new List<T>();
		}

		/// <summary>
		/// Counts this instance.
		/// </summary>
		/// <returns></returns>
		public int Count()
		{
			try
			{
				lock (DataBase.SyncObject)
					return DataBase.Instance.Conn.Table<T>().Count();
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
			return 0;
		}

		/// <summary>
		/// Get this one row from table
		/// </summary>
		/// <returns></returns>
		public T Get()
		{
			try
			{
				// Returns the first row in the table's natural order with no ordering clause,
				// which suits tables holding a single row, such as the signed-in user. It gives
				// default(T) when the table is empty or the read fails.
				lock (DataBase.SyncObject)
					return DataBase.Instance.Conn.Table<T>().FirstOrDefault();
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
			return default(T);
		}

		/// <summary>
		/// Get row by row id
		/// </summary>
		/// <param name="Id"></param>
		/// <returns></returns>
		public T GetById(string Id)
		{
			try
			{
				lock (DataBase.SyncObject)
					return DataBase.Instance.Conn.Get<T>(Id);
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
			return default(T);
		}
	}
}
