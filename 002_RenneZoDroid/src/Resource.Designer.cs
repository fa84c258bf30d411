#pragma warning disable 1591

namespace RenneZo.Droid {
	
	
	public partial class Resource {
		
		public Resource() {
		}
		
		public class Animation {
			
			public const int abc_fade_in = 2131034112;
			
			public const int abc_fade_out = 2131034113;
			
			public const int abc_grow_fade_in_from_bottom = 2131034114;
			
			public const int abc_popup_enter = 2131034115;
			
			public const int abc_popup_exit = 2131034116;
			
			public const int abc_shrink_fade_out_from_bottom = 2131034117;
			
			public const int abc_slide_in_bottom = 2131034118;
			
			public const int abc_slide_in_top = 2131034119;
			
			public const int abc_slide_out_bottom = 2131034120;
			
			public const int abc_slide_out_top = 2131034121;
			
			public const int design_bottom_sheet_slide_in = 2131034122;
			
			public const int design_bottom_sheet_slide_out = 2131034123;
			
			public const int design_snackbar_in = 2131034124;
			
			public const int design_snackbar_out = 2131034125;
			
			public const int lb_decelerator_2 = 2131034126;
			
			public const int lb_decelerator_4 = 2131034127;
			
			public const int tooltip_enter = 2131034128;
			
			public const int tooltip_exit = 2131034129;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Animator {
			
			public const int design_appbar_state_list_animator = 2131099648;
			
			public const int lb_guidedactions_item_pressed = 2131099649;
			
			public const int lb_guidedactions_item_unpressed = 2131099650;
			
			public const int lb_guidedstep_slide_down = 2131099651;
			
			public const int lb_guidedstep_slide_up = 2131099652;
			
			public const int lb_onboarding_description_enter = 2131099653;
			
			public const int lb_onboarding_logo_enter = 2131099654;
			
			public const int lb_onboarding_logo_exit = 2131099655;
			
			public const int lb_onboarding_page_indicator_enter = 2131099656;
			
			public const int lb_onboarding_page_indicator_fade_in = 2131099657;
			
			public const int lb_onboarding_page_indicator_fade_out = 2131099658;
			
			public const int lb_onboarding_start_button_fade_in = 2131099659;
			
			public const int lb_onboarding_start_button_fade_out = 2131099660;
			
			public const int lb_onboarding_title_enter = 2131099661;
			
			public const int lb_playback_bg_fade_in = 2131099662;
			
			public const int lb_playback_bg_fade_out = 2131099663;
			
			public const int lb_playback_controls_fade_in = 2131099664;
			
			public const int lb_playback_controls_fade_out = 2131099665;
			
			public const int lb_playback_description_fade_in = 2131099666;
			
			public const int lb_playback_description_fade_out = 2131099667;
			
			public const int lb_playback_rows_fade_in = 2131099668;
			
			public const int lb_playback_rows_fade_out = 2131099669;
			
			static Animator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animator() {
			}
		}
	}
}
#pragma warning restore 1591
