#pragma warning disable 1591

namespace WelveDex {
	
	
	/// <summary>
	/// Aapt generated class that contains references to all resources for the app.
	/// </summary>
	public partial class Resource {
		
		public partial class Id {
			
			// aapt resource value: 0x7f080000
			public const int text = 2131230720;
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f0b0000
			public const int main_activity = 2131427328;
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f0e0000
			public const int app_name = 2131623936;
			
			private String() {
			}
		}
	}
}
