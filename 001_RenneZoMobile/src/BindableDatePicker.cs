using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Date picker with a border colour, reporting its dialog opening and closing through
    /// OnShowPicker and OnHidePicker (focus gained and lost).
    /// </summary>
    public class BindableDatePicker : DatePicker
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(BindableDatePicker), Color.Default);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public event Action OnShowPicker;

        public event Action OnHidePicker;

        public BindableDatePicker()
        {
            Focused += (s, e) => OnShowPicker?.Invoke();
            Unfocused += (s, e) => OnHidePicker?.Invoke();
        }
    }
}
