// Stand-in for Android.App.Activity: the host creates it, calls its lifecycle, inflates its layout
// from the app's Resources/layout/<name>.xml and finds its views by their Resource.Id constants.
using System.Collections.Generic;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        readonly Dictionary<int, View> views = new Dictionary<int, View>();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        internal void PerformCreate() => OnCreate(null);

        internal void PerformResume() => OnResume();

        internal void PerformPause() => OnPause();

        public void SetContentView(int layoutResID)
        {
            var layout = Process.ResourceName("Layout", layoutResID);
            Process.Trace($"{GetType()} shows layout {layout}");
            views.Clear();
            foreach (var element in XDocument.Load(Process.FilePath("Resources", "layout", layout + ".xml")).Descendants())
            {
                var id = (string)element.Attribute(AppProcess.AndroidNs + "id");
                if (id != null)
                {
                    // Any element other than Button or TextView becomes a plain View in this stub,
                    // whereas Android inflates the class the tag names.
                    views[Process.ResourceId("Id", id.Substring(id.IndexOf('/') + 1))] = element.Name.LocalName switch
                    {
                        "Button" => new Button(),
                        "TextView" => new TextView(),
                        _ => new View()
                    };
                }
            }
        }

        public View FindViewById(int id) => views.GetValueOrDefault(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        /// <summary>The host grants every permission.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = new Permission[permissions.Length];
            System.Array.Fill(results, Permission.Granted);
            Process.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }
    }
}
