// Stand-in for Android.Content.BroadcastReceiver and its manifest attribute; the host delivers
// broadcasts to registered receivers and to enabled manifest receivers whose filter matches.
using System;

namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);

        /// <summary>The host sends no sticky broadcasts.</summary>
        public bool IsInitialStickyBroadcast => false;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;
    }
}
