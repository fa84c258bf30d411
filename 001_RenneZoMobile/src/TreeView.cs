/*
 * Draws the tree as one flat vertical stack of rows and rebuilds the whole stack from the root on
 * every change. Render first detaches the handlers from every node the last pass watched. AddNode
 * then walks the tree depth-first, subscribing to each node it visits and adding that node's row,
 * and it descends only into expanded nodes. CreateRow binds a row's labels and button to its node.
 * The two handlers call Render again, so watchedNodes is the only state kept between passes.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Shows the TreeNodeItem in its BindingContext and, below each expanded node, its children
    /// indented by depth. Tapping a row runs its ToggleIsExpandedCommand; the View button runs its
    /// ViewCommand. The tree is drawn again whenever a node expands, collapses or gets children.
    /// </summary>
    public class TreeView : ContentView
    {
        /// <summary>
        /// Every node subscribed by the last Render, kept so the next Render can detach all of them
        /// before rebuilding.
        /// </summary>
        readonly List<TreeNodeItem> watchedNodes = new List<TreeNodeItem>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Render();
        }

        void Render()
        {
            // Detaching first stops a node from being subscribed twice, and stops nodes that are
            // no longer shown, such as those under a collapsed parent, from triggering renders.
            foreach (var node in watchedNodes)
            {
                node.PropertyChanged -= Node_PropertyChanged;
                node.Children.CollectionChanged -= Children_CollectionChanged;
            }
            watchedNodes.Clear();
            var rows = new StackLayout { Spacing = 0 };
            // A null BindingContext, or one that is not a TreeNodeItem, leaves an empty stack.
            var root = BindingContext as TreeNodeItem;
            if (root != null)
                AddNode(rows, root);
            // The old content is replaced as a whole, so rows from the previous pass are thrown
            // away.
            Content = rows;
        }

        void AddNode(StackLayout rows, TreeNodeItem node)
        {
            // Only visited nodes are watched, so the children of a collapsed node raise nothing
            // until their parent expands.
            watchedNodes.Add(node);
            node.PropertyChanged += Node_PropertyChanged;
            node.Children.CollectionChanged += Children_CollectionChanged;
            rows.Children.Add(CreateRow(node));
            // Example: an expanded root with a collapsed child A, which has a child A1, and a
            // second child B gives the rows root, A, B. A1 is drawn only once A expands.
            if (node.IsExpanded)
            {
                foreach (var child in node.Children)
                    AddNode(rows, child);
            }
        }

        /// <summary>
        /// Every binding resolves against the node through the row's BindingContext; only the
        /// padding reads the node directly.
        /// </summary>
        static View CreateRow(TreeNodeItem node)
        {
            var name = new Label { FontAttributes = FontAttributes.Bold, FontSize = 14 };
            name.SetBinding(Label.TextProperty, nameof(TreeNodeItem.AgentName));
            var description = new Label { FontSize = 12 };
            description.SetBinding(Label.TextProperty, nameof(TreeNodeItem.AgentDescription));
            var licence = new Label { FontSize = 12 };
            licence.SetBinding(Label.TextProperty, nameof(TreeNodeItem.LicenceNumber));
            licence.SetBinding(IsVisibleProperty, nameof(TreeNodeItem.IsVisibleLicence));
            var state = new Label { FontSize = 12 };
            state.SetBinding(Label.TextProperty, nameof(TreeNodeItem.State));
            state.SetBinding(IsVisibleProperty, nameof(TreeNodeItem.IsVisibleState));
            var view = new Button { Text = LocalizationResources.view, FontSize = 12, HeightRequest = 30, VerticalOptions = LayoutOptions.Center };
            view.SetBinding(Button.CommandProperty, nameof(TreeNodeItem.ViewCommand));
            view.SetBinding(IsVisibleProperty, nameof(TreeNodeItem.IsVisbleButton));

            // IndentWidth is read once here, so a change to it shows only after the next Render.
            // The left inset also gets the same 10 as the right side.
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(node.IndentWidth + 10, 5, 10, 5),
                BindingContext = node,
                Children =
                {
                    new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.StartAndExpand, Children = { name, description, licence, state } },
                    view
                }
            };
            // A tap anywhere on the row toggles the node; the View button handles its own taps
            // through ViewCommand.
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TreeNodeItem.ToggleIsExpandedCommand));
            row.GestureRecognizers.Add(tap);
            return row;
        }

        void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsExpanded forces a rebuild, because the row bindings already update the other
            // properties.
            if (e.PropertyName == nameof(TreeNodeItem.IsExpanded))
                Render();
        }

        void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset in a visited node's child list redraws the whole tree, even
            // when that node is collapsed.
            Render();
        }
    }
}
