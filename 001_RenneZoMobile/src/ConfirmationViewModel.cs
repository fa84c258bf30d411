/*
 * Backs a confirmation screen, holding the message, description, optional delivery date, status
 * image and button caption given to the constructor. The optional classType argument records which
 * flow opened the screen, and the continue command uses it to decide where to navigate next;
 * isInvoiceConf marks an invoice confirmation. Both values are only read after construction, never
 * changed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class ConfirmationViewModel : BaseViewModel
    {
        #region Instance Variables
        private string _confirmTitle;
        private string _confirmDescription;
        private string _deliverDate;
        private string _confirmBindImage;
        private string _buttonTitle;

        private bool _haveDeliverDate;
        private bool _confirmImage;
        private bool _isInvoiceConf;
        /// <summary>
        /// Holds either a view model instance or a string; it is only tested with is and Equals,
        /// never cast.
        /// </summary>
        private object _classType;
        #endregion

        #region Command
        public ICommand ContinueCommand { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// classType may be a view model or the string "PhotosAndVideos". When it is null and
        /// isInvoiceConf is false, the defaults apply: the plain continue caption, and a role
        /// dashboard on tap.
        /// </summary>
        public ConfirmationViewModel(string confirmMessage, string confirmDescription , bool haveDeliverDate , string deliverDate , bool confirmImage,bool isInvoiceConf = false , object classType = null)
        {
            _classType = classType;
            _isInvoiceConf = isInvoiceConf;
            ConfirmMessage = confirmMessage;
            ConfirmDescription = confirmDescription;
            HaveDeliverDate = haveDeliverDate;
            DeliverDate = deliverDate;
            // When App.UseMockDataStore is set, the completed image is shown whatever confirmImage
            // says.
            if(confirmImage || App.UseMockDataStore)
            {
                ConfirmBindImage = "ic_complete_white.png";
            }
            else
            {
                ConfirmBindImage = "ic_Requests.png";
            }
            // The invoice-creation flow is checked first, so it gets the go-to-requests caption
            // even when isInvoiceConf is also true.
            if (_classType is CreateInvoiceUserViewModel)
            {
                ButtonTitle = LocalizationResources.gotoMyRequest;
            }
            else if (_isInvoiceConf)
            {
                ButtonTitle = LocalizationResources.gotoMyInvoices;
            }
            else
            {
                ButtonTitle = LocalizationResources.btnContinue;
            }
            ContinueCommand = new Command(TapOnContinueBtn);
        }
        #endregion

        #region Properties
        public string ConfirmMessage
        {
            get => _confirmTitle;
            set
            {
                _confirmTitle = value;
                OnPropertyChanged("ConfirmMessage");
            }
        }
        public string ConfirmDescription
        {
            get => _confirmDescription;
            set
            {
                _confirmDescription = value;
                OnPropertyChanged("ConfirmDescription");
            }
        }
        public string DeliverDate
        {
            get => _deliverDate;
            set
            {
                _deliverDate = value;
                OnPropertyChanged("DeliverDate");
            }
        }
        public bool HaveDeliverDate
        {
            get => _haveDeliverDate;
            set
            {
                _haveDeliverDate = value;
                OnPropertyChanged("HaveDeliverDate");
            }
        }
        public bool ConfirmImage
        {
            get => _confirmImage;
            set
            {
                _confirmImage = value;
                OnPropertyChanged("ConfirmImage");
            }
        }
        public string ConfirmBindImage
        {
            get => _confirmBindImage;
            set
            {
                _confirmBindImage = value;
                OnPropertyChanged("ConfirmBindImage");
            }
        }
        public string ButtonTitle
        {
            get => _buttonTitle;
            set
            {
                _buttonTitle = value;
                OnPropertyChanged("ButtonTitle");
            }
        }
        /// <summary>
        /// Tablets get 160; other idioms get a third of the screen width less 20, e.g. 360 / 3 - 20
        /// = 100, which ButtonCornerRadius halves to 50 for a round button.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 160;

				return ScreenSize.ScreenWidth / 3 - 20;
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
        #endregion

        #region Tap Events

        /// <summary>
        /// Tests classType against each known flow from top to bottom and navigates to the page for
        /// the first match, so branch order decides the target. Anything unmatched that is not an
        /// invoice confirmation lands on the role's dashboard.
        /// </summary>
        private async void TapOnContinueBtn(object obj)
        {
            if(_classType is CreateInvoiceUserViewModel)
            {
               await Utility.GoToPage(typeof(VendorQuotesPage));
            }
            else if(_classType is OpenHouseAdditionalRecipientsViewModel)
            {
                await Utility.GoToPage(typeof(OpenHouseEventPage));
            }
            else if (_classType is SignageViewModel)
            {
                await Utility.GoToPage(typeof(SignagePage));
            }
            else if (_classType is LockBoxViewModel)
            {
                await Utility.GoToPage(typeof(LockBoxPage));
            }
            else if (_classType is HomeInspectionViewModel)
            {
                await Utility.GoToPage(typeof(HomeInspectionPage));
            }
            else if (_classType is EngageAgentViewModel)
            {
                await Utility.GoToPage(typeof(EngageAgentPage));
            }
            else if (_classType is AddAvailabilityPropertyViewModel)
            {
                await Utility.GoToPage(typeof(PropertyCalendarPage));
            }
            else if (_classType is PhotosVideoViewModel)
            {
                await Utility.GoToPage(typeof(PhotosVideoPage));
            }
            else if (_classType is VerificationTabModel)
            {
                await Utility.GoToPage(typeof(HomeValuePage));
            }
            else if (_classType is EngageAgentListingViewModel)
            {
                await Utility.GoToPage(typeof(MyPropertyPage));
            }
            else if (_classType is HomeInspectionViewModel || _classType is HomeServiceRequestViewModel)
            {
                // Sellers and homeowners go back to their property page; every other role goes to
                // the for-sale map.
                if (Settings.SelectedRole == Models.Roles.SELLER || Settings.SelectedRole == Models.Roles.HOMEOWNER)
                {
                    //My Property page
                    await Utility.GoToPage(typeof(MyPropertyPage));
                }
                else
                {
                    //For Sale map
                    await Utility.GoToPage(typeof(ForSaleMapPage));
                }
            }
            else if (Equals("PhotosAndVideos", _classType))
            {
                await Utility.GoToPage(typeof(PhotosVideoSelectionPage));
            }
            else if (_classType is AddEventReviewInvitationViewModel)
            {
                await Utility.GoToPage(typeof(ScheduleDayViewPage));
            }
            else if (_classType is ProfLocationViewModel)
            {
                // Same role split as above: sellers and homeowners go to the property page, and
                // all others go to the for-sale map.
                if (Settings.SelectedRole == Models.Roles.SELLER || Settings.SelectedRole == Models.Roles.HOMEOWNER)
                    await Utility.GoToPage(typeof(MyPropertyPage));
                else
                    await Utility.GoToPage(typeof(ForSaleMapPage));
            }
            else if (_isInvoiceConf)
            {
                // Invoice confirmations route by role: sellers go to their invoices and vendors to
                // the vendor invoices; for any other role no navigation takes place.
                if (Settings.SelectedRole == Models.Roles.SELLER)
                {
                    await Utility.GoToPage(typeof(InvoicesPage));
                }
                else if (Settings.SelectedRole == Models.Roles.VENDOR)
                {
                    await Utility.GoToPage(typeof(VendorInvoicesPage));
                }
            }
            else
            {
                await Utility.GoToRoleRespectiveDashBoard();
            }
         
        }
        #endregion 
    }
}
