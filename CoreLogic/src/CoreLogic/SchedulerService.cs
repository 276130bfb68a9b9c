using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreAngular.Models;
using Newtonsoft.Json;
using COREShared.CoreValue;
using COREShared.Models;
using CoreLogic.Helpers;
using CoreLogic;
using COREShared.Helpers;
using System.Threading;

namespace CoreLogic
{
    public class SchedulerService
    {
        /// <summary>
        /// Static, so a single stage check runs at a time across every SchedulerService instance in
        /// the process.
        /// </summary>
        private static SemaphoreSlim schedulerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// A separate static semaphore, so an alarm pass serializes only with other alarm passes
        /// and can run alongside a stage check.
        /// </summary>
        private static SemaphoreSlim addSchedulesSemaphore = new SemaphoreSlim(1, 1);
        private CoreDBContext db;
        /// <summary>
        /// Set only by CheckForStageChange from the general setting; AddScheduledEventAlarms reads
        /// it when building sensor alarms, so it stays 0 on an instance where no stage check has
        /// run yet.
        /// </summary>
        private int participantId;
        private int studyId;
        DateTime lastScheduleCheck = DateTime.MinValue;
        private MobileCoreSetting CurrentCoreSettingVals { get; set; }
        /// <summary>
        /// Decides at most one stage transition per CheckForStageChange call and leaves the outcome
        /// in its public fields (newStage, currentStage, the two flags), which the service reads
        /// afterwards and persists.
        /// </summary>
        public class StageChangeChecker
        {
            /// <summary>
            /// Starts as an empty instance with Id 0, so the service inserts it; an override row
            /// taken from participant stages keeps its Id and is updated instead.
            /// </summary>
            public ParticipantStage newStage = new ParticipantStage();
            public StudyStage currentStudyStage = new StudyStage();
            public ParticipantStage currentStage = new ParticipantStage();
            public bool newStageStarted = false;
            public bool currentStageEnded = false;
            private CoreDBContext db;
            private bool IsTestMode;
            /// <summary>
            /// Filled from the database only when a formula names fields and test mode is off;
            /// otherwise the values already held here are passed to formula evaluation unchanged.
            /// </summary>
            public List<Question> questions;
            public List<ParticipantRespons> participantResponses;
            private int participantId;
            private int studyId;
            private List<ParticipantStage> participantStages;
            private List<StudyStage> studyStages;
            /// <summary>
            /// In test mode the caller supplies the branching settings here; otherwise they are
            /// replaced by the database rows for the current stage.
            /// </summary>
            public List<StageSetting> currentStageSettings;
            /// <summary>
            /// Created on first use in ScheduleStudyStage and then reused for every day and
            /// schedule, so random times across a window come from one sequence; presetting it
            /// makes Random schedules repeatable.
            /// </summary>
            public Random rnd;
            /// <summary>
            /// studyStages defaults to null, but CheckForStageChange calls First and Last on it, so
            /// it must be non-empty and ordered by StageNumber for first and last to mean the first
            /// and final stages.
            /// </summary>
            public StageChangeChecker(CoreDBContext p_db, int p_participantId, int p_studyId, List<ParticipantStage> p_participantStages, List<StudyStage> p_studyStages = null, bool p_isTestMode = false)
            {
                db = p_db;
                IsTestMode = p_isTestMode;
                participantId = p_participantId;
                studyId = p_studyId;
                participantStages = p_participantStages;
                studyStages = p_studyStages;
                currentStageSettings = new List<StageSetting>();
            }
            /// <summary>
            /// Follows one of three paths: no active stage (start the first stage or do nothing),
            /// an active stage with a passed end date or a true end formula (end it and pick the
            /// next), or an open-ended stage whose formula is false (extend its schedule by another
            /// window).
            /// </summary>
            public async Task CheckForStageChange(DateTime scheduleTime)
            {
                // No active participant stage means the participant has either not started or has
                // finished every stage.
                if (!participantStages.Where(ps => ps.IsActive).Any())
                {
                    // Completion is judged only by the last study stage having an inactive row
                    // with an end date; in every other case the first study stage is started again
                    // as a new row.
                    if (participantStages.Any(ps => ps.StageId == studyStages.Last().Id && ps.EndDate.HasValue && ps.IsActive == false))
                    {
                        //all stages complete do nothing
                        return;
                    }
                    else
                    {
                        var firstStudyStage = studyStages.First();
                        // StartLocalOffsetMinutes is local time minus UTC in minutes, treating
                        // scheduleTime as UTC; at UTC-5 it gives -300.
                        newStage = new ParticipantStage
                        {
                            AltId = Guid.NewGuid().ToString(),
                            IsActive = true,
                            ModifiedDate = scheduleTime,
                            StartLocalOffsetMinutes = (int)(scheduleTime.ToLocalTime() - scheduleTime).TotalMinutes,
                            ParticipantId = participantId,
                            StageId = firstStudyStage.Id,
                            StartDate = scheduleTime
                        };
                        if (firstStudyStage.DurationInDays != null)
                        {
                            // For example, a 14-day stage started at 10:00 on the 1st gets an end
                            // near 10:00 on the 15th.
                            newStage.EndDate = newStage.StartDate.Value.DSTSafeDateAdd(firstStudyStage.DurationInDays.Value);
                        }
                        if (newStage.EndDate != null && firstStudyStage.DurationEndsAtMidnight)
                        {
                            // Truncates the end back to local midnight of that day and stores it
                            // as UTC; at UTC-5 an end of 15:00Z on the 15th (10:00 local) becomes
                            // 05:00Z on the 15th.
                            newStage.EndDate = newStage.EndDate.Value.ToLocalTime().Date.ToUniversalTime();
                        }
                        // The stage is only built here; the caller inserts it and schedules its
                        // events.
                        newStageStarted = true;

                    }
                }
                else
                {
                    // The first active row is taken as current; any other active rows are closed
                    // further down if this one ends.
                    currentStage = participantStages.Where(ps => ps.IsActive).First();
                    // First throws if the active row's StageId is not among the study stages; the
                    // service catches the exception and logs it.
                    currentStudyStage = studyStages.Where(ss => ss.Id == currentStage.StageId).First();
                    // A strict comparison, so a stage whose end equals scheduleTime is still
                    // running on this call.
                    if (currentStage.EndDate.HasValue && currentStage.EndDate.Value < scheduleTime)
                    {
                        //end date has been reached stop here
                        currentStageEnded = true;
                    }
                    else if (currentStudyStage.EndDateFormula != null && currentStudyStage.EndDateFormula != string.Empty)
                    {
                        // In test mode no fields are fetched and the preset questions and
                        // responses are used.
                        if (!IsTestMode)
                        {
                            var fields = Formula.ParseOutRedcapFields(currentStudyStage.EndDateFormula);
                            if (fields.Any())
                            {
                                var qresult = await db.GetQuestionsAndResponses(fields);
                                questions = qresult.Item1;
                                participantResponses = qresult.Item2;
                            }
                        }
                        var validateResult = await CoreLogic.Helpers.FormulaEvaluation.EvaluateFormula(questions, participantResponses, currentStudyStage.EndDateFormula);
                        // A result counts as true if it equals "true" ignoring case or parses to a
                        // number above zero; "1" or "2.5" end the stage, while "0", "-1" and
                        // "false" do not.
                        if (validateResult.Where(cser => cser.ToLower() == "true" || (double.TryParse(cser, out var cserResult) && cserResult > 0)).Any())
                        {
                            // A midnight-ending stage is not closed now: its end is moved to the
                            // coming local midnight and the method returns, so the end date check
                            // above closes it on a later call.
                            if (currentStudyStage.DurationEndsAtMidnight && !currentStageEnded)
                            {
                                // DateTime.Today is local, so ToLocalTime leaves it unchanged;
                                // adding one day gives the next local midnight, which is stored as
                                // UTC.
                                currentStage.EndDate = DateTime.Today.ToLocalTime().DSTSafeDateAdd(1).ToUniversalTime();
                                if (!IsTestMode)
                                {
                                    await db.UpdateDbItem<ParticipantStage>(currentStage);
                                }
                                return;
                            }
                            else
                            {
                                currentStageEnded = true;
                            }
                        }
                        else
                        {
                            // set new end date extending by 7 days by default from day scheduled _7B             
                            currentStage.EndDate = scheduleTime.ToLocalTime().Date.DSTSafeDateAdd(7).ToUniversalTime();
                            // EndDate temporarily holds the window end (local midnight seven days
                            // after scheduleTime's local date) so ScheduleStudyStage has a bound;
                            // for a 14:00 call on the 10th it is 00:00 on the 17th.
                            if (!IsTestMode)
                            {
                                await ScheduleStudyStage(currentStage, scheduleTime);
                            }
                            // The window end becomes LastScheduledDate and EndDate goes back to
                            // null, so the stage stays open-ended and the next extension starts
                            // where this one stopped; in test mode this changes only the object in
                            // memory.
                            currentStage.LastScheduledDate = currentStage.EndDate;
                            currentStage.EndDate = null;
                            if (!IsTestMode)
                            {
                                await db.UpdateDbItem<ParticipantStage>(currentStage);
                                await db.AddCoreLog(LogType.INFO, $"stage {currentStage.StageId} scheduled until {currentStage.LastScheduledDate}");
                            }
                        }
                    }

                }
                // Ending a stage disables its pending events, closes it and any other active rows,
                // then picks the next stage from an override row, a branching setting, or
                // StageNumber order.
                if (currentStageEnded)
                {
                    //disable events set for current stage
                    if (!IsTestMode)
                    {
                        var futureScheduledEvents = await db.GetScheduledEvents(scheduleTime);
                        var stageEventSchedules = await db.GetEventSchedules(true);
                        // Matches this stage's event schedules to the events fetched for
                        // scheduleTime by EventScheduleId; one update is issued per matching
                        // schedule.
                        var stageEventScheduleIDs = stageEventSchedules.Where(es => es.StageId == currentStage.StageId).ToList();
                        foreach (var stageEventSchedule in stageEventScheduleIDs)
                        {
                            var stageScheduledEvents = futureScheduledEvents.Where(fse => fse.EventScheduleId == stageEventSchedule.Id).ToList();
                            foreach (var scheduledEvent in stageScheduledEvents)
                            {
                                // Events are flagged as disabled and timestamped, not deleted.
                                scheduledEvent.DisabledFlag = true;
                                scheduledEvent.ModifiedDate = scheduleTime;
                            }
                            await db.UpdateDbCollection<ScheduledEvent>(stageScheduledEvents);
                        }
                    }


                    // An end date that already exists (reached, or set to midnight earlier) is
                    // kept; otherwise the stage ends at scheduleTime.
                    if (currentStage.EndDate == null)
                    {
                        currentStage.EndDate = scheduleTime;
                    }
                    currentStage.ModifiedDate = scheduleTime;
                    currentStage.EndLocalOffsetMinutes = (int)(scheduleTime.ToLocalTime() - scheduleTime).TotalMinutes;
                    currentStage.IsActive = false;
                    if (!IsTestMode)
                    {
                        await db.UpdateDbItem<ParticipantStage>(currentStage);
                    }

                    //end any active stages
                    var otherActiveStages = participantStages.Where(ps => ps.IsActive && ps.Id != currentStage.Id);

                    foreach (var otherParticipantStage in otherActiveStages)
                    {
                        if (!IsTestMode)
                        {
                            //disable events set for current stage
                            var futureScheduledEvents = await db.GetScheduledEvents(scheduleTime);
                            // Events and schedules are fetched again for each extra active stage,
                            // so a change made for an earlier stage is visible here.
                            var stageEventSchedules = await db.GetEventSchedules(true);
                            var stageEventScheduleIDs = stageEventSchedules.Where(es => es.StageId == otherParticipantStage.StageId).ToList();
                            foreach (var stageEventSchedule in stageEventScheduleIDs)
                            {
                                var stageScheduledEvents = futureScheduledEvents.Where(fse => fse.EventScheduleId == stageEventSchedule.Id).ToList();
                                foreach (var scheduledEvent in stageScheduledEvents)
                                {
                                    scheduledEvent.DisabledFlag = true;
                                    scheduledEvent.ModifiedDate = scheduleTime;
                                }
                                await db.UpdateDbCollection<ScheduledEvent>(stageScheduledEvents);
                            }
                        }

                        if (otherParticipantStage.EndDate == null)
                        {
                            otherParticipantStage.EndDate = scheduleTime;
                        }
                        otherParticipantStage.ModifiedDate = scheduleTime;
                        otherParticipantStage.EndLocalOffsetMinutes = (int)(scheduleTime.ToLocalTime() - scheduleTime).TotalMinutes;
                        otherParticipantStage.IsActive = false;
                        if (!IsTestMode)
                        {
                            await db.UpdateDbItem<ParticipantStage>(otherParticipantStage);
                        }
                    }
                    StudyStage nextStage = null;
                    bool cmsOverride = false;
                    // An override is a later participant stage row (higher Id) that is inactive,
                    // never scheduled, has no end date and whose Notes equal "Override".
                    var overrideStage = participantStages.Where(ps => ps.Id > currentStage.Id && ps.IsActive == false && ps.LastScheduledDate == null && ps.EndDate == null && ps.Notes.Equals("Override"));
                    if (overrideStage.Any())
                    {
                        // The override with the highest Id wins; clearing Notes stops it from
                        // being matched again, and because its Id is kept the service updates the
                        // row instead of inserting a new one.
                        newStage = overrideStage.OrderByDescending(ps => ps.Id).First();
                        newStage.Notes = string.Empty;
                        nextStage = studyStages.Where(ss => ss.Id == newStage.StageId).First();
                        cmsOverride = true;
                    }
                    bool stageSettingSequentialOverride = false;
                    if (!cmsOverride)
                    {
                        if (!IsTestMode)
                        {
                            var stageSettings = await db.GetStageSettings();
                            // Keeps only this stage's settings with SettingId 23; in test mode the
                            // preset list is used unchanged.
                            currentStageSettings = stageSettings.Where(ss => ss.StageId == currentStage.StageId && ss.SettingId == 23).ToList();
                        }
                        if (currentStageSettings.Any())
                        {
                            // Settings are tried oldest ModifiedDate first, and the break below
                            // makes the first matching rule decide the next stage.
                            currentStageSettings = currentStageSettings.OrderBy(ss => ss.ModifiedDate).ToList();
                            foreach (var s in currentStageSettings)
                            {
                                // Each setting's JSON gives a BranchingLogic formula and the
                                // StageId to jump to when it holds.
                                var settingValue = (StageSettingBranchingLogic)JsonConvert.DeserializeObject(s.SettingValue, typeof(StageSettingBranchingLogic));

                                var formulaFields = Formula.ParseOutRedcapFields(settingValue.BranchingLogic);
                                if (formulaFields.Any() && !IsTestMode)
                                {
                                    var qresult = await db.GetQuestionsAndResponses(formulaFields);
                                    questions = qresult.Item1;
                                    participantResponses = qresult.Item2;
                                }
                                var validateResult = await CoreLogic.Helpers.FormulaEvaluation.EvaluateFormula(questions, participantResponses, settingValue.BranchingLogic);
                                // Unlike the end formula, only a literal "true" (ignoring case)
                                // counts here; numeric results never trigger a branch.
                                if (validateResult.Where(cser => cser.ToLower() == "true").Any())
                                {
                                    var sequentialOverrideStage = studyStages.Where(ss => ss.Id == settingValue.StageId);
                                    // A target StageId that is not among the study stages is
                                    // skipped, and the next setting is tried.
                                    if (sequentialOverrideStage.Any())
                                    {
                                        nextStage = sequentialOverrideStage.First();
                                        stageSettingSequentialOverride = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (!stageSettingSequentialOverride && !cmsOverride)
                    {
                        //select next stage by number if there is one
                        var sequentialStage = studyStages.Where(ss => ss.StageNumber > currentStudyStage.StageNumber).OrderBy(s => s.StageNumber);
                        if (sequentialStage.Any())
                        {
                            nextStage = sequentialStage.First();
                        }
                    }
                    // With no next stage the participant is left with no active stage; once the
                    // last stage has ended, the first branch above returns on later calls.
                    if (nextStage != null)
                    {
                        // A reused override row keeps its Id and AltId; in the sequential case
                        // newStage is still the empty instance with Id 0, so a fresh row is built.
                        if (newStage == null || newStage.Id == 0 || string.IsNullOrEmpty(newStage.AltId))
                        {
                            newStage = new ParticipantStage();
                            newStage.AltId = Guid.NewGuid().ToString();
                        }
                        newStage.IsActive = true;
                        newStage.ModifiedDate = scheduleTime;
                        newStage.StartLocalOffsetMinutes = (int)(scheduleTime.ToLocalTime() - scheduleTime).TotalMinutes;
                        newStage.ParticipantId = participantId;
                        newStage.StageId = nextStage.Id;
                        if (!newStage.StartDate.HasValue)
                        {
                            // The new stage starts where the old one ended, which can be earlier
                            // than scheduleTime, for example at the midnight set on a previous
                            // call.
                            newStage.StartDate = currentStage.EndDate;
                        }
                        newStageStarted = true;

                        if (nextStage.DurationInDays != null)
                        {
                            // Same duration and midnight truncation as for the first stage, but
                            // counted from the start date inherited above.
                            newStage.EndDate = newStage.StartDate.Value.DSTSafeDateAdd(nextStage.DurationInDays.Value);
                            newStage.ModifiedDate = scheduleTime;
                        }
                        if (newStage.EndDate != null && nextStage.DurationEndsAtMidnight)
                        {
                            newStage.EndDate = newStage.EndDate.Value.ToLocalTime().Date.ToUniversalTime();
                            newStage.ModifiedDate = scheduleTime;
                        }
                        if (!IsTestMode)
                        {
                            await db.AddCoreLog(LogType.DEBUG, $"stage {currentStage.StageId} ended");
                        }
                    }


                }
            }

            /// <summary>
            /// Builds events for every day from the later of StartDate and LastScheduledDate
            /// through EndDate and inserts them in one call; StartDate and EndDate must both be
            /// set, and any exception is logged rather than rethrown.
            /// </summary>
            public async Task ScheduleStudyStage(ParticipantStage currentStage, DateTime scheduleTime)
            {
                try
                {
                    // Schedules of any other type produce no events.
                    string[] scheduleTypes = { "Fixed", "Random", "Sensor Data", "GPS Tracking" };
                    var participantGroups = await db.GetGroupMembershipByParticipant(participantId);
                    var currentStudyGroups = participantGroups.ToList();
                    var currentGroupIds = currentStudyGroups.Select(x => x.GroupId).Distinct().ToList();
                    // Only event schedules for this stage and the participant's group ids are
                    // loaded.
                    var currentEventSchedules = await db.GetEventSchedules(currentGroupIds, currentStage.StageId);
                    // Loads every group-to-schedule link once; the day loop uses them to check
                    // group restrictions.
                    var currentGroupEventSchedules = await db.GetTable<GroupEventSchedule>();
                    var currentParticipantTimes = await db.GetParticipantTimes(participantId);
                    // Stops without scheduling when there are no event schedules or no wake and
                    // sleep times, since every event time below depends on those times.
                    var allListsHaveContent = new List<Object> { currentEventSchedules, currentParticipantTimes };
                    foreach (var listItem in allListsHaveContent)
                    {
                        if (!((IEnumerable<object>)listItem).Any())
                        {
                            return;
                        }
                    }
                    foreach (var currentEventSchedule in currentEventSchedules)
                    {
                        // The sensor branch in EvaluateAndScheduleDate reads these settings, so
                        // they are attached before the day loop.
                        currentEventSchedule.EventScheduleSettings = await db.GetEventScheduleSettings(currentEventSchedule.Id);
                    }
                    var insertList = new List<ScheduledEvent>();
                    DateTime startOrLastScheduleDate = currentStage.StartDate.Value;
                    if (currentStage.LastScheduledDate != null)
                    {
                        // A window already scheduled through its end date is not scheduled again;
                        // the caller sets LastScheduledDate to EndDate after a fixed-length stage
                        // is scheduled.
                        if (currentStage.LastScheduledDate == currentStage.EndDate)
                        {
                            await db.AddCoreLog(LogType.INFO, $"stage {currentStage.StageId} already scheduled through end date {currentStage.EndDate}");
                            return;
                        }
                        // Resumes after the previous window; for example, an open-ended stage
                        // extended a second time begins at the LastScheduledDate saved by the
                        // first extension.
                        if (currentStage.LastScheduledDate > startOrLastScheduleDate)
                        {
                            startOrLastScheduleDate = (DateTime)currentStage.LastScheduledDate;
                        }
                    }
                    // determine if events have assessments
                    var scheduledEventHasAssessment = new Dictionary<int, bool>();
                    foreach (var esId in currentEventSchedules.Select(ces => ces.Id).Distinct())
                    {
                        // Records whether each schedule has assessments: GPS and sensor schedules
                        // without them get one event per day, and those with them get every valid
                        // slot.
                        scheduledEventHasAssessment.Add(esId, (await db.GetEventAssessments(esId, false)).Any());
                    }
                    var currentDay = startOrLastScheduleDate;
                    // Inclusive of the end, one day at a time from the start instant; a start of
                    // 14:00 on the 10th with an end of 00:00 on the 17th visits the 10th through
                    // the 16th, which is seven days.
                    while (currentDay <= currentStage.EndDate)
                    {
                        foreach (var currentEventSchedule in currentEventSchedules)
                        {
                            var eventScheduleGroupIDs = currentGroupEventSchedules.Where(cges => cges.EventScheduleId == currentEventSchedule.Id).Select(cges => cges.GroupId).ToList();
                            // Schedules linked to groups apply only to participants in at least
                            // one of those groups; schedules with no links apply to everyone.
                            if (eventScheduleGroupIDs.Any())
                            {
                                //skip if there are no groups for this user or events don't have group
                                if (!currentStudyGroups.Any()) continue;
                                if (!eventScheduleGroupIDs.Intersect(currentStudyGroups.Select(csg => csg.GroupId).ToList()).Any())
                                {
                                    continue;
                                }
                            }
                            if (scheduleTypes.Contains(currentEventSchedule.ScheduleType))
                            {
                                if (rnd == null)
                                {
                                    // The seed is the millisecond part of scheduleTime, 0 to 999,
                                    // and is set once per checker unless a caller preset rnd.
                                    rnd = new Random(scheduleTime.Millisecond);
                                }
                                await EvaluateAndScheduleDate(currentDay, currentEventSchedule, currentEventSchedule.ScheduleType, currentParticipantTimes, insertList, currentStage, startOrLastScheduleDate, scheduledEventHasAssessment[currentEventSchedule.Id], scheduleTime);
                            }

                        }
                        currentDay = currentDay.DSTSafeDateAdd(1);
                    }
                    // Any event whose time repeats one seen earlier in the list is pushed forward
                    // by a random 30 to 599 seconds until its time is unique; two events at
                    // 09:00:00 might become 09:00:00 and 09:04:13.
                    var seenTimes = new Dictionary<DateTime, int>();
                    Random rndTimeModifier = new Random();
                    foreach (var dl in insertList)
                    {
                        if (!seenTimes.ContainsKey(dl.ScheduledTime))
                        {
                            seenTimes[dl.ScheduledTime] = 1;
                            continue;
                        }
                        while (seenTimes.ContainsKey(dl.ScheduledTime))
                        {
                            dl.ScheduledTime = dl.ScheduledTime.AddSeconds(rndTimeModifier.Next(30, 600));
                        }
                        
                        seenTimes[dl.ScheduledTime] = 1;
                    }
                    if (insertList.Any())
                    {
                        // One insert for the whole window; if an exception occurs first, nothing
                        // from this call is inserted.
                        await db.InsertDbCollection(insertList);
                    }
                    await db.AddCoreLog(LogType.INFO, $"stage {currentStage.StageId} scheduled");
                }
                catch (Exception e)
                {
                    // The exception is logged and swallowed, so the caller carries on and saves
                    // LastScheduledDate as usual.
                    await db.AddCoreLog(LogType.ERROR, CoreUtil.StringifyException(e));
                }
            }

            /// <summary>
            /// Adds zero or more events for one schedule on one day to insertList; the local
            /// isScheduledTimeValid keeps every event strictly inside the scheduling window.
            /// </summary>
            private async Task EvaluateAndScheduleDate(DateTime currentDay, EventSchedule currentEventSchedule, string currentEventScheduleType, List<ParticipantTime> currentParticipantTimes, List<ScheduledEvent> insertList, ParticipantStage currentStage, DateTime startOrLastScheduleDate, bool eventHasAssessments, DateTime scheduleTime)
            {
                // Converting to local time makes the weekday, the date and the wake and sleep
                // arithmetic follow the participant's local calendar.
                currentDay = currentDay.ToLocalTime();
                // GPS tracking schedules skip the day filters and run on every day in the window.
                if (currentEventScheduleType != "GPS Tracking")
                {
                    // DayType must match an EventDayType name exactly (the overload used is
                    // case-sensitive); otherwise the schedule produces nothing for the day.
                    if (!Enum.TryParse(currentEventSchedule.DayType, out EventDayType dayType))
                    {
                        return;
                    }
                    switch (dayType)
                    {
                        case EventDayType.RelativeDays:
                            // RelativeDays runs only on weekdays whose flag is true; a null flag
                            // counts as off.
                            switch (currentDay.DayOfWeek)
                            {
                                case DayOfWeek.Sunday:
                                    if (currentEventSchedule.Sunday == null || !(bool)currentEventSchedule.Sunday)
                                    {
                                        return;
                                    }
                                    break;
                                case DayOfWeek.Monday:
                                    if (currentEventSchedule.Monday == null || !(bool)currentEventSchedule.Monday)
                                    {
                                        return;
                                    }
                                    break;
                                case DayOfWeek.Tuesday:
                                    if (currentEventSchedule.Tuesday == null || !(bool)currentEventSchedule.Tuesday)
                                    {
                                        return;
                                    }
                                    break;
                                case DayOfWeek.Wednesday:
                                    if (currentEventSchedule.Wednesday == null || !(bool)currentEventSchedule.Wednesday)
                                    {
                                        return;
                                    }
                                    break;
                                case DayOfWeek.Thursday:
                                    if (currentEventSchedule.Thursday == null || !(bool)currentEventSchedule.Thursday)
                                    {
                                        return;
                                    }
                                    break;
                                case DayOfWeek.Friday:
                                    if (currentEventSchedule.Friday == null || !(bool)currentEventSchedule.Friday)
                                    {
                                        return;
                                    }
                                    break;
                                case DayOfWeek.Saturday:
                                    if (currentEventSchedule.Saturday == null || !(bool)currentEventSchedule.Saturday)
                                    {
                                        return;
                                    }
                                    break;
                            }
                            break;
                        case EventDayType.RelativeStartDays:
                            if (currentEventSchedule.DayOfStage != null)
                            {
                                // RelativeStartDays runs only on the day DayOfStage days after the
                                // stage's start date, compared as UTC dates; a start of 18:00Z on
                                // the 1st with DayOfStage 2 matches only the 3rd.
                                var startOfCurrentDayInStage = ((DateTime)currentStage.StartDate).Date.AddDays((double)currentEventSchedule.DayOfStage);
                                var currentDayMatches = (currentDay.ToUniversalTime().Date == startOfCurrentDayInStage) ? true : false;
                                if (!currentDayMatches)
                                {
                                    return;
                                }
                            }
                            break;
                        // Any other day type applies to every day.
                        default:
                            break;
                    }
                }
                // Throws if there is no wake and sleep row for this weekday name;
                // ScheduleStudyStage catches the exception and logs it.
                var wakeSleepTimes = currentParticipantTimes.First(cpt => cpt.WeekDay == currentDay.DayOfWeek.ToString());
                // Only the time of day is taken from the stored wake and sleep values and placed
                // on the current local date, so a stored 07:30 wake becomes 07:30 on this day.
                DateTime wakeTime = currentDay.Date.Add(wakeSleepTimes.WakeTime.ToLocalTime().TimeOfDay);
                DateTime sleepTime = currentDay.Date.Add(wakeSleepTimes.SleepTime.ToLocalTime().TimeOfDay);
                var preferredActivityTime = new DateTime();
                var hasPreferredActivityTime = false;
                if (wakeSleepTimes.PreferredAssessmentTime != null)
                {
                    preferredActivityTime = currentDay.Date.Add(((DateTime)wakeSleepTimes.PreferredAssessmentTime).ToLocalTime().TimeOfDay);
                    hasPreferredActivityTime = true;
                }
                // A null schedule type produces no events.
                if (currentEventScheduleType != null)
                {
                    //create schedule event and set created target datetime
                    ScheduledEvent scheduledEvent;
                    switch (currentEventScheduleType)
                    {
                        case "Fixed":
                        case "Sensor Data":
                        case "GPS Tracking":
                            {
                                // Base event for the Fixed and Sensor Data types; GPS Tracking
                                // builds its own events in its loop.
                                scheduledEvent = new ScheduledEvent
                                {
                                    AltId = Guid.NewGuid().ToString(),
                                    ModifiedDate = scheduleTime,
                                    ParticipantId = participantId,
                                    LocalOffsetMinutes = (int)(scheduleTime.ToLocalTime() - scheduleTime).TotalMinutes,
                                    EventScheduleId = currentEventSchedule.Id
                                };
                                //offset created date to respect local wake and sleep times
                                var timeOffset = 0;
                                if (currentEventScheduleType != "GPS Tracking")
                                {
                                    timeOffset = currentEventSchedule.TimeOffset ?? 0;
                                    FixedTimeType fixedTimeType;
                                    try
                                    {
                                        // Parsed ignoring case; a missing or unknown FixedTimeType
                                        // ends the day's work with no event.
                                        fixedTimeType = (FixedTimeType)Enum.Parse(typeof(FixedTimeType), currentEventSchedule.FixedTimeType, true);
                                    }
                                    catch
                                    {
                                        return;
                                    }
                                    switch (fixedTimeType)
                                    {
                                        case FixedTimeType.Exact_Time:
                                            // With a TimeOffset, Exact_Time counts minutes from
                                            // local midnight, so 540 gives 09:00; without one, the
                                            // schedule's TimeOfDay is used in local time.
                                            if (currentEventSchedule.TimeOffset != null)
                                            {
                                                scheduledEvent.ScheduledTime = currentDay.Date.AddMinutes((double)currentEventSchedule.TimeOffset);
                                            }
                                            else
                                            {
                                                scheduledEvent.ScheduledTime = currentDay.Date.Add(currentEventSchedule.TimeOfDay.Value.ToLocalTime().TimeOfDay);
                                            }
                                            break;
                                        case FixedTimeType.Awake_Activity_Time:
                                            // Without a preferred time, ScheduledTime keeps its
                                            // default value, which falls before the window and is
                                            // rejected by the validity check.
                                            if (hasPreferredActivityTime)
                                            {
                                                scheduledEvent.ScheduledTime = currentDay.Date.Add(preferredActivityTime.TimeOfDay).AddMinutes(timeOffset);
                                            }
                                            break;
                                        case FixedTimeType.Wake_Time:
                                            // A negative offset schedules before waking or before
                                            // sleep; for example, -30 with a 22:00 sleep time
                                            // gives 21:30.
                                            scheduledEvent.ScheduledTime = wakeTime.AddMinutes(timeOffset);
                                            break;
                                        case FixedTimeType.Sleep_Time:
                                            scheduledEvent.ScheduledTime = sleepTime.AddMinutes(timeOffset);
                                            break;
                                    }
                                }
                                else
                                {
                                    if (currentEventSchedule.FollowUpMinutesOffset == null)
                                    {
                                        return;
                                    }

                                    const int minutesInDay = 1440;
                                    int numEvents = 0;
                                    // Slots run every FollowUpMinutesOffset minutes from that
                                    // offset up to but not including 1440; an offset of 360 gives
                                    // 06:00, 12:00 and 18:00.
                                    for (int i = (int)currentEventSchedule.FollowUpMinutesOffset; i < minutesInDay; i = i + (int)currentEventSchedule.FollowUpMinutesOffset)
                                    {
                                        var gpsTrackingScheduledEvent = new ScheduledEvent
                                        {
                                            AltId = Guid.NewGuid().ToString(),
                                            ModifiedDate = scheduleTime,
                                            ParticipantId = participantId,
                                            LocalOffsetMinutes = (int)(scheduleTime.ToLocalTime() - scheduleTime).TotalMinutes,
                                            EventScheduleId = currentEventSchedule.Id
                                        };
                                        gpsTrackingScheduledEvent.ScheduledTime = currentDay.Date.AddMinutes(i);
                                        {
                                            gpsTrackingScheduledEvent.ScheduledTime = gpsTrackingScheduledEvent.ScheduledTime.ToUniversalTime();
                                            if (isScheduledTimeValid(gpsTrackingScheduledEvent.ScheduledTime))
                                            {
                                                //don't allow two GPS tracking events at the same time
                                                if (!eventHasAssessments)
                                                {
                                                    //event already in the system past today so don't add another
                                                    if (gpsTrackingScheduledEvent.ScheduledTime.ToLocalTime().Date < startOrLastScheduleDate.ToLocalTime().Date)
                                                    {
                                                        continue;
                                                    }
                                                }
                                                // Without assessments, a schedule gets at most one
                                                // GPS event per local day across the whole list;
                                                // with assessments, every valid slot is added.
                                                if (eventHasAssessments || !insertList.Any(il => il.EventScheduleId == gpsTrackingScheduledEvent.EventScheduleId && il.ScheduledTime.ToLocalTime().Date == gpsTrackingScheduledEvent.ScheduledTime.ToLocalTime().Date))
                                                {
                                                    insertList.Add(gpsTrackingScheduledEvent);
                                                    numEvents++;
                                                    if (!eventHasAssessments)
                                                    {
                                                        //don't add any more after one is added if there isn't an assessment
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Logged even when no event was created for the day.
                                    await db.AddCoreLog(LogType.INFO, $"{numEvents} GPS Tracking events created for day {currentDay.Date.ToLocalTime().ToShortDateString()}");
                                    break;
                                }
                                // Fixed and sensor base times are stored as UTC; GPS events were
                                // converted inside their own loop.
                                scheduledEvent.ScheduledTime = scheduledEvent.ScheduledTime.ToUniversalTime();
                                if (currentEventScheduleType == "Sensor Data")
                                {
                                    var eventSchedulesSettingsInterval = currentEventSchedule.EventScheduleSettings.Where(ess => ess.SettingId == (int)COREShared.CoreValue.Setting.SensorData);
                                    // A Sensor Data schedule with no SensorData setting produces
                                    // nothing; if there are several, the first one's JSON supplies
                                    // RepeatCount and SensorReadSpeedInMS.
                                    if (!eventSchedulesSettingsInterval.Any()) return;
                                    var sensorReadSetting = eventSchedulesSettingsInterval.Select(ess => (SensorReadSetting)JsonConvert.DeserializeObject(ess.SettingValue, typeof(SensorReadSetting))).First();
                                    int numSensorEvents = 0;
                                    // Read i falls i times SensorReadSpeedInMS after the base
                                    // time; a speed of 60000 with a RepeatCount of 5 gives the
                                    // base time and then +1 to +4 minutes.
                                    for (int i = 0; i < sensorReadSetting.RepeatCount; i++)
                                    {
                                        var sensorScheduledEvent = new ScheduledEvent
                                        {
                                            AltId = Guid.NewGuid().ToString(),
                                            ModifiedDate = scheduleTime,
                                            ParticipantId = participantId,
                                            LocalOffsetMinutes = (int)(scheduleTime.ToLocalTime() - scheduleTime).TotalMinutes,
                                            EventScheduleId = currentEventSchedule.Id,
                                            ScheduledTime = scheduledEvent.ScheduledTime.AddMilliseconds(i * sensorReadSetting.SensorReadSpeedInMS)
                                        };
                                        if (isScheduledTimeValid(sensorScheduledEvent.ScheduledTime))
                                        {
                                            if (!eventHasAssessments)
                                            {
                                                //event already in the system past today so don't add another
                                                if (sensorScheduledEvent.ScheduledTime.ToLocalTime().Date < startOrLastScheduleDate.Date)
                                                {
                                                    continue;
                                                }
                                                //don't schedule sensor reads that are occurring on the next day
                                                if (sensorScheduledEvent.ScheduledTime.ToLocalTime().Date != scheduledEvent.ScheduledTime.ToLocalTime().Date)
                                                {
                                                    continue;
                                                }
                                            }
                                            // Without assessments, only the first valid read per
                                            // schedule per local day is kept.
                                            if (eventHasAssessments || !insertList.Any(il => il.EventScheduleId == sensorScheduledEvent.EventScheduleId && il.ScheduledTime.ToLocalTime().Date == sensorScheduledEvent.ScheduledTime.ToLocalTime().Date))
                                            {
                                                insertList.Add(sensorScheduledEvent);
                                                numSensorEvents++;
                                                if (!eventHasAssessments)
                                                {
                                                    //don't add any more after one is added if there isn't an assessment
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    await db.AddCoreLog(LogType.INFO, $"{numSensorEvents} Sensor Reading events created for day {scheduledEvent.ScheduledTime.ToLocalTime().ToShortDateString()}");
                                    break;
                                }
                                //only add if it is valid
                                if (isScheduledTimeValid(scheduledEvent.ScheduledTime))
                                {
                                    insertList.Add(scheduledEvent);
                                    await db.AddCoreLog(LogType.INFO, $"Fixed Event created for {scheduledEvent.ScheduledTime.ToLocalTime()}  altId: {scheduledEvent.AltId}");
                                }
                                break;
                            }
                        case "Random":
                            {
                                if (currentEventSchedule.OccurencesPerDate == null)
                                {
                                    return;
                                }
                                // Splits the span between wake plus EpochWakeMinuteOffset and
                                // sleep minus EpochSleepMinuteOffset into OccurencesPerDate equal
                                // epochs and picks one random minute in each.
                                int numEpochs = (int)currentEventSchedule.OccurencesPerDate;
                                int epochWakeOffset = currentEventSchedule.EpochWakeMinuteOffset == null ? 0 : (int)currentEventSchedule.EpochWakeMinuteOffset;
                                var minTime = wakeTime.AddMinutes(epochWakeOffset);
                                // The sleep offset is negated, so a positive value moves the end
                                // of the span earlier.
                                int epochSleepOffset = currentEventSchedule.EpochSleepMinuteOffset == null ? 0 : -(int)currentEventSchedule.EpochSleepMinuteOffset;
                                var maxTime = sleepTime.AddMinutes(epochSleepOffset);
                                TimeSpan totalTimeBetween = (maxTime.Subtract(minTime));
                                double totalMinutes = totalTimeBetween.TotalMinutes;
                                // spread the epochs out so the total time passes between that one assessment can occur x times throughout the day in unique time spreads
                                int epochLengthInMins = (int)totalMinutes / numEpochs;
                                //ensure random occuranence buffer for all epochs except first
                                int lastMinuteScheduled = 0;
                                int bufferMinutes = currentEventSchedule.RandomMinuteBuffer == null ? 0 : (int)currentEventSchedule.RandomMinuteBuffer;
                                for (int epochNum = 1; epochNum <= numEpochs; epochNum++)
                                {
                                    // Example: wake 08:00 and sleep 22:00 with offsets of 60 give
                                    // 09:00 to 21:00, which is 720 minutes; four epochs are 180
                                    // minutes each, and epoch 2 spans minutes 180 to 360.
                                    int currMin = (epochNum - 1) * epochLengthInMins;
                                    int currMax = epochNum * epochLengthInMins;
                                    // Enforces RandomMinuteBuffer after the previous pick: if
                                    // epoch 1 picked 170 with a buffer of 30, epoch 2 starts at
                                    // 200 instead of 180.
                                    if (epochNum > 1 && currMin < lastMinuteScheduled + bufferMinutes) { currMin = lastMinuteScheduled + bufferMinutes; }
                                    // When the buffer pushes the start to or past the epoch end,
                                    // or the span is negative because sleep comes before wake, no
                                    // more events are made that day.
                                    if (currMin > totalMinutes || currMin >= currMax) { return; }
                                    // The upper bound is exclusive, so the pick lies in [currMin,
                                    // currMax); rnd was created before this method was called.
                                    lastMinuteScheduled = rnd.Next(currMin, currMax);
                                    ScheduledEvent scheduledEventRandom = new ScheduledEvent
                                    {
                                        AltId = Guid.NewGuid().ToString(),
                                        ModifiedDate = scheduleTime,
                                        ParticipantId = participantId,
                                        EventScheduleId = currentEventSchedule.Id,
                                        LocalOffsetMinutes = (int)(scheduleTime.ToLocalTime() - scheduleTime).TotalMinutes,
                                        ScheduledTime = minTime.AddMinutes(lastMinuteScheduled)
                                    };
                                    scheduledEventRandom.ScheduledTime = scheduledEventRandom.ScheduledTime.ToUniversalTime();
                                    if (isScheduledTimeValid(scheduledEventRandom.ScheduledTime))
                                    {
                                        insertList.Add(scheduledEventRandom);
                                        await db.AddCoreLog(LogType.INFO, $"Random Event created for {scheduledEventRandom.ScheduledTime.ToLocalTime()}  altId: {scheduledEventRandom.AltId}");
                                    }
                                }
                                break;
                            }
                    }
                }

                // An event is valid only if it falls strictly after the window start and strictly
                // before the stage's EndDate, compared in local time; an event exactly at the
                // start instant is dropped.
                bool isScheduledTimeValid(DateTime newSEDateTime)
                {
                    return newSEDateTime.ToLocalTime() > startOrLastScheduleDate.ToLocalTime() && newSEDateTime.ToLocalTime() < currentStage.EndDate.Value.ToLocalTime();
                }
            }
        }
        public SchedulerService(CoreDBContext p_db)
        {
            db = p_db;
        }
        /// <summary>
        /// Registers alarms for events from now, or the last scheduled point, up to one day ahead;
        /// sensor schedules without assessments get a single repeating alarm each, and all other
        /// events get one alarm per event.
        /// </summary>
        public async Task AddScheduledEventAlarms(ScheduledEventSetting currentCoreScheduleSettingValue, ICoreContext p_coreContext)
        {
            await addSchedulesSemaphore.WaitAsync();
            try
            {
                bool noSettingPassed = false;
                if (currentCoreScheduleSettingValue == null)
                {
                    // When no setting is passed, the stored one is loaded; if it is missing or was
                    // never scheduled, a fresh setting is stored, and noSettingPassed makes the
                    // updated window end get saved later.
                    currentCoreScheduleSettingValue = await db.GetCoreSetting<ScheduledEventSetting>(CoreSettingEnum.Scheduled_Event);
                    if (currentCoreScheduleSettingValue == null || !currentCoreScheduleSettingValue.LastScheduledDate.HasValue)
                    {
                        currentCoreScheduleSettingValue = new ScheduledEventSetting()
                        {
                            IsNewSetting = false,
                            LastFullDataSync = DateTime.UtcNow,
                            LastKeepaliveSync = DateTime.UtcNow
                        };
                        await db.AddCoreSetting<ScheduledEventSetting>(CoreSettingEnum.Scheduled_Event, currentCoreScheduleSettingValue);
                    };
                    noSettingPassed = true;
                }
                DateTime? startDate = null;
                // When the last scheduled point is missing or already past, it is reset to now and
                // the query starts at local midnight today; earlier events are then removed by the
                // time filter below.
                if (currentCoreScheduleSettingValue.LastScheduledDate == null || currentCoreScheduleSettingValue.LastScheduledDate < DateTime.UtcNow)
                {
                    currentCoreScheduleSettingValue.LastScheduledDate = DateTime.UtcNow;
                    startDate = DateTime.Now.Date;
                }
                // The window always ends one day after now.
                currentCoreScheduleSettingValue.MaxScheduleDate = DateTime.UtcNow.AddDays(1);
                var currentScheduleItems = new List<ScheduledEvent>();
                if (startDate != null)
                {
                    var scheduleItems = await db.GetScheduledEvents(startDate, currentCoreScheduleSettingValue.MaxScheduleDate);
                    currentScheduleItems = scheduleItems.ToList();
                }
                else
                {
                    var scheduleItems = await db.GetScheduledEvents(currentCoreScheduleSettingValue.LastScheduledDate, currentCoreScheduleSettingValue.MaxScheduleDate);
                    currentScheduleItems = scheduleItems.ToList();
                }
                //exclude repeating alarms from these items
                var sensorEventSchedules = await db.GetSensorEventSchedules(true);
                var excludedEventSchedules = sensorEventSchedules.ToList();
                foreach (var excludedEventSchedule in excludedEventSchedules)
                {
                    excludedEventSchedule.EventScheduleSettings = await db.GetEventScheduleSettings(excludedEventSchedule.Id);
                    
                }
                var excludedEventScheduleIds = excludedEventSchedules.Select(es => es.Id).ToList();
                // Events of sensor schedules are candidate repeating alarms; the backward loop
                // removes those whose schedule has assessments, without disturbing indices not yet
                // visited, so they are handled as ordinary alarms.
                List<ScheduledEvent> repeatingAlarmItems = currentScheduleItems.Where(se => excludedEventScheduleIds.Contains((int)se.EventScheduleId)).ToList();
                for (var repeatingAlarmIndex = repeatingAlarmItems.Count - 1; repeatingAlarmIndex >= 0; repeatingAlarmIndex--)
                {
                    if ((await db.GetEventAssessments((int)repeatingAlarmItems[repeatingAlarmIndex].EventScheduleId, false)).Any())
                    {
                        repeatingAlarmItems.RemoveAt(repeatingAlarmIndex);
                        continue;
                    }
                }
                // The repeating items are the same instances taken from currentScheduleItems, so
                // Except removes them; the remaining events must fall strictly after the last
                // scheduled point.
                currentScheduleItems = currentScheduleItems.Except(repeatingAlarmItems).Where(se => se.ScheduledTime > currentCoreScheduleSettingValue.LastScheduledDate.Value).ToList();
                if (currentScheduleItems.Count > 0)
                {

                    //ensure concurrency is capped at 3
                    var parallelOptions = new ParallelOptions { MaxDegreeOfParallelism = 3 };
                    // Parallel.ForEach blocks until every event is handed over, running at most
                    // three ScheduleEvent calls at once, so the context must accept concurrent
                    // calls.
                    Parallel.ForEach(currentScheduleItems, parallelOptions, eventItem =>
                    {
                        p_coreContext.ScheduleEvent(eventItem);
                    });
                    // The window end is recorded only when something was scheduled, and it is
                    // saved only for a setting loaded here; a setting passed in is updated in
                    // memory only.
                    currentCoreScheduleSettingValue.LastScheduledDate = currentCoreScheduleSettingValue.MaxScheduleDate;
                    if (noSettingPassed)
                    {
                        await db.EditCoreSetting<ScheduledEventSetting>(CoreSettingEnum.Scheduled_Event, currentCoreScheduleSettingValue);
                    }
                }


                if (repeatingAlarmItems.Any())
                {
                    foreach (var raItem in repeatingAlarmItems)
                    {
                        //regular event handling logic.
                        var repeatingEventSchedule = excludedEventSchedules.First(es => es.Id == raItem.EventScheduleId.Value);
                        if (repeatingEventSchedule.ScheduleType == "Sensor Data")
                        {
                            var eventSchedulesSettingsInterval = repeatingEventSchedule.EventScheduleSettings.Where(ess => ess.SettingId == (int)COREShared.CoreValue.Setting.SensorData);
                            if (!eventSchedulesSettingsInterval.Any()) continue;
                            var sensorReadSetting = eventSchedulesSettingsInterval.Select(ess => (SensorReadSetting)JsonConvert.DeserializeObject(ess.SettingValue, typeof(SensorReadSetting))).First();
                            // Finds the first read at or after now (base time plus i times
                            // SensorReadSpeedInMS) and registers one alarm from there that repeats
                            // every SensorReadSpeedInMS / 60000 minutes by integer division; 90000
                            // ms gives 1 minute and 30000 ms gives 0.
                            for (int i = 0; i < sensorReadSetting.RepeatCount; i++)
                            {
                                var sensorScheduledEvent = new ScheduledEvent
                                {
                                    AltId = raItem.AltId,
                                    ModifiedDate = DateTime.UtcNow,
                                    ParticipantId = participantId,
                                    LocalOffsetMinutes = (int)Math.Round((DateTime.Now - DateTime.UtcNow).TotalMinutes),
                                    EventScheduleId = repeatingEventSchedule.Id,
                                    ScheduledTime = raItem.ScheduledTime.ToLocalTime().AddMilliseconds(i * sensorReadSetting.SensorReadSpeedInMS),
                                };
                                sensorScheduledEvent.ScheduledTime = sensorScheduledEvent.ScheduledTime.ToUniversalTime();
                                if (sensorScheduledEvent.ScheduledTime >= DateTime.UtcNow)
                                {
                                    p_coreContext.ScheduleEvent(sensorScheduledEvent, sensorReadSetting.SensorReadSpeedInMS / 60000);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; the finally block always releases the semaphore
                // so later passes are not blocked.
                await db.AddCoreLog(LogType.ERROR, CoreUtil.StringifyException(e));
            }
            finally
            {
                addSchedulesSemaphore.Release();
            }
            // Logged after the semaphore is released, whether or not the pass succeeded.
            await db.AddCoreLog(LogType.INFO, "Add Scheduled event alarms completed");
        }

        /// <summary>
        /// Returns (new stage started, current stage ended, forceReschedule); forceReschedule is
        /// passed through unchanged unless a new stage starts, in which case it becomes true.
        /// </summary>
        public async Task<(bool, bool, bool)> CheckForStageChange(ICoreContext cc, DateTime scheduleTime, bool forceReschedule = false, bool fetchValues = false, bool XamarinformsIsInited = false)
        {
            await schedulerSemaphore.WaitAsync();
            bool startedNewStage = false;
            bool currentStageEnded = false;
            try
            {
                CurrentCoreSettingVals = await db.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.GENERAL_SETTING);
                // Without a selected study and participant nothing is checked, and the caller's
                // reschedule flag comes back as it was given.
                if (CurrentCoreSettingVals == null || !CurrentCoreSettingVals.SelectedStudyId.HasValue || !CurrentCoreSettingVals.SelectedParticipantId.HasValue)
                {
                    return (false, false, forceReschedule);
                }
                studyId = CurrentCoreSettingVals.SelectedStudyId.Value;
                this.participantId = CurrentCoreSettingVals.SelectedParticipantId.Value;
                var studyStages = await db.GetStudyStages(CurrentCoreSettingVals.SelectedStudyId.Value, true);
                // Ordering by StageNumber is required because the checker treats the first and
                // last entries as the first and final stages.
                studyStages = studyStages.OrderBy(s => s.StageNumber).ToList();
                // The rows returned by GetTable are passed to the checker unfiltered.
                var participantStages = await db.GetTable<ParticipantStage>();
                if (!studyStages.Any())
                {
                    //no stages do nothing
                    return (false, false, forceReschedule);
                }
                // Built without test mode, so the checker reads from and writes to the database
                // itself.
                var stageChangeChecker = new StageChangeChecker(db, participantId, studyId, participantStages, studyStages);
                await stageChangeChecker.CheckForStageChange(scheduleTime);
                startedNewStage = stageChangeChecker.newStageStarted;
                if (startedNewStage)
                {
                    //there is a new stage do the update
                    await db.AddCoreLog(LogType.INFO, $"stage {stageChangeChecker.newStage.StageId} started");
                    // Id 0 means a fresh stage to insert; a reused override row already has an Id
                    // and is updated.
                    if (stageChangeChecker.newStage.Id == 0)
                    {
                        await db.InsertDbItem<ParticipantStage>(stageChangeChecker.newStage);
                    }
                    else
                    {
                        await db.UpdateDbItem<ParticipantStage>(stageChangeChecker.newStage);
                    }
                    // An open-ended stage is scheduled only up to local midnight seven days after
                    // scheduleTime's local date, for example the 17th for a call on the 10th; that
                    // date is saved as LastScheduledDate and EndDate is cleared so later checks
                    // extend the schedule.
                    if (stageChangeChecker.newStage.EndDate == null)
                    {
                        stageChangeChecker.newStage.EndDate = scheduleTime.ToLocalTime().Date.AddDays(7).ToUniversalTime(); //_7B
                        await stageChangeChecker.ScheduleStudyStage(stageChangeChecker.newStage, scheduleTime);
                        stageChangeChecker.newStage.LastScheduledDate = stageChangeChecker.newStage.EndDate;
                        stageChangeChecker.newStage.EndDate = null;
                        await db.UpdateDbItem<ParticipantStage>(stageChangeChecker.newStage);
                    }
                    else
                    {
                        // A fixed-length stage is scheduled through its end date; setting
                        // LastScheduledDate to EndDate makes any later ScheduleStudyStage call for
                        // this stage return without adding duplicates.
                        await stageChangeChecker.ScheduleStudyStage(stageChangeChecker.newStage, scheduleTime);
                        stageChangeChecker.newStage.LastScheduledDate = stageChangeChecker.newStage.EndDate;
                        await db.UpdateDbItem<ParticipantStage>(stageChangeChecker.newStage);
                    }
                    // A new stage always asks the caller to reschedule alarms.
                    forceReschedule = true;
                }
                currentStageEnded = stageChangeChecker.currentStageEnded;
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the returned flags reflect only the steps
                // that finished before the failure.
                await db.AddCoreLog(LogType.ERROR, CoreUtil.StringifyException(e));
            }
            finally
            {
                // Released in finally so an exception cannot leave later stage checks waiting
                // forever.
                schedulerSemaphore.Release();
            }
            await db.AddCoreLog(LogType.INFO, "CheckForStageChange completed");
            return (startedNewStage, currentStageEnded, forceReschedule);
        }
    }
}
