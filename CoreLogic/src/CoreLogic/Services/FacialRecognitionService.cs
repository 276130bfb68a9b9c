/*
 * Scores pending facial recognition responses by comparing the photos taken during each response's
 * event with the participant's reference image. It loads the pending responses and takes the
 * participant of the first one. It then finds that participant's reference-image setting and
 * initialises one CoreFaceCompare for the whole batch. Each conclusive comparison is stored as a
 * PhotoMatch event reading, and the response value becomes either the highest score or -3 when the
 * event had no photos. Updated responses can be announced through MessagingCenter, and server-side
 * comparison data is cleared at the end.
 */
using CoreAngular.Models;
using CoreLogic.Helpers;
using CoreLogic.Interfaces;
using CoreLogic.Messages;
using COREShared.CoreValue;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CoreLogic.Services
{
    public static class FacialRecognitionService
    {
        public static async Task ProcessPendingRequests(CoreDBContext db, IAuthStorage credentialStorage, IFileSystem fileSystem, ICoreFile coreFile, bool sendXamarinFormsMessage = false)
        {
            // The true argument selects the records this pass works on; an empty result skips
            // everything, including the server cleanup.
            var pendingFacialRecognitionRecords = await db.GetFacialRecognitionParticipantResponses(true);

            if (pendingFacialRecognitionRecords.Any())
            {
                //get question setting image from database
                var settingList = await db.GetTable<CoreAngular.Models.Setting>();
                var facialRecognitionSetting = settingList.FirstOrDefault(x => x.SettingCode == COREShared.CoreValue.Setting.FacialRecognitionReferenceImage.ToString());

                // The first record's participant supplies the reference image and the comparer for
                // every record in the loop.
                var participantId = pendingFacialRecognitionRecords.First().ParticipantId;
                // If no FacialRecognitionReferenceImage setting exists, facialRecognitionSetting is
                // null and this line throws instead of reaching the log below.
                var facialRecognitionParticipantSettings = (await db.GetParticipantSettings(participantId)).Where(ps => ps.SettingId == facialRecognitionSetting.Id);

                // Returning here also skips ClearOutServerValues, since no comparer has been
                // created yet.
                if (facialRecognitionParticipantSettings == null || !facialRecognitionParticipantSettings.Any())
                {
                    await db.AddCoreLog(LogType.CrashLog, $"unable to process pending requests, participant setting is missing");
                    //return from here 
                    //bail out since server might be having issues. don't want to repeatedly send picture up
                    return;
                }

                var facialRecognitionParticipantSetting = facialRecognitionParticipantSettings.First();

                CoreFaceCompare coreFaceCompare = await CoreFaceCompare.GetCoreFaceCompareAsync(participantId, coreFile);

                // If initialisation fails, no response is touched, but ClearOutServerValues below
                // still runs.
                if (coreFaceCompare.SuccessfulInit)
                {
                    foreach (var pfrItem in pendingFacialRecognitionRecords)
                    {
                        //get photos from that event
                        var photosToCheck = new List<EventReading>();
                        var results = new List<EventReading>();
                        var rawResults = new List<double>();

                        var eventReadings = await db.GetEventReadings(pfrItem.ScheduledEventAltId);
                        // Only ordinary photo and selfie readings from this response's scheduled
                        // event are compared.
                        photosToCheck.AddRange(eventReadings.Where(x => x.ReadingType == EventReadingTypeEnum.PhotoTaken.ToString() || x.ReadingType == EventReadingTypeEnum.PhotoSelfieTaken.ToString()).ToList());


                        foreach (var photo in photosToCheck)
                        {
                            var source = fileSystem.GetPath(photo.ReadingValue);

                            var compareResult = await coreFaceCompare.ComparePictures(fileSystem.GetPath(facialRecognitionParticipantSetting.SettingValue), source);

                            // Unknown results are left out of both lists, so a response whose
                            // photos all come back unknown keeps its value and is not updated.
                            if (compareResult.result != CoreFaceCompare.coreFaceCompareResults.unknown)
                            {
                                var fileStorageList = await db.GetTable<FileStorage>();
                                var fileStorage = fileStorageList.Where(x => x.FileName == photo.ReadingValue).FirstOrDefault();

                                rawResults.Add(compareResult.comparisonResult);

                                // The JSON value of each match reading names the photo file, its
                                // file storage GUID, the source reading and the full comparison
                                // result. The reading also inherits the photo's event and response
                                // ids.
                                results.Add(new EventReading()
                                {
                                    AltId = Guid.NewGuid().ToString(),
                                    ReadingType = EventReadingTypeEnum.PhotoMatch.ToString(),
                                    ReadingValue = JsonConvert.SerializeObject(new
                                    {
                                        photoFile = photo.ReadingValue,
                                        fsGUID = fileStorage.GUID,
                                        photoAltId = photo.AltId,
                                        result = compareResult
                                    }),
                                    ScheduledEventAltId = photo.ScheduledEventAltId,
                                    ParticipantResponseAltId = photo.ParticipantResponseAltId,
                                    ModifiedDate = DateTime.UtcNow,
                                    LocalOffsetMinutes = (int)Math.Round((DateTime.Now - DateTime.UtcNow).TotalMinutes)
                                });
                            }
                        }
                        //save results
                        await db.InsertDbCollection(results);

                        // A response with no photo readings is given the value -3, then saved and
                        // announced like a scored response.
                        if (!photosToCheck.Any())
                        {
                            pfrItem.ResponseValue = (-3d).ToString();

                            pfrItem.ModifiedDate = DateTime.UtcNow;
                            await db.UpdateDbItem(pfrItem);

                            AlertPendingAssessments(sendXamarinFormsMessage, pfrItem);
                        }
                        else if (rawResults.Count() > 0)
                        {
                            //update using max results
                            //perfect match is around .5 with this algo
                            pfrItem.ResponseValue = rawResults.Max().ToString();

                            // At this point ResponseValue holds the highest comparison score; for
                            // example, photos scoring 0.31 and 0.48 give 0.48, which is saved here
                            // with a fresh modified date.
                            pfrItem.ModifiedDate = DateTime.UtcNow;
                            await db.UpdateDbItem(pfrItem);

                            AlertPendingAssessments(sendXamarinFormsMessage, pfrItem);
                        }
                    }
                }

                try
                {
                    // Runs whether or not initialisation succeeded, and any exception is swallowed
                    // so cleanup cannot fail the pass.
                    await coreFaceCompare.ClearOutServerValues();//remove from server
                }
                catch (Exception)
                {
                    //nothing to do here
                }
            }
        }

        /// <summary>
        /// Posts a ValueUpdated AssessmentUpdateNotification carrying the response's AltId and new
        /// value only when the caller asked for it; otherwise it does nothing.
        /// </summary>
        private static void AlertPendingAssessments(bool sendXamarinFormsMessage, ParticipantRespons pfrItem)
        {
            if (sendXamarinFormsMessage)
            {
                MessagingCenter.Send(
                    new AssessmentUpdateNotification()
                    {
                        ParticipantResponseAltId = pfrItem.AltId,
                        Value = pfrItem.ResponseValue
                    },
                    NotificationMessage<AssessmentUpdateNotification.NotificationType>.GetMessageType(AssessmentUpdateNotification.NotificationType.ValueUpdated));
            }
        }
    }
}
