using System.Collections.ObjectModel;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A group of FAQ or library questions headed by Title (a letter).
    /// </summary>
    public class ListItemCollection : ObservableCollection<ListItemValue>
    {
        public ListItemCollection(string title)
        {
            Title = title;
        }

        public string Title { get; }
    }
}
