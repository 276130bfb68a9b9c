// Stand-in for the study server that CoreLogic's WebServiceContext talks to (the real one can't
// be had): the rows the server holds, by table, seeded from a JSON file and changed by what the
// phone posts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StudyServer
{
    /// <summary>
    /// Each table is a list of rows in the phone models' JSON form, under the names the phone's
    /// sync asks about ("Studies", "Questions", "ParticipantResponses", ...). Dates stay the strings
    /// they came in as, so a row goes back exactly as it was posted.
    /// </summary>
    public class StudyStore
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        /// <summary>
        /// A row that carries no study or participant id of its own belongs where its parent does:
        /// table, then the field holding the parent's Id and the parent's table.
        /// </summary>
        private static readonly Dictionary<string, (string Field, string Parent)> Parents = new Dictionary<string, (string, string)>
        {
            { "EventSchedule", ("StageId", "StudyStages") },
            { "EventAssessment", ("EventId", "EventSchedule") },
            { "Questions", ("AssessmentId", "Assessments") },
            { "Responses", ("QuestionId", "Questions") },
            { "Message", ("MessageBinId", "MessageBin") },
            { "GroupFeature", ("GroupId", "StudyGroups") },
            { "Appointment", ("ParticipantId", "Participants") },
            { "ScheduledEvent", ("ParticipantId", "Participants") },
        };

        private readonly Dictionary<string, List<JObject>> tables = new Dictionary<string, List<JObject>>();
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private readonly object gate = new object();

        /// <summary>
        /// The seed is one JSON object: each table name with its rows, and "FileContents" with each
        /// file's bytes in base64 by its FileStorage GUID.
        /// </summary>
        public static StudyStore Load(string seedPath)
        {
            var store = new StudyStore();
            if (seedPath == null)
                return store;

            var seed = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(seedPath), Settings);
            foreach (var table in seed.Properties())
            {
                if (table.Name == "FileContents")
                {
                    foreach (var file in ((JObject)table.Value).Properties())
                        store.files[file.Name] = Convert.FromBase64String((string)file.Value);
                }
                else
                    store.tables[table.Name] = table.Value.Children<JObject>().ToList();
            }
            return store;
        }

        /// <summary>
        /// The rows of the table that belong to each given (field, value): the row's own field, a
        /// file's relationships, or its parent's.
        /// </summary>
        public List<JObject> Find(string table, IEnumerable<(string Field, string Value)> keys)
        {
            lock (gate)
                return Table(table).Where(row => keys.All(key => BelongsTo(row, table, key.Field, key.Value))).ToList();
        }

        /// <summary>
        /// Stores a row and returns it as stored. An existing row is found by AltId (rows made on the
        /// phone), else by GUID, else by Id; a row without an Id takes the existing row's or the next
        /// free one. ModifiedDate and every other value stay as posted.
        /// </summary>
        public JObject Upsert(string table, JObject row)
        {
            lock (gate)
            {
                var rows = Table(table);
                var key = new[] { "AltId", "GUID", "Id" }.First(k => HasValue(row[k]));
                var index = rows.FindIndex(r => r[key]?.ToString() == row[key].ToString());
                if (((int?)row["Id"] ?? 0) == 0)
                    row["Id"] = index >= 0 ? rows[index]["Id"] : rows.Select(r => (int?)r["Id"] ?? 0).DefaultIfEmpty().Max() + 1;

                if (index >= 0)
                    rows[index] = row;
                else
                    rows.Add(row);
                return row;
            }
        }

        /// <summary>
        /// The newest ModifiedDate of each table as it was stored (every date is taken as UTC), or
        /// null when the table is empty.
        /// </summary>
        public List<JObject> ModifiedDates(IEnumerable<string> tableNames)
        {
            lock (gate)
                return tableNames.Select(name => new JObject
                {
                    ["TableName"] = name,
                    ["ModifiedDate"] = Table(name).Select(r => r["ModifiedDate"]).Where(HasValue)
                        .OrderByDescending(d => DateTime.Parse(d.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal))
                        .FirstOrDefault()?.DeepClone() ?? JValue.CreateNull(),
                }).ToList();
        }

        public byte[] GetFile(string guid)
        {
            lock (gate)
                return files.TryGetValue(guid, out var bytes) ? bytes : null;
        }

        public void PutFile(string guid, byte[] bytes)
        {
            lock (gate)
                files[guid] = bytes;
        }

        private List<JObject> Table(string name)
        {
            if (!tables.TryGetValue(name, out var rows))
                tables[name] = rows = new List<JObject>();
            return rows;
        }

        private bool BelongsTo(JObject row, string table, string field, string value)
        {
            if (HasValue(row[field]))
                return row[field].ToString() == value;
            if (row["FileStorageRelationships"] is JArray links)
                return links.Children<JObject>().Any(link => BelongsTo(link, "FileStorageRelationship", field, value));
            if (!Parents.TryGetValue(table, out var parent))
                return false;

            var parentRow = Table(parent.Parent).FirstOrDefault(p => p["Id"]?.ToString() == row[parent.Field]?.ToString());
            return parentRow != null && BelongsTo(parentRow, parent.Parent, field, value);
        }

        private static bool HasValue(JToken token) => token != null && token.Type != JTokenType.Null;
    }
}
