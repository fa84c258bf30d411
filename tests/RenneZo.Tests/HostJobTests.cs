/*
 * Runs three end-to-end jobs through the shared app fixture, each of which waits on something the
 * host supplies: a storage permission grant, pictures in a gallery folder, and taps on a data
 * grid's column header. The constructor calls Steps.Begin and Dispose calls Steps.End around every
 * test. Dispose also clears the gallery folder. Each test seeds data through the app's services or
 * the fixture's Put, switches users with Steps.Reset followed by a sign-up or log-in, then pushes
 * a page and acts on views found in it.
 */
using System;
using System.IO;
using System.Linq;
using Android.OS;
using RenneZo.Mobile;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;
using Button = Xamarin.Forms.Button;
using AndroidPlatform = Xamarin.Forms.Platform.Android.Platform;

namespace RenneZo.Tests
{
    // Jobs that wait on the host's own answers: a permission request, a gallery pick, a grid's header.
    [Collection("App")]
    public class HostJobTests : IDisposable
    {
        /// <summary>
        /// The fixture shared by the "App" collection; its Put seeds the photos record the e-flyer
        /// test picks from.
        /// </summary>
        private readonly AppFixture app;

        public HostJobTests(AppFixture app)
        {
            this.app = app;
            Steps.Begin();
        }

        public void Dispose()
        {
            // The e-flyer test points the device's gallery at a temp folder, so it is cleared here
            // before the next test in the collection runs.
            AndroidDevice.GalleryFolder = null;
            Steps.End();
        }

        // D07, D08: the first Print of a seller's invoice asks for storage; once allowed, the invoice's image is saved.
        [Fact]
        public void TheFirstPrintOfAnInvoiceAsksForStorageThenSavesItsImage()
        {
            // The request, listing and property ids are passed both to the invoice and to
            // QuotesPage, so that page lists this invoice.
            string listingId = Guid.NewGuid().ToString(), propertyId = Guid.NewGuid().ToString(), request = Guid.NewGuid().ToString();
            var vendor = AppFixture.SignUp(Steps.Email("vendor"), "VENDOR");
            AppFixture.Run(DependencyService.Get<IVendorInvoiceService>().CreateVendorInvoice(new VendorInvoiceRequest { VendorId = vendor, ListingId = listingId, PropertyId = propertyId, HomeServiceId = request, ServiceTitle = "Roofing", TotalAmount = 250, SubmittedDate = DateTime.UtcNow }));
            // The invoice is created under the vendor's sign-up, and the page below is opened as
            // the seller who signs up next.
            Steps.Reset();
            AppFixture.SignUp(Steps.Email("seller"));
            // With no permissions granted, this Print is the first to ask. The final assertion
            // then shows the request added WriteExternalStorage.
            AndroidDevice.Permissions.Clear();
            Steps.Push(new QuotesPage(LocalizationResources.invoices, request, listingId, propertyId));
            Steps.TapRow(Steps.Wait(() => Steps.Vm<QuotesViewModel>().InvoicesData.FirstOrDefault()));
            Steps.Top<SellerInvoicePage>();
            Steps.Alerts();
            // Print is the button with the pay-invoice id whose text is the print label.
            Steps.Click(Steps.Find<Button>(AppFixture.CurrentPage, b => b.AutomationId == "btnPayInvoice" && b.Text == LocalizationResources.print));
            Steps.Wait(() => Steps.Alerts().Contains(LocalizationResources.imageSaved) ? "saved" : null);
            Assert.Contains(Android.Manifest.Permission.WriteExternalStorage, AndroidDevice.Permissions);
        }

        // J42: "Choose from gallery" on a new e-flyer's main photo makes the picked picture the flyer's main image; a picked third small photo is kept in its slot.
        [Fact]
        public void ANewEFlyerGetsThePickedPictureAsMainImage()
        {
            // The gallery folder must be set before the pick, because the pick reads pictures from
            // it.
            AndroidDevice.GalleryFolder = Directory.CreateTempSubdirectory().FullName;
            var picture = Path.Combine(AndroidDevice.GalleryFolder, "front.jpg");
            File.WriteAllBytes(picture, new byte[] { 1 });
            var seller = Steps.SellerWithHome(Steps.Email("seller"), out var propertyId);
            Steps.Run(Steps.Start().HomeOwnerCommand);
            var page = Steps.Push(new EFlyerPage(null, ParentTab.PreListing));
            var flyer = (EFlyerViewModel)page.BindingContext;
            Steps.Tap(page.FindByName<StackLayout>("mainimageView"));
            Steps.Do(() => AndroidPlatform.PressDialogButton(LocalizationResources.choosefromGallery));
            // The main image is expected to be the picked file's path itself.
            Steps.Wait(() => flyer.MainImage == picture ? "shown" : null);
            // The third small photo, from the device's gallery and then from the app's own, goes into its place in the flyer's photo list.
            var third = Steps.Find<View>(page, v => v.ClassId == "SubImage3");
            Steps.Tap(third);
            Steps.Do(() => AndroidPlatform.PressDialogButton(LocalizationResources.choosefromGallery));
            // Index 2 is the third slot of the zero-based list, matching SubImage3.
            Assert.Equal(picture, Steps.Wait(() => flyer.SubImage3 == picture ? flyer.SubImageList[2] : null));
            // Gives the seller's property under the current listing id one photo URL, so the app's
            // own gallery has a single item to choose.
            app.Put("photosVideos", $"{{\"OwnerId\":\"{seller}\",\"PropertyId\":\"{propertyId}\",\"ListingId\":\"{Configuration.ListingId}\",\"PhotoUrls\":[\"https://photos.example/porch.jpg\"]}}");
            Steps.Tap(third);
            Steps.Do(() => AndroidPlatform.PressDialogButton(LocalizationResources.meltavanGallery));
            // ClassId "0" marks the gallery's first, and only, photo.
            Steps.Tap(Steps.Find<Grid>(Steps.Top<MeltavanGalleryPage>(), g => g.ClassId == "0"));
            Steps.Run(Steps.Vm<MeltavanGalleryViewModel>().DoneCommand);
            // The app gallery's URL replaces the device pick in both the property and the list
            // slot.
            Assert.Equal(("https://photos.example/porch.jpg", "https://photos.example/porch.jpg"), (flyer.SubImage3, flyer.SubImageList[2]));
        }

        // J40: a tap on the agent's offers' price header sorts the offers by price, a second tap reverses them.
        [Fact]
        public void APriceHeaderTapSortsTheAgentsOffersAndASecondReverses()
        {
            var agentEmail = Steps.Email("agent");
            var agentId = Steps.SignUp(agentEmail, "AGENT");
            Steps.Reset();
            var buyerId = Steps.SignUp(Steps.Email("buyer"), "BUYER");
            // The prices are saved out of order, so an unsorted grid cannot pass the first
            // assertion.
            foreach (var price in new[] { 530000, 412000, 618000 })
            {
                Assert.NotNull(AppFixture.Run(DependencyService.Get<IOffersService>().SaveOffer(new OfferDetailsRequest
                {
                    PropertyId = Guid.NewGuid().ToString(), ListingId = Guid.NewGuid().ToString(), BuyerId = buyerId, SellerAgentId = agentId, OfferBy = "BUYER",
                    OfferType = "OriginalOffer", OfferCategory = "Offer", OfferPrice = price, OfferDateTime = DateTime.UtcNow, BuyerName = "Bea"
                })));
            }
            Steps.Reset();
            Steps.LogIn(agentEmail);
            Steps.Role(Roles.AGENT);
            var page = Steps.Push(new AgentOfferPage());
            var grid = Steps.Find<SfDataGrid>(page);
            // Rows are read only after all three offers are listed.
            Steps.Wait(() => Steps.Vm<AgentOfferViewModel>().AgentOfferDataList.Count == 3 ? "listed" : null);
            // Skip(1) passes over the header child. GetDigits keeps only the digits of each shown
            // price, so it can be compared to "412000".
            string[] Prices() => ((StackLayout)grid.Content).Children.Skip(1).Select(r => Utility.GetDigits(((OfferDetailsModel)r.BindingContext).PurchasePrice)).ToArray();
            // The tap goes to the button's parent, the header cell, which holds the sort gesture.
            void TapHeader() => Steps.Tap((View)Steps.Find<Button>(grid, b => b.ClassId == "PurchasePrice").Parent);
            TapHeader();
            Assert.Equal(new[] { "412000", "530000", "618000" }, Prices());
            TapHeader();
            Assert.Equal(new[] { "618000", "530000", "412000" }, Prices());
        }
    }
}
