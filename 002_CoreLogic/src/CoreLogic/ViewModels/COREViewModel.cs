using CoreAngular.Models;
using CoreLogic.Interfaces;
using COREShared.CoreValue;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace CoreLogic.ViewModels
{
    /// <summary>
    /// The app-wide state the pages share: the database context, the selected study and
    /// participant, the sign-in state and the study's text resources by name.
    /// </summary>
    public class COREViewModel : ICoreViewModel, INotifyPropertyChanged
    {
        private Study _study;
        private bool _busy;
        private string _busyMessage;

        public CoreDBContext COREContext { get; set; }
        public Dictionary<string, AppResource> AppResources { get; set; }
        public bool isAuthenticated { get; set; }
        public Participant Participant { get; set; }

        public Study Study
        {
            get { return _study; }
            set { _study = value; NotifyPropertyChanged(); }
        }

        public bool Busy
        {
            get { return _busy; }
            set { _busy = value; NotifyPropertyChanged(); }
        }

        public string BusyMessage
        {
            get { return _busyMessage; }
            set { _busyMessage = value; NotifyPropertyChanged(); }
        }

        /// <summary>
        /// After a study is chosen, the open context takes up the stored selection, as it does
        /// when it is first opened.
        /// </summary>
        public static async Task UpdateCoreSettings(CoreDBContext db, IAuthStorage credentialStorage, Study study)
        {
            db.CurrentCoreSettingVals = await db.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.CurrentCoreSettings);
            db.StudyID = study.Id;
            db.ParticipantId = db.CurrentCoreSettingVals?.SelectedParticipantId;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
