// Stand-in for Android.Net.Uri.
namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly System.Uri uri;

        Uri(string uriString)
        {
            uri = new System.Uri(uriString);
        }

        /// <summary>
        /// Throws on a malformed string; Android's parse does not validate.
        /// </summary>
        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Path => System.Uri.UnescapeDataString(uri.AbsolutePath);

        public string LastPathSegment => Path.Substring(Path.LastIndexOf('/') + 1);
    }
}
