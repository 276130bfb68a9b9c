/*
 * Checks whether two photos show the same person by using the Face API's person groups. The
 * factory method creates a client, a person group named after the participant id, and one person
 * in it. ComparePictures adds the first photo's face to that person, trains the group, then
 * identifies the second photo's face and returns a status code with the top candidate's
 * confidence. ClearOutServerValues deletes the person and group, so the expected order is factory,
 * compare, clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using Microsoft.ProjectOxford.Face;
using Microsoft.ProjectOxford.Face.Contract;
using CoreLogic.Interfaces;

namespace CoreLogic.Helpers
{
    public class CoreFaceCompare
    {
        /// <summary>
        /// The participant id as a string; it serves as the person group id in every service call.
        /// </summary>
        private string participantId;

        private FaceServiceClient fsClient;

        /// <summary>
        /// Set by the factory; stays null if creating the person failed, and ComparePictures then
        /// stops with baselineFaceNotAdded.
        /// </summary>
        private CreatePersonResult personMe;

        /// <summary>
        /// False when creating the group or the person fails.
        /// </summary>
        public Boolean SuccessfulInit;

        private ICoreFile coreFile;

        /// <summary>
        /// Private so that instances come only from GetCoreFaceCompareAsync, which fills in the
        /// client, file access and server-side group.
        /// </summary>
        private CoreFaceCompare()
        {

        }

        /// <summary>
        /// Each failure code equals the number ComparePictures returns next to it (for example
        /// baselineFaceNotDetected with -4.0), so a negative number alone marks a failure while
        /// success carries a non-negative confidence.
        /// </summary>
        public enum coreFaceCompareResults
        {
            unknown = -1,
            baselinePictureDoesNotExist = -2,
            comparisonPictureDoesNotExist = -3,
            baselineFaceNotDetected = -4,
            compareFaceNotDetected = -5,
            baselineFaceNotAdded = -6,
            compareFaceNotIdentified = -7,
            success = 0
        }

        /// <summary>
        /// Details of the added baseline face; after it is filled, ComparePictures reads only
        /// whether the list has an entry.
        /// </summary>
        private class FaceInfo
        {
            public Guid FaceGuid { get; set; }
            public Guid PersistentfaceGuid { get; set; }
            public Face Face { get; set; }
            public string GroupGuid { get; set; }
            public string FileName { get; set; }
        }

        public static async Task<CoreFaceCompare> GetCoreFaceCompareAsync(int _participantId, ICoreFile p_coreFile)
        {
            var returnFaceCompare = new CoreFaceCompare();
            returnFaceCompare.participantId = _participantId.ToString();
            returnFaceCompare.fsClient = new FaceServiceClient("YOUR_FACE_API_KEY", "https://eastus2.api.cognitive.microsoft.com/face/v1.0/");
            returnFaceCompare.coreFile = p_coreFile;
            returnFaceCompare.SuccessfulInit = true;
            try
            {
                // Any service error leaves SuccessfulInit false, but execution goes on to try
                // creating the person anyway.
                await returnFaceCompare.fsClient.CreatePersonGroupAsync(returnFaceCompare.participantId, "Identity Testing");
            }
            catch (FaceAPIException)
            {
                returnFaceCompare.SuccessfulInit = false;
            }
            try
            {
                // If this fails personMe stays null.
                returnFaceCompare.personMe = await returnFaceCompare.fsClient.CreatePersonAsync(returnFaceCompare.participantId, "Me");
            }
            catch (FaceAPIException)
            {
                returnFaceCompare.SuccessfulInit = false;
            }
            return returnFaceCompare;
        }

        //returns the results and the confidence (if a success)
        public async Task<(coreFaceCompareResults result, double comparisonResult)> ComparePictures(string picturePath1, string picturePath2)
        {
            //Does the first photo exist?!
            if (!System.IO.File.Exists(picturePath1))
            {
                return (coreFaceCompareResults.baselinePictureDoesNotExist, -2.0);
            }

            //Does the second photo exist?!
            if (!System.IO.File.Exists(picturePath2))
            {
                return (coreFaceCompareResults.comparisonPictureDoesNotExist, -3.0);
            }

            List<FaceInfo> faceInfoList = new List<FaceInfo>();

            bool haveFace = false;
            Face[] faceRes = null;
            // A fresh stream is opened for every service call, because each upload reads its
            // stream to the end.
            using(MemoryStream ms = coreFile.GetFileMemoryStream(picturePath1))
            {
                //call the remote ML service to detect faces
                try
                {
                    // A service error says nothing of the face, so the result is unknown.
                    faceRes = await fsClient.DetectAsync(ms);
                }
                catch (FaceAPIException)
                {
                    return (coreFaceCompareResults.unknown, -1.0);
                }
            }

            //I don't want to figure out the exact exception to catch here.  Basically a face wasn't detected.
            try
            {
                // Indexing throws when detection returned null or no faces, which leaves haveFace
                // false and leads to baselineFaceNotDetected.
                Face face = faceRes[0];
                haveFace = true;
            }
            catch (Exception) { }

            if (haveFace)
            {
                // Without the person, created at init, there is no one to add the face to.
                if (personMe == null)
                {
                    return (coreFaceCompareResults.baselineFaceNotAdded, -6.0);
                }
                using (MemoryStream ms = coreFile.GetFileMemoryStream(picturePath1))
                {
                    try
                    {
                        // The baseline photo is uploaded a second time, now as a persisted face of
                        // the person, because detection alone stores nothing that can be trained.
                        AddPersistedFaceResult persistentFaceRes = await fsClient.AddPersonFaceAsync(participantId, personMe.PersonId, ms);
                        faceInfoList.Add(new FaceInfo { FaceGuid = faceRes.First().FaceId, PersistentfaceGuid = persistentFaceRes.PersistedFaceId, Face = faceRes.First(), FileName = picturePath1, GroupGuid = this.participantId });
                    }
                    catch (FaceAPIException)
                    {
                        return (coreFaceCompareResults.baselineFaceNotAdded, -6.0);
                    }
                }
            }
            else
            {
                return (coreFaceCompareResults.baselineFaceNotDetected, -4.0);
            }

            //try to detect second picture, but don't save it to the database yet.
            try
            {
                //train the dataset
                if(faceInfoList.Any())
                {
                    // Identification only works against a trained group, so training must finish
                    // before the second photo is checked.
                    await fsClient.TrainPersonGroupAsync(participantId);
                    TrainingStatus trainingStatus = null;
                    while (true)
                    {
                        trainingStatus = await fsClient.GetPersonGroupTrainingStatusAsync(participantId);

                        // Any status other than Running, whether success or failure, ends the
                        // wait, with one second between polls.
                        if (trainingStatus.Status != Microsoft.ProjectOxford.Face.Contract.Status.Running)
                        {
                            break;
                        }

                        await Task.Delay(1000);
                    }

                    using (MemoryStream ms = coreFile.GetFileMemoryStream(picturePath2))
                    {
                        try
                        {
                            var faceCompareResult = await fsClient.DetectAsync(ms);
                            if (faceCompareResult != null && faceCompareResult.Any())
                            {
                                // Only the first face found in the second photo is identified,
                                // against a group that holds the single baseline face.
                                var identifyResult = await fsClient.IdentifyAsync(participantId, new Guid[] { faceCompareResult.First().FaceId });
                                if(identifyResult.Any() && identifyResult.First().Candidates.Any())
                                {
                                    // The confidence of the first candidate is returned as the
                                    // comparison score.
                                    return (coreFaceCompareResults.success, identifyResult.First().Candidates.First().Confidence);
                                }
                                else
                                {
                                    return (coreFaceCompareResults.compareFaceNotIdentified, -7.0);
                                }
                            }
                            else
                            {
                                return (coreFaceCompareResults.compareFaceNotDetected, -5.0);
                            }
                        }
                        catch (FaceAPIException)
                        {
                        }
                    }
                }
            }
            catch(FaceAPIException)
            {}
            catch(Exception)
            {}

            // Reached when a service call or anything else throws after the baseline face was
            // added; such errors are swallowed and reported as unknown with -1.0.
            return (coreFaceCompareResults.unknown, -1.0);
        }

        /// <summary>
        /// Removes the server-side data made by the factory and ComparePictures; the group is
        /// deleted even when no person was ever created.
        /// </summary>
        public async Task ClearOutServerValues()
        {
            //Delete your group and person
            if (personMe != null)
            {
                await fsClient.DeletePersonAsync(participantId, personMe.PersonId);
            }
            await fsClient.DeletePersonGroupAsync(participantId);
        }

    }
}
