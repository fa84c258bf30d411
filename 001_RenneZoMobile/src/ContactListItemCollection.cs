using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A group of contacts headed by Title (a letter).
    /// </summary>
    public class ContactListItemCollection : ObservableCollection<ContactListItemValue>
    {
        public ContactListItemCollection(string title)
        {
            Title = title;
        }

        public string Title { get; }

        /// <summary>
        /// The contacts by Label, then by name, ignoring case.
        /// </summary>
        public static IEnumerable<ContactListItemValue> GetSortedData(List<ContactListItemValue> items)
        {
            return items.OrderBy(x => x.Label, StringComparer.OrdinalIgnoreCase).ThenBy(x => x.Name, StringComparer.OrdinalIgnoreCase);
        }
    }
}
