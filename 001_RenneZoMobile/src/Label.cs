/*
 * Extends the Xamarin.Forms label with six bindable properties: an int MaxLines and five bool
 * flags. Each CLR property only wraps GetValue and SetValue on its BindableProperty. None has a
 * validation or property-changed callback, so this class only stores the values for bindings and
 * for code that reads them. HtmlLabel and HyperlinkLabel derive from it.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The base is fully qualified because inside this namespace the bare name Label resolves to
    /// this class itself. Writing just "Label" would make the class inherit from itself.
    /// </summary>
    public class Label : Xamarin.Forms.Label
    {
        /// <summary>
        /// MaxLines returns -1 until a value is set or bound. Any int is accepted, with no coercion
        /// or range check.
        /// </summary>
        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(propertyName: "MaxLines",
                                                                                           returnType: typeof(int),
                                                                                           declaringType: typeof(Label),
                                                                                           defaultValue: -1);

        /// <summary>
        /// This flag and every flag below default to false. Setting one only stores the value.
        /// </summary>
        public static readonly BindableProperty IsCapitalProperty = BindableProperty.Create(propertyName: "IsCapital",
                                                                                            returnType: typeof(bool),
                                                                                            declaringType: typeof(Label),
                                                                                            defaultValue: false);

        public static readonly BindableProperty IsMandatoryProperty = BindableProperty.Create(propertyName: "IsMandatory",
                                                                                              returnType: typeof(bool),
                                                                                              declaringType: typeof(Label),
                                                                                              defaultValue: false);

        /// <summary>
        /// IsSingleStar and IsMultipleStar are independent properties, and nothing here keeps them
        /// exclusive, so both can be true at once.
        /// </summary>
        public static readonly BindableProperty IsSingleStarProperty = BindableProperty.Create(propertyName: "IsSingleStar",
                                                                                               returnType: typeof(bool),
                                                                                               declaringType: typeof(Label),
                                                                                               defaultValue: false);

        public static readonly BindableProperty IsMultipleStarProperty = BindableProperty.Create(propertyName: "IsMultipleStar",
                                                                                                 returnType: typeof(bool),
                                                                                                 declaringType: typeof(Label),
                                                                                                 defaultValue: false);


        public static readonly BindableProperty IsRoundedProperty = BindableProperty.Create(propertyName: "IsRounded",
                                                                                             returnType: typeof(bool),
                                                                                             declaringType: typeof(Label),
                                                                                             defaultValue: false);
        /// <summary>
        /// XAML bindings call SetValue directly and bypass these wrappers. Logic added to a setter
        /// here would therefore not run for bound values.
        /// </summary>
        public int MaxLines
        {
            set { SetValue(MaxLinesProperty, value); }
            // The cast holds because the property's returnType limits stored values to int.
            get { return (int)GetValue(MaxLinesProperty); }
        }

        public bool IsCapital
        {
            set { SetValue(IsCapitalProperty, value); }
            get { return (bool)GetValue(IsCapitalProperty); }
        }

        public bool IsMandatory
        {
            set { SetValue(IsMandatoryProperty, value); }
            get { return (bool)GetValue(IsMandatoryProperty); }
        }

        public bool IsSingleStar
        {
            set { SetValue(IsSingleStarProperty, value); }
            get { return (bool)GetValue(IsSingleStarProperty); }
        }

        public bool IsMultipleStar
        {
            set { SetValue(IsMultipleStarProperty, value); }
            get { return (bool)GetValue(IsMultipleStarProperty); }
        }

        public bool IsRounded
        {
            set { SetValue(IsRoundedProperty, value); }
            get { return (bool)GetValue(IsRoundedProperty); }
        }
        public Label()
        {
        }
    }
}
