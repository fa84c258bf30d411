/*
 * Builds the dashboard carousel for the current role. Only the MLM role gets a page, holding a new
 * CyviRa, and a role title. Any other role leaves Pages empty and RoleTitle null.
 */
using System.Collections.ObjectModel;
using RenneZo.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class UserDashboardViewModel : BaseViewModel
    {
        /// <summary>
        /// Items for the dashboard carousel; they are added in the constructor and depend on
        /// Settings.SelectedRole at that moment.
        /// </summary>
        public ObservableCollection<DashboardCarousalModel> Pages;
        string _roleTitle;

        #region Constructor
        public UserDashboardViewModel()
        {
            Pages = new ObservableCollection<DashboardCarousalModel>();
            if (Settings.SelectedRole==Roles.MLM)
            {
                    Pages.Add(new DashboardCarousalModel { CyviRa = new CyviRa() });
                    RoleTitle = AppResources.LocalizationResources.keeXpert;
            }            
        }
        #endregion

        #region Public Properties

        public string RoleTitle
        {
            get
            {
                return _roleTitle;
            }
            set
            {
                _roleTitle = value;
                OnPropertyChanged("RoleTitle");
            }
        }    
        #endregion
    }

    /// <summary>
    /// One dashboard carousel item. It wraps a single CyviRa and raises a change when that is
    /// replaced.
    /// </summary>
    public class DashboardCarousalModel :BaseViewModel {
        CyviRa _cyvira;

        public CyviRa CyviRa
        {
            get
            {
                return _cyvira;
            }
            set
            {
                _cyvira = value;
                OnPropertyChanged("CyviRa");
            }
        }
    }
}
