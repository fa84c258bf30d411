/*
 * Shows a gallery of photos from a view model built from the passed object and lets the user mark
 * photos by tapping their tiles. A tap finds the photo whose Id matches the tile's ClassId, flips
 * its IsSelected flag and keeps the view model's SelectedPhoto list of thumbnail URLs in step. In
 * single mode other flags are cleared first and the list is replaced; otherwise URLs are added or
 * removed one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeltavanGalleryPage : CustomPage
    {
        #region Data Members
        MeltavanGalleryViewModel viewModel;
        object _classType;
        /// <summary>
        /// Chooses which branch Handle_Tapped takes; the constructor defaults it to true.
        /// </summary>
        bool _isSingleSelection;
        #endregion

        #region Constructor
        public MeltavanGalleryPage(object classType, bool IsSingleSelection = true)
        {
            InitializeComponent();
            this._isSingleSelection = IsSingleSelection;
            _classType = classType;
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new MeltavanGalleryViewModel(classType);
            this.BindingContext = viewModel;

            SlideMenu = new SellerSlidingPanel();

        }
        #endregion

        #region Events

        void Handle_Tapped(object sender, System.EventArgs e)
        {
            var checkImage = sender as Grid;
            // The tile's ClassId must hold the photo's Id for this lookup to find it.
            var selectedItem = viewModel.PhotoData.FirstOrDefault(x => x.Id.Equals(checkImage.ClassId));
            var lstSelectedPhoto = new List<string>();

            if (_isSingleSelection)
            {
                // making all images as unchecked
                viewModel.PhotoData.Select(x => { x.IsSelected = false; return x; }).ToList();

                // updating selected image
                selectedItem.IsSelected = !selectedItem.IsSelected;
                // Flags were all cleared just above, so the toggle always gives true: tapping an
                // already selected photo keeps it selected.
                if (selectedItem.IsSelected)
                {
                    lstSelectedPhoto.Add(selectedItem.ThumbnailUrl);
                    viewModel.SelectedPhoto = lstSelectedPhoto;
                }
            }
            else
            {
                selectedItem.IsSelected = !selectedItem.IsSelected;
                if (selectedItem.IsSelected)
                {
                    viewModel.SelectedPhoto.Add(selectedItem.ThumbnailUrl);
                }
                else
                {
                    var foundIndex = -1;
                    // Only the first matching URL is removed, so a URL present twice keeps one
                    // copy.
                    foundIndex = viewModel.SelectedPhoto.FindIndex(x => x.Equals(selectedItem.ThumbnailUrl));
                    if(foundIndex > -1)
                    {
                        viewModel.SelectedPhoto.RemoveAt(foundIndex);
                    }
                }
            }
        }
        #endregion
    }
}
