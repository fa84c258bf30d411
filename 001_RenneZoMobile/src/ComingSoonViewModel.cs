/*
 * Holds the title and bottom-tab items for a placeholder page. The tabs depend on
 * Settings.SelectedRole and the optional parent tab.
 */
using System.Collections.ObjectModel;
using RenneZo.Models;
using Xamarin.Forms;
namespace RenneZo.Mobile
{
    public class ComingSoonViewModel : BaseViewModel
    {
        #region Private variables and properties

        private string _pageTitle;
        private ObservableCollection<BottomTabModel> _tabData;

       #endregion
        public ComingSoonViewModel(string pageTitle, ParentTab parentTab = ParentTab.None)
        {
            PageTitle = pageTitle;

            // A VENDOR always gets tabs: the parent's sub-tabs when a parent is given, otherwise
            // the top-level tabs. A HOMEOWNER gets sub-tabs only when a parent is given. Any other
            // case leaves TabData null.
            if (Settings.SelectedRole == Roles.VENDOR)
            {
                if (parentTab != ParentTab.None)
                    TabData = BottomTabNavigation.GetSubTabData(parentTab);
                else
                    TabData = BottomTabNavigation.GetTabData();
            }

            else if (Settings.SelectedRole == Roles.HOMEOWNER && parentTab != ParentTab.None)
                TabData = BottomTabNavigation.GetSubTabData(parentTab);
        }
        #region Public Function
        /// <summary>
        /// Stamps the same id on every tab as its CommandParameter. A null or empty id leaves the
        /// tabs unchanged. Call this only after the constructor has set TabData; a null TabData
        /// throws here.
        /// </summary>
        public void SetTabData(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                for (int i = 0; i < TabData.Count; i++)
                {
                    TabData[i].CommandParameter = id;
                }
            }

        }
        #endregion

        #region Public Properties

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }

            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get
            {
                return _tabData;
            }

            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
        }
        #endregion
    }
}
