// Stand-in for the SfPicker control: columns of values in a dialog; a pick raises SelectionChanged, OK raises OkButtonClicked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    /// <summary>
    /// ItemsSource is one column of values or a collection of columns; with columns, SelectedItem is
    /// an ObservableCollection&lt;object&gt; of one value per column. In Dialog mode the picker shows
    /// only while IsOpen: a Picker per column, and OK / Cancel buttons when ShowFooter.
    /// </summary>
    public class SfPicker : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Create<object>(nameof(ItemsSource), null, (p, o, n) => p.Refresh());
        public static readonly BindableProperty SelectedItemProperty = Create<object>(nameof(SelectedItem), null,
            (p, o, n) => p.SelectionChanged?.Invoke(p, new SelectionChangedEventArgs(o, n)));
        public static readonly BindableProperty IsOpenProperty = Create(nameof(IsOpen), false, (p, o, n) => p.Refresh());
        public static readonly BindableProperty PickerModeProperty = Create(nameof(PickerMode), PickerMode.Default, (p, o, n) => p.Refresh());
        public static readonly BindableProperty HeaderTextProperty = Create<string>(nameof(HeaderText));
        public static readonly BindableProperty ColumnHeaderTextProperty = Create<object>(nameof(ColumnHeaderText));
        public static readonly BindableProperty ShowHeaderProperty = Create(nameof(ShowHeader), true);
        public static readonly BindableProperty ShowFooterProperty = Create(nameof(ShowFooter), true);
        public static readonly BindableProperty ShowColumnHeaderProperty = Create(nameof(ShowColumnHeader), false);
        /// <summary>
        /// ColumnHeaderHeight is stored but never used in this stub. The real picker sizes its
        /// column header row with it.
        /// </summary>
        public static readonly BindableProperty ColumnHeaderHeightProperty = Create(nameof(ColumnHeaderHeight), -1d);
        public static readonly BindableProperty PickerHeightProperty = Create(nameof(PickerHeight), -1d);
        public static readonly BindableProperty PickerWidthProperty = Create(nameof(PickerWidth), -1d);

        private readonly List<Picker> columns = new List<Picker>();
        private bool hasColumns;
        private bool building;
        private object openedWith;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<SelectionChangedEventArgs> OkButtonClicked;

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public PickerMode PickerMode { get => (PickerMode)GetValue(PickerModeProperty); set => SetValue(PickerModeProperty, value); }
        public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }

        /// <summary>
        /// One text, or a collection with one text per column.
        /// </summary>
        public object ColumnHeaderText { get => GetValue(ColumnHeaderTextProperty); set => SetValue(ColumnHeaderTextProperty, value); }
        public bool ShowHeader { get => (bool)GetValue(ShowHeaderProperty); set => SetValue(ShowHeaderProperty, value); }
        public bool ShowFooter { get => (bool)GetValue(ShowFooterProperty); set => SetValue(ShowFooterProperty, value); }
        public bool ShowColumnHeader { get => (bool)GetValue(ShowColumnHeaderProperty); set => SetValue(ShowColumnHeaderProperty, value); }
        public double ColumnHeaderHeight { get => (double)GetValue(ColumnHeaderHeightProperty); set => SetValue(ColumnHeaderHeightProperty, value); }
        public double PickerHeight { get => (double)GetValue(PickerHeightProperty); set => SetValue(PickerHeightProperty, value); }
        public double PickerWidth { get => (double)GetValue(PickerWidthProperty); set => SetValue(PickerWidthProperty, value); }

        private static BindableProperty Create<T>(string name, T defaultValue = default(T), Action<SfPicker, object, object> changed = null)
        {
            return BindableProperty.Create(name, typeof(T), typeof(SfPicker), defaultValue,
                propertyChanged: changed == null ? null : (BindableProperty.BindingPropertyChangedDelegate)((b, o, n) => changed((SfPicker)b, o, n)));
        }

        private void Refresh()
        {
            columns.Clear();
            if (PickerMode == PickerMode.Dialog && !IsOpen)
            {
                Content = null;
                return;
            }
            openedWith = SelectedItem;
            var panel = new StackLayout { HeightRequest = PickerHeight, WidthRequest = PickerWidth };
            if (ShowHeader)
                panel.Children.Add(new Label { Text = HeaderText });
            var items = (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            hasColumns = items.Count > 0 && items.All(c => c is IEnumerable && !(c is string));
            var lists = hasColumns ? items.Select(c => ((IEnumerable)c).Cast<object>().ToList()).ToList() : new List<List<object>> { items };
            var selected = hasColumns ? (SelectedItem as IList) : new[] { SelectedItem };
            var headers = ColumnHeaderText is string text ? new List<object> { text } : (ColumnHeaderText as IEnumerable)?.Cast<object>().ToList();
            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            building = true;
            for (int i = 0; i < lists.Count; i++)
            {
                var picker = new Picker { ItemsSource = lists[i], HorizontalOptions = LayoutOptions.FillAndExpand };
                if (ShowColumnHeader && headers != null && i < headers.Count)
                    picker.Title = Convert.ToString(headers[i]);
                if (selected != null && i < selected.Count)
                    picker.SelectedIndex = lists[i].IndexOf(selected[i]);
                picker.SelectedIndexChanged += (s, e) => OnColumnChanged();
                columns.Add(picker);
                row.Children.Add(picker);
            }
            building = false;
            panel.Children.Add(row);
            if (ShowFooter)
            {
                var ok = new Button { Text = "OK" };
                ok.Clicked += (s, e) => OnOk();
                var cancel = new Button { Text = "Cancel" };
                // Cancel only closes the dialog. This stub has no CancelButtonClicked event, which
                // the real SfPicker raises when Cancel is pressed.
                cancel.Clicked += (s, e) => IsOpen = false;
                panel.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { cancel, ok } });
            }
            Content = panel;
        }

        private void OnColumnChanged()
        {
            if (building)
                return;
            SelectedItem = hasColumns ? new ObservableCollection<object>(columns.Select(p => p.SelectedItem)) : columns[0].SelectedItem;
        }

        private void OnOk()
        {
            var oldValue = openedWith;
            IsOpen = false;
            OkButtonClicked?.Invoke(this, new SelectionChangedEventArgs(oldValue, SelectedItem));
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    public enum PickerMode
    {
        Default,
        Dialog
    }
}
