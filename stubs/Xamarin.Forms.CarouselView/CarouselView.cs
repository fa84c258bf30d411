// Stand-in for the old Xamarin.Forms.CarouselView package (not served by any registry here): shows the item of ItemsSource at Position through ItemTemplate;
// moving to another position raises ItemSelected and PositionSelected, as a swipe does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class CarouselView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselView), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselView), null, propertyChanged: (b, o, n) => ((CarouselView)b).Reset());

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselView), 0, propertyChanged: (b, o, n) => ((CarouselView)b).Show(true),
            coerceValue: (b, v) => Math.Max(0, Math.Min((int)v, ((CarouselView)b).Items.Count - 1)));

        readonly Dictionary<int, View> views = new Dictionary<int, View>();

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public event EventHandler<SelectedPositionChangedEventArgs> PositionSelected;

        List<object> Items => ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= carousel.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += carousel.OnItemsChanged;
            carousel.Reset();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Reset();

        void Reset()
        {
            views.Clear();
            Show(false);
        }

        void Show(bool moved)
        {
            var items = Items;
            if (Position >= items.Count || ItemTemplate == null)
            {
                Content = null;
                return;
            }
            if (!views.TryGetValue(Position, out var view))
            {
                view = (View)ItemTemplate.CreateContent(items[Position], this);
                view.BindingContext = items[Position];
                views[Position] = view;
            }
            Content = view;
            if (moved)
            {
                ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(items[Position], Position));
                PositionSelected?.Invoke(this, new SelectedPositionChangedEventArgs(Position));
            }
        }
    }
}
