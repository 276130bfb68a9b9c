/*
 * Supplies three helpers: appending a timestamped response to a mobile question, checking whether
 * the selected study has a feature, and a repeating timer. The timer waits the due time, then
 * loops, running the callback on the thread pool and pausing for the period, until Dispose cancels
 * it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace CoreLogic
{
    using System.IO;
    using System.Threading;
    using CoreAngular.Models;
    using COREShared.CoreValue;
    using Models.Data;

    public static class Extension
    {
        public static void AddParticipantRespons(this MobileQuestion mobileQuestion, string responseValue, int? responseId = null)
        {
            // LocalOffsetMinutes is local time minus UTC, rounded to whole minutes, so a device at
            // UTC+2 stores 120; rounding hides the small gap between the two clock reads.
            mobileQuestion.ParticipantResponses.Add(new ParticipantRespons { ResponseId = responseId, ModifiedDate = DateTime.UtcNow, AltId = Guid.NewGuid().ToString(), LocalOffsetMinutes = (int?)Math.Round((DateTime.Now - DateTime.UtcNow).TotalMinutes), ResponseValue = responseValue, QuestionId = mobileQuestion.Id });
        }


        /// <summary>
        /// Checks if the study has a given feature
        /// </summary>
        public static async Task<bool> StudyHasFeature(this Study study, COREShared.CoreValue.Feature feature, CoreDBContext CoreContext, MobileCoreSetting CurrentSettings)
        {
            var Features = await CoreContext.GetTable<CoreAngular.Models.Feature>();
            // The feature is found by comparing FeatureCode with the enum member's name; if none
            // matches, MissingFieldException names the member.
            var currentFeature = Features.Where(x => x.FeatureCode == feature.ToString()).FirstOrDefault();
            if (currentFeature == null)
            {
                throw new System.MissingFieldException(feature.ToString());
            }
            // SelectedStudyId.Value throws InvalidOperationException when no study is selected.
            var studyFeatures = await CoreContext.GetStudyFeatures(CurrentSettings.SelectedStudyId.Value);

            return studyFeatures.Any(y => y.FeatureId == currentFeature.Id);
        }
    }

    internal sealed class Timer : CancellationTokenSource, IDisposable
    {
        Timer()
        {
        }

        public static async Task<Timer> GetTimer(TimerCallback callback, object state, int dueTime, int period)
        {
            Timer Timer = new Timer();
            // The awaited continuation finishes when the async loop first yields, so GetTimer
            // returns while the loop keeps running.
            await Task.Delay(dueTime, Timer.Token)
                .ContinueWith(async (t, s) =>
                {
                    var tuple = (Tuple<TimerCallback, object>)s;

                    while (true)
                    {
                        // Cancellation is checked only before each callback, and the period delay
                        // ignores the token, so Dispose stops the loop after up to one more
                        // period.
                        if (Timer.IsCancellationRequested) break;
                        await Task.Run(() => { tuple.Item1(tuple.Item2); });
                        await Task.Delay(period);
                    }
                }
           , Tuple.Create(callback, state)
           , CancellationToken.None,
           TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
           TaskScheduler.Default);

            return Timer;
        }

        public void Dispose()
        {
            this.Cancel();
        }
    }
}
