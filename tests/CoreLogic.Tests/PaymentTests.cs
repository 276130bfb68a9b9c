using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.Models.Data;
using COREShared.CoreValue;
using COREShared.Models;
using Newtonsoft.Json;
using Xunit;

namespace CoreLogic.Tests
{
    public class PaymentTests
    {
        /// <summary>
        /// A payment question paying from a group of two schedules (5, then 10) when its process
        /// formula holds, and the participant's confirmed card.
        /// </summary>
        static async Task<(CoreDBContext Db, MobileQuestion Question)> PaymentStudy(int baseId, string processFormula, string resetFormula = null)
        {
            // The participant is baseId + 11. For 7400, that gives participant 7411, group 7421,
            // schedules 7431 and 7432, template 7441 and question 7451.
            var db = await StudyJobSeed.Select(baseId, baseId + 11);
            await db.InsertDbCollection(new List<PaymentSchedule> {
                new PaymentSchedule { Id = baseId + 31, StudyId = baseId, PaymentScheduleGroupId = baseId + 21, Order = 1, Amount = 5, ModifiedDate = DateTime.UtcNow },
                new PaymentSchedule { Id = baseId + 32, StudyId = baseId, PaymentScheduleGroupId = baseId + 21, Order = 2, Amount = 10, ModifiedDate = DateTime.UtcNow } });
            // Setting 18 carries the payment question's group and its formulas.
            var setting = new QuestionTemplateSetting { Id = baseId + 41, QuestionTemplateId = baseId + 41, SettingId = 18, SettingValue = JsonConvert.SerializeObject(new PaymentQuestionSetting { PaymentScheduleGroupId = baseId + 21, ProcessFormula = processFormula, ResetFormula = resetFormula }), ModifiedDate = DateTime.UtcNow };
            await db.InsertDbItem(setting);
            var question = new Question { Id = baseId + 51, AssessmentId = baseId + 52, QuestionTemplateId = baseId + 41, RedcapFieldName = $"pay{baseId}", ModifiedDate = DateTime.UtcNow };
            await db.InsertDbItem(question);
            // Setting 14 holds the participant's confirmed card.
            await db.InsertDbItem(new ParticipantSetting { AltId = Guid.NewGuid().ToString(), ParticipantId = baseId + 11, SettingId = 14, SettingValue = JsonConvert.SerializeObject(new GreenphireParticipantSettings { CardConfirmed = true }), ModifiedDate = DateTime.UtcNow });
            return (db, new MobileQuestion(question) { QuestionSettings = new List<QuestionTemplateSetting> { setting } });
        }

        static async Task<ScheduledEvent> Event(CoreDBContext db, int eventScheduleId, DateTime when)
        {
            // The event is completed at its scheduled time.
            var scheduledEvent = new ScheduledEvent { AltId = Guid.NewGuid().ToString(), EventScheduleId = eventScheduleId, ScheduledTime = when, CompletedTime = when, ModifiedDate = when };
            await db.InsertDbItem(scheduledEvent);
            return scheduledEvent;
        }

        /// <summary>
        /// The view model stores its payment on its own; this waits for it.
        /// </summary>
        static async Task<Payment> CreatedFor(CoreDBContext db, string scheduledEventAltId)
        {
            Payment created = null;
            // Polls up to 100 times, 20 ms apart, about two seconds. The delay runs after each
            // read that finds nothing.
            for (var i = 0; i < 100 && created == null; i++, await Task.Delay(20))
            {
                created = (await db.GetPayments()).SingleOrDefault(p => p.ScheduledEventAltId == scheduledEventAltId);
            }
            Assert.NotNull(created);
            return created;
        }

        [Fact]
        public async Task PaymentQuestionCreatesAPaymentThatAPassQueuesOnceAndPushes()
        {
            var (db, question) = await PaymentStudy(7400, "[paid7400] = 1");
            var scheduledEvent = await Event(db, 7461, DateTime.UtcNow);
            await StudyJobSeed.Answer(db, 7453, "paid7400", "1", scheduledEvent.AltId);

            // Constructing the view model with the event is enough; it stores the payment itself.
            new PaymentQuestionViewModel(question, db) { ScheduledEventAltId = scheduledEvent.AltId };
            var created = await CreatedFor(db, scheduledEvent.AltId);
            // The first payment takes the group's first schedule, 7431, at 5.
            Assert.Equal((7411, 7400, 7431, 5m), (created.ParticipantId.Value, created.StudyId, created.PaymentScheduleId.Value, created.Amount));
            Assert.Contains(await db.GetCreatedPayments(), p => p.AltId == created.AltId);

            var bridge = await Caller.Bridge();
            // An assessment with follow-ups left the assessment state free.
            bridge.authStorage.SaveLogin("lordeNia_assessmentState", DateTime.MinValue.ToString(), true);
            var processing = new PaymentProcessingService(bridge, false);
            Assert.True(await processing.InitiatePayment());
            // A second pass must not queue the same payment again. Exactly one child and one sync
            // request are expected.
            Assert.True(await processing.InitiatePayment());

            var child = Assert.Single((await db.GetPayments()).Where(p => p.ParentPaymentAltId == created.AltId && p.AltId != created.AltId));
            Assert.Equal((PaymentStatus.Queued.GetEnumName(), 5m), (child.Status, child.Amount));
            var sync = Assert.Single(((RecordingCoreContext)bridge.coreContext).Asked);
            // The sync asks for payments only, with its fourth and fifth arguments false and true.
            Assert.Equal((nameof(ICoreContext.ScheduleDataSync), typeof(Services.DataSyncService.PaymentSyncElement), false, true), (sync.Member, Assert.Single((List<Type>)sync.Args[0]), sync.Args[3], sync.Args[4]));
        }

        [Fact]
        public async Task ProcessFormulaOnAnUnansweredFieldLeavesThatPaymentUnprocessedAndMovesTheLaterOnesUpToTheLastSchedule()
        {
            var (db, question) = await PaymentStudy(7500, "[kept7500] = 1");
            // Four events an hour apart, the last at the current time.
            var start = DateTime.UtcNow.AddHours(-4);
            var events = new List<ScheduledEvent>();
            for (var i = 0; i < 4; i++)
                events.Add(await Event(db, 7561, start.AddHours(i)));
            // The first event is left unanswered, so its process formula cannot hold.
            foreach (var e in events.Skip(1))
                await StudyJobSeed.Answer(db, 7553, "kept7500", "1", e.AltId);
            // As the payment question made them: the group's two schedules, then the last one again.
            var parents = events.Select((e, i) => new Payment { AltId = Guid.NewGuid().ToString(), StudyId = 7500, ParticipantId = 7511, ScheduledEventAltId = e.AltId, QuestionId = question.Id, PaymentScheduleGroupId = 7521, PaymentScheduleId = 7531 + Math.Min(i, 1), Amount = 5 * (Math.Min(i, 1) + 1), Status = PaymentStatus.Created.GetEnumName(), CreatedDate = e.ScheduledTime, ModifiedDate = e.ScheduledTime }).ToList();
            // A parent is its own parent. Children are told apart by ParentPaymentAltId differing
            // from AltId.
            parents.ForEach(p => p.ParentPaymentAltId = p.AltId);
            await db.AddPayments(parents);

            Assert.True(await new PaymentProcessingService(await Caller.Bridge(), false).InitiatePayment());

            var children = (await db.GetPayments()).Where(p => p.ParentPaymentAltId != p.AltId).ToList();
            Assert.Equal(PaymentStatus.Not_Processed.GetEnumName(), children.Single(c => c.ParentPaymentAltId == parents[0].AltId).Status);
            var paid = parents.Skip(1).Select(p => children.Single(c => c.ParentPaymentAltId == p.AltId));
            // With the first unpaid, the later ones move up: 7531 at 5, then the last schedule,
            // 7532 at 10, repeats.
            Assert.Equal(new[] { (7531, 5m), (7532, 10m), (7532, 10m) }, paid.Select(c => (c.PaymentScheduleId.Value, c.Amount)));
            Assert.All(paid, c => Assert.Equal(PaymentStatus.Queued.GetEnumName(), c.Status));
        }

        [Fact]
        public async Task ResetFormulaThatHoldsRecordsTheFirstScheduleIneligibleAndTellsTheView()
        {
            var (db, question) = await PaymentStudy(7600, null, "[missed7600] = 1");
            var scheduledEvent = await Event(db, 7661, DateTime.UtcNow);
            await StudyJobSeed.Answer(db, 7653, "missed7600", "1", scheduledEvent.AltId);

            // The page makes the view model, then gives it the event a while later.
            var vm = new PaymentQuestionViewModel(question, db);
            // The event arrives after the view model was made. Setting it later must still create
            // the payment.
            await Task.Delay(500);
            vm.ScheduledEventAltId = scheduledEvent.AltId;
            var created = await CreatedFor(db, scheduledEvent.AltId);
            // The reset records the first schedule, 7631, as ineligible.
            Assert.Equal((PaymentStatus.ineligible.GetEnumName(), 7631), (created.Status, created.PaymentScheduleId.Value));
            Assert.True(vm.Reset);
        }
    }
}
