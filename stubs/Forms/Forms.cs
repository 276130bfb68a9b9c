// Stand-in for the Xamarin.Forms platform start (Forms.Init of a device's platform package): the
// platform services that DependencyService needs (the assemblies to look in) and the system
// resources an Application is made with. There is no screen: a main-thread call runs at once, and
// timers, tickers, streams and storage are not offered.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
        }

        private class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// Empty, without the named styles Forms provides.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class PlatformServices : IPlatformServices
        {
            /// <summary>
            /// Always false, where Forms answers true off the UI thread.
            /// </summary>
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            public string RuntimePlatform => Device.Android;
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }
    }
}
