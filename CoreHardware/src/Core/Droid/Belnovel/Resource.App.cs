#pragma warning disable 1591

// The resources of the app's own layouts that its code looks up, beside the generated Resource.designer.cs.
namespace Core.Droid.Belnovel {
	
	
	public partial class Resource {
		
		public partial class Id {
			
			// aapt resource value: 0x7f0b0000
			public const int buttonToWearable = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int connectionStatus = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public const int deviceName = 2131427330;
			
			/// <summary>
			/// Private, so Id only holds resource constants and is never instantiated.
			/// </summary>
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f0d0081
			public const int activity_main = 2131558529;
		}
	}
}
#pragma warning restore 1591
