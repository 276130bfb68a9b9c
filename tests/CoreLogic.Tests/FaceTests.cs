using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.Interfaces;
using CoreLogic.Messages;
using CoreLogic.Models.Data;
using CoreLogic.Services;
using CoreLogic.ViewModels;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;
using ReadingType = COREShared.CoreValue.EventReadingTypeEnum;
using Setting = CoreAngular.Models.Setting;

namespace CoreLogic.Tests
{
    /// <summary>
    /// The platform's file access: files read from their paths.
    /// </summary>
    public class PathFile : ICoreFile
    {
        /// <summary>
        /// Reads the whole file into memory at once. The stream from GetFileStream belongs to the
        /// caller, who must dispose it.
        /// </summary>
        public MemoryStream GetFileMemoryStream(string filePath) => new MemoryStream(File.ReadAllBytes(filePath));
        public Stream GetFileStream(string filePath) => File.OpenRead(filePath);
        public void RemoveFile(string FilePath) => File.Delete(FilePath);
        public FileInfo GetFileInfo(string filePath) => new FileInfo(filePath);
    }

    public class FaceTests
    {
        /// <summary>
        /// A fixed 4096-byte pattern that is the same on every run. It is stored both as the
        /// reference and as the matching selfie.
        /// </summary>
        static readonly byte[] Face = Enumerable.Range(0, 4096).Select(i => (byte)(i * 7 % 251)).ToArray();
        /// <summary>
        /// Kept as an int so it compares directly with Setting.Id and SettingId.
        /// </summary>
        const int ReferenceImage = (int)COREShared.CoreValue.Setting.FacialRecognitionReferenceImage;

        /// <summary>
        /// A participant in a group whose study takes reference images.
        /// </summary>
        static async Task<CoreDBContext> Participant(int studyId, int participantId)
        {
            var db = await StudyJobSeed.Select(studyId, participantId);
            // The setting as the sync brings it from the server, which never takes a setting back.
            if ((await db.GetTable<Setting>()).All(s => s.Id != ReferenceImage))
                await db.InsertDbItem(new Setting { Id = ReferenceImage, SettingCode = COREShared.CoreValue.Setting.FacialRecognitionReferenceImage.ToString(), ModifiedDate = new DateTime(2025, 1, 6, 8, 0, 0, DateTimeKind.Utc) });
            // Every id comes from the two arguments, and the group id is the study id, so each
            // test passes its own pair.
            await db.InsertDbItem(new Participant { Id = participantId, StudyId = studyId, ModifiedDate = DateTime.UtcNow });
            await db.InsertDbItem(new GroupMembership { Id = participantId, StudyId = studyId, ParticipantId = participantId, GroupId = studyId, ModifiedDate = DateTime.UtcNow });
            // Ties the participant's group to the reference-image setting.
            await db.InsertDbItem(new StudyGroupSetting { Id = studyId, StudyId = studyId, GroupId = studyId, SettingId = ReferenceImage, ModifiedDate = DateTime.UtcNow });
            return db;
        }

        /// <summary>
        /// A face-check answer waiting for its event's photo to be compared.
        /// </summary>
        static async Task<ParticipantRespons> PendingCheck(CoreDBContext db, IFileSystem files, int participantId, string photo, byte[] bytes)
        {
            // Shared by the photo reading and the answer, so both belong to one scheduled event.
            var altId = Guid.NewGuid().ToString();
            await files.StoreFileAsync(bytes, photo);
            await db.InsertDbItem(new FileStorage { GUID = Guid.NewGuid(), FileName = photo, ModifiedDate = DateTime.UtcNow });
            await db.InsertDbItem(new EventReading { AltId = Guid.NewGuid().ToString(), ScheduledEventAltId = altId, ReadingType = ReadingType.PhotoTaken.ToString(), ReadingValue = photo, ModifiedDate = DateTime.UtcNow });
            // QuestionId matches the question the test inserts. "-999" is the value the answer
            // holds until it is scored.
            var pending = new ParticipantRespons { AltId = Guid.NewGuid().ToString(), ParticipantId = participantId, QuestionId = 8221, ScheduledEventAltId = altId, ResponseValue = "-999", ModifiedDate = DateTime.UtcNow };
            await db.InsertDbItem(pending);
            return pending;
        }

        [Fact]
        public async Task PendingFaceChecksAreScoredAgainstTheReferenceImageAndAPhotoWithoutAFaceIsMarked()
        {
            var db = await Participant(8201, 8211);
            var bridge = await Caller.Bridge();
            await bridge.fileSystem.StoreFileAsync(Face, "reference-8211.jpg");
            await db.InsertDbItem(new ParticipantSetting { AltId = Guid.NewGuid().ToString(), ParticipantId = 8211, SettingId = ReferenceImage, SettingValue = "reference-8211.jpg", ModifiedDate = DateTime.UtcNow });
            await db.InsertDbItem(new Question { Id = 8221, QuestionTypeId = 23, ModifiedDate = DateTime.UtcNow });
            // These bytes equal the reference, so the answer scores 1. The empty file below has no
            // face and is marked -5.
            var same = await PendingCheck(db, bridge.fileSystem, 8211, "selfie-8211.jpg", Face);
            var blank = await PendingCheck(db, bridge.fileSystem, 8211, "blank-8211.jpg", new byte[0]);
            var updates = new List<string>();
            // Collects each announced value. They are compared sorted, so the order in which the
            // two answers are scored does not matter.
            MessagingCenter.Subscribe<AssessmentUpdateNotification>(this, "ValueUpdated", n => updates.Add(n.Value));

            await FacialRecognitionService.ProcessPendingRequests(db, bridge.authStorage, bridge.fileSystem, new PathFile(), true);

            var scored = (await db.GetFacialRecognitionParticipantResponses(false)).ToDictionary(r => r.AltId, r => r.ResponseValue);
            Assert.Equal(("1", "-5"), (scored[same.AltId], scored[blank.AltId]));
            Assert.Equal(new[] { "-5", "1" }, updates.OrderBy(u => u));
            // The PhotoMatch reading is JSON holding the compared file and the result pair: Item1
            // is the result code and Item2 the score.
            var match = JObject.Parse((await db.GetEventReadings(same.ScheduledEventAltId)).Single(r => r.ReadingType == ReadingType.PhotoMatch.ToString()).ReadingValue);
            Assert.Equal(("selfie-8211.jpg", (int)CoreLogic.Helpers.CoreFaceCompare.coreFaceCompareResults.success, 1.0), ((string)match["photoFile"], (int)match["result"]["Item1"], (double)match["result"]["Item2"]));
            // After the run, no answer is left pending.
            Assert.Empty(await db.GetFacialRecognitionParticipantResponses(true));
        }

        [Fact]
        public async Task BaselinePhotoBecomesTheReferenceImageAndIsUploadedWithItsParticipant()
        {
            var server = await StudyServerHost.Start();
            var db = await Participant(8231, 8241);
            var bridge = await Caller.Bridge();
            var photo = new FileStorage { GUID = Guid.NewGuid(), FileName = "baseline-8241.jpg", Extension = ".jpg", CreatedDate = DateTime.UtcNow, ModifiedDate = DateTime.UtcNow };
            await bridge.fileSystem.StoreFileAsync(Face, photo.FileName);

            Assert.True(await new BaselineFacialRecognitionPhotoViewModel(new MobileQuestion(), bridge) { PhotoFileStorage = photo }.SubmitBaselinePhotoAsync());

            // Submitting records the baseline's file name as the reference image, uploads its
            // bytes under the FileStorage GUID, and relates the uploaded row to participant 8241.
            Assert.Equal("baseline-8241.jpg", (await db.GetParticipantSettings(8241)).Single(s => s.SettingId == ReferenceImage).SettingValue);
            Assert.Equal(Face, server.GetFile(photo.GUID.ToString()));
            var uploaded = Assert.Single(server.Find("FileStorage", new[] { ("GUID", photo.GUID.ToString()) }));
            Assert.Equal(8241, (int)Assert.Single(uploaded["FileStorageRelationships"])["ParticipantId"]);
        }
    }
}
