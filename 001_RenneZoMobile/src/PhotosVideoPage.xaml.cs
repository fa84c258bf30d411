/*
 * Lists prelisting service items from a PhotosVideoViewModel and handles row taps so that a tapped
 * unchecked row becomes the only checked one, while tapping an already checked row changes
 * nothing.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotosVideoPage : CustomPage
    {
        private PhotosVideoViewModel photosVideoViewModel;
        public PhotosVideoPage(ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            photosVideoViewModel = new PhotosVideoViewModel(parentTab);
            BindingContext = photosVideoViewModel;

            SlideMenu = new SellerSlidingPanel();

            listPhotosVideo.ItemsSource = photosVideoViewModel.PhotosVideoData;
            listPhotosVideo.ItemSelected += (sender, e) =>
            {
                // Setting SelectedItem to null at the end raises ItemSelected again with a null
                // item, and this return ignores that call.
                if (e.SelectedItem == null) return;
                var auction = photosVideoViewModel;
                var selectedAuction = (WrappedListItem<PrelistingServiceModel>)e.SelectedItem;
                var value = selectedAuction.IsSingleChecked;
                if (value == false)
                {
                    // Every item is unchecked before the tapped one is checked, so no other row
                    // stays checked.
                    auction.PhotosVideoData = auction.PhotosVideoData.Select(x => { x.IsSingleChecked = false; return x; }).ToList();
                    selectedAuction.IsSingleChecked = !value;
                }
                ((ListView)sender).SelectedItem = null;
            };
        }
    }
}
