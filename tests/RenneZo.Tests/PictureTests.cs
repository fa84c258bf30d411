using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Android.OS;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;
using AndroidPlatform = Xamarin.Forms.Platform.Android.Platform;
using Image = RenneZo.Mobile.Image;

namespace RenneZo.Tests
{
    // The user's pictures through the host: the crop screen and the bitmaps that resize and encode them.
    [Collection("App")]
    public class PictureTests : IDisposable
    {
        private readonly AppFixture app;

        public PictureTests(AppFixture app)
        {
            this.app = app;
            Steps.Begin();
        }

        public void Dispose()
        {
            AndroidDevice.GalleryFolder = null;
            Steps.End();
        }

        /// <summary>A gallery holding one PNG: green, red, blue, green bands (a fifth, 3/10, 3/10, a fifth of its height).</summary>
        private static void Gallery(int width, int height)
        {
            AndroidDevice.GalleryFolder = Directory.CreateTempSubdirectory().FullName;
            using var bitmap = new SKBitmap(width, height);
            bitmap.Erase(SKColors.Lime);
            bitmap.Erase(SKColors.Red, SKRectI.Create(0, height / 5, width, height * 3 / 10));
            bitmap.Erase(SKColors.Blue, SKRectI.Create(0, height / 2, width, height * 3 / 10));
            using var file = File.Create(Path.Combine(AndroidDevice.GalleryFolder, "photo.png"));
            bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
        }

        /// <summary>The uploaded blob is a JPEG of this size, red a quarter down and blue three quarters down.</summary>
        private static void AssertUploaded(string url, int width, int height)
        {
            using var http = new HttpClient();
            var bytes = http.GetByteArrayAsync(url).Result;
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, bytes.Take(3));
            using var picture = SKBitmap.Decode(bytes);
            Assert.Equal((width, height), (picture.Width, picture.Height));
            static string Hue(SKColor c) => c.Red > 180 && c.Green < 80 && c.Blue < 80 ? "red" : c.Blue > 180 && c.Red < 80 && c.Green < 80 ? "blue" : c.ToString();
            Assert.Equal(("red", "blue"), (Hue(picture.GetPixel(width / 2, height / 4)), Hue(picture.GetPixel(width / 2, height * 3 / 4))));
        }

        // J44 (D05): the vendor's photo from the gallery goes through the crop screen; the stored photo is the picture's centred 30:12 frame.
        [Fact]
        public void AVendorPhotoIsStoredCroppedToTheCentredFrame()
        {
            Gallery(300, 200);
            var email = Steps.Email("vendor");
            var id = Steps.SignUp(email, "VENDOR");
            Steps.Run(Steps.Start().ProfessionalsCommand);
            app.Put("addresses", "{\"StreetAddress\":\"5 Dock Rd\",\"City\":\"AUSTIN\",\"StateProvince\":\"TX\",\"ZipCode5\":\"78702\",\"Latitude\":30.26,\"Longitude\":-97.71}");
            var page = Steps.Push(new VendorProfilePage());
            var vm = Steps.Vm<VendorProfileViewModel>();
            Steps.Run(vm.PhotoCommand);
            Steps.Do(() => AndroidPlatform.PressDialogButton(LocalizationResources.choosefromGallery));
            Steps.Wait(() => page.FindByName<Image>("propertyImage").Source as StreamImageSource);
            (vm.BusinessName, vm.BillingAddress, vm.Apt, vm.ZipCode, vm.City, vm.State, vm.Phone, vm.Email, vm.SelectedServices) = ("Box Co", "5 Dock Rd", "2", "78702", "AUSTIN", "TX", "4085551234", email, "Storage");
            Steps.Run(vm.SaveCommand);
            Assert.Contains(LocalizationResources.saveSuccessMsg, Steps.Alerts());
            AssertUploaded(Steps.Stored(app, "profiles", p => p.S("Id") == id).S("VendorDetail.PhotoUrl"), 300, 120);
        }

        // J22 (D03, D09): a gallery picture ticked and uploaded is stored as the user's picture at 600 wide, a JPEG.
        [Fact]
        public void AnUploadedGalleryPictureIsStoredResizedAsJpeg()
        {
            Gallery(1200, 800);
            Steps.SellerWithHome(Steps.Email("seller"), out _);
            Steps.Role(Roles.SELLER);
            var all = ((UploadPhotosVideosViewModel)Steps.Push(new PhotosVideoSelectionPage(ParentTab.MyHome)).BindingContext).PhotosVideoCarouselData[0].AllTabViewModel;
            Steps.Run(all.GalleryCommand);
            Steps.Do(() => AndroidPlatform.PressDialogButton(LocalizationResources.pickPhoto));
            var item = Steps.Wait(() => all.PhotosVideosSelectionData.FirstOrDefault());
            Steps.Tap(Steps.Find<Image>(AppFixture.CurrentPage, i => i.ClassId == item.Id && i.GestureRecognizers.Count > 0));
            Steps.Run(all.UploadSelectedCommand);
            Steps.Top<UploadConfirmationPage>();
            AssertUploaded(Settings.PhotosAndVideos.PhotoUrls.Last(), 600, 400);
        }
    }
}
