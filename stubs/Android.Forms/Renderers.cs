// Stand-in for Xamarin.Forms.Platform.Android's activity, renderer bases and extensions: the members the Droid head calls. A renderer keeps its native view at the element's bounds and its native control in step with the element's text; a touched entry takes the focus.
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AButton = Android.Widget.Button;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Label), typeof(LabelRenderer))]
[assembly: ExportRenderer(typeof(Xamarin.Forms.Button), typeof(ButtonRenderer))]
[assembly: ExportRenderer(typeof(Xamarin.Forms.Entry), typeof(EntryRenderer))]
[assembly: ExportRenderer(typeof(Xamarin.Forms.Editor), typeof(EditorRenderer))]
[assembly: ExportRenderer(typeof(Xamarin.Forms.SearchBar), typeof(SearchBarRenderer))]
[assembly: ExportRenderer(typeof(Xamarin.Forms.Picker), typeof(PickerRenderer))]
[assembly: ExportRenderer(typeof(Xamarin.Forms.DatePicker), typeof(DatePickerRenderer))]
[assembly: ExportRenderer(typeof(Xamarin.Forms.Image), typeof(ImageRenderer))]
[assembly: ExportRenderer(typeof(Xamarin.Forms.Page), typeof(PageRenderer))]

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;
        bool paused;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        /// <summary>
        /// Keeps the app, makes it Application.Current and starts it.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.SetCurrentApplication(application);
            application.SendStart();
            Platform.SetApplication(application);
        }

        /// <summary>
        /// The app's pages get the back button first (a navigation page pops, an open modal page
        /// closes); otherwise the activity finishes.
        /// </summary>
        public override void OnBackPressed()
        {
            if (!Platform.SendBackButtonPressed(application))
            {
                base.OnBackPressed();
            }
        }

        /// <summary>The app goes to sleep when the activity pauses, and resumes with it.</summary>
        protected override void OnPause()
        {
            base.OnPause();
            paused = true;
            application?.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (paused)
            {
                paused = false;
                application?.SendResume();
            }
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self)
        {
            int Part(double value) => (int)(255 * Math.Clamp(value, 0, 1));
            return new AColor(Part(self.R), Part(self.G), Part(self.B), Part(self.A));
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        VisualElementTracker Tracker { get; }

        ViewGroup ViewGroup { get; }

        AView View { get; }

        void SetElement(VisualElement element);
    }

    public class VisualElementTracker
    {
        readonly IVisualElementRenderer renderer;

        public VisualElementTracker(IVisualElementRenderer renderer)
        {
            this.renderer = renderer;
        }

        /// <summary>
        /// Gives the native view the element's bounds, in pixels.
        /// </summary>
        public void UpdateLayout()
        {
            var e = renderer.Element;
            var density = Forms.Context.Resources.DisplayMetrics.Density;
            renderer.View.Layout((int)(e.X * density), (int)(e.Y * density), (int)((e.X + e.Width) * density), (int)((e.Y + e.Height) * density));
        }

        /// <summary>The native view follows the element's bounds.</summary>
        internal void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.XProperty.PropertyName || e.PropertyName == VisualElement.YProperty.PropertyName
                || e.PropertyName == VisualElement.WidthProperty.PropertyName || e.PropertyName == VisualElement.HeightProperty.PropertyName)
            {
                UpdateLayout();
            }
        }
    }

    public class FormsViewGroup : ViewGroup
    {
        public FormsViewGroup(Context context) : base(context)
        {
        }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
            Tracker = new VisualElementTracker(this);
        }

        protected VisualElementRenderer() : this(Forms.Context)
        {
        }

        public TElement Element { get; private set; }

        public VisualElementTracker Tracker { get; }

        public ViewGroup ViewGroup => this;

        public AView View => this;

        VisualElement IVisualElementRenderer.Element => Element;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
                oldElement.PropertyChanged -= Tracker.OnElementPropertyChanged;
            }
            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
                element.PropertyChanged += Tracker.OnElementPropertyChanged;
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
            if (element != null)
            {
                Tracker.UpdateLayout();
            }
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        protected ViewRenderer()
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }

        /// <summary>The native control fills the renderer.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            Control?.Layout(0, 0, r - l, b - t);
        }
    }

    /// <summary>
    /// The renderer of elements that have no renderer of their own (layouts and the like).
    /// </summary>
    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(Context context) : base(context)
        {
        }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(Context context) : base(context)
        {
        }
    }

    public class FormsEditText : EditText
    {
        public FormsEditText(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// Only Text reaches the TextView in this stub, while the Xamarin.Forms renderer also applies
    /// the label's color, font, alignment and line breaking.
    /// </summary>
    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(new TextView(Context));
                }
                Control.Text = Element.Text;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, AButton>
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(new AButton(Context));
                    Control.Click += (s, a) => ((IButtonController)Element).SendClicked();
                }
                // Only the text is copied to the native button in this stub, whereas the
                // Xamarin.Forms renderer also applies colors, font, border and image.
                Control.Text = Element.Text;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Button.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }
    }

    /// <summary>
    /// Text typed into the native field goes to Entry.Text, and Entry.Text to the field. A finger
    /// lifted on the field focuses the entry.
    /// </summary>
    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Up)
            {
                Element.Focus();
            }
            return true;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(new FormsEditText(Context));
                    Control.AfterTextChanged += (s, a) =>
                    {
                        if (Control.Text != (Element.Text ?? ""))
                        {
                            ((IElementController)Element).SetValueFromRenderer(Entry.TextProperty, Control.Text);
                        }
                    };
                }
                Control.Hint = Element.Placeholder;
                Control.Text = Element.Text;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Entry.TextProperty.PropertyName && Control.Text != (Element.Text ?? ""))
            {
                Control.Text = Element.Text;
            }
            else if (e.PropertyName == Entry.PlaceholderProperty.PropertyName)
            {
                Control.Hint = Element.Placeholder;
            }
        }
    }

    public class EditorRenderer : ViewRenderer<Editor, FormsEditText>
    {
        public EditorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    // Typing in the field never changes Editor.Text in this stub, while the
                    // Xamarin.Forms renderer writes native edits back to the element, as
                    // EntryRenderer here does.
                    SetNativeControl(new FormsEditText(Context));
                }
                Control.Hint = Element.Placeholder;
                Control.Text = Element.Text;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Editor.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, SearchView>
    {
        public SearchBarRenderer(Context context) : base(context)
        {
        }

        public SearchBarRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(new SearchView(Context));
                }
                // Query and hint are copied only when the element is set: later changes to Text
                // and submitted searches are not passed along in this stub, unlike the
                // Xamarin.Forms renderer.
                Control.Query = Element.Text;
                Control.QueryHint = Element.Placeholder;
            }
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer(Context context) : base(context)
        {
        }

        public PickerRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    // A tap opens no list of items in this stub, while the Xamarin.Forms renderer
                    // opens a dialog to choose from; the text is also set only when the element is
                    // set.
                    SetNativeControl(new EditText(Context));
                }
                Control.Hint = Element.Title;
                Control.Text = Element.SelectedIndex >= 0 && Element.SelectedIndex < Element.Items.Count ? Element.Items[Element.SelectedIndex] : "";
            }
        }
    }

    public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
    {
        public DatePickerRenderer(Context context) : base(context)
        {
        }

        public DatePickerRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    // No date dialog opens on a tap in this stub, unlike Xamarin.Forms, which
                    // shows the platform's date picker and writes the chosen date back.
                    SetNativeControl(new EditText(Context));
                }
                Control.Text = Element.Date.ToString(Element.Format);
            }
        }
    }

    public class ImageRenderer : ViewRenderer<Image, ImageView>
    {
        public ImageRenderer(Context context) : base(context)
        {
        }

        public ImageRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                // The element's Source is never loaded into the ImageView in this stub; the
                // Xamarin.Forms renderer loads and shows the image.
                SetNativeControl(new ImageView(Context));
            }
        }
    }

    public partial class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> Renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        /// <summary>
        /// The element's renderer. An element that has none yet gets one, with renderers for its
        /// children, as if it were on screen.
        /// </summary>
        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            // An element with no renderer gets a new one here, whereas in Xamarin.Forms
            // GetRenderer just returns null for it.
            return Renderers.TryGetValue(element, out var renderer) ? renderer : CreateRendererWithContext(element, Forms.Context);
        }

        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var type = Registrar.Registered.GetHandlerTypeForObject(element);
            IVisualElementRenderer renderer;
            if (type == null)
            {
                renderer = new DefaultRenderer(context);
            }
            else if (type.GetConstructor(new[] { typeof(Context) }) != null)
            {
                renderer = (IVisualElementRenderer)Activator.CreateInstance(type, context);
            }
            else
            {
                renderer = (IVisualElementRenderer)Activator.CreateInstance(type);
            }
            Renderers.AddOrUpdate(element, renderer);
            renderer.SetElement(element);
            foreach (var child in ((IElementController)element).LogicalChildren.OfType<VisualElement>())
            {
                renderer.ViewGroup.AddView(GetRenderer(child).View);
            }
            return renderer;
        }
    }
}
