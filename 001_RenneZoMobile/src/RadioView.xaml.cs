/*
 * A tappable radio control: the label shows the bindable Text, and the image swaps between
 * selected and unselected icons as IsChecked changes. A tap flips IsChecked and then raises
 * OnSelected, and OnPropertyChanged keeps the visuals in step with both properties.
 */
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class RadioView : ContentView
    {
        public static BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(RadioView), string.Empty, BindingMode.OneWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// TwoWay, so the value flipped by a tap is pushed back to a bound source.
        /// </summary>
        public static BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioView), false, BindingMode.TwoWay);

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        private ImageSource selectedImage;
        private ImageSource unselectedImage;

        public RadioView()
        {
            InitializeComponent();
            // Both images are loaded once here and reused on every toggle.
            selectedImage = ImageSource.FromFile("ic_radio_selected.png");
            unselectedImage = ImageSource.FromFile("ic_radio_unselected.png");

            // At this point Text still holds its default empty string; later values reach the
            // label through OnPropertyChanged.
            label.Text = Text;
        }

        private void Handle_Tapped(object sender, EventArgs e)
        {
            // The setter triggers OnPropertyChanged, so the icon is already swapped when
            // OnSelected fires.
            IsChecked = !IsChecked;
            OnSelected?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler OnSelected;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName.Equals(TextProperty.PropertyName))
            {
                label.Text = Text;
            }
            else if (propertyName.Equals(IsCheckedProperty.PropertyName))
            {
                // A tap on a checked view unchecks it, so the unselected icon is shown.
                image.Source = IsChecked ? selectedImage : unselectedImage;
            }

        }
    }
}
