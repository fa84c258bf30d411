using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Picker that reports a made choice through Completed, and its dialog opening and closing
    /// through OnShowPicker and OnHidePicker (focus gained and lost).
    /// </summary>
    public class BindablePicker : Picker
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(BindablePicker), Color.Default);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        /// <summary>
        /// Raised after the selection changed, with SelectedIndex already set.
        /// </summary>
        public event EventHandler Completed;

        public event Action OnShowPicker;

        public event Action OnHidePicker;

        public BindablePicker()
        {
            SelectedIndexChanged += (s, e) => Completed?.Invoke(this, EventArgs.Empty);
            Focused += (s, e) => OnShowPicker?.Invoke();
            Unfocused += (s, e) => OnHidePicker?.Invoke();
        }
    }
}
