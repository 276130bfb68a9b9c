// Stand-in for Android.Content.Intent, IntentFilter and ActivityFlags.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; }

        internal Type Component { get; }

        /// <summary>
        /// The URI is dropped, unlike Android's Intent, which keeps it as the intent's data.
        /// </summary>
        public Intent SetData(Android.Net.Uri data) => this;

        /// <summary>The host runs each app's activities in one task, so launch flags change nothing.</summary>
        public Intent AddFlags(ActivityFlags flags) => this;

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent PutExtra(string name, int value) => Put(name, value);

        Intent Put(string name, object value)
        {
            extras[name] = value;
            return this;
        }

        public bool HasExtra(string name) => extras.ContainsKey(name);

        public string GetStringExtra(string name) => extras.GetValueOrDefault(name) as string;

        public bool GetBooleanExtra(string name, bool defaultValue) => extras.GetValueOrDefault(name) is bool value ? value : defaultValue;

        public int GetIntExtra(string name, int defaultValue) => extras.GetValueOrDefault(name) is int value ? value : defaultValue;
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action)
        {
            Actions = new[] { action };
        }

        internal string[] Actions { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 268435456
    }
}
