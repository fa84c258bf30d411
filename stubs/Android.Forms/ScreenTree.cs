// Stand-in for what an Android screen shows: the page on screen as an indented text tree, which is how a headless run is looked at.
using System.Linq;
using System.Reflection;
using System.Text;

namespace Xamarin.Forms.Platform.Android
{
    public partial class Platform
    {
        /// <summary>
        /// One line per visible element of the page on screen (the top modal page, else the main
        /// page; a navigation or tabbed page shows its current page, a flyout page its detail),
        /// with its type and its Text, Title and Placeholder where set; open dialogs on top of it.
        /// </summary>
        public static string ScreenTree()
        {
            var text = new StringBuilder();
            var main = Application.Current?.MainPage;
            if (main != null)
            {
                Append(text, main.Navigation.ModalStack.LastOrDefault() ?? main, 0);
            }
            foreach (var dialog in Dialogs)
            {
                text.Append(dialog.Kind).Append(string.IsNullOrEmpty(dialog.Title) ? "" : " Title=\"" + dialog.Title + "\"").Append(string.IsNullOrEmpty(dialog.Message) ? "" : " Text=\"" + dialog.Message + "\"").AppendLine();
                foreach (var button in dialog.Buttons)
                {
                    text.Append("  Button Text=\"").Append(button).Append('"').AppendLine();
                }
            }
            return text.ToString();
        }

        static void Append(StringBuilder text, Element element, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            text.Append(' ', depth * 2).Append(element.GetType().Name);
            foreach (var name in new[] { "Text", "Title", "Placeholder" })
            {
                var value = StringProperty(element, name) ?? (name == "Text" ? (element as Label)?.FormattedText?.ToString() : null);
                if (!string.IsNullOrEmpty(value))
                {
                    text.Append(' ').Append(name).Append("=\"").Append(value).Append('"');
                }
            }
            text.AppendLine();
            var children = element is IPageContainer<Page> container ? new Element[] { container.CurrentPage }
                : element is FlyoutPage flyout ? new Element[] { flyout.IsPresented ? flyout.Flyout : null, flyout.Detail }
                : ((IElementController)element).LogicalChildren.ToArray();
            foreach (var child in children.Where(c => c != null))
            {
                Append(text, child, depth + 1);
            }
        }

        static string StringProperty(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property.GetValue(target) as string;
                }
            }
            return null;
        }
    }
}
