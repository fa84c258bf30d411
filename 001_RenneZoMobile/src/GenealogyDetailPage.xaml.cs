/*
 * Drives a genealogy drill-down page. Tapping a member in the main list loads that member's
 * downline and, if any came back, appends the member to AgentData as a breadcrumb. Tapping a
 * breadcrumb reloads that member's downline and trims every crumb after it, while a crumb with no
 * UserId pops the page. Both handlers load through GetGenealogyUserdata, which replaces the list
 * only when users are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenealogyDetailPage : CustomPage
    {
        #region Fields

        GenealogyDetailViewModel viewModel;
        TreeNodeItem _treeData;
        /// <summary>
        /// Resolved once per page instance; every downline lookup goes through this service.
        /// </summary>
        IMLMUserAggregateCommission UserAggressionCommission = DependencyService.Get<IMLMUserAggregateCommission>();
        #endregion
        #region Constructor
        public GenealogyDetailPage(TreeNodeItem treeData, string userCount)
        {
            _treeData = treeData;
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            viewModel = new GenealogyDetailViewModel(treeData, userCount);

            BindingContext = viewModel;

            SlideMenu = new SellerSlidingPanel();
        }
        #endregion
        #region Method

        private async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            GenealogyData data = e.Item as GenealogyData;

            // Only members that have at least one downline user become breadcrumbs, so tapping a
            // leaf leaves the current list in place.
            if ( await GetGenealogyUserdata(data) > 0)
            {
                viewModel.AgentData.Add(new GenealogyData { UserId = data.UserId, Agentname = data.AgentDescription, IsVisibleArrow = true });
            }
        }

        private async void Handle_ItemTapped_Agent(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            GenealogyData data = e.ItemData as GenealogyData;
            
            if (data.UserId != null)
            {
                await GetGenealogyUserdata(data);
                
                var index = viewModel.AgentData.ToList().FindIndex(x => x.UserId == data.UserId);
                // Example: crumbs [A, B, C, D] and tapping B gives index 1, so indexes 3 and 2 are
                // removed, leaving [A, B].
                for (int i = viewModel.AgentData.Count - 1; i > index; i--)
                {
                    viewModel.AgentData.RemoveAt(i);
                }
            }
            else
                App.Current.MainPage.Navigation.PopAsync();

        }

        private async System.Threading.Tasks.Task<int> GetGenealogyUserdata(GenealogyData data)
        {
            int count = 0;
            List<GenealogyUser> genealogyUsers = await UserAggressionCommission.GetGenealogyUsers(data.UserId);

            if (genealogyUsers != null && genealogyUsers.Count > 0)
            {
                count = genealogyUsers.Count;
                // Clearing happens only after a non-empty result, so an empty or null reply keeps
                // the previous list visible.
                viewModel.GenealogyData.Clear();

                foreach (GenealogyUser user in genealogyUsers)
                {

                    viewModel.GenealogyData.Add(new GenealogyData { UserId = user.Id, Agentname = user.Properties?.FirstName[0].Value, AgentDescription = user.Properties?.LastName[0].Value });

                }

            }

            return count;

        }
        #endregion
    }
}
