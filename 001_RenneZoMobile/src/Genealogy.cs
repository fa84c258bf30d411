/*
 * Builds the genealogy tree for the logged-in user: a root node filled from the stored user
 * details, with one child per user returned by the commission service. Loading starts from the
 * constructor and is not awaited. When it finishes, the root's children are replaced and a
 * RefreshData message carrying the tree is sent through MessagingCenter. Tapping a child then
 * opens its detail page along with the user count.
 */
using RenneZo.Mobile.AppResources;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class Genealogy : BaseViewModel
    {
        #region --Constructor--
        public Genealogy()
        {
            // Only the root shows the licence, the state and the button. The user details are read
            // with null-conditional access, so a missing agent detail is formatted as an empty
            // slot in the localized strings.
            Mytree = new TreeNodeItem() { UserId = Settings.LoggedInUserId, AgentName = Settings.LoggedInUserDetails?.FirstName, AgentDescription = Settings.LoggedInUserDetails?.LastName, IsExpanded = true, IsVisibleState = true, IsVisbleButton = true, IsVisibleLicence = true, LicenceNumber = string.Format(LocalizationResources.licenseNumber,Settings.LoggedInUserDetails?.AgentDetail?.LicenseNumber), State = string.Format(LocalizationResources.stateValue, Settings.LoggedInUserDetails?.AgentDetail?.State) };
            // Fire-and-forget: Mytree exists but has no children until the request returns.
            GetData();
            
        }
        #endregion

        #region --PrivateField--
        private TreeNodeItem _mytree;
        /// <summary>
        /// Resolved from DependencyService once per instance, when the field is initialized.
        /// </summary>
        IMLMUserAggregateCommission UserAggressionCommission = DependencyService.Get<IMLMUserAggregateCommission>();
        private string _userCount;

        #endregion

        #region --PublicField--
        public TreeNodeItem Mytree
        {
            get
            {
                return _mytree;
            }
            set
            {
                _mytree = value;
                OnPropertyChanged(nameof(Mytree));
            }
        }
        private async void GetData()
        {
            await GetGenealogyData(Mytree);
        }
        /// <summary>
        /// The request always uses the logged-in user's id, not treeNodeItem.UserId; the node
        /// passed in only receives the results. On a null list, the tree and the count are left as
        /// they were.
        /// </summary>
        private async Task GetGenealogyData(TreeNodeItem treeNodeItem)
        {
            var genealogyUsersList = await UserAggressionCommission.GetGenealogyUsers(Settings.LoggedInUserId);
            if (genealogyUsersList != null)
            {
                // Clearing first keeps a repeated load from duplicating the children.
                treeNodeItem.Children.Clear();
                GenealogyUserCount = Convert.ToString(genealogyUsersList.Count);
                foreach (var item in genealogyUsersList)
                {
                    // If Properties is null, both names are null. Otherwise the first entry of the
                    // FirstName list and of the LastName list is used.
                    var treeNodeItems = new TreeNodeItem()
                    {
                        UserId = item.Id,
                        AgentName = item.Properties?.FirstName[0].Value,
                        AgentDescription = item.Properties?.LastName[0].Value,
                        IsExpanded = true,
                        IsVisbleButton = false,
                        IsVisibleState = false,
                        IsVisibleLicence = false
                    };
                    // The handler reads GenealogyUserCount at tap time and passes it on together
                    // with the tapped node.
                    treeNodeItems.TreeNodeClicked += (TreeNodeItem sender) =>
                    {
                        Application.Current.MainPage.Navigation.PushAsync(new GenealogyDetailPage(sender, GenealogyUserCount));
                    };
                    treeNodeItem.Children.Add(treeNodeItems, true);
                }
                // Subscribers receive the whole tree, not just the new children.
                MessagingCenter.Send((App)Application.Current, "RefreshData", Mytree);
                OnPropertyChanged(nameof(Mytree));
                
            }
        }
        public string GenealogyUserCount
        {
            get
            {
                return _userCount;
            }
            set
            {
                _userCount = value;
                OnPropertyChanged(nameof(GenealogyUserCount));
            }
        }
        #endregion
    }
}
