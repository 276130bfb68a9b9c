using System;
using System.Linq;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.Models;

namespace CoreLogic.Helpers
{
    /// <summary>
    /// Records a participant's baseline photo as their reference image setting value, then uploads
    /// the photo and its file record to the central server.
    /// </summary>
    class BaselinePhotoHelper
    {
        /// <summary>
        /// Needs a group membership for the participant and the facial recognition reference image
        /// setting on that group. Without either, this throws before anything is written.
        /// </summary>
        public static async Task UpdatePhoto(CoreOSBridge coreOSBridge, Participant participant, FileStorage fileStorage)
        {
            var db = coreOSBridge.CoreDBContext;
            // Uses only the first group membership; with no membership memberShip is null and the
            // next line throws.
            var memberShip = (await db.GetGroupMembershipByParticipant(participant.Id)).FirstOrDefault();
            // The group setting is looked up for the participant's study and that first group.
            var groupSettings = await db.GetStudyGroupSettings(participant.StudyId, memberShip.GroupId);
            var facialRecognitionSetting = groupSettings.FirstOrDefault(gs => gs.SettingId == (int)COREShared.CoreValue.Setting.FacialRecognitionReferenceImage);
            if(facialRecognitionSetting == null)
                throw new Exception($"Setting FACIALRECOGNITION could not be found for participant {participant.Id} in group {memberShip.GroupId}.");

            var participantSettings = await db.GetParticipantSettings(participant.Id);
            // The participant setting is matched by the group setting's SettingId.
            var facialRecognitionParticipantSetting = participantSettings.FirstOrDefault(ps => ps.SettingId == facialRecognitionSetting.SettingId);
            //Let us insert it then
            if(facialRecognitionParticipantSetting == null)
            {
                // The setting stores only the file name. The full path is built from it when
                // uploading.
                facialRecognitionParticipantSetting = new ParticipantSetting()
                {
                    ParticipantId = participant.Id,
                    SettingId = facialRecognitionSetting.SettingId,
                    SettingValue = fileStorage.FileName,
                    AltId = Guid.NewGuid().ToString(),
                    ModifiedDate = DateTime.UtcNow
                };
                // The local setting is written before the upload, so a failed upload leaves it
                // pointing at a file the server never received.
                await db.InsertDbItem(facialRecognitionParticipantSetting);
            }
            else
            {
                // An existing setting is overwritten, so it names the latest photo.
                facialRecognitionParticipantSetting.SettingValue = fileStorage.FileName;
                facialRecognitionParticipantSetting.ModifiedDate = DateTime.UtcNow;
                await db.UpdateDbItem(facialRecognitionParticipantSetting);
            }
            //Now, post the filestorage record to central
            await PostFileStorageToCMS(coreOSBridge, fileStorage, participant);
        }

        /// <summary>
        /// The file is posted first because the relationship needs the GUID and Id the server
        /// assigns to the new record.
        /// </summary>
        static private async Task PostFileStorageToCMS(CoreOSBridge coreOSBridge, FileStorage fileStorage, Participant participant)
        {
            var webServiceContext = new WebServiceContext(coreOSBridge);

            //As all these are FileStorages, we have to post the files as well
            var path = coreOSBridge.fileSystem.GetPath(fileStorage.FileName);

            //We only post the file storages straight to central.
            var newFileStorage = await webServiceContext.PostFile(path, fileStorage);
            //We manually create our own relationships
            var relationShip = new FileStorageRelationship()
            {
                AltId = Guid.NewGuid(),
                CreatedDate = DateTime.UtcNow,
                ModifiedDate = DateTime.UtcNow,
                ParticipantId = participant.Id,
                FileGUID = newFileStorage.GUID,
                FileStorageId = newFileStorage.Id
            };
            // The relationship is added to the returned record and sent in a second post rather
            // than with the file.
            newFileStorage.FileStorageRelationships.Add(relationShip);
            // This second post sends the server's record back with the relationship attached.
            await webServiceContext.PostFileStorage(newFileStorage);
        }
    }
}
