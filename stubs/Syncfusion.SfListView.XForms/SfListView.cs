// Stand-in for the SfListView control: ItemsSource through ItemTemplate in a row, a column or a grid; a tap raises ItemTapped.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// Each item is its template (a ViewCell's View or a View) with the item as BindingContext.
    /// Tapping an item makes it SelectedItem and raises ItemTapped; with AllowSwiping, a left swipe
    /// shows the RightSwipeTemplate beside it.
    /// </summary>
    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Create<IEnumerable>(nameof(ItemsSource), null, l => l.OnItemsSourceChanged());
        public static readonly BindableProperty ItemTemplateProperty = Create<DataTemplate>(nameof(ItemTemplate), null, l => l.Refresh());
        public static readonly BindableProperty RightSwipeTemplateProperty = Create<DataTemplate>(nameof(RightSwipeTemplate), null, l => l.Refresh());
        public static readonly BindableProperty LayoutManagerProperty = Create<GridLayout>(nameof(LayoutManager), null, l => l.Refresh());
        public static readonly BindableProperty OrientationProperty = Create(nameof(Orientation), Orientation.Vertical, l => l.Refresh());
        public static readonly BindableProperty ItemSizeProperty = Create(nameof(ItemSize), -1d, l => l.Refresh());
        public static readonly BindableProperty ItemSpacingProperty = Create(nameof(ItemSpacing), default(Thickness), l => l.Refresh());
        public static readonly BindableProperty AutoFitModeProperty = Create(nameof(AutoFitMode), AutoFitMode.None, l => l.Refresh());
        public static readonly BindableProperty AllowSwipingProperty = Create(nameof(AllowSwiping), false, l => l.Refresh());
        public static readonly BindableProperty SelectedItemProperty = Create<object>(nameof(SelectedItem));
        /// <summary>
        /// This stub has only None, which is also the default, yet OnItemTapped sets SelectedItem
        /// on every tap. The real SfListView also offers Single and Multiple, defaults to Single,
        /// and selects nothing in None mode.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty = Create<SelectionMode>(nameof(SelectionMode));
        public static readonly BindableProperty SelectionGestureProperty = Create<SelectionGesture>(nameof(SelectionGesture));
        /// <summary>
        /// SelectionBackgroundColor is stored but never applied, so a selected item looks like any
        /// other. The real control paints the selected item with this color.
        /// </summary>
        public static readonly BindableProperty SelectionBackgroundColorProperty = Create(nameof(SelectionBackgroundColor), Color.Default);

        private INotifyCollectionChanged observed;

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate RightSwipeTemplate { get => (DataTemplate)GetValue(RightSwipeTemplateProperty); set => SetValue(RightSwipeTemplateProperty, value); }
        public GridLayout LayoutManager { get => (GridLayout)GetValue(LayoutManagerProperty); set => SetValue(LayoutManagerProperty, value); }
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

        /// <summary>
        /// Height of an item (width when horizontal), unless AutoFitMode fits items to their content.
        /// </summary>
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public Thickness ItemSpacing { get => (Thickness)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
        public bool AllowSwiping { get => (bool)GetValue(AllowSwipingProperty); set => SetValue(AllowSwipingProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public SelectionGesture SelectionGesture { get => (SelectionGesture)GetValue(SelectionGestureProperty); set => SetValue(SelectionGestureProperty, value); }
        public Color SelectionBackgroundColor { get => (Color)GetValue(SelectionBackgroundColorProperty); set => SetValue(SelectionBackgroundColorProperty, value); }

        private static BindableProperty Create<T>(string name, T defaultValue = default(T), Action<SfListView> changed = null)
        {
            return BindableProperty.Create(name, typeof(T), typeof(SfListView), defaultValue,
                propertyChanged: changed == null ? null : (BindableProperty.BindingPropertyChangedDelegate)((b, o, n) => changed((SfListView)b)));
        }

        private void OnItemsSourceChanged()
        {
            if (observed != null)
                observed.CollectionChanged -= OnSourceCollectionChanged;
            observed = ItemsSource as INotifyCollectionChanged;
            if (observed != null)
                observed.CollectionChanged += OnSourceCollectionChanged;
            Refresh();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        private void Refresh()
        {
            var items = ItemsSource?.Cast<object>().ToList();
            int span = LayoutManager?.SpanCount ?? 0;
            Layout<View> panel = span > 0
                ? (Layout<View>)new Grid { RowSpacing = 0, ColumnSpacing = 0 }
                : new StackLayout { Spacing = 0, Orientation = Orientation == Orientation.Horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical };
            for (int i = 0; i < (items?.Count ?? 0); i++)
            {
                var item = ItemView(items[i]);
                if (span > 0)
                {
                    Grid.SetRow(item, i / span);
                    Grid.SetColumn(item, i % span);
                }
                panel.Children.Add(item);
            }
            Content = panel;
        }

        private View ItemView(object item)
        {
            var content = ItemTemplate?.CreateContent();
            var view = (content as ViewCell)?.View ?? content as View ?? new Label { Text = Convert.ToString(item) };
            view.HorizontalOptions = LayoutOptions.FillAndExpand;
            var holder = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Margin = ItemSpacing, BindingContext = item };
            holder.Children.Add(view);
            if (AutoFitMode == AutoFitMode.None && ItemSize >= 0)
            {
                if (Orientation == Orientation.Horizontal)
                    holder.WidthRequest = ItemSize;
                else
                    holder.HeightRequest = ItemSize;
            }
            holder.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnItemTapped(item)) });
            if (AllowSwiping && RightSwipeTemplate?.CreateContent() is View swipe)
            {
                swipe.IsVisible = false;
                holder.Children.Add(swipe);
                holder.GestureRecognizers.Add(new SwipeGestureRecognizer { Direction = SwipeDirection.Left, Command = new Command(() => swipe.IsVisible = true) });
            }
            return holder;
        }

        private void OnItemTapped(object item)
        {
            SelectedItem = item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
        }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData) => ItemData = itemData;

        public object ItemData { get; }
    }

    /// <summary>
    /// Lays the items out in rows of SpanCount.
    /// </summary>
    public class GridLayout
    {
        public int SpanCount { get; set; } = 1;
    }

    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public enum AutoFitMode
    {
        None,
        Height
    }

    public enum SelectionMode
    {
        None
    }

    /// <summary>
    /// The real enum also has DoubleTap and Hold, but this stub reacts only to taps, whatever the
    /// value.
    /// </summary>
    public enum SelectionGesture
    {
        Tap
    }
}
