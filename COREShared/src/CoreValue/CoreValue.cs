using System;

namespace COREShared.CoreValue
{
    /// <summary>
    /// Values shared by the phone, the watch and the study logic. Where one concept is spelled
    /// several ways in the callers, the spellings are one value, so what is written under one
    /// name is read under the other.
    /// </summary>
    public static class CoreValue
    {
        /// <summary>
        /// For a value with several names, such as LogType.Info, ToString returns one of them, and
        /// which one is not tied to the name written in code. A stored name may therefore be any
        /// spelling of the value.
        /// </summary>
        public static string GetEnumName(this Enum value)
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Stored both as LogTypeId (int) and LogDescription (name) in CoreLog.
    /// </summary>
    public enum LogType
    {
        None = 0,
        All = 1,
        Info = 2,
        info = Info,
        INFO = Info,
        INF = Info,
        Information = Info,
        Debug = 3,
        DEBUG = Debug,
        COREDEBUGGING = 4,
        Warning = 5,
        Error = 6,
        ERROR = Error,
        error = Error,
        CrashLog = 7,
        DATASYNC = 8,
        JobResult_Silent = 9,
        JsonData = 10,
        CoreAppLifeCycle = 11,
    }

    public enum Device
    {
        All = 0,
        AndroidWear = 1,
        Wear = AndroidWear,
        MicrosoftBand = 2,
    }

    /// <summary>
    /// The app's own sensor names; the watch protocol carries Android's SensorType ints instead.
    /// </summary>
    public enum Sensor
    {
        /// <summary>
        /// These numbers differ from Android's sensor type numbers, so converting between the two
        /// needs an explicit mapping, not a cast.
        /// </summary>
        Accelerometer = 0,
        AmbientTemperature = 1,
        Gravity = 2,
        HeartRate = 3,
        Light = 4,
        LinearAcceleration = 5,
        MotionDetect = 6,
        Pressure = 7,
        RelativeHumidity = 8,
        GameRotationVector = 9,
        SignificantMotion = 10,
        StationaryDetect = 11,
        StepCounter = 12,
        StepDetector = 13,
        Height = 14,
        DeviceUp = 15,
    }

    /// <summary>
    /// Ids of the server's Setting table; the ints are compared with SettingId.
    /// </summary>
    public enum Setting
    {
        EmailDestination = 1,
        EmailCCDestination = 2,
        EmailBCCDestination = 3,
        FacialRecognitionReferenceImage = 13,
        SensorData = 33,
    }

    /// <summary>
    /// Question setting ids, in the same id space as Setting.
    /// </summary>
    public enum QuestionParameterType
    {
        /// <summary>
        /// These ids share one space with Setting, so a new value here must not reuse an id from
        /// Setting.
        /// </summary>
        Enabled = 40,
        QuestionNavigation = 41,
        MinimumValue = 42,
        MaximumValue = 43,
        RoundTo = 44,
    }

    /// <summary>
    /// Equal to QuestionType.Id.
    /// </summary>
    public enum QuestionTypeEnum
    {
        SingleShot = 1,
        SingleSelect = 2,
        Value = 3,
        Year = 4,
        Hour = 5,
        HourMinute = 6,
    }

    /// <summary>
    /// The name is the key of the CoreSetting row; every name of the mobile setting is the one row.
    /// </summary>
    public enum CoreSettingEnum
    {
        /// <summary>
        /// All eight names share value 0, which is also default(CoreSettingEnum), so an unset field
        /// reads as the mobile row.
        /// </summary>
        Mobile = 0,
        MobileApp = Mobile,
        MobileCore_Mobile = Mobile,
        mobileSetting = Mobile,
        CurrentCoreSettings = Mobile,
        GENERAL_SETTING = Mobile,
        AllSettings = Mobile,
        RedcapUserSelectedParticipant = Mobile,
        Scheduled_Event = 1,
    }

    /// <summary>
    /// The name is stored in Payment.Status.
    /// </summary>
    public enum PaymentStatus
    {
        Created = 0,
        created = Created,
        Initiated = 1,
        Cancelled = 2,
        cancelled = Cancelled,
        Queued = 3,
        /// <summary>
        /// Only the underscored spelling exists for Not_Processed and only the lowercase one for
        /// ineligible, so a case-sensitive parse of other spellings fails.
        /// </summary>
        Not_Processed = 4,
        ineligible = 5,
    }

    public enum EventContentType
    {
        /// <summary>
        /// Members take the implicit values 0, 1 and 2 in order, so reordering them changes the
        /// number behind each name.
        /// </summary>
        EventSchedule,
        Passive,
        Mindfulness,
    }

    public enum EventReadingTypeEnum
    {
        GPSLocationAccuracy,
        GPSLocationLatitude,
        GPSLocationLongitude,
        GPSSecondsSinceLocationRead,
        PhotoTaken,
        PhotoSelfieTaken,
        PhotoMatch,
    }

    public enum FixedTimeType
    {
        Exact_Time,
        Awake_Activity_Time,
        Wake_Time,
        Sleep_Time,
    }

    public enum EventDayType
    {
        RelativeDays,
        RelativeStartDays,
    }

    /// <summary>
    /// The name is compared with Feature.FeatureCode.
    /// </summary>
    public enum Feature
    {
        /// <summary>
        /// Renaming a member breaks the match with stored feature codes.
        /// </summary>
        GPS,
        GPSTracking,
    }

    public enum Notification
    {
        InterventionNotification,
    }

    public enum CommunicationType
    {
        Email,
    }

    public enum CommunicationStatus
    {
        Pending,
    }

    public enum LensFacing
    {
        Back,
        Front,
    }

    /// <summary>
    /// JSON of the MobileApp core setting row.
    /// </summary>
    public class MobileCoreSetting
    {
        public int? SelectedStudyId { get; set; }
        public int? SelectedParticipantId { get; set; }
        public string MessagingId { get; set; }
    }

    /// <summary>
    /// JSON of the Scheduled_Event core setting row.
    /// </summary>
    public class ScheduledEventSetting
    {
        public bool IsNewSetting { get; set; }
        /// <summary>
        /// Without a value in the JSON, this and LastKeepaliveSync are DateTime.MinValue, while the
        /// nullable dates below are null.
        /// </summary>
        public DateTime LastFullDataSync { get; set; }
        public DateTime LastKeepaliveSync { get; set; }
        public DateTime? LastScheduledDate { get; set; }
        public DateTime? MaxScheduleDate { get; set; }
    }

    /// <summary>
    /// JSON of event schedule setting 33 (Setting.SensorData).
    /// </summary>
    public class SensorReadSetting
    {
        /// <summary>
        /// A field missing from the JSON keeps its default: Device.All and Sensor.Accelerometer,
        /// since both are 0.
        /// </summary>
        public Device Device { get; set; }
        public int RepeatCount { get; set; }
        public Sensor SelectedSensor { get; set; }
        public int SensorReadSpeedInMS { get; set; }
    }

    /// <summary>
    /// Message path segments ("/start/&lt;type&gt;") and intent extras shared by phone and watch.
    /// </summary>
    public static class AndroidWearConstants
    {
        public const string START_MEASUREMENT = "start";
        public const string STOP_MEASUREMENT = "stop";
        public const string SensorTypeExtra = "SensorType";
        public const string SensorEnableExtra = "SensorEnable";
    }

    /// <summary>
    /// Keys of the Wearable DataMap of a sensor sample.
    /// </summary>
    public static class DataMapKeys
    {
        public const string ACCURACY = "accuracy";
        public const string TIMESTAMP = "timestamp";
        public const string VALUES = "values";
        public const string FILTER = "filter";
    }

    namespace DBModels
    {
        public class SFUserMail
        {
            public int Id { get; set; }
        }
    }
}
