// Stand-in for Xamarin.Forms.Platform.Android's Platform, NavigationPageRenderer, ItemsViewRenderer and AlertDialog: the page on screen is laid out at the screen's size and gets Appearing, pushes and pops end on the main queue after their transition, items views build their items, focus requests are answered, and DisplayAlert/DisplayActionSheet open a dialog whose buttons can be pressed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// An open AlertDialog ("AlertDialog" for DisplayAlert, "ActionSheet" for DisplayActionSheet).
    /// </summary>
    public sealed class Dialog
    {
        internal Dialog(string kind, string title, string message, IEnumerable<string> buttons, Action<string> answer)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons.Where(b => b != null).ToList();
            Answer = answer;
        }

        public string Kind { get; }

        public string Title { get; }

        public string Message { get; }

        /// <summary>The buttons; an alert's accept button comes first, its cancel button last.</summary>
        public IReadOnlyList<string> Buttons { get; }

        internal Action<string> Answer { get; }
    }

    public partial class Platform
    {
        static readonly Handler MainHandler = new Handler(Looper.MainLooper);
        static readonly object Subscriber = new object();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static readonly ConditionalWeakTable<Element, object> hooked = new ConditionalWeakTable<Element, object>();
        static readonly ConditionalWeakTable<ItemsView, Built> built = new ConditionalWeakTable<ItemsView, Built>();
        static Page shown;
        static VisualElement focused;

        /// <summary>The open dialogs, the one on top last.</summary>
        public static IReadOnlyList<Dialog> Dialogs
        {
            get
            {
                lock (dialogs)
                {
                    return dialogs.ToList();
                }
            }
        }

        /// <summary>
        /// Presses a button of the dialog on top (what a user's tap does): the dialog closes and the
        /// code awaiting it goes on with the answer.
        /// </summary>
        public static void PressDialogButton(string button)
        {
            Dialog dialog;
            lock (dialogs)
            {
                dialog = dialogs.Last();
                dialogs.Remove(dialog);
            }
            dialog.Answer(button);
        }

        static void Open(Dialog dialog)
        {
            lock (dialogs)
            {
                dialogs.Add(dialog);
            }
        }

        /// <summary>
        /// Shows the application's pages from now on: dialogs open on alert and action-sheet requests,
        /// and the page on screen follows MainPage, modal pushes and pops.
        /// </summary>
        internal static void SetApplication(Application application)
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, a) =>
                Open(new Dialog("AlertDialog", a.Title, a.Message, new[] { a.Accept, a.Cancel }, b => a.SetResult(b != null && b == a.Accept))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, a) =>
                Open(new Dialog("ActionSheet", a.Title, null, new[] { a.Destruction }.Concat(a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Cancel }), a.SetResult)));
            application.ModalPushed += (s, e) => Show();
            application.ModalPopped += (s, e) => Show();
            application.DescendantAdded += (s, e) => Enable(e.Element);
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    MainHandler.Post(Show);
                }
            };
            MainHandler.Post(Show);
        }

        /// <summary>
        /// Lays the page on screen out at the screen's size and gives it Appearing; the page it
        /// covers or replaces gets Disappearing.
        /// </summary>
        static void Show()
        {
            var main = Application.Current?.MainPage;
            Page page = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            if (page == null)
            {
                return;
            }
            Enable(page);
            var screen = new Rectangle(0, 0, Device.Info.ScaledScreenSize.Width, Device.Info.ScaledScreenSize.Height);
            page.Layout(screen);
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
            {
                page = container.CurrentPage;
                page.Layout(screen);
            }
            page.ForceLayout();
            if (page != shown)
            {
                var old = shown;
                shown = page;
                old?.SendDisappearing();
                page.SendAppearing();
            }
        }

        /// <summary>The element and what is under it have renderers from now on (IsPlatformEnabled).</summary>
        static void Enable(Element element)
        {
            var first = !hooked.TryGetValue(element, out _);
            if (first)
            {
                hooked.Add(element, null);
            }
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
                if (first)
                {
                    visual.FocusChangeRequested += ChangeFocus;
                }
            }
            if (element is NavigationPage navigation && first)
            {
                var controller = (INavigationPageController)navigation;
                controller.PushRequested += Transition;
                controller.PopRequested += Transition;
                controller.PopToRootRequested += Transition;
                navigation.Pushed += (s, e) => Show();
                navigation.Popped += (s, e) => Show();
                navigation.PoppedToRoot += (s, e) => Show();
            }
            if (element is ItemsView items && first)
            {
                items.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == ItemsView.ItemsSourceProperty.PropertyName || e.PropertyName == ItemsView.ItemTemplateProperty.PropertyName)
                    {
                        Build(items);
                    }
                };
                Build(items);
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                Enable(child);
            }
        }

        /// <summary>
        /// Focus as the platform gives it: an enabled view asked to focus takes the focus (IsFocused,
        /// Focused) from the view that had it (Unfocused); a focused view asked to unfocus loses it.
        /// </summary>
        static void ChangeFocus(object sender, VisualElement.FocusRequestArgs e)
        {
            var view = (VisualElement)sender;
            if (e.Focus && view.IsEnabled)
            {
                var old = focused;
                focused = view;
                if (old != view)
                {
                    ((IElementController)old)?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                }
                ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                e.Result = true;
            }
            else if (!e.Focus && view == focused)
            {
                focused = null;
                ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }
        }

        /// <summary>A push or pop ends on the main queue after its transition; a popped page leaves the stack then.</summary>
        static void Transition(object sender, NavigationRequestedEventArgs e)
        {
            Enable(e.Page);
            var done = new TaskCompletionSource<bool>();
            e.Task = done.Task;
            MainHandler.Post(() => done.SetResult(true));
        }

        /// <summary>An items view's items, each from its ItemTemplate with the item as binding context.</summary>
        static void Build(ItemsView view)
        {
            var items = built.GetOrCreateValue(view);
            foreach (var old in items.Items)
            {
                view.RemoveLogicalChild(old);
            }
            items.Items.Clear();
            if (view.ItemsSource is INotifyCollectionChanged changing && items.Source != changing)
            {
                items.Source = changing;
                changing.CollectionChanged += (s, e) =>
                {
                    if (view.ItemsSource == s)
                    {
                        Build(view);
                    }
                };
            }
            foreach (var item in view.ItemsSource ?? new object[0])
            {
                var template = view.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : view.ItemTemplate;
                var content = template?.CreateContent() as Element ?? new Label { Text = item?.ToString() };
                content.BindingContext = item;
                items.Items.Add(content);
                view.AddLogicalChild(content);
                Enable(content);
            }
        }

        sealed class Built
        {
            public List<Element> Items { get; } = new List<Element>();

            public object Source { get; set; }
        }

        /// <summary>The back button: a modal page on screen is closed unless it handles the button itself.</summary>
        internal static bool SendBackButtonPressed(Application application)
        {
            var main = application?.MainPage;
            var modal = main?.Navigation.ModalStack.LastOrDefault();
            if ((modal ?? main)?.SendBackButtonPressed() == true)
            {
                return true;
            }
            if (modal != null)
            {
                main.Navigation.PopModalAsync();
                return true;
            }
            return false;
        }
    }
}
