// Stand-in for the Android system's side of one installed app on one device (its Wear node): the
// app's process with its main thread, its application context, the components its manifest
// declares (found by reflection on the app's assembly: activities, services, and receivers with
// [BroadcastReceiver] + [IntentFilter]), the running activities and services, the registered
// receivers, and the files its build ships (Resources/, Properties/AndroidManifest.xml), which
// the app's project copies next to the program in a folder named for its assembly.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common.Apis;
using Android.Gms.Wearable;
using Android.Hardware;
using Android.OS;

namespace Android.Host
{
    public class AppProcess
    {
        internal const string BindListener = "com.google.android.gms.wearable.BIND_LISTENER";
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly List<AppProcess> nodes = new List<AppProcess>();

        [ThreadStatic]
        static AppProcess current;

        /// <summary>Where the host tells what happens; the runner prints it.</summary>
        public static Action<string> Log = Console.WriteLine;

        readonly BlockingCollection<Action> mainLoop = new BlockingCollection<Action>();
        readonly List<(BroadcastReceiver receiver, string action)> receivers = new List<(BroadcastReceiver, string)>();
        readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>();
        internal readonly List<GoogleApiClient> ApiClients = new List<GoogleApiClient>();
        XDocument manifest;

        /// <param name="node">The device's Wear node id and name, e.g. "phone" or "watch".</param>
        /// <param name="assembly">The app's assembly.</param>
        public AppProcess(string node, Assembly assembly)
        {
            Node = node;
            Assembly = assembly;
            FilesDir = Path.Combine(AppContext.BaseDirectory, assembly.GetName().Name);
            Context = new Application { Process = this };
            PackageManager = new PackageManager(this);
            new Thread(RunMainLoop) { IsBackground = true, Name = node + " main" }.Start();
            lock (nodes)
            {
                nodes.Add(this);
            }
        }

        public string Node { get; }
        internal Assembly Assembly { get; }
        internal string FilesDir { get; }
        public Application Context { get; }
        internal PackageManager PackageManager { get; }

        /// <summary>Activities started, in order; the last is on top.</summary>
        public List<Activity> Activities { get; } = new List<Activity>();
        public ConcurrentDictionary<Type, Service> Services { get; } = new ConcurrentDictionary<Type, Service>();

        /// <summary>Exceptions that reached the main loop: on a device each would end the app.</summary>
        public ConcurrentQueue<Exception> Errors { get; } = new ConcurrentQueue<Exception>();

        /// <summary>The process whose main thread is running, as Android's per-process statics see it.</summary>
        internal static AppProcess Current => current;

        internal static AppProcess[] Nodes
        {
            get { lock (nodes) return nodes.ToArray(); }
        }

        internal string PackageName => (string)Manifest.Root.Attribute("package");

        internal XDocument Manifest => manifest ??= XDocument.Load(FilePath("Properties", "AndroidManifest.xml"));

        internal string FilePath(params string[] parts) => Path.Combine(new[] { FilesDir }.Concat(parts).ToArray());

        internal void Trace(string message) => Log($"[{Node}] {message}");

        /// <summary>Runs an action on the main thread, after those posted before it.</summary>
        internal void Post(Action action) => mainLoop.Add(action);

        void RunMainLoop()
        {
            current = this;
            SynchronizationContext.SetSynchronizationContext(new MainLoopContext(this));
            foreach (var action in mainLoop.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Errors.Enqueue(ex);
                    Trace("FATAL EXCEPTION: " + ex);
                }
            }
        }

        class MainLoopContext : SynchronizationContext
        {
            readonly AppProcess process;

            public MainLoopContext(AppProcess process) => this.process = process;

            public override void Post(SendOrPostCallback d, object state) => process.Post(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }

        internal static AppProcess FindNode(string id) => Nodes.FirstOrDefault(p => p.Node == id);

        /// <summary>The component an intent names, or else the first of that kind whose intent filter has its action.</summary>
        internal Type Resolve(Intent intent, Type kind) =>
            intent.Component ?? Assembly.GetTypes().FirstOrDefault(t => kind.IsAssignableFrom(t) && Filters(t).Contains(intent.Action));

        static IEnumerable<string> Filters(Type type) => type.GetCustomAttributes<IntentFilterAttribute>().SelectMany(f => f.Actions);

        public void SendBroadcast(Intent intent) => Post(() =>
        {
            foreach (var (receiver, action) in receivers.ToArray())
            {
                if (action == intent.Action)
                {
                    Deliver(receiver, intent);
                }
            }
            foreach (var type in Assembly.GetTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t)
                && (t.GetCustomAttribute<BroadcastReceiverAttribute>()?.Enabled ?? false) && Filters(t).Contains(intent.Action)))
            {
                Deliver((BroadcastReceiver)Activator.CreateInstance(type), intent);
            }
        });

        void Deliver(BroadcastReceiver receiver, Intent intent) => Post(() =>
        {
            Trace($"broadcast {intent.Action} -> {receiver.GetType()}");
            receiver.OnReceive(Context, intent);
        });

        internal void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Post(() =>
        {
            foreach (var action in filter.Actions.Where(a => !receivers.Contains((receiver, a))))
            {
                receivers.Add((receiver, action));
            }
        });

        internal void UnregisterReceiver(BroadcastReceiver receiver) => Post(() => receivers.RemoveAll(r => r.receiver == receiver));

        internal void StartActivity(Intent intent) => Post(() =>
        {
            var type = Resolve(intent, typeof(Activity));
            if (type == null)
            {
                Trace($"no activity for {intent.Action}");
                return;
            }
            var top = Activities.LastOrDefault();
            // A singleTop activity already on top is only paused and resumed; Android would also
            // hand it the new intent through OnNewIntent.
            if (top?.GetType() == type && type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop)
            {
                Trace($"activity {type} brought back");
                top.PerformPause();
                top.PerformResume();
                return;
            }
            // The activity below is neither paused nor stopped here, unlike Android.
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Process = this;
            Activities.Add(activity);
            Trace($"activity {type} created");
            activity.PerformCreate();
            activity.PerformResume();
        });

        internal void StartService(Intent intent) => Post(() =>
        {
            var type = Resolve(intent, typeof(Service));
            if (type != null)
            {
                var service = RunningService(type);
                Trace($"service {type} start #{++service.LastStartId}");
                service.OnStartCommand(intent, 0, service.LastStartId);
            }
        });

        /// <summary>The running service of that type, created (OnCreate) if it is not running yet.</summary>
        internal Service RunningService(Type type)
        {
            if (!Services.TryGetValue(type, out var service))
            {
                service = (Service)Activator.CreateInstance(type);
                service.Process = this;
                Services[type] = service;
                Trace($"service {type} created");
                service.OnCreate();
            }
            return service;
        }

        internal void StopService(Type type) => Post(() =>
        {
            if (Services.TryRemove(type, out var service))
            {
                Trace($"service {type} destroyed");
                service.OnDestroy();
            }
        });

        internal Java.Lang.Object GetSystemService(string name)
        {
            lock (systemServices)
            {
                if (!systemServices.TryGetValue(name, out var service))
                {
                    // Only these four services exist here; any other name gives null, where
                    // Android would return its manager.
                    service = name switch
                    {
                        Android.Content.Context.AlarmService => new AlarmManager(),
                        Android.Content.Context.NotificationService => new NotificationManager(),
                        Android.Content.Context.PowerService => new PowerManager(),
                        Android.Content.Context.SensorService => new SensorManager(this),
                        _ => null
                    };
                    systemServices[name] = service;
                }
                return service;
            }
        }

        /// <summary>Finds a constant of the app's Resource class (e.g. kind "Layout" or "Id").</summary>
        internal IEnumerable<FieldInfo> ResourceConstants(string kind) =>
            Assembly.GetTypes().Where(t => t.Name == kind && t.DeclaringType?.Name == "Resource")
                .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static)).Where(f => f.IsLiteral);

        internal string ResourceName(string kind, int id) => ResourceConstants(kind).First(f => (int)f.GetRawConstantValue() == id).Name;

        internal int ResourceId(string kind, string name) => (int)ResourceConstants(kind).First(f => f.Name == name).GetRawConstantValue();

        /// <summary>Hands a Wear message to this node's live listeners and its listener services.</summary>
        internal void DeliverMessage(IMessageEvent message) => Post(() =>
        {
            Trace($"message {message.Path} received");
            foreach (var listener in LiveListeners(c => c.MessageListeners))
            {
                listener.OnMessageReceived(message);
            }
            // Listener services get the event on the main thread here; Android calls a
            // WearableListenerService on a background thread.
            foreach (var service in ListenerServices())
            {
                service.OnMessageReceived(message);
            }
        });

        internal void DeliverData(DataEventBuffer events) => Post(() =>
        {
            foreach (var listener in LiveListeners(c => c.DataListeners))
            {
                listener.OnDataChanged(events);
            }
            foreach (var service in ListenerServices())
            {
                service.OnDataChanged(events);
            }
        });

        IEnumerable<T> LiveListeners<T>(Func<GoogleApiClient, List<T>> listeners)
        {
            lock (ApiClients)
            {
                return ApiClients.SelectMany(c => { lock (c) return listeners(c).ToArray(); }).Distinct().ToArray();
            }
        }

        /// <summary>
        /// Services created here stay running until stopped, whereas Android binds a listener
        /// service only to deliver events and may destroy it afterwards.
        /// </summary>
        IEnumerable<WearableListenerService> ListenerServices() =>
            Assembly.GetTypes().Where(t => typeof(WearableListenerService).IsAssignableFrom(t) && Filters(t).Contains(BindListener))
                .Select(t => (WearableListenerService)RunningService(t)).ToArray();
    }
}
