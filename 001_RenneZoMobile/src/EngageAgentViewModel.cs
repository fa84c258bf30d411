/*
 * Loads the agents a buyer or seller can engage, lets the user narrow them by text, and submits
 * the chosen and assigned agents. For buyers, the constructor first gets location permission and a
 * device fix. That fix is written to Settings, and the agent query then reads it. For sellers, the
 * query runs at once against the stored property's coordinates. AgentList is what the view shows,
 * while FilterList keeps the full loaded set that search filters from and that submit reads
 * selections from. Device contacts are loaded separately so the invite page can receive them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZo.Mobile.AppResources;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZo.Models;
using Plugin.Messaging;
using FFImageLoading.Forms;


using Newtonsoft.Json;
using Acr.UserDialogs;

namespace RenneZo.Mobile
{
    public class EngageAgentViewModel : BaseViewModel
    {
        #region Variables
        IUserAgentService UserAgentService = DependencyService.Get<IUserAgentService>();
        ILocation ilocation = DependencyService.Get<ILocation>();
        private ObservableCollection<HomeValueListItem> _agentList;
        /// <summary>
        /// Holds the full loaded agent set; it starts as the same instance as AgentList, so agents
        /// added to AgentList during loading also appear here until a search replaces AgentList.
        /// </summary>
        private ObservableCollection<HomeValueListItem> FilterList { get; set; }
        private ObservableCollection<BottomTabModel> _tabData;
        private bool _isSubmitEnabled;
        private string _searchText;
        private string _pageTitle;
        private int _badgeCount;
        private EngageAgentType _agentType;
        private bool _isVisibleEmptyView;
        #endregion

        #region Commands
        public ICommand SubmitCommand { get; private set; }
        public ICommand InviteAgentCommand { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Commands and the empty collections are set before any load starts because the loaders
        /// are async void and add to AgentList only after their awaits finish.
        /// </summary>
        public EngageAgentViewModel(EngageAgentType agentType, ParentTab parentTab = ParentTab.None)
        {
            this._agentType = agentType;
            PageTitle = LocalizationResources.agent;
            IsSubmitEnabled = false;
            IsVisibleEmptyView = false;
            AgentList = new ObservableCollection<HomeValueListItem>();
            FilterList = AgentList;
            SubmitCommand = new Command(TapOnSubmitButton);
            InviteAgentCommand = new Command(TapOnInviteAgentButton);
            // With no parent tab, the tab bar follows the selected role; a role other than buyer
            // or seller leaves TabData null.
            if (parentTab == ParentTab.None)
            {
                if (Settings.SelectedRole == Roles.BUYER)
                {
                    TabData = BottomTabNavigation.GetTabData(false);
                }
                else if (Settings.SelectedRole == Roles.SELLER)
                {
                    TabData = BottomTabNavigation.GetSubTabData(ParentTab.Listing);
                }
            }
            else
            {
                TabData = BottomTabNavigation.GetSubTabData(parentTab);
            }
            //permission for location popup
            if (this._agentType == EngageAgentType.BUYER)
            {
                GetLocationPermisssion();
            }
            else
            {
                GetAgentData();
            }

            // Starts empty so the invite page has a list even when contacts are denied or not yet
            // read.
            ContactList = new List<ContactListItemValue>();
            GetContacts();
        }


        #endregion

        #region Api Calls
        /// <summary>
        /// Callers continue at the first await; results are added to AgentList when the service
        /// answers.
        /// </summary>
        async void GetAgentData()
        {

            var agentList = await UserAgentService.GetAgentsListToEngage(
                _agentType.ToString(),
                Settings.LoggedInUserId,
                _agentType == EngageAgentType.BUYER ? "" : Configuration.PropertyId,
                _agentType == EngageAgentType.BUYER ? "" : Configuration.ListingId,
                _agentType == EngageAgentType.BUYER ? Settings.Latitude : Convert.ToDouble(Settings.PropertyDetail?.Address?.Latitude),
                _agentType == EngageAgentType.BUYER ? Settings.Longitude : Convert.ToDouble(Settings.PropertyDetail?.Address?.Longitude),
                string.IsNullOrEmpty(Configuration.AgentSearchMileRadius) ? 5 : Convert.ToInt32(Configuration.AgentSearchMileRadius));

            if (agentList != null && agentList.Count > 0)
            {
                Configuration.TagAnAgentsListId = agentList[1]?.Id;

                var data = agentList[1].AgentProfiles;
                // Because LINQ sorts are stable, the second sort puts selected profiles first
                // while keeping assigned ones ahead within each group: selected and assigned,
                // selected only, assigned only, then neither.
                data = data.OrderByDescending(x => x.IsAssigned == true).OrderByDescending(x => x.IsSelected == true).ToList();

                // A failure on one profile stops the loop and is logged; agents already added stay
                // in the list.
                try
                {
                    for (int i = 0; i < data.Count(); i++)
                    {
                        UserProfileRequest obj = data[i].UserProfileDTO;
                        // Address is the street, a line break, then city, state and ZIP joined by
                        // commas; a missing name becomes empty, a missing picture uses a bundled
                        // placeholder, and the assign button shows only for agents already
                        // selected.
                        AgentList.Add(new HomeValueListItem
                        {
                            Address = string.Format("{0}{1}{2},{3},{4}", obj.Address?.StreetAddress, Environment.NewLine, obj.Address?.City, obj.Address?.StateProvince, obj.Address?.ZipCode5),
                            City = obj.Address?.City,
                            Name = obj.DisplayName != null ? obj.DisplayName : string.Empty,
                            Email = obj.Contact?.Email,
                            Phone = Utility.FormatPhoneNumber(obj.Contact?.Phone),
                            Id = obj.Id,
                            Image = obj.ProfilePicUrl != null ? obj.ProfilePicUrl : "no_profile_gray.png",
                            IsSelected = data[i].IsSelected,
                            IsVisibleAssignBtn = data[i].IsSelected,
                            IsSelectedAssign = data[i].IsAssigned,
                            Items = obj?.VendorDetail != null && obj != null
                                       && obj.VendorDetail?.Services?.Count > 0 ? string.Join(",", obj?.VendorDetail?.Services) : "",
                            HourofOperation = obj.VendorDetail?.HoursOfOperation != null ? obj.VendorDetail?.HoursOfOperation : null,
                            VendorDetail = obj.VendorDetail
                        });
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            }

            // The badge counts selected agents; the empty view appears only when nothing was
            // loaded, including when the service returned nothing.
            BadgeCount = AgentList.Count(x => x.IsSelected);
            IsVisibleEmptyView = AgentList.Count == 0 ? true : false;
        }


        async void GetLocationPermisssion()
        {

            // When permission is not granted, fetching waits for a "LocationPermissions" message
            // carrying "1"; unsubscribing first keeps a single handler if this runs more than
            // once.
            if (!await DependencyService.Get<ICommonUtils>().GetLocationPermissionPopUpAsync())
            {

                MessagingCenter.Unsubscribe<string>(this, "LocationPermissions");
                MessagingCenter.Subscribe<string>(this, "LocationPermissions", (obj) =>
                {
                    if (!string.IsNullOrEmpty(obj) && obj.Equals("1"))
                    {
                        FetchLocations();
                    }


                });

                // On iOS an alert also offers to open the settings page; declining leaves the
                // subscription waiting.
                if (Device.RuntimePlatform == "iOS")
                {
                    var confirm = await Application.Current.MainPage.DisplayAlert(LocalizationResources.alert, LocalizationResources.NoLocationPermission,
                        LocalizationResources.GoToSetting, LocalizationResources.ok);
                    if (confirm)
                    {
                        DependencyService.Get<ICommonUtils>().OpenSettings();
                    }

                }


            }
            else
            {
                FetchLocations();
            }





        }

        void FetchLocations()
        {
            try
            {
                if (ilocation != null)
                {
                    // Detaching before attaching keeps exactly one handler even when
                    // FetchLocations is called again.
                    ilocation.locationObtained -= LocationObtained_Updated;
                    ilocation.locationObtained += LocationObtained_Updated;
                    ilocation.ObtainMyLocation();
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }
        public void LocationObtained_Updated(object obj, ILocationEventArgs eor)
        {
            try
            {
                if (eor != null)
                {
                    // The handler removes itself so only the first fix triggers an agent load.
                    ilocation.locationObtained -= LocationObtained_Updated;
                    Settings.Latitude = eor.lat;
                    Settings.Longitude = eor.lng;



                    // Reads the coordinates just stored; GetAgentData returns at its first await,
                    // so the next line runs before agents arrive.
                    GetAgentData();

                    FilterList = AgentList;
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }
        #endregion

        #region Properties/Bindings
        public ObservableCollection<HomeValueListItem> AgentList { get { return _agentList; } set { _agentList = value; OnPropertyChanged("AgentList"); } }
        public ObservableCollection<BottomTabModel> TabData { get { return _tabData; } set { _tabData = value; OnPropertyChanged("TabData"); } }

        /// <summary>
        /// Each change re-runs the filter immediately.
        /// </summary>
        public string SearchText
        {
            get { return this._searchText; }
            set
            {
                this._searchText = value;
                OnPropertyChanged("SearchText");
                SearchData();

            }
        }

        void SearchData()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (FilterList != null && FilterList.Count > 0)
                {
                    // && binds tighter than ||, so each null check guards only its own field;
                    // matching is a case-insensitive substring test, e.g. "oak" matches a Name
                    // "Oakley" or a City "Oakland".
                    List<HomeValueListItem> resultListItemvalue = FilterList.Where(x => x.Address != null && x.Address.ToLower().Contains(SearchText.ToLower()) ||
                      x.City != null && x.City.ToLower().Contains(SearchText.ToLower()) ||
                      x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower())).ToList();

                    // A new collection replaces AgentList while FilterList keeps the full set,
                    // which clearing the text restores.
                    AgentList = new ObservableCollection<HomeValueListItem>(resultListItemvalue);
                }
            }
            else

            {
                AgentList = FilterList;
            }


        }

        public string PageTitle { get { return _pageTitle; } set { _pageTitle = value; OnPropertyChanged("PageTitle"); } }
        public int BadgeCount { get { return _badgeCount; } set { _badgeCount = value; OnPropertyChanged("BadgeCount"); } }
        /// <summary>
        /// Tablets use a fixed 150; phones use a third of the screen width minus 60, e.g. 390 wide
        /// gives 70, with a corner radius of 35.
        /// </summary>
        public double ButtonSize { get { return Device.Idiom == TargetIdiom.Tablet ? 150 : (ScreenSize.ScreenWidth / 3 - 60); } }
        public double ButtonCornerRadius { get { return ButtonSize / 2; } }

        public bool IsSubmitEnabled { get { return _isSubmitEnabled; } set { _isSubmitEnabled = value; OnPropertyChanged("IsSubmitEnabled"); } }
        public bool IsVisibleEmptyView { get { return _isVisibleEmptyView; } set { _isVisibleEmptyView = value; OnPropertyChanged("IsVisibleEmptyView"); } }

        #endregion

        #region Methods
        private async void TapOnSubmitButton(object obj)
        {
            if (!Utility.IsInternetAvailable()) { return; }

            if (!Settings.IsLoggedIn) { Utility.NonRenneZoUserMsg(); return; };
            var objRequest = new HomeValueVerificationRequest();
            // Non-buyer activity roles must have a property selected, whose listing and property
            // ids go into the request; buyers send neither.
            if (Settings.ActivityByRoleModel?.ActivityByRole != Roles.BUYER)
            {
                if (string.IsNullOrEmpty(Configuration.PropertyId)) { Utility.NullblePropertyMsg(); return; }
                objRequest.ListingId = Configuration.ListingId;
                objRequest.PropertyId = Configuration.PropertyId;
            }

            objRequest.PartitionKey = Settings.LoggedInUserId;
            objRequest.UserId = Settings.LoggedInUserId;
            objRequest.UserRole = _agentType == EngageAgentType.BUYER ? EngageAgentType.BUYER.ToString() : EngageAgentType.SELLER.ToString();
            objRequest.Id = Configuration.TagAnAgentsListId;

            // Selections are read from FilterList so agents hidden by the current search are still
            // submitted.
            List<string> agentIDs = FilterList.Where(x => x.IsSelected == true).Select(x => x.Id).ToList();
            objRequest.SelectedAgentIds = agentIDs;


            // Only the first agent marked assigned is sent.
            var assignedAgentId = FilterList.FirstOrDefault(x => x.IsSelectedAssign == true);
            if (assignedAgentId != null)
            {
                objRequest.AssignedAgentId = assignedAgentId.Id;
            }

            var response = await UserAgentService.AgentsVerification(objRequest);

            // A non-empty response counts as success; the assigned agent is then recorded on the
            // property details before the confirmation page opens.
            if (!string.IsNullOrEmpty(response))
            {
                if (assignedAgentId != null)
                {
                    Utility.PropertyDetailsAgentInfoUpdated(assignedAgentId.Id);
                }

                await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.agentAssignMsg, "", true, false, null, false, this));
            }
            else
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false, false, null, false, this));
            }
        }
        private void TapOnInviteAgentButton(object obj)
        {
            if (!Settings.IsLoggedIn) { Utility.NonRenneZoUserMsg(); return; };

            // Passes whatever GetContacts has loaded so far, possibly still the empty list.
            App.Current.MainPage.Navigation.PushAsync(new CommonInvitePage(ContactList, true, LocalizationResources.agent, ParentTab.None));
        }




        #region ContactListing 
        public List<ContactListItemValue> ContactList { get; set; }
        /// <summary>
        /// Asks for contacts permission only when it is not already granted; on refusal ContactList
        /// stays the empty list set in the constructor.
        /// </summary>
        async void GetContacts()
        {

            var response = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Contacts);

            if (response != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var results = await Utility.CheckPermissions(Permission.Contacts, false);
                if (results == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {

                    ContactList = await Utility.GetContactList();


                }
                else { return; }
            }
            else
            {
                ContactList = await Utility.GetContactList();
            }


        }

        #endregion

        #endregion
    }
}
