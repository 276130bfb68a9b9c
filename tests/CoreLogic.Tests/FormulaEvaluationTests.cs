using System;
using System.Collections.Generic;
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
        [InlineData("[mood] > 2", false)]
        [InlineData("[mood] > 5", true)]
        public async Task SkipsQuestionWhenBranchingLogicIsFalseOnStoredResponse(string branchingLogic, bool skip)
        {
            var db = await TestStore.Db;
            var eventAltId = Guid.NewGuid().ToString();
            var questionId = new Random().Next(1000, int.MaxValue);
            await db.InsertDbItem(new Question { Id = questionId, RedcapFieldName = "mood", ModifiedDate = DateTime.UtcNow });
            await db.InsertDbItem(new ParticipantRespons { AltId = Guid.NewGuid().ToString(), QuestionId = questionId, ResponseValue = "3", ScheduledEventAltId = eventAltId, ModifiedDate = DateTime.UtcNow });

            var answered = new MobileQuestion(await db.GetQuestion(questionId)) { ParticipantResponses = await db.GetParticipantResponsesByScheduledEvent(eventAltId) };

            Assert.Equal(skip, FormulaEvaluation.EvaluateBranchingLogicForSkip(new List<MobileQuestion> { answered }, new Question { BranchingLogic = branchingLogic }));
        }
    }
}
