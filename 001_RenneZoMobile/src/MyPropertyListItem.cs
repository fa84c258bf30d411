/*
 * Bindable row for a property list. Name, Price and IsEnabled each store the value and call
 * OnPropertyChanged with their own name, so a bound view refreshes.
 */
namespace RenneZo.Mobile
{
    public class MyPropertyListItem : BaseViewModel
    {
        string _name;
        string _price;
        private bool _isEnabled;

        public MyPropertyListItem()
        {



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
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
                OnPropertyChanged(nameof(Price));
            }
        }
        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged, because it does no equality check.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }
    }
}
