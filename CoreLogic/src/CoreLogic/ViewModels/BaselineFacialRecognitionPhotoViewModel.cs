using CoreAngular.Models;
using CoreLogic.Helpers;
using CoreLogic.Models;
using CoreLogic.Models.Data;
using COREShared;
using COREShared.CoreValue;
using System;
using System.Threading.Tasks;

namespace CoreLogic.ViewModels
{
    /// <summary>
    /// Screen logic for the selected participant's baseline photo.
    /// </summary>
    public class BaselineFacialRecognitionPhotoViewModel
    {
        private readonly CoreOSBridge coreOSBridge;
        private readonly CoreDBContext dbContext;

        public MobileQuestion Question { get; set; }

        public FileStorage PhotoFileStorage { get; set; }


        public BaselineFacialRecognitionPhotoViewModel(MobileQuestion question, CoreOSBridge coreOSBridge)
        {
            Question = question;
            this.coreOSBridge = coreOSBridge;
            // The context is read once here; a later change to coreOSBridge.CoreDBContext is not
            // picked up.
            dbContext = coreOSBridge.CoreDBContext;
        }

        /// <summary>
        /// for baseline photo/facial recognition
        ///  Updates the photo of the baseline participant 
        /// adds/updates .. Idea is to have only one item here so a single photo against baseline... 
        /// I.E there is no room for multiple participants in baseline
        /// </summary>
        /// <returns></returns>
        public async Task<bool> SubmitBaselinePhotoAsync()
        {
            // This log call sits outside the try, so a failure writing it reaches the caller
            // instead of returning false.
            await LogHelper.AddLog(dbContext, "SubmitBaselinePhotoAsync Begin", LogType.INF, "", "");

            var success = false;
            try
            {
                // Checked before any database read so a missing photo fails fast; callers must set
                // PhotoFileStorage before submitting.
                if (PhotoFileStorage == null) { throw new Exception("No file specified to submit in " + GetType().Name + "!"); }                
                // A null result also ends in the catch below, through the SelectedParticipantId
                // access.
                var allCoreSettings = await dbContext.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.AllSettings);
                // Value throws when no participant is selected; the catch below turns that into a
                // false result instead of a crash.
                int participantId = allCoreSettings.SelectedParticipantId.Value;
                var participant = await dbContext.GetParticipant(participantId);
                await BaselinePhotoHelper.UpdatePhoto(coreOSBridge, participant, PhotoFileStorage);
                // Set only after UpdatePhoto returns, so any throw before it leaves the result
                // false.
                success = true;
            }
            catch (Exception ex) { LogHelper.AddExceptionLog(dbContext, ex); }
            // Runs on both success and failure, so each Begin log entry gets a matching End entry.
            await LogHelper.AddLog(dbContext, "SubmitBaselinePhotoAsync End", LogType.INF, "", "");
            return success;
        }
    }
}
