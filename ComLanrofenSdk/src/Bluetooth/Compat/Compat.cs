using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk.Bluetooth.Compat {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.compat']/class[@name='ScanSettingsCompat']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/bluetooth/compat/ScanSettingsCompat", DoNotGenerateAcw=true)]
	public class ScanSettingsCompat : global::Java.Lang.Object {
		/// <summary>
		/// The JNI class name must match the Register attribute; every member lookup for this type
		/// goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/bluetooth/compat/ScanSettingsCompat", typeof (ScanSettingsCompat));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// This is the only constructor, so C# cannot create one; instances come from Java and wrap
		/// an existing reference.
		/// </summary>
		protected ScanSettingsCompat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.compat']/class[@name='ScanFilterCompat']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/bluetooth/compat/ScanFilterCompat", DoNotGenerateAcw=true)]
	public class ScanFilterCompat : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/bluetooth/compat/ScanFilterCompat", typeof (ScanFilterCompat));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// As with ScanSettingsCompat, instances exist only as wrappers of Java objects.
		/// </summary>
		protected ScanFilterCompat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
