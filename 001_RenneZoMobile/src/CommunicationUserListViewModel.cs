/*
 * Fills UserList once, from the constructor, with every user the user service returns for the
 * AGENT role, turned into HomeValueListItem rows for display.
 */
using System;
using System.Collections.ObjectModel;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The agents the user can start a conversation with.
    /// </summary>
    public class CommunicationUserListViewModel : BaseViewModel
    {
        private string _pageTitle;
        private ObservableCollection<HomeValueListItem> _userList;

        IUserService UserService => DependencyService.Get<IUserService>();

        public CommunicationUserListViewModel()
        {
            PageTitle = LocalizationResources.communication;
            UserList = new ObservableCollection<HomeValueListItem>();
            // Fire-and-forget: GetUserData is async void, so the constructor returns with an empty
            // list and rows arrive later as the collection grows.
            GetUserData();
        }

        /// <summary>
        /// A null response leaves the list empty; the user's own profile is left out.
        /// </summary>
        private async void GetUserData()
        {
            try
            {
                // The role name passed is the enum member's name from ToString, that is, AGENT.
                var result = await UserService.GetUsersByRoleName(Roles.AGENT.ToString());
                if (result != null)
                {
                    foreach (var item in result)
                    {
                        // Null entries and the logged-in user's own record are skipped, so the
                        // user never appears as their own contact.
                        if (item == null || item.Id == Settings.LoggedInUserId)
                        {
                            continue;
                        }
                        // Rows are added one by one to the bound collection. Missing agent detail
                        // or address leaves those fields null, and a missing role list gives an
                        // empty UserRole.
                        UserList.Add(new HomeValueListItem
                        {
                            Id = item.Id,
                            Name = $"{item.FirstName} {item.LastName}".Trim(),
                            Image = string.IsNullOrEmpty(item.ProfilePicUrl) ? "no_profile_gray.png" : item.ProfilePicUrl,
                            UserRole = item.Roles != null ? string.Join(",", item.Roles) : string.Empty,
                            Description = item.AgentDetail?.BrokerageFirm,
                            LicenseNumber = item.AgentDetail?.LicenseNumber,
                            State = item.Address?.StateProvince,
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows added before a failure stay in the list.
                ex.LogException();
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public ObservableCollection<HomeValueListItem> UserList
        {
            get { return _userList; }
            set
            {
                _userList = value;
                OnPropertyChanged(nameof(UserList));
            }
        }
    }
}
