#pragma warning disable 1591

namespace RenneZo.Droid {
	
	
	public partial class Resource {
		
		public partial class Style {
			
			static Style() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public partial class Transition {
			
			public const int lb_browse_enter_transition = 2131165184;
			
			public const int lb_browse_entrance_transition = 2131165185;
			
			public const int lb_browse_headers_in = 2131165186;
			
			public const int lb_browse_headers_out = 2131165187;
			
			public const int lb_browse_return_transition = 2131165188;
			
			public const int lb_details_enter_transition = 2131165189;
			
			public const int lb_details_return_transition = 2131165190;
			
			public const int lb_enter_transition = 2131165191;
			
			public const int lb_guidedstep_activity_enter = 2131165192;
			
			public const int lb_guidedstep_activity_enter_bottom = 2131165193;
			
			public const int lb_return_transition = 2131165194;
			
			public const int lb_shared_element_enter_transition = 2131165195;
			
			public const int lb_shared_element_return_transition = 2131165196;
			
			public const int lb_title_in = 2131165197;
			
			public const int lb_title_out = 2131165198;
			
			public const int lb_vertical_grid_enter_transition = 2131165199;
			
			public const int lb_vertical_grid_entrance_transition = 2131165200;
			
			public const int lb_vertical_grid_return_transition = 2131165201;
			
			static Transition() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Transition() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7f090000
			public const int file_paths = 2131296256;
			
			static Xml() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
