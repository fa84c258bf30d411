// Stand-in for the SfDataGrid control: columns of templates over ItemsSource, filtered and sorted through View; with AllowSorting a header tap sorts by its column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Syncfusion.Data;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// Shows a header row (row 0) and one row per record of View; each cell is its column's template
    /// with the record as BindingContext. Tapping a cell raises GridTapped; with AllowSorting, tapping
    /// a header cell first sorts the rows by its column's MappingName (ascending, a second tap
    /// descending, and so on).
    /// </summary>
    [ContentProperty(nameof(Columns))]
    public class SfDataGrid : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Create<object>(nameof(ItemsSource), null, g => g.OnItemsSourceChanged());
        public static readonly BindableProperty GridStyleProperty = Create<DataGridStyle>(nameof(GridStyle), null, g => g.Refresh());
        public static readonly BindableProperty RowHeightProperty = Create(nameof(RowHeight), -1d, g => g.Refresh());
        public static readonly BindableProperty HeaderRowHeightProperty = Create(nameof(HeaderRowHeight), -1d, g => g.Refresh());
        public static readonly BindableProperty AllowSortingProperty = Create<bool>(nameof(AllowSorting));
        /// <summary>
        /// AutoGenerateColumns is stored but never read in this stub, so only columns added to
        /// Columns are shown, and it defaults to false. The real SfDataGrid defaults it to true and
        /// builds columns from the record's properties.
        /// </summary>
        public static readonly BindableProperty AutoGenerateColumnsProperty = Create<bool>(nameof(AutoGenerateColumns));
        /// <summary>
        /// ColumnSizer, SelectionMode, NavigationMode, the over-scroll and header-sizing modes,
        /// FrozenColumnsCount and PreventIdle are only stored here, and nothing below reads them.
        /// The real grid acts on them: for example, ColumnSizer sizes the columns and
        /// FrozenColumnsCount keeps the leading columns in place while scrolling.
        /// </summary>
        public static readonly BindableProperty ColumnSizerProperty = Create<ColumnSizer>(nameof(ColumnSizer));
        public static readonly BindableProperty SelectionModeProperty = Create<SelectionMode>(nameof(SelectionMode));
        public static readonly BindableProperty NavigationModeProperty = Create<NavigationMode>(nameof(NavigationMode));
        public static readonly BindableProperty VerticalOverScrollModeProperty = Create<VerticalOverScrollMode>(nameof(VerticalOverScrollMode));
        public static readonly BindableProperty VerticalHeaderSizingModeProperty = Create<VerticalHeaderSizingMode>(nameof(VerticalHeaderSizingMode));
        public static readonly BindableProperty FrozenColumnsCountProperty = Create<int>(nameof(FrozenColumnsCount));
        public static readonly BindableProperty PreventIdleProperty = Create<bool>(nameof(PreventIdle));

        private readonly List<StackLayout> rows = new List<StackLayout>();
        private INotifyCollectionChanged observed;
        private RecordsView view;

        public SfDataGrid()
        {
            Columns = new ObservableCollection<GridColumn>();
            Columns.CollectionChanged += (s, e) => Refresh();
            SortColumnDescriptions = new ObservableCollection<SortColumnDescription>();
            SortColumnDescriptions.CollectionChanged += (s, e) => Refresh();
        }

        public event EventHandler<GridTappedEventArgs> GridTapped;
        public event EventHandler<QueryRowHeightEventArgs> QueryRowHeight;

        public ObservableCollection<GridColumn> Columns { get; }
        public ObservableCollection<SortColumnDescription> SortColumnDescriptions { get; }

        /// <summary>
        /// Null until ItemsSource is set.
        /// </summary>
        public ICollectionView View => view;

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataGridStyle GridStyle { get => (DataGridStyle)GetValue(GridStyleProperty); set => SetValue(GridStyleProperty, value); }
        public double RowHeight { get => (double)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public double HeaderRowHeight { get => (double)GetValue(HeaderRowHeightProperty); set => SetValue(HeaderRowHeightProperty, value); }
        public bool AllowSorting { get => (bool)GetValue(AllowSortingProperty); set => SetValue(AllowSortingProperty, value); }
        public bool AutoGenerateColumns { get => (bool)GetValue(AutoGenerateColumnsProperty); set => SetValue(AutoGenerateColumnsProperty, value); }
        public ColumnSizer ColumnSizer { get => (ColumnSizer)GetValue(ColumnSizerProperty); set => SetValue(ColumnSizerProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public NavigationMode NavigationMode { get => (NavigationMode)GetValue(NavigationModeProperty); set => SetValue(NavigationModeProperty, value); }
        public VerticalOverScrollMode VerticalOverScrollMode { get => (VerticalOverScrollMode)GetValue(VerticalOverScrollModeProperty); set => SetValue(VerticalOverScrollModeProperty, value); }
        public VerticalHeaderSizingMode VerticalHeaderSizingMode { get => (VerticalHeaderSizingMode)GetValue(VerticalHeaderSizingModeProperty); set => SetValue(VerticalHeaderSizingModeProperty, value); }
        public int FrozenColumnsCount { get => (int)GetValue(FrozenColumnsCountProperty); set => SetValue(FrozenColumnsCountProperty, value); }
        public bool PreventIdle { get => (bool)GetValue(PreventIdleProperty); set => SetValue(PreventIdleProperty, value); }

        internal StackLayout Row(int rowIndex) => rowIndex >= 0 && rowIndex < rows.Count ? rows[rowIndex] : null;

        private static BindableProperty Create<T>(string name, T defaultValue = default(T), Action<SfDataGrid> changed = null)
        {
            return BindableProperty.Create(name, typeof(T), typeof(SfDataGrid), defaultValue,
                propertyChanged: changed == null ? null : (BindableProperty.BindingPropertyChangedDelegate)((b, o, n) => changed((SfDataGrid)b)));
        }

        private void OnItemsSourceChanged()
        {
            if (observed != null)
                observed.CollectionChanged -= OnSourceCollectionChanged;
            observed = ItemsSource as INotifyCollectionChanged;
            if (observed != null)
                observed.CollectionChanged += OnSourceCollectionChanged;
            view = ItemsSource is IEnumerable items ? new RecordsView(this, items) : null;
            Refresh();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        /// <summary>
        /// Rebuilds the rows from the columns, the style and the records of View.
        /// </summary>
        internal void Refresh()
        {
            var style = GridStyle;
            var lines = style?.GetGridLinesVisibility();
            var table = new StackLayout { Spacing = lines == null ? 0 : 1 };
            rows.Clear();
            AddRow(table, 0, null, style, lines == GridLinesVisibility.Both);
            int index = 1;
            foreach (var record in view?.Records() ?? Enumerable.Empty<object>())
                AddRow(table, index++, record, style, lines == GridLinesVisibility.Both);
            Content = table;
        }

        private void AddRow(StackLayout table, int rowIndex, object record, DataGridStyle style, bool verticalLines)
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = verticalLines ? 1 : 0 };
            if (rowIndex == 0 && style != null)
                row.BackgroundColor = style.GetHeaderBackgroundColor();
            if (rowIndex > 0)
                row.BindingContext = record;
            for (int c = 0; c < Columns.Count; c++)
            {
                var column = Columns[c];
                var template = rowIndex == 0 ? column.HeaderTemplate : (column as GridTemplateColumn)?.CellTemplate;
                var content = template?.CreateContent();
                var cell = (content as ViewCell)?.View ?? content as View ?? new Label
                {
                    Text = rowIndex == 0 ? column.HeaderText : Convert.ToString(RecordsView.Value(record, column.MappingName)),
                    TextColor = rowIndex == 0 && style != null ? style.GetHeaderForegroundColor() : Color.Default
                };
                cell.HorizontalOptions = LayoutOptions.FillAndExpand;
                var args = new GridTappedEventArgs(new RowColumnIndex(rowIndex, c), record, column);
                cell.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() =>
                {
                    if (rowIndex == 0 && AllowSorting && !string.IsNullOrEmpty(column.MappingName))
                        SortBy(column.MappingName);
                    GridTapped?.Invoke(this, args);
                }) });
                row.Children.Add(cell);
            }
            table.Children.Add(row);
            rows.Add(row);
            var height = new QueryRowHeightEventArgs(rowIndex, rowIndex == 0 ? HeaderRowHeight : RowHeight);
            QueryRowHeight?.Invoke(this, height);
            row.HeightRequest = height.Height;
        }

        /// <summary>
        /// The column becomes the only sort column, in the opposite direction of its current sort
        /// (ascending when it was not sorted).
        /// </summary>
        private void SortBy(string columnName)
        {
            var current = SortColumnDescriptions.FirstOrDefault(d => d.ColumnName == columnName);
            var direction = current?.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            SortColumnDescriptions.Clear();
            SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = columnName, SortDirection = direction });
        }
    }

    /// <summary>
    /// The grid's ICollectionView: ItemsSource through the last refreshed Filter, ordered by the
    /// grid's SortColumnDescriptions (the first description is the primary key).
    /// </summary>
    internal class RecordsView : ICollectionView
    {
        private readonly SfDataGrid grid;
        private readonly IEnumerable source;
        private Predicate<object> applied;

        public RecordsView(SfDataGrid grid, IEnumerable source)
        {
            this.grid = grid;
            this.source = source;
        }

        public Predicate<object> Filter { get; set; }

        public void RefreshFilter(bool updateView = true)
        {
            applied = Filter;
            grid.Refresh();
        }

        internal IEnumerable<object> Records()
        {
            var records = source.Cast<object>().Where(r => applied == null || applied(r));
            IOrderedEnumerable<object> sorted = null;
            foreach (var sort in grid.SortColumnDescriptions)
            {
                Func<object, object> key = r => Value(r, sort.ColumnName);
                bool descending = sort.SortDirection == ListSortDirection.Descending;
                sorted = sorted == null
                    ? (descending ? records.OrderByDescending(key) : records.OrderBy(key))
                    : (descending ? sorted.ThenByDescending(key) : sorted.ThenBy(key));
            }
            return (sorted ?? records).ToList();
        }

        internal static object Value(object record, string propertyName)
        {
            return string.IsNullOrEmpty(propertyName) ? null : record?.GetType().GetProperty(propertyName)?.GetValue(record);
        }
    }
}
