// Stand-in for Mono.Android's Android.Views, Android.Widget and Android.Text parts: the members the Droid head calls. Views keep their state, children that match their parent fill it, and a touch goes to the child under it; nothing is drawn beyond backgrounds.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;

namespace Android.Views
{
    [Flags]
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }

    [Flags]
    public enum GravityFlags
    {
        CenterVertical = 16,
        Center = 17,
        Start = 8388611,
        End = 8388613
    }

    public enum OverScrollMode
    {
        Always = 0,
        IfContentScrolls = 1,
        Never = 2
    }

    public enum ScrollbarStyles
    {
        InsideOverlay = 0,
        OutsideInset = 50331648
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
        Fullscreen = 1024,
        HardwareAccelerated = 16777216
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
    }

    public class LayoutInflater : Java.Lang.Object
    {
    }

    public class GestureDetector : Java.Lang.Object
    {
    }

    public interface ISurfaceHolder
    {
        void SetKeepScreenOn(bool screenOn);
    }

    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action)
        {
            Action = action;
        }

        public MotionEventActions Action { get; }

        public MotionEventActions ActionMasked => Action;

        float x, y;

        public float GetX() => x;

        public float GetY() => y;

        /// <summary>A touch at (x, y) in pixels from the view's top left.</summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action) { x = x, y = y };

        /// <summary>The same touch in the child's coordinates.</summary>
        internal MotionEvent In(View child) => new MotionEvent(Action) { x = x - child.Left, y = y - child.Top };
    }

    public class View : Java.Lang.Object
    {
        IOnTouchListener touchListener;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Android.Content.Res.Resources Resources => Context.Resources;

        public Drawable Background { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public IViewParent Parent { get; internal set; }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int MinimumHeight { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public ViewStates Visibility { get; set; }

        public OverScrollMode OverScrollMode { get; set; }

        public ScrollbarStyles ScrollBarStyle { get; set; }

        public bool VerticalScrollBarEnabled { get; set; }

        public bool IsFocused { get; private set; }

        public event EventHandler Click;

        public void SetBackgroundColor(Color color)
        {
            var drawable = new GradientDrawable();
            drawable.SetColor(color);
            Background = drawable;
        }

        public void SetBackgroundResource(int resid) => Background = new BitmapDrawable(Resources, BitmapFactory.DecodeResource(Resources, resid));

        public void SetBackground(Drawable background) => Background = background;

        public void SetPadding(int left, int top, int right, int bottom) => (PaddingLeft, PaddingTop, PaddingRight, PaddingBottom) = (left, top, right, bottom);

        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;

        public void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
            Width = r - l;
            Height = b - t;
            // OnLayout is always told the layout changed; Android passes false when the bounds are
            // the same as before.
            OnLayout(true, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            Background?.Draw(canvas);
            DispatchDraw(canvas);
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        /// <summary>
        /// Always gives focus and returns true; Android first checks that the view is visible and
        /// focusable and returns false otherwise.
        /// </summary>
        public bool RequestFocus() => IsFocused = true;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        /// <summary>
        /// Unlike Android, a listener that returns false does not hand the event on to
        /// OnTouchEvent: OnTouchEvent runs only when no listener is set.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e) => touchListener?.OnTouch(this, e) ?? OnTouchEvent(e);

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        protected virtual void OnDetachedFromWindow()
        {
        }

        protected void InitializeScrollbars(Android.Content.Res.TypedArray a)
        {
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();
        View touchTarget;

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => children[index];

        public bool DisallowIntercept { get; private set; }

        public void AddView(View child)
        {
            children.Add(child);
            child.Parent = this;
        }

        public void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child);
        }

        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept) => DisallowIntercept = disallowIntercept;

        /// <summary>Children that match the parent in both directions fill it.</summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            foreach (var child in children)
            {
                // Other children are not placed and keep their earlier bounds (zero if never laid
                // out); Android's FrameLayout and RelativeLayout place every child.
                if (child.LayoutParameters?.Width == LayoutParams.MatchParent && child.LayoutParameters.Height == LayoutParams.MatchParent)
                {
                    child.Layout(0, 0, right - left, bottom - top);
                }
            }
        }

        /// <summary>
        /// A finger's down goes to the top visible child under it that takes it (in the child's
        /// coordinates), and the rest of the gesture to that child; a down no child takes is this view's.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // There is no intercept step: DisallowIntercept is only recorded, and a parent never
            // takes a gesture away from a child as Android's onInterceptTouchEvent allows.
            if (e.Action == MotionEventActions.Down)
            {
                touchTarget = null;
                for (int i = children.Count - 1; i >= 0 && touchTarget == null; i--)
                {
                    var child = children[i];
                    if (child.Visibility == ViewStates.Visible && e.GetX() >= child.Left && e.GetX() < child.Left + child.Width
                        && e.GetY() >= child.Top && e.GetY() < child.Top + child.Height && child.DispatchTouchEvent(e.In(child)))
                    {
                        touchTarget = child;
                    }
                }
                if (touchTarget != null)
                {
                    return true;
                }
            }
            var target = touchTarget;
            if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
            {
                touchTarget = null;
            }
            return target != null ? target.DispatchTouchEvent(e.In(target)) : base.DispatchTouchEvent(e);
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            foreach (var child in children)
            {
                if (child.Visibility == ViewStates.Visible)
                {
                    // The canvas is not moved to the child's position (Translate does nothing), so
                    // each background fills the whole bitmap and a later child's background covers
                    // the earlier ones.
                    child.Draw(canvas);
                }
            }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int[] Margins { get; private set; } = new int[4];

            public void SetMargins(int left, int top, int right, int bottom) => Margins = new[] { left, top, right, bottom };
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        ExclusiveExclusive = 33
    }

    public interface IInputFilter
    {
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
    }

    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        readonly string text;

        public SpannableString(string source)
        {
            text = source;
        }

        public List<(Java.Lang.Object what, int start, int end)> Spans { get; } = new List<(Java.Lang.Object, int, int)>();

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => Spans.Add((what, start, end));

        public override string ToString() => text;
    }

    public class TextPaint : Paint
    {
        public TextPaint(PaintFlags flags) : base(flags)
        {
        }
    }

    public abstract class Layout : Java.Lang.Object
    {
        public int Height { get; protected set; }

        /// <summary>
        /// Draws nothing, unlike Android.
        /// </summary>
        public void Draw(Canvas canvas)
        {
        }

        public sealed class Alignment : Java.Lang.Object
        {
            public static Alignment AlignCenter { get; } = new Alignment();
        }
    }

    /// <summary>
    /// Lays the text out in lines of about half the text size per character.
    /// </summary>
    public class StaticLayout : Layout
    {
        public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
        {
            // With width 300 and text size 20, perLine is 30, a 45-character string takes 2 lines
            // and, with spacing 1 and 0, Height is 40; Android measures the actual glyphs instead.
            int perLine = Math.Max(1, (int)(width / Math.Max(1f, paint.TextSize / 2)));
            int lines = Math.Max(1, (source.Length + perLine - 1) / perLine);
            Height = (int)(lines * paint.TextSize * spacingmult + spacingadd);
        }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new ScrollingMovementMethod();
    }
}

namespace Android.Text.Style
{
    public class RelativeSizeSpan : Java.Lang.Object
    {
        public RelativeSizeSpan(float proportion)
        {
            Proportion = proportion;
        }

        public float Proportion { get; }
    }

    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Color color)
        {
            ForegroundColor = color;
        }

        public Color ForegroundColor { get; }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    /// <summary>
    /// A shown toast is written to standard output, the one screen a headless run has.
    /// </summary>
    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Console.WriteLine("Toast: " + text);
    }

    public enum LayoutRules
    {
        AlignParentRight = 11,
        CenterInParent = 13
    }

    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Every change of the text raises AfterTextChanged, as the text watchers of a device do.
        /// </summary>
        public string Text
        {
            get => text;
            set
            {
                text = value ?? "";
                // Setting the text puts an edit field's cursor at the start, before the watchers run.
                if (this is EditText edit)
                {
                    edit.SelectionStart = 0;
                }
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
            }
        }

        public Java.Lang.ICharSequence TextFormatted { get; private set; }

        public string Hint { get; set; }

        public Typeface Typeface { get; set; }

        public GravityFlags Gravity { get; set; }

        public IMovementMethod MovementMethod { get; set; }

        public int CompoundDrawablePadding { get; set; }

        public Drawable[] CompoundDrawables { get; private set; } = new Drawable[4];

        public IInputFilter[] Filters { get; private set; } = new IInputFilter[0];

        public bool AllCaps { get; private set; }

        public int Lines { get; private set; }

        public bool SingleLine { get; private set; }

        public Color CurrentTextColor { get; private set; }

        public float TextSize { get; private set; }

        public bool IsCursorVisible { get; private set; } = true;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public void SetText(Java.Lang.ICharSequence text, BufferType type)
        {
            TextFormatted = text;
            Text = text.ToString();
        }

        public void SetAllCaps(bool allCaps) => AllCaps = allCaps;

        public void SetSingleLine(bool singleLine) => SingleLine = singleLine;

        public void SetLines(int lines) => Lines = lines;

        public void SetTextColor(Color color) => CurrentTextColor = color;

        /// <summary>
        /// The unit is ignored and the size kept as given; Android converts Dip and Sp to pixels,
        /// so its TextSize reads back in pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;

        /// <summary>
        /// Filters are only stored: a length filter does not shorten the text here, as it does on a
        /// device.
        /// </summary>
        public void SetFilters(IInputFilter[] filters) => Filters = filters;

        public void SetCursorVisible(bool visible) => IsCursorVisible = visible;

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) => CompoundDrawables = new[] { left, top, right, bottom };

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public int SelectionStart { get; internal set; }

        public void SetSelection(int index)
        {
            if (index < 0 || index > Text.Length)
            {
                // Android throws Java's IndexOutOfBoundsException here, not
                // System.IndexOutOfRangeException.
                throw new IndexOutOfRangeException("setSelection " + index + " out of bounds");
            }
            SelectionStart = index;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public int ImageResource { get; private set; }

        /// <summary>
        /// Only the id is kept: no image is loaded or drawn.
        /// </summary>
        public void SetImageResource(int resId) => ImageResource = resId;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public bool Indeterminate { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context)
        {
        }

        protected FrameLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(null)
        {
        }
    }

    public class SearchView : ViewGroup
    {
        public SearchView(Context context) : base(context)
        {
        }

        public string Query { get; set; }

        public string QueryHint { get; set; }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h)
            {
            }

            public List<LayoutRules> Rules { get; } = new List<LayoutRules>();

            public void AddRule(LayoutRules verb) => Rules.Add(verb);
        }
    }

    /// <summary>
    /// Shown, the controller is a bar over the bottom 48 dp of its anchor; a finger lifted on its
    /// play/pause button (the bar's middle 48 dp) starts the paused player or pauses the playing one.
    /// </summary>
    public class MediaController : FrameLayout
    {
        internal VideoView Player;

        public MediaController(Context context, bool useFastForward) : base(context)
        {
        }

        public View Anchor { get; private set; }

        public bool IsShowing { get; private set; }

        /// <summary>
        /// The bar stays until hidden; Android's show() hides it again after about three seconds.
        /// </summary>
        public virtual void Show() => IsShowing = true;

        public virtual void Hide() => IsShowing = false;

        public void SetAnchorView(View view) => Anchor = view;

        /// <summary>
        /// With a density of 3 the bar is 144 pixels, so on a 1920-pixel-high anchor it covers y
        /// from 1776 down.
        /// </summary>
        int Bar => (int)(48 * Resources.DisplayMetrics.Density);

        /// <summary>Whether the shown bar is under a touch on the anchor (in the anchor's coordinates).</summary>
        internal bool Covers(MotionEvent e) => IsShowing && e.GetY() >= Anchor.Height - Bar;

        /// <summary>Touches on the bar, in the anchor's coordinates.</summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            // With a 144-pixel bar, an Up within 72 pixels of the anchor's horizontal middle
            // toggles playback; every touch on the bar is consumed.
            if (e.Action == MotionEventActions.Up && Math.Abs(e.GetX() - Anchor.Width / 2f) <= Bar / 2f)
            {
                if (Player.IsPlaying)
                {
                    Player.Pause();
                }
                else
                {
                    Player.Start();
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Plays nothing: a set video is prepared at once (through the main looper), and start,
    /// pause and stop only change IsPlaying. A finger down on a prepared video shows its media
    /// controller (or hides it when shown); the shown controller's bar takes the touches on it.
    /// </summary>
    public class VideoView : View, ISurfaceHolder
    {
        /// <summary>
        /// Nothing plays, so Completion, Error and Info are never raised and the completion
        /// listener is never called.
        /// </summary>
        Android.Media.MediaPlayer.IOnCompletionListener completionListener;
        bool prepared;

        public VideoView(Context context) : base(context)
        {
        }

        public VideoView(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public bool IsPlaying { get; private set; }

        public ISurfaceHolder Holder => this;

        public bool KeepScreenOn { get; private set; }

        public MediaController MediaController { get; private set; }

        public Android.Net.Uri VideoUri { get; private set; }

        public event EventHandler Prepared;
        public event EventHandler Completion;
        public event EventHandler<Android.Media.MediaPlayer.ErrorEventArgs> Error;
        public event EventHandler<Android.Media.MediaPlayer.InfoEventArgs> Info;

        void ISurfaceHolder.SetKeepScreenOn(bool screenOn) => KeepScreenOn = screenOn;

        public void SetOnCompletionListener(Android.Media.MediaPlayer.IOnCompletionListener l) => completionListener = l;

        public void SetMediaController(MediaController controller)
        {
            MediaController = controller;
            controller.Player = this;
        }

        public void SetVideoURI(Android.Net.Uri uri)
        {
            VideoUri = uri;
            // Prepared fires only when the host runs Looper.RunPending, not during this call.
            new Android.OS.Handler().Post(() =>
            {
                prepared = true;
                Prepared?.Invoke(this, EventArgs.Empty);
            });
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (MediaController?.Anchor == this && MediaController.Covers(e))
            {
                return MediaController.DispatchTouchEvent(e);
            }
            return base.DispatchTouchEvent(e);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down && prepared && MediaController != null)
            {
                if (MediaController.IsShowing)
                {
                    MediaController.Hide();
                }
                else
                {
                    MediaController.Show();
                }
            }
            return true;
        }

        public virtual void Start() => IsPlaying = true;

        public virtual void Pause() => IsPlaying = false;

        public virtual bool CanPause() => true;

        public virtual void StopPlayback() => IsPlaying = false;

        /// <summary>
        /// Opens the video again after StopPlayback; Prepared follows as after SetVideoURI.
        /// </summary>
        public virtual void Resume() => SetVideoURI(VideoUri);
    }
}
