/*
 * A ListView subclass with two bindable boolean flags, both false by default, a one-unit footer
 * added only on iOS, and a helper that scrolls to the first item of a group in a grouped
 * ItemsSource.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class CustomListView : ListView
    {
        /// <summary>
        /// Stored like any bindable property, so it can be set from XAML or through a binding. No
        /// code here acts on the value.
        /// </summary>
        public static readonly BindableProperty IsScrollDisabledProperty =
            BindableProperty.Create(nameof(IsScrollDisabled), typeof(bool), typeof(CustomListView), false);

        public bool IsScrollDisabled
        {
            get { return (bool)GetValue(IsScrollDisabledProperty); }
            set { SetValue(IsScrollDisabledProperty, value); }
        }

        // A platform-side option (rows keep no highlight); selection events are unchanged.
        public static readonly BindableProperty DisableSelectionProperty =
            BindableProperty.Create(nameof(DisableSelection), typeof(bool), typeof(CustomListView), false);

        public bool DisableSelection
        {
            get { return (bool)GetValue(DisableSelectionProperty); }
            set { SetValue(DisableSelectionProperty, value); }
        }

        public CustomListView()
        {

            // Only on iOS is a Footer set here, a ContentView with HeightRequest 1. On other
            // platforms Footer stays at its default.
            if (Device.RuntimePlatform == "iOS") //ios only
            {
                var footer = new ContentView
                {
                    HeightRequest = 1,
                };
                Footer = footer;
            }
        }

        /// <summary>Scrolls to the start of the group at groupIndex of the grouped ItemsSource.</summary>
        public void ScrollToGroup(int groupIndex, int itemIndex)
        {
            // Nothing happens if ItemsSource is null or not an IList, or if the entry at
            // groupIndex is not enumerable.
            var group = (ItemsSource as System.Collections.IList)?[groupIndex] as System.Collections.IEnumerable;
            var enumerator = group?.GetEnumerator();
            // MoveNext returning false means the group is empty, so an empty group causes no
            // scroll.
            if (enumerator != null && enumerator.MoveNext())
            {
                // Passing the group along with its first item lets a grouped list find the row,
                // and Start aligns it to the top with animation.
                ScrollTo(enumerator.Current, group, ScrollToPosition.Start, true);
            }
        }
    }
}
