/*
 * Shows a rendered preview of an e-flyer and lets the user save, edit, print or email it. Save,
 * print and email all go through SavePreviewTemplateAsync. It renders the preView element to image
 * bytes and uploads them. It then reloads the first e-flyer for the current listing and copies its
 * fields back into the EFlyerViewModel the caller passed in. That same instance is handed to
 * EFlyerCartViewModel, which is the binding context, and to EFlyerPage for editing. Print and
 * email stay disabled until the main image and the first two sub-images report they have finished
 * loading; OnAppearing clears those flags and OnDisappearing disables the buttons again.
 */
namespace RenneZo.Mobile
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using RenneZo.Mobile.AppResources;
    using FFImageLoading.Forms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// E flyer cart page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EFlyerCartPage : CustomPage
    {
        /// <summary>
        /// The e flyer cart view model
        /// </summary>
        private EFlyerCartViewModel eflyerCartViewModel;

        /// <summary>
        /// The e flyer view model
        /// </summary>
        private EFlyerViewModel _eFlyerViewModel;

        /// <summary>
        /// Gets the pre listing services.
        /// </summary>
        /// <value>The pre listing services.</value>
        private IPreListingServices PreListingServices => DependencyService.Get<IPreListingServices>() ??
                                                       new MockPreListingServices();

        /// <summary>
        /// Initializes a new instance of the <see cref="EFlyerCartPage" /> class.
        /// </summary>
        /// <param name="eFlyerViewModel">The e fryer view model.</param>
        /// <param name="parentTab">The parent tab.</param>
        public EFlyerCartPage(EFlyerViewModel eFlyerViewModel, ParentTab parentTab = ParentTab.None)
		{
            // InitializeComponent must run first, because the role checks below set bottomView,
            // which the XAML creates.
            InitializeComponent();
            // This reference is written to by SavePreviewTemplateAsync and by the image-load
            // handlers, so the caller sees the refreshed values.
            this._eFlyerViewModel = eFlyerViewModel;
            NavigationPage.SetHasBackButton(this, true);
            // The back button flag is set, but the navigation bar itself is hidden.
            NavigationPage.SetHasNavigationBar(this, false);
            eflyerCartViewModel = new EFlyerCartViewModel(eFlyerViewModel, parentTab);
            BindingContext = eflyerCartViewModel;
            SlideMenu = new SellerSlidingPanel();

            // Role checks come before parentTab: an agent always gets position 0 and a homeowner
            // position 3. Only other roles fall back to the PreListing tab, which also maps to 3.
            // Any other combination leaves the bottom view at its default position.
            if (Settings.SelectedRole == Models.Roles.AGENT)
            {
                this.bottomView.SelectedPosition = 0;
            }
            else if (Settings.SelectedRole == Models.Roles.HOMEOWNER)
            {
                this.bottomView.SelectedPosition = 3;
            }
            else if (parentTab == ParentTab.PreListing)
            {
                this.bottomView.SelectedPosition = 3;
            }

        }

        /// <summary>
        /// Handle_s the save _clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void Handle_Save_Clicked(object sender, EventArgs e)
        {
            try
            {
                // When offline, the handler returns without saving and without showing any
                // message.
                if (!Utility.IsInternetAvailable())
                {
                    return;
                }

                // A false result means the server returned a null or empty response to the upload.
                if (!await SavePreviewTemplateAsync())
                {
                    // The confirmation page is pushed without awaiting, so the handler ends at
                    // once.
                    _ = Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false));
                }
            }
            catch (Exception)
            {
                // This catches failures from rendering, uploading or reloading the flyer details.
                _ = Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false));
            }
        }

        /// <summary>
        /// Saves the preview template asynchronous.
        /// </summary>
        /// <returns>Task.</returns>
        private async Task<bool> SavePreviewTemplateAsync()
        {
            // Captures the preview element at its current laid-out width and height as a byte
            // array.
            var byte_arr = DependencyService.Get<ICommonUtils>().ConvertToImage(this.preView, preView.Width, preView.Height);
            // The id is null when the view model is null, so the upload is sent without an id.
            string res = await this.PreListingServices.SaveEFlyerTemplate(byte_arr, this._eFlyerViewModel?.EFlyerId);
           
            // Any non-empty response counts as success; its content is not otherwise used.
            if (!string.IsNullOrEmpty(res))
            {
                // Clears the flag that the print and email handlers set before calling this
                // method.
                Settings.IsEflyerPreview = false;
                // IDs default to the configured property and listing and are replaced by the
                // activity model's values only when acting as an agent.
                var defaultpropertyid = Configuration.PropertyId;
                var defaultlistingid = Configuration.ListingId;

                if (Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT)
                {
                    defaultpropertyid = Settings.ActivityByRoleModel.PropertyId;
                    defaultlistingid = Settings.ActivityByRoleModel.ListingId;
                }

                // Only the first returned e-flyer is used. A null or empty list leaves the view
                // model unchanged but still returns true.
                var eFlyers = await this.PreListingServices.GetEFlyerDetails(defaultlistingid, defaultpropertyid);
                if (eFlyers != null && eFlyers.Count > 0)
                {
                    var eflyer = eFlyers[0];
                    if (eflyer != null)
                    {
                        _eFlyerViewModel.EFlyerId = eflyer.EFlyerId;
                        _eFlyerViewModel.Headline = eflyer.Headline;
                        _eFlyerViewModel.Note = eflyer.Description;
                        // Phone numbers are reformatted with the ###-###-#### pattern before
                        // display.
                        _eFlyerViewModel.ContactNumber = Utility.FormatPhoneNumber(eflyer.ContactNumber, "###-###-####");
                        _eFlyerViewModel.MainImage = eflyer.MainImageUrl;
                        // MainImage and ServerMainImage both take the server URL, so the displayed
                        // image matches what was saved.
                        _eFlyerViewModel.ServerMainImage = eflyer.MainImageUrl;
                        _eFlyerViewModel.ContactName = eflyer.ContactName;
                        _eFlyerViewModel.AgentName = eflyer.AgentName;
                        _eFlyerViewModel.AgentNumber = Utility.FormatPhoneNumber(eflyer.AgentNumber, "###-###-####");
                        _eFlyerViewModel.EFlyerPdfUrl = eflyer.eFlyerPdfUrl;
                        _eFlyerViewModel.EFlyerUrl = eflyer.eFlyerUrl;
                        // If the server sends no sub-image list, the previous sub-images and slots
                        // are kept as they were.
                        if (eflyer.SubImagesList != null)
                        {
                            _eFlyerViewModel.SubImageList.Clear();
                            // Drops empty entries and the literal string "null", then removes
                            // duplicates. For example, ["a", "", "null", "a", "b"] becomes ["a",
                            // "b"].
                            List<string> subImages = eflyer.SubImagesList.Where(c => !string.IsNullOrEmpty(c) && c != "null").Distinct().ToList();
                            _eFlyerViewModel.SubImageList.AddRange(subImages);
                            // SubImageList is cleared in place, while ServerImageList is replaced
                            // with a fresh list holding the same filtered URLs.
                            _eFlyerViewModel.ServerImageList = new List<string>();
                            _eFlyerViewModel.ServerImageList.AddRange(subImages);
                            // Up to three slots are filled in order. Slots past the list length
                            // keep their old value, so with two images SubImage3 is not touched.
                            if (subImages.Count > 0)
                            {
                                _eFlyerViewModel.SubImage1 = Utility.ValidateURL(subImages[0]);
                            }

                            if (subImages.Count > 1)
                            {
                                _eFlyerViewModel.SubImage2 = Utility.ValidateURL(subImages[1]);
                            }

                            if (subImages.Count > 2)
                            {
                                _eFlyerViewModel.SubImage3 = Utility.ValidateURL(subImages[2]);
                            }
                        }
                    }
                }

                // Success is decided by the upload alone; the reload only refreshes fields.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handle_s the edit _clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void Handle_Edit_Clicked(object sender, EventArgs e)
        {
            // The editor gets the same view model instance, so edits made there show here when the
            // page appears again.
            await Application.Current.MainPage.Navigation.PushAsync(new EFlyerPage(_eFlyerViewModel));
        }

        /// <summary>
        /// Handle_s the print _clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void Handle_Print_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The flag is set and then checked right away, so the save branch always runs.
                Settings.IsEflyerPreview = true;
                bool isDownloaded = true;

                if (Settings.IsEflyerPreview)
                {
                    // isDownloaded is always false by the time TapOnPrintBtn is reached, because
                    // the save branch always runs.
                    isDownloaded = false;
                    if (!await SavePreviewTemplateAsync())
                    {
                        // A failed save stops the flow here, so print is not started with an
                        // unsaved preview.
                        _ = Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false));
                        return;
                    }
                }

                // Printing starts only after a successful save has refreshed the shared view
                // model.
                eflyerCartViewModel.TapOnPrintBtn(isDownloaded);
            }
            catch (Exception)
            {
                _ = Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false));
            }

        }

        /// <summary>
        /// Handle_s the email _clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void Handle_Email_Clicked(object sender, EventArgs e)
        {
            try
            {
                // As with print, setting the flag and then testing it forces a save before email.
                Settings.IsEflyerPreview = true;
                if (Settings.IsEflyerPreview)
                {
                    if (!await SavePreviewTemplateAsync())
                    {
                        _ = Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false));
                        return;
                    }
                }
                // Email starts only after the preview has been uploaded and the view model
                // refreshed.
                eflyerCartViewModel.TapOnEmailBtn();
            }
            catch (Exception)
            {
                _ = Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false));
            }
        }

        /// <summary>
        /// Called when the Page becomes visible.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Data is rebound first, then the load flags are reset, so the buttons wait for the
            // image finish events.
            eflyerCartViewModel.DataBind();
            _eFlyerViewModel.IsLoadedMainImage = false;
            _eFlyerViewModel.IsLoadedSubImage1 = false;
            // SubImage3 has no load flag, so it never holds back enabling the buttons.
            _eFlyerViewModel.IsLoadedSubImage2 = false;
        }

        /// <summary>
        /// s the finish main image.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FFImageLoading.Forms.CachedImageEvents.FinishEventArgs"/> instance containing the event data.</param>
        private void Handle_Finish_MainImage(object sender, FFImageLoading.Forms.CachedImageEvents.FinishEventArgs e)
        {
            // Each finish handler sets its own flag and then re-evaluates the buttons. The last of
            // the three images to finish is what enables them.
            _eFlyerViewModel.IsLoadedMainImage = true;
            ChangeButtonSelection();
        }

        /// <summary>
        /// s the finish sub image 1.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FFImageLoading.Forms.CachedImageEvents.FinishEventArgs"/> instance containing the event data.</param>
        private void Handle_Finish_SubImage1(object sender, FFImageLoading.Forms.CachedImageEvents.FinishEventArgs e)
        {
            _eFlyerViewModel.IsLoadedSubImage1 = true;
            ChangeButtonSelection();
        }

        /// <summary>
        /// s the finish sub image 2.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FFImageLoading.Forms.CachedImageEvents.FinishEventArgs"/> instance containing the event data.</param>
        private void Handle_Finish_SubImage2(object sender, FFImageLoading.Forms.CachedImageEvents.FinishEventArgs e)
        {
            _eFlyerViewModel.IsLoadedSubImage2 = true;
            ChangeButtonSelection();
        }

        /// <summary>
        /// Changes the button selection.
        /// </summary>
        private void ChangeButtonSelection()
        {
            // The button state is updated on the main thread, because it can be triggered from
            // image-loading callbacks.
            Device.BeginInvokeOnMainThread(() =>
            {
                // All three tracked images must have finished; otherwise both buttons are disabled
                // and greyed.
                if (_eFlyerViewModel.IsLoadedMainImage && _eFlyerViewModel.IsLoadedSubImage1 && _eFlyerViewModel.IsLoadedSubImage2)
                {
                    this.btnEmail.IsEnabled = true;
                    this.btnPrint.IsEnabled = true;
                    this.btnEmail.BackgroundColor = Color.FromHex(ColorResources.btnYellowBg);
                    this.btnPrint.BackgroundColor = Color.FromHex(ColorResources.btnYellowBg);
                }
                else
                {
                    this.btnEmail.IsEnabled = false;
                    this.btnPrint.IsEnabled = false;
                    this.btnEmail.BackgroundColor = Color.FromHex(ColorResources.silverText);
                    this.btnPrint.BackgroundColor = Color.FromHex(ColorResources.silverText);
                }
            });
        }

        /// <summary>
        /// Called when an element is removed from the visual hierarchy.
        /// </summary>
        protected override void OnDisappearing()
        {
            // The buttons are disabled on leaving, so a returning user cannot tap print or email
            // before the images reload.
            base.OnDisappearing();
            this.btnEmail.IsEnabled = false;
            this.btnPrint.IsEnabled = false;
            this.btnEmail.BackgroundColor = Color.FromHex(ColorResources.silverText);
            this.btnPrint.BackgroundColor = Color.FromHex(ColorResources.silverText);
        }
    }
}
