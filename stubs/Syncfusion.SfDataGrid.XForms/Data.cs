// Stand-in for Syncfusion.Data (shipped with the grid package): the sort direction and the grid's view.
using System;

namespace Syncfusion.Data
{
    public enum ListSortDirection
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// What a grid shows of its ItemsSource: the items Filter accepts, in the order of the grid's
    /// sort descriptions. A new Filter applies on the next RefreshFilter.
    /// </summary>
    public interface ICollectionView
    {
        Predicate<object> Filter { get; set; }

        void RefreshFilter(bool updateView = true);
    }
}
