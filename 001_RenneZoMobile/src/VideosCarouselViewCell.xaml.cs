/*
 * Backs a carousel cell of videos. Once its binding context is a PhotosVideoCarouselModel, it
 * keeps that model's VideosTabViewModel, and both tap handlers find an item in its
 * VideosSelectionData by matching the item's Id to the tapped view's ClassId. A tap on the item
 * grid opens the video in a modal viewer. A tap on the check image toggles selection and keeps the
 * current role's selected and deleted lists in Settings in step, with RemoveData doing every
 * removal by video URL.
 */
using System;
using System.Linq;
using DLToolkit.Forms.Controls;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideosCarouselViewCell : ContentView
    {
        /// <summary>
        /// Assigned only in OnBindingContextChanged and read by both tap handlers, so it stays null
        /// until a PhotosVideoCarouselModel context has arrived.
        /// </summary>
        VideosTabViewModel videoTabViewModel;



        public VideosCarouselViewCell()
        {
            InitializeComponent();
        }


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other kind of context leaves the previously stored view model in place.
            if (this.BindingContext is PhotosVideoCarouselModel)
            {
                var viewModel = this.BindingContext as PhotosVideoCarouselModel;
                videoTabViewModel = viewModel.VideosTabViewModel;
            }
        }



        void Handle_ItemTapped(object sender, EventArgs e)
        {
            var grid = sender as Grid;

            // The grid's ClassId carries the tapped item's Id.
            var selectedItem = videoTabViewModel.VideosSelectionData.FirstOrDefault(x => x.Id.Equals(grid.ClassId));

            // The push is not awaited; the viewer is given only the file type and the video URL.
            Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(selectedItem.FileType, selectedItem.VideoUrl));
        }


        async void Handle_Tapped(object sender, EventArgs e)
        {
            var checkImage = sender as Image;

            var selectedItem = videoTabViewModel.VideosSelectionData.FirstOrDefault(x => x.Id.Equals(checkImage.ClassId));

            // Roles other than HOMEOWNER and VENDOR skip both branches and only flip IsSelected at
            // the end.
            if (Settings.SelectedRole == Models.Roles.HOMEOWNER)
            {
                // Deselecting takes the item out of the selected list, and items from the server
                // are then recorded in the deleted list.
                if (selectedItem.IsSelected)
                {
                    RemoveData(selectedItem);

                    if (selectedItem.IsFromServer)
                        Settings.DeletedPhotoVideoModel.Add(selectedItem);
                }
                else
                {
                    // The item is added before the upload check. If the check fails, it is removed
                    // again and the method returns before the final toggle, so the item stays
                    // unselected.
                    Settings.SelectedPhotoVideoModel.Add(selectedItem);

                    var canProceed = await Utility.CanUploadMedia();

                    if (!canProceed)
                    {
                        selectedItem.IsSelected = false;
                        RemoveData(selectedItem);
                        return;
                    }

                    // Reselecting a server item removes the deleted-list entry that was added when
                    // it was last deselected.
                    if (selectedItem.IsFromServer)
                    {
                        RemoveData(selectedItem, true);
                    }
                }
            }
            else if (Settings.SelectedRole == Models.Roles.VENDOR)
            {
                // Same flow as the homeowner branch, but on the Vendor lists.
                if (selectedItem.IsSelected)
                {
                    RemoveData(selectedItem);

                    if (selectedItem.IsFromServer)
                        Settings.VendorDeletedPhotoVideoModel.Add(selectedItem);
                }
                else
                {
                    Settings.VendorSelectedPhotoVideoModel.Add(selectedItem);

                    var canProceed = await Utility.CanUploadMedia();

                    if (!canProceed)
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

            // Reached only when there was no early return, so the flag ends up matching the list
            // changes above; for example, a selected item just removed from the selected list
            // becomes unselected.
            selectedItem.IsSelected = !selectedItem.IsSelected;
        }


        /// <summary>
        /// forDelete chooses the current role's deleted list instead of its selected list. Entries
        /// match on FileType Video and an equal VideoUrl, not on reference. Only the first match is
        /// removed, and no match or any other role leaves the lists unchanged.
        /// </summary>
        void RemoveData(PhotoVideoModel selectedItem, bool forDelete = false)
        {
            var index = -1;
            if (Settings.SelectedRole == Models.Roles.HOMEOWNER)
            {
                if (forDelete)
                {

                    index = Settings.DeletedPhotoVideoModel.FindIndex(x => x.FileType == Models.FileType.Video && x.VideoUrl.Equals(selectedItem.VideoUrl));
                    if (index > -1)
                    {
                        Settings.DeletedPhotoVideoModel.RemoveAt(index);
                    }

                }
                else
                {

                    index = Settings.SelectedPhotoVideoModel.FindIndex(x => x.FileType == Models.FileType.Video && x.VideoUrl.Equals(selectedItem.VideoUrl));
                    if (index > -1)
                    {
                        Settings.SelectedPhotoVideoModel.RemoveAt(index);
                    }
                }
            }
            else if (Settings.SelectedRole == Models.Roles.VENDOR)
            {
                if (forDelete)
                {
                    index = Settings.VendorDeletedPhotoVideoModel.FindIndex(x => x.FileType == Models.FileType.Video && x.VideoUrl.Equals(selectedItem.VideoUrl));
                    if (index > -1)
                    {
                        Settings.VendorDeletedPhotoVideoModel.RemoveAt(index);
                    }
                }
                else
                {
                    index = Settings.VendorSelectedPhotoVideoModel.FindIndex(x => x.FileType == Models.FileType.Video && x.VideoUrl.Equals(selectedItem.VideoUrl));
                    if (index > -1)
                    {
                        Settings.VendorSelectedPhotoVideoModel.RemoveAt(index);
                    }
                }
            }

        }
    }
}
