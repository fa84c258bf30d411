/*
 * Lets the user pick open house recipients from the device contacts. The constructor starts
 * loading contacts without waiting, groups them by label and shows the groups through ContactList.
 * FilterList keeps the full grouped result, and an empty search restores the view from it. Each
 * change to SearchText rebuilds ContactList from the flat ListItems. AddSelected pushes the next
 * recipients page and hands it this view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Picks open house invitees from the device contacts, grouped by first letter, with search.
    /// </summary>
    public class OpenHouseRecipientsViewModel : BaseViewModel
    {
        #region Fields
        string _searchText;
        string _buttonText;
        List<string> _alphabetList;
        ObservableCollection<ContactListItemCollection> _contactList;
        #endregion

        public ICommand AddSelected { get; private set; }

        public OpenHouseViewModel OpenHouseModel { get; private set; }
        /// <summary>
        /// After loading this is the same collection object as ContactList. Before loading it is an
        /// empty collection, so clearing the search that early shows nothing.
        /// </summary>
        public ObservableCollection<ContactListItemCollection> FilterList { get; set; }
        /// <summary>
        /// The flat contact list that searches filter. It is replaced when loading finishes.
        /// </summary>
        public List<ContactListItemValue> ListItems { get; set; }

        public OpenHouseRecipientsViewModel(OpenHouseViewModel openHouseViewModel)
        {
            OpenHouseModel = openHouseViewModel;
            ListItems = new List<ContactListItemValue>();
            FilterList = new ObservableCollection<ContactListItemCollection>();
            // Builds the 26 single-letter strings A to Z.
            AlphabetList = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray().Select(x => x.ToString()).ToList();
            ButtonText = LocalizationResources.next;
            AddSelected = new Command(TapOnAddSelected);
            // Called without awaiting, so the constructor returns before the contacts arrive and
            // ContactList stays null until then. Errors are caught inside LoadContacts.
            LoadContacts();
        }

        async Task LoadContacts()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                ListItems = await Utility.GetContactList();
                ContactList = SetupList(ListItems);
                FilterList = ContactList;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                // On failure ContactList is never assigned, so on the first load it stays null.
                UserDialogs.Instance.HideLoading();
                ex.LogException();
            }
        }

        private void TapOnAddSelected(object obj)
        {
            Application.Current.MainPage.Navigation.PushAsync(new OpenHouseAdditionalRecipientsPage(this));
        }

        /// <summary>
        /// One group per first-letter label, in the order GetSortedData gives.
        /// </summary>
        ObservableCollection<ContactListItemCollection> SetupList(List<ContactListItemValue> items)
        {
            var contactList = new ObservableCollection<ContactListItemCollection>();
            // A group is created the first time its label appears, so group order follows the
            // order of labels in the sorted data. The lookup scans the existing groups for each
            // item.
            foreach (var item in ContactListItemCollection.GetSortedData(items))
            {
                var group = contactList.FirstOrDefault(x => x.Title == item.Label);
                if (group == null)
                {
                    group = new ContactListItemCollection(item.Label);
                    contactList.Add(group);
                }
                group.Add(item);
            }
            return contactList;
        }

        /// <summary>
        /// Case-insensitive match on the name; empty text shows every contact again.
        /// </summary>
        void SearchData()
        {
            // A non-empty search before any contacts have loaded leaves ContactList unchanged.
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (ListItems != null && ListItems.Count > 0)
                {
                    // Both sides are lower-cased, so "an" matches "Anna" and "Dan". Contacts with
                    // a null name are skipped.
                    ContactList = SetupList(ListItems.Where(x => x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower())).ToList());
                }
            }
            else
            {
                // A new collection is built over the same group objects, so the groups themselves
                // are shared with FilterList.
                ContactList = new ObservableCollection<ContactListItemCollection>(FilterList);
            }
        }

        #region Properties
        /// <summary>
        /// Whether the invitation links the property's e-flyer.
        /// </summary>
        public bool IsEFlyerEnable => OpenHouseModel != null && OpenHouseModel.IsSelected;

        public List<string> AlphabetList
        {
            get { return _alphabetList; }
            set
            {
                _alphabetList = value;
                OnPropertyChanged("AlphabetList");
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
                // The list is rebuilt on every change of the text, after the change is raised.
                SearchData();
            }
        }

        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                _buttonText = value;
                OnPropertyChanged("ButtonText");
            }
        }

        public ObservableCollection<ContactListItemCollection> ContactList
        {
            get { return _contactList; }
            set
            {
                _contactList = value;
                OnPropertyChanged("ContactList");
            }
        }

        public double RowHeight
        {
            get
            {
                // The screen height minus 40 is split into equal rows: 26 on iOS and 27 elsewhere.
                // For example, 812 high on iOS gives 772 / 26, about 29.7.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    return (ScreenSize.ScreenHeight - 40) / 26;
                }
                return (ScreenSize.ScreenHeight - 40) / 27;
            }
        }
        #endregion
    }
}
