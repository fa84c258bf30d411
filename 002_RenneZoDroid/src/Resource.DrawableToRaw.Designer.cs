#pragma warning disable 1591

namespace RenneZo.Droid {
	
	
	/// <summary>
	///  Resource Designer Class
	/// </summary>
	public partial class Resource {
		
		public partial class Drawable {
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}

		
		public class Fraction {
			
			public const int lb_browse_header_unselect_alpha = 2131886080;
			
			public const int lb_browse_rows_scale = 2131886081;
			
			public const int lb_focus_zoom_factor_large = 2131886082;
			
			public const int lb_focus_zoom_factor_medium = 2131886083;
			
			public const int lb_focus_zoom_factor_small = 2131886084;
			
			public const int lb_focus_zoom_factor_xsmall = 2131886085;
			
			public const int lb_search_bar_speech_orb_max_level_zoom = 2131886086;
			
			public const int lb_search_orb_focused_zoom = 2131886087;
			
			public const int lb_view_active_level = 2131886088;
			
			public const int lb_view_dimmed_level = 2131886089;
			
			static Fraction() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Fraction() {
			}
		}
		
		public class Id {
			
			public const int ALT = 2131689572;
			
			public const int CTRL = 2131689573;
			
			public const int Content = 2131689594;
			
			public const int CropOverlayView = 2131689700;
			
			public const int CropProgressBar = 2131689701;
			
			public const int Default = 2131689630;
			
			public const int Dialog = 2131689631;
			
			public const int FUNCTION = 2131689574;
			
			public const int IconOnLeft = 2131689595;
			
			public const int IconOnRight = 2131689596;
			
			public const int ImageOnly = 2131689597;
			
			public const int ImageView_image = 2131689699;
			
			public const int META = 2131689575;
			
			public const int SHIFT = 2131689576;
			
			public const int SYM = 2131689577;
			
			public const int Title = 2131689598;
			
			public const int action0 = 2131689892;
			
			public const int actionIcon = 2131689841;
			
			public const int action_bar = 2131689683;
			
			public const int action_bar_activity_content = 2131689473;
			
			public const int action_bar_container = 2131689682;
			
			public const int action_bar_root = 2131689678;
			
			public const int action_bar_spinner = 2131689474;
			
			public const int action_bar_subtitle = 2131689650;
			
			public const int action_bar_title = 2131689649;
			
			public const int action_container = 2131689889;
			
			public const int action_context_bar = 2131689684;
			
			public const int action_divider = 2131689896;
			
			public const int action_fragment = 2131689781;
			
			public const int action_fragment_background = 2131689780;
			
			public const int action_fragment_root = 2131689779;
			
			public const int action_image = 2131689890;
			
			public const int action_menu_divider = 2131689475;
			
			public const int action_menu_presenter = 2131689476;
			
			public const int action_mode_bar = 2131689680;
			
			public const int action_mode_bar_stub = 2131689679;
			
			public const int action_mode_close_button = 2131689651;
			
			public const int action_text = 2131689891;
			
			public const int actions = 2131689904;
			
			public const int activated = 2131689589;
			
			public const int activity_chooser_view_content = 2131689652;
			
			public const int @add = 2131689561;
			
			public const int adjust_height = 2131689545;
			
			public const int adjust_width = 2131689546;
			
			public const int alertTitle = 2131689671;
			
			public const int all = 2131689618;
			
			public const int always = 2131689578;
			
			public const int @async = 2131689622;
			
			public const int auto = 2131689550;
			
			public const int background = 2131689833;
			
			public const int background_container = 2131689798;
			
			public const int background_imagein = 2131689912;
			
			public const int background_imageout = 2131689911;
			
			public const int bar1 = 2131689824;
			
			public const int bar2 = 2131689825;
			
			public const int bar3 = 2131689826;
			
			public const int beginning = 2131689569;
			
			public const int blocking = 2131689623;
			
			public const int bottom = 2131689583;
			
			public const int bottom_spacer = 2131689820;
			
			public const int browse_container_dock = 2131689726;
			
			public const int browse_dummy = 2131689724;
			
			public const int browse_frame = 2131689725;
			
			public const int browse_grid = 2131689855;
			
			public const int browse_grid_dock = 2131689857;
			
			public const int browse_headers = 2131689783;
			
			public const int browse_headers_dock = 2131689728;
			
			public const int browse_headers_root = 2131689782;
			
			public const int browse_title_group = 2131689729;
			
			public const int button = 2131689731;
			
			public const int buttonPanel = 2131689658;
			
			public const int button_start = 2131689804;
			
			public const int cancel_action = 2131689893;
			
			public const int center = 2131689608;
			
			public const int centerCrop = 2131689644;
			
			public const int centerInside = 2131689645;
			
			public const int center_horizontal = 2131689609;
			
			public const int center_vertical = 2131689610;
			
			public const int checkbox = 2131689674;
			
			public const int chronometer = 2131689901;
			
			public const int clip_horizontal = 2131689614;
			
			public const int clip_vertical = 2131689615;
			
			public const int collapseActionView = 2131689579;
			
			public const int column = 2131689808;
			
			public const int container = 2131689704;
			
			public const int container_list = 2131689842;
			
			public const int contentPanel = 2131689661;
			
			public const int content_container = 2131689801;
			
			public const int content_fragment = 2131689778;
			
			public const int content_frame = 2131689777;
			
			public const int content_text = 2131689788;
			
			public const int control_bar = 2131689730;
			
			public const int controls_card = 2131689815;
			
			public const int controls_card_right_panel = 2131689816;
			
			public const int controls_container = 2131689811;
			
			public const int controls_dock = 2131689818;
			
			public const int coordinator = 2131689705;
			
			public const int cropImageView = 2131689698;
			
			public const int crop_image_menu_crop = 2131689918;
			
			public const int crop_image_menu_flip = 2131689915;
			
			public const int crop_image_menu_flip_horizontally = 2131689916;
			
			public const int crop_image_menu_flip_vertically = 2131689917;
			
			public const int crop_image_menu_rotate_left = 2131689913;
			
			public const int crop_image_menu_rotate_right = 2131689914;
			
			public const int current_time = 2131689813;
			
			public const int custom = 2131689668;
			
			public const int customPanel = 2131689667;
			
			public const int dark = 2131689551;
			
			public const int dayView = 2131689626;
			
			public const int decor_content_parent = 2131689681;
			
			public const int default_activity_button = 2131689655;
			
			public const int description = 2131689792;
			
			public const int description_dock = 2131689817;
			
			public const int design_bottom_sheet = 2131689707;
			
			public const int design_menu_item_action_area = 2131689714;
			
			public const int design_menu_item_action_area_stub = 2131689713;
			
			public const int design_menu_item_text = 2131689712;
			
			public const int design_navigation_view = 2131689711;
			
			public const int details_background_view = 2131689738;
			
			public const int details_fragment_root = 2131689739;
			
			public const int details_frame = 2131689741;
			
			public const int details_overview = 2131689742;
			
			public const int details_overview_actions = 2131689746;
			
			public const int details_overview_actions_background = 2131689751;
			
			public const int details_overview_description = 2131689745;
			
			public const int details_overview_image = 2131689743;
			
			public const int details_overview_right_panel = 2131689744;
			
			public const int details_root = 2131689750;
			
			public const int details_rows_dock = 2131689740;
			
			public const int disableHome = 2131689555;
			
			public const int dummy = 2131689736;
			
			public const int edit_query = 2131689685;
			
			public const int end = 2131689570;
			
			public const int end_padder = 2131689906;
			
			public const int enterAlways = 2131689603;
			
			public const int enterAlwaysCollapsed = 2131689604;
			
			public const int error_frame = 2131689748;
			
			public const int exitUntilCollapsed = 2131689605;
			
			public const int exo_artwork = 2131689520;
			
			public const int exo_buffering = 2131689521;
			
			public const int exo_content_frame = 2131689522;
			
			public const int exo_controller = 2131689523;
			
			public const int exo_controller_placeholder = 2131689524;
			
			public const int exo_duration = 2131689525;
			
			public const int exo_error_message = 2131689526;
			
			public const int exo_ffwd = 2131689527;
			
			public const int exo_next = 2131689528;
			
			public const int exo_overlay = 2131689529;
			
			public const int exo_pause = 2131689530;
			
			public const int exo_play = 2131689531;
			
			public const int exo_position = 2131689532;
			
			public const int exo_prev = 2131689533;
			
			public const int exo_progress = 2131689534;
			
			public const int exo_repeat_toggle = 2131689535;
			
			public const int exo_rew = 2131689536;
			
			public const int exo_shuffle = 2131689537;
			
			public const int exo_shutter = 2131689538;
			
			public const int exo_subtitles = 2131689539;
			
			public const int exo_track_selection_view = 2131689716;
			
			public const int expand_activities_button = 2131689653;
			
			public const int expanded_menu = 2131689673;
			
			public const int extra = 2131689591;
			
			public const int extra_badge = 2131689787;
			
			public const int fade_out_edge = 2131689784;
			
			public const int fill = 2131689616;
			
			public const int fill_horizontal = 2131689617;
			
			public const int fill_vertical = 2131689611;
			
			public const int fit = 2131689633;
			
			public const int fitCenter = 2131689646;
			
			public const int @fixed = 2131689620;
			
			public const int fixed_height = 2131689634;
			
			public const int fixed_width = 2131689635;
			
			public const int foreground_container = 2131689805;
			
			public const int forever = 2131689624;
			
			public const int ghost_view = 2131689501;
			
			public const int grid_frame = 2131689856;
			
			public const int guidance_breadcrumb = 2131689754;
			
			public const int guidance_container = 2131689752;
			
			public const int guidance_description = 2131689756;
			
			public const int guidance_icon = 2131689753;
			
			public const int guidance_title = 2131689755;
			
			public const int guidedactions_activator_item = 2131689765;
			
			public const int guidedactions_content = 2131689759;
			
			public const int guidedactions_content2 = 2131689772;
			
			public const int guidedactions_item_checkmark = 2131689766;
			
			public const int guidedactions_item_chevron = 2131689769;
			
			public const int guidedactions_item_content = 2131689767;
			
			public const int guidedactions_item_description = 2131689768;
			
			public const int guidedactions_item_icon = 2131689763;
			
			public const int guidedactions_item_title = 2131689764;
			
			public const int guidedactions_list = 2131689760;
			
			public const int guidedactions_list2 = 2131689773;
			
			public const int guidedactions_list_background = 2131689758;
			
			public const int guidedactions_list_background2 = 2131689771;
			
			public const int guidedactions_root = 2131689757;
			
			public const int guidedactions_root2 = 2131689770;
			
			public const int guidedactions_sub_list = 2131689762;
			
			public const int guidedactions_sub_list_background = 2131689761;
			
			public const int guidedstep_background = 2131689774;
			
			public const int guidedstep_background_view_root = 2131689776;
			
			public const int guidedstep_root = 2131689775;
			
			public const int home = 2131689477;
			
			public const int homeAsUp = 2131689556;
			
			public const int horizontal = 2131689639;
			
			public const int hovercard_panel = 2131689791;
			
			public const int hybrid = 2131689540;
			
			public const int icon = 2131689657;
			
			public const int icon_group = 2131689905;
			
			public const int icon_only = 2131689547;
			
			public const int ifRoom = 2131689580;
			
			public const int image = 2131689654;
			
			public const int indicator = 2131689722;
			
			public const int info = 2131689592;
			
			public const int infoOver = 2131689585;
			
			public const int infoUnder = 2131689586;
			
			public const int infoUnderWithExtra = 2131689587;
			
			public const int info_field = 2131689786;
			
			public const int initial = 2131689793;
			
			public const int italic = 2131689625;
			
			public const int item_touch_helper_previous_elevation = 2131689472;
			
			public const int label = 2131689732;
			
			public const int largeLabel = 2131689703;
			
			public const int lb_action_button = 2131689723;
			
			public const int lb_control_closed_captioning = 2131689482;
			
			public const int lb_control_fast_forward = 2131689483;
			
			public const int lb_control_fast_rewind = 2131689484;
			
			public const int lb_control_high_quality = 2131689485;
			
			public const int lb_control_more_actions = 2131689486;
			
			public const int lb_control_picture_in_picture = 2131689487;
			
			public const int lb_control_play_pause = 2131689488;
			
			public const int lb_control_repeat = 2131689489;
			
			public const int lb_control_shuffle = 2131689490;
			
			public const int lb_control_skip_next = 2131689491;
			
			public const int lb_control_skip_previous = 2131689492;
			
			public const int lb_control_thumbs_down = 2131689493;
			
			public const int lb_control_thumbs_up = 2131689494;
			
			public const int lb_details_description_body = 2131689735;
			
			public const int lb_details_description_subtitle = 2131689734;
			
			public const int lb_details_description_title = 2131689733;
			
			public const int lb_focus_animator = 2131689495;
			
			public const int lb_guidedstep_background = 2131689496;
			
			public const int lb_parallax_source = 2131689497;
			
			public const int lb_results_frame = 2131689848;
			
			public const int lb_row_container_header_dock = 2131689830;
			
			public const int lb_search_bar = 2131689849;
			
			public const int lb_search_bar_badge = 2131689845;
			
			public const int lb_search_bar_items = 2131689844;
			
			public const int lb_search_bar_speech_orb = 2131689843;
			
			public const int lb_search_frame = 2131689847;
			
			public const int lb_search_text_editor = 2131689846;
			
			public const int lb_shadow_focused = 2131689852;
			
			public const int lb_shadow_impl = 2131689498;
			
			public const int lb_shadow_normal = 2131689851;
			
			public const int lb_slide_transition_value = 2131689499;
			
			public const int left = 2131689600;
			
			public const int light = 2131689552;
			
			public const int line1 = 2131689514;
			
			public const int line3 = 2131689515;
			
			public const int listMode = 2131689553;
			
			public const int list_item = 2131689656;
			
			public const int loadingImage = 2131689861;
			
			public const int loadingProgressBar = 2131689859;
			
			public const int loadingProgressWheel = 2131689862;
			
			public const int logo = 2131689806;
			
			public const int main = 2131689593;
			
			public const int mainOnly = 2131689588;
			
			public const int main_icon = 2131689799;
			
			public const int main_image = 2131689785;
			
			public const int masked = 2131689910;
			
			public const int maxLines = 2131689599;
			
			public const int mediaItemActionsContainer = 2131689840;
			
			public const int mediaItemDetails = 2131689836;
			
			public const int mediaItemDuration = 2131689839;
			
			public const int mediaItemName = 2131689838;
			
			public const int mediaItemNumberViewFlipper = 2131689837;
			
			public const int mediaItemRow = 2131689835;
			
			public const int mediaListHeader = 2131689796;
			
			public const int mediaRowSelector = 2131689834;
			
			public const int mediaRowSeparator = 2131689832;
			
			public const int media_actions = 2131689895;
			
			public const int message = 2131689749;
			
			public const int middle = 2131689571;
			
			public const int mini = 2131689619;
			
			public const int monthView = 2131689627;
			
			public const int more_actions_dock = 2131689812;
			
			public const int mr_art = 2131689875;
			
			public const int mr_chooser_list = 2131689864;
			
			public const int mr_chooser_route_desc = 2131689867;
			
			public const int mr_chooser_route_icon = 2131689865;
			
			public const int mr_chooser_route_name = 2131689866;
			
			public const int mr_chooser_title = 2131689863;
			
			public const int mr_close = 2131689872;
			
			public const int mr_control_divider = 2131689878;
			
			public const int mr_control_playback_ctrl = 2131689884;
			
			public const int mr_control_subtitle = 2131689887;
			
			public const int mr_control_title = 2131689886;
			
			public const int mr_control_title_container = 2131689885;
			
			public const int mr_custom_control = 2131689873;
			
			public const int mr_default_control = 2131689874;
			
			public const int mr_dialog_area = 2131689869;
			
			public const int mr_expandable_area = 2131689868;
			
			public const int mr_group_expand_collapse = 2131689888;
			
			public const int mr_media_main_control = 2131689876;
			
			public const int mr_name = 2131689871;
			
			public const int mr_playback_control = 2131689877;
			
			public const int mr_title_bar = 2131689870;
			
			public const int mr_volume_control = 2131689879;
			
			public const int mr_volume_group_list = 2131689880;
			
			public const int mr_volume_item_icon = 2131689882;
			
			public const int mr_volume_slider = 2131689883;
			
			public const int multiply = 2131689562;
			
			public const int navigation_header_container = 2131689710;
			
			public const int navigator_container = 2131689802;
			
			public const int never = 2131689581;
			
			public const int next = 2131689720;
			
			public const int nextArrow = 2131689721;
			
			public const int none = 2131689541;
			
			public const int normal = 2131689542;
			
			public const int notification_background = 2131689903;
			
			public const int notification_main_column = 2131689898;
			
			public const int notification_main_column_container = 2131689897;
			
			public const int off = 2131689641;
			
			public const int on = 2131689642;
			
			public const int onTouch = 2131689643;
			
			public const int onboarding_fragment_root = 2131689797;
			
			public const int one = 2131689632;
			
			public const int oval = 2131689647;
			
			public const int page_container = 2131689800;
			
			public const int page_indicator = 2131689803;
			
			public const int pager = 2131689717;
			
			public const int parallax = 2131689612;
			
			public const int parentPanel = 2131689660;
			
			public const int parent_matrix = 2131689502;
			
			public const int paused = 2131689794;
			
			public const int picker = 2131689807;
			
			public const int pin = 2131689613;
			
			public const int playback_controls_dock = 2131689823;
			
			public const int playback_fragment_background = 2131689822;
			
			public const int playback_fragment_root = 2131689821;
			
			public const int playback_progress = 2131689810;
			
			public const int playing = 2131689795;
			
			public const int prev = 2131689718;
			
			public const int prevArrow = 2131689719;
			
			public const int progress_circular = 2131689478;
			
			public const int progress_horizontal = 2131689479;
			
			public const int radio = 2131689676;
			
			public const int rectangle = 2131689648;
			
			public const int right = 2131689601;
			
			public const int right_icon = 2131689902;
			
			public const int right_side = 2131689899;
			
			public const int row_content = 2131689790;
			
			public const int row_header = 2131689747;
			
			public const int row_header_description = 2131689831;
			
			public const int satellite = 2131689543;
			
			public const int save_image_matrix = 2131689503;
			
			public const int save_non_transition_alpha = 2131689504;
			
			public const int save_scale_type = 2131689505;
			
			public const int scale_frame = 2131689727;
			
			public const int screen = 2131689563;
			
			public const int scroll = 2131689606;
			
			public const int scrollIndicatorDown = 2131689666;
			
			public const int scrollIndicatorUp = 2131689662;
			
			public const int scrollView = 2131689663;
			
			public const int scrollable = 2131689621;
			
			public const int search_badge = 2131689687;
			
			public const int search_bar = 2131689686;
			
			public const int search_button = 2131689688;
			
			public const int search_close_btn = 2131689693;
			
			public const int search_edit_frame = 2131689689;
			
			public const int search_go_btn = 2131689695;
			
			public const int search_mag_icon = 2131689690;
			
			public const int search_orb = 2131689850;
			
			public const int search_plate = 2131689691;
			
			public const int search_src_text = 2131689692;
			
			public const int search_voice_btn = 2131689696;
			
			public const int secondary_controls_dock = 2131689819;
			
			public const int select_dialog_listview = 2131689697;
			
			public const int selected = 2131689590;
			
			public const int separate_time = 2131689829;
			
			public const int separator = 2131689809;
			
			public const int shortcut = 2131689675;
			
			public const int showCustom = 2131689557;
			
			public const int showHome = 2131689558;
			
			public const int showTitle = 2131689559;
			
			public const int sliding_tabs = 2131689907;
			
			public const int smallLabel = 2131689702;
			
			public const int snackbar_action = 2131689709;
			
			public const int snackbar_text = 2131689708;
			
			public const int snap = 2131689607;
			
			public const int spacer = 2131689659;
			
			public const int split_action_bar = 2131689480;
			
			public const int src_atop = 2131689564;
			
			public const int src_in = 2131689565;
			
			public const int src_over = 2131689566;
			
			public const int standard = 2131689548;
			
			public const int start = 2131689602;
			
			public const int status_bar_latest_event_content = 2131689894;
			
			public const int submenuarrow = 2131689677;
			
			public const int submit_area = 2131689694;
			
			public const int surface_view = 2131689637;
			
			public const int tabMode = 2131689554;
			
			public const int tag_transition_group = 2131689516;
			
			public const int terrain = 2131689544;
			
			public const int text = 2131689517;
			
			public const int text2 = 2131689518;
			
			public const int textSpacerNoButtons = 2131689665;
			
			public const int textSpacerNoTitle = 2131689664;
			
			public const int textViewStatus = 2131689860;
			
			public const int text_input_password_toggle = 2131689715;
			
			public const int textinput_counter = 2131689511;
			
			public const int textinput_error = 2131689512;
			
			public const int texture_view = 2131689638;
			
			public const int thumbs_row = 2131689827;
			
			public const int time = 2131689900;
			
			public const int title = 2131689519;
			
			public const int titleDividerNoCustom = 2131689672;
			
			public const int title_badge = 2131689853;
			
			public const int title_orb = 2131689854;
			
			public const int title_template = 2131689670;
			
			public const int title_text = 2131689789;
			
			public const int toolbar = 2131689908;
			
			public const int top = 2131689584;
			
			public const int topPanel = 2131689669;
			
			public const int total_time = 2131689814;
			
			public const int touch_outside = 2131689706;
			
			public const int transitionPosition = 2131689500;
			
			public const int transition_current_scene = 2131689506;
			
			public const int transition_layout_save = 2131689507;
			
			public const int transition_position = 2131689508;
			
			public const int transition_scene_layoutid_cache = 2131689509;
			
			public const int transition_transform = 2131689510;
			
			public const int transport_row = 2131689828;
			
			public const int uniform = 2131689567;
			
			public const int up = 2131689481;
			
			public const int useLogo = 2131689560;
			
			public const int vertical = 2131689640;
			
			public const int video_surface = 2131689858;
			
			public const int video_surface_container = 2131689737;
			
			public const int view_offset_helper = 2131689513;
			
			public const int visible = 2131689909;
			
			public const int volume_item_container = 2131689881;
			
			public const int weekView = 2131689628;
			
			public const int wide = 2131689549;
			
			public const int withText = 2131689582;
			
			public const int workWeekView = 2131689629;
			
			public const int wrap_content = 2131689568;
			
			public const int zoom = 2131689636;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			public const int abc_config_activityDefaultDur = 2131558404;
			
			public const int abc_config_activityShortDur = 2131558405;
			
			public const int app_bar_elevation_anim_duration = 2131558443;
			
			public const int bottom_sheet_slide_duration = 2131558444;
			
			public const int cancel_button_image_alpha = 2131558406;
			
			public const int config_tooltipAnimTime = 2131558407;
			
			public const int default_circle_indicator_orientation = 2131558448;
			
			public const int design_snackbar_text_max_lines = 2131558442;
			
			public const int google_play_services_version = 2131558400;
			
			public const int hide_password_duration = 2131558445;
			
			public const int lb_browse_headers_transition_delay = 2131558410;
			
			public const int lb_browse_headers_transition_duration = 2131558411;
			
			public const int lb_browse_rows_anim_duration = 2131558412;
			
			public const int lb_card_activated_animation_duration = 2131558413;
			
			public const int lb_card_selected_animation_delay = 2131558414;
			
			public const int lb_card_selected_animation_duration = 2131558415;
			
			public const int lb_details_description_body_max_lines = 2131558416;
			
			public const int lb_details_description_body_min_lines = 2131558417;
			
			public const int lb_details_description_subtitle_max_lines = 2131558418;
			
			public const int lb_details_description_title_max_lines = 2131558419;
			
			public const int lb_error_message_max_lines = 2131558420;
			
			public const int lb_guidedactions_item_animation_duration = 2131558421;
			
			public const int lb_guidedactions_item_description_min_lines = 2131558422;
			
			public const int lb_guidedactions_item_title_max_lines = 2131558423;
			
			public const int lb_guidedactions_item_title_min_lines = 2131558424;
			
			public const int lb_guidedstep_activity_background_fade_duration_ms = 2131558425;
			
			public const int lb_onboarding_header_description_delay = 2131558426;
			
			public const int lb_onboarding_header_title_delay = 2131558427;
			
			public const int lb_playback_bg_fade_in_ms = 2131558428;
			
			public const int lb_playback_bg_fade_out_ms = 2131558429;
			
			public const int lb_playback_controls_fade_in_ms = 2131558430;
			
			public const int lb_playback_controls_fade_out_ms = 2131558431;
			
			public const int lb_playback_controls_show_time_ms = 2131558432;
			
			public const int lb_playback_description_fade_in_ms = 2131558433;
			
			public const int lb_playback_description_fade_out_ms = 2131558434;
			
			public const int lb_playback_rows_fade_delay_ms = 2131558435;
			
			public const int lb_playback_rows_fade_in_ms = 2131558436;
			
			public const int lb_playback_rows_fade_out_ms = 2131558437;
			
			public const int lb_search_bar_speech_mode_background_alpha = 2131558438;
			
			public const int lb_search_bar_text_mode_background_alpha = 2131558439;
			
			public const int lb_search_orb_pulse_duration_ms = 2131558440;
			
			public const int lb_search_orb_scale_duration_ms = 2131558441;
			
			public const int mr_controller_volume_group_list_animation_duration_ms = 2131558401;
			
			public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131558402;
			
			public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131558403;
			
			public const int show_password_duration = 2131558446;
			
			public const int slideEdgeEnd = 2131558408;
			
			public const int slideEdgeStart = 2131558409;
			
			public const int status_bar_notification_info_maxnum = 2131558447;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Interpolator {
			
			public const int mr_fast_out_slow_in = 2131230720;
			
			public const int mr_linear_out_slow_in = 2131230721;
			
			static Interpolator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator() {
			}
		}
		
		public class Layout {
			
			public const int abc_action_bar_title_item = 2130968576;
			
			public const int abc_action_bar_up_container = 2130968577;
			
			public const int abc_action_menu_item_layout = 2130968578;
			
			public const int abc_action_menu_layout = 2130968579;
			
			public const int abc_action_mode_bar = 2130968580;
			
			public const int abc_action_mode_close_item_material = 2130968581;
			
			public const int abc_activity_chooser_view = 2130968582;
			
			public const int abc_activity_chooser_view_list_item = 2130968583;
			
			public const int abc_alert_dialog_button_bar_material = 2130968584;
			
			public const int abc_alert_dialog_material = 2130968585;
			
			public const int abc_alert_dialog_title_material = 2130968586;
			
			public const int abc_dialog_title_material = 2130968587;
			
			public const int abc_expanded_menu_layout = 2130968588;
			
			public const int abc_list_menu_item_checkbox = 2130968589;
			
			public const int abc_list_menu_item_icon = 2130968590;
			
			public const int abc_list_menu_item_layout = 2130968591;
			
			public const int abc_list_menu_item_radio = 2130968592;
			
			public const int abc_popup_menu_header_item_layout = 2130968593;
			
			public const int abc_popup_menu_item_layout = 2130968594;
			
			public const int abc_screen_content_include = 2130968595;
			
			public const int abc_screen_simple = 2130968596;
			
			public const int abc_screen_simple_overlay_action_mode = 2130968597;
			
			public const int abc_screen_toolbar = 2130968598;
			
			public const int abc_search_dropdown_item_icons_2line = 2130968599;
			
			public const int abc_search_view = 2130968600;
			
			public const int abc_select_dialog_material = 2130968601;
			
			public const int crop_image_activity = 2130968602;
			
			public const int crop_image_view = 2130968603;
			
			public const int design_bottom_navigation_item = 2130968604;
			
			public const int design_bottom_sheet_dialog = 2130968605;
			
			public const int design_layout_snackbar = 2130968606;
			
			public const int design_layout_snackbar_include = 2130968607;
			
			public const int design_layout_tab_icon = 2130968608;
			
			public const int design_layout_tab_text = 2130968609;
			
			public const int design_menu_item_action_area = 2130968610;
			
			public const int design_navigation_item = 2130968611;
			
			public const int design_navigation_item_header = 2130968612;
			
			public const int design_navigation_item_separator = 2130968613;
			
			public const int design_navigation_item_subheader = 2130968614;
			
			public const int design_navigation_menu = 2130968615;
			
			public const int design_navigation_menu_item = 2130968616;
			
			public const int design_text_input_password_icon = 2130968617;
			
			public const int exo_list_divider = 2130968618;
			
			public const int exo_playback_control_view = 2130968619;
			
			public const int exo_player_control_view = 2130968620;
			
			public const int exo_player_view = 2130968621;
			
			public const int exo_simple_player_view = 2130968622;
			
			public const int exo_track_selection_dialog = 2130968623;
			
			public const int horizontal_viewpager = 2130968624;
			
			public const int lb_action_1_line = 2130968625;
			
			public const int lb_action_2_lines = 2130968626;
			
			public const int lb_background_window = 2130968627;
			
			public const int lb_browse_fragment = 2130968628;
			
			public const int lb_browse_title = 2130968629;
			
			public const int lb_control_bar = 2130968630;
			
			public const int lb_control_button_primary = 2130968631;
			
			public const int lb_control_button_secondary = 2130968632;
			
			public const int lb_details_description = 2130968633;
			
			public const int lb_details_fragment = 2130968634;
			
			public const int lb_details_overview = 2130968635;
			
			public const int lb_divider = 2130968636;
			
			public const int lb_error_fragment = 2130968637;
			
			public const int lb_fullwidth_details_overview = 2130968638;
			
			public const int lb_fullwidth_details_overview_logo = 2130968639;
			
			public const int lb_guidance = 2130968640;
			
			public const int lb_guidedactions = 2130968641;
			
			public const int lb_guidedactions_datepicker_item = 2130968642;
			
			public const int lb_guidedactions_item = 2130968643;
			
			public const int lb_guidedbuttonactions = 2130968644;
			
			public const int lb_guidedstep_background = 2130968645;
			
			public const int lb_guidedstep_fragment = 2130968646;
			
			public const int lb_header = 2130968647;
			
			public const int lb_headers_fragment = 2130968648;
			
			public const int lb_image_card_view = 2130968649;
			
			public const int lb_image_card_view_themed_badge_left = 2130968650;
			
			public const int lb_image_card_view_themed_badge_right = 2130968651;
			
			public const int lb_image_card_view_themed_content = 2130968652;
			
			public const int lb_image_card_view_themed_title = 2130968653;
			
			public const int lb_list_row = 2130968654;
			
			public const int lb_list_row_hovercard = 2130968655;
			
			public const int lb_media_item_number_view_flipper = 2130968656;
			
			public const int lb_media_list_header = 2130968657;
			
			public const int lb_onboarding_fragment = 2130968658;
			
			public const int lb_picker = 2130968659;
			
			public const int lb_picker_column = 2130968660;
			
			public const int lb_picker_item = 2130968661;
			
			public const int lb_picker_separator = 2130968662;
			
			public const int lb_playback_controls = 2130968663;
			
			public const int lb_playback_controls_row = 2130968664;
			
			public const int lb_playback_fragment = 2130968665;
			
			public const int lb_playback_now_playing_bars = 2130968666;
			
			public const int lb_playback_transport_controls = 2130968667;
			
			public const int lb_playback_transport_controls_row = 2130968668;
			
			public const int lb_row_container = 2130968669;
			
			public const int lb_row_header = 2130968670;
			
			public const int lb_row_media_item = 2130968671;
			
			public const int lb_row_media_item_action = 2130968672;
			
			public const int lb_rows_fragment = 2130968673;
			
			public const int lb_search_bar = 2130968674;
			
			public const int lb_search_fragment = 2130968675;
			
			public const int lb_search_orb = 2130968676;
			
			public const int lb_section_header = 2130968677;
			
			public const int lb_shadow = 2130968678;
			
			public const int lb_speech_orb = 2130968679;
			
			public const int lb_title_view = 2130968680;
			
			public const int lb_vertical_grid = 2130968681;
			
			public const int lb_vertical_grid_fragment = 2130968682;
			
			public const int lb_video_surface = 2130968683;
			
			public const int loading = 2130968684;
			
			public const int loadingimage = 2130968685;
			
			public const int loadingprogress = 2130968686;
			
			public const int mr_chooser_dialog = 2130968687;
			
			public const int mr_chooser_list_item = 2130968688;
			
			public const int mr_controller_material_dialog_b = 2130968689;
			
			public const int mr_controller_volume_item = 2130968690;
			
			public const int mr_playback_control = 2130968691;
			
			public const int mr_volume_control = 2130968692;
			
			public const int notification_action = 2130968693;
			
			public const int notification_action_tombstone = 2130968694;
			
			public const int notification_media_action = 2130968695;
			
			public const int notification_media_cancel_action = 2130968696;
			
			public const int notification_template_big_media = 2130968697;
			
			public const int notification_template_big_media_custom = 2130968698;
			
			public const int notification_template_big_media_narrow = 2130968699;
			
			public const int notification_template_big_media_narrow_custom = 2130968700;
			
			public const int notification_template_custom_big = 2130968701;
			
			public const int notification_template_icon_group = 2130968702;
			
			public const int notification_template_lines_media = 2130968703;
			
			public const int notification_template_media = 2130968704;
			
			public const int notification_template_media_custom = 2130968705;
			
			public const int notification_template_part_chronometer = 2130968706;
			
			public const int notification_template_part_time = 2130968707;
			
			public const int ScrollViewer = 2130968708;
			
			public const int select_dialog_item_material = 2130968709;
			
			public const int select_dialog_multichoice_material = 2130968710;
			
			public const int select_dialog_singlechoice_material = 2130968711;
			
			public const int support_simple_spinner_dropdown_item = 2130968712;
			
			public const int Tabbar = 2130968713;
			
			public const int Toolbar = 2130968714;
			
			public const int tooltip = 2130968715;
			
			public const int vertical_viewpager = 2130968716;
			
			public const int video_surface_fragment = 2130968717;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Menu {
			
			public const int crop_image_menu = 2131951616;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public class Mipmap {
			
			public const int ic_launcher = 2130903040;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public class Raw {
			
			public const int lb_voice_failure = 2131361792;
			
			public const int lb_voice_no_input = 2131361793;
			
			public const int lb_voice_open = 2131361794;
			
			public const int lb_voice_success = 2131361795;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
	}
}
#pragma warning restore 1591
