using CoreAngular.Models;
using CoreLogic.Interfaces;
using COREShared.CoreValue;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreLogic.ViewModels
{
    /// <summary>
    /// The app-wide state the pages share: the database context, the selected study and
    /// participant, the sign-in state and the study's text resources by name.
    /// </summary>
    public class COREViewModel : ICoreViewModel
    {
        public CoreDBContext COREContext { get; set; }
        public Dictionary<string, AppResource> AppResources { get; set; }
        public bool isAuthenticated { get; set; }
        public Participant Participant { get; set; }
        public Study Study { get; set; }
        public bool Busy { get; set; }
        public string BusyMessage { get; set; }

        /// <summary>
        /// After a study is chosen, the open context takes up the stored selection, as it does
        /// when it is first opened.
        /// </summary>
        public static async Task UpdateCoreSettings(CoreDBContext db, IAuthStorage credentialStorage, Study study)
        {
            // The settings are read first because ParticipantId is taken from them below; with no
            // stored settings ParticipantId becomes null.
            db.CurrentCoreSettingVals = await db.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.CurrentCoreSettings);
            // A null study throws here, after CurrentCoreSettingVals has already been replaced.
            db.StudyID = study.Id;
            db.ParticipantId = db.CurrentCoreSettingVals?.SelectedParticipantId;
        }
    }
}
