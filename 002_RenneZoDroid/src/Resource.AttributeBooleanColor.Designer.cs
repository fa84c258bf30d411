#pragma warning disable 1591

namespace RenneZo.Droid
{
	public partial class Resource
	{
		public partial class Attribute
		{
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Attribute()
			{
			}
		}
		public class Boolean
		{
			public const int abc_action_bar_embed_tabs = 2131820544;
			public const int abc_allow_stacked_button_bar = 2131820545;
			public const int abc_config_actionMenuItemAllCaps = 2131820546;
			public const int abc_config_closeDialogWhenTouchOutside = 2131820547;
			public const int abc_config_showMenuShortcutsWhenKeyboardPresent = 2131820548;
			public const int default_circle_indicator_centered = 2131820549;
			public const int default_circle_indicator_snap = 2131820550;
			static Boolean()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Boolean()
			{
			}
		}
		public class Color
		{
			public const int abc_background_cache_hint_selector_material_dark = 2131427475;
			public const int abc_background_cache_hint_selector_material_light = 2131427476;
			public const int abc_btn_colored_borderless_text_material = 2131427477;
			public const int abc_btn_colored_text_material = 2131427478;
			public const int abc_color_highlight_material = 2131427479;
			public const int abc_hint_foreground_material_dark = 2131427480;
			public const int abc_hint_foreground_material_light = 2131427481;
			public const int abc_input_method_navigation_guard = 2131427340;
			public const int abc_primary_text_disable_only_material_dark = 2131427482;
			public const int abc_primary_text_disable_only_material_light = 2131427483;
			public const int abc_primary_text_material_dark = 2131427484;
			public const int abc_primary_text_material_light = 2131427485;
			public const int abc_search_url_text = 2131427486;
			public const int abc_search_url_text_normal = 2131427341;
			public const int abc_search_url_text_pressed = 2131427342;
			public const int abc_search_url_text_selected = 2131427343;
			public const int abc_secondary_text_material_dark = 2131427487;
			public const int abc_secondary_text_material_light = 2131427488;
			public const int abc_tint_btn_checkable = 2131427489;
			public const int abc_tint_default = 2131427490;
			public const int abc_tint_edittext = 2131427491;
			public const int abc_tint_seek_thumb = 2131427492;
			public const int abc_tint_spinner = 2131427493;
			public const int abc_tint_switch_track = 2131427494;
			public const int accent_material_dark = 2131427344;
			public const int accent_material_light = 2131427345;
			public const int background_floating_material_dark = 2131427346;
			public const int background_floating_material_light = 2131427347;
			public const int background_material_dark = 2131427348;
			public const int background_material_light = 2131427349;
			public const int bright_foreground_disabled_material_dark = 2131427350;
			public const int bright_foreground_disabled_material_light = 2131427351;
			public const int bright_foreground_inverse_material_dark = 2131427352;
			public const int bright_foreground_inverse_material_light = 2131427353;
			public const int bright_foreground_material_dark = 2131427354;
			public const int bright_foreground_material_light = 2131427355;
			public const int button_material_dark = 2131427356;
			public const int button_material_light = 2131427357;
			public const int cardview_dark_background = 2131427336;
			public const int cardview_light_background = 2131427337;
			public const int cardview_shadow_end_color = 2131427338;
			public const int cardview_shadow_start_color = 2131427339;
			public const int common_google_signin_btn_text_dark = 2131427495;
			public const int common_google_signin_btn_text_dark_default = 2131427328;
			public const int common_google_signin_btn_text_dark_disabled = 2131427329;
			public const int common_google_signin_btn_text_dark_focused = 2131427330;
			public const int common_google_signin_btn_text_dark_pressed = 2131427331;
			public const int common_google_signin_btn_text_light = 2131427496;
			public const int common_google_signin_btn_text_light_default = 2131427332;
			public const int common_google_signin_btn_text_light_disabled = 2131427333;
			public const int common_google_signin_btn_text_light_focused = 2131427334;
			public const int common_google_signin_btn_text_light_pressed = 2131427335;
			public const int common_google_signin_btn_tint = 2131427497;
			public const int default_circle_indicator_fill_color = 2131427472;
			public const int default_circle_indicator_page_color = 2131427473;
			public const int default_circle_indicator_stroke_color = 2131427474;
			public const int design_bottom_navigation_shadow_color = 2131427451;
			public const int design_error = 2131427498;
			public const int design_fab_shadow_end_color = 2131427452;
			public const int design_fab_shadow_mid_color = 2131427453;
			public const int design_fab_shadow_start_color = 2131427454;
			public const int design_fab_stroke_end_inner_color = 2131427455;
			public const int design_fab_stroke_end_outer_color = 2131427456;
			public const int design_fab_stroke_top_inner_color = 2131427457;
			public const int design_fab_stroke_top_outer_color = 2131427458;
			public const int design_snackbar_background_color = 2131427459;
			public const int design_tint_password_toggle = 2131427499;
			public const int dim_foreground_disabled_material_dark = 2131427358;
			public const int dim_foreground_disabled_material_light = 2131427359;
			public const int dim_foreground_material_dark = 2131427360;
			public const int dim_foreground_material_light = 2131427361;
			public const int error_color_material = 2131427362;
			public const int exo_edit_mode_background_color = 2131427462;
			public const int exo_error_message_background_color = 2131427463;
			public const int foreground_material_dark = 2131427363;
			public const int foreground_material_light = 2131427364;
			public const int highlighted_text_material_dark = 2131427365;
			public const int highlighted_text_material_light = 2131427366;
			public const int lb_action_text_color = 2131427399;
			public const int lb_background_protection = 2131427400;
			public const int lb_basic_card_bg_color = 2131427401;
			public const int lb_basic_card_content_text_color = 2131427402;
			public const int lb_basic_card_info_bg_color = 2131427403;
			public const int lb_basic_card_title_text_color = 2131427404;
			public const int lb_browse_header_color = 2131427405;
			public const int lb_browse_header_description_color = 2131427406;
			public const int lb_browse_title_color = 2131427407;
			public const int lb_control_button_color = 2131427408;
			public const int lb_control_button_text = 2131427409;
			public const int lb_default_brand_color = 2131427410;
			public const int lb_default_brand_color_dark = 2131427411;
			public const int lb_default_search_color = 2131427412;
			public const int lb_default_search_icon_color = 2131427413;
			public const int lb_details_description_body_color = 2131427414;
			public const int lb_details_description_color = 2131427415;
			public const int lb_details_overview_bg_color = 2131427416;
			public const int lb_error_background_color_opaque = 2131427417;
			public const int lb_error_background_color_translucent = 2131427418;
			public const int lb_error_message = 2131427419;
			public const int lb_grey = 2131427420;
			public const int lb_guidedactions_background = 2131427421;
			public const int lb_guidedactions_background_dark = 2131427422;
			public const int lb_guidedactions_item_unselected_text_color = 2131427423;
			public const int lb_list_item_unselected_text_color = 2131427424;
			public const int lb_media_background_color = 2131427425;
			public const int lb_page_indicator_arrow_background = 2131427426;
			public const int lb_page_indicator_arrow_shadow = 2131427427;
			public const int lb_page_indicator_dot = 2131427428;
			public const int lb_playback_background_progress_color = 2131427429;
			public const int lb_playback_controls_background_dark = 2131427430;
			public const int lb_playback_controls_background_light = 2131427431;
			public const int lb_playback_controls_time_text_color = 2131427432;
			public const int lb_playback_icon_highlight_no_theme = 2131427433;
			public const int lb_playback_media_row_highlight_color = 2131427434;
			public const int lb_playback_media_row_separator_highlight_color = 2131427435;
			public const int lb_playback_now_playing_bar_color = 2131427436;
			public const int lb_playback_progress_color_no_theme = 2131427437;
			public const int lb_playback_secondary_progress_color = 2131427438;
			public const int lb_search_bar_hint = 2131427439;
			public const int lb_search_bar_hint_speech_mode = 2131427440;
			public const int lb_search_bar_text = 2131427441;
			public const int lb_search_bar_text_speech_mode = 2131427442;
			public const int lb_search_plate_hint_text_color = 2131427443;
			public const int lb_speech_orb_not_recording = 2131427444;
			public const int lb_speech_orb_not_recording_icon = 2131427445;
			public const int lb_speech_orb_not_recording_pulsed = 2131427446;
			public const int lb_speech_orb_recording = 2131427447;
			public const int lb_tv_white = 2131427448;
			public const int lb_view_dim_mask_color = 2131427449;
			public const int material_blue_grey_800 = 2131427367;
			public const int material_blue_grey_900 = 2131427368;
			public const int material_blue_grey_950 = 2131427369;
			public const int material_deep_teal_200 = 2131427370;
			public const int material_deep_teal_500 = 2131427371;
			public const int material_grey_100 = 2131427372;
			public const int material_grey_300 = 2131427373;
			public const int material_grey_50 = 2131427374;
			public const int material_grey_600 = 2131427375;
			public const int material_grey_800 = 2131427376;
			public const int material_grey_850 = 2131427377;
			public const int material_grey_900 = 2131427378;
			public const int notification_action_color_filter = 2131427460;
			public const int notification_icon_bg_color = 2131427461;
			public const int notification_material_background_media_default_color = 2131427450;
			public const int primary_dark_material_dark = 2131427379;
			public const int primary_dark_material_light = 2131427380;
			public const int primary_material_dark = 2131427381;
			public const int primary_material_light = 2131427382;
			public const int primary_text_default_material_dark = 2131427383;
			public const int primary_text_default_material_light = 2131427384;
			public const int primary_text_disabled_material_dark = 2131427385;
			public const int primary_text_disabled_material_light = 2131427386;
			public const int ripple_material_dark = 2131427387;
			public const int ripple_material_light = 2131427388;
			public const int secondary_text_default_material_dark = 2131427389;
			public const int secondary_text_default_material_light = 2131427390;
			public const int secondary_text_disabled_material_dark = 2131427391;
			public const int secondary_text_disabled_material_light = 2131427392;
			public const int switch_thumb_disabled_material_dark = 2131427393;
			public const int switch_thumb_disabled_material_light = 2131427394;
			public const int switch_thumb_material_dark = 2131427500;
			public const int switch_thumb_material_light = 2131427501;
			public const int switch_thumb_normal_material_dark = 2131427395;
			public const int switch_thumb_normal_material_light = 2131427396;
			public const int tooltip_background_dark = 2131427397;
			public const int tooltip_background_light = 2131427398;
			public const int vpi__background_holo_dark = 2131427464;
			public const int vpi__background_holo_light = 2131427465;
			public const int vpi__bright_foreground_disabled_holo_dark = 2131427468;
			public const int vpi__bright_foreground_disabled_holo_light = 2131427469;
			public const int vpi__bright_foreground_holo_dark = 2131427466;
			public const int vpi__bright_foreground_holo_light = 2131427467;
			public const int vpi__bright_foreground_inverse_holo_dark = 2131427470;
			public const int vpi__bright_foreground_inverse_holo_light = 2131427471;
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Color()
			{
			}
		}
	}
}
#pragma warning restore 1591
