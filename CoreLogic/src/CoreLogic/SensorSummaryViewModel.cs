/*
 * Builds a view model for one question's response summary. Create attaches the question and
 * database context and reads the summary settings stored as JSON on the question. Only when those
 * settings exist does it load the matching participant responses, within an optional look-back
 * window. Use Create, because the public constructor leaves every field unset.
 */
#region namespaces

using CoreAngular.Models;
using CoreLogic;
using CoreLogic.Helpers;
using CoreLogic.Models.Data;
using CoreLogic.Services;
using CoreLogic.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using static CoreLogic.Models.CoreOSBridge;
using static COREShared.CoreValue.MobileCoreSetting;

#endregion

namespace CoreLogic
{
    public class SensorSummaryViewModel : INotifyPropertyChanged
    {
        #region properties

        public CoreLogic.Models.Data.MobileQuestion question;
        public CoreDBContext dbContext;

        public COREShared.Models.ResponseSummarySetting responseSummarySetting;

        public ObservableCollection<ParticipantRespons> ParticipantResponses;

        #endregion

        public SensorSummaryViewModel() { }

        public static async Task<SensorSummaryViewModel> Create(CoreLogic.Models.Data.MobileQuestion question, CoreDBContext dBContext)
        {
            var vm = new SensorSummaryViewModel();
            vm.dbContext = dBContext;
            vm.question = question;

            // Takes the first setting whose SettingId is 45; if there is none, the value is null
            // and deserialization is skipped.
            var settingString = vm.question.QuestionSettings.FirstOrDefault(x => x.SettingId == 45)?.SettingValue;

            if (settingString != null)
            {
                // The empty instance serves only as the type template for Newtonsoft's
                // anonymous-type deserializer.
                vm.responseSummarySetting = JsonConvert.DeserializeAnonymousType(settingString, new COREShared.Models.ResponseSummarySetting());
            }

            // Without settings, ParticipantResponses stays null rather than empty.
            if (vm.responseSummarySetting != null)
            {
                vm.ParticipantResponses = await vm.GetParticipantResponses();
            }

            return vm;
        }

        /// <summary>
        /// Requires responseSummarySetting to be non-null, which Create checks before calling this.
        /// </summary>
        public async Task<ObservableCollection<ParticipantRespons>> GetParticipantResponses()
        {
            DateTime? startDate = null;
            DateTime? endDate = null;
            // With a MaxDaysInPast of 7, the window runs from seven days before the current UTC
            // time up to now; when it is null, both bounds stay null and the query gets no dates.
            if (responseSummarySetting.MaxDaysInPast != null)
            {
                endDate = DateTime.UtcNow;
                startDate = endDate.Value.AddDays(-responseSummarySetting.MaxDaysInPast.Value);
            }

            var responses = await dbContext.GetParticipantResponsesBetweenDates(responseSummarySetting.QuestionName, startDate, endDate);

            // Copies the returned list into an observable collection so bound views can follow
            // later changes.
            var participantResponses = new ObservableCollection<ParticipantRespons>();
            responses.ForEach(x => participantResponses.Add(x));

            return participantResponses;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
