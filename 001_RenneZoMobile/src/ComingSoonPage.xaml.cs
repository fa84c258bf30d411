/*
 * Builds a placeholder page for a named section. It hides the navigation bar and back button,
 * binds a ComingSoonViewModel built from the title and parent tab, and attaches a seller sliding
 * menu. It then highlights the bottom tab whose title matches, comparing against localized
 * strings, so callers must pass the same localized text.
 */
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class ComingSoonPage : CustomPage
    {
         /// <summary>
         /// Kept as a field so the Documents branch can pass the id to the same view model after
         /// binding.
         /// </summary>
         private ComingSoonViewModel comingSoonViewModel;

        public ComingSoonPage(string pageTitle, ParentTab parentTab = ParentTab.None, string id = "")
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            comingSoonViewModel = new ComingSoonViewModel(pageTitle, parentTab);
            BindingContext = comingSoonViewModel;
            SlideMenu = new SellerSlidingPanel();


            // If no title in a group matches, or parentTab is None, SelectedPosition is left
            // unchanged. One title can map to different positions per group: Eflyer is 3 under
            // MyProfession but 1 under Marketing.
            if (parentTab == ParentTab.MyProfession)
            {
                if (pageTitle == LocalizationResources.myprofile)
                    bottomTab.SelectedPosition = 0;
                else if (pageTitle == LocalizationResources.mybusiness)
                    bottomTab.SelectedPosition = 1;
                else if (pageTitle == LocalizationResources.photoVideo)
                    bottomTab.SelectedPosition = 2;
                else if (pageTitle == LocalizationResources.Eflyer)
                    bottomTab.SelectedPosition = 3;

            }
            else if (parentTab == ParentTab.Marketing)
            {
                if (pageTitle == LocalizationResources.emailtocontacts)
                    bottomTab.SelectedPosition = 0;
                else if (pageTitle == LocalizationResources.Eflyer)
                    bottomTab.SelectedPosition = 1;
                else if (pageTitle == LocalizationResources.socialmediapost)
                    bottomTab.SelectedPosition = 2;

            }
            else if (parentTab == ParentTab.Prospects)
            {
                if (pageTitle == LocalizationResources.quotes)
                    bottomTab.SelectedPosition = 2;
            }
            else if (parentTab == ParentTab.Documents)
            {
                // Both funding and pay select position 3.
                if (pageTitle == LocalizationResources.projects)
                    bottomTab.SelectedPosition = 1;
                else if (pageTitle == LocalizationResources.funding)
                    bottomTab.SelectedPosition = 3;
                else if (pageTitle == LocalizationResources.pay)
                    bottomTab.SelectedPosition = 3;

                // Runs for every Documents title, whether or not it matched; no other group uses
                // id.
                comingSoonViewModel.SetTabData(id);
            }
        }

    }
}
