/*
 * Adds resource ids to the partial Resource class: four drawable constants and the Styleable array
 * fields. The drawable ids are compile-time constants, so code using them has the numbers built
 * in. The Styleable fields are only declared here, with no initializer, and stay null until other
 * code assigns them.
 */
namespace RenneZo.Droid
{
    /// <summary>
    /// The resource ids the pieces lack: the drawables the code names (their images are in
    /// Resources/drawable) and the Styleable arrays that Styleable's static constructor assigns.
    /// </summary>
    public partial class Resource
    {
        public partial class Drawable
        {
            /// <summary>
            /// The four drawable ids are consecutive, one apart, in alphabetical order of name.
            /// Each value must stay distinct from every other drawable id, or a lookup by id would
            /// load a different image.
            /// </summary>
            public const int entry_background = 2130837504;

            public const int geopin = 2130837505;

            public const int landscape_mode = 2130837506;

            public const int portrait_mode = 2130837507;
        }

        public partial class Styleable
        {
            /// <summary>
            /// Reading any of these arrays before it is assigned gives null, and indexing it then
            /// throws NullReferenceException. They are static and not readonly, so each can be
            /// assigned after declaration.
            /// </summary>
            public static int[]
                ActionBar, ActionBarLayout, ActionMenuItemView, ActionMode, ActivityChooserView,
                AlertDialog, AppBarLayout, AppBarLayoutStates, AppBarLayout_Layout, AppCompatImageView,
                AppCompatSeekBar, AppCompatTextHelper, AppCompatTextView, AppCompatTheme,
                AspectRatioFrameLayout, BottomNavigationView, BottomSheetBehavior_Layout,
                ButtonBarLayout, CardView, CirclePageIndicator, CollapsingToolbarLayout,
                CollapsingToolbarLayout_Layout, ColorStateListItem, CompoundButton, CoordinatorLayout,
                CoordinatorLayout_Layout, CropImageView, DefaultTimeBar, DesignTheme,
                DrawerArrowToggle, FloatingActionButton, FloatingActionButton_Behavior_Layout,
                FontFamily, FontFamilyFont, ForegroundLinearLayout, LeanbackGuidedStepTheme,
                LeanbackOnboardingTheme, LeanbackTheme, LinearLayoutCompat, LinearLayoutCompat_Layout,
                ListPopupWindow, LoadingImageView, MapAttrs, MediaRouteButton, MenuGroup, MenuItem,
                MenuView, NavigationView, PagingIndicator, PlayerControlView, PlayerView, PopupWindow,
                PopupWindowBackgroundState, ProgressWheel, RecycleListView, RecyclerView,
                ScrimInsetsFrameLayout, ScrollingViewBehavior_Layout, SearchView, SfPicker, SfSchedule,
                SignInButton, SnackbarLayout, Spinner, SwitchCompat, TabItem, TabLayout,
                TextAppearance, TextInputLayout, Toolbar, View, ViewBackgroundHelper,
                ViewPagerIndicator, ViewStubCompat, lbBaseCardView, lbBaseCardView_Layout,
                lbBaseGridView, lbDatePicker, lbHorizontalGridView, lbImageCardView,
                lbPlaybackControlsActionIcons, lbResizingTextView, lbSearchOrbView, lbSlide,
                lbTimePicker, lbVerticalGridView;
        }
    }
}
