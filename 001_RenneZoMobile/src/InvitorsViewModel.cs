/*
 * Loads the invitations sent on behalf of the seller and shows one MeltaVanInviteModel row for
 * each invite whose inviter role is homeowner. It also lets the user re-send an invite for one
 * role. GetInvitorsData fills MeltaVanInviteDataList, and InviteUser looks a row up in that list
 * by id, so the data must be loaded first. The row model fills its five per-slot labels, statuses
 * and border colours only as a side effect of reading CanHomeOwner, CanBuyer, CanProfessional,
 * CanAgent and CanKeeXpert. Setting the search text calls the filterTextChanged delegate, and
 * FilterRecords supplies the test for each row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using RenneZo.Mobile.AppResources;
using static RenneZo.Mobile.AppResources.LocalizationResources;
using RenneZo.Models;

namespace RenneZo.Mobile
{
    /// <summary>
    /// One invitation row. Up to five invitee role slots are filled by position from
    /// MeltaVanInvite.InviteeStatusDetails.
    /// </summary>
    public class MeltaVanInviteModel
    {
        public string InviterRole { get; set; }
        public string Name { get; set; }
        public string Roles { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// A row offers inviting only while the invitee has not joined.
        /// </summary>
        public bool CanInvite
        {
            get => !this.HasJoined;
        }

        /// <summary>
        /// These labels, statuses and colours are plain properties with no change notification.
        /// They hold values only after the matching Can property getter has run, so that property
        /// has to be read before them.
        /// </summary>
        public string LableRoleOne { get; set; }
        public string LableRoleTwo { get; set; }
        public string LableRoleThree { get; set; }
        public string LableRoleFour { get; set; }
        public string LableRoleFive { get; set; }

        public string LableStatusOne { get; set; }
        public string LableStatusTwo { get; set; }
        public string LableStatusThree { get; set; }
        public string LableStatusFour { get; set; }
        public string LableStatusFive { get; set; }

        public Color StatuOneBorderColor { get; set; }
        public Color StatuTwoBorderColor { get; set; }
        public Color StatuThreeBorderColor { get; set; }
        public Color StatuFourBorderColor { get; set; }
        public Color StatuFiveBorderColor { get; set; }

        /// <summary>
        /// Reads slot 0 of InviteeStatusDetails. The slot is chosen by position, not by role, so
        /// its role label can be any role. A null status shows as New with a white border, and a
        /// status equal to StatusReinvite (ignoring case) gets the yellow border. The result is
        /// false when the slot is missing or its role is AGENT, ignoring case. The role must not be
        /// null, since ToLower is called on it.
        /// </summary>
        public bool CanHomeOwner
        {
            get
            {
                if (this.MeltaVanInvite != null && this.MeltaVanInvite.InviteeStatusDetails != null && this.MeltaVanInvite.InviteeStatusDetails.Count > 0)
                {
                    LableRoleOne = this.MeltaVanInvite.InviteeStatusDetails[0].Role;
                    LableStatusOne = this.MeltaVanInvite.InviteeStatusDetails[0].Status != null ? this.MeltaVanInvite.InviteeStatusDetails[0].Status : "New";
                    StatuOneBorderColor = this.MeltaVanInvite.InviteeStatusDetails[0].Status != null ? (this.MeltaVanInvite.InviteeStatusDetails[0].Status.ToLower().Equals(LocalizationResources.StatusReinvite.ToLower()) ? Color.FromHex(ColorResources.btnYellowBg) : Color.White) : Color.White;

                    if (LableRoleOne.ToLower().Equals(RenneZo.Models.Roles.AGENT.ToString().ToLower()))
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Same rules as CanHomeOwner, for slot 1. For example, with details [Buyer, Agent],
        /// CanHomeOwner is true and this is false because slot 1 holds Agent. With a single detail
        /// this is false because there is no slot 1.
        /// </summary>
        public bool CanBuyer
        {
            get
            {
                if (this.MeltaVanInvite != null && this.MeltaVanInvite.InviteeStatusDetails != null && this.MeltaVanInvite.InviteeStatusDetails.Count > 1)
                {
                    LableRoleTwo = this.MeltaVanInvite.InviteeStatusDetails[1].Role;
                    LableStatusTwo = this.MeltaVanInvite.InviteeStatusDetails[1].Status != null ? this.MeltaVanInvite.InviteeStatusDetails[1].Status : "New";
                    StatuTwoBorderColor = this.MeltaVanInvite.InviteeStatusDetails[1].Status != null ? (this.MeltaVanInvite.InviteeStatusDetails[1].Status.ToLower().Equals(LocalizationResources.StatusReinvite.ToLower()) ? Color.FromHex(ColorResources.btnYellowBg) : Color.White) : Color.White;

                    if (LableRoleTwo.ToLower().Equals(RenneZo.Models.Roles.AGENT.ToString().ToLower()))
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Same rules for slot 2, which needs at least three details.
        /// </summary>
        public bool CanProfessional
        {
            get
            {
                if (this.MeltaVanInvite != null && this.MeltaVanInvite.InviteeStatusDetails != null && this.MeltaVanInvite.InviteeStatusDetails.Count > 2)
                {
                    LableRoleThree = this.MeltaVanInvite.InviteeStatusDetails[2].Role;
                    LableStatusThree = this.MeltaVanInvite.InviteeStatusDetails[2].Status != null ? this.MeltaVanInvite.InviteeStatusDetails[2].Status : "New";
                    StatuThreeBorderColor = this.MeltaVanInvite.InviteeStatusDetails[2].Status != null ? (this.MeltaVanInvite.InviteeStatusDetails[2].Status.ToLower().Equals(LocalizationResources.StatusReinvite.ToLower()) ? Color.FromHex(ColorResources.btnYellowBg) : Color.White) : Color.White;

                    if (LableRoleThree.ToLower().Equals(RenneZo.Models.Roles.AGENT.ToString().ToLower()))
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Same rules for slot 3, which needs at least four details.
        /// </summary>
        public bool CanAgent
        {
            get
            {
                if (this.MeltaVanInvite != null && this.MeltaVanInvite.InviteeStatusDetails != null && this.MeltaVanInvite.InviteeStatusDetails.Count > 3)
                {
                    LableRoleFour = this.MeltaVanInvite.InviteeStatusDetails[3].Role;
                    LableStatusFour = this.MeltaVanInvite.InviteeStatusDetails[3].Status != null ? this.MeltaVanInvite.InviteeStatusDetails[3].Status : "New";
                    StatuFourBorderColor = this.MeltaVanInvite.InviteeStatusDetails[3].Status != null ? (this.MeltaVanInvite.InviteeStatusDetails[3].Status.ToLower().Equals(LocalizationResources.StatusReinvite.ToLower()) ? Color.FromHex(ColorResources.btnYellowBg) : Color.White) : Color.White;

                    if (LableRoleFour.ToLower().Equals(RenneZo.Models.Roles.AGENT.ToString().ToLower()))
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Same rules for slot 4. A sixth or later detail never fills a slot, though it still
        /// appears in Roles.
        /// </summary>
        public bool CanKeeXpert
        {
            get
            {
                if (this.MeltaVanInvite != null && this.MeltaVanInvite.InviteeStatusDetails != null && this.MeltaVanInvite.InviteeStatusDetails.Count > 4)
                {
                    LableRoleFive = this.MeltaVanInvite.InviteeStatusDetails[4].Role;
                    LableStatusFive = this.MeltaVanInvite.InviteeStatusDetails[4].Status != null ? this.MeltaVanInvite.InviteeStatusDetails[4].Status : "New";
                    StatuFiveBorderColor = this.MeltaVanInvite.InviteeStatusDetails[4].Status != null ? (this.MeltaVanInvite.InviteeStatusDetails[4].Status.ToLower().Equals(LocalizationResources.StatusReinvite.ToLower()) ? Color.FromHex(ColorResources.btnYellowBg) : Color.White) : Color.White;

                    if (LableRoleFive.ToLower().Equals(RenneZo.Models.Roles.AGENT.ToString().ToLower()))
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
        }
        public bool HasJoined { get; set; }
        public string Id { get; set; }
        public string DocType { get; set; }
        public string PartitionKey { get; set; }
        public string InvitorUserId { get; set; }
        public Contact InvitedContact { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>
        /// The source invite: the slot properties read from it, and InviteUser copies its fields.
        /// </summary>
        public MeltaVanInvite MeltaVanInvite { get; set; }
    }

    public class InvitorsViewModel : BaseViewModel
    {
        #region Private Properties
        ObservableCollection<BottomTabModel> _tabData;
        string _name, _address, _date, _pageTitle, _profile;
        string _searchText;
        private float _nameOpacity;
        private float _roleOpacity;
        private float _dateOpacity;
        private float _statusOpacity;

        ObservableCollection<MeltaVanInviteModel> _meltaVanInviteDataList;

        //for filteration
        internal FilterChanged filterTextChanged;
        public delegate void FilterChanged();
        #endregion

        IInviteOthers InviteOtherService = DependencyService.Get<IInviteOthers>();
        #region Constructor
        public InvitorsViewModel()
        {
            PageTitle = LocalizationResources.youhaveInvited;

            // All four opacities start at 0, and this class sets them nowhere else.
            NameOpacity = 0.0f;
            RoleOpacity = 0.0f;
            DateOpacity = 0.0f;
            StatusOpacity = 0.0f;

            MeltaVanInviteDataList = new ObservableCollection<MeltaVanInviteModel>();
        }
        public async Task GetInvitorsData()
        {
            try
            {
                string sellerId = Settings.LoggedInUserId;
                // When acting as an agent, invites are loaded for the owner being acted for.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                {
                    sellerId = Settings.ActivityByRoleModel.OwnerId;
                }

                var list = await InviteOtherService.GetInvitors(sellerId);
                // The list is cleared only after the fetch returns. A null reply leaves it empty,
                // while an exception from the fetch keeps the old rows.
                MeltaVanInviteDataList.Clear();
                if (list != null)
                {
                    // Only invites whose inviter role is homeowner (ignoring case) are kept. A
                    // null InviterRole throws, which the catch logs, leaving the list cleared.
                    // Roles joins every detail's role with line breaks, so [Buyer, Agent] shows as
                    // Buyer and Agent on two lines.
                    var data = list.Where(x => x.InviterRole.ToLower().Equals("homeowner")).ToList().Select(x => new MeltaVanInviteModel
                    {
                        Date = x.InvitedDateTime,
                        DocType = x.DocType,
                        Id = x.Id,
                        InvitedContact = x.InvitedContact,
                        InvitorUserId = x.InvitorUserId,
                        IsDeleted = x.IsDeleted,
                        Name = x.InvitedFirstName,
                        PartitionKey = x.PartitionKey,
                        Roles = x.InviteeStatusDetails == null ? string.Empty : string.Join(Environment.NewLine, x.InviteeStatusDetails.Select(s => s.Role)),
                        MeltaVanInvite = x,
                        InviterRole = x.InviterRole
                    }).ToList();

                    // A new collection is assigned instead of adding rows one by one, so bindings
                    // get a single change notification for the whole list.
                    MeltaVanInviteDataList = new ObservableCollection<MeltaVanInviteModel>(data);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers awaiting this task never see an
                // exception from it.
                ex.LogException();
            }
        }
        #endregion

        /// <summary>
        /// Re-sends one invite for one role. The id must match a loaded row; otherwise
        /// selectedInvite is null and the method throws. The role is matched ignoring case. The
        /// sent invite copies the row's source fields, sets the time to UtcNow, and lists only that
        /// role's status detail, which is a null entry if the role is absent.
        /// </summary>
        public async Task InviteUser(string id, string role)
        {
            var selectedInvite = MeltaVanInviteDataList.FirstOrDefault(x => x.Id == id);
            MeltaVanInvite invitee = selectedInvite.MeltaVanInvite;
            var meltaVanInviteeStatusDetail = invitee.InviteeStatusDetails.FirstOrDefault(x => x.Role.ToLower().Equals(role.ToLower()));

            var meltaVanInviteeStatusDetails = new List<InviteeStatusDetail>();
            meltaVanInviteeStatusDetails.Add(meltaVanInviteeStatusDetail);

            MeltaVanInvite meltaVanInvite = new MeltaVanInvite
            {
                DocType = invitee.DocType,
                InvitedContact = invitee.InvitedContact,
                InvitedDateTime = DateTime.UtcNow,
                InvitedFirstName = invitee.InvitedFirstName,
                InvitedLastName = invitee.InvitedLastName,
                InviterRole = invitee.InviterRole,
                InvitorUserId = invitee.InvitorUserId,
                IsDeleted = invitee.IsDeleted,
                PartitionKey = invitee.PartitionKey,
                InviteeStatusDetails = meltaVanInviteeStatusDetails
            };

            // The inviter fields come from the logged-in user, not from the owner used when
            // loading, so an agent acting for an owner sends under the agent's own details.
            var Invitation = new MeltaVanInviteDTO
            {
                InvitorEmail = Settings.LoggedInUserDetails?.Contact?.Email,
                InvitorUserId = Settings.LoggedInUserId,
                InvitorFirstName = Settings.LoggedInUserDetails?.FirstName,
                InvitorLastName = Settings.LoggedInUserDetails?.LastName,
                Invitees = new List<MeltaVanInvite>() { meltaVanInvite }
            };
            var result = await InviteOtherService.SendMeltaVanInvite(Invitation);

            // A non-empty result opens the confirmation page with the invitee's email, which may
            // be null, and this view model is passed along too. An empty result does nothing
            // visible.
            if (!string.IsNullOrEmpty(result))
            {
                List<string> emailIdList = new List<string>();
                emailIdList.Add(invitee.InvitedContact?.Email);
                await Application.Current.MainPage.Navigation.PushAsync(new InvitationConfirmationPage(emailIdList, this, true));
            }
        }
        #region Public Methods
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }

        public ObservableCollection<MeltaVanInviteModel> MeltaVanInviteDataList
        {
            get => _meltaVanInviteDataList;
            set
            {
                _meltaVanInviteDataList = value;
                OnPropertyChanged("MeltaVanInviteDataList");
            }
        }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        /// <value>The search text.</value>
        public string SearchText
        {
            set
            {
                _searchText = value;
                OnFilterTextChanged();
                OnPropertyChanged(nameof(SearchText));
            }
            get { return _searchText; }
        }
        /// <summary>
        /// Called when [filter text changed].
        /// </summary>
        void OnFilterTextChanged()
        {
            // Invoked without a null check on every SearchText change, so the delegate must be
            // assigned before SearchText is first set.
            filterTextChanged();
        }

        public float NameOpacity
        {
            get
            {
                return _nameOpacity;
            }
            set
            {
                _nameOpacity = value;
                OnPropertyChanged();
            }
        }

        public float RoleOpacity
        {
            get
            {
                return _roleOpacity;
            }
            set
            {
                _roleOpacity = value;
                OnPropertyChanged();
            }
        }

        public float StatusOpacity
        {
            get
            {
                return _statusOpacity;
            }
            set
            {
                _statusOpacity = value;
                OnPropertyChanged();
            }
        }

        public float DateOpacity
        {
            get
            {
                return _dateOpacity;
            }
            set
            {
                _dateOpacity = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Tablets use 160. Phones use a third of the screen width less 60, so a 390-wide screen
        /// gives 70 and a corner radius of 35.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 160;
                }
                else
                {
                    return (ScreenSize.ScreenWidth / 3) - 60.0;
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
        /// Per-row filter test for the search. Every row passes while SearchText is empty;
        /// otherwise a row passes when its Name contains the text, ignoring case. A non-row object
        /// or a row with no Name gives false. A row checked against a null SearchText also gives
        /// false, through the logged exception.
        /// </summary>
        public bool FilterRecords(object o)
        {
            try
            {
                double outNumeric;
                Double.TryParse(SearchText, out outNumeric);
                var item = (o as MeltaVanInviteModel);

                if (item != null && SearchText.Equals(""))
                {
                    return true;
                }

                if (item != null && item.Name != null && item.Name.ToLower().Contains(SearchText.ToLower()))
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return false;
        }

        #endregion
    }
}
