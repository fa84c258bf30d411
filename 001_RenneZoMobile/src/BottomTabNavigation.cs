/*
 * Builds the bottom tab bars of the mobile app from shared static Settings. GetTabData picks the
 * main tab set by Settings.SelectedRole, and for agents also by the dashboard flag and the
 * sub-activity role. GetSubTabData picks a secondary set from the role plus the ParentTab the
 * caller is in, and returns null when the pair has no set. Each BottomTabModel pairs an inactive
 * and an active icon path with a localized title and a Command that, when tapped, either pushes a
 * page on the main page's navigation stack or hands it to Utility.InsertPageBefore, often after a
 * login or property check against Settings. GetPostedProperty refreshes Settings.IsPostLising,
 * which the agent Listing sub-tabs read only when they are built, and GetEFlyerDetails fills an
 * e-flyer view model before opening one of two pages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
namespace RenneZo.Mobile
{
    /// <summary>
    /// Stateless holder of static tab builders; the empty constructor exists only because the class
    /// is not static, and every tab list is a fresh collection built on each call.
    /// </summary>
    public class BottomTabNavigation
    {
        /// <summary>
        /// Expression-bodied, so DependencyService is queried on every access; when nothing is
        /// registered the property yields null, and GetPostedProperty's call on it then throws
        /// inside its try block and is logged.
        /// </summary>
        static IPropertyPosting PropertyPosting => DependencyService.Get<IPropertyPosting>() ?? null;
        /// <summary>
        /// Also resolved on each access, but when no implementation is registered a new
        /// MockPreListingServices is created each time, so GetEFlyerDetails always has a service
        /// object to call.
        /// </summary>
        static IPreListingServices PreListingServices => DependencyService.Get<IPreListingServices>() ?? new MockPreListingServices();
        public BottomTabNavigation()
        {
        }

        /// <summary>
        /// Main tab set for the current role. isAgentDash only matters for AGENT: true chooses the
        /// dashboard sets keyed on the sub-activity role, false gives the agent's own professional
        /// tabs. For example, an AGENT with isAgentDash true and SubAgentActivityByRole SELLER gets
        /// four tabs: prelisting, listing, offers and closing.
        /// </summary>
        public static ObservableCollection<BottomTabModel> GetTabData(bool isAgentDash = false)
        {
            // Stays null when SelectedRole matches none of the branches below, and that null is
            // what the caller gets back.
            ObservableCollection<BottomTabModel> tabData = null;
            if (Settings.SelectedRole == Roles.BUYER)
            {
                // The buyer main bar is the same builder used by the buyer and homeowner Buy
                // sub-tabs, so a change in BuyerTabData shows up in all three places.
                tabData = BuyerTabData();

            }
            else if (Settings.SelectedRole == Roles.SELLER)
            {
                // Five seller tabs with no login checks. Value and offers go through
                // Utility.InsertPageBefore, while details, home services and listing push a new
                // page on top of the current stack.
                tabData = new ObservableCollection<BottomTabModel>
                {


                    new BottomTabModel{Image="Tabs/ic_tab_propertydetail_inactive.png",SelectedImage="Tabs/ic_tab_propertydetail_active.png",Title=LocalizationResources.details,TabCommand = new Command((obj) =>{Application.Current.MainPage.Navigation.PushAsync(new MyPropertyPage(false, ParentTab.None), true);})},
                    new BottomTabModel{Image="Tabs/ic_tab_propertyvalue_inactive.png",SelectedImage="Tabs/ic_tab_propertyvalue_active.png",Title=LocalizationResources.value,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new HomeValuePage(ParentTab.None), true);})},
                    new BottomTabModel{Image="Tabs/ic_tab_homeservices_inactive.png",SelectedImage="Tabs/ic_tab_homeservices_active.png",Title=LocalizationResources.homeServices,TabCommand = new Command((obj) =>{Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.None,ServiceType.Services,"findpro"), true);})},
                    new BottomTabModel{Image="Tabs/ic_tab_listing_inactive.png",SelectedImage="Tabs/ic_tab_listing_active.png",Title=LocalizationResources.listing,TabCommand = new Command((obj) =>{Application.Current.MainPage.Navigation.PushAsync(new EngageAgentListingPage(EngageAgentType.SELLER), true);})},
                    new BottomTabModel{Image="Tabs/ic_tab_offers_inactive.png",SelectedImage="Tabs/ic_tab_offers_active.png",Title=LocalizationResources.manageoffers,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new OfferPage(ParentTab.None), true);})}

                };
            }
            else if (Settings.SelectedRole == Roles.VENDOR)
            {
                // Five vendor tabs. The marketing tab only shows a coming-soon alert with an OK
                // button and navigates nowhere; the client and invoice tabs use InsertPageBefore,
                // and the rest push.
                tabData = new ObservableCollection<BottomTabModel>
                {
                    new BottomTabModel{Image="Tabs/ic_tab_engageagent_inactive.png",SelectedImage="Tabs/ic_tab_engageagent_active.png",Title=LocalizationResources.myprofession,TabCommand = new Command((obj) =>{Application.Current.MainPage.Navigation.PushAsync(new VendorProfilePage(), true);})},
                    new BottomTabModel{Image="Tabs/ic_tab_homeinspection_inactive.png",SelectedImage="Tabs/ic_tab_homeinspection_active.png",Title=LocalizationResources.marketing,TabCommand = new Command((obj) =>{ Application.Current.MainPage.DisplayAlert(LocalizationResources.commingSoon, "", LocalizationResources.ok);})},
                    new BottomTabModel{Image="Tabs/ic_tab_prospects_inactive.png",SelectedImage="Tabs/ic_tab_prospects_active.png",Title=LocalizationResources.prospects,TabCommand = new Command((obj) =>{Application.Current.MainPage.Navigation.PushAsync(new VendorProspectsPage(ParentTab.Prospects), true);})},
                    new BottomTabModel{Image="Tabs/ic_tab_client_inactive.png",SelectedImage="Tabs/ic_tab_client_active.png",Title=LocalizationResources.customers,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new VendorClientsPage(), true);})},
                    new BottomTabModel{Image="Tabs/ic_tab_invoices_inactive.png",SelectedImage="Tabs/ic_tab_invoices_active.png",Title=LocalizationResources.invoices,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new VendorInvoicesPage(), true);})},
                };
            }
            else if (Settings.SelectedRole == Roles.AGENT)
            {          
                // The dashboard variant follows the role the agent is acting for, as recorded in
                // Settings.ActivityByRoleModel, rather than the agent's own role.
                if (isAgentDash)
                {
                    // Because of the null-conditional access, a null ActivityByRoleModel makes
                    // this comparison false, and the buyer-style dashboard set below is used.
                    if (Settings.ActivityByRoleModel?.SubAgentActivityByRole == Roles.SELLER)
                    {
                        // Seller-side dashboard. The prelisting tab starts GetEFlyerDetails with
                        // isAgentDash true, so the e-flyer page is pushed rather than inserted,
                        // and it is started without awaiting, so the page opens only after the
                        // service lookup finishes. Only the offers tab checks login.
                        tabData = new ObservableCollection<BottomTabModel>
                    {
                                new BottomTabModel{Image="Tabs/ic_tab_engageagent_inactive.png",SelectedImage="Tabs/ic_tab_engageagent_active.png",Title=LocalizationResources.prelisting,TabCommand = new Command((obj) =>{ GetEFlyerDetails(isAgentDash);})},
                                new BottomTabModel{Image="Tabs/ic_tab_listing_inactive.png",SelectedImage="Tabs/ic_tab_listing_active.png",Title=LocalizationResources.listing,TabCommand = new Command(async (obj) =>{await Application.Current.MainPage.Navigation.PushAsync(new PostListingSocialPage(ParentTab.Listing), true);})},
                                new BottomTabModel{Image="Tabs/ic_tab_offers_inactive.png",SelectedImage="Tabs/ic_tab_offers_active.png",Title=LocalizationResources.manageoffers,TabCommand = new Command((obj) =>{if (Settings.IsLoggedIn){Utility.InsertPageBefore(new OfferPage(ParentTab.Sell), true);}else{Utility.NonRenneZoUserMsg();}})},
                                new BottomTabModel{Image="Tabs/ic_tab_closing_inactive.png",SelectedImage="Tabs/ic_tab_closing_active.png",Title=LocalizationResources.closing,TabCommand = new Command((obj) =>{ Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"findpro"), true);})},

                    };
                    }
                    else
                    {
                        // Buyer-side dashboard. Favourites and offers need a login. Closing and
                        // moving both open the same professional HomeServiceRequestPage with the
                        // "findpro" tag.
                        tabData = new ObservableCollection<BottomTabModel>
                        {
                                new BottomTabModel{Image="Tabs/ic_tab_search_inactive.png",SelectedImage="Tabs/ic_tab_search_active.png",Title=LocalizationResources.search,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new ForSaleMapPage(null, parentTab: ParentTab.None), true);})},
                                new BottomTabModel{Image="Tabs/ic_tab_favorites_inactive.png",SelectedImage="Tabs/ic_tab_favorites_active.png",Title=LocalizationResources.favourite,TabCommand = new Command((obj) =>{if (Settings.IsLoggedIn){Utility.InsertPageBefore(new FavouritePage(ParentTab.None), true);}else{Utility.NonRenneZoUserMsg();}})},
                                new BottomTabModel{Image="Tabs/ic_tab_manageoffers_inactive.png",SelectedImage="Tabs/ic_tab_manageoffers_active.png",Title=LocalizationResources.manageoffers,TabCommand = new Command((obj) =>{if (Settings.IsLoggedIn){Utility.InsertPageBefore(new BuyerOfferPage(ParentTab.None), true);}else{Utility.NonRenneZoUserMsg();}})},
                                new BottomTabModel{Image="Tabs/ic_tab_closing_inactive.png",SelectedImage="Tabs/ic_tab_closing_active.png",Title=LocalizationResources.closing,TabCommand = new Command((obj) =>{ Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"findpro"), true);})},
                                new BottomTabModel{Image="Tabs/ic_tab_moving_inactive.png",SelectedImage="Tabs/ic_tab_moving_active.png",Title=LocalizationResources.moving,TabCommand = new Command((obj) =>{ Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"findpro"), true);})},
                        };
                    }
                }
                else
                {
                    // The agent's own bar: profile, an agent-flavoured map search (the "Agent"
                    // argument), favourites, prospects, clients and offers. All but the first two
                    // show the not-logged-in message instead of navigating when
                    // Settings.IsLoggedIn is false.
                    tabData = new ObservableCollection<BottomTabModel>
                {

                    new BottomTabModel{Image="Tabs/ic_tab_engageagent_inactive.png",SelectedImage="Tabs/ic_tab_engageagent_active.png",Title=LocalizationResources.myprofession,TabCommand = new Command((obj) =>{Application.Current.MainPage.Navigation.PushAsync(new AgentProfilePage(ParentTab.None), true);})},
                    new BottomTabModel{Image="Tabs/ic_tab_search_inactive.png",SelectedImage="Tabs/ic_tab_search_active.png",Title=LocalizationResources.search,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new ForSaleMapPage(null, "Agent", ParentTab.None), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_favorites_inactive.png",SelectedImage="Tabs/ic_tab_favorites_active.png",Title=LocalizationResources.favourite,TabCommand = new Command((obj) =>{if (Settings.IsLoggedIn){Utility.InsertPageBefore(new FavouritePage(ParentTab.None), true);}else{Utility.NonRenneZoUserMsg();}})},
                        new BottomTabModel{Image="Tabs/ic_tab_prospects_inactive.png",SelectedImage="Tabs/ic_tab_prospects_active.png",Title=LocalizationResources.prospects,TabCommand = new Command((obj) =>{if (Settings.IsLoggedIn){Utility.InsertPageBefore(new AgentProspectsPage(), true);}else{Utility.NonRenneZoUserMsg();}})},
                        new BottomTabModel{Image="Tabs/ic_tab_client_inactive.png",SelectedImage="Tabs/ic_tab_client_active.png",Title=LocalizationResources.customers,TabCommand = new Command((obj) =>{if (Settings.IsLoggedIn){Utility.InsertPageBefore(new AgentClientsPage(), true);}else{Utility.NonRenneZoUserMsg();}})},
                        new BottomTabModel{Image="Tabs/ic_tab_offers_inactive.png",SelectedImage="Tabs/ic_tab_offers_active.png",Title=LocalizationResources.manageoffers,TabCommand = new Command((obj) =>{if (Settings.IsLoggedIn){Utility.InsertPageBefore(new AgentOfferPage(), true);}else{Utility.NonRenneZoUserMsg();}})},

                    };
                }

            }
            else if (Settings.SelectedRole == Roles.HOMEOWNER)
            {
                // Homeowner main tabs. Their commands switch the session to the seller role before
                // navigating, so later tab builds see SELLER.
                tabData = HomeOwnerTabData();
            }
            // The result may be null, so callers must handle a role with no tab set.
            return tabData;
        }

        /// <summary>
        /// Secondary tab set, selected first by Settings.SelectedRole and then by parentTabTitle.
        /// Any pair not listed returns null; for example, a BUYER with ParentTab.Listing gets null,
        /// while a SELLER with ParentTab.Listing gets open house and property calendar.
        /// </summary>
        public static ObservableCollection<BottomTabModel> GetSubTabData(ParentTab parentTabTitle)
        {
            // Null unless one of the role and parent-tab branches below assigns it.
            ObservableCollection<BottomTabModel> subTabData = null;

            if (Settings.SelectedRole == Roles.BUYER)
            {
                // The Buy sub-tab repeats the buyer main bar exactly.
                if (parentTabTitle == ParentTab.Buy)
                {
                    subTabData = BuyerTabData();
                }
                else if (parentTabTitle == ParentTab.Hire)
                {
                    // The Hire tabs insert the buyer engage-agent page or push the professional
                    // service request page.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {

                        new BottomTabModel{Image="Tabs/ic_tab_engageagent_inactive.png",SelectedImage="Tabs/ic_tab_engageagent_active.png",Title=LocalizationResources.agent,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new EngageAgentPage(EngageAgentType.BUYER, true, ParentTab.Hire), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_servicesprofessional_inactive.png",SelectedImage="Tabs/ic_tab_servicesprofessional_active.png",Title=LocalizationResources.professionals,TabCommand = new Command((obj) =>{ Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"findpro"), true);})},

                    };
                }

                else if (parentTabTitle == ParentTab.Professionals)
                {
                    // The three professional categories differ only in the ServiceType passed:
                    // Services, RealEstate and Finance, all tagged "findpro".
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_servicesprofessional_inactive.png",SelectedImage="Tabs/ic_tab_servicesprofessional_active.png",Title=LocalizationResources.services,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"findpro"), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_realestate_inactive.png",SelectedImage="Tabs/ic_tab_realestate_active.png",Title=LocalizationResources.realEstate,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals , ServiceType.RealEstate, "findpro"), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_professionals_inactive.png",SelectedImage="Tabs/ic_tab_professionals_active.png",Title=LocalizationResources.financial,TabCommand = new Command((obj) =>{  Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals, ServiceType.Finance, "findpro"), true);})},

                    };
                }
            }
            else if (Settings.SelectedRole == Roles.SELLER)
            {
                // Same three categories as the buyer set, but tagged "sell" instead of "findpro",
                // and the first title is the house label.
                if (parentTabTitle == ParentTab.Professionals)
                {
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_servicesprofessional_inactive.png",SelectedImage="Tabs/ic_tab_servicesprofessional_active.png",Title=LocalizationResources.house,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"sell"), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_realestate_inactive.png",SelectedImage="Tabs/ic_tab_realestate_active.png",Title=LocalizationResources.realEstate,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals , ServiceType.RealEstate, "sell"), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_professionals_inactive.png",SelectedImage="Tabs/ic_tab_professionals_active.png",Title=LocalizationResources.financial,TabCommand = new Command((obj) =>{  Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals, ServiceType.Finance, "sell"), true);})},


                    };
                }
                else if (parentTabTitle == ParentTab.FindProSearch)
                {
                    // Identical to the seller Professionals set apart from the "findpro" tag, so
                    // the two differ only in the tag string handed to HomeServiceRequestPage.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_servicesprofessional_inactive.png",SelectedImage="Tabs/ic_tab_servicesprofessional_active.png",Title=LocalizationResources.house,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"findpro"), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_realestate_inactive.png",SelectedImage="Tabs/ic_tab_realestate_active.png",Title=LocalizationResources.realEstate,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals , ServiceType.RealEstate, "findpro"), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_professionals_inactive.png",SelectedImage="Tabs/ic_tab_professionals_active.png",Title=LocalizationResources.financial,TabCommand = new Command((obj) =>{  Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals, ServiceType.Finance, "findpro"), true);})},


                    };
                }
                else if (parentTabTitle == ParentTab.PropertyDetail)
                {
                    // Property detail and calendar tabs; the calendar page receives null for its
                    // first argument and no parent tab.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_propertydetail_inactive.png",SelectedImage="Tabs/ic_tab_propertydetail_active.png",Title=LocalizationResources.detail,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new HomeDetailPage(ParentTab.None), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_propertycalendar_inactive.png",SelectedImage="Tabs/ic_tab_propertycalendar_active.png",Title=LocalizationResources.propertyCalendar,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new PropertyCalendarPage(null, ParentTab.None), true);})}
                    };
                }
                else if (parentTabTitle == ParentTab.HomeService)
                {
                    // Home-service tabs for sellers: professionals, inspection, moving and
                    // invoices. The moving command body is empty.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_servicesprofessional_inactive.png",SelectedImage="Tabs/ic_tab_servicesprofessional_active.png",Title=LocalizationResources.professionals,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.None,ServiceType.Services,"findpro"), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_homeinspection_inactive.png",SelectedImage="Tabs/ic_tab_homeinspection_active.png",Title=LocalizationResources.homeInspection,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new HomeInspectionPage(ParentTab.None), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_moving_inactive.png",SelectedImage="Tabs/ic_tab_moving_active.png",Title=LocalizationResources.moving,TabCommand = new Command((obj) =>{ })},
                        new BottomTabModel{Image="Tabs/ic_tab_invoices_inactive.png",SelectedImage="Tabs/ic_tab_invoices_active.png",Title=LocalizationResources.viewInvoices,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new InvoicesPage(), true);})},

                    };
                }

                else if (parentTabTitle == ParentTab.Sell)
                {
                    // The prelisting tab pushes MyPropertyPage without a login check. The listing
                    // tab checks login first, then picks the property: Settings.PropertyDetail,
                    // overridden by PropertyDetailSearch when non-null, overridden by
                    // PropertyDetail_Agent when the activity role is AGENT. A null PropertyId
                    // shows the property message. Otherwise it awaits Utility.IsSellerPaymentDone:
                    // if unpaid, the payment web page opens with ActivityByRoleModel's ids; if
                    // paid, PostListingSocialPage is inserted. ActivityByRoleModel is dereferenced
                    // without a null check, so it must be set before this tab is tapped.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {

                      new BottomTabModel{Image="Tabs/ic_tab_engageagent_inactive.png",SelectedImage="Tabs/ic_tab_engageagent_active.png",Title=LocalizationResources.prelisting,TabCommand = new Command((obj) =>{Application.Current.MainPage.Navigation.PushAsync(new MyPropertyPage(false, ParentTab.PreListing), true);})},
                       new BottomTabModel{  Image="Tabs/ic_tab_listing_inactive.png",SelectedImage="Tabs/ic_tab_listing_active.png",Title=LocalizationResources.listing,TabCommand = new Command(async (obj) =>{if (!Settings.IsLoggedIn){Utility.NonRenneZoUserMsg();return;}var propetyDetail = Settings.PropertyDetail;if (Settings.PropertyDetailSearch != null){propetyDetail = Settings.PropertyDetailSearch;}if (Settings.ActivityByRoleModel.ActivityByRole == Roles.AGENT){propetyDetail = Settings.PropertyDetail_Agent;}var propertyId = propetyDetail?.PropertyId;var listingId = propetyDetail?.ListingId;if (propertyId == null){Utility.NullblePropertyMsg();return;}if (!await Utility.IsSellerPaymentDone()){Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById,Settings.ActivityByRoleModel.PropertyId,Settings.ActivityByRoleModel.ListingId,Settings.ActivityByRoleModel.ActivityByRole);}else{Utility.InsertPageBefore(new PostListingSocialPage(ParentTab.Listing), true);}})}

                    };
                }

                else if (parentTabTitle == ParentTab.PreListing)
                {
                    // Single My Home tab, which pushes HomeDetailPage with MyHome as its parent.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_myproperty_inactive.png",SelectedImage="Tabs/ic_tab_myproperty_active.png",Title=LocalizationResources.myhome,TabCommand = new Command((obj) => { Application.Current.MainPage.Navigation.PushAsync(new HomeDetailPage(ParentTab.MyHome), true);})}

                    };
                }

                else if (parentTabTitle == ParentTab.Listing)
                {
                    // Open house uses the same property chain and payment gate as the Sell listing
                    // tab, with no login check. For example, PropertyDetail P1,
                    // PropertyDetailSearch P2 and a SELLER activity resolves to P2. The calendar
                    // tab uses the same chain but null-safe on ActivityByRoleModel and with no
                    // payment check.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {

                        new BottomTabModel {Image="Tabs/ic_tab_openhouse_inactive.png",SelectedImage="Tabs/ic_tab_openhouse_active.png",Title=LocalizationResources.openHouse,TabCommand = new Command(async (obj) =>{var propetyDetail = Settings.PropertyDetail;if (Settings.PropertyDetailSearch != null){propetyDetail = Settings.PropertyDetailSearch;}if (Settings.ActivityByRoleModel.ActivityByRole == Roles.AGENT){propetyDetail = Settings.PropertyDetail_Agent;}var propertyId = propetyDetail?.PropertyId;var listingId = propetyDetail?.ListingId;if (propertyId == null){Utility.NullblePropertyMsg();return;}if (!await Utility.IsSellerPaymentDone()){Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById,Settings.ActivityByRoleModel.PropertyId,Settings.ActivityByRoleModel.ListingId,Settings.ActivityByRoleModel.ActivityByRole);}else{Utility.InsertPageBefore(new OpenHouseEventPage( ParentTab.Listing), true);}})},
                        new BottomTabModel{Image="Tabs/ic_tab_propertycalendar_inactive.png",SelectedImage="Tabs/ic_tab_propertycalendar_active.png",Title=LocalizationResources.propertyCalendar,TabCommand = new Command((obj) => {var propetyDetail = Settings.PropertyDetail;if (Settings.PropertyDetailSearch != null){propetyDetail = Settings.PropertyDetailSearch;}if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT){propetyDetail = Settings.PropertyDetail_Agent;}var propertyId = propetyDetail?.PropertyId;var listingId = propetyDetail?.ListingId;if (propertyId == null){Utility.NullblePropertyMsg();return;}Utility.InsertPageBefore(new PropertyCalendarPage(null, ParentTab.Listing), true); })}

                    };
                }
                else if (parentTabTitle == ParentTab.MyHome)
                {
                    // My Home sub-tabs for detail, value and photos/video, each inserted with
                    // MyHome as parent.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_propertydetail_inactive.png",SelectedImage="Tabs/ic_tab_propertydetail_active.png",Title=LocalizationResources.detail,TabCommand = new Command((obj) => {Utility.InsertPageBefore(new HomeDetailPage(ParentTab.MyHome), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_propertyvalue_inactive.png",SelectedImage="Tabs/ic_tab_propertyvalue_active.png",Title=LocalizationResources.value,TabCommand = new Command((obj) => {Utility.InsertPageBefore(new HomeValuePage(ParentTab.MyHome), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_photosvideo_inactive.png",SelectedImage="Tabs/ic_tab_photosvideo_active.png",Title=LocalizationResources.photoVideo,TabCommand = new Command((obj) => {Utility.InsertPageBefore(new PhotosVideoPage(ParentTab.MyHome), true);})}

                    };
                }
                else if (parentTabTitle == ParentTab.HomeOwner)
                {
                    // Homeowner tabs reached from inside the seller role; tapping them rewrites
                    // the seller activity model again.
                    subTabData = HomeOwnerTabData();
                }
                else if (parentTabTitle == ParentTab.Documents)
                {
                    // Both document tabs open QuotesPage and differ only in the title passed. Each
                    // reads its Command parameter as a comma-separated
                    // "requestId,serviceType,value" string.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_propertyvalue_inactive.png",SelectedImage="Tabs/ic_tab_propertyvalue_active.png",Title=LocalizationResources.quotes,TabCommand = new Command((obj) =>
                        {
                            // All three default to empty strings, which QuotesPage receives when
                            // the parameter text is empty.
                            string value = string.Empty;
                            string serviceType = string.Empty;
                            string requestId = string.Empty;
                            // The Command parameter must not be null, because ToString is called
                            // on it directly.
                            var strValue = obj.ToString();
                            if (!string.IsNullOrEmpty(strValue))
                            {
                                // Split keeps every piece, including empty ones between adjacent
                                // commas.
                                var values = strValue.Split(',').ToList();
                                if (values != null)
                                {
                                    // The text must have at least three comma parts, and any parts
                                    // after the third are ignored. For example, "r1,s1,v1" gives
                                    // requestId "r1", serviceType "s1" and value "v1".
                                    requestId = values[0];
                                    serviceType = values[1];
                                    value = values[2];
                                }
                            }
                            // The localized quotes title doubles as the page heading and as the
                            // label that tells this use of QuotesPage apart from the invoices tab
                            // below.
                            Utility.InsertPageBefore(new QuotesPage(LocalizationResources.quotes,requestId,serviceType,value), true);
                        })},
                        new BottomTabModel{Image="Tabs/ic_tab_propertyvalue_inactive.png",SelectedImage="Tabs/ic_tab_propertyvalue_active.png",Title=LocalizationResources.invoices,TabCommand = new Command((obj) =>
                        {
                             // Same parsing as the quotes tab; only the title passed to QuotesPage
                             // differs.
                             string value = string.Empty;
                            string serviceType = string.Empty;
                            string requestId = string.Empty;
                            var strValue = obj.ToString();
                            if(!string.IsNullOrEmpty(strValue))
                            {
                                var values = strValue.Split(',').ToList();
                                if (values != null)
                                {
                                    // Needs the same three-part layout as the quotes tab;
                                    // "r2,s2,v2" maps to requestId, serviceType and value in that
                                    // order.
                                    requestId = values[0];
                                    serviceType = values[1];
                                    value = values[2];
                                }
                            }
                            // Reuses QuotesPage with the invoices title rather than a separate
                            // invoices page.
                            Utility.InsertPageBefore(new QuotesPage(LocalizationResources.invoices,requestId,serviceType,value), true);
                        })}

                    };
                }
                else if (parentTabTitle == ParentTab.FindPro)
                {
                    // Single job tab that inserts SellerRequestPage tagged "findpro" only for
                    // logged-in users.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_documents_inactive.png",SelectedImage="Tabs/ic_tab_documents_active.png",Title=LocalizationResources.job,TabCommand = new Command((obj) =>{if (Settings.IsLoggedIn){Utility.InsertPageBefore(new SellerRequestPage("findpro"), true); }else{Utility.NonRenneZoUserMsg();}})}

                    };
                }
            }
            else if (Settings.SelectedRole == Roles.VENDOR)
            {
                // Vendor profession sub-tabs. The e-flyer entry opens a coming-soon page with an
                // empty third argument.
                if (parentTabTitle == ParentTab.MyProfession)
                {
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_propertydetail_inactive.png",SelectedImage="Tabs/ic_tab_propertydetail_active.png",Title=LocalizationResources.myprofile,TabCommand = new Command((obj) => { Utility.InsertPageBefore(new VendorProfilePage(), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_propertycalendar_inactive.png",SelectedImage="Tabs/ic_tab_propertycalendar_active.png",Title=LocalizationResources.mybusiness,TabCommand = new Command((obj) => {Utility.InsertPageBefore(new VendorBusinessPage(), true); })},
                        new BottomTabModel{Image="Tabs/ic_tab_photosvideo_inactive.png",SelectedImage="Tabs/ic_tab_photosvideo_active.png",Title=LocalizationResources.photoVideo,TabCommand = new Command((obj) => {Utility.InsertPageBefore(new PhotosVideoSelectionPage(ParentTab.MyProfession), true); })},
                        new BottomTabModel{Image="Tabs/ic_tab_eflyer_inactive.png",SelectedImage="Tabs/ic_tab_eflyer_active.png",Title=LocalizationResources.Eflyer,TabCommand = new Command((obj) => { Utility.InsertPageBefore(new ComingSoonPage(LocalizationResources.Eflyer,ParentTab.MyProfession,""), true);})}

                    };
                }
                else if (parentTabTitle == ParentTab.Marketing)
                {
                    // All three marketing tabs open ComingSoonPage with their own title and the
                    // Marketing parent.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_propertydetail_inactive.png",SelectedImage="Tabs/ic_tab_propertydetail_active.png",Title=LocalizationResources.emailtocontacts,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new ComingSoonPage(LocalizationResources.emailtocontacts,ParentTab.Marketing,""), true); })},
                        new BottomTabModel{Image="Tabs/ic_tab_eflyer_inactive.png",SelectedImage="Tabs/ic_tab_eflyer_active.png",Title=LocalizationResources.Eflyer,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new ComingSoonPage(LocalizationResources.Eflyer,ParentTab.Marketing,""), true); })},
                        new BottomTabModel{Image="Tabs/ic_tab_photosvideo_inactive.png",SelectedImage="Tabs/ic_tab_photosvideo_active.png",Title=LocalizationResources.socialmediapost,TabCommand = new Command((obj) => { Utility.InsertPageBefore(new ComingSoonPage(LocalizationResources.socialmediapost,ParentTab.Marketing,""), true);}) }

                    };
                }
                else if (parentTabTitle == ParentTab.Prospects)
                {
                    // Prospects, requests and quotes, each inserted in place; the quotes tab
                    // reuses the photos/video icon.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_prospects_inactive.png",SelectedImage="Tabs/ic_tab_prospects_active.png",Title=LocalizationResources.prospects,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new VendorProspectsPage(ParentTab.Prospects), true); })},
                        new BottomTabModel{Image="Tabs/ic_tab_requests_inactive.png",SelectedImage="Tabs/ic_tab_requests_active.png",Title=LocalizationResources.requests,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new VendorRequestsPage(ParentTab.Prospects), true); })},

                        new BottomTabModel{Image="Tabs/ic_tab_photosvideo_inactive.png",SelectedImage="Tabs/ic_tab_photosvideo_active.png",Title=LocalizationResources.quotes,TabCommand = new Command((obj) => { Utility.InsertPageBefore(new VendorQuotesPage(), true);}) }

                    };
                }
            }
            else if (Settings.SelectedRole == Roles.AGENT)
            {
                // Agent profession sub-tabs for profile and business, both parented to
                // MyProfession.
                if (parentTabTitle == ParentTab.MyProfession)
                {
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_propertydetail_inactive.png",SelectedImage="Tabs/ic_tab_propertydetail_active.png",Title=LocalizationResources.myprofile,TabCommand = new Command((obj) => { Utility.InsertPageBefore(new AgentProfilePage(ParentTab.MyProfession), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_propertycalendar_inactive.png",SelectedImage="Tabs/ic_tab_propertycalendar_active.png",Title=LocalizationResources.mybusiness,TabCommand = new Command((obj) => {Utility.InsertPageBefore(new AgentBusinessPage(ParentTab.MyProfession), true); })}

                    };
                }

                // This starts a new if chain rather than continuing the one above. A MyProfession
                // call still passes through these checks, but none of them match, so its result is
                // kept.
                if (parentTabTitle == ParentTab.PreListing)
                {
                    // The e-flyer tab calls GetEFlyerDetails with false, so the resulting page is
                    // inserted rather than pushed. Professionals is pushed, while signage and lock
                    // box are inserted with PreListing as parent.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_eflyer_inactive.png",SelectedImage="Tabs/ic_tab_eflyer_active.png",Title=LocalizationResources.Eflyer,TabCommand = new Command((obj) => { GetEFlyerDetails(false);})},
                        new BottomTabModel{Image="Tabs/ic_tab_servicesprofessional_inactive.png",SelectedImage="Tabs/ic_tab_servicesprofessional_active.png",Title=LocalizationResources.professionals,TabCommand = new Command((obj) =>{ Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"findpro") , true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_signage_inactive.png",SelectedImage="Tabs/ic_tab_signage_active.png",Title=LocalizationResources.signage,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new SignagePage(ParentTab.PreListing), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_lockbox_inactive.png",SelectedImage="Tabs/ic_tab_lockbox_active.png",Title=LocalizationResources.lockBox,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new LockBoxPage(ParentTab.PreListing), true);})}

                };
                }
                else if (parentTabTitle == ParentTab.Listing)
                {
                    // The post-home title is fixed when the list is built: if
                    // Settings.IsPostLising is true, "Un" is prefixed to the localized post-home
                    // text. GetPostedProperty has to finish before this call for the title to
                    // reflect the current posting, because a later flag change does not retitle an
                    // existing list.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {

                        new BottomTabModel{Image="Tabs/ic_tab_posthome_inactive.png",SelectedImage="Tabs/ic_tab_posthome_active.png", Title=Settings.IsPostLising ? "Un"+LocalizationResources.postHome :LocalizationResources.postHome,TabCommand = new Command((obj) =>{Utility.InsertPageBefore(new PostListingSocialPage(ParentTab.Listing), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_openhouse_inactive.png",SelectedImage="Tabs/ic_tab_openhouse_active.png",Title=LocalizationResources.openHouse,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new OpenHouseEventPage( ParentTab.Listing), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_propertycalendar_inactive.png",SelectedImage="Tabs/ic_tab_propertycalendar_active.png",Title=LocalizationResources.propertyCalendar,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new PropertyCalendarPage(null, ParentTab.Listing), true);})}

                    };
                }
                else if (parentTabTitle == ParentTab.Professionals)
                {
                    // The agent's Professionals set has the same three categories and "findpro"
                    // tags as the buyer and homeowner sets.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_servicesprofessional_inactive.png",SelectedImage="Tabs/ic_tab_servicesprofessional_active.png",Title=LocalizationResources.services,TabCommand = new Command((obj) => { Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"findpro"), true); })},
                        new BottomTabModel{Image="Tabs/ic_tab_realestate_inactive.png",SelectedImage="Tabs/ic_tab_realestate_active.png",Title=LocalizationResources.realEstate,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals , ServiceType.RealEstate, "findpro"), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_professionals_inactive.png",SelectedImage="Tabs/ic_tab_professionals_active.png",Title=LocalizationResources.financial,TabCommand = new Command((obj) =>{  Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals, ServiceType.Finance, "findpro"), true);})}
                    };
                }
            }
            else if (Settings.SelectedRole == Roles.HOMEOWNER)
            {
                // Homeowner professionals: the three service categories plus home inspection
                // parented to Professionals, and a moving tab whose command body is empty.
                if (parentTabTitle == ParentTab.Professionals)
                {
                    subTabData = new ObservableCollection<BottomTabModel>
                    {
                        new BottomTabModel{Image="Tabs/ic_tab_servicesprofessional_inactive.png",SelectedImage="Tabs/ic_tab_servicesprofessional_active.png",Title=LocalizationResources.services,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"findpro"), true); })},
                        new BottomTabModel{Image="Tabs/ic_tab_realestate_inactive.png",SelectedImage="Tabs/ic_tab_realestate_active.png",Title=LocalizationResources.realEstate,TabCommand = new Command((obj) =>{ Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals , ServiceType.RealEstate, "findpro"), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_professionals_inactive.png",SelectedImage="Tabs/ic_tab_professionals_active.png",Title=LocalizationResources.financial,TabCommand = new Command((obj) =>{  Utility.InsertPageBefore(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals, ServiceType.Finance, "findpro"), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_homeinspection_inactive.png",SelectedImage="Tabs/ic_tab_homeinspection_active.png",Title=LocalizationResources.homeInspection,TabCommand = new Command((obj) => {Utility.InsertPageBefore(new HomeInspectionPage(ParentTab.Professionals), true);})},
                        new BottomTabModel{Image="Tabs/ic_tab_moving_inactive.png",SelectedImage="Tabs/ic_tab_moving_active.png",Title=LocalizationResources.moving,TabCommand = new Command((obj) => { })}

                    };
                }
                else if (parentTabTitle == ParentTab.Buy)
                {
                    // The homeowner Buy sub-tab shows the buyer tab set unchanged.
                    subTabData = BuyerTabData();
                }
                else if (parentTabTitle == ParentTab.Sell)
                {
                    // Homeowner sell tabs. My Home pushes HomeValuePage without a login check;
                    // professionals, prelisting, listing and offers check Settings.IsLoggedIn and
                    // otherwise show the not-logged-in message.
                    subTabData = new ObservableCollection<BottomTabModel>
                    {

                        new BottomTabModel{Image="Tabs/ic_tab_myproperty_inactive.png",SelectedImage="Tabs/ic_tab_myproperty_active.png",Title=LocalizationResources.myhome,TabCommand = new Command((obj) => { Application.Current.MainPage.Navigation.PushAsync(new HomeValuePage(ParentTab.MyHome), true);})},

                        new BottomTabModel{Image="Tabs/ic_tab_servicesprofessional_inactive.png",SelectedImage="Tabs/ic_tab_servicesprofessional_active.png",Title=LocalizationResources.professionals,TabCommand = new Command((obj) => { if(Settings.IsLoggedIn){Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"findpro"), true);}else{Utility.NonRenneZoUserMsg();}})},

                        new BottomTabModel{Image="Tabs/ic_tab_engageagent_inactive.png",SelectedImage="Tabs/ic_tab_engageagent_active.png",Title=LocalizationResources.prelisting,TabCommand = new Command((obj) => {if(Settings.IsLoggedIn){Application.Current.MainPage.Navigation.PushAsync(new EngageAgentPage(EngageAgentType.SELLER, true, ParentTab.PreListing), true);}else{Utility.NonRenneZoUserMsg();}})},
                        new BottomTabModel{Image="Tabs/ic_tab_listing_inactive.png",SelectedImage="Tabs/ic_tab_listing_active.png",Title=LocalizationResources.listing,TabCommand = new Command((obj) =>{if(Settings.IsLoggedIn){Application.Current.MainPage.Navigation.PushAsync(new PostListingSocialPage(ParentTab.Listing), true);}else{Utility.NonRenneZoUserMsg();}})},
                       new BottomTabModel{Image="Tabs/ic_tab_offers_inactive.png",SelectedImage="Tabs/ic_tab_offers_active.png",Title=LocalizationResources.manageoffers,TabCommand = new Command((obj) => {if(Settings.IsLoggedIn){Utility.InsertPageBefore(new OfferPage(ParentTab.Sell), true);}else{Utility.NonRenneZoUserMsg();}})},

                    };
                }
            }

            // Null for any role and parent pair not matched above.
            return subTabData;
        }

        /// <summary>
        /// Buyer tabs are shared by the buyer role, the buyer Buy sub-tab and the homeowner Buy
        /// sub-tab. Search is open to everyone, while favourites, engaging an agent and the buyer's
        /// offers need a login. On the map the agent tab opens the agent search instead.
        /// </summary>
        static ObservableCollection<BottomTabModel> BuyerTabData()
        {
            // Tab order is search, favourites, agent, offers. Only search needs no login, and the
            // agent tab returns early for users who are not logged in instead of using an else
            // branch.
            return new ObservableCollection<BottomTabModel>
            {
                new BottomTabModel{Image="Tabs/ic_tab_search_inactive.png",SelectedImage="Tabs/ic_tab_search_active.png",Title=LocalizationResources.search,TabCommand = new Command((obj) => {Utility.InsertPageBefore(new ForSaleMapPage(null, parentTab: ParentTab.None), true);})},
                new BottomTabModel{Image="Tabs/ic_tab_favorites_inactive.png",SelectedImage="Tabs/ic_tab_favorites_active.png",Title=LocalizationResources.favourite,TabCommand = new Command((obj) =>{if (Settings.IsLoggedIn){Utility.InsertPageBefore(new FavouritePage(ParentTab.None), true);}else{Utility.NonRenneZoUserMsg();}})},
                new BottomTabModel{Image="Tabs/ic_tab_engageagent_inactive.png",SelectedImage="Tabs/ic_tab_engageagent_active.png",Title=LocalizationResources.agent,TabCommand = new Command((obj) =>{                               if (!Settings.IsLoggedIn){Utility.NonRenneZoUserMsg();return;}Application.Current.MainPage.Navigation.PushAsync(new EngageAgentPage(EngageAgentType.BUYER, true, ParentTab.None), true); })},
                new BottomTabModel{Image="Tabs/ic_tab_manageoffers_inactive.png",SelectedImage="Tabs/ic_tab_manageoffers_active.png",Title=LocalizationResources.manageoffers,TabCommand = new Command((obj) =>{if (Settings.IsLoggedIn){Utility.InsertPageBefore(new BuyerOfferPage(ParentTab.None), true);}else{Utility.NonRenneZoUserMsg();}})},
            };
        }

        /// <summary>
        /// Both homeowner tabs move the session into the seller role before opening a seller page,
        /// so after either tab is tapped, GetTabData and GetSubTabData build seller sets.
        /// </summary>
        static ObservableCollection<BottomTabModel> HomeOwnerTabData()
        {
            return new ObservableCollection<BottomTabModel>
            {
                new BottomTabModel{Image="Tabs/ic_tab_myproperty_inactive.png",SelectedImage="Tabs/ic_tab_myproperty_active.png",Title=LocalizationResources.myhome,TabCommand = new Command((obj) =>
                {

                    // The activity model is replaced as a whole: the role is SELLER, both owner
                    // and actor are the logged-in user, and property and listing come from
                    // Configuration, not from any stored property detail.
                    Settings.ActivityByRoleModel = new ActivityByRoleModel
                    {
                        ActivityByRole = Roles.SELLER,
                        OwnerId = Settings.LoggedInUserId,
                        ActivityById = Settings.LoggedInUserId,
                        PropertyId = Configuration.PropertyId,
                        ListingId = Configuration.ListingId
                    };

                    // The role changes before the theme and data reloads below, so anything they
                    // read from Settings already sees SELLER.
                    Settings.SelectedRole = Roles.SELLER;
                    // Theme resources are reapplied right after the role switch, before any seller
                    // page is shown.
                    App.SetAppThemeResourse();
                    Utility.ReloadCDNData();
                    // HomeDetailPage is pushed only after the role and reloads above, so it opens
                    // in the seller context.
                    Application.Current.MainPage.Navigation.PushAsync(new HomeDetailPage(ParentTab.MyHome), true);
                })},
                new BottomTabModel{Image="Tabs/ic_tab_sell_inactive.png",SelectedImage="Tabs/ic_tab_sell_active.png",Title=LocalizationResources.findProTab,TabCommand = new Command((obj) =>{ if (!Settings.IsLoggedIn){Utility.NonRenneZoUserMsg();return;}
                // Same property chain as the seller listing tabs: stored detail, then search
                // detail when set, then the agent detail when the current activity role is AGENT.
                var propetyDetail = Settings.PropertyDetail;
                if (Settings.PropertyDetailSearch != null){propetyDetail = Settings.PropertyDetailSearch;}
                if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT){propetyDetail = Settings.PropertyDetail_Agent;}
                var propertyId = propetyDetail?.PropertyId;
                var listingId = propetyDetail?.ListingId;
                // The resolved detail only decides whether to go on. A null PropertyId stops here
                // with the property message and leaves the role unchanged.
                if (propertyId == null){Utility.NullblePropertyMsg();return;}
                // As in the My Home tab, the ids written here come from Configuration, not from
                // the detail resolved above.
                Settings.ActivityByRoleModel = new ActivityByRoleModel
                {
                    ActivityByRole = Roles.SELLER,
                    OwnerId = Settings.LoggedInUserId,
                    ActivityById = Settings.LoggedInUserId,
                    PropertyId = Configuration.PropertyId,
                    ListingId = Configuration.ListingId
                };
                // Switching to SELLER here means the following page and any tab bars it builds use
                // the seller branches.
                Settings.SelectedRole = Roles.SELLER;
                App.SetAppThemeResourse();
                // The theme and data reloads run before the "sell"-tagged professional service
                // request page is pushed.
                Utility.ReloadCDNData();Application.Current.MainPage.Navigation.PushAsync(new HomeServiceRequestPage(HomeServiceType.Professional, ParentTab.Professionals,ServiceType.Services,"sell"), true);})}
            };

        }

        /// <summary>
        /// Sets Settings.IsPostLising to whether the listing has an active posting whose PostingType
        /// matches POSTINGTYPE_RENNEZO. When the call fails, the flag keeps its previous value.
        /// Failures are logged and swallowed.
        /// </summary>
        public static async Task GetPostedProperty()
        {
            // The try block also covers a null PropertyPosting resolution, which surfaces as an
            // exception that is logged like any other.
            try
            {
                // The listing id comes first and the property id second, both from Configuration,
                // with true as the third argument.
                var uploadResult = await PropertyPosting.GetPostedProperty(Configuration.ListingId, Configuration.PropertyId, true);
                // A null result leaves IsPostLising as it was, the same as a failed call.
                if (uploadResult != null)
                {
                    // Any yields false for an empty list. For example, one matching but inactive
                    // posting plus one active posting of another type gives false.
                    Settings.IsPostLising = uploadResult.Any(x => x.PostingType == Configuration.POSTINGTYPE_RENNEZO.ToString() && x.IsActive);
                }
            }
            catch (Exception ex)
            {
                // LogException is the only handling, so callers never see the failure and cannot
                // tell it apart from a null result.
                ex.LogException();
            }
        }

        /// <summary>
        /// Builds an EFlyerViewModel and opens a page for it. Property fields are filled from
        /// stored detail, then the first e-flyer returned by the service, if any, fills the rest
        /// and the cart page opens; with no e-flyers the edit page opens with only the property
        /// fields. isAgentDash chooses between pushing and InsertPageBefore.
        /// </summary>
        static async Task GetEFlyerDetails(bool isAgentDash = false)
        {
            // The view model is always created for the PreListing parent, whichever tab started
            // the call.
            EFlyerViewModel objEFlyerViewModel = new EFlyerViewModel(ParentTab.PreListing);

            // By default the property data comes from Settings.PropertyDetail and the ids from
            // Configuration.
            PropertyListingDetail data = Settings.PropertyDetail;
            var ListingId = Configuration.ListingId;
            string PropertyId = Configuration.PropertyId;

            // An agent acting for someone uses the agent's stored detail and the property and
            // listing ids from the activity model instead. The model must hold those ids, since
            // they are read straight after the role check.
            if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
            {
                data = Settings.PropertyDetail_Agent;
                PropertyId = Settings.ActivityByRoleModel.PropertyId;
                ListingId = Settings.ActivityByRoleModel.ListingId;
            }

            // With no property data the model keeps its defaults, and any address can only come
            // from the e-flyer further down.
            if (data != null)
            {
                if (data.Address != null)
                {
                    // Street, apt, city and five-digit zip are copied as stored.
                    objEFlyerViewModel.Address = data.Address?.StreetAddress;
                    objEFlyerViewModel.Apt = data?.Address?.Apt;
                    objEFlyerViewModel.City = data?.Address?.City;
                    objEFlyerViewModel.ZipCode = data.Address?.ZipCode5;
                    // The selected state is taken from Utility.StateList by matching its key to
                    // StateProvince, not assigned directly.
                    objEFlyerViewModel.SelectedState = Utility.StateList().FirstOrDefault(x => x.Key == data?.Address?.StateProvince).Key;
                }

                // House fields are filled only when the property has house data.
                var house = data?.House;
                if (house != null)
                {
                    // A zero price becomes "0"; any other price is formatted by
                    // Utility.FormatPrice from its string form.
                    objEFlyerViewModel.Price = house.Price == 0 ? "0" : Utility.FormatPrice(house.Price.ToString(), false);
                    // Null or zero counts become "0", so the view never receives an empty value.
                    // For example, null baths gives "0" and 3 bedrooms gives "3".
                    objEFlyerViewModel.Bath = house.Baths == null || house.Baths == 0 ? "0" : house.Baths.ToString();
                    objEFlyerViewModel.Bedroom = house.BedRooms == null || house.BedRooms == 0 ? "0" : house.BedRooms.ToString();
                    // Finished square feet follows the same rule as the counts.
                    objEFlyerViewModel.SquareFeet = house.FinishedSqFt == null || house.FinishedSqFt == 0 ? "0" : house.FinishedSqFt.ToString();

                }

            }
            // The ids used here are the Configuration ones, or the activity model's when acting as
            // an agent.
            var eFlyerDetails = await PreListingServices.GetEFlyerDetails(ListingId, PropertyId);
            // A null or empty result means no e-flyer exists yet, and control goes to the creation
            // path in the else branch.
            if (eFlyerDetails != null && eFlyerDetails.Count > 0)
            {
                // Only the first returned e-flyer is used, and any others are ignored.
                var data0 = eFlyerDetails[0];
                objEFlyerViewModel.EFlyerId = data0.EFlyerId;
                objEFlyerViewModel.Headline = data0.Headline;
                objEFlyerViewModel.Note = data0.Description;
                // Contact and agent numbers are passed through Utility.FormatPhoneNumber with the
                // ###-###-#### mask.
                objEFlyerViewModel.ContactNumber = Utility.FormatPhoneNumber(data0.ContactNumber, "###-###-####");
                objEFlyerViewModel.MainImage = data0.MainImageUrl;
                // The main image URL is stored twice, as the displayed image and as the server
                // copy.
                objEFlyerViewModel.ServerMainImage = data0.MainImageUrl;
                objEFlyerViewModel.ContactName = data0.ContactName;
                objEFlyerViewModel.AgentName = data0.AgentName;
                objEFlyerViewModel.AgentNumber = Utility.FormatPhoneNumber(data0.AgentNumber, "###-###-####");
                objEFlyerViewModel.EFlyerPdfUrl = data0.eFlyerPdfUrl;
                objEFlyerViewModel.EFlyerUrl = data0.eFlyerUrl;
                // The e-flyer's own address is used only when there was no property data or it had
                // no address, so stored property data wins over the e-flyer.
                if (data?.Address == null)
                {
                    objEFlyerViewModel.Address = data0.Address;
                    objEFlyerViewModel.City = data0.City;
                    objEFlyerViewModel.Apt = data0.Apt;
                    objEFlyerViewModel.ZipCode = data0.Zip;
                    // The state from the e-flyer goes through the same StateList key match as the
                    // property's state.
                    objEFlyerViewModel.SelectedState = Utility.StateList().FirstOrDefault(x => x.Key == data0.State).Key;
                }
                // A null sub-image list leaves SubImageList, ServerImageList and the three
                // sub-image slots untouched.
                if (data0.SubImagesList != null)
                {
                    // Clearing first stops images from piling up if the view model already held
                    // some.
                    objEFlyerViewModel.SubImageList.Clear();
                    // Empty strings and the literal text "null" are dropped, and Distinct keeps
                    // the first copy of each in order. For example, ["a", "null", "", "a", "b"]
                    // becomes ["a", "b"].
                    List<string> SubImageList = data0.SubImagesList.Where(c => !string.IsNullOrEmpty(c) && c != "null").Distinct().ToList();
                    objEFlyerViewModel.SubImageList.AddRange(SubImageList);

                    // The server list is a new list holding the same filtered URLs, kept apart
                    // from the list used for display.
                    objEFlyerViewModel.ServerImageList = new List<string>();
                    objEFlyerViewModel.ServerImageList.AddRange(SubImageList);
                    // Up to three images fill the numbered slots in order, each through
                    // Utility.ValidateURL; with two images, SubImage3 is left unset.
                    if (SubImageList.Count > 0)
                    {
                        objEFlyerViewModel.SubImage1 = Utility.ValidateURL(SubImageList[0]);
                    }
                    if (SubImageList.Count > 1)
                    {
                        objEFlyerViewModel.SubImage2 = Utility.ValidateURL(SubImageList[1]);
                    }
                    if (SubImageList.Count > 2)
                    {
                        objEFlyerViewModel.SubImage3 = Utility.ValidateURL(SubImageList[2]);
                    }
                }
                // An e-flyer already exists, so the cart page opens: pushed for the agent
                // dashboard, otherwise inserted through Utility.InsertPageBefore.
                if (isAgentDash)
                {
                    Application.Current.MainPage.Navigation.PushAsync(new EFlyerCartPage(objEFlyerViewModel, ParentTab.PreListing), true);
                }
                else
                {
                    Utility.InsertPageBefore(new EFlyerCartPage(objEFlyerViewModel, ParentTab.PreListing), true);
                }
            }
            else
            {
                // With no e-flyer the editing page opens with only the property fields, and it is
                // pushed or inserted by the same dashboard rule.
                if (isAgentDash)
                {
                    Application.Current.MainPage.Navigation.PushAsync(new EFlyerPage(objEFlyerViewModel, ParentTab.PreListing), true);
                }
                else
                {
                    Utility.InsertPageBefore(new EFlyerPage(objEFlyerViewModel, ParentTab.PreListing), true);
                }
            }

        }
    }
}
