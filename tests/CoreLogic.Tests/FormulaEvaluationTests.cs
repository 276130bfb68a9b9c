using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.Helpers;
using CoreLogic.Models.Data;
using Xunit;

namespace CoreLogic.Tests
{
    public class FormulaEvaluationTests
    {
        [Theory]
        [InlineData("3", "[mood] > 2", false, "en-US")]
        [InlineData("3", "[mood] > 5", true, "en-US")]
        // A free-text answer with a quote, also beside a field of no question here (the clause is
        // reshaped first), and a decimal answer on a phone whose locale writes 2,5.
        [InlineData("don't know", "[mood] = 'yes'", true, "en-US")]
        [InlineData("don't know", "[mood] = 'yes' or [absent] = 1", true, "en-US")]
        [InlineData("2.5", "[mood] < 3", false, "de-DE")]
        public async Task SkipsQuestionWhenBranchingLogicIsFalseOnStoredResponse(string response, string branchingLogic, bool skip, string culture)
        {
            var db = await TestStore.Db;
            var eventAltId = Guid.NewGuid().ToString();
            // A random id keeps this question apart from rows left by other runs. Next(1000,
            // int.MaxValue) never returns int.MaxValue.
            var questionId = new Random().Next(1000, int.MaxValue);
            await db.InsertDbItem(new Question { Id = questionId, RedcapFieldName = "mood", ModifiedDate = DateTime.UtcNow });
            await db.InsertDbItem(new ParticipantRespons { AltId = Guid.NewGuid().ToString(), QuestionId = questionId, ResponseValue = response, ScheduledEventAltId = eventAltId, ModifiedDate = DateTime.UtcNow });

            var answered = new MobileQuestion(await db.GetQuestion(questionId)) { ParticipantResponses = await db.GetParticipantResponsesByScheduledEvent(eventAltId) };

            // Set just before evaluating. The stored answer "2.5" keeps its period whatever the
            // phone's locale.
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            // The expected value is true when the logic does not hold. For example, "3 > 2" holds,
            // so the question is not skipped.
            Assert.Equal(skip, FormulaEvaluation.EvaluateBranchingLogicForSkip(new List<MobileQuestion> { answered }, new Question { BranchingLogic = branchingLogic }));
        }
    }
}
