// Stand-in for the Wear data layer's data items (Android.Gms.Wearable DataMap, PutDataMapRequest,
// DataItem, DataEvent, DataEventBuffer): a data map is a typed dictionary, copied when it is put,
// as it would be serialised between devices.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.Gms.Wearable
{
    public class DataMap : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutInt(string key, int value) => values[key] = value;

        public void PutLong(string key, long value) => values[key] = value;

        public void PutFloatArray(string key, float[] value) => values[key] = value;

        public int GetInt(string key) => values.GetValueOrDefault(key) is int value ? value : 0;

        public long GetLong(string key) => values.GetValueOrDefault(key) is long value ? value : 0L;

        public float[] GetFloatArray(string key) => values.GetValueOrDefault(key) as float[];

        internal DataMap Copy()
        {
            var copy = new DataMap();
            foreach (var entry in values)
            {
                copy.values[entry.Key] = entry.Value is float[] array ? array.Clone() : entry.Value;
            }
            return copy;
        }

        public override string ToString() =>
            "{" + string.Join(", ", values.Select(e => $"{e.Key}={(e.Value is float[] a ? "[" + string.Join(", ", a) + "]" : e.Value)}")) + "}";
    }

    public class PutDataMapRequest : Java.Lang.Object
    {
        readonly string path;

        PutDataMapRequest(string path)
        {
            this.path = path;
        }

        public DataMap DataMap { get; } = new DataMap();

        public static PutDataMapRequest Create(string path) => new PutDataMapRequest(path);

        public PutDataRequest AsPutDataRequest() => new PutDataRequest(path, DataMap.Copy());
    }

    public class PutDataRequest : Java.Lang.Object
    {
        internal PutDataRequest(string path, DataMap dataMap)
        {
            Path = path;
            DataMap = dataMap;
        }

        internal string Path { get; }
        internal DataMap DataMap { get; }
    }

    public interface IDataItem : IJavaObject
    {
        Android.Net.Uri Uri { get; }
    }

    class DataItem : Java.Lang.Object, IDataItem
    {
        public DataItem(Android.Net.Uri uri, DataMap dataMap)
        {
            Uri = uri;
            DataMap = dataMap;
        }

        public Android.Net.Uri Uri { get; }
        public DataMap DataMap { get; }
    }

    public class DataMapItem : Java.Lang.Object
    {
        DataMapItem(DataMap dataMap)
        {
            DataMap = dataMap;
        }

        public DataMap DataMap { get; }

        public static DataMapItem FromDataItem(IDataItem dataItem) => new DataMapItem(((DataItem)dataItem).DataMap.Copy());
    }

    public static class DataEvent
    {
        public const int TypeChanged = 1;
    }

    public interface IDataEvent : IJavaObject
    {
        int Type { get; }
        IDataItem DataItem { get; }
    }

    class ChangedDataEvent : Java.Lang.Object, IDataEvent
    {
        public ChangedDataEvent(IDataItem dataItem)
        {
            DataItem = dataItem;
        }

        public int Type => DataEvent.TypeChanged;
        public IDataItem DataItem { get; }
    }

    public class DataEventBuffer : Java.Lang.Object, IEnumerable
    {
        readonly IDataEvent[] events;

        internal DataEventBuffer(params IDataEvent[] events)
        {
            this.events = events;
        }

        public IEnumerator GetEnumerator() => events.GetEnumerator();

        public void Release()
        {
        }
    }
}
