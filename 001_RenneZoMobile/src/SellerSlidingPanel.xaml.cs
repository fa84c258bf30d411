/*
 * Builds and runs a sliding side menu. The constructor sizes the panel and binds a
 * SellerSlidingViewModel, and MainLayoutView turns that view model's ItemList into tappable rows
 * built in code. Tapping a top-level row does one of two things: for the role chooser and invite
 * entries it expands or collapses an inline sub-list; for any other entry it hands a title-only
 * SlideModel to ItemClick, which matches the title and pushes or reuses a page. Role choices go
 * through RoleItemClicked, which writes the chosen role and a fresh ActivityByRoleModel into
 * Settings before navigating, and the next expansion of the role list reads that state back. Rows
 * carry their identity in ClassId, which the row tap handlers read from the tapped StackLayout.
 */
using FFImageLoading.Forms;
using RenneZo.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SellerSlidingPanel : SlideOverKit.SlideMenuView
    {
        /// <summary>
        /// Created in the constructor and used as the BindingContext. MainLayoutView and ReloadMenu
        /// read its ItemList, so it must exist before either of them runs.
        /// </summary>
        private SellerSlidingViewModel slideViewModel;

        /// <summary>
        /// Resolved through DependencyService on every access, with a new mock used when no
        /// implementation is registered. UserService on the next line works the same way.
        /// </summary>
        private IDataService DataService => DependencyService.Get<IDataService>() ?? new MockDataService();
        private IUserService UserService => DependencyService.Get<IUserService>() ?? new MockUserService();
        /// <summary>
        /// Unlike the two services above, this one is resolved only once, in the constructor, and
        /// has no mock fallback. GetPropertyData is its only user in this class.
        /// </summary>
        private IPropertyService PropertyService;
        public SellerSlidingPanel()
        {
            // Any exception during setup is logged and swallowed. The panel then keeps only what
            // was built before the failure; for example, it shows no rows if creating the view
            // model throws.
            try
            {
                PropertyService = DependencyService.Get<IPropertyService>();
                // The named XAML elements used below (slideContainer, layout, lblVersion and
                // scrollView) are assigned by InitializeComponent, so every line that touches them
                // has to stay after this call.
                InitializeComponent();
                // Tablets get a fixed width of 150. Other devices get half the screen width plus
                // 60; for example, a screen width of 360 gives 360 / 2 + 60 = 240.
                WidthRequest = Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet ? 150d : ScreenSize.ScreenWidth / 2d + 60d;
                // The drag handle width follows whatever WidthRequest the XAML gives
                // slideContainer.
                this.DraggerButtonWidth = slideContainer.WidthRequest;
                // Must be created before MainLayoutView runs two lines later, because that method
                // indexes into ItemList.
                slideViewModel = new SellerSlidingViewModel();
                BindingContext = slideViewModel;
                // Only the top and bottom padding come from the ScreenSize values; the left and
                // right padding stay at zero.
                layout.Padding = new Thickness(0, ScreenSize.IPhoneXTop, 0, ScreenSize.IPhoneXBottom);
                lblVersion.Text = Configuration.AppVersion;
                MainLayoutView();
            }
            catch (Exception ex)
            {
                AppHelper.LogError("core", "getRegisteredUserResDto", ex);
            }
        }

        /// <summary>
        /// Rebuilds the whole menu from scratch. It makes one entry per ItemList item, in list
        /// order, and attaches the finished stack in one assignment. Each entry is an outer
        /// vertical StackLayout holding a 45-high horizontal row: an icon, a bold white title and,
        /// for the expandable entries only, a down arrow. A thin white separator follows each
        /// entry. Because every call rebuilds the rows, any expanded sub-list is gone after a call.
        /// </summary>
        public void MainLayoutView()
        {
            // Detaching the old content first discards the previous rows and their tap recognizers
            // before the new ones are made.
            scrollView.Content = null;
            var mainLayout = new StackLayout
            {
                Margin = new Thickness(0, 20, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical
            };
            // For three items the stack ends up with six children: entry, separator, entry,
            // separator, entry, separator. The separator also follows the last entry.
            for (int i = 0; i < slideViewModel.ItemList.Count; i++)
            {
                SlideModel mainSlide = slideViewModel.ItemList[i];
                // The outer row keeps the title in ClassId. It is the tap target, and it is also
                // the container that the expand step appends sub-rows to.
                var mainRow = new StackLayout
                {
                    Spacing = 0,
                    ClassId = mainSlide.Title,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Vertical
                };
                // The horizontal header row is always child 0 of the outer row. That is why
                // MainRowTap_Tapped treats a child count above one as meaning the entry is
                // expanded.
                var mainRowStyle = new StackLayout
                {
                    Spacing = 0,
                    HeightRequest = 45,
                    ClassId = mainSlide.Title,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                // The icon file name comes straight from each SlideModel's Image value.
                var mainRowImage = new Image
                {
                    Margin = new Thickness(10, 7, 10, 7),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 30,
                    WidthRequest = 30,
                    Source = ImageSource.FromFile(mainSlide.Image)
                };

                var mainRowLabel = new Label
                {
                    TextColor = Color.FromHex(AppResources.ColorResources.white),
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = mainSlide.Title,
                };
                var mainRowDownImage = new Image
                {
                    Margin = new Thickness(0, 0, 10, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 15,
                    WidthRequest = 15,
                    Source = ImageSource.FromFile("ic_downAero_white.png")
                };
                var mainSeperator = new BoxView
                {
                    BackgroundColor = Color.FromHex(AppResources.ColorResources.white),
                    HeightRequest = 0.7
                };
                mainRowStyle.Children.Add(mainRowImage);
                mainRowStyle.Children.Add(mainRowLabel);
                // Only the role chooser and invite titles get the down arrow. These are the two
                // titles that MainRowTap_Tapped expands inline instead of navigating.
                if (mainSlide.Title.Equals(AppResources.LocalizationResources.selectRole) || mainSlide.Title.Equals(AppResources.LocalizationResources.invite))
                {
                    mainRowStyle.Children.Add(mainRowDownImage);
                }
                mainRow.Children.Add(mainRowStyle);
                mainLayout.Children.Add(mainRow);
                mainLayout.Children.Add(mainSeperator);
                // Each row gets its own recognizer, attached to the outer row. The handler's
                // sender is therefore that row, and its ClassId identifies the entry.
                var mainTap = new TapGestureRecognizer();
                mainTap.Tapped += MainRowTap_Tapped;

                mainRow.GestureRecognizers.Add(mainTap);
            }
            // The new content is assigned only after every row is built.
            scrollView.Content = mainLayout;
        }

        /// <summary>
        /// Handles taps on top-level entries. The two expandable entries toggle: a child count
        /// above one means the sub-list is showing, so it is removed; otherwise sub-rows are built
        /// and appended under the header. Every other title is passed to ItemClick.
        /// </summary>
        async void MainRowTap_Tapped(object sender, System.EventArgs e)
        {
            var rowLay = sender as StackLayout;
            // Only Title is filled in, because that is the only value ItemClick compares.
            SlideModel slideModel = new SlideModel();
            slideModel.Title = rowLay.ClassId;
            if (slideModel.Title.Equals(AppResources.LocalizationResources.selectRole))
            {
                // Any child beyond the header means the list is expanded. Removing everything past
                // index 0 collapses it no matter how many sub-rows were added.
                if (rowLay.Children.Count > 1)
                {
                    // Removal runs from the highest index down so the earlier indices stay valid.
                    while (rowLay.Children.Count > 1)
                    {
                        rowLay.Children.RemoveAt(rowLay.Children.Count - 1);
                    }
                }
                else
                {
                    // The role chooser always offers these six entries in this order. The first
                    // three are localized labels that RoleItemClicked matches in its else branch.
                    // The next two are role enum names. The last is mapped to the MLM role through
                    // ClassId.
                    var mainRows = new System.Collections.Generic.List<string>();
                    mainRows.Add(AppResources.LocalizationResources.manageHome);
                    mainRows.Add(AppResources.LocalizationResources.findHome);
                    mainRows.Add(AppResources.LocalizationResources.findProf);
                    mainRows.Add(Roles.AGENT.ToString());
                    mainRows.Add(Roles.VENDOR.ToString());
                    mainRows.Add("KeeXpert");

                    // Always true here, since the list was just filled.
                    if (mainRows != null && mainRows.Count > 0)
                    {
                        for (int i = 0; i < mainRows.Count; i++)
                        {
                            string mainSlide = mainRows[i];
                            var mainRow = new StackLayout
                            {
                                HeightRequest = 35,
                                Margin = new Thickness(50, 0, 0, 0),
                                Spacing = 10,
                                ClassId = mainSlide.Equals("KeeXpert") ? RenneZo.Models.Roles.MLM.ToString() : mainSlide,
                                Orientation = StackOrientation.Horizontal
                            };
                            VerticalOptions = LayoutOptions.CenterAndExpand;

                            var mainRowLabel = new Label
                            {
                                TextColor = Color.FromHex(AppResources.ColorResources.white),
                                FontSize = 14,
                                FontAttributes = mainSlide.Equals(AppResources.LocalizationResources.findHome) && Settings.SelectedRole == Roles.BUYER ? FontAttributes.Bold : mainSlide.Equals(AppResources.LocalizationResources.manageHome) && Settings.SelectedRole == Roles.SELLER && Settings.ActivityByRoleModel?.IsFindPro != true ? FontAttributes.Bold: mainSlide.Equals(AppResources.LocalizationResources.findProf) && Settings.SelectedRole == Roles.SELLER && Settings.ActivityByRoleModel?.IsFindPro == true ? FontAttributes.Bold : FontAttributes.None,
                                VerticalTextAlignment = TextAlignment.Center,
                                Text = mainSlide.Equals(RenneZo.Models.Roles.SELLER.ToString()) ? RenneZo.Models.Roles.HOMEOWNER.ToString() : mainSlide.Equals(RenneZo.Models.Roles.VENDOR.ToString()) ? RenneZo.Models.Roles.PROFESSIONAL.ToString() : mainSlide.ToUpper(),
                            };
                            mainRow.Children.Add(mainRowLabel);
                            // With six entries, the first five get a separator and the last one
                            // does not. The entry's own separator already follows the outer row in
                            // the menu stack.
                            if (i < mainRows.Count - 1)
                            {
                                var mainSeperator = new BoxView
                                {
                                    BackgroundColor = Color.FromHex(AppResources.ColorResources.white),
                                    HeightRequest = 0.7
                                };
                                mainRow.Children.Add(mainSeperator);
                            }

                            // Sub-rows are appended to the outer row below its header, so they sit
                            // inside the menu's scroll view and disappear on the next
                            // MainLayoutView.
                            rowLay.Children.Add(mainRow);

                            var mainTap = new TapGestureRecognizer();
                            mainTap.Tapped += RoleTap_Tapped;

                            mainRow.GestureRecognizers.Add(mainTap);
                        }
                    }
                }
            }
            else if (slideModel.Title.Equals(AppResources.LocalizationResources.invite))
            {
                // The expanded invite entry holds exactly three children: the header and two
                // sub-rows. Index 2 is removed first so that index 1 still points at the remaining
                // sub-row.
                if (rowLay.Children.Count > 1)
                {
                    rowLay.Children.RemoveAt(2);
                    rowLay.Children.RemoveAt(1);
                }
                else
                {
                    // The sub-row ClassIds are the localized labels themselves. Invite_Tapped can
                    // therefore pass them straight to ItemClick, which has a matching branch for
                    // each.
                    var mainRows = new System.Collections.Generic.List<string>();
                    mainRows.Add(AppResources.LocalizationResources.inviteOthers);
                    mainRows.Add(AppResources.LocalizationResources.youhaveInvited);

                    for (int i = 0; i < mainRows.Count; i++)
                    {
                        string mainSlide = mainRows[i];
                        var mainRow = new StackLayout
                        {
                            HeightRequest = 35,
                            Margin = new Thickness(50, 0, 0, 0),
                            Spacing = 10,
                            ClassId = mainSlide,
                            Orientation = StackOrientation.Horizontal
                        };
                        VerticalOptions = LayoutOptions.CenterAndExpand;

                        var mainRowLabel = new Label
                        {
                            TextColor = Color.FromHex(AppResources.ColorResources.white),
                            FontSize = 14,
                            VerticalTextAlignment = TextAlignment.Center,
                            Text = mainSlide,
                        };
                        mainRow.Children.Add(mainRowLabel);
                        // Only the first of the two invite sub-rows gets a separator.
                        if (i < mainRows.Count - 1)
                        {
                            var mainSeperator = new BoxView
                            {
                                BackgroundColor = Color.FromHex(AppResources.ColorResources.white),
                                HeightRequest = 0.7
                            };
                            mainRow.Children.Add(mainSeperator);
                        }
                        rowLay.Children.Add(mainRow);
                        var mainTap = new TapGestureRecognizer();
                        mainTap.Tapped += Invite_Tapped;

                        mainRow.GestureRecognizers.Add(mainTap);
                    }
                }
            }
            else
            {
                // Every title other than the two expandable ones ends up here and is matched by
                // ItemClick.
                await ItemClick(slideModel);
            }
        }
        /// <summary>
        /// Handles taps on the role chooser's sub-rows. ClassId is either a role enum name or a
        /// localized label, and RoleItemClicked sorts out which.
        /// </summary>
        async void RoleTap_Tapped(object sender, System.EventArgs e)
        {
            var rowLay = sender as StackLayout;
            await RoleItemClicked(rowLay.ClassId);
        }

        /// <summary>
        /// Applies a role or menu choice. Role enum names take the first branch and are parsed into
        /// Settings.SelectedRole. The manageHome, findHome and findProf labels set a role
        /// themselves in the else branch. Any other text opens PreRegistrationPage. Every path then
        /// climbs the same ladder over the navigation stack: from PreRegistrationPage, push the
        /// role's page; if already on that page and isClickHome is false, only hide the panel; if
        /// the page is somewhere in the stack, return to it by type; otherwise insert a new one.
        /// </summary>
        private async Task RoleItemClicked(string classId, bool isClickHome = false)
        {
            // The role chooser's sub-rows never send SELLER or BUYER. Those two names reach this
            // method only through the home entry in ItemClick, which passes the current role.
            if ((classId.Equals(Roles.SELLER.ToString())
            || classId.Equals(Roles.BUYER.ToString())
            || classId.Equals(Roles.VENDOR.ToString())
            || classId.Equals(Roles.AGENT.ToString())
            || classId.Equals(Roles.MLM.ToString())))
            {
                // Enum.Parse succeeds here because the check above admits only these exact enum
                // names.
                Settings.SelectedRole = (Roles)Enum.Parse(typeof(Roles), classId);
                // A fresh model is built for every choice and replaces the previous
                // Settings.ActivityByRoleModel. It does not set IsFindPro.
                var model = new ActivityByRoleModel();
                model.OwnerId = Settings.LoggedInUserId ;
                model.ActivityById = Settings.LoggedInUserId;
                model.PropertyId = Configuration.PropertyId;
              model.ListingId = Configuration.ListingId;
                // A role whose trial is over and unpaid shows the free-trial page (Pay now joins
                // for this model's role) instead of the role's pages.
                if (await FreeTrialAlertPage.ShowIfTrialOver(Settings.SelectedRole))
                {
                    // The role is written into the model before it is stored, so Settings holds
                    // the chosen role even though no page is opened.
                    model.ActivityByRole = Settings.SelectedRole;
                    Settings.ActivityByRoleModel = model;
                    HideWithoutAnimations();
                    return;
                }
                // The buyer path clears the saved property filter and applies the theme before it
                // looks at the stack. By this point Settings.SelectedRole already holds BUYER.
                if (Settings.SelectedRole == Roles.BUYER)
                {
                    model.ActivityByRole = Roles.BUYER;
                    Settings.ActivityByRoleModel = model;
                    Settings.SeletedPropertyFilter = null;
                    App.SetAppThemeResourse();
                    // The last entry of the main page's navigation stack is the page currently
                    // shown. LastOrDefault gives null when the stack is empty.
                    var lastPage = Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                    if (lastPage is PreRegistrationPage)
                    {
                        // When coming from PreRegistrationPage, the map is pushed without hiding
                        // the panel first.
                        await Application.Current.MainPage.Navigation.PushAsync(new ForSaleMapPage(null));
                    }
                    else if (lastPage != null && lastPage is ForSaleMapPage && !isClickHome)
                    {
                        HideWithoutAnimations();
                    }
                    else if (Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().ToList().Where(x => x.GetType() == typeof(ForSaleMapPage)).FirstOrDefault() != null)
                    {
                        HideWithoutAnimations();
                        await Utility.GoToPage(typeof(ForSaleMapPage));
                    }
                    else
                    {
                        HideWithoutAnimations();
                        // Reached only when no ForSaleMapPage exists anywhere in the stack. A new
                        // one, built with a null argument, is handed to Utility.InsertPageBefore.
                        await Utility.InsertPageBefore(new ForSaleMapPage(null), true);
                    }
                }
                else if (Settings.SelectedRole == Roles.SELLER)
                {
                    // Settings.SelectedRole already holds SELLER from the parse above when the
                    // theme is applied. The next line writes the same value again.
                    App.SetAppThemeResourse();
                    Settings.SelectedRole = Roles.SELLER;
                    model.ActivityByRole = Roles.SELLER;
                    Settings.ActivityByRoleModel = model;
                    Settings.SeletedPropertyFilter = null;
                    var lastPage = Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                    if (lastPage is PreRegistrationPage)
                    {
                        // The seller path pushes MyPropertyPage with the HomeOwner tab from
                        // PreRegistrationPage and inserts the same page further down.
                        await Application.Current.MainPage.Navigation.PushAsync(new MyPropertyPage(false, ParentTab.HomeOwner), true);
                    }
                    else if (lastPage != null && lastPage is MyPropertyPage && !isClickHome)
                    {
                        HideWithoutAnimations();
                    }
                    else if (Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().ToList().Where(x => x.GetType() == typeof(MyPropertyPage)).FirstOrDefault() != null)
                    {
                        HideWithoutAnimations();
                        await Utility.GoToPage(typeof(MyPropertyPage));
                    }
                    else
                    {
                        HideWithoutAnimations();
                        await Utility.InsertPageBefore(new MyPropertyPage(false, ParentTab.HomeOwner), true);
                    }
                }
                else if (Settings.SelectedRole == Roles.AGENT)
                {
                    // The agent path clears the property filter like the others, but applies the
                    // theme only just before each navigation, not up front.
                    Settings.SeletedPropertyFilter = null;
                    Settings.SelectedRole = Roles.AGENT;
                    model.ActivityByRole = Settings.SelectedRole;
                    Settings.ActivityByRoleModel = model;
                    var lastPage = Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                    if (lastPage is PreRegistrationPage)
                    {
                        // On PreRegistrationPage, the user's role list decides. A matching role
                        // name opens the agent page. Otherwise a confirm dialog offers
                        // HowitWorksRolePage, and cancelling leaves the panel and the stack as
                        // they are.
                        if (Settings.LoggedInUserDetails.Roles.Where(x => x.Equals(Settings.SelectedRole.ToString())).FirstOrDefault() != null)
                        {
                            App.SetAppThemeResourse();
                            await Application.Current.MainPage.Navigation.PushAsync(new AgentProfessionPage(), true);
                        }
                        else if (await Application.Current.MainPage.DisplayAlert("", $"You are not {Settings.SelectedRole}", AppResources.LocalizationResources.ok, AppResources.LocalizationResources.cancel))
                        {
                            App.SetAppThemeResourse();
                            await Application.Current.MainPage.Navigation.PushAsync(new HowitWorksRolePage());
                        }
                    }
                    else if (lastPage != null && lastPage is AgentProfessionPage && !isClickHome)
                    {
                        HideWithoutAnimations();
                    }
                    else if (Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().ToList().Where(x => x.GetType() == typeof(AgentProfessionPage)).FirstOrDefault() != null)
                    {
                        // When an AgentProfessionPage exists anywhere in the stack, the theme is
                        // applied and Utility.GoToPage is given that type.
                        App.SetAppThemeResourse();
                        await Utility.GoToPage(typeof(AgentProfessionPage));
                    }
                    else
                    {
                        // Here the app is away from PreRegistrationPage and the page is not in the
                        // stack. Logged-in users get the same role-list test as above, but pages
                        // are inserted instead of pushed. Logged-out users are sent to
                        // HowitWorksRolePage.
                        if (Settings.IsLoggedIn)
                        {
                            if (Settings.LoggedInUserDetails.Roles.Where(x => x.Equals(Settings.SelectedRole.ToString())).FirstOrDefault() != null)
                            {
                                App.SetAppThemeResourse();
                                await Utility.InsertPageBefore(new AgentProfessionPage(), true);
                            }
                            else if (await Application.Current.MainPage.DisplayAlert("", $"You are not {Settings.SelectedRole}", AppResources.LocalizationResources.ok, AppResources.LocalizationResources.cancel))
                            {
                                App.SetAppThemeResourse();
                                await Utility.InsertPageBefore(new HowitWorksRolePage(), true);
                            }
                        }
                        else
                        {
                            // Already on HowitWorksRolePage, so only the panel is hidden and no
                            // navigation happens.
                            if (lastPage is HowitWorksRolePage)
                            {
                                HideWithoutAnimations();
                                return;
                            }
                            App.SetAppThemeResourse();
                            await Utility.GoToPage(typeof(HowitWorksRolePage));
                        }
                    }
                }
                else if (Settings.SelectedRole == Roles.VENDOR)
                {
                    // The vendor path follows the agent ladder with VendorProfessionPage as its
                    // target. Its alerts name the role PROFESSIONAL, matching the label the role
                    // chooser shows for it.
                    Settings.SelectedRole = Roles.VENDOR;
                    model.ActivityByRole = Settings.SelectedRole;
                    Settings.ActivityByRoleModel = model;
                    var lastPage = Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                    if (lastPage is PreRegistrationPage)
                    {
                        if (Settings.LoggedInUserDetails.Roles.Where(x => x.Equals(Settings.SelectedRole.ToString())).FirstOrDefault() != null)
                        {
                            App.SetAppThemeResourse();
                            await Application.Current.MainPage.Navigation.PushAsync(new VendorProfessionPage(), true);

                        }
                        else if (await Application.Current.MainPage.DisplayAlert("", "You are not PROFESSIONAL", AppResources.LocalizationResources.ok, AppResources.LocalizationResources.cancel))
                        {
                            App.SetAppThemeResourse();
                            await Application.Current.MainPage.Navigation.PushAsync(new HowitWorksRolePage());
                        }
                    }
                    else if (lastPage != null && lastPage is VendorProfessionPage && !isClickHome)
                    {
                        HideWithoutAnimations();
                    }
                    else if (Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().ToList().Where(x => x.GetType() == typeof(VendorProfessionPage)).FirstOrDefault() != null)
                    {
                        App.SetAppThemeResourse();
                        await Utility.GoToPage(typeof(VendorProfessionPage));
                    }
                    else
                    {
                        if (Settings.IsLoggedIn)
                        {
                            if (Settings.LoggedInUserDetails.Roles.Where(x => x.Equals(Settings.SelectedRole.ToString())).FirstOrDefault() != null)
                            {
                                App.SetAppThemeResourse();
                                // Uses the Utility.GoToPage overload that takes a new page
                                // instance and a number, whereas the agent path inserts its page
                                // here.
                                await Utility.GoToPage(new VendorProfessionPage(), 1);
                            }
                            else if (await Application.Current.MainPage.DisplayAlert("", "You are not PROFESSIONAL", AppResources.LocalizationResources.ok, AppResources.LocalizationResources.cancel))
                            {
                                App.SetAppThemeResourse();
                                await Utility.InsertPageBefore(new HowitWorksRolePage(), true);
                            }
                        }
                        else
                        {
                            if (lastPage is HowitWorksRolePage)
                            {
                                HideWithoutAnimations();
                                return;
                            }
                            App.SetAppThemeResourse();
                            await Utility.GoToPage(typeof(HowitWorksRolePage));
                        }
                    }
                }
                else if (Settings.SelectedRole == Roles.MLM)
                {
                    // KeeXpert, which is the MLM role, follows the same ladder with
                    // UserDashboardPage as its target. The role check passes when the user's role
                    // list contains MLM.
                    Settings.SelectedRole = Roles.MLM;
                    model.ActivityByRole = Settings.SelectedRole;
                    Settings.ActivityByRoleModel = model;
                    var lastPage = Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                    if (lastPage is PreRegistrationPage)
                    {
                        if (Settings.LoggedInUserDetails.Roles.Where(x => x.Equals(Settings.SelectedRole.ToString())).FirstOrDefault() != null)
                        {
                            App.SetAppThemeResourse();
                            // Pushed from PreRegistrationPage with the dashboard built for the MLM
                            // role.
                            await Application.Current.MainPage.Navigation.PushAsync(new UserDashboardPage(Roles.MLM));

                        }
                        else if (await Application.Current.MainPage.DisplayAlert("", "You are not KeeXpert", AppResources.LocalizationResources.ok, AppResources.LocalizationResources.cancel))
                        {
                            App.SetAppThemeResourse();
                            await Application.Current.MainPage.Navigation.PushAsync(new HowitWorksRolePage(), true);
                        }
                    }
                    else if (lastPage != null && lastPage is UserDashboardPage && !isClickHome)
                    {
                        HideWithoutAnimations();
                    }
                    else if (Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().ToList().Where(x => x.GetType() == typeof(UserDashboardPage)).FirstOrDefault() != null)
                    {
                        App.SetAppThemeResourse();
                        await Utility.GoToPage(typeof(UserDashboardPage));
                    }
                    else
                    {
                        if (Settings.IsLoggedIn)
                        {
                            if (Settings.LoggedInUserDetails.Roles.Where(x => x.Equals(Settings.SelectedRole.ToString())).FirstOrDefault() != null)
                            {
                                App.SetAppThemeResourse();
                                // This path builds the dashboard with Roles.MLM, as the
                                // PreRegistrationPage path above does.
                                await Utility.InsertPageBefore(new UserDashboardPage(Roles.MLM), true);
                            }
                            else if (await Application.Current.MainPage.DisplayAlert("", "You are not KeeXpert", AppResources.LocalizationResources.ok, AppResources.LocalizationResources.cancel))
                            {
                                App.SetAppThemeResourse();
                                await Utility.InsertPageBefore(new HowitWorksRolePage(), true);
                            }
                        }
                        else
                        {
                            if (lastPage is HowitWorksRolePage)
                            {
                                HideWithoutAnimations();
                                return;
                            }
                            App.SetAppThemeResourse();
                            await Utility.GoToPage(typeof(HowitWorksRolePage));
                        }
                    }
                }

            }
            else
            {
                // These are the localized labels from the role chooser. Each branch builds its own
                // ActivityByRoleModel with the same ids the role branch uses and sets the role
                // directly.
                if (classId.Equals(AppResources.LocalizationResources.manageHome))
                {
                    var model = new ActivityByRoleModel();
                    model.OwnerId = Settings.LoggedInUserId;
                    model.ActivityById = Settings.LoggedInUserId;
                    model.PropertyId = Configuration.PropertyId;
                    model.ListingId = Configuration.ListingId;
                    // Manage home stores the seller role without setting IsFindPro. With IsFindPro
                    // not true, the menu bolds this entry the next time it is expanded.
                    Settings.SelectedRole = Roles.SELLER;
                    model.ActivityByRole = Roles.SELLER;
                    Settings.ActivityByRoleModel = model;
                    Settings.SeletedPropertyFilter = null;
                    App.SetAppThemeResourse();
                    var lastPage = Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                    if (lastPage is PreRegistrationPage)
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new MyPropertyPage(false, ParentTab.HomeOwner), true);
                    }
                    else if (lastPage != null && lastPage is MyPropertyPage && !isClickHome)
                    {
                        HideWithoutAnimations();
                    }
                    else if (Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().ToList().Where(x => x.GetType() == typeof(MyPropertyPage)).FirstOrDefault() != null)
                    {
                        HideWithoutAnimations();
                        await Utility.GoToPage(typeof(MyPropertyPage));
                    }
                    else
                    {
                        HideWithoutAnimations();
                        await Utility.InsertPageBefore(new MyPropertyPage(false, ParentTab.HomeOwner), true);
                    }
                }
                else if (classId.Equals(AppResources.LocalizationResources.findHome))
                {
                    var model = new ActivityByRoleModel();
                    model.OwnerId = Settings.LoggedInUserId;
                    model.ActivityById = Settings.LoggedInUserId;
                    model.PropertyId = Configuration.PropertyId;
                    model.ListingId = Configuration.ListingId;
                    model.ActivityByRole = Roles.BUYER;
                    Settings.ActivityByRoleModel = model;
                    Settings.SeletedPropertyFilter = null;
                    Settings.SelectedRole = Roles.BUYER;

                    App.SetAppThemeResourse();
                    var lastPage = Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                    if (lastPage is PreRegistrationPage)
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new ForSaleMapPage(null));
                    }
                    else if (lastPage != null && lastPage is ForSaleMapPage && !isClickHome)
                    {
                        HideWithoutAnimations();
                    }
                    else if (Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().ToList().Where(x => x.GetType() == typeof(ForSaleMapPage)).FirstOrDefault() != null)
                    {
                        HideWithoutAnimations();
                        await Utility.GoToPage(typeof(ForSaleMapPage));
                    }
                    else
                    {
                        HideWithoutAnimations();
                        await Utility.InsertPageBefore(new ForSaleMapPage(null), true);
                    }
                }
                else if (classId.Equals(AppResources.LocalizationResources.findProf))
                {
                    var model = new ActivityByRoleModel();
                    model.OwnerId = Settings.LoggedInUserId;
                    model.ActivityById = Settings.LoggedInUserId;
                    model.PropertyId = Configuration.PropertyId;
                    model.ListingId = Configuration.ListingId;
                    // Setting IsFindPro to true is the only difference from manageHome in the
                    // stored model. The menu reads it to bold findProf instead of manageHome.
                    model.IsFindPro = true;
                    Settings.SelectedRole = Roles.SELLER;
                    model.ActivityByRole = Roles.SELLER;
                    Settings.ActivityByRoleModel = model;
                    Settings.SeletedPropertyFilter = null;
                    App.SetAppThemeResourse();
                    var lastPage = Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                    if (lastPage is PreRegistrationPage)
                    {
                        // Follows the same ladder as the other entries. The target is the
                        // professional-service search page, with the same arguments, including
                        // "findpro", in both the push and the insert.
                        await Application.Current.MainPage.Navigation.PushAsync(new HomeServiceSearchPage(HomeServiceType.Professional, ParentTab.Professionals, ServiceType.Services, "findpro"), true);
                    }
                    else if (lastPage != null && lastPage is HomeServiceSearchPage && !isClickHome)
                    {
                        HideWithoutAnimations();
                    }
                    else if (Application.Current.MainPage.Navigation.NavigationStack.AsEnumerable().ToList().Where(x => x.GetType() == typeof(HomeServiceSearchPage)).FirstOrDefault() != null)
                    {
                        HideWithoutAnimations();
                        await Utility.GoToPage(typeof(HomeServiceSearchPage));
                    }
                    else
                    {
                        HideWithoutAnimations();
                        await Utility.InsertPageBefore(new HomeServiceSearchPage(HomeServiceType.Professional, ParentTab.Professionals, ServiceType.Services, "findpro"), true);
                    }
                }
                else
                {
                    // Any classId that matches neither the role names nor the three labels lands
                    // here. For example, the home entry reaches this branch while SelectedRole
                    // holds a role outside the five names.
                    await Utility.GoToPage(typeof(PreRegistrationPage));
                }
            }
        }
        /// <summary>
        /// Refreshes the view model's data, then rebuilds the rows. The order matters because
        /// MainLayoutView reads ItemList as it stands when it runs.
        /// </summary>
        public void ReloadMenu()
        {
            slideViewModel.BindData();
            MainLayoutView();
        }
        /// <summary>
        /// Loads the profile for Settings.JwTId. Only when the role is seller does it then load
        /// property data. The two calls run one after the other, and neither result is used here.
        /// </summary>
        public async Task UpdateUserInfo()
        {
            await this.UserService.GetUserProfile(Settings.JwTId);
            if (Settings.SelectedRole == Roles.SELLER)
            {
                await GetPropertyData();
            }
        }
        void Handle_Tapped(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Dispatches a top-level or invite entry by comparing Title with localized strings, plus
        /// the literal "DayView-Calendar". Unmatched titles do nothing. Most page entries share one
        /// pattern: if a page of that type is already on top, only hide the panel; otherwise hide
        /// the panel and push a new page. In every branch that pushes, the panel is hidden before
        /// the push.
        /// </summary>
        async Task ItemClick(SlideModel item)
        {
            if (item.Title.Equals(AppResources.LocalizationResources.logIn))
            {
                HideWithoutAnimations();
                await Application.Current.MainPage.Navigation.PushAsync(new LoginPage(false));
               
            }
            else if (item.Title.Equals(AppResources.LocalizationResources.home))
            {
                HideWithoutAnimations();
                // The home entry replays the current role through RoleItemClicked with isClickHome
                // set. The method then returns to the role's page by type even when that page is
                // already on top.
                await RoleItemClicked(Settings.SelectedRole.ToString(),true);
            }
            else if (item.Title.Equals(AppResources.LocalizationResources.profile))
            {
                // The top page is read from the panel's own Navigation stack, while the push below
                // goes through the main page's navigation.
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is UserProfilePage)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new UserProfilePage());
                }
            }
            else if (item.Title.Equals(AppResources.LocalizationResources.activity))
            {
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is ActivitiesLogPage)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new ActivitiesLogPage(true));
                }
            }

            else if (item.Title.Equals(AppResources.LocalizationResources.communication))
            {
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is CommunicationPage)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new CommunicationPage());
                }
            }
            else if (item.Title.Equals("DayView-Calendar"))
            {
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is ScheduleDayViewPage)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new ScheduleDayViewPage());
                }
            }
            else if (item.Title.Equals(AppResources.LocalizationResources.inviteOthers))
            {
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is SelectRolePage)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new SelectRolePage());
                }
            }
            else if (item.Title.Equals(AppResources.LocalizationResources.youhaveInvited))
            {
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is InvitorsPage)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new InvitorsPage());
                }
            }
            else if (item.Title.Equals(AppResources.LocalizationResources.aboutUs))
            {
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is AboutUsPage)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new AboutUsPage());
                }
            }
            else if (item.Title.Equals(AppResources.LocalizationResources.contactUs))
            {
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is SuggestionPage)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new SuggestionPage());
                }

            }
            else if (item.Title.Equals(AppResources.LocalizationResources.howItWorks))
            {
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is VideoPageTemplate)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new VideoPageTemplate(PageTemplate.Video));
                }

            }
            else if (item.Title.Equals(AppResources.LocalizationResources.libraryFAQ))
            {
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is FAQPage)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new FAQPage());
                }

            }
            else if (item.Title.Equals(AppResources.LocalizationResources.funding))
            {
                HideWithoutAnimations();
                await Application.Current.MainPage.Navigation.PushAsync(new FundingPage());

            }
            else if (item.Title.Equals(AppResources.LocalizationResources.settings))
            {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new RegistrationPage(true));
            }
            else if (item.Title.Equals(AppResources.LocalizationResources.forSale) || item.Title.Equals(AppResources.LocalizationResources.homeValue))
            {
            }
            else if (item.Title.Equals(AppResources.LocalizationResources.industryTrends))
            {
                HideWithoutAnimations();
                // The panel is hidden first, then a coming-soon alert is shown, with no
                // navigation.
                await Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.commingSoon, "", AppResources.LocalizationResources.ok);

            }
            else if (item.Title.Equals(AppResources.LocalizationResources.agreementsAndPrivacy))
            {
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is AgreementsPrivacyPage)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new AgreementsPrivacyPage(this, Configuration.AgreementsContentUrl,""));
                }

            }
            else if (item.Title.Equals(AppResources.LocalizationResources.pricing))
            {
                var lastPage = this.Navigation.NavigationStack.AsEnumerable().LastOrDefault();
                if (lastPage != null && lastPage is PricingPage)
                {
                    HideWithoutAnimations();
                }
                else
                {
                    HideWithoutAnimations();
                    await Application.Current.MainPage.Navigation.PushAsync(new PricingPage());
                }
            }
            else if (item.Title.Equals(AppResources.LocalizationResources.logout))
            {
                // Logout goes through the same handler used for taps, passing null arguments,
                // which the handler never reads.
                Handle_Tapped_LogOut(null, null);
            }
        }

        /// <summary>
        /// Logged-in users must confirm first. On confirmation, stored data is cleared, the theme
        /// is applied again and MainPage is replaced by a new NavigationPage rooted at
        /// PreRegistrationPage, which drops the whole old stack. Declining changes nothing.
        /// Logged-out users get the replacement without a prompt.
        /// </summary>
        async void Handle_Tapped_LogOut(object sender, System.EventArgs e)
        {
            if (Settings.IsLoggedIn)
            {
                if (await Application.Current.MainPage.DisplayAlert("Are you sure you want to logout?", "", AppResources.LocalizationResources.yes, AppResources.LocalizationResources.no))
                {
                    Utility.ClearAllData();
                    App.SetAppThemeResourse();
                    Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
                }
            }
            else
            {
                Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
            }
        }

        /// <summary>
        /// Requests the property for the logged-in user and the configured property id through the
        /// service resolved in the constructor. The result is not used here.
        /// </summary>
        async Task GetPropertyData()
        {
            await this.PropertyService.GetPropertyByUserId(Settings.LoggedInUserId,Configuration.PropertyId);
        }


        #region Handlers
        /// <summary>
        /// Handles taps on the invite sub-rows. ClassId holds the localized label, which ItemClick
        /// maps to SelectRolePage or InvitorsPage.
        /// </summary>
        async void Invite_Tapped(object sender, System.EventArgs e)
        {
            var rowLay = sender as StackLayout;
            SlideModel slideModel = new SlideModel();
            slideModel.Title = rowLay.ClassId;
            await ItemClick(slideModel);
        }
        #endregion
    }
}
