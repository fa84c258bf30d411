/*
 * Holds the text and icon for an event confirmation screen and decides where Continue leads. The
 * constructor stores the message, the description and the success flag, and picks the icon name
 * from that flag. TapOnContinueBtn chooses the destination from the object passed as classType
 * and, failing that, from Settings.SelectedRole.
 */
using System.Windows.Input;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Event confirmation view model.
    /// </summary>
    public class EventConfirmationViewModel : BaseViewModel
    {
        #region View Binding Public Properties        
        private string _confirmTitle;
        private string _confirmDescription;
        private string _confirmBindImage;
        /// <summary>
        /// True marks a success confirmation. It picks the icon and, for calendar callers, decides
        /// whether Continue goes to CommonCalendarPage or just pops.
        /// </summary>
        private bool _confirmImage;
        #endregion

        /// <summary>
        /// Register Command
        /// </summary>
        public ICommand ContinueCommand { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public EventConfirmationViewModel(string confirmMessage, string confirmDescription, bool confirmImage, object classType = null)
        {
            ConfirmMessage = confirmMessage;
            ConfirmDescription = confirmDescription;
            ConfirmImage = confirmImage;
            // Kept only so its runtime type can be tested when Continue is tapped; null falls
            // through to the role checks.
            _classType = classType;
            // Mock data mode always shows the complete icon, even when confirmImage is false.
            if (confirmImage || App.UseMockDataStore)
            {
                ConfirmBindImage = "ic_complete.png";
            }
            else
            {
                ConfirmBindImage = "ic_Requests.png";
            }
            ContinueCommand = new Command(TapOnContinueBtn);
        }

        private object _classType;
        private async void TapOnContinueBtn(object obj)
        {
            // A CommonCalendarEventViewmodel caller goes to CommonCalendarPage on success and pops
            // back one page on failure, whatever the role.
            if (_classType is CommonCalendarEventViewmodel)
            {
                if (ConfirmImage)
                {
                    await Utility.GoToPage(typeof(CommonCalendarPage));
                }
                else
                {
                    await App.Current.MainPage.Navigation.PopAsync();
                }
            }
            else if (Settings.SelectedRole == Roles.SELLER)
            {
                // Sellers go to PropertyCalendarPage and buyers to ForSaleViewListingPage; for any
                // other role Continue does nothing.
                await Utility.GoToPage(typeof(PropertyCalendarPage));
            }
            else if (Settings.SelectedRole == Roles.BUYER)
            {
                await Utility.GoToPage(typeof(ForSaleViewListingPage));
            }
        }

        #region View Binding Public Properties
        public string ConfirmMessage
        {
            get { return _confirmTitle; }
            set
            {
                _confirmTitle = value;
                OnPropertyChanged("ConfirmMessage");
            }
        }

        public string ConfirmDescription
        {
            get { return _confirmDescription; }
            set
            {
                _confirmDescription = value;
                OnPropertyChanged("ConfirmDescription");
            }
        }


        public bool ConfirmImage
        {
            get { return _confirmImage; }
            set
            {
                _confirmImage = value;
                OnPropertyChanged("ConfirmImage");
            }
        }

        public string ConfirmBindImage
        {
            get
            {
                return _confirmBindImage;
            }
            set
            {
                _confirmBindImage = value;
                OnPropertyChanged("ConfirmBindImage");
            }
        }
        #endregion
    }
}
