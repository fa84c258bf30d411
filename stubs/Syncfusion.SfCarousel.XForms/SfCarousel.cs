// Stand-in for the SfCarousel control: ItemsSource through ItemTemplate in a row; the tapped item becomes SelectedIndex.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfCarousel.XForms
{
    /// <summary>
    /// Each item is ItemTemplate with the item as BindingContext, sized ItemWidth x ItemHeight.
    /// A change of SelectedIndex (by a tap or by code) raises SelectionChanged.
    /// </summary>
    public class SfCarousel : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Create<IEnumerable>(nameof(ItemsSource), null, (c, o, n) => c.OnItemsSourceChanged());
        public static readonly BindableProperty ItemTemplateProperty = Create<DataTemplate>(nameof(ItemTemplate), null, (c, o, n) => c.Refresh());
        public static readonly BindableProperty ItemHeightProperty = Create(nameof(ItemHeight), -1d, (c, o, n) => c.Refresh());
        public static readonly BindableProperty ItemWidthProperty = Create(nameof(ItemWidth), -1d, (c, o, n) => c.Refresh());
        public static readonly BindableProperty SelectedIndexProperty = Create(nameof(SelectedIndex), 0, (c, o, n) => c.OnSelectedIndexChanged());
        /// <summary>
        /// These four are stored only: items sit side by side in a plain row with no offset,
        /// rotation or scaling, which the control applies around the selected item.
        /// </summary>
        public static readonly BindableProperty OffsetProperty = Create<double>(nameof(Offset));
        public static readonly BindableProperty RotationAngleProperty = Create<double>(nameof(RotationAngle));
        public static readonly BindableProperty ScaleOffsetProperty = Create<double>(nameof(ScaleOffset));
        public static readonly BindableProperty SelectedItemOffsetProperty = Create<double>(nameof(SelectedItemOffset));

        private INotifyCollectionChanged observed;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public double ItemHeight { get => (double)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        public double ItemWidth { get => (double)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public double Offset { get => (double)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
        public double RotationAngle { get => (double)GetValue(RotationAngleProperty); set => SetValue(RotationAngleProperty, value); }
        public double ScaleOffset { get => (double)GetValue(ScaleOffsetProperty); set => SetValue(ScaleOffsetProperty, value); }
        public double SelectedItemOffset { get => (double)GetValue(SelectedItemOffsetProperty); set => SetValue(SelectedItemOffsetProperty, value); }

        private static BindableProperty Create<T>(string name, T defaultValue = default(T), Action<SfCarousel, object, object> changed = null)
        {
            return BindableProperty.Create(name, typeof(T), typeof(SfCarousel), defaultValue,
                propertyChanged: changed == null ? null : (BindableProperty.BindingPropertyChangedDelegate)((b, o, n) => changed((SfCarousel)b, o, n)));
        }

        private void OnItemsSourceChanged()
        {
            if (observed != null)
                observed.CollectionChanged -= OnItemsChanged;
            observed = ItemsSource as INotifyCollectionChanged;
            if (observed != null)
                observed.CollectionChanged += OnItemsChanged;
            Refresh();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        private void OnSelectedIndexChanged()
        {
            var items = ItemsSource?.Cast<object>().ToList();
            var selected = items != null && SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] : null;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(selected));
        }

        private void Refresh()
        {
            // The selected item is drawn like the others and the row is not scrolled to it, unlike
            // the control, which brings the selected item to the centre.
            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            int index = 0;
            foreach (var item in ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var view = ItemTemplate?.CreateContent() as View ?? new Label { Text = Convert.ToString(item) };
                view.BindingContext = item;
                view.WidthRequest = ItemWidth;
                view.HeightRequest = ItemHeight;
                int position = index++;
                // Tapping is the only way to change the selection here; the control also moves it
                // by swiping.
                view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedIndex = position) });
                row.Children.Add(view);
            }
            Content = row;
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object selectedItem) => SelectedItem = selectedItem;

        public object SelectedItem { get; }
    }
}
