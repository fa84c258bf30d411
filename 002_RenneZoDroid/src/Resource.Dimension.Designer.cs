#pragma warning disable 1591

namespace RenneZo.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		public partial class Dimension
		{	
			// aapt resource value: 0x7f0e001b
			public const int abc_action_bar_content_inset_material = 2131623963;
			
			// aapt resource value: 0x7f0e001c
			public const int abc_action_bar_content_inset_with_nav = 2131623964;
			
			// aapt resource value: 0x7f0e0010
			public const int abc_action_bar_default_height_material = 2131623952;
			
			// aapt resource value: 0x7f0e001d
			public const int abc_action_bar_default_padding_end_material = 2131623965;
			
			// aapt resource value: 0x7f0e001e
			public const int abc_action_bar_default_padding_start_material = 2131623966;
			
			// aapt resource value: 0x7f0e0020
			public const int abc_action_bar_elevation_material = 2131623968;
			
			// aapt resource value: 0x7f0e0021
			public const int abc_action_bar_icon_vertical_padding_material = 2131623969;
			
			// aapt resource value: 0x7f0e0022
			public const int abc_action_bar_overflow_padding_end_material = 2131623970;
			
			// aapt resource value: 0x7f0e0023
			public const int abc_action_bar_overflow_padding_start_material = 2131623971;
			
			// aapt resource value: 0x7f0e0011
			public const int abc_action_bar_progress_bar_size = 2131623953;
			
			// aapt resource value: 0x7f0e0024
			public const int abc_action_bar_stacked_max_height = 2131623972;
			
			// aapt resource value: 0x7f0e0025
			public const int abc_action_bar_stacked_tab_max_width = 2131623973;
			
			// aapt resource value: 0x7f0e0026
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131623974;
			
			// aapt resource value: 0x7f0e0027
			public const int abc_action_bar_subtitle_top_margin_material = 2131623975;
			
			// aapt resource value: 0x7f0e0028
			public const int abc_action_button_min_height_material = 2131623976;
			
			// aapt resource value: 0x7f0e0029
			public const int abc_action_button_min_width_material = 2131623977;
			
			// aapt resource value: 0x7f0e002a
			public const int abc_action_button_min_width_overflow_material = 2131623978;
			
			// aapt resource value: 0x7f0e000f
			public const int abc_alert_dialog_button_bar_height = 2131623951;
			
			// aapt resource value: 0x7f0e002b
			public const int abc_button_inset_horizontal_material = 2131623979;
			
			// aapt resource value: 0x7f0e002c
			public const int abc_button_inset_vertical_material = 2131623980;
			
			// aapt resource value: 0x7f0e002d
			public const int abc_button_padding_horizontal_material = 2131623981;
			
			// aapt resource value: 0x7f0e002e
			public const int abc_button_padding_vertical_material = 2131623982;
			
			// aapt resource value: 0x7f0e002f
			public const int abc_cascading_menus_min_smallest_width = 2131623983;
			
			// aapt resource value: 0x7f0e0014
			public const int abc_config_prefDialogWidth = 2131623956;
			
			// aapt resource value: 0x7f0e0030
			public const int abc_control_corner_material = 2131623984;
			
			// aapt resource value: 0x7f0e0031
			public const int abc_control_inset_material = 2131623985;
			
			// aapt resource value: 0x7f0e0032
			public const int abc_control_padding_material = 2131623986;
			
			// aapt resource value: 0x7f0e0015
			public const int abc_dialog_fixed_height_major = 2131623957;
			
			// aapt resource value: 0x7f0e0016
			public const int abc_dialog_fixed_height_minor = 2131623958;
			
			// aapt resource value: 0x7f0e0017
			public const int abc_dialog_fixed_width_major = 2131623959;
			
			// aapt resource value: 0x7f0e0018
			public const int abc_dialog_fixed_width_minor = 2131623960;
			
			// aapt resource value: 0x7f0e0033
			public const int abc_dialog_list_padding_bottom_no_buttons = 2131623987;
			
			// aapt resource value: 0x7f0e0034
			public const int abc_dialog_list_padding_top_no_title = 2131623988;
			
			// aapt resource value: 0x7f0e0019
			public const int abc_dialog_min_width_major = 2131623961;
			
			// aapt resource value: 0x7f0e001a
			public const int abc_dialog_min_width_minor = 2131623962;
			
			// aapt resource value: 0x7f0e0035
			public const int abc_dialog_padding_material = 2131623989;
			
			// aapt resource value: 0x7f0e0036
			public const int abc_dialog_padding_top_material = 2131623990;
			
			// aapt resource value: 0x7f0e0037
			public const int abc_dialog_title_divider_material = 2131623991;
			
			// aapt resource value: 0x7f0e0038
			public const int abc_disabled_alpha_material_dark = 2131623992;
			
			// aapt resource value: 0x7f0e0039
			public const int abc_disabled_alpha_material_light = 2131623993;
			
			// aapt resource value: 0x7f0e003a
			public const int abc_dropdownitem_icon_width = 2131623994;
			
			// aapt resource value: 0x7f0e003b
			public const int abc_dropdownitem_text_padding_left = 2131623995;
			
			// aapt resource value: 0x7f0e003c
			public const int abc_dropdownitem_text_padding_right = 2131623996;
			
			// aapt resource value: 0x7f0e003d
			public const int abc_edit_text_inset_bottom_material = 2131623997;
			
			// aapt resource value: 0x7f0e003e
			public const int abc_edit_text_inset_horizontal_material = 2131623998;
			
			// aapt resource value: 0x7f0e003f
			public const int abc_edit_text_inset_top_material = 2131623999;
			
			// aapt resource value: 0x7f0e0040
			public const int abc_floating_window_z = 2131624000;
			
			// aapt resource value: 0x7f0e0041
			public const int abc_list_item_padding_horizontal_material = 2131624001;
			
			// aapt resource value: 0x7f0e0042
			public const int abc_panel_menu_list_width = 2131624002;
			
			// aapt resource value: 0x7f0e0043
			public const int abc_progress_bar_height_material = 2131624003;
			
			// aapt resource value: 0x7f0e0044
			public const int abc_search_view_preferred_height = 2131624004;
			
			// aapt resource value: 0x7f0e0045
			public const int abc_search_view_preferred_width = 2131624005;
			
			// aapt resource value: 0x7f0e0046
			public const int abc_seekbar_track_background_height_material = 2131624006;
			
			// aapt resource value: 0x7f0e0047
			public const int abc_seekbar_track_progress_height_material = 2131624007;
			
			// aapt resource value: 0x7f0e0048
			public const int abc_select_dialog_padding_start_material = 2131624008;
			
			// aapt resource value: 0x7f0e001f
			public const int abc_switch_padding = 2131623967;
			
			// aapt resource value: 0x7f0e0049
			public const int abc_text_size_body_1_material = 2131624009;
			
			// aapt resource value: 0x7f0e004a
			public const int abc_text_size_body_2_material = 2131624010;
			
			// aapt resource value: 0x7f0e004b
			public const int abc_text_size_button_material = 2131624011;
			
			// aapt resource value: 0x7f0e004c
			public const int abc_text_size_caption_material = 2131624012;
			
			// aapt resource value: 0x7f0e004d
			public const int abc_text_size_display_1_material = 2131624013;
			
			// aapt resource value: 0x7f0e004e
			public const int abc_text_size_display_2_material = 2131624014;
			
			// aapt resource value: 0x7f0e004f
			public const int abc_text_size_display_3_material = 2131624015;
			
			// aapt resource value: 0x7f0e0050
			public const int abc_text_size_display_4_material = 2131624016;
			
			// aapt resource value: 0x7f0e0051
			public const int abc_text_size_headline_material = 2131624017;
			
			// aapt resource value: 0x7f0e0052
			public const int abc_text_size_large_material = 2131624018;
			
			// aapt resource value: 0x7f0e0053
			public const int abc_text_size_medium_material = 2131624019;
			
			// aapt resource value: 0x7f0e0054
			public const int abc_text_size_menu_header_material = 2131624020;
			
			// aapt resource value: 0x7f0e0055
			public const int abc_text_size_menu_material = 2131624021;
			
			// aapt resource value: 0x7f0e0056
			public const int abc_text_size_small_material = 2131624022;
			
			// aapt resource value: 0x7f0e0057
			public const int abc_text_size_subhead_material = 2131624023;
			
			// aapt resource value: 0x7f0e0012
			public const int abc_text_size_subtitle_material_toolbar = 2131623954;
			
			// aapt resource value: 0x7f0e0058
			public const int abc_text_size_title_material = 2131624024;
			
			// aapt resource value: 0x7f0e0013
			public const int abc_text_size_title_material_toolbar = 2131623955;
			
			// aapt resource value: 0x7f0e0193
			public const int activity_horizontal_margin = 2131624339;
			
			// aapt resource value: 0x7f0e0194
			public const int activity_vertical_margin = 2131624340;
			
			// aapt resource value: 0x7f0e000c
			public const int cardview_compat_inset_shadow = 2131623948;
			
			// aapt resource value: 0x7f0e000d
			public const int cardview_default_elevation = 2131623949;
			
			// aapt resource value: 0x7f0e000e
			public const int cardview_default_radius = 2131623950;
			
			// aapt resource value: 0x7f0e017a
			public const int compat_button_inset_horizontal_material = 2131624314;
			
			// aapt resource value: 0x7f0e017b
			public const int compat_button_inset_vertical_material = 2131624315;
			
			// aapt resource value: 0x7f0e017c
			public const int compat_button_padding_horizontal_material = 2131624316;
			
			// aapt resource value: 0x7f0e017d
			public const int compat_button_padding_vertical_material = 2131624317;
			
			// aapt resource value: 0x7f0e017e
			public const int compat_control_corner_material = 2131624318;
			
			// aapt resource value: 0x7f0e0195
			public const int date_text_size = 2131624341;
			
			// aapt resource value: 0x7f0e0196
			public const int date_text_tab_size = 2131624342;
			
			// aapt resource value: 0x7f0e019d
			public const int default_circle_indicator_radius = 2131624349;
			
			// aapt resource value: 0x7f0e019e
			public const int default_circle_indicator_stroke_width = 2131624350;
			
			// aapt resource value: 0x7f0e0158
			public const int design_appbar_elevation = 2131624280;
			
			// aapt resource value: 0x7f0e0159
			public const int design_bottom_navigation_active_item_max_width = 2131624281;
			
			// aapt resource value: 0x7f0e015a
			public const int design_bottom_navigation_active_text_size = 2131624282;
			
			// aapt resource value: 0x7f0e015b
			public const int design_bottom_navigation_elevation = 2131624283;
			
			// aapt resource value: 0x7f0e015c
			public const int design_bottom_navigation_height = 2131624284;
			
			// aapt resource value: 0x7f0e015d
			public const int design_bottom_navigation_item_max_width = 2131624285;
			
			// aapt resource value: 0x7f0e015e
			public const int design_bottom_navigation_item_min_width = 2131624286;
			
			// aapt resource value: 0x7f0e015f
			public const int design_bottom_navigation_margin = 2131624287;
			
			// aapt resource value: 0x7f0e0160
			public const int design_bottom_navigation_shadow_height = 2131624288;
			
			// aapt resource value: 0x7f0e0161
			public const int design_bottom_navigation_text_size = 2131624289;
			
			// aapt resource value: 0x7f0e0162
			public const int design_bottom_sheet_modal_elevation = 2131624290;
			
			// aapt resource value: 0x7f0e0163
			public const int design_bottom_sheet_peek_height_min = 2131624291;
			
			// aapt resource value: 0x7f0e0164
			public const int design_fab_border_width = 2131624292;
			
			// aapt resource value: 0x7f0e0165
			public const int design_fab_elevation = 2131624293;
			
			// aapt resource value: 0x7f0e0166
			public const int design_fab_image_size = 2131624294;
			
			// aapt resource value: 0x7f0e0167
			public const int design_fab_size_mini = 2131624295;
			
			// aapt resource value: 0x7f0e0168
			public const int design_fab_size_normal = 2131624296;
			
			// aapt resource value: 0x7f0e0169
			public const int design_fab_translation_z_pressed = 2131624297;
			
			// aapt resource value: 0x7f0e016a
			public const int design_navigation_elevation = 2131624298;
			
			// aapt resource value: 0x7f0e016b
			public const int design_navigation_icon_padding = 2131624299;
			
			// aapt resource value: 0x7f0e016c
			public const int design_navigation_icon_size = 2131624300;
			
			// aapt resource value: 0x7f0e0150
			public const int design_navigation_max_width = 2131624272;
			
			// aapt resource value: 0x7f0e016d
			public const int design_navigation_padding_bottom = 2131624301;
			
			// aapt resource value: 0x7f0e016e
			public const int design_navigation_separator_vertical_padding = 2131624302;
			
			// aapt resource value: 0x7f0e0151
			public const int design_snackbar_action_inline_max_width = 2131624273;
			
			// aapt resource value: 0x7f0e0152
			public const int design_snackbar_background_corner_radius = 2131624274;
			
			// aapt resource value: 0x7f0e016f
			public const int design_snackbar_elevation = 2131624303;
			
			// aapt resource value: 0x7f0e0153
			public const int design_snackbar_extra_spacing_horizontal = 2131624275;
			
			// aapt resource value: 0x7f0e0154
			public const int design_snackbar_max_width = 2131624276;
			
			// aapt resource value: 0x7f0e0155
			public const int design_snackbar_min_width = 2131624277;
			
			// aapt resource value: 0x7f0e0170
			public const int design_snackbar_padding_horizontal = 2131624304;
			
			// aapt resource value: 0x7f0e0171
			public const int design_snackbar_padding_vertical = 2131624305;
			
			// aapt resource value: 0x7f0e0156
			public const int design_snackbar_padding_vertical_2lines = 2131624278;
			
			// aapt resource value: 0x7f0e0172
			public const int design_snackbar_text_size = 2131624306;
			
			// aapt resource value: 0x7f0e0173
			public const int design_tab_max_width = 2131624307;
			
			// aapt resource value: 0x7f0e0157
			public const int design_tab_scrollable_min_width = 2131624279;
			
			// aapt resource value: 0x7f0e0174
			public const int design_tab_text_size = 2131624308;
			
			// aapt resource value: 0x7f0e0175
			public const int design_tab_text_size_2line = 2131624309;
			
			// aapt resource value: 0x7f0e0059
			public const int disabled_alpha_material_dark = 2131624025;
			
			// aapt resource value: 0x7f0e005a
			public const int disabled_alpha_material_light = 2131624026;
			
			// aapt resource value: 0x7f0e019b
			public const int exo_media_button_height = 2131624347;
			
			// aapt resource value: 0x7f0e019c
			public const int exo_media_button_width = 2131624348;
			
			// aapt resource value: 0x7f0e0000
			public const int fastscroll_default_thickness = 2131623936;
			
			// aapt resource value: 0x7f0e0001
			public const int fastscroll_margin = 2131623937;
			
			// aapt resource value: 0x7f0e0002
			public const int fastscroll_minimum_range = 2131623938;
			
			// aapt resource value: 0x7f0e005b
			public const int highlight_alpha_material_colored = 2131624027;
			
			// aapt resource value: 0x7f0e005c
			public const int highlight_alpha_material_dark = 2131624028;
			
			// aapt resource value: 0x7f0e005d
			public const int highlight_alpha_material_light = 2131624029;
			
			// aapt resource value: 0x7f0e005e
			public const int hint_alpha_material_dark = 2131624030;
			
			// aapt resource value: 0x7f0e005f
			public const int hint_alpha_material_light = 2131624031;
			
			// aapt resource value: 0x7f0e0060
			public const int hint_pressed_alpha_material_dark = 2131624032;
			
			// aapt resource value: 0x7f0e0061
			public const int hint_pressed_alpha_material_light = 2131624033;
			
			// aapt resource value: 0x7f0e0003
			public const int item_touch_helper_max_drag_scroll_per_frame = 2131623939;
			
			// aapt resource value: 0x7f0e0004
			public const int item_touch_helper_swipe_escape_max_velocity = 2131623940;
			
			// aapt resource value: 0x7f0e0005
			public const int item_touch_helper_swipe_escape_velocity = 2131623941;
			
			// aapt resource value: 0x7f0e018a
			public const int label_font_size = 2131624330;
			
			// aapt resource value: 0x7f0e006b
			public const int lb_action_1_line_height = 2131624043;
			
			// aapt resource value: 0x7f0e006c
			public const int lb_action_2_lines_height = 2131624044;
			
			// aapt resource value: 0x7f0e006d
			public const int lb_action_button_corner_radius = 2131624045;
			
			// aapt resource value: 0x7f0e006e
			public const int lb_action_icon_margin = 2131624046;
			
			// aapt resource value: 0x7f0e006f
			public const int lb_action_padding_horizontal = 2131624047;
			
			// aapt resource value: 0x7f0e0070
			public const int lb_action_text_size = 2131624048;
			
			// aapt resource value: 0x7f0e0071
			public const int lb_action_with_icon_padding_end = 2131624049;
			
			// aapt resource value: 0x7f0e0072
			public const int lb_action_with_icon_padding_start = 2131624050;
			
			// aapt resource value: 0x7f0e0073
			public const int lb_basic_card_content_text_size = 2131624051;
			
			// aapt resource value: 0x7f0e0074
			public const int lb_basic_card_info_badge_margin = 2131624052;
			
			// aapt resource value: 0x7f0e0075
			public const int lb_basic_card_info_badge_size = 2131624053;
			
			// aapt resource value: 0x7f0e0076
			public const int lb_basic_card_info_height = 2131624054;
			
			// aapt resource value: 0x7f0e0077
			public const int lb_basic_card_info_height_no_content = 2131624055;
			
			// aapt resource value: 0x7f0e0078
			public const int lb_basic_card_info_padding_bottom = 2131624056;
			
			// aapt resource value: 0x7f0e0079
			public const int lb_basic_card_info_padding_horizontal = 2131624057;
			
			// aapt resource value: 0x7f0e007a
			public const int lb_basic_card_info_padding_top = 2131624058;
			
			// aapt resource value: 0x7f0e007b
			public const int lb_basic_card_info_text_margin = 2131624059;
			
			// aapt resource value: 0x7f0e007c
			public const int lb_basic_card_main_height = 2131624060;
			
			// aapt resource value: 0x7f0e007d
			public const int lb_basic_card_main_width = 2131624061;
			
			// aapt resource value: 0x7f0e007e
			public const int lb_basic_card_title_text_size = 2131624062;
			
			// aapt resource value: 0x7f0e007f
			public const int lb_browse_expanded_row_no_hovercard_bottom_padding = 2131624063;
			
			// aapt resource value: 0x7f0e0080
			public const int lb_browse_expanded_selected_row_top_padding = 2131624064;
			
			// aapt resource value: 0x7f0e0081
			public const int lb_browse_header_description_text_size = 2131624065;
			
			// aapt resource value: 0x7f0e0082
			public const int lb_browse_header_fading_length = 2131624066;
			
			// aapt resource value: 0x7f0e0083
			public const int lb_browse_header_height = 2131624067;
			
			// aapt resource value: 0x7f0e0084
			public const int lb_browse_header_padding_end = 2131624068;
			
			// aapt resource value: 0x7f0e0085
			public const int lb_browse_header_select_duration = 2131624069;
			
			// aapt resource value: 0x7f0e0086
			public const int lb_browse_header_select_scale = 2131624070;
			
			// aapt resource value: 0x7f0e0087
			public const int lb_browse_header_text_size = 2131624071;
			
			// aapt resource value: 0x7f0e0088
			public const int lb_browse_headers_vertical_spacing = 2131624072;
			
			// aapt resource value: 0x7f0e0089
			public const int lb_browse_headers_width = 2131624073;
			
			// aapt resource value: 0x7f0e008a
			public const int lb_browse_headers_z = 2131624074;
			
			// aapt resource value: 0x7f0e008b
			public const int lb_browse_item_horizontal_spacing = 2131624075;
			
			// aapt resource value: 0x7f0e008c
			public const int lb_browse_item_vertical_spacing = 2131624076;
			
			// aapt resource value: 0x7f0e008d
			public const int lb_browse_padding_bottom = 2131624077;
			
			// aapt resource value: 0x7f0e008e
			public const int lb_browse_padding_end = 2131624078;
			
			// aapt resource value: 0x7f0e008f
			public const int lb_browse_padding_start = 2131624079;
			
			// aapt resource value: 0x7f0e0090
			public const int lb_browse_padding_top = 2131624080;
			
			// aapt resource value: 0x7f0e0091
			public const int lb_browse_row_hovercard_description_font_size = 2131624081;
			
			// aapt resource value: 0x7f0e0092
			public const int lb_browse_row_hovercard_max_width = 2131624082;
			
			// aapt resource value: 0x7f0e0093
			public const int lb_browse_row_hovercard_title_font_size = 2131624083;
			
			// aapt resource value: 0x7f0e0094
			public const int lb_browse_rows_fading_edge = 2131624084;
			
			// aapt resource value: 0x7f0e0095
			public const int lb_browse_rows_margin_start = 2131624085;
			
			// aapt resource value: 0x7f0e0096
			public const int lb_browse_rows_margin_top = 2131624086;
			
			// aapt resource value: 0x7f0e0097
			public const int lb_browse_section_header_text_size = 2131624087;
			
			// aapt resource value: 0x7f0e0098
			public const int lb_browse_selected_row_top_padding = 2131624088;
			
			// aapt resource value: 0x7f0e0099
			public const int lb_browse_title_height = 2131624089;
			
			// aapt resource value: 0x7f0e009a
			public const int lb_browse_title_icon_height = 2131624090;
			
			// aapt resource value: 0x7f0e009b
			public const int lb_browse_title_icon_max_width = 2131624091;
			
			// aapt resource value: 0x7f0e009c
			public const int lb_browse_title_text_size = 2131624092;
			
			// aapt resource value: 0x7f0e009d
			public const int lb_control_button_diameter = 2131624093;
			
			// aapt resource value: 0x7f0e009e
			public const int lb_control_button_height = 2131624094;
			
			// aapt resource value: 0x7f0e009f
			public const int lb_control_button_secondary_diameter = 2131624095;
			
			// aapt resource value: 0x7f0e00a0
			public const int lb_control_button_secondary_height = 2131624096;
			
			// aapt resource value: 0x7f0e00a1
			public const int lb_control_button_text_size = 2131624097;
			
			// aapt resource value: 0x7f0e00a2
			public const int lb_control_icon_height = 2131624098;
			
			// aapt resource value: 0x7f0e00a3
			public const int lb_control_icon_width = 2131624099;
			
			// aapt resource value: 0x7f0e00a4
			public const int lb_details_cover_drawable_parallax_movement = 2131624100;
			
			// aapt resource value: 0x7f0e00a5
			public const int lb_details_description_body_line_spacing = 2131624101;
			
			// aapt resource value: 0x7f0e00a6
			public const int lb_details_description_body_text_size = 2131624102;
			
			// aapt resource value: 0x7f0e00a7
			public const int lb_details_description_subtitle_text_size = 2131624103;
			
			// aapt resource value: 0x7f0e00a8
			public const int lb_details_description_title_baseline = 2131624104;
			
			// aapt resource value: 0x7f0e00a9
			public const int lb_details_description_title_line_spacing = 2131624105;
			
			// aapt resource value: 0x7f0e00aa
			public const int lb_details_description_title_padding_adjust_bottom = 2131624106;
			
			// aapt resource value: 0x7f0e00ab
			public const int lb_details_description_title_padding_adjust_top = 2131624107;
			
			// aapt resource value: 0x7f0e00ac
			public const int lb_details_description_title_resized_text_size = 2131624108;
			
			// aapt resource value: 0x7f0e00ad
			public const int lb_details_description_title_text_size = 2131624109;
			
			// aapt resource value: 0x7f0e00ae
			public const int lb_details_description_under_subtitle_baseline_margin = 2131624110;
			
			// aapt resource value: 0x7f0e00af
			public const int lb_details_description_under_title_baseline_margin = 2131624111;
			
			// aapt resource value: 0x7f0e00b0
			public const int lb_details_overview_action_items_spacing = 2131624112;
			
			// aapt resource value: 0x7f0e00b1
			public const int lb_details_overview_action_select_duration = 2131624113;
			
			// aapt resource value: 0x7f0e00b2
			public const int lb_details_overview_actions_fade_size = 2131624114;
			
			// aapt resource value: 0x7f0e00b3
			public const int lb_details_overview_actions_height = 2131624115;
			
			// aapt resource value: 0x7f0e00b4
			public const int lb_details_overview_actions_padding_end = 2131624116;
			
			// aapt resource value: 0x7f0e00b5
			public const int lb_details_overview_actions_padding_start = 2131624117;
			
			// aapt resource value: 0x7f0e00b6
			public const int lb_details_overview_description_margin_bottom = 2131624118;
			
			// aapt resource value: 0x7f0e00b7
			public const int lb_details_overview_description_margin_end = 2131624119;
			
			// aapt resource value: 0x7f0e00b8
			public const int lb_details_overview_description_margin_start = 2131624120;
			
			// aapt resource value: 0x7f0e00b9
			public const int lb_details_overview_description_margin_top = 2131624121;
			
			// aapt resource value: 0x7f0e00ba
			public const int lb_details_overview_height_large = 2131624122;
			
			// aapt resource value: 0x7f0e00bb
			public const int lb_details_overview_height_small = 2131624123;
			
			// aapt resource value: 0x7f0e00bc
			public const int lb_details_overview_image_margin_horizontal = 2131624124;
			
			// aapt resource value: 0x7f0e00bd
			public const int lb_details_overview_image_margin_vertical = 2131624125;
			
			// aapt resource value: 0x7f0e00be
			public const int lb_details_overview_margin_bottom = 2131624126;
			
			// aapt resource value: 0x7f0e00bf
			public const int lb_details_overview_margin_end = 2131624127;
			
			// aapt resource value: 0x7f0e00c0
			public const int lb_details_overview_margin_start = 2131624128;
			
			// aapt resource value: 0x7f0e00c1
			public const int lb_details_overview_z = 2131624129;
			
			// aapt resource value: 0x7f0e00c2
			public const int lb_details_rows_align_top = 2131624130;
			
			// aapt resource value: 0x7f0e00c3
			public const int lb_details_v2_actions_height = 2131624131;
			
			// aapt resource value: 0x7f0e00c4
			public const int lb_details_v2_align_pos_for_actions = 2131624132;
			
			// aapt resource value: 0x7f0e00c5
			public const int lb_details_v2_align_pos_for_description = 2131624133;
			
			// aapt resource value: 0x7f0e00c6
			public const int lb_details_v2_blank_height = 2131624134;
			
			// aapt resource value: 0x7f0e00c7
			public const int lb_details_v2_card_height = 2131624135;
			
			// aapt resource value: 0x7f0e00c8
			public const int lb_details_v2_description_margin_end = 2131624136;
			
			// aapt resource value: 0x7f0e00c9
			public const int lb_details_v2_description_margin_start = 2131624137;
			
			// aapt resource value: 0x7f0e00ca
			public const int lb_details_v2_description_margin_top = 2131624138;
			
			// aapt resource value: 0x7f0e00cb
			public const int lb_details_v2_left = 2131624139;
			
			// aapt resource value: 0x7f0e00cc
			public const int lb_details_v2_logo_margin_start = 2131624140;
			
			// aapt resource value: 0x7f0e00cd
			public const int lb_details_v2_logo_max_height = 2131624141;
			
			// aapt resource value: 0x7f0e00ce
			public const int lb_details_v2_logo_max_width = 2131624142;
			
			// aapt resource value: 0x7f0e00cf
			public const int lb_error_image_max_height = 2131624143;
			
			// aapt resource value: 0x7f0e00d0
			public const int lb_error_message_max_width = 2131624144;
			
			// aapt resource value: 0x7f0e00d1
			public const int lb_error_message_text_size = 2131624145;
			
			// aapt resource value: 0x7f0e00d2
			public const int lb_error_under_image_baseline_margin = 2131624146;
			
			// aapt resource value: 0x7f0e00d3
			public const int lb_error_under_message_baseline_margin = 2131624147;
			
			// aapt resource value: 0x7f0e00d4
			public const int lb_guidedactions_elevation = 2131624148;
			
			// aapt resource value: 0x7f0e00d5
			public const int lb_guidedactions_item_bottom_padding = 2131624149;
			
			// aapt resource value: 0x7f0e00d6
			public const int lb_guidedactions_item_checkmark_diameter = 2131624150;
			
			// aapt resource value: 0x7f0e00d7
			public const int lb_guidedactions_item_delimiter_padding = 2131624151;
			
			// aapt resource value: 0x7f0e00d8
			public const int lb_guidedactions_item_description_font_size = 2131624152;
			
			// aapt resource value: 0x7f0e00d9
			public const int lb_guidedactions_item_end_padding = 2131624153;
			
			// aapt resource value: 0x7f0e00da
			public const int lb_guidedactions_item_icon_height = 2131624154;
			
			// aapt resource value: 0x7f0e00db
			public const int lb_guidedactions_item_icon_width = 2131624155;
			
			// aapt resource value: 0x7f0e00dc
			public const int lb_guidedactions_item_space_between_title_and_description = 2131624156;
			
			// aapt resource value: 0x7f0e00dd
			public const int lb_guidedactions_item_start_padding = 2131624157;
			
			// aapt resource value: 0x7f0e00de
			public const int lb_guidedactions_item_text_width = 2131624158;
			
			// aapt resource value: 0x7f0e00df
			public const int lb_guidedactions_item_text_width_no_icon = 2131624159;
			
			// aapt resource value: 0x7f0e00e0
			public const int lb_guidedactions_item_title_font_size = 2131624160;
			
			// aapt resource value: 0x7f0e00e1
			public const int lb_guidedactions_item_top_padding = 2131624161;
			
			// aapt resource value: 0x7f0e00e2
			public const int lb_guidedactions_list_padding_end = 2131624162;
			
			// aapt resource value: 0x7f0e00e3
			public const int lb_guidedactions_list_padding_start = 2131624163;
			
			// aapt resource value: 0x7f0e00e4
			public const int lb_guidedactions_list_vertical_spacing = 2131624164;
			
			// aapt resource value: 0x7f0e00e5
			public const int lb_guidedactions_section_shadow_width = 2131624165;
			
			// aapt resource value: 0x7f0e00e6
			public const int lb_guidedactions_sublist_bottom_margin = 2131624166;
			
			// aapt resource value: 0x7f0e00e7
			public const int lb_guidedactions_sublist_padding_bottom = 2131624167;
			
			// aapt resource value: 0x7f0e00e8
			public const int lb_guidedactions_sublist_padding_top = 2131624168;
			
			// aapt resource value: 0x7f0e00e9
			public const int lb_guidedactions_vertical_padding = 2131624169;
			
			// aapt resource value: 0x7f0e00ea
			public const int lb_guidedstep_slide_ime_distance = 2131624170;
			
			// aapt resource value: 0x7f0e00eb
			public const int lb_list_row_height = 2131624171;
			
			// aapt resource value: 0x7f0e00ec
			public const int lb_material_shadow_details_z = 2131624172;
			
			// aapt resource value: 0x7f0e00ed
			public const int lb_material_shadow_focused_z = 2131624173;
			
			// aapt resource value: 0x7f0e00ee
			public const int lb_material_shadow_normal_z = 2131624174;
			
			// aapt resource value: 0x7f0e00ef
			public const int lb_onboarding_content_margin_bottom = 2131624175;
			
			// aapt resource value: 0x7f0e00f0
			public const int lb_onboarding_content_margin_top = 2131624176;
			
			// aapt resource value: 0x7f0e00f1
			public const int lb_onboarding_content_width = 2131624177;
			
			// aapt resource value: 0x7f0e00f2
			public const int lb_onboarding_header_height = 2131624178;
			
			// aapt resource value: 0x7f0e00f3
			public const int lb_onboarding_header_margin_top = 2131624179;
			
			// aapt resource value: 0x7f0e00f4
			public const int lb_onboarding_navigation_height = 2131624180;
			
			// aapt resource value: 0x7f0e00f5
			public const int lb_onboarding_start_button_height = 2131624181;
			
			// aapt resource value: 0x7f0e00f6
			public const int lb_onboarding_start_button_margin_bottom = 2131624182;
			
			// aapt resource value: 0x7f0e006a
			public const int lb_onboarding_start_button_translation_offset = 2131624042;
			
			// aapt resource value: 0x7f0e00f7
			public const int lb_page_indicator_arrow_gap = 2131624183;
			
			// aapt resource value: 0x7f0e00f8
			public const int lb_page_indicator_arrow_radius = 2131624184;
			
			// aapt resource value: 0x7f0e00f9
			public const int lb_page_indicator_arrow_shadow_offset = 2131624185;
			
			// aapt resource value: 0x7f0e00fa
			public const int lb_page_indicator_arrow_shadow_radius = 2131624186;
			
			// aapt resource value: 0x7f0e00fb
			public const int lb_page_indicator_dot_gap = 2131624187;
			
			// aapt resource value: 0x7f0e00fc
			public const int lb_page_indicator_dot_radius = 2131624188;
			
			// aapt resource value: 0x7f0e00fd
			public const int lb_playback_controls_card_height = 2131624189;
			
			// aapt resource value: 0x7f0e00fe
			public const int lb_playback_controls_child_margin_bigger = 2131624190;
			
			// aapt resource value: 0x7f0e00ff
			public const int lb_playback_controls_child_margin_biggest = 2131624191;
			
			// aapt resource value: 0x7f0e0100
			public const int lb_playback_controls_child_margin_default = 2131624192;
			
			// aapt resource value: 0x7f0e0101
			public const int lb_playback_controls_margin_bottom = 2131624193;
			
			// aapt resource value: 0x7f0e0102
			public const int lb_playback_controls_margin_end = 2131624194;
			
			// aapt resource value: 0x7f0e0103
			public const int lb_playback_controls_margin_start = 2131624195;
			
			// aapt resource value: 0x7f0e0104
			public const int lb_playback_controls_padding_bottom = 2131624196;
			
			// aapt resource value: 0x7f0e0105
			public const int lb_playback_controls_time_text_size = 2131624197;
			
			// aapt resource value: 0x7f0e0106
			public const int lb_playback_controls_z = 2131624198;
			
			// aapt resource value: 0x7f0e0107
			public const int lb_playback_current_time_margin_start = 2131624199;
			
			// aapt resource value: 0x7f0e0108
			public const int lb_playback_description_margin_end = 2131624200;
			
			// aapt resource value: 0x7f0e0109
			public const int lb_playback_description_margin_start = 2131624201;
			
			// aapt resource value: 0x7f0e010a
			public const int lb_playback_description_margin_top = 2131624202;
			
			// aapt resource value: 0x7f0e010b
			public const int lb_playback_major_fade_translate_y = 2131624203;
			
			// aapt resource value: 0x7f0e010c
			public const int lb_playback_media_item_radio_icon_size = 2131624204;
			
			// aapt resource value: 0x7f0e010d
			public const int lb_playback_media_radio_width_with_padding = 2131624205;
			
			// aapt resource value: 0x7f0e010e
			public const int lb_playback_media_row_details_selector_width = 2131624206;
			
			// aapt resource value: 0x7f0e010f
			public const int lb_playback_media_row_horizontal_padding = 2131624207;
			
			// aapt resource value: 0x7f0e0110
			public const int lb_playback_media_row_radio_selector_width = 2131624208;
			
			// aapt resource value: 0x7f0e0111
			public const int lb_playback_media_row_selector_round_rect_radius = 2131624209;
			
			// aapt resource value: 0x7f0e0112
			public const int lb_playback_media_row_separator_height = 2131624210;
			
			// aapt resource value: 0x7f0e0113
			public const int lb_playback_minor_fade_translate_y = 2131624211;
			
			// aapt resource value: 0x7f0e0114
			public const int lb_playback_now_playing_bar_height = 2131624212;
			
			// aapt resource value: 0x7f0e0115
			public const int lb_playback_now_playing_bar_left_margin = 2131624213;
			
			// aapt resource value: 0x7f0e0116
			public const int lb_playback_now_playing_bar_margin = 2131624214;
			
			// aapt resource value: 0x7f0e0117
			public const int lb_playback_now_playing_bar_top_margin = 2131624215;
			
			// aapt resource value: 0x7f0e0118
			public const int lb_playback_now_playing_bar_width = 2131624216;
			
			// aapt resource value: 0x7f0e0119
			public const int lb_playback_now_playing_view_size = 2131624217;
			
			// aapt resource value: 0x7f0e011a
			public const int lb_playback_other_rows_center_to_bottom = 2131624218;
			
			// aapt resource value: 0x7f0e011b
			public const int lb_playback_play_icon_size = 2131624219;
			
			// aapt resource value: 0x7f0e011c
			public const int lb_playback_time_padding_top = 2131624220;
			
			// aapt resource value: 0x7f0e011d
			public const int lb_playback_total_time_margin_end = 2131624221;
			
			// aapt resource value: 0x7f0e011e
			public const int lb_playback_transport_control_info_margin_bottom = 2131624222;
			
			// aapt resource value: 0x7f0e011f
			public const int lb_playback_transport_control_row_padding_bottom = 2131624223;
			
			// aapt resource value: 0x7f0e0120
			public const int lb_playback_transport_controlbar_margin_start = 2131624224;
			
			// aapt resource value: 0x7f0e0121
			public const int lb_playback_transport_hero_thumbs_height = 2131624225;
			
			// aapt resource value: 0x7f0e0122
			public const int lb_playback_transport_hero_thumbs_width = 2131624226;
			
			// aapt resource value: 0x7f0e0123
			public const int lb_playback_transport_image_height = 2131624227;
			
			// aapt resource value: 0x7f0e0124
			public const int lb_playback_transport_image_margin_end = 2131624228;
			
			// aapt resource value: 0x7f0e0125
			public const int lb_playback_transport_progressbar_active_bar_height = 2131624229;
			
			// aapt resource value: 0x7f0e0126
			public const int lb_playback_transport_progressbar_active_radius = 2131624230;
			
			// aapt resource value: 0x7f0e0127
			public const int lb_playback_transport_progressbar_bar_height = 2131624231;
			
			// aapt resource value: 0x7f0e0128
			public const int lb_playback_transport_progressbar_height = 2131624232;
			
			// aapt resource value: 0x7f0e0129
			public const int lb_playback_transport_thumbs_bottom_margin = 2131624233;
			
			// aapt resource value: 0x7f0e012a
			public const int lb_playback_transport_thumbs_height = 2131624234;
			
			// aapt resource value: 0x7f0e012b
			public const int lb_playback_transport_thumbs_margin = 2131624235;
			
			// aapt resource value: 0x7f0e012c
			public const int lb_playback_transport_thumbs_width = 2131624236;
			
			// aapt resource value: 0x7f0e012d
			public const int lb_playback_transport_time_margin = 2131624237;
			
			// aapt resource value: 0x7f0e012e
			public const int lb_playback_transport_time_margin_top = 2131624238;
			
			// aapt resource value: 0x7f0e012f
			public const int lb_rounded_rect_corner_radius = 2131624239;
			
			// aapt resource value: 0x7f0e0130
			public const int lb_search_bar_edit_text_margin_start = 2131624240;
			
			// aapt resource value: 0x7f0e0131
			public const int lb_search_bar_height = 2131624241;
			
			// aapt resource value: 0x7f0e0132
			public const int lb_search_bar_hint_margin_start = 2131624242;
			
			// aapt resource value: 0x7f0e0133
			public const int lb_search_bar_icon_height = 2131624243;
			
			// aapt resource value: 0x7f0e0134
			public const int lb_search_bar_icon_margin_start = 2131624244;
			
			// aapt resource value: 0x7f0e0135
			public const int lb_search_bar_icon_width = 2131624245;
			
			// aapt resource value: 0x7f0e0136
			public const int lb_search_bar_inner_margin_bottom = 2131624246;
			
			// aapt resource value: 0x7f0e0137
			public const int lb_search_bar_inner_margin_top = 2131624247;
			
			// aapt resource value: 0x7f0e0138
			public const int lb_search_bar_items_height = 2131624248;
			
			// aapt resource value: 0x7f0e0139
			public const int lb_search_bar_items_layout_margin_top = 2131624249;
			
			// aapt resource value: 0x7f0e013a
			public const int lb_search_bar_items_margin_start = 2131624250;
			
			// aapt resource value: 0x7f0e013b
			public const int lb_search_bar_items_width = 2131624251;
			
			// aapt resource value: 0x7f0e013c
			public const int lb_search_bar_padding_start = 2131624252;
			
			// aapt resource value: 0x7f0e013d
			public const int lb_search_bar_padding_top = 2131624253;
			
			// aapt resource value: 0x7f0e013e
			public const int lb_search_bar_speech_orb_margin_start = 2131624254;
			
			// aapt resource value: 0x7f0e013f
			public const int lb_search_bar_speech_orb_size = 2131624255;
			
			// aapt resource value: 0x7f0e0140
			public const int lb_search_bar_text_size = 2131624256;
			
			// aapt resource value: 0x7f0e0141
			public const int lb_search_bar_unfocused_text_size = 2131624257;
			
			// aapt resource value: 0x7f0e0142
			public const int lb_search_browse_row_padding_start = 2131624258;
			
			// aapt resource value: 0x7f0e0143
			public const int lb_search_browse_rows_align_top = 2131624259;
			
			// aapt resource value: 0x7f0e0144
			public const int lb_search_orb_focused_z = 2131624260;
			
			// aapt resource value: 0x7f0e0145
			public const int lb_search_orb_margin_bottom = 2131624261;
			
			// aapt resource value: 0x7f0e0146
			public const int lb_search_orb_margin_end = 2131624262;
			
			// aapt resource value: 0x7f0e0147
			public const int lb_search_orb_margin_start = 2131624263;
			
			// aapt resource value: 0x7f0e0148
			public const int lb_search_orb_margin_top = 2131624264;
			
			// aapt resource value: 0x7f0e0149
			public const int lb_search_orb_size = 2131624265;
			
			// aapt resource value: 0x7f0e014a
			public const int lb_search_orb_unfocused_z = 2131624266;
			
			// aapt resource value: 0x7f0e014b
			public const int lb_vertical_grid_padding_bottom = 2131624267;
			
			// aapt resource value: 0x7f0e0199
			public const int month_row_size = 2131624345;
			
			// aapt resource value: 0x7f0e019a
			public const int month_row_tab_size = 2131624346;
			
			// aapt resource value: 0x7f0e0197
			public const int month_text_size = 2131624343;
			
			// aapt resource value: 0x7f0e0198
			public const int month_text_tab_size = 2131624344;
			
			// aapt resource value: 0x7f0e0006
			public const int mr_controller_volume_group_list_item_height = 2131623942;
			
			// aapt resource value: 0x7f0e0007
			public const int mr_controller_volume_group_list_item_icon_size = 2131623943;
			
			// aapt resource value: 0x7f0e0008
			public const int mr_controller_volume_group_list_max_height = 2131623944;
			
			// aapt resource value: 0x7f0e000b
			public const int mr_controller_volume_group_list_padding_top = 2131623947;
			
			// aapt resource value: 0x7f0e0009
			public const int mr_dialog_fixed_width_major = 2131623945;
			
			// aapt resource value: 0x7f0e000a
			public const int mr_dialog_fixed_width_minor = 2131623946;
			
			// aapt resource value: 0x7f0e017f
			public const int notification_action_icon_size = 2131624319;
			
			// aapt resource value: 0x7f0e0180
			public const int notification_action_text_size = 2131624320;
			
			// aapt resource value: 0x7f0e0181
			public const int notification_big_circle_margin = 2131624321;
			
			// aapt resource value: 0x7f0e0177
			public const int notification_content_margin_start = 2131624311;
			
			// aapt resource value: 0x7f0e0182
			public const int notification_large_icon_height = 2131624322;
			
			// aapt resource value: 0x7f0e0183
			public const int notification_large_icon_width = 2131624323;
			
			// aapt resource value: 0x7f0e0178
			public const int notification_main_column_padding_top = 2131624312;
			
			// aapt resource value: 0x7f0e0179
			public const int notification_media_narrow_margin = 2131624313;
			
			// aapt resource value: 0x7f0e0184
			public const int notification_right_icon_size = 2131624324;
			
			// aapt resource value: 0x7f0e0176
			public const int notification_right_side_padding_top = 2131624310;
			
			// aapt resource value: 0x7f0e0185
			public const int notification_small_icon_background_padding = 2131624325;
			
			// aapt resource value: 0x7f0e0186
			public const int notification_small_icon_size_as_large = 2131624326;
			
			// aapt resource value: 0x7f0e0187
			public const int notification_subtext_size = 2131624327;
			
			// aapt resource value: 0x7f0e0188
			public const int notification_top_pad = 2131624328;
			
			// aapt resource value: 0x7f0e0189
			public const int notification_top_pad_large_text = 2131624329;
			
			// aapt resource value: 0x7f0e014c
			public const int picker_column_horizontal_padding = 2131624268;
			
			// aapt resource value: 0x7f0e014d
			public const int picker_item_height = 2131624269;
			
			// aapt resource value: 0x7f0e014e
			public const int picker_item_spacing = 2131624270;
			
			// aapt resource value: 0x7f0e014f
			public const int picker_separator_horizontal_padding = 2131624271;
			
			// aapt resource value: 0x7f0e018b
			public const int thumb_size = 2131624331;
			
			// aapt resource value: 0x7f0e018d
			public const int tick_size = 2131624333;
			
			// aapt resource value: 0x7f0e018f
			public const int tool_bottom = 2131624335;
			
			// aapt resource value: 0x7f0e0190
			public const int tool_left = 2131624336;
			
			// aapt resource value: 0x7f0e0191
			public const int tool_right = 2131624337;
			
			// aapt resource value: 0x7f0e018e
			public const int tool_top = 2131624334;
			
			// aapt resource value: 0x7f0e0062
			public const int tooltip_corner_radius = 2131624034;
			
			// aapt resource value: 0x7f0e0063
			public const int tooltip_horizontal_padding = 2131624035;
			
			// aapt resource value: 0x7f0e0064
			public const int tooltip_margin = 2131624036;
			
			// aapt resource value: 0x7f0e0065
			public const int tooltip_precise_anchor_extra_offset = 2131624037;
			
			// aapt resource value: 0x7f0e0066
			public const int tooltip_precise_anchor_threshold = 2131624038;
			
			// aapt resource value: 0x7f0e0192
			public const int tooltip_textsize = 2131624338;
			
			// aapt resource value: 0x7f0e0067
			public const int tooltip_vertical_padding = 2131624039;
			
			// aapt resource value: 0x7f0e0068
			public const int tooltip_y_offset_non_touch = 2131624040;
			
			// aapt resource value: 0x7f0e0069
			public const int tooltip_y_offset_touch = 2131624041;
			
			// aapt resource value: 0x7f0e018c
			public const int track_size = 2131624332;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
	}
}
#pragma warning restore 1591
