/*
 * Drives the video and category pages. The constructor fills CategoryData from a source chosen by
 * the PageTemplate. Industry trend entries raise TestimonialItemClick, and informational videos,
 * filtered by the configured app roles, raise VideoItemClick. Any other template gets a fixed list
 * of localized role categories with no click command. Three commands handle navigation: the
 * dashboard resets the app to the pre-registration page, register pushes the login page, and join
 * now stores the role activity in Settings and moves to the page for the selected role.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using RenneZo.Models;
using Xamarin.Forms;
using static RenneZo.Mobile.AppResources.LocalizationResources;

namespace RenneZo.Mobile
{
    /// <summary>
    /// VideoPage ViewModel - General
    /// </summary>
    public class VideoPageViewModel : BaseViewModel
    {
        #region PageTemplates

        #region CategoryModel Variable

        /// <summary>
        /// This is a public field, so assigning it raises no change notice. ListItemSize reads its
        /// first entry.
        /// </summary>
        public ObservableCollection<CategoryModel> CategoryData;

        /// <summary>
        /// Raised with the industry trend item behind a tapped category.
        /// </summary>
        public event Action<ItemDetails> TestimonialItemClick;
        /// <summary>
        /// Raised with the video item behind a tapped category, after its URLs were rewritten by
        /// Utility.CdnUrl.
        /// </summary>
        public event Action<VideoDetail> VideoItemClick;

        private string _pageTitle;
        private string _videoUrl, _videoImage, _description, _subTitle;
        private string _registerUser;
        private string joinNow;
        private bool _isVisible;
        public bool _isVideoData;
        /// <summary>
        /// Created once in the constructor. The private setters keep them fixed for the life of the
        /// view model.
        /// </summary>
        public ICommand DashboardCommand { get; private set; }
        public ICommand JoinNowCommand { get; private set; }
        public ICommand RegisterUserCommand { get; private set; }
        #endregion CategoryModel Variable

        private PageTemplate _template;

        /// <summary>
        /// The commands are created before the switch, so they exist for every template.
        /// canShowCategories only sets IsVisible.
        /// </summary>
        public VideoPageViewModel(PageTemplate template, bool canShowCategories)
        {
            _template = template;
            IsVisible = canShowCategories;

            DashboardCommand = new Command(DashboardIconTap);
            RegisterUserCommand = new Command(TapOnRegisterBtn);
            JoinNowCommand = new Command(TapOnJoinBtn);

            switch (_template)
            {
                case PageTemplate.IndustryTrends:
                    CategoryData = new ObservableCollection<CategoryModel>();
                    // A C# foreach variable is fresh on each pass, so each lambda captures its own
                    // item and each command raises the event with the item it was built from.
                    foreach (var item in StaticData.IndustryTrend.IndustryTrendList)
                    {
                        CategoryData.Add(new CategoryModel
                        {
                            ButtonTitle = item.Title,
                            Title = item.Title,
                            SubTitle = item.SubTitle,
                            Description = item.Description,
                            VideoUrl = item.VideoUrl,
                            VideoImage = item.VideoImage,
                            ItemClickCommand = new Command(obj =>
                            {
                                TestimonialItemClick?.Invoke(item);
                            })
                        });
                    }
                    break;

                case PageTemplate.Video:
                    CategoryData = new ObservableCollection<CategoryModel>();
                    foreach (var item in StaticData.InformationalVideos.VideoDetail)
                    {
                        // AppRole is split on commas without trimming or lowercasing, while the
                        // item's role is lowercased. So with "buyer,seller", a role printing as
                        // "Seller" becomes "seller" and matches. With "buyer, seller", the split
                        // yields " seller", which does not match.
                        string[] roles = Configuration.AppRole.Split(',');
                        // Items whose role text is empty are skipped, as are items whose role is
                        // not configured.
                        if (!string.IsNullOrEmpty(item.RoleType.ToString()))
                        {
                            if (roles.Contains(item.RoleType.ToString().ToLower()))
                            {
                                // The CDN URLs are written back onto the item itself, so
                                // VideoItemClick handlers receive the converted values too.
                                item.VideoUrl = Utility.CdnUrl(item.VideoUrl);
                                item.VideoImage = Utility.CdnUrl(item.VideoImage);
                                CategoryData.Add(new CategoryModel
                                {
                                    ButtonImage = !string.IsNullOrEmpty(item.Icon) ? item.Icon : "ic_rennezo.png",
                                    ButtonTitle = item.Title,
                                    Title = item.Title,
                                    SubTitle = item.Caption,
                                    Description = item.Description,
                                    VideoUrl = item.VideoUrl,
                                    VideoImage = item.VideoImage,
                                    ItemClickCommand = new Command(obj =>
                                    {
                                        VideoItemClick?.Invoke(item);
                                    })
                                });
                            }
                        }

                    }

                    // IsVideoData ends up true only when no video passed the role filter, so it
                    // marks the empty case.
                    if (CategoryData.Count > 0)
                    {
                        IsVideoData = false;
                    }
                    else
                    {
                        IsVideoData = true;
                    }
                    break;
                default:
                    // Every template other than IndustryTrends and Video gets these six fixed
                    // entries. They share the same detail text and overview video and have no
                    // ItemClickCommand.
                    CategoryData = new ObservableCollection<CategoryModel>
                    {
                        new CategoryModel
                        {
                            ButtonImage = "ic_agent.png", ButtonTitle = agent,Title=agent,SubTitle=agentDescription,
                            Description=categoryDetail,VideoUrl= appoveriewVideoUrl,VideoImage = appoveriewVideoImage
                        },
                        new CategoryModel
                        {
                            ButtonImage = "ic_buyer.png", ButtonTitle = buyer,Title=buyer,SubTitle=buyerDescription,
                            Description=categoryDetail,VideoUrl= appoveriewVideoUrl,VideoImage = appoveriewVideoImage
                        },
                        new CategoryModel
                        {
                            ButtonImage = "ic_neighbor.png", ButtonTitle = neighbor,Title=neighbor,SubTitle=neighborDescription,
                            Description=categoryDetail,VideoUrl= appoveriewVideoUrl,VideoImage = appoveriewVideoImage
                        },
                        new CategoryModel
                        {
                            ButtonImage = "ic_seller.png", ButtonTitle = seller,Title=seller,SubTitle=sellerDescription,
                            Description=categoryDetail,VideoUrl= appoveriewVideoUrl,VideoImage = appoveriewVideoImage
                        },
                        new CategoryModel
                        {
                            ButtonImage = "ic_vendor.png", ButtonTitle = vendor,Title=vendor,SubTitle=vendorDescription,
                            Description=categoryDetail,VideoUrl= appoveriewVideoUrl,VideoImage = appoveriewVideoImage
                        },
                        new CategoryModel
                        {
                            ButtonImage = "ic_buyer.png", ButtonTitle = buyer,Title=buyer,SubTitle=buyerDescription,
                            Description=categoryDetail,VideoUrl= appoveriewVideoUrl,VideoImage = appoveriewVideoImage
                        }
                    };
                    break;
            }
        }

        #endregion PageTemplates

        #region Properties

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        /// <summary>
        /// These setters raise a change notice on every set, without checking whether the value
        /// changed.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public string SubTitle
        {
            get { return _subTitle; }
            set
            {
                _subTitle = value;
                OnPropertyChanged("SubTitle");
            }
        }

        public string VideoUrl
        {
            get { return _videoUrl; }
            set
            {
                _videoUrl = value;
                OnPropertyChanged("VideoUrl");
            }
        }

        public string VideoImage
        {
            get { return _videoImage; }
            set
            {
                _videoImage = value;
                OnPropertyChanged("VideoImage");
            }
        }

        public double ListItemSize
        {
            get
            {
                // Tablets, or a missing or empty list, get 200. Otherwise the size is the first
                // category's ButtonSize plus 30, so a button of 80 gives 110.
                return Device.Idiom == TargetIdiom.Tablet || CategoryData == null || CategoryData.Count == 0 ? 200 : CategoryData[0].ButtonSize + 30;
            }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public bool IsVideoData
        {
            get { return _isVideoData; }
            set
            {
                _isVideoData = value;
                OnPropertyChanged("IsVideoData");
            }
        }


        public double ListItemHeight
        {
            get
            {
                // Adds 40 to ListItemSize: 110 becomes 150, and 200 becomes 240.
                return ListItemSize + 40;
            }
        }

        public string JoinNowText
        {
            get
            {
                return joinNow;
            }
            set
            {
                joinNow = value;
                OnPropertyChanged("JoinNowText");
            }
        }

        public string RegisterUserText
        {
            get
            {
                return _registerUser;
            }
            set
            {
                _registerUser = value;
                OnPropertyChanged("RegisterUserText");
            }
        }
        #endregion Properties

        private void DashboardIconTap()
        {
            // Replaces the main page with a new NavigationPage rooted at PreRegistrationPage, so
            // the previous navigation stack is dropped rather than popped.
            Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
        }
        

        private void TapOnRegisterBtn()
        {
            // The push is not awaited, so the command returns before the login page is shown.
            Application.Current.MainPage.Navigation.PushAsync(new LoginPage(false));
        }

        /// <summary>
        /// Takes one of three paths by Settings.SelectedRole. Buyers go to ForSaleMapPage. No role
        /// is turned into seller and goes to MyPropertyPage. Any other role is handed to
        /// Utility.OpenJoinNowpage. The method is async void because Command takes a plain action,
        /// so the command does not wait for the navigation.
        /// </summary>
        async private void TapOnJoinBtn()
        {
            if (Settings.SelectedRole == Roles.BUYER)
            {
               
                // The logged-in user is stored as both owner and actor, and the property and
                // listing ids come from Configuration.
                Settings.ActivityByRoleModel = new ActivityByRoleModel()
                {
                    OwnerId = Settings.LoggedInUserId,
                    ActivityById = Settings.LoggedInUserId,
                    PropertyId = Configuration.PropertyId,
                    ListingId = Configuration.ListingId,
                    ActivityByRole = Roles.BUYER
                };
                // These Settings are written before any navigation, so whatever the next page
                // reads from Settings already holds the new activity model and a null filter.
                Settings.SeletedPropertyFilter = null;
                App.SetAppThemeResourse();                
                var _navigation = Application.Current.MainPage.Navigation;
                // If PreRegistrationPage is on top, the map page is pushed over it. If no
                // ForSaleMapPage is anywhere in the stack, Utility.InsertPageBefore adds one.
                // Otherwise Utility.GoToPage goes to the existing page.
                if (_navigation.NavigationStack.AsEnumerable().LastOrDefault() is PreRegistrationPage)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new ForSaleMapPage(null, "", ParentTab.None));
                }
                else if (_navigation.NavigationStack.AsEnumerable().ToList().FirstOrDefault(x => x.GetType() == typeof(ForSaleMapPage)) == null)
                {
                    await Utility.InsertPageBefore(new ForSaleMapPage(null, "", ParentTab.None), true);
                }
                else
                {
                    await Utility.GoToPage(typeof(ForSaleMapPage));
                }
            }
            else if(Settings.SelectedRole == Roles.None)
            {
                // With no role chosen, seller becomes the role: Settings.SelectedRole and the
                // activity model both get SELLER before the model is stored.
                ActivityByRoleModel activityByRoleModel = new ActivityByRoleModel()
                {
                    OwnerId = Settings.LoggedInUserId,
                    ActivityById = Settings.LoggedInUserId,
                    PropertyId = Configuration.PropertyId,
                    ListingId = Configuration.ListingId
                };
                App.SetAppThemeResourse();
                Settings.SelectedRole = Roles.SELLER;
                activityByRoleModel.ActivityByRole = Roles.SELLER;
                Settings.ActivityByRoleModel = activityByRoleModel;
                Settings.SeletedPropertyFilter = null;
                var _navigation = Application.Current.MainPage.Navigation;
                // The same three-way navigation as the buyer path, here targeting MyPropertyPage
                // with ParentTab.HomeOwner.
                if (_navigation.NavigationStack.AsEnumerable().LastOrDefault() is PreRegistrationPage)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new MyPropertyPage(false, ParentTab.HomeOwner), true);
                }
                else if (_navigation.NavigationStack.AsEnumerable().ToList().FirstOrDefault(x => x.GetType() == typeof(MyPropertyPage)) == null)
                {
                    await Utility.InsertPageBefore(new MyPropertyPage(false, ParentTab.HomeOwner), true);
                }
                else
                {
                    await Utility.GoToPage(typeof(MyPropertyPage));
                }
            }
            else
            {
                // Any other role goes to Utility.OpenJoinNowpage with an empty second argument,
                // and no Settings are changed on this path.
                Utility.OpenJoinNowpage(Settings.SelectedRole, string.Empty);
            }
        }
    }
}
