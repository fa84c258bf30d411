/*
 * Central static store for the app's settings: compile-time constants, values filled in from the
 * downloaded config list, a few mutable session values, and read-only properties that build every
 * backend address from ApiBaseUrl or from the CDN and deep-link bases. Every static setter writes
 * a value shared by the whole process. The address properties concatenate on each read, so the
 * config list must be loaded before any call that needs an absolute address, and changing
 * ApiBaseUrl redirects every endpoint at once.
 */
using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// App configuration. The settable values come from the config list that
    /// GetConfigSettingsUrl serves (see ProdDataService.GetConfigSettings). Each endpoint is
    /// ApiBaseUrl plus the backend's path, read at call time, so it is a relative path until the
    /// config has loaded.
    /// </summary>
    public static class Configuration
    {
        #region Set at start
        /// <summary>
        /// Absolute address of the config list. No default: whoever starts the app sets it.
        /// </summary>
        public static string GetConfigSettingsUrl { get; set; }

        /// <summary>
        /// Picks the entry of the config list whose EnvironmentType matches.
        /// </summary>
        public const string EnvironmentType = "p";
        /// <summary>
        /// A const, so its value is compiled into each caller; changing it needs a rebuild of every
        /// assembly that reads it.
        /// </summary>
        public const string AppVersion = "1.0.0";
        public const string AppCenterIOSKey = "<appcenter-ios-key>";
        public const string AppCenterAndroidKey = "<appcenter-android-key>";

        /// <summary>
        /// Roles whose informational videos are listed, lower case, comma separated, no spaces.
        /// </summary>
        public const string AppRole = "seller,buyer,agent,vendor,mlm";
        public const string POSTINGTYPE_RENNEZO = "RenneZo";
        /// <summary>
        /// Plain lower-case names with no slashes, so any path built from one must add its own
        /// separator.
        /// </summary>
        public const string CONTAINER_PHOTOSVIDEOS = "photosvideos";
        public const string CONTAINER_HOMESERVICE = "homeservice";
        public const string CONTAINER_USERPROFILE = "userprofile";
        public const string CONTAINER_USERVENDORPROFILE = "uservendorprofile";
        public const string CONTAINER_USERAGENTPROFILE = "useragentprofile";
        #endregion

        #region From the config list
        /// <summary>
        /// The endpoint paths below start without a slash, so this base must end with one: a base
        /// ending in '/api/' yields '/api/content/faq', while one ending in '/api' would yield
        /// '/apicontent/faq'.
        /// </summary>
        public static string ApiBaseUrl { get; set; }
        /// <summary>
        /// AzureApiUrl and AzureSubscriptionKey are separate from ApiBaseUrl; no address in this
        /// class is built from them.
        /// </summary>
        public static string AzureApiUrl { get; set; }
        public static string AzureSubscriptionKey { get; set; }
        /// <summary>
        /// Joined to paths that do start with a slash, the reverse of ApiBaseUrl, so this base
        /// should not end with one, or the address gets a double slash.
        /// </summary>
        public static string CdnBaseUrl { get; set; }
        /// <summary>
        /// A single configurable container name, separate from the CONTAINER_ constants above,
        /// which are fixed at build time.
        /// </summary>
        public static string ContainerName { get; set; }
        public static string DeepLinkUrlBase { get; set; }
        public static string FileStorageUrl { get; set; }
        public static string ListHubTrackingUrl { get; set; }
        public static string ListingIndex { get; set; }
        /// <summary>
        /// The chat recipient search builds a new SearchIndexClient from SearchServiceName,
        /// UserProfileIndex and this key on every search, so an update here takes effect with the
        /// next search.
        /// </summary>
        public static string QueryApiKey { get; set; }
        public static string SearchServiceName { get; set; }
        public static string StorageAccount { get; set; }
        public static string StorageKey { get; set; }

        /// <summary>
        /// Registered at start, before the config list is read, so it starts as the placeholder.
        /// </summary>
        public static string SyncfusionLicenseKey { get; set; } = "<syncfusion-license-key>";
        public static string UserProfileIndex { get; set; }
        public static string zipLogixFormSSOUrl { get; set; }
        public static string WebAppUrl { get; set; }
        /// <summary>
        /// Both radii are strings, so any code that needs a number has to parse them and handle the
        /// null that stands before the config loads.
        /// </summary>
        public static string ProfessionalSearchMileRadius { get; set; }
        public static string AgentSearchMileRadius { get; set; }
        #endregion

        #region Session state
        /// <summary>
        /// Static and shared by every page; a value stays until overwritten, so a screen reading
        /// PropertyId may see one left by an earlier screen.
        /// </summary>
        public static string PropertyId { get; set; }
        public static string ListingId { get; set; }
        public static string ExternalPropertyId { get; set; }
        public static string TagAnAgentsListId { get; set; }
        /// <summary>
        /// An int, so it starts at 0 rather than null before anything sets it.
        /// </summary>
        public static int PropertyDialog { get; set; }
        /// <summary>
        /// Null until set. Lifted comparisons with null are false, so TokenExpires &lt;
        /// DateTime.UtcNow reads as not expired while it is null.
        /// </summary>
        public static DateTime? TokenExpires { get; set; }
        #endregion

        #region Documents and links
        /// <summary>
        /// Before the config loads, CdnBaseUrl is null, and string concatenation treats null as
        /// empty, giving just '/agreements.pdf'.
        /// </summary>
        public static string AgreementsContentUrl => CdnBaseUrl + "/agreements.pdf";
        public static string CopyrightContentUrl => CdnBaseUrl + "/copyright.pdf";
        /// <summary>
        /// The query is appended with '?', so DeepLinkUrlBase must carry no query string of its
        /// own, or the link gets a second '?'.
        /// </summary>
        public static string DeepLinkPropertySearch => DeepLinkUrlBase + "?name=PropertySearch";
        public static string DeepLinkPropertyDetail => DeepLinkUrlBase + "?name=PropertyDetail";
        #endregion

        #region Endpoints
        /// <summary>
        /// Each endpoint is recomputed on every read. Storing one in a field before the config
        /// loads would freeze the relative form, so read the property at the point of use.
        /// </summary>
        public static string AllStaticContentUrl => ApiBaseUrl + "content/allstaticcontent";
        public static string HomeDetailStaticContentUrl => ApiBaseUrl + "content/homedetails";
        public static string FAQContentUrl => ApiBaseUrl + "content/faq";
        public static string TestimonialContentUrl => ApiBaseUrl + "content/testimonials";
        public static string HomeServicesContentUrl => ApiBaseUrl + "content/homeservices";
        public static string UserActivityLogMappingUrl => ApiBaseUrl + "content/activitylogmapping";
        public static string GetWebLinksUrl => ApiBaseUrl + "content/weblinks";
        public static string GetEmailTemplatesUrl => ApiBaseUrl + "content/emailtemplate";

        /// <summary>
        /// Login also hangs off ApiBaseUrl, so even signing in needs the config list loaded first.
        /// </summary>
        public static string GetLoginInfoUrl => ApiBaseUrl + "identity/login";
        public static string RegisterUserUrl => ApiBaseUrl + "identity/register";
        public static string ForgotPasswordUrl => ApiBaseUrl + "identity/forgotpassword";
        public static string ResetPasswordUrl => ApiBaseUrl + "identity/resetpassword";
        public static string GetUserIdUrl => ApiBaseUrl + "identity/getuserid";

        /// <summary>
        /// Ends with a slash, unlike most endpoints, so text appended by a caller becomes a further
        /// path segment rather than part of the last one.
        /// </summary>
        public static string GetUserUrl => ApiBaseUrl + "user/getuser/";
        public static string CreateUserUrl => ApiBaseUrl + "user/createuser";
        public static string GetUsersListUrl => ApiBaseUrl + "user/getusers";
        public static string GetMeltaVanGallery => ApiBaseUrl + "user/getmeltavangallery";
        public static string SaveRegistrationDetailUrl => ApiBaseUrl + "user/saveregistrationdetail";
        /// <summary>
        /// {0} is a composite-format slot for the file name, so the string must pass through
        /// string.Format before use; any braces in ApiBaseUrl would then be read as format items
        /// too.
        /// </summary>
        public static string DownloadProfileURL => ApiBaseUrl + "user/downloadprofile?fileName={0}";

        public static string GetPaymentStatusUrl => ApiBaseUrl + "payment/getpaymentstatus";
        /// <summary>
        /// Also ends with a slash, as does GetPaymentDetailsUrl, so a caller's appended text
        /// becomes a new segment.
        /// </summary>
        public static string SavePaymentDetailsUrl => ApiBaseUrl + "payment/savepaymentdetails/";
        public static string GetPaymentDetailsUrl => ApiBaseUrl + "payment/getpaymentdetails/";
        /// <summary>
        /// The ACH and credit-card endpoints live under directsales, not payment, although they sit
        /// with the payment group here.
        /// </summary>
        public static string GetACHdetailsUrl => ApiBaseUrl + "directsales/getachdetails";
        public static string GetCreditCarddetailsUrl => ApiBaseUrl + "directsales/getcreditcarddetails";
        public static string SaveACHdetailsUrl => ApiBaseUrl + "directsales/saveachdetails";
        public static string SaveCCdetailsUrl => ApiBaseUrl + "directsales/saveccdetails";

        public static string SaveESignUrl => ApiBaseUrl + "esign/saveesign";
        public static string GetESignUrl => ApiBaseUrl + "esign/getesign";

        public static string SaveContactUsUrl => ApiBaseUrl + "utility/savecontactus";
        public static string SellerToAgentContactUsUrl => ApiBaseUrl + "utility/sellertoagentcontactus";
        public static string SendEmailUrl => ApiBaseUrl + "utility/sendemail";

        /// <summary>
        /// In this prelisting group, SaveHomeServicesUrl posts to a path with an upper-case I,
        /// which must be kept as written if the server matches paths by case.
        /// </summary>
        public static string SaveHomeInspectionUrl => ApiBaseUrl + "prelisting/savehomeinspection";
        public static string SaveHomeInspectionOwnVendorUrl => ApiBaseUrl + "prelisting/savehomeinspectionownvendor";
        public static string SaveSignageUrl => ApiBaseUrl + "prelisting/savesignage";
        public static string SaveLockboxUrl => ApiBaseUrl + "prelisting/savelockbox";
        public static string SaveHirePhotographerUrl => ApiBaseUrl + "prelisting/savehirephotographer";
        public static string SavePhotosVideosobjectUrl => ApiBaseUrl + "prelisting/savephotosandvideos";
        public static string GetPhotosVideosUrl => ApiBaseUrl + "prelisting/getphotosandvideos";
        public static string SaveEFlyerTemplateUrl => ApiBaseUrl + "prelisting/saveeflyertemplate";
        public static string SaveEFlyerDetailsobjectUrl => ApiBaseUrl + "prelisting/saveeflyer";
        public static string GetEFlyersUrl => ApiBaseUrl + "prelisting/geteflyers";
        public static string SendEmailEFlyersUrl => ApiBaseUrl + "prelisting/sendemaileflyers";
        public static string SaveHomeServicesUrl => ApiBaseUrl + "prelisting/savehomeImprovement";

        public static string SavePropertyUrl => ApiBaseUrl + "property/saveproperty";
        public static string GetPropertyByOwnerIdUrl => ApiBaseUrl + "property/getpropertybyownerid";
        public static string GetPropertyByIdUrl => ApiBaseUrl + "property/getpropertybyid";
        public static string GetUserPropertiesUrl => ApiBaseUrl + "property/getuserproperties";
        public static string GetPropertyByAddressUrl => ApiBaseUrl + "property/getpropertybyaddress";
        public static string SaveSearchPropertyUrl => ApiBaseUrl + "property/savesearchproperty";
        public static string UploadPropertyPicUrl => ApiBaseUrl + "property/uploadpropertypic";
        public static string PropertyUnlistUrl => ApiBaseUrl + "property/propertyunlist";
        public static string GetPropertyDetailsUrl => ApiBaseUrl + "property/getpropertydetails";

        public static string GetPostedPropertyUrl => ApiBaseUrl + "posting/getpostedproperty";

        /// <summary>
        /// Must contain "postpropertytohomxit" in lower case: BaseService treats its HTTP 500 as a
        /// reply.
        /// </summary>
        public static string PostPropertyUrl => ApiBaseUrl + "posting/postpropertytohomxit";
        public static string UnPostPropertyUrl => ApiBaseUrl + "posting/propertyunpost";
        public static string GetMLSPostingStatusUrl => ApiBaseUrl + "posting/getmlspostingstatus";
        public static string SaveOpenHouseInviteesUrl => ApiBaseUrl + "listing/postopenhouseinvites";

        public static string GetHomeValueUrl => ApiBaseUrl + "homevalue/gethomevalue";
        public static string SaveHomeValuePriceUrl => ApiBaseUrl + "homevalue/savehomevalueprice";
        public static string GetHomePropertyHistoryUrl => ApiBaseUrl + "homevalue/getpropertyhistory";
        public static string GetFAVMValuesUrl => ApiBaseUrl + "homevalue/getfavmvalues";

        public static string GetOffersUrl => ApiBaseUrl + "offer/getoffers";
        public static string GetOffersDetailsUrl => ApiBaseUrl + "offer/getofferdetails";
        public static string GetMakeOfferDetailsUrl => ApiBaseUrl + "offer/getmakeofferdetails";
        public static string SaveOfferUrl => ApiBaseUrl + "offer/saveoffer";
        public static string UploadOfferDocsUrl => ApiBaseUrl + "offer/uploadofferdocs";

        public static string SaveAdvancedFilterUrl => ApiBaseUrl + "filter/saveadvancedfilter";
        /// <summary>
        /// GetFilters, like GetFavourites, GetMeltaVanGallery, GetInvitors, GetInvoicesByProperty
        /// and SaveVendorPhotosVideos, has no Url suffix but is an endpoint address built the same
        /// way.
        /// </summary>
        public static string GetFilters => ApiBaseUrl + "filter/getfilters";
        public static string DeletePropFilterUrl => ApiBaseUrl + "filter/deletepropfilter";
        public static string RemovePropFilterUrl => ApiBaseUrl + "filter/removepropfilter";
        public static string SaveFavouriteUrl => ApiBaseUrl + "favorite/savefavorite";
        public static string GetFavourites => ApiBaseUrl + "favorite/getfavourites";

        public static string CreateUserOwnAgentUrl => ApiBaseUrl + "agent/createuserownagent";
        public static string GetAgentsListToEngageUrl => ApiBaseUrl + "agent/getagentslisttoengage";
        /// <summary>
        /// The property name and its path differ; the request goes to
        /// agent/taganagentshvverification.
        /// </summary>
        public static string SaveUserAgentUrl => ApiBaseUrl + "agent/taganagentshvverification";
        public static string GetAgentProspectsUrl => ApiBaseUrl + "prospect/getagentprospects";
        public static string GetAgentClientUrl => ApiBaseUrl + "prospect/getagentclients";
        public static string GetVendorProspectUrl => ApiBaseUrl + "prospect/getvendorprospects";
        public static string GetVendorClientUrl => ApiBaseUrl + "prospect/getvendorclients";

        public static string GetUserCheckListUrl => ApiBaseUrl + "checklist/getuserchecklist";
        public static string SaveUserCheckListUrl => ApiBaseUrl + "checklist/saveuserchecklist";
        public static string GetActivitiesByListingIdUrl => ApiBaseUrl + "activity/getactivitiesbylistingid";
        public static string GetActivitiesByUserIdUrl => ApiBaseUrl + "activity/getactivitiesbyuserid";

        public static string GetGenealogyUsersUrl => ApiBaseUrl + "mlm/getgenealogyusers";
        public static string GetPayoutsCyviraUrl => ApiBaseUrl + "mlm/getpayouts";
        public static string GetUserAggregateCommissionUrl => ApiBaseUrl + "mlm/getuseraggregatecommission";

        /// <summary>
        /// Slot calls are split between the event/ and calendar/ prefixes, so check the prefix when
        /// matching one of them to the backend.
        /// </summary>
        public static string SaveEventUrl => ApiBaseUrl + "event/saveevent";
        public static string GetEventsUrl => ApiBaseUrl + "event/getevents";
        public static string AcceptEventUrl => ApiBaseUrl + "event/acceptevent";
        public static string DeleteEventUrl => ApiBaseUrl + "event/deleteevent";
        public static string BookUserSlotUrl => ApiBaseUrl + "event/bookuserslot";
        public static string GetAvailableSlotsByUserUrl => ApiBaseUrl + "event/getavailableslotsbyuser";
        public static string GetAvailableSlotsUrl => ApiBaseUrl + "calendar/getavailableslots";
        public static string SavePropertyCalendarUrl => ApiBaseUrl + "calendar/savepropertycalendar";
        public static string BookASlotUrl => ApiBaseUrl + "calendar/bookaslot";
        public static string DeleteASlotUrl => ApiBaseUrl + "calendar/deleteaslot";

        public static string GetInviteeDetailsUrl => ApiBaseUrl + "invite/getinviteedetails";
        /// <summary>
        /// The path says invitecoderole while the property name says InviteeCodeRole; the path is
        /// what the server sees.
        /// </summary>
        public static string GetByInviteeCodeRoleUrl => ApiBaseUrl + "invite/getbyinvitecoderole";
        public static string GetInvitors => ApiBaseUrl + "invite/getinvitors";
        public static string SendMeltaVanInviteUrl => ApiBaseUrl + "invite/sendmeltavaninvite";
        public static string InviteOthersUrl => ApiBaseUrl + "invite/inviteothers";

        /// <summary>
        /// Named after the ICommunicationService calls the chat view models make:
        /// GetUserConversations, GetUserMessages, GetMessagesbetweenUsers, SaveUserMessages and
        /// DeleteConversation.
        /// </summary>
        public static string GetUserConversationsUrl => ApiBaseUrl + "communication/getuserconversations";
        public static string GetUserMessagesUrl => ApiBaseUrl + "communication/getusermessages";
        public static string GetMessagesbetweenUsersUrl => ApiBaseUrl + "communication/getmessagesbetweenusers";
        public static string SaveUserMessagesUrl => ApiBaseUrl + "communication/saveusermessages";
        public static string DeleteConversationUrl => ApiBaseUrl + "communication/deleteconversation";

        /// <summary>
        /// The two own-vendor saves differ only in the form suffix of the path:
        /// SaveHomeServicesOwnVendorObjectUrl posts to saveownvendor, and
        /// SaveHomeServicesOwnVendorUrl posts to saveownvendorform.
        /// </summary>
        public static string SaveHomeServicesOwnVendorObjectUrl => ApiBaseUrl + "vendor/saveownvendor";
        public static string SaveHomeServicesOwnVendorUrl => ApiBaseUrl + "vendor/saveownvendorform";
        public static string GetHomeServicesRequestUrl => ApiBaseUrl + "vendor/gethomeservicesrequest";
        public static string GetVendorServiceRequestUrl => ApiBaseUrl + "vendor/getvendorservicerequests";
        public static string DeleteVendorServiceRequestUrl => ApiBaseUrl + "vendor/deletevendorservicerequest";
        public static string GetVendorsServiceUrl => ApiBaseUrl + "vendor/getvendors";
        public static string CreateVendorQuoteUrl => ApiBaseUrl + "vendor/createvendorquote";
        public static string GetVendorQuotesUrl => ApiBaseUrl + "vendor/getvendorquotes";
        public static string GetQuotesByPropertyUrl => ApiBaseUrl + "vendor/getquotesbyproperty";
        public static string GetVendorPhotosVideosUrl => ApiBaseUrl + "vendor/getvendorphotosvideos";
        public static string SaveVendorPhotosVideos => ApiBaseUrl + "vendor/savevendorphotosvideos";
        public static string GetVendorInvoicesUrl => ApiBaseUrl + "vendor/getvendorinvoices";

        /// <summary>
        /// In the invoice group, GetInvoicesByVendorUrl is under invoice/, while
        /// GetVendorInvoicesUrl above is under vendor/.
        /// </summary>
        public static string CreateInvoiceNumberUrl => ApiBaseUrl + "invoice/createinvoicenumber";
        public static string CreateVendorInvoiceUrl => ApiBaseUrl + "invoice/createvendorinvoice";
        public static string GetInvoicesByVendorUrl => ApiBaseUrl + "invoice/getinvoicesbyvendor";
        public static string GetInvoicesBySellerUrl => ApiBaseUrl + "invoice/getinvoicesbyseller";
        public static string GetInvoicesByProperty => ApiBaseUrl + "invoice/getinvoicesbyproperty";
        public static string GetTaxAmountUrl => ApiBaseUrl + "invoice/gettaxamount";
        public static string CommitTaxAmountUrl => ApiBaseUrl + "invoice/committaxamount";
        #endregion
    }
}
