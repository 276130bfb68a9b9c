/*
 * Lets a user fetch studies and pick one, then prepares the app for the chosen study. GetStudies
 * gets either all studies of a stored admin user or one given study from the web service and saves
 * any that are not yet in the local database. It reports progress through Busy and BusyMessage and
 * failures through ErrorMessage. The static SelectStudy records the chosen study in the mobile app
 * core setting and stores timeout, time-zone and filter values in auth storage. It then runs a
 * full sync, downloads the study's files and marks the setup status as participant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;

using CoreLogic.ViewModels;
using CoreLogic.Services;
using static CoreLogic.Models.CoreOSBridge;


using CoreAngular.Models;
using CoreLogic.Models;
using CoreLogic.Models.Data;
using COREShared.CoreValue;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace CoreLogic
{
    public class StudiesViewModel : ICoreViewModel, INotifyPropertyChanged
    {
        #region Fields and Properties

        private bool _busyValue;
        /// <summary>
        /// Busy, BusyMessage and ErrorMessage each raise PropertyChanged only when the new value
        /// differs from the stored one.
        /// </summary>
        public bool Busy
        {
            get
            {
                return _busyValue;
            }

            set
            {
                if (value != _busyValue)
                {
                    _busyValue = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _busyMessageValue;
        public string BusyMessage
        {
            get
            {
                return _busyMessageValue;
            }

            set
            {
                if (value != _busyMessageValue)
                {
                    _busyMessageValue = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _errorMessageValue;
        public string ErrorMessage
        {
            get
            {
                return _errorMessageValue;
            }

            set
            {
                if (value != _errorMessageValue)
                {
                    _errorMessageValue = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private List<Study> _studiesValue = new List<Study>();
        /// <summary>
        /// The setter compares with Equals, which for a List is reference equality, so assigning
        /// the same list instance raises no notification.
        /// </summary>
        public List<Study> Studies
        {
            get
            {
                return _studiesValue;
            }

            set
            {
                if (Equals(_studiesValue, value)) return;
                _studiesValue = value;
                NotifyPropertyChanged();
            }
        }

        private COREViewModel _coreViewModel;
        public COREViewModel COREViewModel
        {
            get
            {
                return _coreViewModel;
            }

            set
            {
                if (Equals(_coreViewModel, value)) return;
                _coreViewModel = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Supplies the auth storage and file system and is passed to each web service and sync
        /// object these methods create.
        /// </summary>
        readonly CoreOSBridge coreOSBridge;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores its dependencies; nothing is fetched until GetStudies runs.
        /// </summary>
        public StudiesViewModel(
                COREViewModel _vm,
                CoreOSBridge p_coreOSBridge
            )
        {
            this.COREViewModel = _vm;
            this.coreOSBridge = p_coreOSBridge;
        }

        #endregion

        #region Methods

        public async Task GetStudies(int? studyId = null)
        {
            try
            {
                Busy = true;
                BusyMessage = "Fetching studies...";

                
                // A stored admin user id takes precedence; studyId is used only when no id is
                // stored.
                string adminUserId = coreOSBridge.authStorage.GetPassword("insightMhealth_adminUserId", true);

                WebServiceContext webapi = new WebServiceContext(this.coreOSBridge);

                if ( adminUserId != null)
                    Studies = await webapi.GetUserStudies(adminUserId);
                else if (studyId.HasValue)
                {
                    // Appends to the current list instead of replacing it, so studies already in
                    // Studies remain.
                    Studies.Add(await webapi.GetStudy((int)studyId));
                }
                else
                {
                    // This is caught below and shown as ErrorMessage; it is not rethrown.
                    throw new Exception("No study specified / No Admin credentials provided.");
                }

                foreach (Study studyRecord in Studies)
                {
                    // Only studies missing from the local database are inserted; existing local
                    // records are left unchanged.
                    var existingStudy = await COREViewModel.COREContext.GetStudy(studyRecord.Id);

                    if (existingStudy == null)
                        await COREViewModel.COREContext.InsertDbItem(studyRecord);
                }
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
            }
            finally
            {
                // Runs after both success and failure, so the busy indicator is always cleared.
                Busy = false;
                BusyMessage = null;
            }
        }

        /// <summary>
        /// Static, so it can act on any COREViewModel. A null study only clears Busy and returns,
        /// while a failed core setting store throws to the caller.
        /// </summary>
        public static async Task SelectStudy(COREViewModel vm, Study study, CoreOSBridge coreOSBridge)
        {

            vm.BusyMessage = vm.AppResources["DataSyncModalMessage"].Value;
            vm.Busy = true;

            if (study == null)
            {
                vm.Busy = false;
                return;
            }

            vm.Study = study;

            // The MobileApp core setting is created on the first selection and edited after that;
            // a negative result from either store call counts as failure.
            var coreSetting = await vm.COREContext.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.MobileApp);
            if (coreSetting == null)
            {
                coreSetting = new MobileCoreSetting()
                {
                    SelectedStudyId = vm.Study.Id,
                    MessagingId = coreOSBridge.authStorage.GetPassword("insightMhealth_firebaseToken")
                };
                
                var successful = await vm.COREContext.AddCoreSetting(CoreSettingEnum.MobileApp, coreSetting);
                if (successful < 0)
                    throw new Exception(vm.AppResources["StudySelectionErrorMessage"].Value);
            }
            else
            {
                coreSetting.SelectedStudyId = vm.Study.Id;
                coreSetting.MessagingId = coreOSBridge.authStorage.GetPassword("insightMhealth_firebaseToken");
                // Clears any participant that was picked for the previous study.
                coreSetting.SelectedParticipantId = null;

                var successful = await vm.COREContext.EditCoreSetting(CoreSettingEnum.MobileApp, coreSetting);
                if (successful < 0)
                    throw new Exception(vm.AppResources["StudySelectionErrorMessage"].Value);
            }

            coreOSBridge.authStorage.SaveLogin("insightMhealth_AssessmentTimeoutInMinutes", vm.Study.AssessmentTimeout.ToString(), false);

            // Resets the modified-date filter to a fixed early date before the full sync below.
            coreOSBridge.authStorage.SaveLogin("insightMhealth_modifiedDateFilter", new DateTime(1900, 1, 1).ToString(), false);
            // Stores local time minus UTC in whole minutes as a string: UTC+5:30 gives 330 and
            // UTC-5 gives -300.
            coreOSBridge.authStorage.SaveLogin("insightMhealth_TimeZoneUTCOffsetInMinutes", (int)Math.Round((DateTime.Now - DateTime.UtcNow).TotalMinutes) + "", false);
            coreOSBridge.authStorage.SaveLogin("insightMhealth_modifiedDateFilter", new DateTime(1900, 1, 1).ToString(), false);

            DataSyncService dds = new DataSyncService(coreOSBridge);
            // download study, content and files
            List<Type> types = new List<Type>() { typeof(DataSyncService.StudySyncElement), typeof(DataSyncService.ContentSyncElement), typeof(DataSyncService.FileSyncElement) };
            // perform full sync to download every thing for the study we started down load for.
            await dds.SyncData(types);

            WebServiceContext webapi = new WebServiceContext(coreOSBridge);
            // Files are fetched one at a time after the sync; when a download returns null, that
            // file is not stored.
            List<FileStorage> filesToDownload = await webapi.GetFilesForStudy(vm.Study.Id);
            foreach (FileStorage file in filesToDownload)
            {
                byte[] downloadedFile = await webapi.DownloadFile(file);
                if (downloadedFile != null)
                    await coreOSBridge.fileSystem.StoreFileAsync(downloadedFile, file.FileName);
            }
            // call update core settings to set up the app
            await COREViewModel.UpdateCoreSettings(vm.COREContext, coreOSBridge.authStorage, study);

            // Written only after the settings, sync and downloads have finished without throwing.
            coreOSBridge.authStorage.SaveLogin("insightMhealth_setupStatus", "Participant", false);

            vm.Busy = false;


        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters call this with no
        /// argument.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


    }

}
