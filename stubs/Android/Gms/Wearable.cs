// Stand-in for Play Services' Android.Gms.Wearable (the Wear OS data layer): each app process is a
// node named for its device. A message goes to the target node's live message listeners and to its
// app's WearableListenerServices (those with the BIND_LISTENER intent filter, created on first
// use); a data item put by a node goes to every node's data listeners and listener services.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Host;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Wearable
{
    public static class WearableClass
    {
        public static readonly Api API = new Api();
        public static DataApi DataApi { get; } = new DataApi();
        public static MessageApi MessageApi { get; } = new MessageApi();
        public static NodeApi NodeApi { get; } = new NodeApi();
    }

    public class DataApi
    {
        public Task AddListenerAsync(GoogleApiClient client, IDataApiDataListener listener)
        {
            client.AddListener(client.DataListeners, listener);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This gives a plain Task, where Play Services' version also yields the stored data item.
        /// </summary>
        public Task PutDataItemAsync(GoogleApiClient client, PutDataRequest request)
        {
            var uri = Android.Net.Uri.Parse($"wear://{client.Process.Node}{request.Path}");
            client.Process.Trace($"data item {request.Path} {request.DataMap}");
            foreach (var node in AppProcess.Nodes)
            {
                node.DeliverData(new DataEventBuffer(new ChangedDataEvent(new DataItem(uri, request.DataMap))));
            }
            return Task.CompletedTask;
        }
    }

    public class MessageApi
    {
        public Task AddListenerAsync(GoogleApiClient client, IMessageApiMessageListener listener)
        {
            client.AddListener(client.MessageListeners, listener);
            return Task.CompletedTask;
        }

        public Task<IMessageApiSendMessageResult> SendMessageAsync(GoogleApiClient client, string nodeId, string path, byte[] data)
        {
            var target = AppProcess.FindNode(nodeId);
            var sent = client.IsConnected && target != null;
            client.Process.Trace($"message {path} to {nodeId}: {(sent ? "sent" : "target node not connected")}");
            if (sent)
            {
                target.DeliverMessage(new MessageEvent(path, data.ToArray()));
            }
            return Task.FromResult<IMessageApiSendMessageResult>(new ApiResult { Status = new Statuses(sent, sent ? null : "TARGET_NODE_NOT_CONNECTED") });
        }
    }

    public class NodeApi
    {
        public Task<INodeApiGetLocalNodeResult> GetLocalNodeAsync(GoogleApiClient client) =>
            Task.FromResult<INodeApiGetLocalNodeResult>(new ApiResult { Node = new Node(client.Process.Node) });

        public Task<INodeApiGetConnectedNodesResult> GetConnectedNodesAsync(GoogleApiClient client)
        {
            // Every other node counts as connected here, even one whose client never connected,
            // unlike Play Services.
            var nodes = AppProcess.Nodes.Where(p => p != client.Process).Select(p => (INode)new Node(p.Node)).ToList();
            client.Process.Trace($"connected nodes: [{string.Join(", ", nodes.Select(n => n.Id))}]");
            return Task.FromResult<INodeApiGetConnectedNodesResult>(new ApiResult { Nodes = nodes });
        }
    }

    public interface IMessageApiSendMessageResult : IJavaObject
    {
        Statuses Status { get; }
    }

    public interface INodeApiGetLocalNodeResult : IJavaObject
    {
        INode Node { get; }
    }

    public interface INodeApiGetConnectedNodesResult : IJavaObject
    {
        IList<INode> Nodes { get; }
    }

    class ApiResult : Java.Lang.Object, IMessageApiSendMessageResult, INodeApiGetLocalNodeResult, INodeApiGetConnectedNodesResult
    {
        public Statuses Status { get; set; }
        public INode Node { get; set; }
        public IList<INode> Nodes { get; set; }
    }

    public interface INode : IJavaObject
    {
        string Id { get; }
        string DisplayName { get; }
    }

    class Node : Java.Lang.Object, INode
    {
        public Node(string id)
        {
            Id = id;
        }

        public string Id { get; }
        public string DisplayName => Id;
    }

    public interface IMessageEvent : IJavaObject
    {
        string Path { get; }

        byte[] GetData();
    }

    class MessageEvent : Java.Lang.Object, IMessageEvent
    {
        readonly byte[] data;

        public MessageEvent(string path, byte[] data)
        {
            Path = path;
            this.data = data;
        }

        public string Path { get; }

        public byte[] GetData() => data;
    }

    public interface IMessageApiMessageListener : IJavaObject
    {
        void OnMessageReceived(IMessageEvent messageEvent);
    }

    public interface IDataApiDataListener : IJavaObject
    {
        void OnDataChanged(DataEventBuffer dataEvents);
    }

    public abstract class WearableListenerService : Service
    {
        public override IBinder OnBind(Intent intent) => null;

        public virtual void OnDataChanged(DataEventBuffer dataEvents)
        {
        }

        public virtual void OnMessageReceived(IMessageEvent messageEvent)
        {
        }
    }
}
