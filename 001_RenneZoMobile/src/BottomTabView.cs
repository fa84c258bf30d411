/*
 * Builds a row of equal-width tap targets from the bound tab models and rebuilds all of them
 * whenever any of the three bindable properties changes. Each rebuild clears the grid and creates
 * a new image, label and tap recognizer per tab. Nothing listens to the collection or to the
 * models, so adding items or editing a model after binding shows only at the next rebuild. The
 * static Instance and TabsEnabled let other code reach the latest bar and pause its taps without
 * rebinding.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The tab bar at the bottom of a page: one tab per TabData item, the tab at SelectedPosition
    /// shown with its selected image and SelectedColor (-1 selects none). A tap runs the tab's
    /// TabCommand with its CommandParameter.
    /// </summary>
    public class BottomTabView : ContentView
    {
        public static readonly BindableProperty TabDataProperty = BindableProperty.Create(nameof(TabData), typeof(ObservableCollection<BottomTabModel>), typeof(BottomTabView), null,
                                                                                          propertyChanged: (b, o, n) => ((BottomTabView)b).BuildTabs());

        /// <summary>
        /// The default -1 matches no index, and so does any out-of-range value, so no tab is
        /// highlighted.
        /// </summary>
        public static readonly BindableProperty SelectedPositionProperty = BindableProperty.Create(nameof(SelectedPosition), typeof(int), typeof(BottomTabView), -1,
                                                                                                   propertyChanged: (b, o, n) => ((BottomTabView)b).BuildTabs());

        /// <summary>
        /// While this is Color.Default, the selected tab changes only its image; its label stays
        /// gray.
        /// </summary>
        public static readonly BindableProperty SelectedColorProperty = BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(BottomTabView), Color.Default,
                                                                                                propertyChanged: (b, o, n) => ((BottomTabView)b).BuildTabs());

        /// <summary>
        /// Created in the constructor, before any bindable property can change, so BuildTabs can
        /// always use it.
        /// </summary>
        readonly Grid tabGrid;

        /// <summary>
        /// The tab bar created last, so code without a reference to its page's bar can reach it.
        /// </summary>
        public static BottomTabView Instance { get; private set; }

        /// <summary>
        /// While false, taps on the tabs are ignored.
        /// </summary>
        public bool TabsEnabled { get; set; } = true;

        public ObservableCollection<BottomTabModel> TabData
        {
            get { return (ObservableCollection<BottomTabModel>)GetValue(TabDataProperty); }
            set { SetValue(TabDataProperty, value); }
        }

        public int SelectedPosition
        {
            get { return (int)GetValue(SelectedPositionProperty); }
            set { SetValue(SelectedPositionProperty, value); }
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public BottomTabView()
        {
            // Each new bar replaces the previous one here, and the static reference keeps the
            // latest bar alive.
            Instance = this;
            tabGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, BackgroundColor = Color.White };
            Content = tabGrid;
        }

        void BuildTabs()
        {
            tabGrid.Children.Clear();
            tabGrid.ColumnDefinitions.Clear();
            // A null TabData leaves an empty bar.
            if (TabData == null)
                return;
            for (int i = 0; i < TabData.Count; i++)
            {
                var tab = TabData[i];
                // Example: with four tabs and SelectedPosition 2, the third tab is drawn as
                // selected.
                bool isSelected = i == SelectedPosition;
                var tabLayout = new StackLayout
                {
                    Spacing = 2,
                    Padding = new Thickness(0, 5),
                    Children =
                    {
                        new Xamarin.Forms.Image
                        {
                            Source = isSelected ? tab.SelectedImage : tab.Image,
                            HeightRequest = 25,
                            WidthRequest = 25,
                            HorizontalOptions = LayoutOptions.Center
                        },
                        new Label
                        {
                            Text = tab.Title,
                            FontSize = 10,
                            HorizontalTextAlignment = TextAlignment.Center,
                            TextColor = isSelected && SelectedColor != Color.Default ? SelectedColor : Color.Gray
                        }
                    }
                };
                var tap = new TapGestureRecognizer();
                // tab is declared inside the loop, so each handler runs its own tab's command;
                // TabsEnabled is read at tap time, and a null TabCommand does nothing.
                tap.Tapped += (s, e) =>
                {
                    if (TabsEnabled)
                        tab.TabCommand?.Execute(tab.CommandParameter);
                };
                tabLayout.GestureRecognizers.Add(tap);
                // Star widths share the space equally: four tabs each get a quarter.
                tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                tabGrid.Children.Add(tabLayout, i, 0);
            }
        }
    }
}
