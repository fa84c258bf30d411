/*
 * Shows one agent's business details from a list item that is passed in, copied once into bindable
 * properties at construction. Nothing is written back to the item.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class AgentDetailViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _description;
        private string _mainPhotoUrl;
        private string _licenceNumber, _brokerageFirm, _brokeragerLicenceNumber, _yearInBusiness;
        private HomeValueListItem _listdata;
        /// <summary>
        /// listdata must not be null, because BindData reads it straight away.
        /// </summary>
        public AgentDetailViewModel(HomeValueListItem listdata)
        {
             _listdata = listdata;
            PageTitle = AppResources.LocalizationResources.agentDetail;
             BindData();
        }

        private void BindData()
        {
            // Only null falls back to the placeholder image; an empty URL is passed through
            // unchanged.
            MainPhotoUrl = _listdata.BusinessPicUrl != null ? _listdata.BusinessPicUrl : "Home.png";
            LicenceNumber = _listdata.LicenseNumber;
            BrokerageFirm = _listdata.BrokerageFirm;
            BrokerageLicenceNumber = _listdata.BrokerageLicenceNumber;
            YearInBusiness = _listdata.YearInBusiness;
            Description = _listdata.Description;
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; OnPropertyChanged("PageTitle"); }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }

        public string MainPhotoUrl
        {
            get { return _mainPhotoUrl; }
            set { _mainPhotoUrl = value; OnPropertyChanged("MainPhotoUrl"); }
        }

        public string LicenceNumber
        {
            get { return _licenceNumber; }
            set { _licenceNumber = value; OnPropertyChanged("LicenceNumber"); }
        }
        public string BrokerageLicenceNumber
        {
            get { return _brokeragerLicenceNumber; }
            set { _brokeragerLicenceNumber = value; OnPropertyChanged("BrokerageLicenceNumber"); }
        }
        public string BrokerageFirm
        {
            get { return _brokerageFirm; }
            set { _brokerageFirm = value; OnPropertyChanged("BrokerageFirm"); }
        }

        public string YearInBusiness
        {
            get { return _yearInBusiness; }
            set { _yearInBusiness = value; OnPropertyChanged("YearInBusiness"); }
        }
    }
}
