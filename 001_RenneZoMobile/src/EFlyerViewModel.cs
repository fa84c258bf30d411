/*
 * The constructor sets the titles and bottom tabs and creates three empty sub-image slots, and the
 * page then fills the bound properties. SaveCommand runs TapOnSaveBtn, which checks connectivity,
 * sign-in, the headline, the main image and any phone numbers, in that order, and stops at the
 * first failure. It then builds an EFlyerRequest, sends it through the pre-listing service and
 * sets Settings.IsEflyerPreview. Finally it returns to the cart page below or pushes a new one.
 * The cart receives this same instance, so the edited values and the image-loaded flags are shared
 * between the two pages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The e-flyer editor: headline, description, contacts, a main image and sub-images, plus
    /// the property facts shown on the preview. Save stores the details and opens the preview
    /// cart, which renders and saves the flyer.
    /// </summary>
    public class EFlyerViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the bound properties; SetProperty raises the change notification for
        /// each.
        /// </summary>
        private string _headline, _note, _contactName, _contactNumber, _agentName, _agentNumber;
        private string _mainImage, _subImage1, _subImage2, _subImage3;
        private string _imageSelectedCount, _subImageSelectedCount;
        private ObservableCollection<BottomTabModel> _tabData;
        /// <summary>
        /// The tab the editor was opened from; it selects the bottom tabs and is passed on to the
        /// cart.
        /// </summary>
        private readonly ParentTab _parentTab;

        public ICommand SaveCommand { private set; get; }

        /// <summary>
        /// Resolved through DependencyService on each access.
        /// </summary>
        IPreListingServices PreListingServices => DependencyService.Get<IPreListingServices>();

        public EFlyerViewModel(ParentTab parentTab = ParentTab.None)
        {
            _parentTab = parentTab;
            PageTitle = string.Format(LocalizationResources.eFlyerPageTitle, LocalizationResources.edit);
            PageSubTitle = LocalizationResources.eflyerDescription;
            // The bottom-tab set depends on the parent tab.
            TabData = BottomTabNavigation.GetSubTabData(parentTab);
            // One slot per sub-image; the page writes the picked images into the slots.
            SubImageList = new List<string> { string.Empty, string.Empty, string.Empty };
            // Empty until stored images are read in.
            ServerImageList = new List<string>();
            // No can-execute check is given, so the command is always enabled, and each tap runs
            // the full validation again.
            SaveCommand = new Command(TapOnSaveBtn);
        }

        /// <summary>
        /// Each check that fails shows one alert, or none for the connectivity check, and returns
        /// without saving.
        /// </summary>
        private async void TapOnSaveBtn(object obj)
        {
            // When the device is offline, this method returns with no alert of its own.
            if (!Utility.IsInternetAvailable())
                return;
            // A user who is not signed in gets the non-member message instead of a save.
            if (!Settings.IsLoggedIn)
            {
                await Utility.NonRenneZoUserMsg();
                return;
            }
            // IsNullOrEmpty lets a headline of spaces pass.
            if (string.IsNullOrEmpty(Headline))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.eflyerHeadline.ToLower()));
                return;
            }
            // The main image is required, while the sub-images are optional.
            if (string.IsNullOrEmpty(MainImage))
            {
                DisplayAlert(LocalizationResources.selectPhoto);
                return;
            }
            // The contact number is optional, but if one is given, Utility.GetDigits of it must
            // have at least 10 characters.
            if (!string.IsNullOrEmpty(ContactNumber) && Utility.GetDigits(ContactNumber).Length < 10)
            {
                DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.contactNumber.ToLower()));
                return;
            }
            // The agent number follows the same rule as the contact number.
            if (!string.IsNullOrEmpty(AgentNumber) && Utility.GetDigits(AgentNumber).Length < 10)
            {
                DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.agentNumber.ToLower()));
                return;
            }
            try
            {
                // The first save of a new flyer creates a GUID, and later saves from this instance
                // send the same id.
                if (string.IsNullOrEmpty(EFlyerId))
                {
                    EFlyerId = Guid.NewGuid().ToString();
                }
                // Stored under the listing it is read back for (an agent's client's listing, as in BottomTabNavigation).
                var agent = Settings.ActivityByRoleModel?.ActivityByRole == Models.Roles.AGENT ? Settings.ActivityByRoleModel : null;
                // For the AGENT role, the ids come from Settings.ActivityByRoleModel; otherwise,
                // or when those ids are null, they come from Configuration. Empty sub-image slots
                // are dropped, so ["a", "", "c"] becomes ["a", "c"].
                var request = new EFlyerRequest
                {
                    ListingId = agent?.ListingId ?? Configuration.ListingId,
                    PropertyId = agent?.PropertyId ?? Configuration.PropertyId,
                    EFlyerId = EFlyerId,
                    Headline = Headline,
                    Description = Note,
                    MainImageUrl = MainImage,
                    SubImagesList = SubImageList.Where(x => !string.IsNullOrEmpty(x)).ToList(),
                    ContactName = ContactName,
                    ContactNumber = Utility.GetDigits(ContactNumber),
                    AgentName = AgentName,
                    AgentNumber = Utility.GetDigits(AgentNumber),
                    Address = Address,
                    Apt = Apt,
                    City = City,
                    State = SelectedState,
                    Zip = ZipCode,
                    eFlyerUrl = EFlyerUrl,
                    eFlyerPdfUrl = EFlyerPdfUrl
                };
                // A null or empty response counts as a failure, and the editor stays open with its
                // values and EFlyerId kept.
                string response = await PreListingServices.SaveEFlyerDetails(request);
                if (string.IsNullOrEmpty(response))
                {
                    DisplayAlertWithoutTitle(LocalizationResources.FailureMessageDesc);
                    return;
                }
                // The cart renders the saved flyer and stores the preview.
                Settings.IsEflyerPreview = true;
                // The navigation stack is taken from the app's current MainPage.
                var navigation = Application.Current.MainPage.Navigation;
                var stack = navigation.NavigationStack.ToList();
                // If the editor was opened from the cart, as in a stack of [..., Cart, Editor], it
                // pops back instead of stacking a second cart.
                if (stack.Count > 1 && stack[stack.Count - 2] is EFlyerCartPage)
                {
                    await navigation.PopAsync();
                }
                else
                {
                    // A parent tab of None is passed to the cart as PreListing.
                    await navigation.PushAsync(new EFlyerCartPage(this, _parentTab == ParentTab.None ? ParentTab.PreListing : _parentTab));
                }
            }
            catch (Exception ex)
            {
                // Failures in the service call or in navigation are logged only, and the user sees
                // no alert.
                ex.LogException();
            }
        }

        /// <summary>
        /// Both titles are set once in the constructor and raise no change notification.
        /// </summary>
        public string PageTitle { get; private set; }
        public string PageSubTitle { get; private set; }

        /// <summary>
        /// The address line of the property.
        /// </summary>
        public string PropertyDec => string.Format("{0} {1} {2} {3}", Address, City, SelectedState, ZipCode).Trim();

        /// <summary>
        /// The bottom tabs shown under the editor.
        /// </summary>
        public ObservableCollection<BottomTabModel> TabData
        {
            get { return _tabData; }
            set { SetProperty(ref _tabData, value); }
        }

        public string Headline
        {
            get { return _headline; }
            set { SetProperty(ref _headline, value); }
        }

        /// <summary>
        /// Sent as the flyer's Description.
        /// </summary>
        public string Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public string ContactName
        {
            get { return _contactName; }
            set { SetProperty(ref _contactName, value); }
        }

        /// <summary>
        /// Kept as typed; only the digits extracted at save time are sent.
        /// </summary>
        public string ContactNumber
        {
            get { return _contactNumber; }
            set { SetProperty(ref _contactNumber, value); }
        }

        public string AgentName
        {
            get { return _agentName; }
            set { SetProperty(ref _agentName, value); }
        }

        public string AgentNumber
        {
            get { return _agentNumber; }
            set { SetProperty(ref _agentNumber, value); }
        }

        /// <summary>
        /// Sent as MainImageUrl and required by save.
        /// </summary>
        public string MainImage
        {
            get { return _mainImage; }
            set { SetProperty(ref _mainImage, value); }
        }

        /// <summary>
        /// The save reads SubImageList, not SubImage1 to SubImage3.
        /// </summary>
        public string SubImage1
        {
            get { return _subImage1; }
            set { SetProperty(ref _subImage1, value); }
        }

        public string SubImage2
        {
            get { return _subImage2; }
            set { SetProperty(ref _subImage2, value); }
        }

        public string SubImage3
        {
            get { return _subImage3; }
            set { SetProperty(ref _subImage3, value); }
        }

        /// <summary>
        /// Set by the page for display; nothing in this class reads them.
        /// </summary>
        public string ImageSelectedCount
        {
            get { return _imageSelectedCount; }
            set { SetProperty(ref _imageSelectedCount, value); }
        }

        public string SubImageSelectedCount
        {
            get { return _subImageSelectedCount; }
            set { SetProperty(ref _subImageSelectedCount, value); }
        }

        /// <summary>
        /// The sub-images in slot order; empty entries are free slots.
        /// </summary>
        public List<string> SubImageList { get; set; }

        /// <summary>
        /// The stored sub-images and main image, as last read from the server.
        /// </summary>
        public List<string> ServerImageList { get; set; }
        public string ServerMainImage { get; set; }

        /// <summary>
        /// Stays null until it is loaded or set by the first save.
        /// </summary>
        public string EFlyerId { get; set; }
        /// <summary>
        /// Both URLs are sent back unchanged on each save.
        /// </summary>
        public string EFlyerUrl { get; set; }
        public string EFlyerPdfUrl { get; set; }
        public string Address { get; set; }
        public string Apt { get; set; }
        public string City { get; set; }
        /// <summary>
        /// Sent as State; the address fields also build PropertyDec.
        /// </summary>
        public string SelectedState { get; set; }
        public string ZipCode { get; set; }
        /// <summary>
        /// Price, Bath, Bedroom and SquareFeet are preview facts only and are not put into the
        /// request.
        /// </summary>
        public string Price { get; set; }
        public string Bath { get; set; }
        public string Bedroom { get; set; }
        public string SquareFeet { get; set; }

        /// <summary>
        /// Set by the preview cart as each image finishes loading.
        /// </summary>
        public bool IsLoadedMainImage { get; set; }
        /// <summary>
        /// There are flags for the main image and two sub-images only.
        /// </summary>
        public bool IsLoadedSubImage1 { get; set; }
        public bool IsLoadedSubImage2 { get; set; }

        /// <summary>
        /// Tablets use a fixed 160; phones use a third of the screen width minus 45, so a width of
        /// 360 gives 75.
        /// </summary>
        public double ButtonSize => Device.Idiom == TargetIdiom.Tablet ? 160 : ScreenSize.ScreenWidth / 3 - 45;

        /// <summary>
        /// Half the size, which rounds the buttons into circles; a size of 75 gives 37.5.
        /// </summary>
        public double ButtonCornerRadius => ButtonSize / 2;
    }
}
