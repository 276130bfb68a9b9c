using Android.App;
using Android.OS;
using Android.Widget;
using Core.Droid.Belnovel;
using CoreHardware.CoreSensor;

namespace CoreHardware
{
    /// <summary>
    /// Shows the watch connection: the device's Wear node and whether the Wearable API is connected.
    /// </summary>
    [Activity(Label = "Android Wear")]
    public class AndroidWearActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.AndroidWear);
        }

        /// <summary>
        /// In async void, the awaits finish after OnResume returns, so the views are filled in
        /// later.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();
            var androidWearDevice = await AndroidWearDevice.GetAndroidWearDevice(ApplicationContext);
            FindViewById<TextView>(Resource.Id.deviceName).SetText(await androidWearDevice.GetDeviceName(), TextView.BufferType.Normal);
            // Reads the client state only at this moment; the text is not updated if the state
            // changes.
            FindViewById<TextView>(Resource.Id.connectionStatus).SetText(androidWearDevice.GetConnectionStatus() ? "Connected" : "Not connected", TextView.BufferType.Normal);
        }
    }
}
