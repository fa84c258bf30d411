/*
 * Shows a cart preview of an e-flyer built from a passed-in EFlyerViewModel and offers print,
 * download and email actions. The constructor sets fixed localized labels and the bottom tab data
 * for the given parent tab. DataBind then copies and formats the source fields into bindable
 * properties. Print first asks for write-external-storage permission. On Android, when that
 * permission is denied, it waits for a "WriteExternalStoragePermission" message and prints once
 * the message carries "1". Print and email both need the flyer's PDF URL. Email passes the flyer
 * id to the additional-recipient page, whose view model sends the request.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using CarouselView.FormsPlugin.Abstractions;
using Plugin.Messaging;
using Acr.UserDialogs;

namespace RenneZo.Mobile
{
    public class EFlyerCartViewModel : BaseViewModel
    {
        #region Variable
        private ObservableCollection<BottomTabModel> _tabData;
        private string _pageTitle;
        private string _heading;
        private string _description;
        private string _address;
        private string _mainImage;
        private string _subImage1;
        private string _subImage2;
        private string _subImage3;
        private string _imageTitle1;
        private string _imageTitle2;
        private string _imageTitle3;
        private string _email;
        private string _price;
        private string _contacNumber;
        private string _agentName;
        private string _agentNumber;
        private string _cartTitle;
        private string _cardDescription;
        #endregion

        /// <summary>
        /// Source of every displayed field, plus the PDF URL and flyer id used by the print and
        /// email actions.
        /// </summary>
        private EFlyerViewModel _eFlyerViewModel;

        #region property
        public EFlyerViewModel eFlyerViewModel
        {
            get { return _eFlyerViewModel; }
            set { _eFlyerViewModel = value; }
        }
        #endregion

        /// <summary>
        /// parentTab defaults to None and only selects which sub-tab set BottomTabNavigation
        /// returns.
        /// </summary>
        public EFlyerCartViewModel(EFlyerViewModel eFlyerViewModel, ParentTab parentTab = ParentTab.None)
        {
            _eFlyerViewModel = eFlyerViewModel;
            // eFlyerPageTitle is a format string with the localized "your cart" text placed into
            // it.
            PageTitle = string.Format(LocalizationResources.eFlyerPageTitle, LocalizationResources.yourcart);
            ImageTitle1 = LocalizationResources.openFloorPlan;
            ImageTitle2 = LocalizationResources.modernLayout;
            ImageTitle3 = LocalizationResources.recentlyRemodeled;
            // Filled from a localized resource, not from the flyer data.
            Email = LocalizationResources.userEmail;
            CartTitle = LocalizationResources.eflyerCartTitle;
            CartDescription = LocalizationResources.eflyerCartDescription;
            TabData = BottomTabNavigation.GetSubTabData(parentTab);
            DataBind();
        }

        #region Methods

        /// <summary>
        /// Does nothing when no source view model was given. Any exception is logged and swallowed,
        /// so properties set before the failure keep their new values.
        /// </summary>
        public void DataBind()
        {
            try
            {
                if (_eFlyerViewModel != null)
                {
                    //Building data
                    Address = string.Format("{0} {1} {2} {3}", _eFlyerViewModel.Address, _eFlyerViewModel.City, _eFlyerViewModel.SelectedState, _eFlyerViewModel.ZipCode);
                    // FormatPrice runs twice; a null or empty result falls back to "0".
                    Price = !string.IsNullOrEmpty(Utility.FormatPrice(_eFlyerViewModel.Price)) ? Utility.FormatPrice(_eFlyerViewModel.Price) : "0";                   
                    Heading = _eFlyerViewModel.Headline;
                    Description = _eFlyerViewModel.Note;
                    // Phone numbers go through the ###-###-#### pattern.
                    ContactNumber = Utility.FormatPhoneNumber(_eFlyerViewModel.ContactNumber, "###-###-####");
                    MainImage = Utility.ValidateURL(_eFlyerViewModel.MainImage);
                    AgentName = _eFlyerViewModel.AgentName;
                    AgentNumber = Utility.FormatPhoneNumber(_eFlyerViewModel.AgentNumber, "###-###-####");

                    // SubImage1 is set whenever the list exists, even if it is empty. SubImage2
                    // needs at least 2 entries and SubImage3 at least 3. A property that is
                    // skipped keeps its earlier value. For example, a 2-entry list sets SubImage1
                    // and SubImage2 and leaves SubImage3 null on the first bind.
                    if (_eFlyerViewModel.SubImageList != null)
                    {
                        SubImage1 = Utility.ValidateURL(_eFlyerViewModel.SubImage1);

                        if (_eFlyerViewModel.SubImageList.Count > 1)
                        {
                            SubImage2 = Utility.ValidateURL(_eFlyerViewModel.SubImage2);
                        }
                        if (_eFlyerViewModel.SubImageList.Count > 2)
                        {
                            SubImage3 = Utility.ValidateURL(_eFlyerViewModel.SubImage3);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// isDownload is passed straight to OpenPrint, where the platform code decides between
        /// printing and downloading.
        /// </summary>
        public async void TapOnPrintBtn(bool isDownload=false)
        {
            if (! await DependencyService.Get<ICommonUtils>().GetWriteExternalStoragePermissionAsync())
            {
                if (Device.RuntimePlatform == "Android")
                {
                    // Unsubscribing before subscribing keeps one handler per view model, so
                    // repeated taps do not each trigger a print when the message arrives.
                    MessagingCenter.Unsubscribe<string>(this, "WriteExternalStoragePermission");
                    MessagingCenter.Subscribe<string>(this, "WriteExternalStoragePermission", async (data) =>
                    {
                        // Only the payload "1" starts printing; any other value is ignored.
                        if (!string.IsNullOrEmpty(data) && data.Equals("1"))
                        {
                            if (string.IsNullOrEmpty(_eFlyerViewModel.EFlyerPdfUrl))
                            {
                                Application.Current.MainPage.DisplayAlert(LocalizationResources.pdfUrlNotFound, "", LocalizationResources.ok);
                                return;
                            }
                            await DependencyService.Get<ICommonUtils>().OpenPrint(_eFlyerViewModel.EFlyerPdfUrl, _eFlyerViewModel.EFlyerId, isDownload);
                        }
                    }, null);
                }
                // After a denial the method always returns here. On non-Android platforms nothing
                // else happens, and on Android the message handler does the printing later.
                return;
            }
            // Reached only when permission is already granted.
            if (string.IsNullOrEmpty(_eFlyerViewModel.EFlyerPdfUrl))
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.pdfUrlNotFound, "", LocalizationResources.ok);
                return;
            }
            await DependencyService.Get<ICommonUtils>().OpenPrint(_eFlyerViewModel.EFlyerPdfUrl, _eFlyerViewModel.EFlyerId,isDownload);

        }

        /// <summary>
        /// The PDF URL is checked even though only the flyer id is passed on to the recipient page.
        /// </summary>
        public void TapOnEmailBtn()
        {
            if (string.IsNullOrEmpty(_eFlyerViewModel.EFlyerPdfUrl))
            {
                Application.Current.MainPage.DisplayAlert(LocalizationResources.pdfUrlNotFound, "", LocalizationResources.ok);
                return;
            }
                Application.Current.MainPage.Navigation.PushAsync(new EFlyerAdditionalRecipientPage(_eFlyerViewModel.EFlyerId));
        }
        #endregion

        #region Public Properties

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }

            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }

        /// <summary>
        /// Gets or sets the Cart title.
        /// </summary>
        /// <value>The Cart title.</value>
        public string CartTitle
        {
            get
            {
                return _cartTitle;
            }
            set
            {
                _cartTitle = value;
                OnPropertyChanged("CartTitle");
            }
        }

        /// <summary>
        /// Gets or sets the Cart description.
        /// </summary>
        /// <value>The Cart description.</value>
        public string CartDescription
        {
            get
            {
                // CartDescription is stored in _cardDescription.
                return _cardDescription;
            }
            set
            {
                _cardDescription = value;
                OnPropertyChanged("CartDescription");
            }
        }

        public string ImageTitle1
        {
            get
            {
                return _imageTitle1;
            }

            set
            {
                _imageTitle1 = value;
                OnPropertyChanged("ImageTitle1");
            }
        }

        public string ImageTitle2
        {
            get
            {
                return _imageTitle2;
            }

            set
            {
                _imageTitle2 = value;
                OnPropertyChanged("ImageTitle2");
            }
        }

        public string ImageTitle3
        {
            get
            {
                return _imageTitle3;
            }

            set
            {
                _imageTitle3 = value;
                OnPropertyChanged("ImageTitle3");
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }

            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }     

        public string MainImage
        {
            get
            {
                return _mainImage;
            }

            set
            {
                _mainImage = value;
                OnPropertyChanged("MainImage");
            }
        }

        public string SubImage1
        {
            get
            {
                return _subImage1;
            }

            set
            {
                _subImage1 = value;
                OnPropertyChanged("SubImage1");
            }
        }

        public string SubImage2
        {
            get
            {
                return _subImage2;
            }

            set
            {
                _subImage2 = value;
                OnPropertyChanged("SubImage2");
            }
        }

        public string SubImage3
        {
            get
            {
                return _subImage3;
            }

            set
            {
                _subImage3 = value;
                OnPropertyChanged("SubImage3");
            }
        }

        public string Price
        {
            get
            {
                return _price;
            }

            set
            {
                _price = value;
                OnPropertyChanged("Price");
            }
        }

        public string Address
        {
            get
            {
                return _address;
            }

            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public string ContactNumber
        {
            get
            {
                return _contacNumber;
            }

            set
            {
                _contacNumber = value;
                OnPropertyChanged("ContactNumber");
            }
        }

        public string AgentNumber
        {
            get
            {
                return _agentNumber;
            }

            set
            {
                _agentNumber = value;
                OnPropertyChanged("AgentNumber");
            }
        }

        public string Heading
        {
            get
            {
                return _heading;
            }

            set
            {
                _heading = value;
                OnPropertyChanged("Heading");
            }
        }

        public string AgentName
        {
            get
            {
                return _agentName;
            }

            set
            {
                _agentName = value;
                OnPropertyChanged("AgentName");
            }
        }

        /// <summary>
        /// Tablets get a fixed 100; other devices get a third of the screen width minus 60, so a
        /// 360-wide screen gives 60.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 100;
                }
                return (ScreenSize.ScreenWidth / 3 - 60);

            }
        }
        /// <summary>
        /// Half of ButtonSize, so 30 for the 360-wide example.
        /// </summary>
        public double ButtonCornerRadius { get { return (ButtonSize / 2); } }

        /// <summary>
        /// Gets or sets the Tab Data bar menu.
        /// </summary>
        /// <value>The Tab data menu.</value>
        public ObservableCollection<BottomTabModel> TabData
        {
            // Filled once in the constructor from the parent tab choice.
            get
            {
                return _tabData;
            }
            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }
        }

        #endregion
    }
}
