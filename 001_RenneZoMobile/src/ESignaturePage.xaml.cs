/*
 * Sets up a page with no navigation bar, binds it to a newly created view model, and attaches a
 * seller sliding panel as its slide menu.
 */
using Xamarin.Forms;
using SlideOverKit;
using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
    public partial class ESignaturePage : CustomPage
    {
        private ESignatureViewModel esignatureViewModel = null;       
        public ESignaturePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            esignatureViewModel = new ESignatureViewModel();
            // XAML bindings on this page resolve against this single view model instance.
            this.BindingContext = esignatureViewModel;
            SlideMenu = new SellerSlidingPanel();           
        }      
    }
}
