/*
 * A bindable row for one invitee, raising a change notification on every property set. In the
 * shown code, CommonAdditionalRecipientViewModel creates these rows from its entry fields. At
 * submit it reads the email, mobile number, names and RolesValue back out to build the invite
 * request.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class InviteModel : BaseViewModel
    {

        private string _emailAddress;
        private string _roles;
        private string _roleValue;
        private string _mobileNumber;
        private string _name;
        private string _lastname;
 

        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }

            set
            {
                _emailAddress = value;
                OnPropertyChanged("EmailAddress");
            }
        }

        /// <summary>
        /// Localized display text for the invitee's role, not the value that is sent.
        /// </summary>
        public string Roles
        {
            get
            {
                return _roles;
            }

            set
            {
                _roles = value;
                OnPropertyChanged("Roles");
            }
        }

        /// <summary>
        /// Raw role string. At submit it is split on commas into one status entry per role.
        /// </summary>
        public string RolesValue
        {
            get
            {
                return _roleValue;
            }

            set
            {
                _roleValue = value;
                OnPropertyChanged("RolesValue");
            }
        }

        public string MobileNumber
        {
            get
            {
                return _mobileNumber;
            }

            set
            {
                _mobileNumber = value;
                OnPropertyChanged("MobileNumber");
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        public string LastName
        {
            get
            {
                return _lastname;
            }
            set
            {
                _lastname = value;
                OnPropertyChanged("LastName");
            }
        }

    }
}
