// Stand-in for Play Services' Android.Gms.Common(.Apis/.Data): a GoogleApiClient belongs to the app
// of the context it is built with; connecting succeeds at once (the Wear nodes are in-process) and
// posts OnConnected to the connection callbacks on the app's main thread; disconnecting drops the
// Wearable listeners added through the client.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Wearable;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Java.Util.Concurrent;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        /// <summary>
        /// Always true here, whereas Play Services reports a failed connection through this.
        /// </summary>
        public bool IsSuccess => true;
    }
}

namespace Android.Gms.Common.Apis
{
    public class Api : Java.Lang.Object
    {
    }

    public class Statuses : Java.Lang.Object
    {
        internal Statuses(bool isSuccess, string statusMessage)
        {
            IsSuccess = isSuccess;
            StatusMessage = statusMessage;
        }

        public bool IsSuccess { get; }
        public string StatusMessage { get; }
    }

    public class GoogleApiClient : Java.Lang.Object
    {
        readonly List<IConnectionCallbacks> callbacks;
        internal readonly List<IDataApiDataListener> DataListeners = new List<IDataApiDataListener>();
        internal readonly List<IMessageApiMessageListener> MessageListeners = new List<IMessageApiMessageListener>();

        GoogleApiClient(AppProcess process, List<IConnectionCallbacks> callbacks)
        {
            Process = process;
            this.callbacks = callbacks;
        }

        internal AppProcess Process { get; }

        public bool IsConnected { get; private set; }

        public void Connect()
        {
            lock (this)
            {
                if (IsConnected)
                {
                    return;
                }
                IsConnected = true;
            }
            Process.Trace("Wearable API connected");
            foreach (var callback in callbacks)
            {
                Process.Post(() => callback.OnConnected(null));
            }
        }

        /// <summary>
        /// The timeout is ignored, since Connect here succeeds at once.
        /// </summary>
        public ConnectionResult BlockingConnect(long timeout, TimeUnit unit)
        {
            Connect();
            return new ConnectionResult();
        }

        public void Disconnect()
        {
            lock (this)
            {
                IsConnected = false;
                DataListeners.Clear();
                MessageListeners.Clear();
            }
            Process.Trace("Wearable API disconnected");
        }

        internal void AddListener<T>(List<T> listeners, T listener)
        {
            lock (this)
            {
                if (!listeners.Contains(listener))
                {
                    listeners.Add(listener);
                }
            }
        }

        public interface IConnectionCallbacks : IJavaObject
        {
            void OnConnected(Bundle connectionHint);

            void OnConnectionSuspended(int cause);
        }

        public class Builder : Java.Lang.Object
        {
            readonly AppProcess process;
            readonly List<IConnectionCallbacks> callbacks = new List<IConnectionCallbacks>();

            public Builder(Context context)
            {
                process = context.Process;
            }

            public Builder AddApi(Api api) => this;

            public Builder AddApiIfAvailable(Api api) => this;

            public Builder AddConnectionCallbacks(IConnectionCallbacks listener)
            {
                callbacks.Add(listener);
                return this;
            }

            public GoogleApiClient Build()
            {
                var client = new GoogleApiClient(process, callbacks);
                lock (process.ApiClients)
                {
                    process.ApiClients.Add(client);
                }
                return client;
            }
        }
    }
}

namespace Android.Gms.Common.Data
{
    public static class FreezableUtils
    {
        public static IList FreezeIterable(IEnumerable iterable) => new ArrayList(iterable.Cast<object>().ToList());
    }
}
