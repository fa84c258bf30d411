/*
 * Android renderer for CommanEditor that sets up a scrollable, length-limited native EditText with
 * a placeholder and a border. OnElementChanged configures the control once.
 * OnElementPropertyChanged redraws the border whenever focus or BorderColor changes. Both paths
 * end in SetFocusedBorderColor, which draws the border only while the editor is focused.
 * DroidTouchListener lets the editor scroll its own text when it sits inside a scrolling parent.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RenneZo.Droid;
using RenneZo.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using GradientDrawable = Android.Graphics.Drawables.GradientDrawable;

[assembly: ExportRenderer(typeof(CommanEditor), typeof(CommanEditorRenderer))]

namespace RenneZo.Droid
{
    public class CommanEditorRenderer : EditorRenderer
    {
        public CommanEditorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            // Any exception during setup is caught and ignored, so a failure part-way leaves the
            // editor only partly configured.
            try
            {
                base.OnElementChanged(e);
                var nativeEditText = Control;
                var PropToUse = (CommanEditor)Element;

                if (nativeEditText != null)
                {
                    nativeEditText.Gravity = GravityFlags.Start;
                    // Adds 20 px of padding on the left and right and none on the top or bottom.
                    nativeEditText.SetPadding(20, 0, 20, 0);
                    // A border is built only when BorderWidth is above zero, and its stroke width
                    // is truncated to whole pixels.
                    if (e.NewElement is CommanEditor && (e.NewElement as CommanEditor).BorderWidth > 0)
                    {
                        Control.SetBackgroundResource(Resource.Drawable.entry_background);
                        var backgroundGradient = new GradientDrawable();
                        backgroundGradient.SetStroke((int)PropToUse.BorderWidth, PropToUse.BorderColor.ToAndroid());
                        Control.Background = backgroundGradient;
                    }
                }

                // If the element is not a CommanEditor, the rest of the setup is skipped.
                var element = Element as CommanEditor;
                if (element != null)
                {
                    if (!string.IsNullOrEmpty(element.Placeholder))
                        nativeEditText.Hint = element.Placeholder;
                    nativeEditText.OverScrollMode = OverScrollMode.Always;
                    nativeEditText.ScrollBarStyle = ScrollbarStyles.OutsideInset;
                    // The touch listener stops a scrolling parent from taking the gesture, so
                    // vertical drags scroll the editor's text instead.
                    nativeEditText.SetOnTouchListener(new DroidTouchListener());
                    Control.VerticalScrollBarEnabled = true;
                    Control.MovementMethod = ScrollingMovementMethod.Instance;
                    Control.ScrollBarStyle = ScrollbarStyles.OutsideInset;
                    // Gets an empty TypedArray to pass to InitializeScrollbars, then recycles it
                    // right after use.
                    TypedArray styledAttributes = Control.Context.Theme.ObtainStyledAttributes(new int[0]);
                    InitializeScrollbars(styledAttributes);
                    styledAttributes.Recycle();
                    // Caps typed or pasted input at MaxLength characters.
                    Control.SetFilters(new Android.Text.IInputFilter[] { new InputFilterLengthFilter(element.MaxLength) });

                    // Replaces any background set above, so an unfocused editor ends up with a
                    // zero-width transparent stroke.
                    SetFocusedBorderColor(element);
                }
            }
            catch
            {
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var element = Element as CommanEditor;

            if (e.PropertyName == Xamarin.Forms.VisualElement.IsFocusedProperty.PropertyName)
            {
                SetFocusedBorderColor(element);
            }

            if (e.PropertyName == CommanEditor.BorderColorProperty.PropertyName)
            {
                SetFocusedBorderColor(element);
            }
        }

        /// <summary>
        /// Builds a new drawable on each call: a 2 px stroke in BorderColor while focused,
        /// otherwise a zero-width transparent stroke.
        /// </summary>
        void SetFocusedBorderColor(CommanEditor element)
        {
            var backgroundGradient = new GradientDrawable();
            if (element.IsFocused)
            {
                backgroundGradient.SetStroke(2, element.BorderColor.ToAndroid());
            }
            else
            {
                backgroundGradient.SetStroke(0, Color.Transparent);
            }
            Control.Background = backgroundGradient;
        }
    }

    /// <summary>
    /// Asks the parent not to intercept touches for as long as a gesture lasts. OnTouch returns
    /// false, so the view still does its normal touch handling and scrolling.
    /// </summary>
    public class DroidTouchListener : Java.Lang.Object, Android.Views.View.IOnTouchListener
    {
        public bool OnTouch(Android.Views.View v, MotionEvent e)
        {
            v.Parent?.RequestDisallowInterceptTouchEvent(true);

            // Up has the value 1, so this bit test matches Up and also Cancel (3); in both cases
            // the parent can intercept again.
            if ((e.Action & MotionEventActions.Up) != 0)
            {
                if ((e.ActionMasked & MotionEventActions.Up) != 0)
                {
                    v.Parent?.RequestDisallowInterceptTouchEvent(false);
                }
            }
            return false;
        }
    }
}
