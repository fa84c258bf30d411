/*
 * A carousel cell view that lets the user open a photo or video in a modal viewer and toggle
 * whether that item is selected. Both tap handlers find the item in the bound view model's
 * PhotosVideosSelectionData by matching the tapped control's ClassId to the item's Id. Selection
 * changes are recorded in shared Settings lists, with one pair of lists for sellers and another
 * for vendors. Unselecting an item removes it from the selected list and, for server items, adds
 * it to the deleted list; selecting does the reverse. OnBindingContextChanged must have supplied
 * the view model before any tap.
 */
using System;
using System.Linq;
using RenneZo.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllPhotosVideoCarouselViewCell : ContentView
    {
        /// <summary>
        /// Stays null until a PhotosVideoCarouselModel is bound.
        /// </summary>
        AllTabViewModel allTabViewModel;
        public AllPhotosVideoCarouselViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Other binding context types leave the previously stored view model in place.
            if (BindingContext is PhotosVideoCarouselModel)
            {
                var item = BindingContext as PhotosVideoCarouselModel;
                allTabViewModel = item.AllTabViewModel;
            }
        }

        void Handle_ItemTapped(object sender, EventArgs e)
        {
            try
            {
                var grid = sender as Grid;
                // The Grid's ClassId carries the item Id; the first item with that Id is used.
                var data = allTabViewModel.PhotosVideosSelectionData.FirstOrDefault(x => x.Id.Equals(grid.ClassId));
                var url = "";
                // Photos open by their thumbnail URL, and any other file type opens by its video
                // URL.
                if (data.FileType == FileType.Photo)
                {
                    url = data.ThumbnailUrl;
                }
                else
                {
                    url = data.VideoUrl;
                }
                // The push is not awaited, so only errors raised before it returns reach the catch
                // below.
                Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(data.FileType, url));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void Handle_Tapped(object sender, EventArgs e)
        {
            var checkImage = sender as Image;
            var selectedItem = allTabViewModel.PhotosVideosSelectionData.FirstOrDefault(x => x.Id.Equals(checkImage.ClassId));
            if (Settings.SelectedRole == Roles.SELLER)
            {
                // IsSelected still holds the state from before this tap; it is flipped only at the
                // end of the method.
                if (selectedItem.IsSelected)
                {
                    RemoveData(selectedItem);
                    if (selectedItem.IsFromServer)
                    {
                        Settings.DeletedPhotoVideoModel.Add(selectedItem);
                    }
                }
                else
                {
                    // The item is added before the upload check, so a failed check has to undo the
                    // add through RemoveData, and its return skips the final flip, leaving the
                    // item unselected.
                    Settings.SelectedPhotoVideoModel.Add(selectedItem);
                    if (!await Utility.CanUploadMedia())
                    {
                        selectedItem.IsSelected = false;
                        RemoveData(selectedItem);
                        return;
                    }
                    // A server item that was unselected earlier sits in the deleted list, so
                    // selecting it again takes it back out.
                    if (selectedItem.IsFromServer)
                    {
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
                    if (!await Utility.CanUploadMedia())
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
            // Reached only when neither early return ran; for a role other than SELLER or VENDOR,
            // this flip is the only effect of the tap.
            selectedItem.IsSelected = !selectedItem.IsSelected;
        }

        /// <summary>
        /// Matches by file type and URL rather than by reference: photos by ThumbnailUrl, videos by
        /// VideoUrl. forDelete picks the deleted list instead of the selected list, and the role
        /// picks the seller or vendor pair. Only the first match is removed, so if a list holds the
        /// same photo URL twice, one call leaves one copy.
        /// </summary>
        void RemoveData(PhotoVideoModel selectedItem, bool forDelete = false)
        {
            // Stays -1 when nothing matches or the file type is neither photo nor video, and the
            // index checks below then remove nothing.
            var data = -1;
            if (Settings.SelectedRole == Roles.SELLER)
            {
                if (forDelete)
                {
                    if (selectedItem.FileType == FileType.Photo)
                    {
                        data = Settings.DeletedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Photo && x.ThumbnailUrl.Equals(selectedItem.ThumbnailUrl));
                    }
                    else if (selectedItem.FileType == FileType.Video)
                    {
                        data = Settings.DeletedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Video && x.VideoUrl.Equals(selectedItem.VideoUrl));
                    }
                    if (data > -1)
                    {
                        Settings.DeletedPhotoVideoModel.RemoveAt(data);
                    }
                }
                else
                {
                    if (selectedItem.FileType == FileType.Photo)
                    {
                        data = Settings.SelectedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Photo && x.ThumbnailUrl.Equals(selectedItem.ThumbnailUrl));
                    }
                    else if (selectedItem.FileType == FileType.Video)
                    {
                        data = Settings.SelectedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Video && x.VideoUrl.Equals(selectedItem.VideoUrl));
                    }
                    if (data > -1)
                    {
                        Settings.SelectedPhotoVideoModel.RemoveAt(data);
                    }
                }
            }
            else if (Settings.SelectedRole == Roles.VENDOR)
            {
                // Mirrors the seller branch, using the vendor lists.
                if (forDelete)
                {
                    if (selectedItem.FileType == FileType.Photo)
                    {
                        data = Settings.VendorDeletedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Photo && x.ThumbnailUrl.Equals(selectedItem.ThumbnailUrl));
                    }
                    else if (selectedItem.FileType == FileType.Video)
                    {
                        data = Settings.VendorDeletedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Video && x.VideoUrl.Equals(selectedItem.VideoUrl));
                    }
                    if (data > -1)
                    {
                        Settings.VendorDeletedPhotoVideoModel.RemoveAt(data);
                    }
                }
                else
                {
                    if (selectedItem.FileType == FileType.Photo)
                    {
                        data = Settings.VendorSelectedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Photo && x.ThumbnailUrl.Equals(selectedItem.ThumbnailUrl));
                    }
                    else if (selectedItem.FileType == FileType.Video)
                    {
                        data = Settings.VendorSelectedPhotoVideoModel.FindIndex(x => x.FileType == FileType.Video && x.VideoUrl.Equals(selectedItem.VideoUrl));
                    }
                    if (data > -1)
                    {
                        Settings.VendorSelectedPhotoVideoModel.RemoveAt(data);
                    }
                }
            }
        }
    }
}
