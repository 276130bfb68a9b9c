// Stand-in for Android.Content.PM: the package manager answers from the app's own
// Properties/AndroidManifest.xml and its components; the host grants every permission.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Host;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        readonly AppProcess process;

        internal PackageManager(AppProcess process)
        {
            this.process = process;
        }

        public ResolveInfo ResolveActivity(Intent intent, PackageInfoFlags flags) =>
            process.Resolve(intent, typeof(Activity)) == null ? null : new ResolveInfo();

        /// <summary>
        /// The package name and flags are ignored; Android would look up the named package.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo
        {
            RequestedPermissions = process.Manifest.Root.Elements("uses-permission")
                .Select(e => (string)e.Attribute(AppProcess.AndroidNs + "name")).ToList()
        };
    }

    public class PackageInfo : Java.Lang.Object
    {
        public IList<string> RequestedPermissions { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
    }

    public enum PackageInfoFlags
    {
        Activities = 1,
        Permissions = 4096
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Locked = 14
    }

    public enum LaunchMode
    {
        SingleTop = 1
    }
}
