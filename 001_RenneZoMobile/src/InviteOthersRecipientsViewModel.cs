/*
 * Holds the device contact list for the invite flow, grouped into ContactListItemCollection
 * sections keyed by each item's Label and filtered by a search text. ListItems is the flat list,
 * FilterList keeps the full grouped result and ContactList is what the page shows. Contacts come
 * either from the constructor argument or are loaded through Utility.GetContactList behind a
 * loading dialog. Each change of SearchText rebuilds ContactList from ListItems, and an empty
 * search restores the full grouping from FilterList. The next view model reads ListItems and Notes
 * from this one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Acr.UserDialogs;
using RenneZo.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class InviteOthersRecipientsViewModel : BaseViewModel
    {
        #region Fields

        string _searchText;
        string _buttonText;
        string _notes;
        /// <summary>
        /// Holds the 26 letters A to Z, built in the constructor.
        /// </summary>
        List<string> _alphabetList;
        ObservableCollection<ContactListItemCollection> _contactList { get; set; }

        string _pageTitle;

        #endregion

        #region Public Properties

        /// <summary>
        /// Full grouped list, kept apart from ContactList so that clearing the search can restore
        /// every section.
        /// </summary>
        public ObservableCollection<ContactListItemCollection> FilterList { get; set; }
        public List<ContactListItemValue> ListItems { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// With a given list the grouping is built at once; with null the contacts load
        /// asynchronously and ListItems stays an empty list until that finishes.
        /// </summary>
        public InviteOthersRecipientsViewModel(List<ContactListItemValue> contactLists)
        {
            PageTitle = AppResources.LocalizationResources.inviteUsers;
            ListItems = new List<ContactListItemValue>();
            FilterList = new ObservableCollection<ContactListItemCollection>();
            Notes = string.Empty;
            if (contactLists != null)
            {
                ListItems = contactLists;
                ContactList = SetupList();
                FilterList = ContactList;
            }
            else
            {
                LoadContacts();
            }
            AlphabetList = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray().Select(x => x.ToString()).ToList();
            ButtonText = AppResources.LocalizationResources.next;
        }

        /// <summary>
        /// The loading dialog is hidden on both success and failure; a failure is logged and leaves
        /// the earlier empty lists in place.
        /// </summary>
        async Task LoadContacts()
        {
            try
            {
                
                UserDialogs.Instance.ShowLoading();
                ListItems = await Utility.GetContactList();
                ContactList = SetupList();
                FilterList = ContactList;
                UserDialogs.Instance.HideLoading();
            }
            catch(Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                Extensions.LogException(ex);
            }
        }

        #endregion

        #region Commands

        public ICommand AddSelected { get; private set; }
        #endregion

        #region Public Properties
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }
        public List<string> AlphabetList
        {
            get
            {
                return _alphabetList;
            }
            set
            {
                _alphabetList = value;
                OnPropertyChanged("AlphabetList");
            }
        }

        /// <summary>
        /// Each assignment reruns SearchData, so the shown list follows the search text as it
        /// changes.
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
                SearchData();
                
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ContactListItemCollection> ContactList
        {
            get
            {
                return _contactList;
            }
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
                {
                    return 160;
                }
                else
                {
                    return (ScreenSize.ScreenWidth / 3) - 45;
                }
            }
        }

        /// <summary>
        /// Setting this also reruns SearchData with the current SearchText.
        /// </summary>
        public string ButtonText
        {
            get
            {
                return _buttonText;
            }
            set
            {
                _buttonText = value;
                OnPropertyChanged("ButtonText");
                SearchData();
            }
        }

        public string Notes
        {
            get
            {
                return _notes;
            }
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

        /// <summary>
        /// Screen height minus 40, split into 26 rows on iOS and 27 elsewhere; a height of 800
        /// gives 760 / 26 ≈ 29.2 on iOS.
        /// </summary>
        public double RowHeight
        {
            get
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    return (ScreenSize.ScreenHeight - 40) / 26;
                }
                else
                {
                    return (ScreenSize.ScreenHeight - 40) / 27;
                }
               
                
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks the sorted items and puts each into the section whose Title equals its Label,
        /// creating the section on first sight; sections appear in the order their first item
        /// arrives.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<ContactListItemCollection> SetupList()
        {
            ObservableCollection<ContactListItemCollection> contactList = new ObservableCollection<ContactListItemCollection>();
            foreach (var item in ContactListItemCollection.GetSortedData(ListItems))
            {
                var firstLetter = contactList.FirstOrDefault(x => x.Title == item.Label);
                if (firstLetter == null)
                {
                    // A null item is skipped only when no section matches; one whose Label matches
                    // an existing section is still added.
                    if (item != null)
                    {
                        firstLetter = new ContactListItemCollection(item.Label);
                        firstLetter.Add(item);
                        contactList.Add(firstLetter);
                    }

                }
                else
                {
                    firstLetter.Add(item);
                }
            }

            return contactList;
        }

        /// <summary>
        /// Any exception while filtering is logged and the previous ContactList stays shown.
        /// </summary>
        void SearchData()
        {
            try
            {
                if (!string.IsNullOrEmpty(SearchText))
                {
                    // Filtering runs only when the full grouped list has at least one section.
                    if (FilterList != null && FilterList.Count > 0)
                    {
                        // Case-insensitive substring match on Name; for example "an" matches both
                        // "Anna" and "Dan".
                        List<ContactListItemValue> items = ListItems.Where(x => x.Name.ToLower().Contains(SearchText.ToLower())).ToList();

                        List<ContactListItemCollection> _contactList = new List<ContactListItemCollection>();
                        foreach (var item in ContactListItemCollection.GetSortedData(items))
                        {
                            var firstLetter = _contactList.FirstOrDefault(x => x.Title == item.Label);
                            if (firstLetter == null)
                            {
                                firstLetter = new ContactListItemCollection(item.Label);
                                firstLetter.Add(item);
                                _contactList.Add(firstLetter);
                            }
                            else
                            {
                                firstLetter.Add(item);
                            }
                        }


                        ContactList = new ObservableCollection<ContactListItemCollection>(_contactList);

                    }
                }
                else
                {
                    // A fresh collection is built from FilterList, so later changes to ContactList
                    // do not alter the full list.
                    ContactList = new ObservableCollection<ContactListItemCollection>(FilterList);
                }
            }
            catch (Exception ex)
            {
                Extensions.LogException(ex);
            }

        }

        #endregion

    }
}
