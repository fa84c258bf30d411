/*
 * Lets the user fill an e-flyer's main photo and sub-photo slots and keeps the view model's
 * MainImage, SubImage1–3, SubImageList and "Of N Selected" labels in step with the images on
 * screen. Photos come back asynchronously through MessagingCenter. Device picks arrive as
 * "ImageTaken" or "ImagesSelected", and MeltavanGalleryPage picks arrive as "EflyerMeltavanPhoto".
 * Before a gallery page is pushed, the shared SelectedImage field is set so the message callback
 * knows which slot to fill. UpdateData rebuilds the image area from the view model; it runs at
 * construction and after some picks. Every subscription is preceded by an Unsubscribe, so one
 * callback per message is live at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EFlyerPage : CustomPage
    {
        /// <summary>
        /// Bound as BindingContext; every picked image path is written into this model as well as
        /// into the image controls.
        /// </summary>
        EFlyerViewModel _eFlyerViewModel;
        public int MaxImageCount = 3;
        /// <summary>
        /// Slot key that the next "EflyerMeltavanPhoto" message fills. While it is empty, a message
        /// matches no branch and only the count labels are rewritten.
        /// </summary>
        private string SelectedImage = string.Empty;
        /// <summary>
        /// Main photo count for the label: 0 or 1. It is only ever set to 1, never back to 0.
        /// </summary>
        public int imageCount;
        /// <summary>
        /// Sub-photo count behind SubImageSelectedCount. It can exceed 2, but the label caps its
        /// text at "2 Of 2 Selected".
        /// </summary>
        public int subImageCount;
        /// <summary>
        /// Builds a fresh EFlyerViewModel from parentTab when none is passed; otherwise the
        /// caller's model is used as is.
        /// </summary>
        public EFlyerPage(EFlyerViewModel eFlyerViewModel, ParentTab parentTab = ParentTab.None)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            if (eFlyerViewModel == null)
            {
                _eFlyerViewModel = new EFlyerViewModel(parentTab);
            }
            else
            {
                _eFlyerViewModel = eFlyerViewModel;
            }
            BindingContext = _eFlyerViewModel;
            this.SlideMenu = new SellerSlidingPanel();
            // Role is checked first, so parentTab PreListing only picks the bottom tab when the
            // role is neither AGENT nor SELLER.
            if (Settings.SelectedRole == Roles.AGENT)
            {
                bottomView.SelectedPosition = 0;
            }
            else if (Settings.SelectedRole == Roles.SELLER)
            {
                bottomView.SelectedPosition = 3;
            }
            else if (parentTab == ParentTab.PreListing)
            {
                bottomView.SelectedPosition = 3;
            }
            // Both focus and unfocus scroll the editor to the top of the scroll view. The returned
            // task is not awaited.
            editor.Unfocused += (sender, e) =>
            {
                scrollView.ScrollToAsync(editor, ScrollToPosition.Start, true);
            };
            editor.Focused += (sender, e) =>
            {
                scrollView.ScrollToAsync(editor, ScrollToPosition.Start, true);
            };
            // The subscriber is App.Current, not this page, so Unsubscribe also drops a handler
            // left by an earlier EFlyerPage instance. Only the newest page reacts to gallery
            // results.
            MessagingCenter.Unsubscribe<App, List<string>>((App)Application.Current, "EflyerMeltavanPhoto");
            MessagingCenter.Subscribe<App, List<string>>((App)Application.Current, "EflyerMeltavanPhoto", (s, selectedPhotos) =>
            {
                // UI controls are changed only on the main thread because the message may be sent
                // from elsewhere.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    // A null or empty result changes nothing, not even the labels.
                    if (selectedPhotos != null && selectedPhotos.Count > 0)
                    {
                        // Single-slot keys take only the first photo; any extra photos in the list
                        // are ignored.
                        if (SelectedImage.Equals("MainImage"))
                        {
                            subImageView.IsVisible = true;
                            imageCount = 1;
                            mainImage.Source = selectedPhotos[0];
                            _eFlyerViewModel.MainImage = selectedPhotos[0];
                            stkImageArea.IsVisible = true;
                        }
                        else if (SelectedImage.Equals("SubImage1"))
                        {
                            stkImageArea.IsVisible = true;
                            subImageCount = 1;
                            subImage1.Source = selectedPhotos[0];
                            if (selectedPhotos.Count > 0)
                            {
                                _eFlyerViewModel.SubImageList[0] = selectedPhotos[0];
                            }
                            _eFlyerViewModel.SubImage1 = selectedPhotos[0];
                        }
                        else if (SelectedImage.Equals("SubImage2"))
                        {
                            stkImageArea.IsVisible = true;
                            subImage2.Source = selectedPhotos[0];
                            subImageCount = 2;
                            if (selectedPhotos.Count > 0)
                            {
                                _eFlyerViewModel.SubImageList[1] = selectedPhotos[0];
                            }
                            _eFlyerViewModel.SubImage2 = selectedPhotos[0];
                        }
                        else if (SelectedImage.Equals("SubImage3"))
                        {
                            stkImageArea.IsVisible = true;
                            subImage3.Source = selectedPhotos[0];
                            subImageCount = 3;
                            if (selectedPhotos.Count > 0)
                            {
                                _eFlyerViewModel.SubImageList[2] = selectedPhotos[0];
                            }
                            _eFlyerViewModel.SubImage3 = selectedPhotos[0];
                        }
                        else if (SelectedImage.Equals("SubImageList"))
                        {
                            stkImageArea.IsVisible = true;
                            if (selectedPhotos.Count > 0)
                            {
                                _eFlyerViewModel.SubImage1 = selectedPhotos[0];
                                subImage1.Source = selectedPhotos[0];
                                _eFlyerViewModel.SubImageList[0] = selectedPhotos[0];
                            }
                            if (selectedPhotos.Count > 1)
                            {
                                _eFlyerViewModel.SubImage2 = selectedPhotos[1];
                                subImage2.Source = selectedPhotos[1];
                                _eFlyerViewModel.SubImageList[1] = selectedPhotos[1];
                            }
                            subImageCount = selectedPhotos.Count;
                        }
                        // With imageCount 1 and subImageCount 1, the labels read "1 Of 1 Selected"
                        // and "1 Of 2 Selected".
                        _eFlyerViewModel.ImageSelectedCount = imageCount + " Of 1 Selected";
                        _eFlyerViewModel.SubImageSelectedCount = subImageCount >= 2 ? "2 Of 2 Selected" : subImageCount + " Of 2 Selected";
                    }
                });

            });
            UpdateData();
        }
        /// <summary>
        /// Hides the image area first and reshows it only if the model has a main image or at least
        /// one non-empty sub entry. Control sources are set from the model through
        /// Utility.ValidateURL.
        /// </summary>
        private void UpdateData()
        {
            stkImageArea.IsVisible = false;
            if (_eFlyerViewModel != null)
            {
                if (!string.IsNullOrEmpty(_eFlyerViewModel.MainImage))
                {
                    subImageView.IsVisible = true;
                    imageCount = 1;
                    mainImage.Source = Utility.ValidateURL(_eFlyerViewModel.MainImage);
                    stkImageArea.IsVisible = true;
                }
                if (_eFlyerViewModel.SubImageList != null && _eFlyerViewModel.SubImageList.Count > 0)
                {
                    // Counts only non-empty entries, so the list ["a", "", "b"] gives
                    // subImageCount 2 even though three slots are assigned below.
                    subImageCount = _eFlyerViewModel.SubImageList.Count(x => !string.IsNullOrEmpty(x));

                    if (subImageCount > 0)
                    {
                        stkImageArea.IsVisible = true;
                    }
                    // Each slot is assigned whenever its index exists, even if the entry is empty,
                    // and the ValidateURL result is written back into SubImage1–3.
                    if (_eFlyerViewModel.SubImageList.Count > 0)
                    {
                        subImage1.Source = Utility.ValidateURL(_eFlyerViewModel.SubImageList[0]);
                        _eFlyerViewModel.SubImage1 = Utility.ValidateURL(_eFlyerViewModel.SubImageList[0]);
                    }
                    if (_eFlyerViewModel.SubImageList.Count > 1)
                    {
                        subImage2.Source = Utility.ValidateURL(_eFlyerViewModel.SubImageList[1]);
                        _eFlyerViewModel.SubImage2 = Utility.ValidateURL(_eFlyerViewModel.SubImageList[1]);
                    }
                    if (_eFlyerViewModel.SubImageList.Count > 2)
                    {
                        subImage3.Source = Utility.ValidateURL(_eFlyerViewModel.SubImageList[2]);
                        _eFlyerViewModel.SubImage3 = Utility.ValidateURL(_eFlyerViewModel.SubImageList[2]);
                    }
                }

                _eFlyerViewModel.ImageSelectedCount = imageCount + " Of 1 Selected";
                _eFlyerViewModel.SubImageSelectedCount = subImageCount >= 2 ? "2 Of 2 Selected" : subImageCount + " Of 2 Selected";
            }
        }
        /// <summary>
        /// The tapped Image's ClassId names the slot. A device pick passes it straight to
        /// PickImage, and a gallery pick stores it in SelectedImage for the "EflyerMeltavanPhoto"
        /// callback. Cancel or any other choice does nothing.
        /// </summary>
        async void Handle_Tapped_Image(object sender, EventArgs e)
        {
            var SelectedRole = (sender as Image);
            string action = await Application.Current.MainPage.DisplayActionSheet(LocalizationResources.uploadPhoto, LocalizationResources.cancel, null, LocalizationResources.choosefromGallery, LocalizationResources.meltavanGallery);
            if (action != null)
            {

                if (action.ToString() == LocalizationResources.choosefromGallery)
                {
                    PickImage(SelectedRole.ClassId);
                }
                else if (action.ToString() == LocalizationResources.meltavanGallery)
                {
                    SelectedImage = SelectedRole.ClassId;
                    // The push is not awaited; the chosen photos arrive later through the
                    // subscription set up in the constructor.
                    Application.Current.MainPage.Navigation.PushAsync(new MeltavanGalleryPage(this, true));
                }
            }
        }
        /// <summary>
        /// Offers the same two sources for the main photo. The "ImageTaken" subscription below is
        /// registered after the action sheet closes, whichever option was chosen.
        /// </summary>
        async void Handle_Tapped_MainPhoto(object sender, EventArgs e)
        {
            string action = await Application.Current.MainPage.DisplayActionSheet(LocalizationResources.uploadPhoto, LocalizationResources.cancel, null, LocalizationResources.choosefromGallery, LocalizationResources.meltavanGallery);
            if (action != null)
            {

                if (action.ToString() == LocalizationResources.choosefromGallery)
                {
                    // Utility.PickImage is not awaited; its result is expected later as an
                    // "ImageTaken" message.
                    Utility.PickImage();
                }
                else if (action.ToString() == LocalizationResources.meltavanGallery)
                {
                    SelectedImage = "MainImage";
                    Application.Current.MainPage.Navigation.PushAsync(new MeltavanGalleryPage(this, true));
                }
            }
            // This shares "ImageTaken" with PickImage, so whichever handler subscribed last
            // decides where the next taken image goes.
            MessagingCenter.Unsubscribe<App, string>((App)Application.Current, "ImageTaken");
            MessagingCenter.Subscribe<App, string>((App)Application.Current, "ImageTaken", (s, image) =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    if (image != null)
                    {
                        // Dismisses the Acr.UserDialogs loading indicator only when an image
                        // actually arrived.
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                        // Sets only the model and lets UpdateData redraw the main image, the area
                        // visibility and both labels.
                        _eFlyerViewModel.MainImage = image;
                        UpdateData();
                    }
                });


            });
        }

        /// <summary>
        /// Awaits the device gallery through IMediaService before subscribing to "ImagesSelected".
        /// The gallery-page route uses the "SubImageList" key, which fills two sub slots at once.
        /// </summary>
        async void Handle_Tapped_SubImage(object sender, EventArgs e)
        {
            string action = await Application.Current.MainPage.DisplayActionSheet(LocalizationResources.uploadPhoto, LocalizationResources.cancel, null, LocalizationResources.choosefromGallery, LocalizationResources.meltavanGallery);
            if (action != null)
            {
                if (action.ToString() == LocalizationResources.choosefromGallery)
                {
                    await DependencyService.Get<IMediaService>().OpenGallery();
                }
                else if (action.ToString() == LocalizationResources.meltavanGallery)
                {
                    SelectedImage = "SubImageList";
                    Application.Current.MainPage.Navigation.PushAsync(new MeltavanGalleryPage(this, false));
                }
            }

            MessagingCenter.Unsubscribe<App, List<string>>((App)Application.Current, "ImagesSelected");
            MessagingCenter.Subscribe<App, List<string>>((App)Application.Current, "ImagesSelected", (s, images) =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    // Hides the loading indicator even when images is null, before any list work.
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    try
                    {
                        if (images != null)
                        {
                            if (images.Count > 0)
                            {
                                // RemoveAt followed by Insert at the same index replaces that
                                // entry and keeps the list length. For example, [a, b, c] with
                                // images [x, y] becomes [x, y, c].
                                _eFlyerViewModel.SubImageList.RemoveAt(0);
                                _eFlyerViewModel.SubImageList.Insert(0, images[0]);
                            }
                            if (images.Count > 1)
                            {
                                _eFlyerViewModel.SubImageList.RemoveAt(1);
                                _eFlyerViewModel.SubImageList.Insert(1, images[1]);
                            }
                        }
                        UpdateData();
                    }
                    catch (Exception ex) { ex.LogException(); }
                });
            });
        }

        /// <summary>
        /// classId is captured by the callback, so the image lands in the slot that was tapped.
        /// Sources are set directly and UpdateData is not called, so the count labels and area
        /// visibility stay as they were.
        /// </summary>
        public void PickImage(string classId)
        {
            Utility.PickImage();
            MessagingCenter.Unsubscribe<App, string>((App)Application.Current, "ImageTaken");
            MessagingCenter.Subscribe<App, string>((App)Application.Current, "ImageTaken", (s, image) =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    if (image != null)
                    {
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        if (classId.Equals("MainImage"))
                        {
                            _eFlyerViewModel.MainImage = image;
                            mainImage.Source = _eFlyerViewModel.MainImage;
                        }
                        else if (classId.Equals("SubImage1"))
                        {
                            _eFlyerViewModel.SubImage1 = image;
                            // The list entry is overwritten only if that index already exists;
                            // SubImage1 and the control are updated either way.
                            if (_eFlyerViewModel.SubImageList.Count > 0)
                            {
                                _eFlyerViewModel.SubImageList[0] = image;
                            }
                            subImage1.Source = image;
                        }
                        else if (classId.Equals("SubImage2"))
                        {
                            _eFlyerViewModel.SubImage2 = image;
                            if (_eFlyerViewModel.SubImageList.Count > 1)
                            {
                                _eFlyerViewModel.SubImageList[1] = image;
                            }
                            subImage2.Source = image;
                        }
                        else if (classId.Equals("SubImage3"))
                        {
                            _eFlyerViewModel.SubImage3 = image;
                            if (_eFlyerViewModel.SubImageList.Count > 2)
                            {
                                _eFlyerViewModel.SubImageList[2] = image;
                            }
                            subImage3.Source = image;
                        }
                    }
                });


            });
        }
    }
}
