/*
 * Sets up a page with its navigation bar hidden, binds it to a view model built from the parent
 * tab, and attaches a seller sliding panel. It then selects the first bottom-bar position for
 * agents, and for homeowners who came from the buyer tab.
 */
using Acr.UserDialogs;
using CarouselView.FormsPlugin.Abstractions;
using RenneZo.Models;
using RenneZo.Mobile.AppResources;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostListingSocialPage : CustomPage
    {
        /// <summary>
        /// Created once in the constructor and kept as the page's binding context.
        /// </summary>
        PostListingSocialViewModel postListingSocialViewModel;

        #region Constructor
        public PostListingSocialPage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            postListingSocialViewModel = new PostListingSocialViewModel(parentTab);
            this.BindingContext = postListingSocialViewModel;
            this.SlideMenu = new SellerSlidingPanel();
            // Zero height collapses the seventh grid row, index 6.
            this.gridLayout.RowDefinitions[6].Height = new GridLength(0);
            if (Settings.SelectedRole == Roles.AGENT)
            {
                bottomView.SelectedPosition = 0;
            }
            else
            {
                // For any other role or tab, the bottom view keeps the position it had after
                // InitializeComponent.
                if (Settings.SelectedRole == Roles.HOMEOWNER && parentTab == ParentTab.Buyer)
                {
                    bottomView.SelectedPosition = 0;
                }
            }
        }
        #endregion
    }
}
