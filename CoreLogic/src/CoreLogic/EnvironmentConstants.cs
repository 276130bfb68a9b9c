/*
 * Selects the server address and service identifiers for one of three environments, and builds
 * every web API route from that address. CurrentEnvironment picks the entry in each lookup table,
 * and BaseURL lets the CORE_BASE_URL environment variable replace the address. The route fields
 * are static readonly strings built once, in declaration order, when the class is first used. Each
 * is the base address plus "/api/Core/" plus a path. Routes containing {0}, {1} or {2} are
 * composite format templates whose placeholders callers fill in.
 */
namespace CoreLogic {
    using System.Collections.Generic;

    public class EnvironmentConstants {
        /// <summary>
        /// Every value here needs an entry in all six lookup tables below, or the lookups for it
        /// throw KeyNotFoundException once it is CurrentEnvironment.
        /// </summary>
        public enum Environment { Local, Dev, Prod };

        /// <summary>
        /// Server address per environment; BaseURL reads this table only when CORE_BASE_URL is not
        /// set.
        /// </summary>
        private static readonly Dictionary<Environment, string> Urls = new Dictionary<Environment, string> {
          { Environment.Local, "http://10.0.2.2:55555" },
          { Environment.Dev, "https://dev.studyservice.example" },
          { Environment.Prod, "https://www.studyservice.example" }
        };

        /// <summary>
        /// This and the identifier tables after it are read only through the getters below, each
        /// indexed by CurrentEnvironment, so none of them follows CORE_BASE_URL.
        /// </summary>
        private static readonly Dictionary<Environment, string> FBDroidAppIds = new Dictionary<Environment, string> {
          { Environment.Local, "YOUR_FIREBASE_APP_ID_DEV" },
          { Environment.Dev, "YOUR_FIREBASE_APP_ID_DEV" },
          { Environment.Prod, "YOUR_FIREBASE_APP_ID_PROD" }
        };

        private static readonly Dictionary<Environment, string> FBAPIKeys = new Dictionary<Environment, string> {
          { Environment.Local, "YOUR_FIREBASE_API_KEY_DEV" },
          { Environment.Dev, "YOUR_FIREBASE_API_KEY_DEV" },
          { Environment.Prod, "YOUR_FIREBASE_API_KEY_PROD" }
        };

        private static readonly Dictionary<Environment, string> GCMSenderIds = new Dictionary<Environment, string> {
          { Environment.Local, "YOUR_GCM_SENDER_ID_DEV" },
          { Environment.Dev, "YOUR_GCM_SENDER_ID_DEV" },
          { Environment.Prod, "YOUR_GCM_SENDER_ID_PROD" }
        };

        private static readonly Dictionary<Environment, string> HockeyAppIds = new Dictionary<Environment, string> {
          { Environment.Local, "YOUR_HOCKEYAPP_ID_DEV" },
          { Environment.Dev, "YOUR_HOCKEYAPP_ID_DEV" },
          { Environment.Prod, "YOUR_HOCKEYAPP_ID_PROD" }
        };

        private static readonly Dictionary<Environment, string> HockeyAppSecrets = new Dictionary<Environment, string> {
          { Environment.Local, "YOUR_HOCKEYAPP_SECRET_DEV" },
          { Environment.Dev, "YOUR_HOCKEYAPP_SECRET_DEV" },
          { Environment.Prod, "YOUR_HOCKEYAPP_SECRET_PROD" }
        };

        /// <summary>
        /// The environment whose address and identifiers every getter below returns.
        /// </summary>
        public const Environment CurrentEnvironment = Environment.Prod;
        /// <summary>
        /// The address is used exactly as given; APIRoute appends "/api/Core/" directly, so a value
        /// ending in a slash yields a double slash in every route.
        /// </summary>
        public static string BaseURL {
            // The CORE_BASE_URL environment variable, when set, points every route below at
            // another server; otherwise the address of CurrentEnvironment is used.
            // The routes read it once, when the class is first used.
            get { return System.Environment.GetEnvironmentVariable("CORE_BASE_URL") ?? Urls[CurrentEnvironment]; }
        }
        /// <summary>
        /// Like the getters after it, this is a dictionary lookup keyed by the compile-time
        /// constant CurrentEnvironment, so switching environment means editing that constant and
        /// rebuilding.
        /// </summary>
        public static string FirebaseAndroidApplicationId {
            get { return FBDroidAppIds[CurrentEnvironment]; }
        }
        public static string FirebaseAPIKey {
            get { return FBAPIKeys[CurrentEnvironment]; }
        }
        public static string GCMSenderId {
            get { return GCMSenderIds[CurrentEnvironment]; }
        }
        public static string HockeyAppId {
            get { return HockeyAppIds[CurrentEnvironment]; }
        }
        public static string HockeyAppSecret {
            get { return HockeyAppSecrets[CurrentEnvironment]; }
        }

        // Core
        private static readonly string APIRoute = BaseURL + "/api/Core/";
        /// <summary>
        /// APIRoute must stay above every route that uses it: static fields initialize in textual
        /// order, and a route placed earlier would read APIRoute as null and lose its prefix, since
        /// string concatenation treats null as empty.
        /// </summary>
        public static readonly string PhoneInfoAPI = APIRoute + "PhoneInfo";
        /// <summary>
        /// Takes one argument: formatting with 12 gives the base address plus
        /// "/api/Core/PhoneInfo/12/CoreSettings".
        /// </summary>
        public static readonly string CoreSettingAPI = APIRoute + "PhoneInfo/{0}/CoreSettings";
        public static readonly string CoreLogsAPI = APIRoute + "Participants/{0}/CoreLogs";
        public static readonly string CoreLogsListAPI = APIRoute + "Participants/{0}/CoreLogsList";
        /// <summary>
        /// Takes two arguments, study then participant: arguments 3 and 7 give
        /// ".../Studies/3/Participants/7/ModifiedEntities", and swapping them yields a different
        /// path.
        /// </summary>
        public static readonly string ModifiedEntitiesAPI = APIRoute + "Studies/{0}/Participants/{1}/ModifiedEntities";
        public static readonly string UserInfoAPI = APIRoute + "Userinfo";
        public static readonly string DefaultAppResourceAPI = APIRoute + "DefaultAppResources";
        public static readonly string ModifiedDatesAPI = APIRoute + "Studies/{0}/Participants/{1}/ModifiedDates";
        /// <summary>
        /// Same path as ModifiedDatesAPI without the participant part, so it takes a single
        /// argument.
        /// </summary>
        public static readonly string ModifiedDatesForStudyAPI = APIRoute + "Studies/{0}/ModifiedDates";
        public static readonly string CheckSetupCodeAPI = APIRoute + "SetupCode/Check";
        public static readonly string PhoneSetupAPI = APIRoute + "PhoneSetup";
        public static readonly string SendEmailAPI = APIRoute + "SendEmail";


        // Assessment
        public static readonly string AssessmentAPI = APIRoute + "Studies/{0}/Assessments";
        /// <summary>
        /// Wherever Studies/{0}/Participants/{1} appears, as here, the first argument goes in the
        /// Studies segment and the second in the Participants segment.
        /// </summary>
        public static readonly string ParticipantAssessmentAPI = APIRoute + "Studies/{0}/Participants/{1}/Assessments";
        public static readonly string AssessmentTypeAPI = APIRoute + "AssessmentTypes";
        public static readonly string EventAssessmentsAPI = APIRoute + "Studies/{0}/EventAssessments";
        public static readonly string EventScheduleAPI = APIRoute + "Studies/{0}/EventSchedules";
        public static readonly string GroupEventSchedulesAPI = APIRoute + "Studies/{0}/GroupEventSchedules";
        public static readonly string ScheduledEventsAPI = APIRoute + "Studies/{0}/Participants/{1}/ScheduledEvents";
        /// <summary>
        /// This path carries no placeholders, unlike ScheduledEventsAPI just above it.
        /// </summary>
        public static readonly string PostScheduledEventsAPI = APIRoute + "Studies/Participants/PostScheduledEvents";
        public static readonly string EventReadingsAPI = APIRoute + "Participants/{0}/EventReadings";
        /// <summary>
        /// The list route ends in EventReadingList, not EventReadingsList; paths must match the
        /// server exactly.
        /// </summary>
        public static readonly string EventReadingsListAPI = APIRoute + "Participants/{0}/EventReadingList";

        // Feature
        public static readonly string FeaturesAPI = APIRoute + "Features";
        /// <summary>
        /// GroupFeatureAPI takes the study as {0} and the group as {1}.
        /// </summary>
        public static readonly string StudyFeatureAPI = APIRoute + "Studies/{0}/Features";
        public static readonly string GroupFeatureAPI = APIRoute + "Studies/{0}/Groups/{1}/Features";
        public static readonly string UploadFileAPI = APIRoute + "Upload";
        // File Storage        
        public static readonly string FileTagAPI = APIRoute + "FileTags";
        /// <summary>
        /// The three FileStorage lookups key on different segments, Studies, StudyGroups and
        /// Participants, each taking one argument.
        /// </summary>
        public static readonly string GetFilesForStudyAPI = APIRoute + "Studies/{0}/FileStorage";
        public static readonly string GetFilesForGroupAPI = APIRoute + "StudyGroups/{0}/FileStorage";
        public static readonly string GetFilesForParticipantAPI = APIRoute + "Participants/{0}/FileStorage";
        /// <summary>
        /// DownloadFileAPI puts one argument after FileStorage, while PostFileStorageAPI is the
        /// same path without it.
        /// </summary>
        public static readonly string DownloadFileAPI = APIRoute + "FileStorage/{0}";
        public static readonly string PostFileStorageAPI = APIRoute + "FileStorage";

        //Group
        public static readonly string GroupAPI = APIRoute + "Studies/{0}/Groups";
        public static readonly string GroupMembershipAPI = APIRoute + "Studies/{0}/GroupMembership";
        /// <summary>
        /// These two use the singular Participant segment, unlike ParticipantAPI; the add route
        /// takes three arguments, so 3, 7 and 5 give
        /// ".../Studies/3/Participant/7/GroupMembership/5/AddMember".
        /// </summary>
        public static readonly string ParticipantGroupMembershipAPI = APIRoute + "Studies/{0}/Participant/{1}/GroupMembership";
        public static readonly string SetParticipantGroupMembershipAPI = APIRoute + "Studies/{0}/Participant/{1}/GroupMembership/{2}/AddMember";

        // Message
        public static readonly string MessageAPI = APIRoute + "Studies/{0}/Messages";
        public static readonly string MessageBinAPI = APIRoute + "Studies/{0}/MessageBins";

        //Participans
        public static readonly string ParticipantAPI = APIRoute + "Studies/{0}/Participants";
        /// <summary>
        /// Prefixes vary in this group: some start with Studies/{0}, others with
        /// Studies/Participants or Participants/{0}, so copy the exact template when adding a call.
        /// </summary>
        public static readonly string AppointmentAPI = APIRoute + "Studies/{0}/Participants/{1}/Appointments";
        public static readonly string ParticipantTimesAPI = APIRoute + "Studies/Participants/{0}/ParticipantTimes";
        public static readonly string ParticipantTimeAPI = APIRoute + "Studies/Participants/ParticipantTime";
        public static readonly string ParticipantStageAPI = APIRoute + "Participants/{0}/ParticipantStages";
        public static readonly string PostParticipantAPI = APIRoute + "Studies/Participants";

        // PaymentSchedule
        public static readonly string PaymentScheduleGroupAPI = APIRoute + "Studies/{0}/PaymentScheduleGroups";
        /// <summary>
        /// GetPaymentsAPI needs study and participant; PostPaymentAPI has no placeholder.
        /// </summary>
        public static readonly string PaymentScheduleAPI = APIRoute + "Studies/{0}/PaymentSchedules";
        public static readonly string GetPaymentsAPI = APIRoute + "Studies/{0}/Participants/{1}/Payments";
        public static readonly string PostPaymentAPI = APIRoute + "Payment";

        // Question
        public static readonly string QuestionTypeAPI = APIRoute + "Questions/types";
        /// <summary>
        /// The response routes below take the study as {0} and the participant as {1}.
        /// </summary>
        public static readonly string StudyQuestionAPI = APIRoute + "Studies/{0}/Questions";
        public static readonly string StudyParticipantQuestionAPI = APIRoute + "Studies/{0}/Participants/{1}/Questions";
        public static readonly string StudyResponseAPI = APIRoute + "Studies/{0}/Responses";
        public static readonly string StudyParticipantResponseAPI = APIRoute + "Studies/{0}/Participants/{1}/Responses";
        public static readonly string ParticipantResponseAPI = APIRoute + "Studies/{0}/Participants/{1}/ParticipantResponse";
        public static readonly string ParticipantResponseListAPI = APIRoute + "Studies/{0}/Participants/{1}/ParticipantResponseList";

        // Sensor Reading
        public static readonly string AccelerometerReadingAPI = APIRoute + "Accelerometer/participant/{0}";
        /// <summary>
        /// Each sensor has a single-reading route and a route with an added list segment; all take
        /// one argument placed after participant.
        /// </summary>
        public static readonly string AccelerometerReadingsAPI = APIRoute + "Accelerometer/list/participant/{0}";
        public static readonly string GPSReadingAPI = APIRoute + "GPS/participant/{0}";
        public static readonly string GPSReadingsAPI = APIRoute + "GPS/list/participant/{0}";
        public static readonly string HeartRateReadingAPI = APIRoute + "HeartRate/participant/{0}";
        public static readonly string HeartRateReadingsAPI = APIRoute + "HeartRate/list/participant/{0}";
        public static readonly string PedometerReadingAPI = APIRoute + "Pedometer/participant/{0}";
        public static readonly string PedometerReadingsAPI = APIRoute + "Pedometer/list/participant/{0}";
        /// <summary>
        /// SettingsAPI takes no argument, unlike the sensor routes around it.
        /// </summary>
        public static readonly string SettingsAPI = APIRoute + "Settings";

        // Settings
        public static readonly string StudySettingsAPI = APIRoute + "Studies/{0}/StudySettings";
        /// <summary>
        /// Most settings routes take one argument; the two at the end of this group use the
        /// singular Study segment.
        /// </summary>
        public static readonly string ParticipantSettingsAPI = APIRoute + "Participants/{0}/Settings";
        public static readonly string PostParticipantSettingAPI = APIRoute + "Participants/ParticipantSetting";
        public static readonly string QuestionTemplateSettingAPI = APIRoute + "Studies/{0}/QuestionTemplateSettings";
        public static readonly string ResponseTemplateSettingAPI = APIRoute + "Studies/{0}/ResponseTemplateSettings";
        public static readonly string StudyGroupSettingAPI = APIRoute + "Studies/{0}/Settings";
        public static readonly string EventScheduleSettingsForStudyAPI = APIRoute + "Study/{0}/EventScheduleSettings";
        public static readonly string StageSettingsForStudyAPI = APIRoute + "Study/{0}/StageSettings";

        // Study
        public static readonly string StudyAPI = APIRoute + "Studies/{0}";
        /// <summary>
        /// StudyAPI is the bare study path; UserStudyAPI places its argument after UserStudies
        /// rather than directly after Studies.
        /// </summary>
        public static readonly string AppResourceAPI = APIRoute + "Studies/{0}/AppResources";
        public static readonly string UserStudyAPI = APIRoute + "Studies/UserStudies/{0}";
        public static readonly string StudyStageAPI = APIRoute + "Studies/{0}/Stages";
        public static readonly string CompensationModeAPI = APIRoute + "Studies/{0}/CompensationModes";

    }
}
