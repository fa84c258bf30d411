/*
 * Backs the detail page opened from a genealogy tree node and keeps two lists. AgentData is a
 * short path that starts with the logged-in user's display name. GenealogyData holds the users
 * returned for the tapped node's id. The load starts in the constructor and fills both lists when
 * the service answers.
 */
using System.Collections.ObjectModel;

namespace RenneZo.Mobile
{
    public class GenealogyDetailViewModel : BaseViewModel
    {
        #region --Constructor--
        public GenealogyDetailViewModel(TreeNodeItem treeData, string userCount)
        {
            _treeData = treeData;
            PageTitle = AppResources.LocalizationResources.genealogy;
            AgentData = new ObservableCollection<GenealogyData>();
            // This entry is seeded before the load, so it is present even when the request returns
            // null.
            AgentData.Add(new GenealogyData() { Agentname = Settings.LoggedInUserDetails?.DisplayName, IsVisibleArrow = false });
            GenealogyData = new ObservableCollection<GenealogyData>();
            GetGenealogyData();
            
            
        }
        #endregion
        #region --PrivateFields--
        private ObservableCollection<GenealogyData> _genealogyData;
        private ObservableCollection<GenealogyData> _agentData;
        private string _pageTitle;
        private TreeNodeItem _treeData;
        IMLMUserAggregateCommission UserAggressionCommission = Xamarin.Forms.DependencyService.Get<IMLMUserAggregateCommission>();
        #endregion

        #region --PrivateMethod--
        /// <summary>
        /// An async void method, so the constructor returns at once and the collections fill in
        /// later, with each Add reported to the view. Names come from the first FirstName and
        /// LastName values and are null when Properties is null.
        /// </summary>
        private async void GetGenealogyData()
        {
            var genealogyUsersList = await UserAggressionCommission.GetGenealogyUsers(_treeData.UserId);
            if (genealogyUsersList != null)
            {
                foreach (var item in genealogyUsersList)
                {
                    GenealogyData.Add(new GenealogyData() { UserId = item.Id, Agentname = item.Properties?.FirstName[0].Value, AgentDescription = item.Properties?.LastName[0].Value });
                }
                // Added only after a non-null list and after all the rows, so it becomes the
                // second entry in AgentData. Its name is the node's AgentDescription, which the
                // tree fills from the last name.
                AgentData.Add(new GenealogyData() { UserId = _treeData.UserId, Agentname = _treeData.AgentDescription, IsVisibleArrow = true });
            }
        }

        #endregion

        #region --PublicFields
        public ObservableCollection<GenealogyData> GenealogyData 
        {
            get
            {
                return _genealogyData;
            }
            set
            {
                _genealogyData = value;
                OnPropertyChanged(nameof(GenealogyData));
            }
        }
        public ObservableCollection<GenealogyData> AgentData
        {
            get
            {
                return _agentData;
            }
            set
            {
                _agentData = value;
                OnPropertyChanged(nameof(AgentData));
            }
        }
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }
        #endregion

    }
}
