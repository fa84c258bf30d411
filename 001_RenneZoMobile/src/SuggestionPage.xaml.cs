using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Suggestion/Complient page.
    /// </summary>
    public partial class SuggestionPage : CustomPage
    {
        SuggestionViewModel suggestionViewModel;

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
            // Only shifts while the scroll view is at its top, so a focus gained at top but lost
            // after scrolling never adds the 80 back and the padding drifts. Example: bottom 0
            // becomes -80 on focus.
            if (scrollView.ScrollY == 0)
            {
                Padding = new Thickness(Padding.Left, Padding.Top, Padding.Right, Padding.Bottom - 80);
            }
        }

        void Handle_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (scrollView.ScrollY == 0)
            {
                // Restores the 80 taken on focus; needs the same ScrollY check to pass for both
                // events.
                Padding = new Thickness(Padding.Left, Padding.Top, Padding.Right, Padding.Bottom + 80);
            }
        }
    }
}
