// Stand-in for the study server that CoreLogic's WebServiceContext talks to (the real one can't
// be had): the routes of EnvironmentConstants that the client calls, on the framework's own server
// on 127.0.0.1. It stores what the phone posts and answers GETs from what it holds.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StudyServer
{
    public static class Program
    {
        private static readonly string[] None = new string[0];
        private static readonly string[] Study = { "StudyId" };
        private static readonly string[] StudyOnly = { "StudyId", null };
        private static readonly string[] StudyParticipant = { "StudyId", "ParticipantId" };
        private static readonly string[] Participant = { "ParticipantId" };

        /// <summary>
        /// GET routes (under /api/Core/) that list a table's rows: the route, the table, and for each
        /// {n} of the route the field whose value it gives (null: not a filter).
        /// </summary>
        private static readonly (string Route, string Table, string[] Keys)[] Lists =
        {
            ("Studies/{0}/AppResources", "AppResource", Study),
            ("Features", "Feature", None),
            ("Studies/{0}/Features", "StudyFeature", Study),
            ("Studies/{0}/Groups/{1}/Features", "GroupFeature", new[] { "StudyId", "GroupId" }),
            ("Studies/{0}/CompensationModes", "CompensationMode", Study),
            ("PhoneInfo/{0}/CoreSettings", "CoreSetting", new[] { "PhoneInfoId" }),
            ("Studies/{0}/Groups", "StudyGroups", Study),
            ("Studies/{0}/GroupMembership", "GroupMembership", Study),
            ("Studies/{0}/Participant/{1}/GroupMembership", "GroupMembership", StudyParticipant),
            ("Studies/{0}/Participants", "Participants", Study),
            ("Settings", "Setting", None),
            ("Studies/{0}/StudySettings", "StudySetting", Study),
            ("Studies/{0}/Settings", "StudyGroupSetting", Study),
            ("Studies/{0}/Stages", "StudyStages", Study),
            ("Studies/{0}/Participants/{1}/Assessments", "Assessments", StudyOnly),
            ("AssessmentTypes", "AssessmentTypes", None),
            ("Studies/{0}/EventAssessments", "EventAssessment", Study),
            ("Studies/{0}/EventSchedules", "EventSchedule", Study),
            ("Studies/{0}/GroupEventSchedules", "GroupEventSchedule", Study),
            ("Studies/{0}/Messages", "Message", Study),
            ("Studies/{0}/MessageBins", "MessageBin", Study),
            ("Studies/{0}/Participants/{1}/Questions", "Questions", StudyOnly),
            ("Questions/types", "QuestionType", None),
            ("Studies/{0}/QuestionTemplateSettings", "QuestionTemplateSetting", new string[] { null }),
            ("Studies/{0}/Participants/{1}/Responses", "Responses", StudyOnly),
            ("Studies/{0}/ResponseTemplateSettings", "ResponseTemplateSetting", new string[] { null }),
            ("Study/{0}/EventScheduleSettings", "EventScheduleSetting", Study),
            ("Study/{0}/StageSettings", "StageSetting", Study),
            ("Studies/{0}/Participants/{1}/Appointments", "Appointment", StudyParticipant),
            ("Participants/{0}/EventReadings", "EventReading", Participant),
            ("Studies/{0}/Participants/{1}/ParticipantResponse", "ParticipantResponses", StudyParticipant),
            ("Participants/{0}/Settings", "ParticipantSetting", Participant),
            ("Participants/{0}/ParticipantStages", "ParticipantStage", Participant),
            ("Studies/Participants/{0}/ParticipantTimes", "ParticipantTimes", Participant),
            ("Studies/{0}/Participants/{1}/ScheduledEvents", "ScheduledEvent", StudyParticipant),
            ("Pedometer/participant/{0}", "Pedometer", Participant),
            ("Accelerometer/participant/{0}", "Accelerometer", Participant),
            ("HeartRate/participant/{0}", "HeartRate", Participant),
            ("Studies/{0}/PaymentScheduleGroups", "PaymentScheduleGroup", Study),
            ("Studies/{0}/PaymentSchedules", "PaymentSchedule", Study),
            ("Studies/{0}/Participants/{1}/Payments", "Payment", StudyParticipant),
            ("FileTags", "FileTag", None),
            ("Studies/{0}/FileStorage", "FileStorage", Study),
            ("StudyGroups/{0}/FileStorage", "FileStorage", new[] { "GroupId" }),
            ("Participants/{0}/FileStorage", "FileStorage", Participant),
        };

        /// <summary>
        /// POST routes that store the body into a table (Many: a list of rows) and answer with what
        /// was stored. The rows carry their own ids; the route's are not used.
        /// </summary>
        private static readonly (string Route, string Table, bool Many)[] Posts =
        {
            ("PhoneInfo/{0}/CoreSettings", "CoreSetting", false),
            ("Participants/{0}/CoreLogsList", "CoreLog", true),
            ("Participants/{0}/EventReadingList", "EventReading", true),
            ("Studies/{0}/Participants/{1}/ParticipantResponseList", "ParticipantResponses", true),
            ("Participants/ParticipantSetting", "ParticipantSetting", false),
            ("Participants/{0}/ParticipantStages", "ParticipantStage", false),
            ("Studies/Participants/ParticipantTime", "ParticipantTimes", false),
            ("Studies/Participants/PostScheduledEvents", "ScheduledEvent", true),
            ("Pedometer/participant/{0}", "Pedometer", false),
            ("Pedometer/list/participant/{0}", "Pedometer", true),
            ("Accelerometer/list/participant/{0}", "Accelerometer", true),
            ("HeartRate/list/participant/{0}", "HeartRate", true),
            ("Payment", "Payment", false),
            ("Studies/Participants", "Participants", false),
            ("FileStorage", "FileStorage", false),
            // The reply's Id is the e-mail's Id on the server.
            ("SendEmail", "Communication", false),
        };

        /// <summary>
        /// Arguments: --urls http://127.0.0.1:PORT (default port 5080) and --seed FILE.
        /// </summary>
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// A server over the given store, or else over one loaded from the seed.
        /// </summary>
        public static WebApplication Build(string[] args, StudyStore store = null)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            store = store ?? StudyStore.Load(builder.Configuration["seed"]);
            var app = builder.Build();

            foreach (var list in Lists)
                app.MapGet(Pattern(list.Route), (HttpContext http) => Json(store.Find(list.Table, Ids(http, list.Keys))));
            foreach (var post in Posts)
            {
                app.MapPost(Pattern(post.Route), async (HttpContext http) =>
                {
                    var body = JsonConvert.DeserializeObject<JToken>(await new StreamReader(http.Request.Body).ReadToEndAsync(), StudyStore.Settings);
                    return post.Many
                        ? Json(body.Children<JObject>().Select(row => store.Upsert(post.Table, row)).ToList())
                        : Json(store.Upsert(post.Table, (JObject)body));
                });
            }

            // A study that does not exist is null.
            app.MapGet(Pattern("Studies/{0}"), (string a0) => Json(store.Find("Studies", new[] { ("Id", a0) }).FirstOrDefault()));
            // The user's studies, by the "UserStudies" rows (UserId, StudyId).
            app.MapGet(Pattern("Studies/UserStudies/{0}"), (string a0) =>
            {
                var studyIds = store.Find("UserStudies", new[] { ("UserId", a0) }).Select(us => us["StudyId"].ToString()).ToList();
                return Json(studyIds.SelectMany(id => store.Find("Studies", new[] { ("Id", id) })).ToList());
            });
            // Every table the phone syncs, by the name its sync knows it under.
            var synced = Lists.Select(l => l.Table).Append("Studies").Distinct().ToList();
            app.MapGet(Pattern("Studies/{0}/Participants/{1}/ModifiedDates"), () => Json(store.ModifiedDates(synced)));

            app.MapGet(Pattern("FileStorage/{0}"), (string a0) => store.GetFile(a0) is byte[] bytes ? Results.Bytes(bytes) : Results.NotFound());
            // A file and its record, as the form parts "file" and "fileStorage".
            app.MapPost(Pattern("Upload"), async (HttpContext http) =>
            {
                var form = await http.Request.ReadFormAsync();
                var record = JsonConvert.DeserializeObject<JObject>(form["fileStorage"], StudyStore.Settings);
                using (var bytes = new MemoryStream())
                {
                    await form.Files["file"].CopyToAsync(bytes);
                    store.PutFile(record["GUID"].ToString(), bytes.ToArray());
                }
                return Json(store.Upsert("FileStorage", record));
            });
            return app;
        }

        private static string Pattern(string route) => "/api/Core/" + Regex.Replace(route, @"\{(\d)\}", "{a$1}");

        private static List<(string, string)> Ids(HttpContext http, string[] keys) =>
            keys.Select((key, i) => (key, (string)http.Request.RouteValues["a" + i])).Where(k => k.key != null).ToList();

        private static IResult Json(object value) => Results.Content(JsonConvert.SerializeObject(value), "application/json");
    }
}
