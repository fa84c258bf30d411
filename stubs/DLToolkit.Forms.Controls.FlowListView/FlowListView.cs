// Stand-in for DLToolkit.Forms.Controls.FlowListView (not served by any registry here): a ListView whose rows each hold FlowColumnCount items of FlowItemsSource, each shown through FlowColumnTemplate.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DLToolkit.Forms.Controls
{
    public enum FlowColumnExpand
    {
        None
    }

    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource), typeof(IEnumerable), typeof(FlowListView), null, propertyChanged: OnFlowItemsSourceChanged);

        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1, propertyChanged: (b, o, n) => ((FlowListView)b).MakeRows());

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public IEnumerable FlowItemsSource
        {
            get => (IEnumerable)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public DataTemplate FlowColumnTemplate { get; set; }

        /// <summary>
        /// Stored but read nowhere here, so only FlowColumnCount sets the columns; in the library a
        /// minimum column width makes the column count follow the control's width.
        /// </summary>
        public double FlowColumnMinWidth { get; set; }

        public FlowColumnExpand FlowColumnExpand { get; set; }

        public static void Init()
        {
        }

        static void OnFlowItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (FlowListView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= list.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += list.OnItemsChanged;
            list.MakeRows();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => MakeRows();

        void MakeRows()
        {
            var items = FlowItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var columns = System.Math.Max(FlowColumnCount, 1);
            ItemsSource = Enumerable.Range(0, (items.Count + columns - 1) / columns).Select(row => items.Skip(row * columns).Take(columns).ToList()).ToList();
        }

        class FlowRowCell : ViewCell
        {
            readonly FlowListView list;

            public FlowRowCell(FlowListView list)
            {
                this.list = list;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var grid = new Grid { ColumnSpacing = 0 };
                for (var column = 0; column < list.FlowColumnCount; column++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                var items = BindingContext as List<object> ?? new List<object>();
                for (var column = 0; column < items.Count; column++)
                {
                    var view = (View)list.FlowColumnTemplate.CreateContent(items[column], list);
                    view.BindingContext = items[column];
                    Grid.SetColumn(view, column);
                    grid.Children.Add(view);
                }
                View = grid;
            }
        }
    }
}
