// Stand-in for Android.Support.Wearable.Activity.WearableActivity and
// Android.Support.Wear.Ambient.AmbientModeSupport: the host's watch never goes ambient.
using Android.OS;
using Android.Runtime;

namespace Android.Support.Wearable.Activity
{
    public class WearableActivity : global::Android.App.Activity
    {
    }
}

namespace Android.Support.Wear.Ambient
{
    public class AmbientModeSupport : Java.Lang.Object
    {
        public interface IAmbientCallbackProvider : IJavaObject
        {
            AmbientCallback AmbientCallback { get; }
        }

        public abstract class AmbientCallback : Java.Lang.Object
        {
            public virtual void OnEnterAmbient(Bundle ambientDetails)
            {
            }
        }
    }
}
