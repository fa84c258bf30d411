/*
 * Shows a PDF in a Syncfusion viewer page, then saves the document on a button click. The page's
 * view model and sliding panel are created at construction. The save handler first checks
 * connectivity and login. On Android, when write permission is missing, it waits for a
 * "WriteExternalStoragePermission" message before saving. After a save it shows the file path and,
 * for a LetterTemplateViewModel caller, pushes a confirmation page.
 */
using Syncfusion.SfPdfViewer.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgreementsPrivacyPage : CustomPage
    {
        readonly AgreementsPrivacyViewModel agreementPrivacyViewModel;
        readonly string _documentUrl;
        readonly object _classType;
        /// <summary>
        /// classType goes to the view model and is also kept, because its runtime type later
        /// decides whether a confirmation page follows a save.
        /// </summary>
        public AgreementsPrivacyPage(object classType, string documentUrl, string btnTitle = "")
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            _classType = classType;
            _documentUrl = documentUrl;
            agreementPrivacyViewModel = new AgreementsPrivacyViewModel(_classType, _documentUrl, btnTitle);
            this.BindingContext = agreementPrivacyViewModel;
            this.SlideMenu = new SellerSlidingPanel();
            pdfViewerControl.Toolbar.Enabled = false;

        }

        async void Handle_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Returns silently when offline; when not logged in, it shows the non-user message
                // before returning.
                if (!Utility.IsInternetAvailable())
                    return;

                if (!Settings.IsLoggedIn)
                {
                    await Utility.NonRenneZoUserMsg();
                    return;
                }

                string filePath = string.Empty;
                string message = string.Empty;
                MemoryStream file = null;
                if (!await DependencyService.Get<ICommonUtils>().GetWriteExternalStoragePermissionAsync())
                {
                    //This permission is only for android
                    if (Device.RuntimePlatform == "Android")
                    {
                        // Unsubscribing before subscribing keeps one handler per page. Otherwise
                        // each click would add another, and a single permission grant would save
                        // and alert several times.
                        MessagingCenter.Unsubscribe<string>(this, "WriteExternalStoragePermission");
                        MessagingCenter.Subscribe<string>(this, "WriteExternalStoragePermission", async (obj) =>
                            {
                                // Only the payload "1" triggers the save; null, empty or any other
                                // value leaves the document unsaved.
                                if (!string.IsNullOrEmpty(obj) && obj.Equals("1"))
                                {
                                    // The viewer's result is cast with "as", so a stream that is
                                    // not a MemoryStream becomes null and nothing is saved or
                                    // shown.
                                    file = pdfViewerControl.SaveDocument() as MemoryStream;
                                    if (file != null)
                                    {
                                        filePath = DependencyService.Get<ICommonUtils>().Save(file, "SavedDocument.pdf");
                                        message = "The PDF has been saved to " + filePath;
                                        await DisplayAlert("", message, "OK");
                                        if (_classType is LetterTemplateViewModel)
                                        {
                                            await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(AppResources.LocalizationResources.letterUploaded, AppResources.LocalizationResources.letterUploadedDesc, true, false, null, false, null));
                                        }
                                    }
                                }
                            });
                    }
                    // Reached on every platform when permission is denied, so on non-Android
                    // platforms the click does nothing further.
                    return;
                }
                file = pdfViewerControl.SaveDocument() as MemoryStream;
                if (file != null)
                {
                    filePath = DependencyService.Get<ICommonUtils>().Save(file, "SavedDocument.pdf");
                    message = "The PDF has been saved to " + filePath;
                    await DisplayAlert("", message, "OK");
                    if (_classType is LetterTemplateViewModel)
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(AppResources.LocalizationResources.letterUploaded, AppResources.LocalizationResources.letterUploadedDesc, true, false, null, false, null));
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors from the permission check, save, alert or navigation in this body are
                // logged and go no further.
                Extensions.LogException(exp);
            }
        }

        void Handle_DocumentLoaded(object sender, System.EventArgs args)
        {
            // Runs when the viewer raises its document-loaded event and hides the layout element.
            layout.IsVisible = false;
        }

    }
}
