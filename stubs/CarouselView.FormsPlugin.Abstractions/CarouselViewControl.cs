// Stand-in for CarouselView.FormsPlugin (not served by any registry here): shows the item of ItemsSource at Position through ItemTemplate;
// moving to another position raises PositionSelected, as a swipe does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CarouselView.FormsPlugin.Abstractions
{
    public class PositionSelectedEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null, propertyChanged: (b, o, n) => ((CarouselViewControl)b).Reset());

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, propertyChanged: (b, o, n) => ((CarouselViewControl)b).Show(true),
            coerceValue: (b, v) => Math.Max(0, Math.Min((int)v, ((CarouselViewControl)b).Items.Count - 1)));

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

        public event EventHandler<PositionSelectedEventArgs> PositionSelected;

        List<object> Items => ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselViewControl)bindable;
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
            // Only the view for the current position is ever the content, and nothing here reacts
            // to a swipe, so Position moves only when it is set; the plugin shows its items in a
            // native swipeable pager.
            Content = view;
            if (moved)
                PositionSelected?.Invoke(this, new PositionSelectedEventArgs { NewValue = Position });
        }
    }
}
