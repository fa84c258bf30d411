// Stand-in for the SfDataGrid package: columns, sort descriptions, style, event arguments and enums the app uses.
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syncfusion.SfDataGrid.XForms
{
    public class GridColumn
    {
        /// <summary>
        /// The record property the column shows.
        /// </summary>
        public string MappingName { get; set; }
        public string HeaderText { get; set; }
        public DataTemplate HeaderTemplate { get; set; }
        public bool AllowDragging { get; set; }
        public bool AllowGroupExpandCollapse { get; set; }
    }

    public class GridTemplateColumn : GridColumn
    {
        public DataTemplate CellTemplate { get; set; }
    }

    public class SortColumnDescription
    {
        public string ColumnName { get; set; }
        public ListSortDirection SortDirection { get; set; }
    }

    /// <summary>
    /// Colours and images the grid asks for when it draws; subclasses override what they change.
    /// Usable as a markup extension, e.g. GridStyle="{local:MyStyle}".
    /// </summary>
    public class DataGridStyle : IMarkupExtension<DataGridStyle>
    {
        public virtual Color GetHeaderBackgroundColor() => Color.Default;
        public virtual Color GetHeaderForegroundColor() => Color.Black;
        public virtual Color GetSelectionBackgroundColor() => Color.LightGray;
        public virtual ImageSource GetHeaderSortIndicatorUp() => null;
        public virtual ImageSource GetHeaderSortIndicatorDown() => null;
        public virtual GridLinesVisibility GetGridLinesVisibility() => GridLinesVisibility.Horizontal;

        public DataGridStyle ProvideValue(IServiceProvider serviceProvider) => this;
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }

    public struct RowColumnIndex
    {
        public RowColumnIndex(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public int RowIndex { get; }
        public int ColumnIndex { get; }
    }

    /// <summary>
    /// The tapped column of a GridTapped.
    /// </summary>
    public class GridDataColumn
    {
        public GridDataColumn(GridColumn gridColumn) => GridColumn = gridColumn;

        public GridColumn GridColumn { get; }
    }

    /// <summary>
    /// Row 0 is the header row; RowData (and Record) is null there.
    /// </summary>
    public class GridTappedEventArgs : EventArgs
    {
        public GridTappedEventArgs(RowColumnIndex rowColumnIndex, object rowData, GridColumn column)
        {
            RowColumnIndex = rowColumnIndex;
            RowData = rowData;
            DataColumn = new GridDataColumn(column);
        }

        public RowColumnIndex RowColumnIndex { get; }
        public int RowIndex => RowColumnIndex.RowIndex;
        public object RowData { get; }
        public object Record => RowData;
        public GridDataColumn DataColumn { get; }
    }

    /// <summary>
    /// Raised for each row as it is built; a handler sets Height and Handled to size the row.
    /// </summary>
    public class QueryRowHeightEventArgs : EventArgs
    {
        public QueryRowHeightEventArgs(int rowIndex, double height)
        {
            RowIndex = rowIndex;
            Height = height;
        }

        public int RowIndex { get; }
        public double Height { get; set; }
        public bool Handled { get; set; }
    }

    public static class SfDataGridHelpers
    {
        /// <summary>
        /// The height the row's cells need at the grid's width, leaving out the columns whose
        /// MappingName is in excludedColumns.
        /// </summary>
        public static double GetRowHeight(SfDataGrid dataGrid, int rowIndex, IEnumerable<string> excludedColumns = null)
        {
            var row = dataGrid.Row(rowIndex);
            if (row == null || row.Children.Count == 0)
                return dataGrid.RowHeight;
            double width = dataGrid.Width > 0 ? dataGrid.Width / row.Children.Count : double.PositiveInfinity;
            double height = 0;
            for (int c = 0; c < row.Children.Count; c++)
            {
                if (excludedColumns != null && excludedColumns.Contains(dataGrid.Columns[c].MappingName))
                    continue;
                height = Math.Max(height, row.Children[c].Measure(width, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request.Height);
            }
            return height;
        }
    }

    public enum GridLinesVisibility
    {
        Both,
        Horizontal
    }

    public enum ColumnSizer
    {
        Auto,
        LastColumnFill,
        SizeToHeader,
        Star
    }

    public enum SelectionMode
    {
        None,
        Single
    }

    public enum NavigationMode
    {
        Row
    }

    public enum VerticalOverScrollMode
    {
        None
    }

    public enum VerticalHeaderSizingMode
    {
        Default
    }
}
