/*
 * Bindable row model for list and carousel items, filled from agent, property or vendor data.
 * Every property setter stores the value and raises a change notification each time, even when the
 * value is unchanged. IsSelected and IsSelectedAssign each drive two computed properties, a button
 * colour and a localized button title. Their setters also raise notifications for those dependents
 * so that bound buttons repaint. VerificationTabModel.LoadUserList builds these items from agent
 * profiles, and TapOnSubmitButton reads IsSelected and IsSelectedAssign back when it submits.
 */
using System;
using System.Collections.Generic;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class HomeValueListItem : BaseViewModel
    {
        private string _image;
        private string _name;
        private string _city;
        private string _money;
        private string _zip;
        private string _address;
        private string _items;
        private string _state;
        private string _squareft;
        /// <summary>
        /// Nullable, so an item can carry no date, and bindings to Date then receive null.
        /// </summary>
        private DateTime? _date;
        private string _companyName;
        private string _licenseNumber;
        private string _phone;
        private string _email;
        private string _id;
        /// <summary>
        /// Holds a colour as a string, unlike _selectedBackground, which holds a Color; nothing in
        /// this class converts between them.
        /// </summary>
        private string _assignBackgroundColor;
        private bool _isBorderVisible;
        private bool _isSelected;
        private bool _isEnabled;
        private bool _isSelectedAssign;
        private Color _selectedBackground;
        private string _assignId;
        private string _selectedId;
        private string _propertyId;
        private string _listingId;
        private string _externalListingId;      
        private string _userRole;
        private string _externalPropertyId;
        private bool _isVisibleAssignBtn;
        private bool _isVisibleBuyer;
        private bool _isVisibleSeller;
        /// <summary>
        /// Only replacing the whole list raises a notification, because adding to or removing from
        /// a List&lt;string&gt; is not observable.
        /// </summary>
        private List<string> _photoUrls;
        private CustomPin _mapPin;
        private string _brokerageLicenceNumber;
        private string _brokerageFirm;
        private string _yearInBusiness;
        private string _description;
        private string _businessPicUrl;
        private List<HoursofOperation> _hourofOpertion;
        /// <summary>
        /// This field is public, so code that writes it directly skips the VendorDetail setter and
        /// raises no change notification.
        /// </summary>
        public VendorDetail _vendorDetail; 

        #region Observable Properties

        /// <summary>
        /// LoadUserList sets this to the agent's profile picture URL, or to a bundled gray
        /// placeholder file name when that URL is null.
        /// </summary>
        public string Image
        {
            get { return _image; }
            set
            {
                _image = value;
                OnPropertyChanged(nameof(Image));
            }
        }

        public List<string> PhotoUrls
        {
            get { return _photoUrls; }
            set
            {
                _photoUrls = value;
                OnPropertyChanged(nameof(PhotoUrls));
            }
        }

        /// <summary>
        /// LoadUserList never leaves this null for agents: a missing display name becomes an empty
        /// string.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                OnPropertyChanged(nameof(City));
            }
        }

        public DateTime? Date
        {
            get { return _date; }
            set
            {
                _date = value;
                OnPropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// Stored as text, so any currency formatting is done by whoever sets it.
        /// </summary>
        public string Money
        {
            get { return _money; }
            set
            {
                _money = value;
                OnPropertyChanged(nameof(Money));
            }
        }

        public string Zip
        {
            get { return _zip; }
            set
            {
                _zip = value;
                OnPropertyChanged(nameof(Zip));
            }
        }

        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }
        public string State
        {
            get { return _state; }
            set
            {
                _state = value;
                OnPropertyChanged(nameof(State));
            }
        }


        public string Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public string CompanyName
        {
            get { return _companyName; }
            set
            {
                _companyName = value;
                OnPropertyChanged(nameof(CompanyName));
            }
        }

        public string SelectedId
        {
            get { return _selectedId; }
            set
            {
                _selectedId = value;
                OnPropertyChanged(nameof(SelectedId));
            }
        }
        public string AssignId
        {
            get { return _assignId; }
            set
            {
                _assignId = value;
                OnPropertyChanged(nameof(AssignId));
            }
        }

        public string PropertyId
        {
            get { return _propertyId; }
            set
            {
                _propertyId = value;
                OnPropertyChanged(nameof(PropertyId));
            }
        }

        public string ListingId
        {
            get { return _listingId; }
            set
            {
                _listingId = value;
                OnPropertyChanged(nameof(ListingId));
            }
        }

        public string ExternalListingId
        {
            get { return _externalListingId; }
            set
            {
                _externalListingId = value;
                OnPropertyChanged(nameof(ExternalListingId));
            }
        }

        public string LicenseNumber
        {
            get { return _licenseNumber; }
            set
            {
                _licenseNumber = value;
                OnPropertyChanged(nameof(LicenseNumber));
            }
        }

        /// <summary>
        /// LoadUserList stores the phone number already formatted with the ###-###-#### mask
        /// through Utility.FormatPhoneNumber.
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                OnPropertyChanged(nameof(Phone));
            }
        }

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        /// <summary>
        /// VerificationTabModel uses this as the agent's user id. The Ids of selected items become
        /// SelectedAgentIds, and the Id of the assigned item becomes AssignedAgentId.
        /// </summary>
        public string Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }
       
        public string UserRole
        {
            get { return _userRole; }
            set
            {
                _userRole = value;
                OnPropertyChanged(nameof(UserRole));
            }
        }

        public bool IsBorderVisible
        {
            get { return _isBorderVisible; }
            set
            {
                _isBorderVisible = value;
                OnPropertyChanged(nameof(IsBorderVisible));
            }
        }

        /// <summary>
        /// Selection flag for the select button. Besides its own notification, the setter raises
        /// ButtonBackground and ButtonTitle, which are computed from this flag and have no setters.
        /// Without those extra calls the button would keep its old colour and text. Submitting
        /// sends the Ids of all items that have this flag set.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                OnPropertyChanged(nameof(ButtonBackground));
                OnPropertyChanged(nameof(ButtonTitle));
            }
        }

        /// <summary>
        /// Assignment flag for the assign button, using the same dependent-notification pattern:
        /// the setter also raises AssignButtonBackGround and AssignButtonTitle. Submitting uses
        /// only the first item in the list that has this flag set.
        /// </summary>
        public bool IsSelectedAssign
        {
            get { return _isSelectedAssign; }
            set
            {
                _isSelectedAssign = value;
                OnPropertyChanged(nameof(IsSelectedAssign));
                OnPropertyChanged(nameof(AssignButtonBackGround));
                OnPropertyChanged(nameof(AssignButtonTitle));
            }
        }

        /// <summary>
        /// Green when assigned and yellow otherwise; the hex strings from ColorResources are parsed
        /// on every read. AssignButtonTitle below follows the same flag, switching between the
        /// unassign and assign texts.
        /// </summary>
        public Color AssignButtonBackGround => IsSelectedAssign ? Color.FromHex(ColorResources.btnGreen) : Color.FromHex(ColorResources.btnYellowBg);
        public string AssignButtonTitle => IsSelectedAssign ? LocalizationResources.unassign : LocalizationResources.assign;

        /// <summary>
        /// Independent of IsSelected and IsSelectedAssign; no other property here reads it.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// Same green/yellow rule as AssignButtonBackGround, but keyed on IsSelected. It is
        /// recomputed on each read, so it relies on the IsSelected setter to announce changes.
        /// </summary>
        public Color ButtonBackground => IsSelected ? Color.FromHex(ColorResources.btnGreen) : Color.FromHex(ColorResources.btnYellowBg);

        /// <summary>
        /// Like ButtonBackground, this has no backing field and changes only through IsSelected.
        /// </summary>
        public string ButtonTitle => IsSelected ? LocalizationResources.selected : LocalizationResources.select;

        public Color SelectedBackground
        {
            get { return _selectedBackground; }
            set
            {
                _selectedBackground = value;
                OnPropertyChanged(nameof(SelectedBackground));
            }
        }

        /// <summary>
        /// LoadUserList sets this equal to IsSelected, so the assign button shows only for agents
        /// who were already selected when the list loaded. Later changes to IsSelected do not
        /// update this flag in this class.
        /// </summary>
        public bool IsVisibleAssignBtn
        {
            get { return _isVisibleAssignBtn; }
            set
            {
                _isVisibleAssignBtn = value;
                OnPropertyChanged(nameof(IsVisibleAssignBtn));
            }
        }

        public string AssignBackGroundColor
        {
            get { return _assignBackgroundColor; }
            set
            {
                _assignBackgroundColor = value;
                OnPropertyChanged(nameof(AssignBackGroundColor));
            }
        }

        /// <summary>
        /// Square footage is kept as text, like Money.
        /// </summary>
        public string SquareFt
        {
            get { return _squareft; }
            set
            {
                _squareft = value;
                OnPropertyChanged(nameof(SquareFt));
            }
        }

        /// <summary>
        /// IsVisibleBuyer and IsVisibleSeller are separate flags; nothing here keeps them
        /// exclusive, so both may be true.
        /// </summary>
        public bool IsVisibleBuyer
        {
            get { return _isVisibleBuyer; }
            set
            {
                _isVisibleBuyer = value;
                OnPropertyChanged(nameof(IsVisibleBuyer));
            }
        }

        public bool IsVisibleSeller
        {
            get { return _isVisibleSeller; }
            set
            {
                _isVisibleSeller = value;
                OnPropertyChanged(nameof(IsVisibleSeller));
            }
        }

        /// <summary>
        /// Replacing the pin raises a notification, but changes made inside the pin object do not.
        /// </summary>
        public CustomPin MapPin
        {
            get { return _mapPin; }
            set
            {
                _mapPin = value;
                OnPropertyChanged(nameof(MapPin));
            }
        }
        public List<HoursofOperation> HourofOperation
        {
            get { return _hourofOpertion; }
            set
            {
                _hourofOpertion = value;
                OnPropertyChanged(nameof(HourofOperation));
            }
        }

        public VendorDetail VendorDetail
        {
            get { return _vendorDetail; }
            set
            {
                _vendorDetail = value;
                OnPropertyChanged(nameof(VendorDetail));
            }
        }

        /// <summary>
        /// Text, not a number; LoadUserList copies the agent's YearsInBusiness straight through.
        /// </summary>
        public string YearInBusiness
        {
            get { return _yearInBusiness; }
            set
            {
                _yearInBusiness = value;
                OnPropertyChanged(nameof(YearInBusiness));
            }
        }


        public string BrokerageFirm
        {
            get { return _brokerageFirm; }
            set
            {
                _brokerageFirm = value;
                OnPropertyChanged(nameof(BrokerageFirm));
            }
        }
        
        public string BrokerageLicenceNumber
        {
            get { return _brokerageLicenceNumber; }
            set
            {
                _brokerageLicenceNumber = value;
                OnPropertyChanged(nameof(BrokerageLicenceNumber));
            }
        }
        
        
        /// <summary>
        /// LoadUserList fills this from the agent's BusinessReason.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        
        /// <summary>
        /// Unlike Image, this gets no placeholder when the URL is null.
        /// </summary>
        public string BusinessPicUrl
        {
            get { return _businessPicUrl; }
            set
            {
                _businessPicUrl = value;
                OnPropertyChanged(nameof(BusinessPicUrl));
            }
        }
        #endregion

    }
}
