using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A phone contact in the recipient lists, which the user ticks on and off.
    /// </summary>
    public class ContactListItemValue : BaseViewModel
    {
        bool _isSelected;

        public string Name { get; set; }

        public string Email { get; set; }

        public string MobileNumber { get; set; }

        /// <summary>
        /// The group the contact is listed under: the upper-case first letter of Name, or "#".
        /// </summary>
        public string Label
        {
            get { return string.IsNullOrEmpty(Name) ? "#" : Name.Substring(0, 1).ToUpper(); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CheckedStatusSingle));
            }
        }

        public ImageSource CheckedStatusSingle
        {
            get { return IsSelected ? "checkbox_selected.png" : "checkbox.png"; }
        }
    }
}
