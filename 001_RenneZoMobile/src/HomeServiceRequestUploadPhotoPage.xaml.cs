/*
 * Screen for picking photos for a home service request, bound to a shared
 * HomeServiceRequestViewModel. The constructor subscribes to two app-wide messages: one sets the
 * slide panel's visibility, the other turns received file paths into photo entries appended to
 * PhotosSelectionData. Tapping an entry opens it in a modal viewer, and tapping its check image
 * toggles the entry in SelectedImage, undoing an addition that pushes the count past 30.
 * OnAppearing switches the role to seller and reapplies the theme.
 */
using System;
using System.Linq;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeServiceRequestUploadPhotoPage : CustomPage
    {
        HomeServiceRequestViewModel _serviceRequestViewModel;
        public HomeServiceRequestUploadPhotoPage(HomeServiceRequestViewModel serviceRequestViewModel)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            _serviceRequestViewModel = serviceRequestViewModel;
            BindingContext = _serviceRequestViewModel;
            SlideMenu = new SellerSlidingPanel();
           
            // Dropping any earlier handler registered for the App instance first keeps only one
            // active, so building this page again does not stack duplicate handlers.
            MessagingCenter.Unsubscribe<App, bool>((App)Application.Current, "HideSlideMenu");
            MessagingCenter.Subscribe<App, bool>((App)Application.Current, "HideSlideMenu",
            (s, hideSlideMenu) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The payload is assigned as-is, so true makes the panel visible.
                    SlideMenu.IsVisible = hideSlideMenu;

                });
            }
            );

            MessagingCenter.Unsubscribe<App, List<string>>((App)Application.Current, "HomeServiceMeltavanPhoto");

            // Null or empty lists add nothing and skip the HideLoading call below.
            MessagingCenter.Subscribe<App, List<string>>((App)Application.Current, "HomeServiceMeltavanPhoto",
                 (s, selectedPhotos) =>
                 {
                     Device.BeginInvokeOnMainThread(() =>
                     {
                         if (selectedPhotos != null && selectedPhotos.Count > 0)
                         {
                             for (int photoIndex = 0; photoIndex < selectedPhotos.Count; photoIndex++)
                             {
                                 // Ids come from the view model's post-incremented counter, e.g.
                                 // photoId 5 with two paths gives ids "5" and "6" and leaves
                                 // photoId at 7.
                                 var photoViewModel = new PhotoVideoModel
                                 {
                                     Id = (_serviceRequestViewModel.photoId++).ToString(),
                                     ThumbnailUrl = selectedPhotos[photoIndex],
                                     FileType = FileType.Photo,
                                     PhotoOrVideo = ImageSource.FromFile("ic_camera.png"),
                                 };
                                 _serviceRequestViewModel.PhotosSelectionData.Add(photoViewModel);
                                 
                             }

                             UserDialogs.Instance.HideLoading();
                         }
                     });
                 }
               );
        }

        void Handle_ItemTapped(object sender, EventArgs e)
        {
            var stackChild = sender as Grid;
            // The tapped Grid's ClassId is matched against entry Ids, so the template must set
            // ClassId to the entry's Id.
            var attachment = _serviceRequestViewModel.PhotosSelectionData.FirstOrDefault(x => x.Id.Equals(stackChild.ClassId));
            var filename = attachment.ThumbnailUrl;
           
            // The modal push is not awaited; the viewer gets the entry's file type and path.
            Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(attachment.FileType, filename));
        }
       
        async void Handle_Tapped(object sender, EventArgs e)
        {
            var checkImage = sender as Image;
            var selectedItem = _serviceRequestViewModel.PhotosSelectionData.FirstOrDefault(x => x.Id.Equals(checkImage.ClassId));
            selectedItem.IsSelected = !selectedItem.IsSelected;

            // Toggle: a present entry is removed, otherwise it is added and then checked against
            // the limit.
            if (_serviceRequestViewModel.SelectedImage.Count > 0 && _serviceRequestViewModel.SelectedImage.Contains(selectedItem))
            {
                _serviceRequestViewModel.SelectedImage.Remove(selectedItem);
            }
            else
            {
                _serviceRequestViewModel.SelectedImage.Add(selectedItem);

                // The check runs after the add, so the new item is already counted and can be
                // rolled back.
                var isUpload = await CanUploadPhoto();
                if (!isUpload)
                {
                    selectedItem.IsSelected = false;
                    _serviceRequestViewModel.SelectedImage.Remove(selectedItem);
                }
            }
        }

        private async Task<bool> CanUploadPhoto()
        {
            // With 30 already selected, the new add gives 31, which exceeds 30, shows the alert
            // and returns false.
            var SelectedPhotos = _serviceRequestViewModel.SelectedImage.Count;
            var canUploadPhoto = true;
            //Check maximum photos
            if (SelectedPhotos > 30)
            {
                var strMessage = "Please select Max " + 30 + " Photos.";
                var strTitle = "Warning";
                var strOk = "OK";
                await UserDialogs.Instance.AlertAsync(strMessage, strTitle, strOk);

                canUploadPhoto = false;
            }
            return canUploadPhoto;
        }

        protected override void OnAppearing()
        {
            try
            {
                // Any exception from the base call, role change or theme update is logged and not
                // rethrown.
                base.OnAppearing();
                //SET CURRENT ROLE AS SELLER
                Settings.SelectedRole = Roles.SELLER;
                ///UPDATE THEME{}///
                App.SetAppThemeResourse();
            }
            catch(Exception ex)
            {
                ex.LogException();
            } 
        }
    }
}
