/*
 * Backs one cell of a photo carousel: tapping a photo toggles its selection and records the change
 * in role-specific pending lists held by Settings, while tapping the cell's grid opens the item in
 * a modal viewer. Both handlers find the model by matching the tapped view's ClassId against the
 * view model's PhotosSelectionData. That view model is captured when the binding context becomes a
 * PhotosVideoCarouselModel. Handle_Tapped keeps the selected and deleted lists in step through
 * RemoveData, and each handler logs exceptions instead of rethrowing them.
 */
using FFImageLoading.Forms;
using RenneZo.Models;
using System;
using System.Linq;
using Syncfusion.ListView.XForms;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using DLToolkit.Forms.Controls;

namespace RenneZo.Mobile
{
    public partial class PhotosCarouselViewCell : ContentView
    {
        /// <summary>
        /// Set only from the binding context; until a PhotosVideoCarouselModel arrives it stays
        /// null, so taps throw inside their try blocks and the error is only logged.
        /// </summary>
        private PhotosTabViewModel photoTabViewModel;
        public PhotosCarouselViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type leaves the previously captured view model in
            // place.
            if (BindingContext is PhotosVideoCarouselModel)
            {
                var selectedData = (PhotosVideoCarouselModel)BindingContext;
                photoTabViewModel = selectedData.PhotosTabViewModel;
            }
        }

        void Handle_ItemTapped(object sender, EventArgs e)
        {
            try
            {
                var item = sender as Grid;
                // The grid's ClassId is expected to hold the item's Id; with no match pvm is null
                // and the resulting exception is logged rather than surfaced.
                PhotoVideoModel pvm = photoTabViewModel.PhotosSelectionData.FirstOrDefault(x => x.Id.Equals(item.ClassId));
                _ = Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(pvm.FileType, pvm.ThumbnailUrl));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void Handle_Tapped(object sender, EventArgs e)
        {
            try
            {
                var item = sender as Image;
                PhotoVideoModel selectedItem = photoTabViewModel.PhotosSelectionData.FirstOrDefault(x => x.Id.Equals(item.ClassId));
                // Only the SELLER and VENDOR roles touch the pending lists; any other role just
                // flips IsSelected at the end.
                if (Settings.SelectedRole == Roles.SELLER)
                {
                    // Deselecting drops the item from the selected list and, if it came from the
                    // server, queues it for deletion. For example, a seller untapping a server
                    // photo moves it from SelectedPhotoVideoModel to DeletedPhotoVideoModel.
                    if (selectedItem.IsSelected)
                    {
                        RemoveData(selectedItem);
                        if(selectedItem.IsFromServer)
                        {
                            Settings.DeletedPhotoVideoModel.Add(selectedItem);
                        }
                    }
                    else
                    {
                        // Added before the upload check so that a refusal can undo it through
                        // RemoveData; the early return then skips the final toggle, so the item
                        // stays unselected.
                        Settings.SelectedPhotoVideoModel.Add(selectedItem);
                        var canUpload = await Utility.CanUploadMedia();
                        if (canUpload == false)
                        {
                            selectedItem.IsSelected = false;
                            RemoveData(selectedItem);
                            return;
                        }
                        if (selectedItem.IsFromServer)
                        {
                            // Reselecting a server item cancels a deletion that an earlier
                            // deselect queued.
                            RemoveData(selectedItem, true);
                        }
                    }
                }
                else if (Settings.SelectedRole == Roles.VENDOR)
                {
                    if (selectedItem.IsSelected)
                    {
                        RemoveData(selectedItem);
                        if (selectedItem.IsFromServer)
                        {
                            Settings.VendorDeletedPhotoVideoModel.Add(selectedItem);
                        }
                    }
                    else
                    {
                        Settings.VendorSelectedPhotoVideoModel.Add(selectedItem);
                        var canUpload = await Utility.CanUploadMedia();
                        if (canUpload == false)
                        {
                            selectedItem.IsSelected = false;
                            RemoveData(selectedItem);
                            return;
                        }
                        if (selectedItem.IsFromServer)
                        {
                            RemoveData(selectedItem, true);
                        }
                    }
                }
               
                // Reached only when no early return happened; this flips the same flag the
                // branches above read before changing the lists.
                selectedItem.IsSelected = !selectedItem.IsSelected;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Removes at most the first entry whose FileType is Photo and whose ThumbnailUrl equals
        /// the item's. forDelete picks the current role's deleted list instead of its selected
        /// list. Entries of other file types are never matched, and when nothing matches the list
        /// is left unchanged.
        /// </summary>
        void RemoveData(PhotoVideoModel selectedItem, bool forDelete = false)
        {
            try
            {
                var index = -1;
                if (Settings.SelectedRole == Roles.SELLER)
                {
                    if (forDelete)
                    {
                        index = Settings.DeletedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Photo && x.ThumbnailUrl.Equals(selectedItem.ThumbnailUrl));
                        if (index > -1)
                        {
                            Settings.DeletedPhotoVideoModel.RemoveAt(index);
                        }
                    }
                    else
                    {
                        index = Settings.SelectedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Photo && x.ThumbnailUrl.Equals(selectedItem.ThumbnailUrl));
                        if (index > -1)
                        {
                            Settings.SelectedPhotoVideoModel.RemoveAt(index);
                        }
                    }
                }
                else if (Settings.SelectedRole == Roles.VENDOR)
                {
                    if (forDelete)
                    {
                        index = Settings.VendorDeletedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Photo && x.ThumbnailUrl.Equals(selectedItem.ThumbnailUrl));
                        if (index > -1)
                        {
                            Settings.VendorDeletedPhotoVideoModel.RemoveAt(index);
                        }
                    }
                    else
                    {
                        index = Settings.VendorSelectedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Photo && x.ThumbnailUrl.Equals(selectedItem.ThumbnailUrl));
                        if (index > -1)
                        {
                            Settings.VendorSelectedPhotoVideoModel.RemoveAt(index);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
