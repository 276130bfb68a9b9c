using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Support.Wear.Ambient;
using Android.Support.Wearable.Activity;
using Android.Widget;
using COREShared.CoreValue;
using COREShared;

namespace WelveDex
{
    [Activity(Label = "@string/app_name", MainLauncher = true)]
    public class MainActivity : WearableActivity, AmbientModeSupport.IAmbientCallbackProvider
    {
        TextView textView;

        public class CoreAmbientCallback : AmbientModeSupport.AmbientCallback
        {
            public override void OnEnterAmbient(Bundle ambientDetails)
            {
                base.OnEnterAmbient(ambientDetails);
            }
        }

        /// <summary>
        /// Explicit interface member that returns the same callback instance every time it is read.
        /// </summary>
        Android.Support.Wear.Ambient.AmbientModeSupport.AmbientCallback AmbientModeSupport.IAmbientCallbackProvider.AmbientCallback => _CoreAmbientCallback;

        readonly CoreAmbientCallback _CoreAmbientCallback = new CoreAmbientCallback();
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.main_activity);

            var permissionState = this.CheckSelfPermission(Manifest.Permission.BodySensors);
            // The request is made without waiting for the user's answer, so the service below can
            // start before the permission has been granted.
            if (permissionState == Android.Content.PM.Permission.Denied)
            {
                // You need to request user permission
                RequestPermissions(new string[] { Manifest.Permission.BodySensors }, 0);
            }
            textView = (TextView)FindViewById(Resource.Id.text);
            textView.SetText("Belnovel Sensor Data Collection", TextView.BufferType.Normal);

            // Starting the service here creates the DeviceClient, which in turn opens the Wearable
            // connection.
            StartService(new Intent(ApplicationContext, typeof(MessageReceiverService)));
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

    }

    [BroadcastReceiver(Enabled = true)]

    [IntentFilter(new[] { Intent.ActionBootCompleted })]
    public class BootReceiver : BroadcastReceiver
    {

        // NewTask is needed because this context is not an Activity, and starting an activity from
        // it without that flag throws.
        public override void OnReceive(Context context, Intent intent)
        {
            context.StartActivity(new Intent(context, typeof(MainActivity)).AddFlags(ActivityFlags.NewTask));

        }
    }
}
