/*
 * Bindable row with a display Name and an Items text, each raising a property change when set,
 * used by Building's BuildingItems list.
 */
namespace RenneZo.Mobile
{
    public class HomeDetailListItem : BaseViewModel
    {
        private string _name;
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

        private string _items;
        public string Items
        {
            get
            {
                return _items;
            }

            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }
    }
}
