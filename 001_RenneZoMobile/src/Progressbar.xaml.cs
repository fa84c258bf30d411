using System;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class Progressbar : ContentView
    {
        /// <summary>
        /// The bindable property
        /// </summary>
        public static readonly BindableProperty ProgressValueProperty = BindableProperty.Create(nameof(ProgressValue), typeof(double), typeof(Progressbar), default(double), BindingMode.TwoWay);
        /// <summary>
        /// The progress text property
        /// </summary>
        public static readonly BindableProperty ProgressTextProperty = BindableProperty.Create(nameof(ProgressText), typeof(string), typeof(Progressbar), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the progress text.
        /// </summary>
        /// <value>
        /// The progress text.
        /// </value>
        public string ProgressText
        {
            get { return (string)GetValue(ProgressTextProperty); }
            set { SetValue(ProgressTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the progress value.
        /// </summary>
        /// <value>
        /// The progress value.
        /// </value>
        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the box1.
        /// </summary>
        /// <value>
        /// The width of the box1.
        /// </value>
        public int Box1Width { get; set; }
        /// <summary>
        /// Gets or sets the width of the box2.
        /// </summary>
        /// <value>
        /// The width of the box2.
        /// </value>
        public int Box2Width { get; set; }
        /// <summary>
        /// Gets or sets the width of the box3.
        /// </summary>
        /// <value>
        /// The width of the box3.
        /// </value>
        public int Box3Width { get; set; }
        /// <summary>
        /// Gets or sets the width of the box4.
        /// </summary>
        /// <value>
        /// The width of the box4.
        /// </value>
        public int Box4Width { get; set; }
        /// <summary>
        /// Gets or sets the width of the box5.
        /// </summary>
        /// <value>
        /// The width of the box5.
        /// </value>
        public int Box5Width { get; set; }
        /// <summary>
        /// Gets or sets the width of the box6.
        /// </summary>
        /// <value>
        /// The width of the box6.
        /// </value>
        public int Box6Width { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible box1.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible box1; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisibleBox1 { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible box2.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible box2; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisibleBox2 { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible box3.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible box3; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisibleBox3 { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible box4.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible box4; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisibleBox4 { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible box5.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible box5; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisibleBox5 { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible box6.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible box6; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisibleBox6 { get; set; }

        /// <summary>
        /// Gets or sets the slider value.
        /// </summary>
        /// <value>
        /// The slider value.
        /// </value>
        public int SliderValue { get; set; }

        /// <summary>
        /// Gets the box1 text color.
        /// </summary>
        /// <value>
        /// The box1 text color.
        /// </value>
        public Color Box1TextColor => IsVisibleBox1 ? Color.FromHex(ColorResources.turquoise1) : Color.Black;
        /// <summary>
        /// Gets the box2 text color.
        /// </summary>
        /// <value>
        /// The box2 text color.
        /// </value>
        public Color Box2TextColor => IsVisibleBox2 ? Color.FromHex(ColorResources.turquoise1) : Color.Black;
        /// <summary>
        /// Gets the box3 text color.
        /// </summary>
        /// <value>
        /// The box3 text color.
        /// </value>
        public Color Box3TextColor => IsVisibleBox3 ? Color.FromHex(ColorResources.turquoise1) : Color.Black;
        /// <summary>
        /// Gets the box4 text color.
        /// </summary>
        /// <value>
        /// The box4 text color.
        /// </value>
        public Color Box4TextColor => IsVisibleBox4 ? Color.FromHex(ColorResources.turquoise1) : Color.Black;
        /// <summary>
        /// Gets the box5 text color.
        /// </summary>
        /// <value>
        /// The box5 text color.
        /// </value>
        public Color Box5TextColor => IsVisibleBox5 ? Color.FromHex(ColorResources.turquoise1) : Color.Black;
        /// <summary>
        /// Gets the box6 text color.
        /// </summary>
        /// <value>
        /// The box6 text color.
        /// </value>
        public Color Box6TextColor => IsVisibleBox6 ? Color.FromHex(ColorResources.turquoise1) : Color.Black;

        /// <summary>
        /// Initializes a new instance of the <see cref="Progressbar"/> class.
        /// </summary>
        public Progressbar()
        {
            InitializeComponent();
            // SetPVPDataChange reads the widths computed by SetPVPValue, so this order must hold.
            // With the default value 0 every width is 0, and every box starts as FillAndExpand.
            SetPVPValue();
            SetPVPDataChange();
        }

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            // This runs for every property of the view, so only the two names declared here are
            // acted on.
            base.OnPropertyChanged(propertyName);

            if (propertyName.Equals(ProgressValueProperty.PropertyName))
            {
                // Widths must be recomputed before alignment, because SetPVPDataChange depends on
                // them.
                SetPVPValue();
                SetPVPDataChange();
            }
            else if (propertyName.Equals(ProgressTextProperty.PropertyName))
            {
                title.Text = ProgressText;
            }
        }

        /// <summary>
        /// Sets the pvp value.
        /// </summary>
        private void SetPVPValue()
        {
            // Ceiling makes any fraction count as reached, so 0.2 becomes 1 and shows the first
            // segment. Convert.ToInt32 throws OverflowException for NaN or for values beyond the
            // int range.
            SliderValue = Convert.ToInt32(Math.Ceiling(ProgressValue));
            double valueLabelX = 0;

            // This is one column's share of the screen width less 45. A ScreenWidth of 345 gives
            // 50.
            double boxWidth = (ScreenSize.ScreenWidth - 45) / 6;

            if (SliderValue <= 1500)
            {
                Box1Width = Box2Width = Box3Width = Box4Width = Box5Width = Box6Width = 0;
                IsVisibleBox1 = IsVisibleBox2 = IsVisibleBox3 = IsVisibleBox4 = IsVisibleBox5 = IsVisibleBox6 = false;
            }

            #region Slider
            // A value whose ceiling is zero hides every segment and leaves the value
            // label where it was.
            if (SliderValue == 0)
            {
                IsVisibleBox1 = false;
            }
            else if (SliderValue <= 125)
            {
                IsVisibleBox1 = true;
                // Tiers 1 and 2 span 125 points each, tiers 3 to 5 span 250, and tier 6 spans 500.
                // With boxWidth 50 and SliderValue 50, the deduction is 75 * 50 / 125 = 30, so
                // Box1Width is 20.
                double deduction = ((125 - SliderValue) * boxWidth) / 125;
                Box1Width = Convert.ToInt32(Math.Ceiling(boxWidth - deduction));
                // In the first tier the label's left edge sits at the end of the fill, so a
                // Box1Width of 20 moves it to 20.
                valueLabelX = (Box1Width - 25) + 25;
                // TranslateTo animates the move and is not awaited, so the method carries on while
                // the label slides.
                valueLabel.TranslateTo(valueLabelX, 0);
            }
            else if (SliderValue <= 250)
            {
                IsVisibleBox1 = true;
                IsVisibleBox2 = true;
                double deduction = ((250 - SliderValue) * boxWidth) / 125;
                Box2Width = Convert.ToInt32(Math.Ceiling(boxWidth - deduction));
                // From the second tier on, the label starts 25 units before the end of the partial
                // fill, offset by the full columns before it.
                valueLabelX = ((boxWidth * 1)) + (Box2Width - 25);
                valueLabel.TranslateTo(valueLabelX, 0);
            }
            else if (SliderValue <= 500)
            {
                IsVisibleBox1 = true;
                IsVisibleBox2 = true;
                IsVisibleBox3 = true;
                double deduction = ((500 - SliderValue) * boxWidth) / 250;
                Box3Width = Convert.ToInt32(Math.Ceiling(boxWidth - deduction));
                // With boxWidth 50 and SliderValue 375, the deduction is 125 * 50 / 250 = 25, so
                // Box3Width is 25 and the label moves to 100 + 0 = 100.
                valueLabelX = ((boxWidth * 2)) + (Box3Width - 25);
                valueLabel.TranslateTo(valueLabelX, 0);
            }
            else if (SliderValue <= 750)
            {
                IsVisibleBox1 = true;
                IsVisibleBox2 = true;
                IsVisibleBox3 = true;
                IsVisibleBox4 = true;
                double deduction = ((750 - SliderValue) * boxWidth) / 250;
                Box4Width = Convert.ToInt32(boxWidth - deduction);
                valueLabelX = (boxWidth * 3) + (Box4Width - 25);
                valueLabel.TranslateTo(valueLabelX, 0);
            }
            else if (SliderValue <= 1000)
            {
                IsVisibleBox1 = true;
                IsVisibleBox2 = true;
                IsVisibleBox3 = true;
                IsVisibleBox4 = true;
                IsVisibleBox5 = true;
                double deduction = ((1000 - SliderValue) * boxWidth) / 250;
                Box5Width = Convert.ToInt32(Math.Ceiling(boxWidth - deduction));
                valueLabelX = (boxWidth * 4) + (Box5Width - 25);
                valueLabel.TranslateTo(valueLabelX, 0);
            }
            else if (SliderValue <= 1500)
            {
                IsVisibleBox1 = true;
                IsVisibleBox2 = true;
                IsVisibleBox3 = true;
                IsVisibleBox4 = true;
                IsVisibleBox5 = true;
                IsVisibleBox6 = true;
                // The last tier covers 1000 to 1500, so each point adds boxWidth / 500. Values
                // above 1500 match no branch and leave the bar and the label position as they
                // were.
                double deduction = ((1500 - SliderValue) * boxWidth) / 500;
                Box6Width = Convert.ToInt32(Math.Ceiling(boxWidth - deduction));
                valueLabelX = (boxWidth * 5) + (Box6Width - 25);
                valueLabel.TranslateTo(valueLabelX, 0);
            }
            #endregion Slider

            // This shows the unrounded value, so 12.3 displays as "12.3" while the fill and the
            // position use 13. ToString follows the current culture's number format.
            valueLabel.Text = ProgressValue.ToString();
            title.Text = ProgressText;

            // These plain properties raise no change notification, so the XAML bindings never
            // refresh. Colours, visibility and widths are pushed to the views here directly.
            // Reached tiers get turquoise1 in both label rows, and all others get black.
            label1.TextColor = this.Box1TextColor;
            label2.TextColor = this.Box2TextColor;
            label3.TextColor = this.Box3TextColor;
            label4.TextColor = this.Box4TextColor;
            label5.TextColor = this.Box5TextColor;
            label6.TextColor = this.Box6TextColor;

            label7.TextColor = this.Box1TextColor;
            label8.TextColor = this.Box2TextColor;
            label9.TextColor = this.Box3TextColor;
            label10.TextColor = this.Box4TextColor;
            label11.TextColor = this.Box5TextColor;
            label12.TextColor = this.Box6TextColor;

            box1.IsVisible = IsVisibleBox1;
            box2.IsVisible = IsVisibleBox2;
            box3.IsVisible = IsVisibleBox3;
            box4.IsVisible = IsVisibleBox4;
            box5.IsVisible = IsVisibleBox5;
            box6.IsVisible = IsVisibleBox6;

            box1.WidthRequest = Box1Width;
            box2.WidthRequest = Box2Width;
            box3.WidthRequest = Box3Width;
            box4.WidthRequest = Box4Width;
            box5.WidthRequest = Box5Width;
            box6.WidthRequest = Box6Width;
        }

        /// <summary>
        /// Sets the pvp data change.
        /// </summary>
        private void SetPVPDataChange()
        {
            box1.HorizontalOptions = LayoutOptions.FillAndExpand;
            box2.HorizontalOptions = LayoutOptions.FillAndExpand;
            box3.HorizontalOptions = LayoutOptions.FillAndExpand;
            box4.HorizontalOptions = LayoutOptions.FillAndExpand;
            box5.HorizontalOptions = LayoutOptions.FillAndExpand;
            box6.HorizontalOptions = LayoutOptions.FillAndExpand;

            // Only the first box with a non-zero width is start-aligned, so its WidthRequest shows
            // as a partial fill. Boxes left at width zero stay FillAndExpand and cover their whole
            // column, which is how fully reached tiers appear.
            if (Box1Width != 0)
            {
                box1.HorizontalOptions = LayoutOptions.StartAndExpand;
            }
            else if (Box2Width != 0)
            {
                box2.HorizontalOptions = LayoutOptions.StartAndExpand;
            }
            else if (Box3Width != 0)
            {
                box3.HorizontalOptions = LayoutOptions.StartAndExpand;
            }
            else if (Box4Width != 0)
            {
                box4.HorizontalOptions = LayoutOptions.StartAndExpand;
            }
            else if (Box5Width != 0)
            {
                box5.HorizontalOptions = LayoutOptions.StartAndExpand;
            }
            else if (Box6Width != 0)
            {
                box6.HorizontalOptions = LayoutOptions.StartAndExpand;
            }
        }
    }
}
