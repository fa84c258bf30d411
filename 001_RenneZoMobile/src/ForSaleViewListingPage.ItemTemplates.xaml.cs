/*
 * Builds, in code, the data templates the listing page uses for plain images, tappable images and
 * property history rows. Each template property wraps one factory method, and each factory call
 * builds a fresh set of views. A binding path of "." binds a view to the item itself. For tappable
 * images, the item is also stored in the container's ClassId and taps go to Handle_Tapped. Each
 * history row shows the item's Name, Date and Money in three equal columns under a thin divider.
 */
using FFImageLoading.Forms;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class ForSaleViewListingPage : CustomPage
    {
        /// <summary>
        /// These properties are expression-bodied, so every read creates a new DataTemplate around
        /// the same factory.
        /// </summary>
        private DataTemplate ImageTemplate => new DataTemplate(CreateImageTemplate);

        private DataTemplate TappableImageTemplate => new DataTemplate(CreateTappableImageTemplate);

        private DataTemplate PropertyHistoryTemplate => new DataTemplate(CreatePropertyHistoryCell);

        private object CreateImageTemplate()
        {
            var image = new Image();
            image.SetBinding(CachedImage.SourceProperty, ".");
            image.SetValue(CachedImage.AspectProperty, Aspect.AspectFill);
            return image;
        }

        private object CreateTappableImageTemplate()
        {
            var container = new ContentView
            {
                Padding = new Thickness(0)
            };
            // ClassId is bound to the whole item (path "."), so the tapped container carries that
            // item's value into Handle_Tapped as the sender.
            container.SetBinding(Element.ClassIdProperty, ".");

            // The gesture is attached to the container, not the image, so a tap anywhere in the
            // item's padding-free area raises it.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += Handle_Tapped;
            container.GestureRecognizers.Add(tapGesture);

            var image = new Image();
            image.SetBinding(CachedImage.SourceProperty, ".");
            image.SetValue(CachedImage.AspectProperty, Aspect.AspectFill);
            image.SetValue(CachedImage.ErrorPlaceholderProperty, ImageSource.FromFile("HomePlaceholder.png"));
            image.SetValue(CachedImage.LoadingPlaceholderProperty, ImageSource.FromFile("HomePlaceholder.png"));
            // A Binding with a Source and no Path resolves to the Source itself, so the background
            // is always the fixed gray100 resource, whatever the item is.
            image.SetBinding(VisualElement.BackgroundColorProperty, new Binding { Source = ColorResources.gray100 });

            container.Content = image;
            return container;
        }

        private object CreatePropertyHistoryCell()
        {
            var grid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(20, 0, 0, 0)
            };
            // Row 0 has an absolute height of 0.7, matching the separator's requested height. Row
            // 1 sizes itself to the labels.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.7) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Three equal star columns each get one third of the width that remains after the
            // 20-unit left padding.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            var separator = new BoxView
            {
                HeightRequest = 0.7
            };
            Grid.SetRow(separator, 0);
            // Spanning all three columns makes the divider run the full width above each row.
            Grid.SetColumnSpan(separator, 3);
            separator.SetBinding(VisualElement.BackgroundColorProperty, new Binding { Source = ColorResources.border });
            grid.Children.Add(separator);

            var nameLabel = new Label
            {
                AutomationId = "lblName",
                Margin = new Thickness(0, 20),
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(nameLabel, 1);
            Grid.SetColumn(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            nameLabel.SetBinding(Label.TextColorProperty, new Binding { Source = ColorResources.grayText });
            grid.Children.Add(nameLabel);

            var dateLabel = new Label
            {
                AutomationId = "lblDate",
                Margin = new Thickness(0, 20),
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(dateLabel, 1);
            Grid.SetColumn(dateLabel, 1);
            // In .NET custom formats, "/" is replaced by the current culture's date separator, so
            // the output is not always slash-separated.
            dateLabel.SetBinding(Label.TextProperty, new Binding("Date", stringFormat: "{0:MM/dd/yyyy}"));
            dateLabel.SetBinding(Label.TextColorProperty, new Binding { Source = ColorResources.grayText });
            grid.Children.Add(dateLabel);

            var moneyLabel = new Label
            {
                AutomationId = "lblMoney",
                Margin = new Thickness(0, 20, 10, 20),
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(moneyLabel, 1);
            Grid.SetColumn(moneyLabel, 2);
            moneyLabel.SetBinding(Label.TextProperty, "Money");
            moneyLabel.SetBinding(Label.TextColorProperty, new Binding { Source = ColorResources.grayText });
            grid.Children.Add(moneyLabel);

            // The grid is wrapped in a ViewCell because templates for cell-based lists must
            // produce a Cell, not a bare view.
            return new ViewCell
            {
                View = grid
            };
        }
    }
}
