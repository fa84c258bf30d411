/*
 * Drives the agent verification tab: it loads nearby agents for the current property, lets the
 * user pick and assign them, and submits that choice. LoadUserList resolves coordinates, fetches
 * agent profiles and fills VerificationList with HomeValueListItem rows. It also stores the list
 * id in Configuration.TagAnAgentsListId. TapOnSubmitButton later reads the rows' IsSelected and
 * IsSelectedAssign flags together with that id, so a successful load should come first. The
 * constructor starts GetContacts without awaiting it, and ContactList is what the invite command
 * hands to the invite page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class VerificationTabModel : BaseViewModel
    {
        ObservableCollection<HomeValueListItem> _verificationList;
        ObservableCollection<HomeValueListItem> _selectedList;
        bool _isSubmitEnabled;
        ObservableCollection<HomeValueListItem> _filterList;
        bool _isVisibleEmptyView;

        #region Icommands

        public ICommand InviteAgentCommand { get; private set; }
        public ICommand SubmitCommand  {get; private set;}
        public List<ContactListItemValue> ContactList { get; set; }

        #endregion

        #region Services

        /// <summary>
        /// Both services are resolved through DependencyService on every access rather than cached.
        /// </summary>
        IUserAgentService UserAgentService { get { return DependencyService.Get<IUserAgentService>(); } }
        IHomeValueService HomeValueService { get { return DependencyService.Get<IHomeValueService>(); } }

        #endregion

        /// <summary>
        /// The collections are created before anything binds, so bindings see empty lists rather
        /// than null. GetContacts is async void and returns at its first await, so ContactList may
        /// still be the empty list when a command first runs.
        /// </summary>
        public VerificationTabModel()
        {
            IsSubmitEnabled = false;
            IsVisibleEmptyView = false;
            SelectedList = new ObservableCollection<HomeValueListItem>();
            VerificationList = new ObservableCollection<HomeValueListItem>();
                ContactList = new List<ContactListItemValue>();
            GetContacts();
            SubmitCommand = new Command(TapOnSubmitButton);
            InviteAgentCommand = new Command(TapOnInviteAgentButton);
        }

        /// <summary>
        /// To Load the agent list.
        /// </summary>
        public async void LoadUserList()
        {
            // The search-result property, when present, takes precedence over the stored property
            // detail.
            var propertyDetail = Settings.PropertyDetail;
            if (Settings.PropertyDetailSearch != null)
                propertyDetail = Settings.PropertyDetailSearch;
            double selectedLat = 0;
            double selectedLong = 0;        
            // A null detail, address or coordinate converts to 0, which the check below treats as
            // missing.
            selectedLat = Convert.ToDouble(propertyDetail?.Address?.Latitude);
            selectedLong = Convert.ToDouble(propertyDetail?.Address?.Longitude);

            // If either coordinate is exactly 0, the address is geocoded instead. The address
            // string is assembled as "street,city,state zip", and any null parts concatenate as
            // empty text.
            if (selectedLat == 0 || selectedLong == 0)
            {
                var parms = new[] {propertyDetail?.Address?.StreetAddress, ",", propertyDetail?.Address?.City, ",", propertyDetail?.Address?.StateProvince, " ", propertyDetail?.Address?.ZipCode5};
                var dictValue = await Utility.GetLatLongByAddress(string.Concat(parms));
                selectedLat = (float)dictValue["latitude"];
                selectedLong = (float)dictValue["longitude"];
            }

            // The search radius in miles comes from configuration and defaults to 5 when that
            // setting is empty; a non-numeric value makes Convert.ToInt32 throw.
            var result = await UserAgentService.GetAgentsListToEngage(Settings.ActivityByRoleModel.ActivityByRole.ToString(), Settings.LoggedInUserId, Configuration.PropertyId, Configuration.ListingId, selectedLat, selectedLong, string.IsNullOrEmpty(Configuration.AgentSearchMileRadius) ? 5 : Convert.ToInt32(Configuration.AgentSearchMileRadius));
            if (result != null)
            {
                // Only the second entry of the result is used. A result with zero or one entries
                // leaves VerificationList and TagAnAgentsListId untouched.
                if (result.Count > 1)
                {
                    Configuration.TagAnAgentsListId = result[1]?.Id;
                    var lst = result[1].AgentProfiles;
                    // The second OrderByDescending re-sorts the whole list. Because LINQ ordering
                    // is stable, the first sort survives only as a tie-breaker: selected agents
                    // come first, with assigned before unassigned inside each group. Example with
                    // (assigned, selected) rows A(F,T), B(T,F), C(T,T): the first sort gives B,C,A
                    // and the second gives C,A,B.
                    lst = lst.OrderByDescending(x => x.IsAssigned).OrderByDescending(x => x.IsSelected).ToList();

                    VerificationList.Clear();
                    // If building a row throws, the rows added before it stay in the list and the
                    // exception is only logged.
                    try
                    {
                        for (int i = 0; i < lst.Count; i++)
                        {
                            VerificationList.Add(new HomeValueListItem
                            {
                                Address = lst[i].UserProfileDTO.Address?.StreetAddress,
                                City = lst[i].UserProfileDTO.Address?.City,
                                Name = lst[i].UserProfileDTO.DisplayName != null ? lst[i].UserProfileDTO.DisplayName : string.Empty,
                                LicenseNumber = lst[i].UserProfileDTO?.AgentDetail?.LicenseNumber,
                                Email = lst[i].UserProfileDTO.Contact?.Email,
                                Phone = Utility.FormatPhoneNumber(lst[i].UserProfileDTO.Contact?.Phone, "###-###-####"),
                                Id = lst[i].UserProfileDTO.Id,
                                Image = lst[i].UserProfileDTO.ProfilePicUrl != null ? lst[i].UserProfileDTO.ProfilePicUrl : "no_profile_gray.png",
                                IsSelected = lst[i].IsSelected,
                                IsVisibleAssignBtn = lst[i].IsSelected,
                                IsSelectedAssign = lst[i].IsAssigned,
                                CompanyName = LocalizationResources.verifyListOneCompany,
                                BrokerageFirm = lst[i].UserProfileDTO?.AgentDetail?.BrokerageFirm,
                                BrokerageLicenceNumber = lst[i].UserProfileDTO?.AgentDetail?.BrokerageLicenseNumber,
                                YearInBusiness = lst[i].UserProfileDTO?.AgentDetail?.YearsInBusiness,
                                Description = lst[i].UserProfileDTO?.AgentDetail?.BusinessReason,
                                BusinessPicUrl = lst[i].UserProfileDTO?.AgentDetail?.BusinessPicUrl
                            });
                        }
                    }
                    catch (Exception ex) { ex.LogException(); }
                }
                // FilterList shares the same collection instance, so later changes to
                // VerificationList also appear through FilterList.
                FilterList = VerificationList;
                // The empty view is only ever turned on here; nothing in this class sets it back
                // to false after a later non-empty load.
                if (VerificationList.Count == 0)
                {
                    IsVisibleEmptyView = true;
                }
            }
        }

        #region Observable Properties

        public ObservableCollection<HomeValueListItem> VerificationList
        {
            get { return _verificationList; }
            set
            {
                _verificationList = value;
                OnPropertyChanged(nameof(VerificationList));
            }
        }

        public ObservableCollection<HomeValueListItem> SelectedList
        {
            get { return _selectedList; }
            set
            {
                _selectedList = value;
                OnPropertyChanged(nameof(SelectedList));
            }
        }
        public bool IsSubmitEnabled
        {
            get { return _isSubmitEnabled; }
            set
            {
                _isSubmitEnabled = value;
                OnPropertyChanged(nameof(IsSubmitEnabled));
            }
        }

        public ObservableCollection<HomeValueListItem> FilterList
        {
            get { return _filterList; }
            set
            {
                _filterList = value;
                OnPropertyChanged(nameof(FilterList));
            }
        }

        public bool IsVisibleEmptyView
        {
            get { return _isVisibleEmptyView; }
            set
            {
                _isVisibleEmptyView = value;
                OnPropertyChanged(nameof(IsVisibleEmptyView));
            }
        }
        #endregion

        #region Tap Methods

        /// <summary>
        /// Checks run in order: connectivity, then login, then a property id. The first check that
        /// fails ends the tap.
        /// </summary>
        async void TapOnSubmitButton(object obj)
        {
            if (!Utility.IsInternetAvailable())
            {                
                return;
            }

            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }

            if (string.IsNullOrEmpty(Configuration.PropertyId))
            {
                Utility.NullblePropertyMsg();
                return;
            }

            #region Verification request
            HomeValueVerificationRequest hmVerificationRequest = new HomeValueVerificationRequest();
            hmVerificationRequest.ListingId = Configuration.ListingId;
            hmVerificationRequest.PropertyId = Configuration.PropertyId;
            hmVerificationRequest.PartitionKey = Settings.LoggedInUserId;

            // Every selected row is sent, while only the first assigned row becomes
            // AssignedAgentId; AssignedAgentId is not set when no row is assigned.
            var idList = VerificationList.Where(x => x.IsSelected).Select(x => x.Id).ToList();
            hmVerificationRequest.SelectedAgentIds = idList;
            var selectedAgent = VerificationList.FirstOrDefault(x => x.IsSelectedAssign);
            if(selectedAgent != null)
                hmVerificationRequest.AssignedAgentId = selectedAgent.Id;  
            
            // LoadUserList sets this value. If no result with a second entry was loaded, it stays
            // at whatever Configuration already held.
            hmVerificationRequest.Id = Configuration.TagAnAgentsListId;
            hmVerificationRequest.UserId = Settings.ActivityByRoleModel.OwnerId;
            hmVerificationRequest.UserRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
            #endregion

            // A non-empty response string counts as success; a null or empty response counts as
            // failure and shows the localized failure page.
            if (!string.IsNullOrEmpty(await UserAgentService.AgentsVerification(hmVerificationRequest)))
            {
                // Submit is disabled and the property's agent info is updated only when an agent
                // was assigned. Selecting agents without assigning one leaves IsSubmitEnabled
                // unchanged.
                if (selectedAgent != null)
                {
                    IsSubmitEnabled = false;
                    Utility.PropertyDetailsAgentInfoUpdated(selectedAgent.Id);
                }

                await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage("Agents successfully Notified!", string.Empty ,true, false, null, false, this));
            }
            else
            {
                Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage,LocalizationResources.FailureMessageDesc, false, false, null, false, this));

            }
        }

        /// <summary>
        /// Requires login but not connectivity, and passes ContactList as it stands at the moment
        /// of the tap.
        /// </summary>
        void TapOnInviteAgentButton(object obj)
        {
            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }
            Application.Current.MainPage.Navigation.PushAsync(new CommonInvitePage(ContactList, true, LocalizationResources.agent, ParentTab.None));
        }
        #endregion
        #region Utility Methods
        /// <summary>
        /// To get the full contact list.
        /// </summary>
        private async void GetContacts()
        {
            // When permission is already granted, the contacts load directly. Otherwise permission
            // is requested, and if it is not granted, ContactList keeps the empty list from the
            // constructor.
            var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Contacts);
            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var result = await Utility.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Contacts, false);
                if (result == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    ContactList = await Utility.GetContactList();
                }
            }
            else
            {
                ContactList = await Utility.GetContactList();
            }
        }
        #endregion
    }
}
