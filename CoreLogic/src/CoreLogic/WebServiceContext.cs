using CoreAngular.Models;
using CoreLogic.Interfaces;
using CoreLogic.Models;
using CoreLogic.Models.Data;
using COREShared.CoreValue.DBModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace CoreLogic
{
    /// <summary>
    /// The client of the study server, over the routes in EnvironmentConstants. Bodies and replies
    /// are JSON in Newtonsoft's default form. A failed request throws, except DownloadFile, which
    /// returns null.
    /// </summary>
    public class WebServiceContext
    {
        /// <summary>
        /// One HttpClient is shared by every instance and all requests. It has no BaseAddress, so
        /// each formatted route must be an absolute URI, and any header or timeout change affects
        /// every caller.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// The platform services are taken in the callers' form; the requests need none of them.
        /// </summary>
        public WebServiceContext(IAuthStorage credentialStorage, ICoreInsights coreInsights, ICoreDBInfo connFactory, CoreDBContext coreContext)
        {
        }

        /// <summary>
        /// A null coreOSBridge throws NullReferenceException while the arguments are read.
        /// </summary>
        public WebServiceContext(CoreOSBridge coreOSBridge)
            : this(coreOSBridge.authStorage, coreOSBridge.coreInsights, coreOSBridge.coreDBInfo, coreOSBridge.CoreDBContext)
        {
        }

        /// <summary>
        /// The route is a composite format string filled from args in order: a route ending in
        /// "{0}/{1}" with 5 and 12 gives "5/12". Too few args throws FormatException before any
        /// request is sent.
        /// </summary>
        private static async Task<T> Get<T>(string route, params object[] args)
        {
            var response = await client.GetAsync(string.Format(route, args));
            // Any status outside 200-299 throws HttpRequestException, so callers never parse an
            // error body.
            response.EnsureSuccessStatusCode();
            // A body of JSON null deserializes to null for reference types, which is how GetStudy
            // returns null.
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Takes the body first, unlike Get, so the params args stay last for the route.
        /// </summary>
        private static async Task<T> Post<T>(object body, string route, params object[] args)
        {
            // A null body is sent as the JSON text null.
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(string.Format(route, args), content);
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        #region Core

        /// <summary>
        /// The newest change date of each table the server holds for the study and participant (0
        /// when none is selected).
        /// </summary>
        public Task<List<TableDateResult>> GetModifiedDates(int studyId, int participantId) => Get<List<TableDateResult>>(EnvironmentConstants.ModifiedDatesAPI, studyId, participantId);
        /// <summary>
        /// The same route serves both reading and posting settings; only the HTTP method differs.
        /// </summary>
        public Task<List<CoreSetting>> GetCoreSettings(int phoneInfoId) => Get<List<CoreSetting>>(EnvironmentConstants.CoreSettingAPI, phoneInfoId);
        public Task<CoreSetting> PostCoreSetting(CoreSetting coreSetting, int phoneInfoId) => Post<CoreSetting>(coreSetting, EnvironmentConstants.CoreSettingAPI, phoneInfoId);
        public Task<List<CoreLog>> PostCoreLogs(int participantId, List<CoreLog> coreLogs) => Post<List<CoreLog>>(coreLogs, EnvironmentConstants.CoreLogsListAPI, participantId);
        /// <summary>
        /// An Id of 0 in the reply means the server did not take the e-mail.
        /// </summary>
        public Task<SFUserMail> SendEmail(Communication email) => Post<SFUserMail>(email, EnvironmentConstants.SendEmailAPI);

        #endregion

        #region Study

        /// <summary>
        /// Null when the server has no such study.
        /// </summary>
        public Task<Study> GetStudy(int studyId) => Get<Study>(EnvironmentConstants.StudyAPI, studyId);
        /// <summary>
        /// The user id is escaped so it stays in its own path segment: "a b/c" becomes "a%20b%2Fc".
        /// </summary>
        public Task<List<Study>> GetUserStudies(string userId) => Get<List<Study>>(EnvironmentConstants.UserStudyAPI, Uri.EscapeDataString(userId));
        public Task<List<AppResource>> GetAppResources(int studyId) => Get<List<AppResource>>(EnvironmentConstants.AppResourceAPI, studyId);
        public Task<List<Feature>> GetFeatures() => Get<List<Feature>>(EnvironmentConstants.FeaturesAPI);
        public Task<List<StudyFeature>> GetStudyFeatures(int studyId) => Get<List<StudyFeature>>(EnvironmentConstants.StudyFeatureAPI, studyId);
        public Task<List<CompensationMode>> GetCompensationModes(int studyId) => Get<List<CompensationMode>>(EnvironmentConstants.CompensationModeAPI, studyId);
        public Task<List<StudyGroup>> GetGroups(int studyId) => Get<List<StudyGroup>>(EnvironmentConstants.GroupAPI, studyId);
        public Task<List<GroupFeature>> GetGroupFeatures(int studyId, int groupId) => Get<List<GroupFeature>>(EnvironmentConstants.GroupFeatureAPI, studyId, groupId);
        public Task<List<GroupMembership>> GetGroupMembership(int studyId) => Get<List<GroupMembership>>(EnvironmentConstants.GroupMembershipAPI, studyId);
        public Task<List<GroupMembership>> GetParticipantGroupMembership(int studyId, int participantId) => Get<List<GroupMembership>>(EnvironmentConstants.ParticipantGroupMembershipAPI, studyId, participantId);
        public Task<List<Participant>> GetParticipants(int studyId) => Get<List<Participant>>(EnvironmentConstants.ParticipantAPI, studyId);
        public Task<Participant> PostParticipant(Participant participant) => Post<Participant>(participant, EnvironmentConstants.PostParticipantAPI);
        public Task<List<Setting>> GetSettings() => Get<List<Setting>>(EnvironmentConstants.SettingsAPI);
        public Task<List<StudySetting>> GetStudySettings(int studyId) => Get<List<StudySetting>>(EnvironmentConstants.StudySettingsAPI, studyId);
        public Task<List<StudyGroupSetting>> GetStudyGroupSettings(int studyId) => Get<List<StudyGroupSetting>>(EnvironmentConstants.StudyGroupSettingAPI, studyId);
        public Task<List<StudyStage>> GetStudyStages(int studyId) => Get<List<StudyStage>>(EnvironmentConstants.StudyStageAPI, studyId);

        #endregion

        #region Content

        public Task<List<Assessment>> GetParticipantAssessments(int studyId, int participantId) => Get<List<Assessment>>(EnvironmentConstants.ParticipantAssessmentAPI, studyId, participantId);
        public Task<List<AssessmentType>> GetAssessmentTypes() => Get<List<AssessmentType>>(EnvironmentConstants.AssessmentTypeAPI);
        public Task<List<EventAssessment>> GetEventAssessments(int studyId) => Get<List<EventAssessment>>(EnvironmentConstants.EventAssessmentsAPI, studyId);
        public Task<List<EventSchedule>> GetEventSchedules(int studyId) => Get<List<EventSchedule>>(EnvironmentConstants.EventScheduleAPI, studyId);
        public Task<List<GroupEventSchedule>> GetGroupEventSchedules(int studyId) => Get<List<GroupEventSchedule>>(EnvironmentConstants.GroupEventSchedulesAPI, studyId);
        public Task<List<Message>> GetMessages(int studyId) => Get<List<Message>>(EnvironmentConstants.MessageAPI, studyId);
        public Task<List<MessageBin>> GetMessageBins(int studyId) => Get<List<MessageBin>>(EnvironmentConstants.MessageBinAPI, studyId);
        public Task<List<Question>> GetStudyParticipantQuestions(int studyId, int participantId) => Get<List<Question>>(EnvironmentConstants.StudyParticipantQuestionAPI, studyId, participantId);
        public Task<List<QuestionType>> GetQuestionTypes() => Get<List<QuestionType>>(EnvironmentConstants.QuestionTypeAPI);
        public Task<List<QuestionTemplateSetting>> GetQuestionTemplateSettingsForStudy(int studyId) => Get<List<QuestionTemplateSetting>>(EnvironmentConstants.QuestionTemplateSettingAPI, studyId);
        public Task<List<Respons>> GetStudyParticipantResponses(int studyId, int participantId) => Get<List<Respons>>(EnvironmentConstants.StudyParticipantResponseAPI, studyId, participantId);
        public Task<List<ResponseTemplateSetting>> GetResponseTemplateSettingsForStudy(int studyId) => Get<List<ResponseTemplateSetting>>(EnvironmentConstants.ResponseTemplateSettingAPI, studyId);
        public Task<List<EventScheduleSetting>> GetEventScheduleSettingsForStudy(int studyId) => Get<List<EventScheduleSetting>>(EnvironmentConstants.EventScheduleSettingsForStudyAPI, studyId);
        public Task<List<StageSetting>> GetStageSettingsForStudy(int studyId) => Get<List<StageSetting>>(EnvironmentConstants.StageSettingsForStudyAPI, studyId);

        #endregion

        #region Participant

        public Task<List<Appointment>> GetAppointments(int studyId, int participantId) => Get<List<Appointment>>(EnvironmentConstants.AppointmentAPI, studyId, participantId);
        public Task<List<EventReading>> GetEventReadings(int participantId) => Get<List<EventReading>>(EnvironmentConstants.EventReadingsAPI, participantId);
        public Task<List<EventReading>> PostEventReadingsList(int participantId, List<EventReading> eventReadings) => Post<List<EventReading>>(eventReadings, EnvironmentConstants.EventReadingsListAPI, participantId);
        public Task<List<ParticipantRespons>> GetParticipantResponses(int studyId, int participantId) => Get<List<ParticipantRespons>>(EnvironmentConstants.ParticipantResponseAPI, studyId, participantId);
        /// <summary>
        /// The ids fill the route in the order studyId, participantId, after the list body.
        /// </summary>
        public Task<List<ParticipantRespons>> PostParticipantResponseList(List<ParticipantRespons> participantResponses, int studyId, int participantId) => Post<List<ParticipantRespons>>(participantResponses, EnvironmentConstants.ParticipantResponseListAPI, studyId, participantId);
        public Task<List<ParticipantSetting>> GetParticipantSettings(int participantId) => Get<List<ParticipantSetting>>(EnvironmentConstants.ParticipantSettingsAPI, participantId);
        public Task<ParticipantSetting> SetParticipantSetting(ParticipantSetting participantSetting) => Post<ParticipantSetting>(participantSetting, EnvironmentConstants.PostParticipantSettingAPI);
        public Task<List<ParticipantStage>> GetParticipantStages(int participantId) => Get<List<ParticipantStage>>(EnvironmentConstants.ParticipantStageAPI, participantId);
        /// <summary>
        /// Posts to the same route that GetParticipantStages reads from.
        /// </summary>
        public Task<ParticipantStage> PostParticipantStage(int participantId, ParticipantStage participantStage) => Post<ParticipantStage>(participantStage, EnvironmentConstants.ParticipantStageAPI, participantId);
        public Task<List<ParticipantTime>> GetParticipantTimes(int participantId) => Get<List<ParticipantTime>>(EnvironmentConstants.ParticipantTimesAPI, participantId);
        public Task<ParticipantTime> PostParticipantTime(ParticipantTime participantTime) => Post<ParticipantTime>(participantTime, EnvironmentConstants.ParticipantTimeAPI);
        public Task<List<ScheduledEvent>> GetScheduledEvents(int studyId, int participantId) => Get<List<ScheduledEvent>>(EnvironmentConstants.ScheduledEventsAPI, studyId, participantId);
        /// <summary>
        /// The route has no place for the ids; each event carries its own ParticipantId.
        /// </summary>
        public Task<List<ScheduledEvent>> PostScheduledEvent(int studyId, int participantId, List<ScheduledEvent> scheduledEvents) => Post<List<ScheduledEvent>>(scheduledEvents, EnvironmentConstants.PostScheduledEventsAPI);
        public Task<List<Pedometer>> GetPedometerReadings(int participantId) => Get<List<Pedometer>>(EnvironmentConstants.PedometerReadingAPI, participantId);
        /// <summary>
        /// Posting one reading shares its route with GetPedometerReadings; the list post uses
        /// PedometerReadingsAPI.
        /// </summary>
        public Task<Pedometer> PostPedometerReading(int participantId, Pedometer pedometer) => Post<Pedometer>(pedometer, EnvironmentConstants.PedometerReadingAPI, participantId);
        public Task<List<Pedometer>> PostPedometerReadings(int participantId, List<Pedometer> pedometers) => Post<List<Pedometer>>(pedometers, EnvironmentConstants.PedometerReadingsAPI, participantId);
        public Task<List<Accelerometer>> GetAccelerometerReadings(int participantId) => Get<List<Accelerometer>>(EnvironmentConstants.AccelerometerReadingAPI, participantId);
        public Task<List<Accelerometer>> PostAccelerometerReadings(int participantId, List<Accelerometer> accelerometers) => Post<List<Accelerometer>>(accelerometers, EnvironmentConstants.AccelerometerReadingsAPI, participantId);
        public Task<List<HeartRate>> GetHeartRateReadings(int participantId) => Get<List<HeartRate>>(EnvironmentConstants.HeartRateReadingAPI, participantId);
        public Task<List<HeartRate>> PostHeartRateReadings(int participantId, List<HeartRate> heartRates) => Post<List<HeartRate>>(heartRates, EnvironmentConstants.HeartRateReadingsAPI, participantId);

        #endregion

        #region Payment

        public Task<List<PaymentScheduleGroup>> GetPaymentScheduleGroups(int studyId) => Get<List<PaymentScheduleGroup>>(EnvironmentConstants.PaymentScheduleGroupAPI, studyId);
        public Task<List<PaymentSchedule>> GetPaymentSchedules(int studyId) => Get<List<PaymentSchedule>>(EnvironmentConstants.PaymentScheduleAPI, studyId);
        public Task<List<Payment>> GetPayments(int studyId, int participantId) => Get<List<Payment>>(EnvironmentConstants.GetPaymentsAPI, studyId, participantId);
        public Task<Payment> PostPayment(Payment payment) => Post<Payment>(payment, EnvironmentConstants.PostPaymentAPI);

        #endregion

        #region File

        public Task<List<FileTag>> GetFileTags() => Get<List<FileTag>>(EnvironmentConstants.FileTagAPI);
        public Task<List<FileStorage>> GetFilesForStudy(int studyId) => Get<List<FileStorage>>(EnvironmentConstants.GetFilesForStudyAPI, studyId);
        public Task<List<FileStorage>> GetFilesForParticipant(int participantId) => Get<List<FileStorage>>(EnvironmentConstants.GetFilesForParticipantAPI, participantId);
        public Task<List<FileStorage>> GetFilesForGroup(int groupId) => Get<List<FileStorage>>(EnvironmentConstants.GetFilesForGroupAPI, groupId);

        /// <summary>
        /// The file's bytes, by its GUID; null when the download fails.
        /// </summary>
        public async Task<byte[]> DownloadFile(FileStorage fileStorage)
        {
            try
            {
                // A null fileStorage throws inside the try as well, so it also returns null, just
                // like a 404 or a network failure; callers cannot tell these apart.
                var response = await client.GetAsync(string.Format(EnvironmentConstants.DownloadFileAPI, fileStorage.GUID));
                response.EnsureSuccessStatusCode();
                // Reads the whole body into memory at once.
                return await response.Content.ReadAsByteArrayAsync();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Uploads the file at localPath with its record, as a form of two parts ("file" and
        /// "fileStorage"). The reply is the stored record, with the server's Id and the same GUID.
        /// </summary>
        public async Task<FileStorage> PostFile(string localPath, FileStorage fileStorage)
        {
            var form = new MultipartFormDataContent();
            // The whole file is read into memory before the request. A missing or unreadable path
            // throws here, outside any catch, and nothing is sent. FileName is the name given to
            // the "file" part.
            form.Add(new ByteArrayContent(File.ReadAllBytes(localPath)), "file", fileStorage.FileName);
            // The record goes as it is, including its GUID, which the reply keeps.
            form.Add(new StringContent(JsonConvert.SerializeObject(fileStorage), Encoding.UTF8, "application/json"), "fileStorage");
            var response = await client.PostAsync(EnvironmentConstants.UploadFileAPI, form);
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<FileStorage>(await response.Content.ReadAsStringAsync());
        }

        public async Task PostFileStorage(FileStorage fileStorage)
        {
            // The stored record in the reply is parsed and then discarded; a failed status still
            // throws.
            await Post<FileStorage>(fileStorage, EnvironmentConstants.PostFileStorageAPI);
        }

        #endregion
    }
}
