using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Gms.Common.Apis;
using Android.Gms.Wearable;
using System.Collections.Concurrent;
using COREShared.CoreValue;
using Android.Content;
using Android.Hardware;
using System.Collections.Generic;

namespace WelveDex
{
    /// <summary>
    /// Holds one Wearable API connection for the whole process, reached through getInstance, and
    /// sends sensor samples and test messages to the first connected node that is not this watch.
    /// </summary>
    public class DeviceClient : Java.Lang.Object, GoogleApiClient.IConnectionCallbacks
    {
        private Context context;
        private GoogleApiClient googleApiClient;
        private INode phoneListenerNode;

        private SensorType filterId;

        public readonly ConcurrentQueue<string> pendingTestMessages = new ConcurrentQueue<string>();

        /// <summary>
        /// Set only once, so the Context given on the first call stays held for the life of the
        /// process.
        /// </summary>
        public static DeviceClient instance;

        /// <summary>
        /// Milliseconds, as the unit passed alongside it in validateConnection says: 15 seconds.
        /// </summary>
        static int CLIENT_CONNECTION_TIMEOUT = 15000;

        DeviceClient(Context context)
        {
            this.context = context;
            // Connect returns at once; OnConnected runs later, so the instance can be returned
            // before it is connected.
            googleApiClient = new GoogleApiClient.Builder(context).AddApi(WearableClass.API).AddConnectionCallbacks(this).Build();
            googleApiClient.Connect();
        }

        /// <summary>
        /// Has no lock, so two threads calling this at the same time on first use could each build
        /// a client and a connection.
        /// </summary>
        public static DeviceClient getInstance(Context context)
        {
            if (instance == null)
            {
                instance = new DeviceClient(context);
            }
            return instance;
        }

        public void setSensorFilter(SensorType filterId)
        {
            this.filterId = filterId;
        }

        /// <summary>
        /// This is async void, so any failure while sending cannot be awaited or caught by the
        /// caller.
        /// </summary>
        public async void SendSensorData(SensorType sensorType, SensorStatus accuracy, long timestamp, IList<float> values)
        {
          // The values are copied into an array here, so later changes to the caller's list do not
          // alter the sample sent.
          await  SendSensorDataInBackground((int)sensorType, (int)accuracy,  timestamp,  values.ToArray());
           
        }

        public async Task SendTestMessage()
        {
            // The loop stops while no phone node is known, which leaves messages queued until a
            // later call finds one.
            while (phoneListenerNode != null && !pendingTestMessages.IsEmpty && pendingTestMessages.TryDequeue(out var message))
            {
                // A message is dequeued before this check, so it is dropped if the connection
                // cannot be restored.
                if (validateConnection())
                {
                    // ASCII encoding turns each non-ASCII character into '?', so the phone
                    // receives a changed message.
                    await WearableClass.MessageApi.SendMessageAsync(
                        googleApiClient, phoneListenerNode.Id, "/testmessage", Encoding.ASCII.GetBytes(message));

                }
            }
        }

        /// <summary>
        /// Each sensor type has its own path, so a new sample replaces the previous data item for
        /// that type rather than adding to it.
        /// </summary>
        private async Task SendSensorDataInBackground(int sensorType, int accuracy, long timestamp, float[] values)
        {
            // For example, sensor type 1 is written to "/sensors/1".
            var request = PutDataMapRequest.Create("/sensors/" + sensorType);
            request.DataMap.PutInt(DataMapKeys.ACCURACY, accuracy);
            request.DataMap.PutLong(DataMapKeys.TIMESTAMP, timestamp);
            request.DataMap.PutFloatArray(DataMapKeys.VALUES, values);
            var putDataRequest = request.AsPutDataRequest();

            // The put runs on a thread-pool thread; this method completes once the put does.
            await Task.Run(async () => await Send(putDataRequest));

        }

        bool validateConnection()
        {
            if (googleApiClient.IsConnected)
            {
                return true;
            }

            // Blocks the calling thread for up to 15000 ms, so this must not run on the UI thread.
            var connectionResult = googleApiClient.BlockingConnect(CLIENT_CONNECTION_TIMEOUT, Java.Util.Concurrent.TimeUnit.Milliseconds);
            // A failed or timed-out connect returns false rather than throwing.
            return connectionResult.IsSuccess;
        }

        async Task Send(PutDataRequest putDataRequest)
        {
            await WearableClass.DataApi.PutDataItemAsync(googleApiClient, putDataRequest);

        }

        public async void OnConnected(Android.OS.Bundle connectionHint)
        {

            // Waits 10 seconds before looking up nodes, so during that time test messages stay
            // queued because no phone node is set yet.
            await Task.Delay(TimeSpan.FromSeconds(10));

            var allNodes = await WearableClass.NodeApi.GetConnectedNodesAsync(googleApiClient);
            var localNodeResult = await WearableClass.NodeApi.GetLocalNodeAsync(googleApiClient);
            // The local node is left out so that messages never go back to this watch.
            var nodes = allNodes.Nodes.Where(x => x.Id != localNodeResult.Node.Id);

            if (nodes.Any())
            {
                // With several other nodes, the first one returned is used; this code sets no rule
                // for which that is.
                phoneListenerNode = nodes.First();
            }
            // Queued even when no node was found, in which case it waits for a later call.
            pendingTestMessages.Enqueue("wear client connected");

            await SendTestMessage();
        }

        public void OnConnectionSuspended(int cause)
        {
            // Clearing the node makes SendTestMessage hold queued messages until OnConnected finds
            // a node again.
            phoneListenerNode = null;

        }
    }
}
