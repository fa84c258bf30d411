using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Suggestion/Complient page.
    /// </summary>
    public partial class SuggestionPage : CustomPage
    {
        SuggestionViewModel suggestionViewModel;
        bool paddingShifted;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenneZo.Mobile.SuggestionPage"/> class.
        /// </summary>
        public SuggestionPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            suggestionViewModel = new SuggestionViewModel();
            BindingContext = suggestionViewModel;
            // Gives the page the seller side menu.
            SlideMenu = new SellerSlidingPanel();
        }

        void Handle_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // Only shifts while the scroll view is at its top; the shift is remembered so that
            // unfocus restores exactly what was taken. Example: bottom 0 becomes -80 on focus.
            if (scrollView.ScrollY == 0 && !paddingShifted)
            {
                Padding = new Thickness(Padding.Left, Padding.Top, Padding.Right, Padding.Bottom - 80);
                paddingShifted = true;
            }
        }

        void Handle_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (paddingShifted)
            {
                // Restores the 80 taken on focus, whenever focus took it.
                Padding = new Thickness(Padding.Left, Padding.Top, Padding.Right, Padding.Bottom + 80);
                paddingShifted = false;
            }
        }
    }
}
