#pragma warning disable 1591

namespace RenneZo.Droid {
    public partial class Resource {

        public class String {
            
            public const int ApplicationName = 2131493006;
            
            public const int Hello = 2131493005;
            
            public const int Load_More = 2131493007;
            
            public const int NoSelectedDate = 2131492996;
            
            public const int No_Appointments = 2131492994;
            
            public const int SfPdfViewerCancel = 2131493004;
            
            public const int SfPdfViewerCopy = 2131492997;
            
            public const int SfPdfViewerHighlight = 2131492998;
            
            public const int SfPdfViewerHyperlinkMessage = 2131493002;
            
            public const int SfPdfViewerHyperlinkMessageTitle = 2131493001;
            
            public const int SfPdfViewerHyperlinkOpen = 2131493003;
            
            public const int SfPdfViewerStrikethrough = 2131493000;
            
            public const int SfPdfViewerUnderline = 2131492999;
            
            public const int all_day = 2131492995;
            
            public const int app_name = 2131492881;
            
            public const int cancel_drop = 2131493009;
            
            public const int load_more_items = 2131493008;
            
            public const int sfcalendar_inlineviewalldaytext = 2131493013;
            
            public const int sfcalendar_inlineviewnoappointmenttext = 2131493012;
            
            public const int library_name = 2131492993;
            
            public const int drop_above = 2131493010;
            
            public const int drop_below = 2131493011;
            
            public const int exo_controls_fastforward_description = 2131493014;
            
            public const int exo_controls_fullscreen_description = 2131493015;
            
            public const int exo_controls_next_description = 2131493016;
            
            public const int exo_controls_pause_description = 2131493017;
            
            public const int exo_controls_play_description = 2131493018;
            
            public const int exo_controls_previous_description = 2131493019;
            
            public const int exo_controls_repeat_all_description = 2131493020;
            
            public const int exo_controls_repeat_off_description = 2131493021;
            
            public const int exo_controls_repeat_one_description = 2131493022;
            
            public const int exo_controls_rewind_description = 2131493023;
            
            public const int exo_controls_shuffle_description = 2131493024;
            
            public const int exo_controls_stop_description = 2131493025;
            
            public const int exo_download_completed = 2131493026;
            
            public const int exo_download_description = 2131493027;
            
            public const int exo_download_downloading = 2131493028;
            
            public const int exo_download_failed = 2131493029;
            
            public const int exo_download_notification_channel_name = 2131493030;
            
            public const int exo_download_removing = 2131493031;
            
            public const int exo_item_list = 2131493032;
            
            public const int exo_track_bitrate = 2131493033;
            
            public const int exo_track_mono = 2131493034;
            
            public const int exo_track_resolution = 2131493035;
            
            public const int exo_track_selection_auto = 2131493036;
            
            public const int exo_track_selection_none = 2131493037;
            
            public const int exo_track_selection_title_audio = 2131493038;
            
            public const int exo_track_selection_title_text = 2131493039;
            
            public const int exo_track_selection_title_video = 2131493040;
            
            public const int exo_track_stereo = 2131493041;
            
            public const int exo_track_surround = 2131493042;
            
            public const int exo_track_surround_5_point_1 = 2131493043;
            
            public const int exo_track_surround_7_point_1 = 2131493044;
            
            public const int exo_track_unknown = 2131493045;
            
            public const int crop_image_activity_no_permissions = 2131493046;
            
            public const int crop_image_activity_title = 2131493047;
            
            public const int crop_image_menu_crop = 2131493048;
            
            public const int crop_image_menu_flip = 2131493049;
            
            public const int crop_image_menu_flip_horizontally = 2131493050;
            
            public const int crop_image_menu_flip_vertically = 2131493051;
            
            public const int crop_image_menu_rotate_left = 2131493052;
            
            public const int crop_image_menu_rotate_right = 2131493053;
            
            public const int pick_image_intent_chooser_title = 2131493054;
            
            public const int gcm_defaultSenderId = 2131493055;
            
            public const int firebase_database_url = 2131493056;
            
            public const int google_storage_bucket = 2131493057;
            
            public const int abc_font_family_body_1_material = 2131492921;
            
            public const int abc_font_family_body_2_material = 2131492922;
            
            public const int abc_font_family_button_material = 2131492923;
            
            public const int abc_font_family_caption_material = 2131492924;
            
            public const int abc_font_family_display_1_material = 2131492925;
            
            public const int abc_font_family_display_2_material = 2131492926;
            
            public const int abc_font_family_display_3_material = 2131492927;
            
            public const int abc_font_family_display_4_material = 2131492928;
            
            public const int abc_font_family_headline_material = 2131492929;
            
            public const int abc_font_family_menu_material = 2131492930;
            
            public const int abc_font_family_subhead_material = 2131492931;
            
            public const int abc_font_family_title_material = 2131492932;
            
            public const int lb_control_display_fast_forward_multiplier = 2131492933;
            
            public const int lb_control_display_rewind_multiplier = 2131492934;
            
            public const int lb_guidedaction_continue_title = 2131492935;
            
            public const int lb_guidedaction_finish_title = 2131492936;
            
            public const int lb_media_player_error = 2131492937;
            
            public const int lb_navigation_menu_contentDescription = 2131492938;
            
            public const int lb_onboarding_accessibility_next = 2131492939;
            
            public const int lb_onboarding_get_started = 2131492940;
            
            public const int lb_playback_controls_closed_captioning_disable = 2131492941;
            
            public const int lb_playback_controls_closed_captioning_enable = 2131492942;
            
            public const int lb_playback_controls_fast_forward = 2131492943;
            
            public const int lb_playback_controls_fast_forward_multiplier = 2131492944;
            
            public const int lb_playback_controls_hidden = 2131492945;
            
            public const int lb_playback_controls_high_quality_disable = 2131492946;
            
            public const int lb_playback_controls_high_quality_enable = 2131492947;
            
            public const int lb_playback_controls_more_actions = 2131492948;
            
            public const int lb_playback_controls_pause = 2131492949;
            
            public const int lb_playback_controls_picture_in_picture = 2131492950;
            
            public const int lb_playback_controls_play = 2131492951;
            
            public const int lb_playback_controls_repeat_all = 2131492952;
            
            public const int lb_playback_controls_repeat_none = 2131492953;
            
            public const int lb_playback_controls_repeat_one = 2131492954;
            
            public const int lb_playback_controls_rewind = 2131492955;
            
            public const int lb_playback_controls_rewind_multiplier = 2131492956;
            
            public const int lb_playback_controls_shown = 2131492957;
            
            public const int lb_playback_controls_shuffle_disable = 2131492958;
            
            public const int lb_playback_controls_shuffle_enable = 2131492959;
            
            public const int lb_playback_controls_skip_next = 2131492960;
            
            public const int lb_playback_controls_skip_previous = 2131492961;
            
            public const int lb_playback_controls_thumb_down = 2131492962;
            
            public const int lb_playback_controls_thumb_down_outline = 2131492963;
            
            public const int lb_playback_controls_thumb_up = 2131492964;
            
            public const int lb_playback_controls_thumb_up_outline = 2131492965;
            
            public const int lb_playback_time_separator = 2131492966;
            
            public const int lb_search_bar_hint = 2131492967;
            
            public const int lb_search_bar_hint_speech = 2131492968;
            
            public const int lb_search_bar_hint_with_title = 2131492969;
            
            public const int lb_search_bar_hint_with_title_speech = 2131492970;
            
            public const int orb_search_action = 2131492971;
            
            public const int lb_guidedactions_item_disabled_chevron_alpha = 2131492972;
            
            public const int lb_guidedactions_item_disabled_description_text_alpha = 2131492973;
            
            public const int lb_guidedactions_item_disabled_text_alpha = 2131492974;
            
            public const int lb_guidedactions_item_enabled_chevron_alpha = 2131492975;
            
            public const int lb_guidedactions_item_unselected_description_text_alpha = 2131492976;
            
            public const int lb_guidedactions_item_unselected_text_alpha = 2131492977;
            
            public const int lb_guidedactions_width_weight = 2131492978;
            
            public const int lb_guidedactions_width_weight_two_panels = 2131492979;
            
            public const int lb_guidedbuttonactions_width_weight = 2131492980;
            
            public const int lb_guidedstep_height_weight = 2131492981;
            
            public const int lb_guidedstep_height_weight_translucent = 2131492982;
            
            public const int lb_guidedstep_keyline = 2131492983;
            
            public const int appbar_scrolling_view_behavior = 2131492984;
            
            public const int bottom_sheet_behavior = 2131492985;
            
            public const int character_counter_pattern = 2131492986;
            
            public const int password_toggle_content_description = 2131492987;
            
            public const int path_password_eye = 2131492988;
            
            public const int path_password_eye_mask_strike_through = 2131492989;
            
            public const int path_password_eye_mask_visible = 2131492990;
            
            public const int path_password_strike_through = 2131492991;
            
            public const int status_bar_notification_info_overflow = 2131492992;
            
            public const int abc_action_bar_home_description = 2131492903;
            
            public const int abc_action_bar_up_description = 2131492904;
            
            public const int abc_action_menu_overflow_description = 2131492905;
            
            public const int abc_action_mode_done = 2131492906;
            
            public const int abc_activity_chooser_view_see_all = 2131492907;
            
            public const int abc_activitychooserview_choose_application = 2131492908;
            
            public const int abc_capital_off = 2131492909;
            
            public const int abc_capital_on = 2131492910;
            
            public const int abc_search_hint = 2131492911;
            
            public const int abc_searchview_description_clear = 2131492912;
            
            public const int abc_searchview_description_query = 2131492913;
            
            public const int abc_searchview_description_search = 2131492914;
            
            public const int abc_searchview_description_submit = 2131492915;
            
            public const int abc_searchview_description_voice = 2131492916;
            
            public const int abc_shareactionprovider_share_with = 2131492917;
            
            public const int abc_shareactionprovider_share_with_application = 2131492918;
            
            public const int abc_toolbar_collapse_description = 2131492919;
            
            public const int search_menu_title = 2131492920;
            
            public const int common_google_play_services_enable_button = 2131492864;
            
            public const int common_google_play_services_enable_text = 2131492865;
            
            public const int common_google_play_services_enable_title = 2131492866;
            
            public const int common_google_play_services_install_button = 2131492867;
            
            public const int common_google_play_services_install_text = 2131492868;
            
            public const int common_google_play_services_install_title = 2131492869;
            
            public const int common_google_play_services_notification_ticker = 2131492870;
            
            public const int common_google_play_services_unknown_issue = 2131492880;
            
            public const int common_google_play_services_unsupported_text = 2131492871;
            
            public const int common_google_play_services_update_button = 2131492872;
            
            public const int common_google_play_services_update_text = 2131492873;
            
            public const int common_google_play_services_update_title = 2131492874;
            
            public const int common_google_play_services_updating_text = 2131492875;
            
            public const int common_google_play_services_wear_update_text = 2131492876;
            
            public const int common_open_on_phone = 2131492877;
            
            public const int common_signin_button_text = 2131492878;
            
            public const int common_signin_button_text_long = 2131492879;
            
            public const int mr_button_content_description = 2131492882;
            
            public const int mr_cast_button_connected = 2131492883;
            
            public const int mr_cast_button_connecting = 2131492884;
            
            public const int mr_cast_button_disconnected = 2131492885;
            
            public const int mr_chooser_searching = 2131492886;
            
            public const int mr_chooser_title = 2131492887;
            
            public const int mr_controller_album_art = 2131492888;
            
            public const int mr_controller_casting_screen = 2131492889;
            
            public const int mr_controller_close_description = 2131492890;
            
            public const int mr_controller_collapse_group = 2131492891;
            
            public const int mr_controller_disconnect = 2131492892;
            
            public const int mr_controller_expand_group = 2131492893;
            
            public const int mr_controller_no_info_available = 2131492894;
            
            public const int mr_controller_no_media_selected = 2131492895;
            
            public const int mr_controller_pause = 2131492896;
            
            public const int mr_controller_play = 2131492897;
            
            public const int mr_controller_stop = 2131492898;
            
            public const int mr_controller_stop_casting = 2131492899;
            
            public const int mr_controller_volume_slider = 2131492900;
            
            public const int mr_system_route_name = 2131492901;
            
            public const int mr_user_route_category_name = 2131492902;

            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private String() {
            }
        }
    }
}
#pragma warning restore 1591
