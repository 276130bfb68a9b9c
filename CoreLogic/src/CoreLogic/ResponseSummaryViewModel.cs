/*
 * Loads stored participant responses to a named question for display, optionally limited to a
 * recent number of days. Create is the entry point that fills the object. It reads the question's
 * setting with SettingId 45 and fetches responses into ParticipantResponses only when that setting
 * is present.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CoreLogic.Models.Data;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using COREShared.Models;
using CoreAngular.Models;
using Newtonsoft.Json;
using System.Linq;


namespace CoreLogic
{
    public class ResponseSummaryViewModel : INotifyPropertyChanged
    {
        public MobileQuestion question;
        public CoreDBContext dbContext;
        public ResponseSummarySetting responseSummarySetting;

        public ObservableCollection<ParticipantRespons> ParticipantResponses;

        public ResponseSummaryViewModel()
        {
        }

        /// <summary>
        /// Without that setting, both responseSummarySetting and ParticipantResponses stay null, so
        /// consumers must handle a null collection.
        /// </summary>
        public static async Task<ResponseSummaryViewModel> Create(MobileQuestion question, CoreDBContext dBContext)
        {
            ResponseSummaryViewModel vm = new ResponseSummaryViewModel();
            vm.dbContext = dBContext;
            vm.question = question;

            var responseSummarySettingString = vm.question.QuestionSettings.FirstOrDefault(x => x.SettingId == 45)?.SettingValue;
            if (responseSummarySettingString != null)
                vm.responseSummarySetting = JsonConvert.DeserializeAnonymousType(responseSummarySettingString, new ResponseSummarySetting());

            if (vm.responseSummarySetting != null)
                vm.ParticipantResponses = await vm.GetParticipantResponses();

            return vm;
        }

        /// <summary>
        /// Requires responseSummarySetting to be set. With MaxDaysInPast of 7, the window runs from
        /// UTC now minus 7 days up to now. With no value, both bounds are passed as null. Results
        /// are copied in the order the database call returns them.
        /// </summary>
        public async Task<ObservableCollection<ParticipantRespons>> GetParticipantResponses()
        {
            DateTime? minDate = null;
            DateTime? maxDate = null;

            if (responseSummarySetting.MaxDaysInPast != null)
            {
                maxDate = DateTime.UtcNow;
                minDate = ((DateTime)(maxDate)).AddDays(-(double)responseSummarySetting.MaxDaysInPast);
            }
            List<ParticipantRespons> allParticipantResponses = await dbContext.GetParticipantResponsesBetweenDates(responseSummarySetting.QuestionName, minDate, maxDate);
            ObservableCollection<ParticipantRespons> participantResponses = new ObservableCollection<ParticipantRespons>();
            allParticipantResponses.ForEach(x =>
            {
                participantResponses.Add(x);
            });

            return participantResponses;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
