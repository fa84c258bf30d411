/*
 * Shows the logged-in agent's professional details, read from the locally cached user profile,
 * along with a back command and the bottom tab bar. The constructor sets only the title, the
 * command and the tabs. The detail properties stay null until BindData is called, and each setter
 * raises a change notification for binding.
 */
using System.ComponentModel;
using System.Windows.Input;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace RenneZo.Mobile
{
    public class AgentProfessionViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _description;
        private string _mainPhotoUrl;
        private string _licenceNumber;
        private string _brokerageFirm;
        private string _brokeragerLicenceNumber;
        private string _yearInBusiness;
        public ICommand BackCommand { get; private set; }

        private ObservableCollection<BottomTabModel> _tabData;
        public AgentProfessionViewModel()
        {
            PageTitle = LocalizationResources.myprofession;
            BackCommand = new Command(TapOnbackBtn);
            TabData = BottomTabNavigation.GetTabData(false);
        }

        /// <summary>
        /// Reads the cached UserProfileRequest. When the profile or its AgentDetail is missing,
        /// nothing is assigned and earlier values remain. An empty business picture URL falls back
        /// to a bundled placeholder; otherwise the URL goes through Utility.ValidateURL.
        /// </summary>
        public void BindData()
        {
            var userResponse = SQLClient<UserProfileRequest>.Instance.Get();
            if (userResponse != null && userResponse.AgentDetail != null)
            {
                var agentDetail = userResponse.AgentDetail;
                Description = agentDetail.BusinessReason;
                MainPhotoUrl = string.IsNullOrEmpty(agentDetail.BusinessPicUrl) ? "HomePlaceholder.png" : Utility.ValidateURL(agentDetail.BusinessPicUrl);
                LicenceNumber = agentDetail.LicenseNumber;
                BrokerageFirm = agentDetail.BrokerageFirm;
                BrokerageLicenceNumber = agentDetail.BrokerageLicenseNumber;
                YearInBusiness = agentDetail.YearsInBusiness;
            }
        }

        /// <summary>
        /// Pops the current page from the main page's navigation stack. The returned task is not
        /// awaited, so the handler returns before the pop completes.
        /// </summary>
        void TapOnbackBtn(object obj)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
        }
        public string MainPhotoUrl
        {
            get => _mainPhotoUrl;
            set
            {
                _mainPhotoUrl = value;
                OnPropertyChanged("MainPhotoUrl");
            }
        }
        public string LicenceNumber
        {
            get => _licenceNumber;
            set
            {
                _licenceNumber = value;
                OnPropertyChanged("LicenceNumber");
            }
        }
        /// <summary>
        /// The getter and setter use _brokeragerLicenceNumber. The name passed to OnPropertyChanged
        /// must stay equal to this property name for bindings to refresh.
        /// </summary>
        public string BrokerageLicenceNumber
        {
            get => _brokeragerLicenceNumber;
            set
            {
                _brokeragerLicenceNumber = value;
                OnPropertyChanged("BrokerageLicenceNumber");
            }
        }
        public string BrokerageFirm
        {
            get => _brokerageFirm;
            set
            {
                _brokerageFirm = value;
                OnPropertyChanged("BrokerageFirm");
            }
        }
        public string YearInBusiness
        {
            get => _yearInBusiness;
            set
            {
                _yearInBusiness = value;
                OnPropertyChanged("YearInBusiness");
            }
        }
    }
}
