/*
 * Runs one scheduled assessment for a participant, from loading its questions through saving
 * answers to completion. Init loads the scheduled event, its schedule and settings, and the
 * questions of the linked assessments with their settings and response options, optionally
 * restores earlier answers, and appends an end screen. Next and Previous move Position through
 * Questions, skipping pages by branching logic, and save answers through InsertResponses, which
 * replaces the stored responses for the scheduled event. A one-second timer counts FullTime down
 * from AssessmentBeginTime and raises OnTimedOut. Reaching the last page runs PostResponses, which
 * records completion, schedules follow-up events and raises OnComplete. Init must finish before
 * navigation, and OnDataLoaded, StartCompletion and OnComplete must have handlers because they are
 * called directly.
 */
using CoreAngular.Models;
using CoreLogic.Helpers;
using CoreLogic.Interfaces;
using CoreLogic.Models;
using CoreLogic.Models.Data;
using CoreLogic.ViewModels;
using COREShared;
using CoreValue = COREShared.CoreValue;
using COREShared.Helpers;
using COREShared.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;

namespace CoreLogic
{
    /// <summary>
    /// Bindable state for the assessment screen. Each property setter raises PropertyChanged only
    /// when the value actually changes.
    /// </summary>
    public class AssessmentViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Platform bridge used for GPS logging, stage-change checks, alarm scheduling and saved
        /// login storage.
        /// </summary>
        private readonly CoreOSBridge coreOSBridge;
        private bool _IsBusy;
        /// <summary>
        /// Filled by Init, either from ScheduledAssessmentName or from the schedule id. Exactly one
        /// id lets that assessment's own timeout replace the study default.
        /// </summary>
        public int[] assessmentIds { get; set; }

        private double _Progress;
        private bool _IsBackArrowVisible;
        private bool _IsForwardArrowVisible;
        private bool _ShowNavigationAndProgress;
        /// <summary>
        /// Created by Init only for non-Passive content. QuestionChanged starts and stops it, and
        /// it is set to null after a timeout or in PostResponses, so code touching it checks for
        /// null first.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Keys the scheduled event and every saved response. Init replaces it with a new GUID when
        /// earlier responses are reloaded.
        /// </summary>
        public string ScheduledEventAltId;
        public string scheduledEventtAltId;
        /// <summary>
        /// Loaded in Init and kept in memory; UpdateEventMetaData and PostResponses write its
        /// changed fields back.
        /// </summary>
        public ScheduledEvent thisScheduledEvent;
        public EventSchedule thisEventSchedule;
        private string _Time;

        private ObservableCollection<MobileQuestion> _pages;
        private COREViewModel _coreViewModel;

        /// <summary>
        /// Static, so one slot is shared by every instance. This keeps one delete-then-insert save
        /// from interleaving with another.
        /// </summary>
        private static System.Threading.SemaphoreSlim InsertResponseSemaphore { get; } = new System.Threading.SemaphoreSlim(1, 1);

        /// <summary>
        /// The isTest argument is not stored here; Init sets IsTest.
        /// </summary>
        public AssessmentViewModel(COREViewModel coreViewModel, string scheduledEventAltId, bool isTest, int p_participantID, CoreOSBridge p_coreOSBridge, bool loadParticipantResponses)
        {
            this.IsBackArrowVisible = false;
            this.IsForwardArrowVisible = true;
            this.COREViewModel = coreViewModel;
            this.LoadParticipantResponses = loadParticipantResponses;
            this.participantID = p_participantID;
            this.ScheduledEventAltId = scheduledEventAltId;
            this.IsBusy = false;
            this.ShowNavigationAndProgress = true;
            // Study default in minutes; for example, 15 gives 00:15:00. Init may replace it with a
            // single assessment's own timeout.
            this.FullTime = new TimeSpan(0, this.COREViewModel.Study.AssessmentTimeout, 0);
            this.Time = DateHelper.GetHumanReadableTime((int)this.FullTime.TotalSeconds);
            this.coreOSBridge = p_coreOSBridge;
        }

        public bool LoadParticipantResponses { get; set; }

        public int participantID { get; set; }
        public event EventHandler OnTimedOut;

        public delegate void OnDataLoadedCallback(object sender, OnDataLoadedEventargs args);

        /// <summary>
        /// A delegate field rather than an event. Init, Previous and Next invoke it without a null
        /// check, so it must be assigned before they run.
        /// </summary>
        public OnDataLoadedCallback OnDataLoaded;
        /// <summary>
        /// Previous does nothing while this is true. Next and Previous set it during their saves.
        /// </summary>
        public bool IsBusy
        {
            get { return this._IsBusy; }
            set
            {
                if (value != this._IsBusy)
                {
                    this._IsBusy = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IsTest { get; set; }

        public double Progress
        {
            get
            {
                return this._Progress;
            }
            set
            {
                if (value != this._Progress)
                {
                    this._Progress = value;
                    this.NotifyPropertyChanged();
                }
            }
        }

        public bool IsBackArrowVisible
        {
            get { return this._IsBackArrowVisible; }
            set
            {
                if (value != this._IsBackArrowVisible)
                {
                    this._IsBackArrowVisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IsForwardArrowVisible
        {
            get { return this._IsForwardArrowVisible; }
            set
            {
                if (value != this._IsForwardArrowVisible)
                {
                    this._IsForwardArrowVisible = value;
                    NotifyPropertyChanged();
                }
            }
        }


        public bool ShowNavigationAndProgress
        {
            get { return this._ShowNavigationAndProgress; }
            set
            {
                if (value != this._ShowNavigationAndProgress)
                {
                    this._ShowNavigationAndProgress = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public event EventHandler StartCompletion;

        public event EventHandler OnComplete;

        /// <summary>
        /// Index into Questions of the page on screen. PriorPosition holds the page before the last
        /// move, and both travel in OnDataLoadedEventargs.
        /// </summary>
        public int Position { get; set; }
        public int PriorPosition { get; set; }
        /// <summary>
        /// After Init this counts the appended end screen, so the last valid index is Count - 1.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Denominator for Progress. It counts questions other than SingleShot, Year, Hour and
        /// HourMinute.
        /// </summary>
        private int ProgressCount { get; set; }
        public List<MobileQuestion> Questions { get; set; }
        public TimeSpan FullTime { get; set; }

        /// <summary>
        /// Set once in Init. OnTick measures elapsed time from here, so pausing the timer does not
        /// pause the countdown.
        /// </summary>
        public DateTime AssessmentBeginTime { get; set; }
        public string Time
        {
            get
            {
                return this._Time;
            }
            set
            {
                if (value != this._Time)
                {
                    this._Time = value;
                    this.NotifyPropertyChanged();
                }
            }
        }

        #region Notify

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ObservableCollection<MobileQuestion> Pages
        {
            get
            {
                return this._pages;
            }

            set
            {
                // Compares by reference for the collection, so assigning a new collection always
                // raises PropertyChanged, even one with the same items.
                if (Object.Equals(this._pages, value))
                {
                    return;
                }

                this._pages = value;
                this.NotifyPropertyChanged();
            }
        }

        public COREViewModel COREViewModel
        {
            get
            {
                return this._coreViewModel;
            }

            set
            {
                if (Object.Equals(this._coreViewModel, value))
                {
                    return;
                }

                this._coreViewModel = value;
                this.NotifyPropertyChanged();
            }
        }

        #endregion Notify

        public class OnDataLoadedEventargs
            : EventArgs
        {
            public int PriorPosition { get; set; }
            public int Position { get; set; }

            public OnDataLoadedEventargs(int priorPosition, int position)
            {
                this.PriorPosition = priorPosition;
                this.Position = position;
            }
        }

        public class OnTimedOutEventargs
            : EventArgs
        {
            public OnTimedOutEventargs()
            {
            }
        }

        /// <summary>
        /// Loads everything the session needs. Independent fetches are started early and awaited
        /// late so that they overlap.
        /// </summary>
        public async Task Init(bool isTest)
        {
            var scheduledEventTask = this.COREViewModel.COREContext.GetScheduledEventByAltId(this.ScheduledEventAltId);
            this.Questions = new List<MobileQuestion>();
            Task UpdateScheduledEventTask = null;
            Task<List<EventAssessment>> fetchEventAssessmentsTask = null;

            this.IsTest = isTest;
            //defaults
            this.Pages = new ObservableCollection<MobileQuestion>();
            this.Count = 0;

            this.AssessmentBeginTime = DateTime.UtcNow;

            // The scheduled-event lookup was started before the defaults above were set and is
            // awaited only here.
            this.thisScheduledEvent = await scheduledEventTask;
            // An unknown alt id loads no questions, so Count stays 0.
            if (this.thisScheduledEvent == null)
                return;
            // Requires the scheduled event to have an EventScheduleId, because .Value is read
            // without a check.
            this.thisEventSchedule = await this.COREViewModel.COREContext.GetEventSchedulesByScheduleId(this.thisScheduledEvent.EventScheduleId.Value);

            this.thisEventSchedule.EventScheduleSettings = await this.COREViewModel.COREContext.GetEventScheduleSettings(this.thisEventSchedule.Id);

            if (this.thisScheduledEvent != null)
            {
                // Passive content hides navigation and progress and gets no countdown timer. Other
                // types tick every second and start counting down now.
                if (this.thisEventSchedule.ContentType == CoreValue.EventContentType.Passive.ToString())
                {
                    this.ShowNavigationAndProgress = false;
                }
                else
                {
                    this.timer = new System.Timers.Timer
                    {
                        Interval = 1000,
                        AutoReset = true,
                        Enabled = true
                    };

                    this.timer.Elapsed += this.OnTick;
                    this.timer.Start();
                }

                // A fresh start stamps StartTime. Reloading earlier answers keeps the original
                // start time.
                if (!this.LoadParticipantResponses)
                {
                    this.thisScheduledEvent.StartTime = DateTime.UtcNow;
                }

                this.thisScheduledEvent.ModifiedDate = DateTime.UtcNow;
                // This save is started here but awaited only at the end of Init, so it runs while
                // the questions load.
                UpdateScheduledEventTask = this.COREViewModel.COREContext.UpdateDbItem<ScheduledEvent>(this.thisScheduledEvent);

                fetchEventAssessmentsTask = this.COREViewModel.COREContext.GetEventAssessments();
            }

            // Only EventSchedule, Passive and Mindfulness content load questions. Other types
            // leave Questions empty and Count 0, so no end screen is added and OnDataLoaded is not
            // raised.
            if (this.thisEventSchedule.ContentType == CoreValue.EventContentType.EventSchedule.ToString() || this.thisEventSchedule.ContentType == CoreValue.EventContentType.Passive.ToString() || this.thisEventSchedule.ContentType == CoreValue.EventContentType.Mindfulness.ToString())
            {
                if (!string.IsNullOrEmpty(this.ScheduledAssessmentName))
                {
                    this.assessmentIds = await this.COREViewModel.COREContext.GetAssessmentIdsByScheduleName(this.ScheduledAssessmentName);
                }
                else
                {
                    this.assessmentIds = (await this.COREViewModel.COREContext.GetAssessmentIdsForScheduledEventByScheduledEventId(this.thisEventSchedule.Id)).ToArray();
                }

                // With several assessments the study default from the constructor stays in place.
                if (this.assessmentIds.Count() == 1)
                {
                    int? assessmentTimeout = await this.COREViewModel.COREContext.GetMobileAssessmentTimeoutByAssessmentId(this.assessmentIds[0]);
                    if (!assessmentTimeout.HasValue)
                    {
                        this.FullTime = new TimeSpan(0, this.COREViewModel.Study.AssessmentTimeout, 0);
                    }
                    else
                    {
                        this.FullTime = new TimeSpan(0, assessmentTimeout.Value, 0);
                    }

                    this.Time = DateHelper.GetHumanReadableTime((int)this.FullTime.TotalSeconds);
                }

                var tempQuestions = await this.COREViewModel.COREContext.GetMultipleAssessmentQuestions(assessmentIds); ;

                // Response options are fetched for every loaded question id in parallel and
                // awaited when they are attached below.
                var fetchresponsesTask = this.COREViewModel.COREContext.GetMultipleAssessmentResponses(tempQuestions.Select(tq => tq.Id).ToArray());

                // Keeps only the assessment links for this scheduled event's schedule; they supply
                // each assessment's OrderPriority.
                List<EventAssessment> ea = (from eaItem in await fetchEventAssessmentsTask
                                            where eaItem.EventId == this.thisScheduledEvent.EventScheduleId
                                            select eaItem).ToList();

                // Keeps questions whose assessment is both requested and linked to this schedule,
                // sorted by assessment link priority and then by question priority. For example,
                // assessment B at priority 0 comes before assessment A at priority 1, and A's
                // questions then follow in their own priority order.
                this.Questions = (from a in from qItem in tempQuestions
                                            join aId in this.assessmentIds on qItem.AssessmentId equals aId
                                            select new
                                            {
                                                qItem,
                                                aId
                                            }
                                 join eaItem in ea on a.qItem.AssessmentId equals eaItem.AssessmentId
                                 orderby eaItem.OrderPriority, a.qItem.OrderPriority
                                 select new MobileQuestion(a.qItem)).ToList();

                List<int> templateIds = this.Questions.Where(x => x.GetQuestionBase.QuestionTemplateId.HasValue).Select(x => x.GetQuestionBase.QuestionTemplateId.Value).Distinct().ToList();
                var questionSettingsListTask = this.COREViewModel.COREContext.GetQuestionSettings(templateIds);
                var responseTemplateSettingsTask = this.COREViewModel.COREContext.GetResponseSettingsForQuestions(this.Questions.Select(x => x.Id).ToList());

                // Reloading retires the old scheduled event with DisabledFlag, then inserts a copy
                // with a new alt id and Id 0 so a new row is created. Copied answers are pointed
                // at the new alt id.
                if (this.LoadParticipantResponses && !string.IsNullOrEmpty(this.ScheduledEventAltId))
                {
                    List<ParticipantRespons> participantResponses = await this.COREViewModel.COREContext.GetParticipantResponsesByScheduledEvent(this.ScheduledEventAltId);

                    this.thisScheduledEvent.DisabledFlag = true;
                    this.thisScheduledEvent.ModifiedDate = DateTime.UtcNow;
                    await this.COREViewModel.COREContext.UpdateDbItem<ScheduledEvent>(this.thisScheduledEvent);

                    var newScheduledEventAltId = Guid.NewGuid().ToString();
                    this.ScheduledEventAltId = newScheduledEventAltId;
                    this.thisScheduledEvent.AltId = newScheduledEventAltId;
                    this.thisScheduledEvent.Id = 0;
                    this.thisScheduledEvent.ModifiedDate = DateTime.UtcNow;
                    this.thisScheduledEvent.DisabledFlag = false;
                    await this.COREViewModel.COREContext.InsertDbItem<ScheduledEvent>(this.thisScheduledEvent, false);

                    foreach (var index in Enumerable.Range(0, this.Questions.Count))
                    {
                        MobileQuestion question = this.Questions[index];

                        if (participantResponses.Any(p => p.QuestionId == question.Id))
                        {
                            question.ParticipantResponses = participantResponses.Where(p => p.QuestionId == question.Id).ToList();

                            foreach (var response in question.ParticipantResponses)
                            {
                                // A new AltId and Id 0 make each restored answer insert as a new
                                // row under the new scheduled event.
                                response.AltId = Guid.NewGuid().ToString();
                                response.Id = 0;
                                response.ScheduledEventAltId = this.ScheduledEventAltId;
                            }

                            // Resumes after the last answered question. With 5 questions answered
                            // at indexes 0 to 2, PriorPosition is 2 and Position is 3. When the
                            // answered question is the last one, Position stays on it.
                            this.PriorPosition = index;
                            if (index + 1 < this.Questions.Count)
                            {
                                this.Position = index + 1;
                            }
                            else
                            {
                                this.Position = index;
                            }
                        }
                    }
                }

                List<QuestionTemplateSetting> questionSettingsList = await questionSettingsListTask;
                Dictionary<int, Dictionary<int, List<ResponseTemplateSetting>>> responseTemplateSettings = await responseTemplateSettingsTask;

                // An exception here leaves the rest of the loop undone. For example,
                // responseTemplateSettings lacking a question id leaves the following questions
                // without settings.
                try
                {
                    foreach (var question in this.Questions)
                    {
                        if (question.GetQuestionBase.QuestionTemplateId.HasValue)
                        {
                            question.QuestionSettings = questionSettingsList.Where(x => x.QuestionTemplateId == question.GetQuestionBase.QuestionTemplateId.Value).ToList();
                            question.ResponseSettings = responseTemplateSettings[question.Id];
                            // A question is disabled when it has an Enabled-type setting whose
                            // value is "1", and enabled otherwise.
                            question.Enabled = question.QuestionSettings.Any(x => x.SettingId == (int)CoreValue.QuestionParameterType.Enabled && x.SettingValue == "1") ? false : true;
                        }
                        else
                        {
                            question.QuestionSettings = new List<QuestionTemplateSetting>();
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Pairs each fetched response with its question and groups them per question.
                // Questions without responses keep the MobileResponses they already had.
                foreach (var group in (await fetchresponsesTask)
                    .Join(Questions, response => response.QuestionId, question => question.Id, (response, question) => new { response, question })
                    .GroupBy(a => a.question, a => a.response).ToList())
                {
                    group.Key.MobileResponses = group.OrderBy(x => x.OrderPriority).Select(x => new MobileResponse(x)).ToList();

                    foreach (MobileResponse mr in group.Key.MobileResponses)
                    {
                        if (group.Key.ResponseSettings != null)
                        {
                            // Keeps only the settings keyed by this response's template id,
                            // flattened into one list.
                            mr.ResponseTemplateSettings = group.Key.ResponseSettings.Where(rs => rs.Key == mr.ResponseTemplateId).SelectMany(rs => rs.Value.Select(rsItem => rsItem)).ToList();


                            // The same "1" means disabled rule as for questions, applied per
                            // response.
                            mr.Enabled = mr.ResponseTemplateSettings.Any(rt => rt.SettingId == (int)CoreValue.QuestionParameterType.Enabled && rt.SettingValue == "1") ? false : true;
                        }
                        else
                        {
                            mr.ResponseTemplateSettings = new List<ResponseTemplateSetting>();
                        }
                    }
                }

            }

            // Count before the end screen is added; the check below uses it to decide whether
            // there is anything to show.
            this.Count = this.Questions.Count;

            int[] exclusionQuestionInts = new int[] { (int)CoreValue.QuestionTypeEnum.SingleShot, (int)CoreValue.QuestionTypeEnum.Year, (int)CoreValue.QuestionTypeEnum.Hour, (int)CoreValue.QuestionTypeEnum.HourMinute };
            // For example, 10 questions with 2 SingleShot pages count 8, and the decrement below
            // makes 7. Position 7 then shows 100.
            this.ProgressCount = this.Questions.Where(x => !exclusionQuestionInts.Contains(x.QuestionTypeId)).Count();

            //progress should accolunt for the end screen. Essentially, there should always be a >100%
            if (this.ProgressCount > 1)
            {
                this.ProgressCount--;
            }

            //add end screen
            if (this.Count > 0)
            {
                // The end screen has Id 0, so InsertResponses skips it. Next treats reaching this
                // last index as completion.
                this.Questions.Add(new MobileQuestion
                {
                    AssessmentId = 0,
                    Text = COREViewModel.AppResources["LastQuestionContent"].Value,
                    QuestionTypeId = (int)CoreValue.QuestionTypeEnum.SingleSelect,
                    Description = string.Empty,
                    Required = false,
                    Id = 0,
                    OrderPriority = Questions.Count + 1
                });

                this.Count = this.Questions.Count;
                // Pages starts with only the first question; the positions passed to OnDataLoaded
                // tell the handler where to go.
                this.Pages = new ObservableCollection<MobileQuestion>(new[] { this.Questions[0] });
                this.OnDataLoaded(new object(), new OnDataLoadedEventargs(PriorPosition, Position));
            }

            // Waits for the scheduled-event save started near the top before Init returns.
            if (UpdateScheduledEventTask != null)
                await UpdateScheduledEventTask;

            this.coreOSBridge.coreContext.LogGPS(ScheduledEventAltId);
        }

        /// <summary>
        /// Sets arrows, timer state and progress for the page at Position, then runs that page's
        /// OnStartUp hook and the previous page's OnComplete hook.
        /// </summary>
        public void QuestionChanged()
        {
            MobileQuestion questionItem = this.Questions[this.Position];

            if (questionItem.QuestionSettings != null && questionItem.QuestionSettings.Any())
            {
                var navSettings = questionItem.QuestionSettings.Where(qs => qs.SettingId == (int)CoreValue.QuestionParameterType.QuestionNavigation);

                if (navSettings.Any())
                {
                    try
                    {
                        // The QuestionNavigation setting holds JSON. If it cannot be parsed, the
                        // catch falls back to arrows based on position.
                        var setting = JsonConvert.DeserializeAnonymousType(navSettings.First().SettingValue, new QuestionNavigationSetting());

                        this.IsBackArrowVisible = setting.ShowPreviousButton;
                        this.IsForwardArrowVisible = setting.ShowNextButton;

                        if (this.timer != null)
                        {
                            // Restarting the timer does not reset AssessmentBeginTime, so the time
                            // spent hidden still counts against FullTime.
                            if (setting.ShowTimer && !this.timer.Enabled)
                            {
                                this.timer.Start();
                            }
                            else if (!setting.ShowTimer && this.timer.Enabled)
                            {
                                this.timer.Stop();
                                this.Time = string.Empty;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // For example, with Count 6 and Position 5, back is shown and forward is
                        // hidden.
                        this.IsBackArrowVisible = this.Position > 0;
                        this.IsForwardArrowVisible = this.Position < (this.Count - 1);
                    }
                }
            }
            else
            {
                this.IsBackArrowVisible = this.Position > 0;
                this.IsForwardArrowVisible = this.Position < (this.Count - 1);
            }

            // Integer division, so the result is truncated. With no counted questions, as in an
            // assessment of SingleShot pages only, Progress stays 0.
            this.Progress = this.ProgressCount > 0 ? (this.Position * 100) / this.ProgressCount : 0;

            if (this.Questions[this.Position].OnStartUp != null)
                this.Questions[this.Position].OnStartUp(); // trigger OnStartup function for the current question

            // Position must be above 1, so question 0's OnComplete hook is not triggered from
            // here.
            if (this.Position > 1)
            {
                if (this.Questions[this.Position - 1].OnComplete != null)
                    this.Questions[this.Position - 1].OnComplete(); // trigger OnComplete function for the prior question
            }

        }

        /// <summary>
        /// Stamps the last interaction time and saves the scheduled event; it does nothing before
        /// Init has loaded one.
        /// </summary>
        public async Task UpdateEventMetaData()
        {
            if (this.thisScheduledEvent != null)
            {
                this.thisScheduledEvent.LastInteractionTime = DateTime.UtcNow;
                this.thisScheduledEvent.ModifiedDate = DateTime.UtcNow;
                await this.COREViewModel.COREContext.UpdateDbItem<ScheduledEvent>(this.thisScheduledEvent);
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the Time change
        /// notification comes from that thread. For example, with FullTime 10 minutes and 9 minutes
        /// 30 seconds elapsed, Time shows 30 seconds.
        /// </summary>
        private void OnTick(object sender, ElapsedEventArgs e)
        {
            TimeSpan SecondsSinceStart = DateTime.UtcNow.Subtract(this.AssessmentBeginTime);
            TimeSpan TimeLeft = this.FullTime.Subtract(SecondsSinceStart);

            if (TimeLeft.TotalSeconds <= 0)
            {
                if (this.timer != null)
                {
                    // The timer is stopped before the event and cleared after it, so this timer
                    // raises OnTimedOut once.
                    this.timer.Stop();
                    this.OnTimedOut?.Invoke(this.timer, new OnTimedOutEventargs());
                    this.timer = null;
                }
            }
            else
            {
                this.Time = DateHelper.GetHumanReadableTime((int)TimeLeft.TotalSeconds);
            }

        }

        /// <summary>
        /// Rebuilds the full answer set from every question with a non-zero Id, then replaces
        /// everything stored for the scheduled event. A failure is logged and not rethrown, and the
        /// semaphore is always released.
        /// </summary>
        public async Task InsertResponses()
        {
            var responses = new List<ParticipantRespons>();

            foreach (MobileQuestion question in this.Questions)
            {
                if (question.Id != 0)
                {
                    // Each question's ParticipantResponses must be non-null here.
                    var participantResponses = question.ParticipantResponses.ToList();

                    foreach (var response in participantResponses)
                    {
                        // An existing AltId is kept, so answers keep their identity across
                        // repeated saves.
                        if (string.IsNullOrEmpty(response.AltId))
                        {
                            response.AltId = Guid.NewGuid().ToString();
                        }

                        response.ParticipantId = this.COREViewModel.Participant.Id;
                        response.ScheduledEventAltId = this.ScheduledEventAltId;
                        response.StudyId = this.COREViewModel.Study.Id;
                        response.AssessmentId = question.AssessmentId;
                        response.QuestionId = question.Id;
                    }

                    responses.AddRange(participantResponses);
                }
            }

            await AssessmentViewModel.InsertResponseSemaphore.WaitAsync();

            try
            {
                // Deleting before inserting makes the saved set match memory exactly, including
                // answers cleared by Previous.
                await this.COREViewModel.COREContext.deleteParticipantResponsesByScheduledEvent(this.ScheduledEventAltId);
                await this.COREViewModel.COREContext.InsertDbCollection<ParticipantRespons>(responses);
            }
            catch (Exception ex)
            {
                await this.COREViewModel.COREContext.AddCoreLog(CoreValue.LogType.Error, CoreUtil.StringifyException(ex));
            }
            finally
            {
                AssessmentViewModel.InsertResponseSemaphore.Release();
            }
        }

        /// <summary>
        /// Clears the answers on the page being left, then steps back to the nearest earlier page
        /// that was neither skipped nor SingleShot, or to page 0.
        /// </summary>
        public async Task Previous()
        {
            if (!this.IsBusy)
            {
                if (this.Position != 0)
                {
                    this.PriorPosition = this.Position;
                    this.Questions[this.Position].ParticipantResponses = new List<ParticipantRespons>();

                    this.IsBusy = true; //true

                    // For example, at Position 4 with pages 3 and 2 skipped, the loop stops at 2
                    // and the decrement below lands on page 1. The Position > 1 bound lets page 0
                    // be reached.
                    while (this.Position > 1 && (this.Questions[this.Position - 1].wasSkipped || new List<CoreValue.QuestionTypeEnum> { CoreValue.QuestionTypeEnum.SingleShot }.Contains((CoreValue.QuestionTypeEnum)this.Questions[this.Position - 1].QuestionTypeId)))
                        this.Position--;

                    this.IsBusy = true;
                    this.Position--;

                    // The handler learns of the move before the save and the QuestionChanged
                    // update run.
                    this.OnDataLoaded(new object(), new OnDataLoadedEventargs(this.PriorPosition, this.Position));

                    await this.InsertResponses();
                    this.QuestionChanged();
                    this.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Walks forward from the next page, passing over pages that branching logic skips and
        /// Value pages, until a page stops or the last index is reached. Position + 1 must be a
        /// valid index.
        /// </summary>
        public async Task Next()
        {
            Task task = null;

            this.PriorPosition = this.Position;
            int questionIndex = this.Position + 1;

            int prior = @questionIndex;

            MobileQuestion questionItem;
            do
            {
                questionItem = this.Questions[questionIndex];
                // Cleared on each visit, so a page skipped earlier can be shown when the branching
                // answer changes.
                questionItem.wasSkipped = false;

                prior = questionIndex;

                bool done = false;

                if (questionItem.QuestionTypeId == (int)CoreValue.QuestionTypeEnum.SingleShot) //single shot question
                {
                    // The first visit stores the page text. Later visits restore it, undoing any
                    // change made to Text while the page was shown.
                    if (questionItem.OriginalQuestionText == string.Empty)
                    {
                        questionItem.OriginalQuestionText = questionItem.Text;
                    }
                    else
                    {
                        questionItem.Text = questionItem.OriginalQuestionText;
                    }

                    // A SingleShot page that is not skipped is shown at once. This path returns
                    // without saving answers, updating metadata or touching IsBusy.
                    if (string.IsNullOrEmpty(questionItem.BranchingLogic) || !FormulaEvaluation.EvaluateBranchingLogicForSkip(this.Questions, questionItem))
                    {
                        this.PriorPosition = this.Position;
                        this.Position = questionIndex;

                        this.OnDataLoaded(new object(), new OnDataLoadedEventargs(this.PriorPosition, this.Position));
                        return;
                    }
                    else
                    {
                        done = true;
                    }
                }
                else if (questionItem.QuestionTypeId == (int)CoreValue.QuestionTypeEnum.Value)
                {
                    // A Value question is answered automatically with a random number in [min,
                    // max], rounded to roundTo digits. With min 1, max 5 and roundTo 1 it gives
                    // something like 3.7. It is then skipped. A later pass keeps the first answer.
                    Random rnd = new Random();

                    double minValue = 0;
                    double maxValue = 0;
                    int roundTo = 0;

                    foreach (var setting in questionItem.QuestionSettings)
                    {
                        if (setting.SettingId == (int)CoreValue.QuestionParameterType.MinimumValue)
                        {
                            // Unparsable or missing settings keep 0, so with no settings min and
                            // max are both 0 and the answer is "0".
                            if (double.TryParse(setting.SettingValue, out var temp)) minValue = temp;
                        }
                        else if (setting.SettingId == (int) CoreValue.QuestionParameterType.MaximumValue)
                        {
                            if (double.TryParse(setting.SettingValue, out var temp)) maxValue = temp;
                        }
                        else if (setting.SettingId == (int)CoreValue.QuestionParameterType.RoundTo)
                        {
                            if (int.TryParse(setting.SettingValue, out var temp)) roundTo = temp;
                        }
                    }

                    double result = Math.Round(rnd.NextDouble() * (maxValue - minValue) + minValue, roundTo);

                    var currentResponse = new ParticipantRespons {ResponseValue = result.ToString(), ModifiedDate = DateTime.UtcNow, WasSkipped = false};
                    if (!questionItem.ParticipantResponses.Any())
                        questionItem.ParticipantResponses.Add(currentResponse);

                    done = true;
                }
                else if (!string.IsNullOrEmpty(questionItem.BranchingLogic))
                {
                    done = FormulaEvaluation.EvaluateBranchingLogicForSkip(this.Questions, questionItem);
                }
                 
                // A done page advances the index and is marked wasSkipped so Previous steps over
                // it. The last index is not passed, so the end screen is reached.
                if (done && questionIndex + 1 != this.Questions.Count)
                {
                    questionIndex++;
                    questionItem.wasSkipped = true;
                }
            } while (prior != questionIndex && questionIndex != Questions.Count - 1);

            if (questionItem.OriginalQuestionText == string.Empty)
            {
                questionItem.OriginalQuestionText = questionItem.Text;
            }
            else
            {
                questionItem.Text = questionItem.OriginalQuestionText;
            }

            // Landing on the end screen completes the assessment; any other page only saves the
            // current answers.
            if (questionIndex == this.Questions.Count - 1)
            {
                // The save is started before Position moves and awaited after IsBusy is set.
                task = this.PostResponses();
            }
            else
            {
                task = this.InsertResponses();
            }

            this.IsBusy = true; //true
            this.Position = questionIndex;
            if (task != null)
            {
                await task;
            }
            await this.UpdateEventMetaData();
            this.IsBusy = false;
        }

        /// <summary>
        /// The order matters: handlers learn of completion first, the countdown ends, answers are
        /// saved, and CompletedTime is set before UpdateEventMetaData so both are stored together.
        /// Follow-ups and the stage check come before OnComplete.
        /// </summary>
        public async Task PostResponses()
        {
            this.StartCompletion(new object(), new EventArgs());
            // The countdown ends with the assessment, so a completed one never times out.
            if (this.timer != null)
            {
                this.timer.Dispose();
                this.timer = null;
            }
            await this.InsertResponses();

            this.thisScheduledEvent.CompletedTime = DateTime.UtcNow;
            await this.UpdateEventMetaData();

            await ScheduleFollowupAssessments();

            this.coreOSBridge.coreContext.ScheduleCheckForStageChange(true);

            this.OnComplete(new object(), new EventArgs());
        }

        public string ScheduledAssessmentName = "";

        /// <summary>
        /// Creates the next scheduled events for active FollowUp schedules that originate from this
        /// event's schedule, then reschedules alarms so those new events are picked up.
        /// </summary>
        private async Task ScheduleFollowupAssessments()
        {
            if (thisScheduledEvent == null)
            {
                return;
            }

            var scheduleTypesList = new List<string> {"FollowUp"};

            // The participant and study ids come from COREViewModel, so it must have both loaded.
            var activeSchedulesResponse = await COREViewModel.COREContext.GetActiveEventSchedules(COREViewModel.Participant.Id, COREViewModel.Study.Id, scheduleTypesList);
            var followEventSchedules = activeSchedulesResponse.Where(es => es.FollowUpOriginatingEventId == thisScheduledEvent.EventScheduleId);

            if (!followEventSchedules.Any())
            {
                return;
            }

            // force the next alarm to be scheduled in the past so that the screen pops up when the app resumes
            coreOSBridge.authStorage.SaveLogin("lordeNia_assessmentState", DateTime.MinValue.ToString(), true);

            foreach (var followEventSchedule in followEventSchedules)
            {
                // Schedules without an offset create no event, although the stored state and
                // alarms are still updated.
                if (followEventSchedule.FollowUpMinutesOffset.HasValue)
                {
                    // For example, an offset of 15 minutes gives 900 seconds, while 0 or a
                    // negative value gives 30 seconds.
                    int offsetInSeconds = followEventSchedule.FollowUpMinutesOffset.Value > 0 ? followEventSchedule.FollowUpMinutesOffset.Value * 60 : 30; // just in case they mucked up the offset in the db

                    // need to insert event so that the alarm will find something to pop up
                    var newScheduledEvent = new ScheduledEvent
                    {
                        AltId = Guid.NewGuid().ToString(),
                        DisabledFlag = false,
                        EventScheduleId = followEventSchedule.Id,
                        ModifiedDate = DateTime.UtcNow,
                        ParticipantId = COREViewModel.Participant.Id,
                        LocalOffsetMinutes = (int) Math.Round((DateTime.Now - DateTime.UtcNow).TotalMinutes),
                        ScheduledTime = DateTime.UtcNow.AddSeconds(offsetInSeconds)
                    };

                    // LocalOffsetMinutes in this event is local time minus UTC, rounded; UTC+2
                    // gives 120.
                    await COREViewModel.COREContext.InsertDbItem(newScheduledEvent, false);
                }
            }

            // Runs after all inserts, so the alarm pass sees every new follow-up event.
            coreOSBridge.coreContext.ScheduleAlarms(true);
        }
    }
}
