using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A check box with a text beside it. Its BindingContext is the bool it starts from, and each
    /// change of the box, by a tap on it or on the text, is reported through OnCheckChanged.
    /// </summary>
    public class CheckBoxView : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBoxView), string.Empty);

        readonly CheckBox checkBox = new CheckBox { VerticalOptions = LayoutOptions.Center };

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public event Action<bool> OnCheckChanged;

        public CheckBoxView()
        {
            var label = new Label { VerticalOptions = LayoutOptions.Center, TextColor = Color.White };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => checkBox.IsChecked = !checkBox.IsChecked;
            label.GestureRecognizers.Add(tap);
            checkBox.CheckedChanged += (s, e) => OnCheckChanged?.Invoke(e.Value);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 10, Children = { checkBox, label } };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is bool)
                checkBox.IsChecked = (bool)BindingContext;
        }
    }
}
