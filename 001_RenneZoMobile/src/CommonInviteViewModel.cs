/*
 * Drives a contact picker for inviting others: contacts are grouped under their labels into a
 * sorted, bindable list that a search box filters. The contacts come either from the list passed
 * to the constructor or from the device through Utility.GetContactList. FilterList keeps the full
 * grouped set while ContactList is what the view shows, and every change to SearchText or
 * ButtonText rebuilds ContactList from one of them. SelectedInviteOtherData is the list that
 * CommonInviteInfoViewModel appends validated invitees to.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class CommonInviteViewModel : BaseViewModel
    {
        #region Instance Variables        
        private string _searchText;
        private string _buttonText;
        private string _notes;
        private List<string> _alphabetList;
        private string _pageTitle;
        private ObservableCollection<BottomTabModel> _tabData;
        #endregion



        #region Properties
        private ObservableCollection<ContactListItemCollection> _contactList { set; get; }
        public ObservableCollection<ContactListItemCollection> FilterList { set; get; }
        public List<ContactListItemValue> ListItems { set; get; }
        public string SelectedRole { set; get; }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }
        public List<string> AlphabetList
        {
            get => _alphabetList;
            set
            {
                _alphabetList = value;
                OnPropertyChanged("AlphabetList");
            }
        }
        /// <summary>
        /// Setting the search text refilters at once, so each keystroke rebuilds ContactList.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
                this.SearchData();
            }
        }
        public ObservableCollection<ContactListItemCollection> ContactList
        {
            get => _contactList;
            set
            {
                _contactList = value;
                OnPropertyChanged("ContactList");
            }
        }

        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 160;

				return ScreenSize.ScreenWidth / 3 - 45;
            }
        }
        public string ButtonText
        {
            get => _buttonText;
            set
            {
                _buttonText = value;
                OnPropertyChanged("ButtonText");
                // ButtonText also triggers a refilter; when there is no search text this resets
                // ContactList to a copy of FilterList.
                this.SearchData();
            }
        }
        public string Notes
        {
            get => _notes;
            set
            {
                _notes = value;
                OnPropertyChanged("Notes");
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
        public ObservableCollection<BottomTabModel> TabData
        {
            get => _tabData;
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
        }
        /// <summary>
        /// Screen height less 40 is split into equal rows: on iOS an 812-tall screen gives (812 -
        /// 40) / 26 ≈ 29.7 per row, while other platforms divide by 27 instead.
        /// </summary>
        public double RowHeight
        {
            get
            {
                if (Device.RuntimePlatform == Device.iOS)
                    return ((ScreenSize.ScreenHeight - 40) / 26);
                else
                    return ((ScreenSize.ScreenHeight - 40) / 27);

            }

        }

        public List<InviteModel> SelectedInviteOtherData { set; get; }
        #endregion

        #region Commands
        public ICommand AddSelected { get; private set; }
        #endregion
        #region Constructor
        public CommonInviteViewModel(List<ContactListItemValue> contactList)
        {
           
                PageTitle = LocalizationResources.invite;
                // The collections are created empty first, so bindings and SearchData see non-null
                // lists while contacts are still loading.
                ListItems = new List<ContactListItemValue>();
                FilterList = new ObservableCollection<ContactListItemCollection>();
                SelectedInviteOtherData = new List<InviteModel>();
                Notes = string.Empty;
            TabData = BottomTabNavigation.GetSubTabData(ParentTab.MyProfession);
            // A non-empty list passed in is used as is; otherwise the device contacts are loaded.
            // LoadContacts is started without being awaited, so the constructor can return before
            // those contacts arrive, and ContactList is filled in later.
            if (contactList != null && contactList.Count > 0)//check from account page
            {
                ListItems = contactList;
                ContactList = SetupList();
                FilterList = ContactList;
            }
            else
            {
                LoadContacts();
            }

            AlphabetList = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray().Select(x => x.ToString()).ToList();
           
            // This assignment runs SearchData. With no search text it copies FilterList into
            // ContactList, which in the loading case is still the empty list created above unless
            // loading has already finished.
            ButtonText = LocalizationResources.next;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Shows a loading indicator, fetches the contacts and builds the grouped list, which
        /// becomes both the displayed list and the full list. The indicator is hidden on success
        /// and on failure; a failure is logged and the lists stay as they were.
        /// </summary>
        private async Task LoadContacts()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                ListItems = await Utility.GetContactList();
                ContactList = SetupList();
                FilterList = ContactList;
                
                UserDialogs.Instance.HideLoading();
            }
            catch (System.Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ex.LogException();
            }
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Groups ListItems in the order GetSortedData returns them. The first item with a new
        /// Label creates a group titled with that label, and later items with the same label join
        /// it, so labels A, A, B yield two groups: A with two items and B with one. Finding the
        /// group is a linear search over the groups built so far.
        /// </summary>
        private ObservableCollection<ContactListItemCollection> SetupList()
        {
            var temp = new ObservableCollection<ContactListItemCollection>();
            foreach (var item in ContactListItemCollection.GetSortedData(ListItems))
            {
                var productGroup = temp.FirstOrDefault(g => g.Title == item.Label);
                if (productGroup == null)
                {
                    if (item != null)
                    {
                        productGroup = new ContactListItemCollection(item.Label);
                        productGroup.Add(item);
                        temp.Add(productGroup);
                    }
                }
                else
                    productGroup.Add(item);
            }
            return temp;
        }
        private void SearchData()
        {
           
            try
            {
            // A non-empty query regroups only the contacts whose Name contains it, ignoring case.
            // While FilterList is empty nothing is filtered, and the previous ContactList stays.
            if (!string.IsNullOrEmpty(SearchText))
            {
                    if (FilterList != null && FilterList.Count > 0)
                    {
                        var contactList = ListItems.Where(x => x.Name.ToLower().Contains(SearchText.ToLower())).ToList();
                        var list = new List<ContactListItemCollection>();
                        foreach (var item in ContactListItemCollection.GetSortedData(contactList))
                        {
                            var productGroup = list.FirstOrDefault(g => g.Title == item.Label);
                            if (productGroup == null)
                            {
                                productGroup = new ContactListItemCollection(item.Label);
                                productGroup.Add(item);
                                list.Add(productGroup);
                            }
                            else
                                productGroup.Add(item);
                        }
                        // A new collection is assigned instead of changing the existing one, so
                        // FilterList, which may be the same instance the view first showed, keeps
                        // every contact.
                        ContactList = new ObservableCollection<ContactListItemCollection>(list);
                    }
            }
            else
            {
                ContactList = new ObservableCollection<ContactListItemCollection>(FilterList);
                    
            }
            }
            catch(System.Exception ex)
            {
                // Any exception during filtering is logged, and ContactList keeps its previous
                // value.
                ex.LogException();
            }
        }
        #endregion
    }
}
